using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace JotNotes.Tests
{
    /// <summary>
    /// Starts JotNotes.exe under Mono from a folder of its own, as its user does, and drives it
    /// with xdotool on the test's display.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Each test gets a folder of its own, so options.xml and the Notes folder never carry over
        /// from one test to the next.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "JotNotes-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> started = new List<Process>();
        string errors = "";

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
            // The program runs from this folder, so it needs the exe and its side files, the
            // System assemblies and native .so libraries.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (Path.GetFileName(file).StartsWith("JotNotes.exe") || Path.GetFileName(file).StartsWith("System.") || file.EndsWith(".so"))
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            // Processes started later inherit this variable. With scaling off, window sizes come
            // out in plain pixels, such as 400 by 256.
            Environment.SetEnvironmentVariable("MONO_MWF_SCALING", "disable");
        }

        public void Dispose()
        {
            // Leftover processes are killed before the folder is deleted, so none outlives the
            // test.
            foreach (Process process in started)
                if (!process.HasExited)
                    process.Kill();
            Directory.Delete(folder, true);
        }

        Process Start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.WorkingDirectory = folder;
            info.UseShellExecute = false;
            // Stderr is collected into errors for failure messages. It is read asynchronously so a
            // full pipe cannot block the program.
            info.RedirectStandardError = true;
            Process process = Process.Start(info);
            process.ErrorDataReceived += (sender, e) => errors += e.Data + "\n";
            process.BeginErrorReadLine();
            started.Add(process);
            return process;
        }

        Process StartJotNotes()
        {
            Process program = Start("mono", "JotNotes.exe");
            // Mono's start can be slow, so the wait for the splash titled JotNotes is 20 s.
            Assert.True(WaitFor(() => Windows(program, "JotNotes").Length > 0, 20000), "the splash did not show: " + errors);
            return program;
        }

        static string Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot deadlock the
                // two.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static void Xdotool(string arguments)
        {
            Run("xdotool", arguments);
            // The pause gives the program time to react before the next command.
            Thread.Sleep(300);
        }

        /// <summary>The program's visible windows of this name ("" for all).</summary>
        static string[] Windows(Process program, string name)
        {
            // The anchors stop a name like "Note" from matching longer titles. An empty pattern
            // matches every window.
            string pattern = name.Length == 0 ? "" : "^" + name + "$";
            return Run("xdotool", "search --onlyvisible --pid " + program.Id + " --name \"" + pattern + "\"")
                .Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static Rectangle Geometry(string window)
        {
            // Splitting on 'x' also splits the size: "Position: 40,50 ... Geometry: 300x200" gives
            // 40, 50, 300, 200 after the two labels.
            string[] words = Run("xdotool", "getwindowgeometry " + window).Split(new[] { ' ', '\n', ',', 'x' }, StringSplitOptions.RemoveEmptyEntries);
            int position = Array.IndexOf(words, "Position:"), geometry = Array.IndexOf(words, "Geometry:");
            return new Rectangle(int.Parse(words[position + 1]), int.Parse(words[position + 2]),
                int.Parse(words[geometry + 1]), int.Parse(words[geometry + 2]));
        }

        static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            // This polls every 200 ms and checks once more after the deadline.
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(200))
                if (condition())
                    return true;
            return condition();
        }

        /// <summary>Opens the tray icon's menu and clicks the item this far above its bottom.</summary>
        void TrayMenu(Process program, int itemAboveBottom)
        {
            // The menu is found as the one window that was not there before the click.
            string[] before = Windows(program, "");
            Rectangle panel = Geometry(Panel());
            // The tray icon is 13 px from the right edge and 12 px below the top of the 24-px-high
            // trayer panel. Button 3 opens its menu.
            Xdotool("mousemove " + (panel.Right - 13) + " " + (panel.Top + 12) + " click 3");
            string menu = null;
            Assert.True(WaitFor(() => (menu = Windows(program, "").Except(before).FirstOrDefault()) != null), "no tray menu");
            Rectangle bounds = Geometry(menu);
            // Items are found by their distance above the menu's bottom, at its horizontal middle.
            Xdotool("mousemove " + (bounds.Left + bounds.Width / 2) + " " + (bounds.Bottom - itemAboveBottom));
            Xdotool("click 1");
        }

        static string Panel()
        {
            return Run("xdotool", "search --onlyvisible --name ^panel$").Split('\n')[0];
        }

        /// <summary>
        /// These are the distances above the menu's bottom of the New Note and Exit items.
        /// </summary>
        const int NewNoteItem = 75, ExitItem = 50;

        [Fact]
        public void StartShowsTheSplashThenLivesInTheTrayAndASecondStartEnds()
        {
            // A partly written note file does not stop the start.
            Directory.CreateDirectory(Path.Combine(folder, "Notes"));
            // A broken note file must not stop the start.
            File.WriteAllText(Path.Combine(folder, "Notes", "Half.xml"), "<NoteInfo><Title><![CDATA[Ha");
            Process first = StartJotNotes();
            // The splash is 400 by 256. The second start's message has the same title but a
            // different size, which tells the two apart.
            Assert.Equal(new Size(400, 256), Geometry(Windows(first, "JotNotes")[0]).Size);
            Assert.True(WaitFor(() => Windows(first, "JotNotes").Length == 0), "the splash did not fade out");

            Process second = Start("mono", "JotNotes.exe");
            string box = null;
            Assert.True(WaitFor(() => (box = Windows(second, "JotNotes").FirstOrDefault()) != null), "no message");
            Assert.NotEqual(new Size(400, 256), Geometry(box).Size);
            // The box needs focus for Return to reach it.
            Xdotool("windowfocus " + box);
            Xdotool("key Return");
            Assert.True(second.WaitForExit(10000), "the second start did not end");
            // The second start ends cleanly and leaves the first one running.
            Assert.Equal(0, second.ExitCode);
            Assert.False(first.HasExited);
        }

        [Fact]
        public void GlobalHotKeysWorkOnlyWhenTheOptionsEnableThem()
        {
            // The options are written before the start because they are read when the program
            // starts.
            File.WriteAllText(Path.Combine(folder, "options.xml"), "<Options><EnableGlobalHotKeys>True</EnableGlobalHotKeys></Options>");
            Process program = StartJotNotes();

            Xdotool("key ctrl+alt+shift+n");
            Assert.True(WaitFor(() => Windows(program, "Note").Length == 1), "Ctrl+Alt+Shift+N opened no note");
            Xdotool("key ctrl+alt+shift+h");
            Assert.True(WaitFor(() => Windows(program, "Note").Length == 0), "Ctrl+Alt+Shift+H left the note open");
            // Hiding the note saved it as exactly one .xml file.
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "Notes"), "*.xml"));
            Xdotool("key ctrl+alt+shift+d");
            Assert.True(WaitFor(() => Windows(program, "Note").Length == 1), "Ctrl+Alt+Shift+D showed no note");
            // The first instance is ended and waited for, so the next start is not a second
            // instance, which would only show a message and end.
            program.Kill();
            program.WaitForExit();

            File.WriteAllText(Path.Combine(folder, "options.xml"), "<Options><EnableGlobalHotKeys>False</EnableGlobalHotKeys></Options>");
            program = StartJotNotes();
            Xdotool("key ctrl+alt+shift+d");
            Xdotool("key ctrl+alt+shift+n");
            // 2 s with no note window counts as the hotkeys having no effect.
            Assert.False(WaitFor(() => Windows(program, "Note").Length > 0, 2000), "a hotkey worked while disabled");
        }

        [Fact]
        public void ExitSavesTheChangedNotesAndEndsTheProcess()
        {
            // With the hotkeys on too, whose hook has a thread of its own here.
            File.WriteAllText(Path.Combine(folder, "options.xml"), "<Options><EnableGlobalHotKeys>True</EnableGlobalHotKeys></Options>");
            // trayer provides the tray where the program's icon and its menu appear.
            Start("trayer", "--edge bottom --align right --widthtype pixel --width 100 --heighttype pixel --height 24");
            Assert.True(WaitFor(() => Panel().Length > 0), "trayer showed no panel: " + errors);
            Process program = StartJotNotes();
            Assert.True(WaitFor(() => Windows(program, "JotNotes").Length == 0), "the splash did not fade out");

            TrayMenu(program, NewNoteItem);
            string note = null;
            Assert.True(WaitFor(() => (note = Windows(program, "Note").FirstOrDefault()) != null), "New Note opened no note");
            Rectangle bounds = Geometry(note);
            Xdotool("windowfocus " + note);
            // This clicks into the note near its top-left corner, so the typed text lands in it.
            Xdotool("mousemove " + (bounds.Left + 100) + " " + (bounds.Top + 14) + " click 1");
            Xdotool("type Leaving");

            TrayMenu(program, ExitItem);
            Assert.True(program.WaitForExit(10000), "Exit left the process running");
            // Single also checks that exactly one note file was saved.
            string saved = File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "Notes"), "*.xml").Single());
            Assert.Contains("Leaving", saved);
        }
    }
}
