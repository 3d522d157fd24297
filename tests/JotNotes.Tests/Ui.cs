using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JotNotes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JotNotes.Tests
{
    /// <summary>
    /// Runs the program's forms in this process, as its tray form joins them, with the test
    /// host's folder as the program's folder; each test starts with no notes and no options.
    /// </summary>
    public abstract class Ui : IDisposable
    {
        protected static readonly string ProgramFolder = Application.StartupPath;
        protected static readonly string NotesFolder = Path.Combine(ProgramFolder, "Notes");
        protected static readonly string OptionsFile = Path.Combine(ProgramFolder, "options.xml");
        protected readonly StartUpForm Tray;

        static Ui()
        {
            // As the README's start command does: Mono keeps the forms at their designed size,
            // as Windows does at the standard resolution.
            Environment.SetEnvironmentVariable("MONO_MWF_SCALING", "disable");
        }

        protected Ui()
        {
            Clean();
            Tray = new StartUpForm();
        }

        public void Dispose()
        {
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                if (form is Note)
                    form.Close();
            Tray.Dispose();
            Clean();
        }

        static void Clean()
        {
            if (Directory.Exists(NotesFolder))
                Directory.Delete(NotesFolder, true);
            File.Delete(OptionsFile);
        }

        protected static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Raises a control's event through its protected On... method.</summary>
        protected static void Raise(Control control, string onEvent, EventArgs e)
        {
            MethodInfo method = null;
            for (Type type = control.GetType(); method == null; type = type.BaseType)
                method = type.GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
            method.Invoke(control, new object[] { e });
        }

        protected static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }

        protected static void Mouse(Control control, string onEvent, MouseButtons button)
        {
            Raise(control, onEvent, new MouseEventArgs(button, 1, 0, 0, 0));
        }

        protected static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        /// <summary>Acts on the first form whose type is named so, once a modal loop shows it.</summary>
        protected static void WhenShown(string typeName, Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.GetType().Name == typeName && form.Visible)
                    {
                        timer.Dispose();
                        act(form);
                        return;
                    }
            };
            timer.Start();
        }

        protected System.Collections.ArrayList OpenNotes
        {
            get { return Get<System.Collections.ArrayList>(Tray, "openNotes"); }
        }

        protected MenuItem TrayItem(string field)
        {
            return Get<MenuItem>(Tray, field);
        }

        protected Note NewNote()
        {
            TrayItem("newNoteMI").PerformClick();
            Pump(200);
            return (Note)OpenNotes[OpenNotes.Count - 1];
        }

        protected static RichTextBox Contents(Note note)
        {
            return Get<RichTextBox>(note, "noteDetailsRichEditBox");
        }

        protected static Label Icon(Note note, string field)
        {
            return Get<Label>(note, field);
        }

        /// <summary>Writes a title and contents and hides the note with its close icon.</summary>
        protected static void WriteAndClose(Note note, string title, string contents)
        {
            Get<TextBox>(note, "noteTitleTextBox").Text = title;
            Contents(note).Text = contents;
            Click(Icon(note, "closeLabel"));
            Pump(200);
        }

        protected MenuItem NotesMenuItem(string title)
        {
            foreach (MenuItem item in TrayItem("notesMI").MenuItems)
                if (item.Text == title)
                    return item;
            return null;
        }

        /// <summary>Opens a saved note from the tray's Notes submenu.</summary>
        protected Note Open(string title)
        {
            NotesMenuItem(title).PerformClick();
            Pump(200);
            return (Note)OpenNotes[OpenNotes.Count - 1];
        }

        protected static string NoteInfo(Note note)
        {
            return File.ReadAllText(Path.Combine(NotesFolder, note.NoteFileName + ".xml"));
        }
    }
}
