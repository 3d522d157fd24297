using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JotNotes.Tests
{
    public class NoteTests : Ui
    {
        [Fact]
        public void NewNoteTakesTheDefaults()
        {
            // The defaults asserted here match the settings dialog without an options file:
            // Yellow, 70 (0.7), not on top.
            Note note = NewNote();

            Assert.True(note.Visible);
            Assert.Equal(Color.Yellow.ToArgb(), note.BackColor.ToArgb());
            Assert.Equal(0.7, note.Opacity, 2);
            Assert.False(note.TopMost);
        }

        [Fact]
        public void WrittenNoteIsSavedOnCloseAndListedInTheNotesMenu()
        {
            // With no saved note, Show All stays disabled.
            Assert.False(TrayItem("showAllMI").Enabled);
            Note note = NewNote();

            WriteAndClose(note, "Shopping", "milk and eggs");

            Assert.False(note.Visible);
            // The title is kept in CDATA in the note's .xml file.
            Assert.Contains("<Title><![CDATA[Shopping]]></Title>", NoteInfo(note));
            // The contents go to an .rtf file with the same base name, NoteFileName, as the .xml
            // file.
            Assert.Contains("milk and eggs", File.ReadAllText(Path.Combine(NotesFolder, note.NoteFileName + ".rtf")));
            Assert.NotNull(NotesMenuItem("Shopping"));
            Assert.True(TrayItem("showAllMI").Enabled && TrayItem("hideAllMI").Enabled && TrayItem("notesMI").Enabled);
        }

        [Fact]
        public void SavedNoteOpensFromTheNotesMenuAsItWasSaved()
        {
            Note note = NewNote();
            note.BackColor = Color.FromArgb(200, 100, 30);
            note.Location = new Point(40, 50);
            note.Size = new Size(300, 200);
            Click(Icon(note, "topmostLabel"));
            Click(Icon(note, "opacityLabel"));
            TrackBar opacity = Get<TrackBar>(note, "opacityTrackBar");
            opacity.Value = 50;
            // Setting Value raises no Scroll event, and the opacity is applied from scrolling, so
            // OnScroll is raised by hand.
            Raise(opacity, "OnScroll", System.EventArgs.Empty);
            Contents(note).Text = "milk and eggs";
            // Only "milk" is made bold, so the reopened note can show both bold and plain text.
            Contents(note).Select(0, 4);
            Click(Icon(note, "boldLabel"));
            WriteAndClose(note, "Shopping", Contents(note).Text);

            Note opened = Open("Shopping");

            // The opened note is a new form built from the saved files.
            Assert.NotSame(note, opened);
            Assert.Equal("Shopping", Get<TextBox>(opened, "noteTitleTextBox").Text);
            Assert.Equal("milk and eggs", Contents(opened).Text.TrimEnd());
            Contents(opened).Select(0, 4);
            Assert.True(Contents(opened).SelectionFont.Bold);
            // "and" was never bolded and must come back plain.
            Contents(opened).Select(5, 3);
            Assert.False(Contents(opened).SelectionFont.Bold);
            Assert.Equal(0.5, opened.Opacity, 2);
            Assert.Equal(Color.FromArgb(200, 100, 30).ToArgb(), opened.BackColor.ToArgb());
            Assert.Equal(new Point(40, 50), opened.Location);
            Assert.Equal(new Size(300, 200), opened.Size);
            Assert.True(opened.TopMost);
            // Loading a note does not count as a change.
            Assert.False(opened.HasChanged);

            // Opened again, the note that is open comes to the front instead of a second copy.
            NotesMenuItem("Shopping").PerformClick();
            // Pumping lets the posted activation run before the open notes are counted.
            Pump(200);
            Assert.Single(OpenNotes);
        }

        [Fact]
        public void NoteWhoseFileIsMissingOrBrokenGivesTheErrorMessage()
        {
            WriteAndClose(NewNote(), "Gone", "text");
            MenuItem item = NotesMenuItem("Gone");
            foreach (string file in Directory.GetFiles(NotesFolder))
                File.Delete(file);
            string shown = null;
            Action<Form> read = delegate (Form box)
            {
                // The message text is read from a private field of Mono's MessageBoxForm, so this
                // depends on that field's name.
                shown = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box) as string;
                box.Close();
            };
            // MessageBox.Show blocks, so the handler must be in place before the click.
            WhenShown("MessageBoxForm", read);

            // The menu item was taken before the files were deleted. It stays in the menu until a
            // refresh.
            item.PerformClick();

            Assert.StartsWith("Error: Note file missing: ", shown);

            // A partly written note file is listed by its file name, and opening it tells so.
            File.WriteAllText(Path.Combine(NotesFolder, "Half.xml"), "<NoteInfo><Title><![CDATA[Ha");
            TrayItem("refreshNotesMI").PerformClick();
            WhenShown("MessageBoxForm", read);
            NotesMenuItem("Half.xml").PerformClick();
            Assert.StartsWith("Error: Note file unreadable: ", shown);
        }

        [Fact]
        public void FormattingKeepsBoldThroughSizeAndFamilyChanges()
        {
            Note note = NewNote();
            RichTextBox contents = Contents(note);
            contents.Text = "milk and eggs";
            // One character: Mono gives no SelectionFont for a run of separately styled ones.
            contents.Select(0, 1);

            // Ctrl+B is handled on key-up, not key-down.
            Raise(contents, "OnKeyUp", new KeyEventArgs(Keys.Control | Keys.B));
            Assert.True(contents.SelectionFont.Bold);
            // The bold icon's image changes with the bold state: 11 while bold, 3 after bold is
            // taken away below.
            Assert.Equal(11, Icon(note, "boldLabel").ImageIndex);
            Click(Icon(note, "italicsLabel"));
            Click(Icon(note, "underlineLabel"));
            Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, contents.SelectionFont.Style);

            ComboBox sizes = Get<ComboBox>(note, "fontSizeComboBox");
            // A size change must keep all three styles on the selection.
            sizes.SelectedIndex = sizes.Items.IndexOf("14");
            Assert.Equal(14f, contents.SelectionFont.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, contents.SelectionFont.Style);

            // The family list is used only after the font-type icon is clicked.
            Click(Icon(note, "fontTypeLabel"));
            ComboBox families = Get<ComboBox>(note, "fontTypeComboBox");
            string family = FontFamily.Families[FontFamily.Families.Length - 1].Name;
            families.SelectedIndex = families.Items.IndexOf(family);
            Assert.Equal(family, contents.SelectionFont.FontFamily.Name);
            Assert.Equal(14f, contents.SelectionFont.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, contents.SelectionFont.Style);

            // Ctrl+B again takes the bold away, and the icon follows.
            Raise(contents, "OnKeyUp", new KeyEventArgs(Keys.Control | Keys.B));
            Assert.False(contents.SelectionFont.Bold);
            Assert.Equal(3, Icon(note, "boldLabel").ImageIndex);
        }

        [Fact]
        public void NoteLookAndPlaceFollowTheIcons()
        {
            Note note = NewNote();
            note.BackColor = Color.FromArgb(200, 100, 20);
            // From 200,100,20, the title is 25 darker in red and green, while blue stays at 20.
            Assert.Equal(Color.FromArgb(175, 75, 20), Get<TextBox>(note, "noteTitleTextBox").BackColor);
            // The contents are 45 lighter in each channel: 200,100,20 becomes 245,145,65.
            Assert.Equal(Color.FromArgb(245, 145, 65), Contents(note).BackColor);

            Click(Icon(note, "opacityLabel"));
            TrackBar opacity = Get<TrackBar>(note, "opacityTrackBar");
            Assert.True(Get<Panel>(note, "opacityPanel").Visible);
            // The track bar starts at 70, which matches the default opacity of 0.7.
            Assert.Equal(70, opacity.Value);
            // 5 is the track bar's minimum, so the opacity becomes 0.05.
            opacity.Value = 5;
            Raise(opacity, "OnScroll", System.EventArgs.Empty);
            Assert.Equal(0.05, note.Opacity, 2);

            Click(Icon(note, "topmostLabel"));
            Assert.True(note.TopMost);
            Click(Icon(note, "topmostLabel"));
            Assert.False(note.TopMost);

            // A drag of the move icon keeps the note at the same place under the cursor.
            Point start = note.Location;
            // The cursor is placed before mouse-down because the drag follows the cursor from
            // where the press began. Pumping lets the move take effect.
            Cursor.Position = new Point(start.X + 260, start.Y + 12);
            Pump(100);
            Mouse(Icon(note, "moveLabel"), "OnMouseDown", MouseButtons.Left);
            // The cursor moves by 30,20, so the note must move by the same amount.
            Cursor.Position = new Point(start.X + 290, start.Y + 32);
            Pump(100);
            Mouse(Icon(note, "moveLabel"), "OnMouseMove", MouseButtons.Left);
            Assert.Equal(new Point(start.X + 30, start.Y + 20), note.Location);

            // A drag of the grip towards the corner stops at 120 by 81.
            Label grip = Icon(note, "sizeLabel");
            Mouse(grip, "OnMouseDown", MouseButtons.Left);
            // The cursor ends up far inside the note, so the size stops at its minimum of 120 by
            // 81.
            Cursor.Position = new Point(note.Left + 10, note.Top + 10);
            Pump(100);
            Mouse(grip, "OnMouseMove", MouseButtons.Left);
            Mouse(grip, "OnMouseUp", MouseButtons.Left);
            Assert.Equal(new Size(120, 81), note.Size);
        }

        [Fact]
        public void GripChangesNothingWithoutADrag()
        {
            WriteAndClose(NewNote(), "Grip", "text");
            Note opened = Open("Grip");
            Size size = opened.Size;
            Label grip = Icon(opened, "sizeLabel");

            // A move with no button held must neither resize the note nor mark it as changed.
            Mouse(grip, "OnMouseMove", MouseButtons.None);
            Assert.False(opened.HasChanged);

            Mouse(grip, "OnMouseDown", MouseButtons.Left);
            // A press and release with no move in between must keep the size.
            Mouse(grip, "OnMouseUp", MouseButtons.Left);
            Assert.Equal(size, opened.Size);
        }

        [Fact]
        public void TrashAsksFirstAndYesDeletesTheNote()
        {
            WriteAndClose(NewNote(), "Old", "text");
            Note opened = Open("Old");
            string basePath = Path.Combine(NotesFolder, opened.NoteFileName);

            // Answering No must keep both files and leave the note shown.
            WhenShown("MessageBoxForm", delegate (Form box) { box.DialogResult = DialogResult.No; });
            Click(Icon(opened, "trashLabel"));
            Assert.True(File.Exists(basePath + ".xml") && File.Exists(basePath + ".rtf"));
            Assert.True(opened.Visible);

            // Setting DialogResult closes the modal box with Yes.
            WhenShown("MessageBoxForm", delegate (Form box) { box.DialogResult = DialogResult.Yes; });
            Click(Icon(opened, "trashLabel"));
            // Pumping lets the note close before the open notes are checked.
            Pump(200);
            Assert.False(File.Exists(basePath + ".xml") || File.Exists(basePath + ".rtf"));
            Assert.Empty(OpenNotes);
            Assert.Null(NotesMenuItem("Old"));
            // With the last saved note deleted, the Notes menu is disabled.
            Assert.False(TrayItem("notesMI").Enabled);
        }

        [Fact]
        public void HideAllSavesAndClosesAndShowAllOpensEverySavedNote()
        {
            WriteAndClose(NewNote(), "One", "first");
            Note second = NewNote();
            WriteAndClose(second, "Two", "second");
            // This change is still unsaved when Hide All runs.
            Contents(Open("Two")).Text = "second, changed";
            // New notes first saved within the same second keep files of their own.
            Contents(NewNote()).Text = "third";
            Contents(NewNote()).Text = "fourth";

            TrayItem("hideAllMI").PerformClick();
            Pump(200);
            Assert.Empty(OpenNotes);
            // Hide All saved the unsaved change before closing the note.
            Assert.Contains("changed", File.ReadAllText(Path.Combine(NotesFolder, second.NoteFileName + ".rtf")));

            TrayItem("showAllMI").PerformClick();
            Pump(200);
            // Four notes: One, Two and the two new ones, each saved by Hide All.
            Assert.Equal(4, OpenNotes.Count);
            foreach (Note note in OpenNotes)
                Assert.True(note.Visible);
        }
    }
}
