/*
 * Holds virtual-key constants and imports user32's GetKeyState so callers can query a key's
 * current state.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;

namespace GlobalHookDemo
{
	class Win32

	{	
		public const int VK_MENU = 0xA4;
		public const int VK_SHIFT = 0xA0;
		public const int VK_CONTROL = 0xA2;
		[DllImport ("user32.dll")]
		public static extern short GetKeyState( int nVirtKey);
	}
}
