/*
 * Event data for one keyboard hook notification. It copies the message kind and the native key
 * state. UpDown reports Down for KeyDown or SysKeyDown and Up for anything else, and KeyCode
 * returns the virtual-key code from that state.
 */
using System.ComponentModel;
using System.Windows.Forms;

public delegate void KeyboardHookedEventHandler(object sender, KeyboardHookedEventArgs e);

/// <summary>
/// One keyboard hook notification; setting Cancel swallows the key.
/// </summary>
public class KeyboardHookedEventArgs : CancelEventArgs
{
	private KeyboardMessage message;
	private KeyboardState state;

	internal KeyboardHookedEventArgs(KeyboardMessage message, ref KeyboardState state)
	{
		this.message = message;
		this.state = state;
	}

	public KeyboardUpDown UpDown
	{
		get
		{
			return (message == KeyboardMessage.KeyDown || message == KeyboardMessage.SysKeyDown) ? KeyboardUpDown.Down : KeyboardUpDown.Up;
		}
	}

	public Keys KeyCode
	{
		get
		{
			return state.KeyCode;
		}
	}
}
