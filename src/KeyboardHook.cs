/*
 * Wraps a low-level keyboard hook. The constructor registers HookProcedure through the proc field.
 * Each event with a non-negative code is read from lParam into a KeyboardState and raised as
 * KeyboardHooked. If a handler sets Cancel, the hook returns 1 and the key goes no further;
 * otherwise the event passes to the next hook.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

/// <summary>
/// Installs a low-level keyboard hook and raises KeyboardHooked for every key; unhooks on Dispose.
/// </summary>
class KeyboardHook : Component
{
	private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

	[DllImport("user32.dll", SetLastError = true)]
	private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);
	[DllImport("user32.dll", SetLastError = true)]
	private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
	[DllImport("user32.dll", SetLastError = true)]
	private static extern bool UnhookWindowsHookEx(IntPtr hhk);

	private const int WH_KEYBOARD_LL = 13;

	private HookProc proc;		// kept here so that the collector leaves the delegate the native side calls
	private IntPtr hook;

	public event KeyboardHookedEventHandler KeyboardHooked;

	public KeyboardHook()
	{
		proc = HookProcedure;
		// A thread id of 0 with WH_KEYBOARD_LL hooks keyboard input for the whole desktop, not
		// just this thread.
		hook = SetWindowsHookEx(WH_KEYBOARD_LL, proc, Marshal.GetHINSTANCE(typeof(KeyboardHook).Module), 0);
	}

	private IntPtr HookProcedure(int nCode, IntPtr wParam, IntPtr lParam)
	{
		// A negative nCode must go straight to CallNextHookEx without being handled.
		if (nCode >= 0 && KeyboardHooked != null)
		{
			KeyboardState state = (KeyboardState)Marshal.PtrToStructure(lParam, typeof(KeyboardState));
			KeyboardHookedEventArgs e = new KeyboardHookedEventArgs((KeyboardMessage)wParam, ref state);
			KeyboardHooked(this, e);
			if (e.Cancel)
				return (IntPtr)1;
		}
		return CallNextHookEx(hook, nCode, wParam, lParam);
	}

	protected override void Dispose(bool disposing)
	{
		if (hook != IntPtr.Zero)
		{
			UnhookWindowsHookEx(hook);
			// Zeroing the handle makes a second Dispose a no-op.
			hook = IntPtr.Zero;
		}
		base.Dispose(disposing);
	}
}
