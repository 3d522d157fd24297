using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using GlobalHookDemo;
using Xunit;

namespace JotNotes.Tests
{
    public class HookTests : Ui
    {
        [Fact]
        public void KeyDownTellsEachModifierByItsOwnKeyOnTheThreadThatStarted()
        {
            UserActivityHook hook = Get<UserActivityHook>(Tray, "userActivityHook");
            List<Keys> pressed = new List<Keys>();
            int testThread = Thread.CurrentThread.ManagedThreadId;
            bool otherThread = false;
            hook.KeyDown += delegate (object sender, KeyEventArgs e)
            {
                // This is set if any key event arrives on a thread other than the test thread. The
                // check is at the end.
                otherThread |= Thread.CurrentThread.ManagedThreadId != testThread;
                if (e.KeyCode == Keys.N)
                    pressed.Add(e.KeyData);
            };
            // The handler is attached before Start, so no key from xdotool is missed.
            hook.Start();
            try
            {
                // Each modifier is pressed with N alone, so each N must carry only its own
                // modifier.
                Process.Start("xdotool", "key ctrl+n alt+n shift+n n").WaitForExit();
                // This waits at most 100 × 50 ms = 5 s and stops as soon as four N presses have
                // arrived.
                for (int i = 0; i < 100 && pressed.Count < 4; i++)
                    Pump(50);
            }
            finally
            {
                // The hook is stopped even when the wait throws, so it cannot outlive the test.
                hook.Stop();
            }

            Assert.Equal(new[] { Keys.N | Keys.Control, Keys.N | Keys.Alt, Keys.N | Keys.Shift, Keys.N }, pressed.ToArray());
            Assert.False(otherThread);
        }
    }
}
