using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

enum KeyboardMessage
{
	KeyDown = 0x0100,
	KeyUp = 0x0101,
	SysKeyDown = 0x0104,
	SysKeyUp = 0x0105
}

public enum KeyboardUpDown
{
	Down = 0,
	Up = 1
}

/// <summary>
/// Field order and types must match the native hook structure layout, since it is marshalled as is.
/// </summary>
struct KeyboardState
{
	/// <summary>
	/// Valid virtual-key codes run 1 to 254.
	/// </summary>
	public Keys KeyCode;		// [In]	Specifies a virtual-key code (MSDN). 
								//		The code must be a value in the range of 1 to 254.

	public int ScanCode;		// [In] Specifies a hardware scan code for the key.

	public KeyboardStateFlag Flag;	// [In, Out] Specifies the extended-key flag, event-injected flag, 
									//			 context code, and transition-state flag.

	public int Time;			// [In, Out] Specifies the time stamp for this message, 
								//			 equivalent to what GetMessageTime would return for this message.

	public IntPtr ExtraInfo;	//	[In, Out]	Points to additional data that is associated with this message.
}

/// <summary>
/// The native flags DWORD (LLKHF_*); no bit of it is read here, it only keeps KeyboardState's layout.
/// </summary>
[Flags]
enum KeyboardStateFlag
{
}
