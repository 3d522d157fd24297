using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GlobalHookDemo
{
	/// <summary>
	/// A low-level keyboard hook of the whole desktop: KeyDown is raised for each key pressed,
	/// on the thread that called Start.
	/// </summary>
	public class UserActivityHook
	{
		private const int WH_KEYBOARD_LL = 13;
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;

		private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);
		[DllImport("user32.dll")]
		private static extern int CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll")]
		private static extern int UnhookWindowsHookEx(IntPtr idHook);

		public event KeyEventHandler KeyDown;

		private IntPtr hKeyboardHook = IntPtr.Zero;
		// Kept in a field so that the collector leaves the delegate alive while the hook calls it.
		private HookProc keyboardHookProcedure;
		// A window of the thread that called Start, through which KeyDown is raised on it.
		private Control startThread;

		public void Start()
		{
			if(hKeyboardHook != IntPtr.Zero)
				return;
			if(startThread == null)
			{
				startThread = new Control();
				startThread.CreateControl();
				// The hook ends with the program, as Windows ends it with the thread that set it.
				Application.ApplicationExit += delegate { Stop(); };
			}
			keyboardHookProcedure = new HookProc(KeyboardHookProc);
			hKeyboardHook = SetWindowsHookEx(WH_KEYBOARD_LL, keyboardHookProcedure, Marshal.GetHINSTANCE(typeof(UserActivityHook).Module), 0);
			if(hKeyboardHook == IntPtr.Zero)
				throw new Win32Exception(Marshal.GetLastWin32Error());
		}

		public void Stop()
		{
			if(hKeyboardHook == IntPtr.Zero)
				return;
			UnhookWindowsHookEx(hKeyboardHook);
			hKeyboardHook = IntPtr.Zero;
		}

		private int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			int message = wParam.ToInt32();
			if(nCode >= 0 && (message == WM_KEYDOWN || message == WM_SYSKEYDOWN) && KeyDown != null)
			{
				// The first field of KBDLLHOOKSTRUCT is the virtual key code; the modifiers are
				// read now, while their keys are in the state that this key found.
				Keys keyData = (Keys)Marshal.ReadInt32(lParam);
				if((Win32.GetKeyState(Win32.VK_CONTROL) & 0x80) != 0)
					keyData |= Keys.Control;
				if((Win32.GetKeyState(Win32.VK_MENU) & 0x80) != 0)
					keyData |= Keys.Alt;
				if((Win32.GetKeyState(Win32.VK_SHIFT) & 0x80) != 0)
					keyData |= Keys.Shift;
				KeyEventArgs e = new KeyEventArgs(keyData);
				startThread.BeginInvoke((MethodInvoker)delegate { if(KeyDown != null) KeyDown(this, e); });
			}
			return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
		}
	}
}
