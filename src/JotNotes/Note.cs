using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.XPath;

namespace JotNotes
{
    public partial class Note : Form
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_APPWINDOW = 0x40000;

        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private Point ptOffset;
        private static int frmWidth;
        private static int frmHeight;
        private static int frmLastWidth = 0;
        private static int frmLastHeight = 0;
        private static bool frmIsResizing = false;
        private Rectangle frmRectangle;
        private string noteFileName;
        private bool hasChanged = false;
        private bool hasBeenDeleted = false;

        internal event NoteCreatedHandler NoteCreated;
        internal event NoteDeletedHandler NoteDeleted;

        public Note()
        {
            InitializeComponent();
            hasChanged = false;
            // The pin icon uses index 9 for on top and index 10 for not on top.
            topmostLabel.ImageIndex = TopMost ? 9 : 10;
            Rectangle screenBounds = Screen.PrimaryScreen.Bounds;
            // A new note opens three quarters of the way across and one quarter of the way down
            // the primary screen, measured from the space left after the note's own size.
            Location = new Point((int)(0.75 * (screenBounds.Width - Width)), (int)(0.25 * (screenBounds.Height - Height)));
        }

        public bool HasChanged
        {
            get { return hasChanged; }
        }

        public string NoteFileName
        {
            get { return noteFileName; }
        }

        private void closeLabel_Click(object sender, EventArgs e)
        {
            SaveNote();
            Close();
        }

        private void trashLabel_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this, "Are you sure you want to delete this note?", "JotNotes - Delete Note",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result != DialogResult.Yes)
                return;
            // DeleteNoteInfo sets hasBeenDeleted before Close runs, which makes the Closing
            // handler's SaveNote return at once.
            DeleteNoteInfo();
            Close();
            hasChanged = false;
        }

        private void boldLabel_Click(object sender, EventArgs e)
        {
            // The image index doubles as the toggle state: 3 means not bold and 11 means bold.
            if (boldLabel.ImageIndex == 3)
                AddFontStyle(FontStyle.Bold);
            else if (boldLabel.ImageIndex == 11)
                RemoveFontStyle(FontStyle.Bold);
            hasChanged = true;
            // This refreshes the three style icons from the new selection font.
            noteDetailsRichEditBox_SelectionChanged(null, null);
        }

        private void italicsLabel_Click(object sender, EventArgs e)
        {
            if (italicsLabel.ImageIndex == 4)
                AddFontStyle(FontStyle.Italic);
            else if (italicsLabel.ImageIndex == 12)
                RemoveFontStyle(FontStyle.Italic);
            hasChanged = true;
        }

        private void underlineLabel_Click(object sender, EventArgs e)
        {
            if (underlineLabel.ImageIndex == 5)
                AddFontStyle(FontStyle.Underline);
            else if (underlineLabel.ImageIndex == 13)
                RemoveFontStyle(FontStyle.Underline);
            hasChanged = true;
        }

        private void textColorLabel_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() != DialogResult.OK)
                return;
            noteDetailsRichEditBox.SelectionColor = colorDialog.Color;
            hasChanged = true;
        }

        private void moveLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // The offset from the cursor to the note's corner, kept while the note is dragged.
            ptOffset = new Point(Left - Control.MousePosition.X, Top - Control.MousePosition.Y);
        }

        private void moveLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosition = Control.MousePosition;
                mousePosition.Offset(ptOffset.X, ptOffset.Y);
                Location = mousePosition;
                hasChanged = true;
            }
        }

        private void sizeLabel_MouseDown(object sender, MouseEventArgs e)
        {
            frmWidth = Width;
            frmHeight = Height;
            frmRectangle.Location = new Point(Left, Top);
            frmRectangle.Size = new Size(frmWidth, frmHeight);
            ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
        }

        private void sizeLabel_MouseUp(object sender, MouseEventArgs e)
        {
            frmIsResizing = false;
            // This erases the last outline before the real size is applied. The width and height
            // are only set on mouse-up, so the form relayouts once rather than on every move.
            frmRectangle.Location = new Point(Left, Top);
            frmRectangle.Size = new Size(frmWidth, frmHeight);
            ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
            Width = frmWidth;
            Height = frmHeight;
        }

        private void sizeLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The new size is the cursor's distance from the note's top-left corner, so
                // dragging the grip drags the bottom-right corner.
                int newWidth = Control.MousePosition.X - Location.X;
                int newHeight = Control.MousePosition.Y - Location.Y;
                // The note is never smaller than 120 by 81 pixels, which keeps the bottom toolbar
                // and the title row visible.
                if (newWidth < 120)
                    newWidth = 120;
                if (newHeight < 81)
                    newHeight = 81;
                frmWidth = newWidth;
                frmHeight = newHeight;
                if (frmLastWidth == 0)
                    frmLastWidth = frmWidth;
                if (frmLastHeight == 0)
                    frmLastHeight = frmHeight;
                // DrawReversibleFrame inverts screen pixels, so drawing the same rectangle twice
                // erases it. The first draw below erases the outline from the previous move, or
                // from MouseDown on the first move, and the second draws the new one.
                if (frmIsResizing)
                {
                    frmRectangle.Location = new Point(Left, Top);
                    frmRectangle.Size = new Size(frmLastWidth, frmLastHeight);
                }
                // frmIsResizing and the frm* sizes are static, so every open note shares one
                // resize outline state.
                frmIsResizing = true;
                ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
                frmLastWidth = frmWidth;
                frmLastHeight = frmHeight;
                frmRectangle.Location = new Point(Left, Top);
                frmRectangle.Size = new Size(frmWidth, frmHeight);
                ControlPaint.DrawReversibleFrame(frmRectangle, Color.Empty, FrameStyle.Thick);
                hasChanged = true;
            }
        }

        private void noteBackColorLabel_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() != DialogResult.OK)
                return;
            BackColor = colorDialog.Color;
        }

        private void Note_BackColorChanged(object sender, EventArgs e)
        {
            // The title is 25 darker per channel and the body is 45 lighter, with edge channels
            // left unchanged. For example, (255, 255, 128) gives a title of (230, 230, 103) and a
            // body of (255, 255, 173). The limits keep each channel within 0 to 255, and FromArgb
            // with three values gives a fully opaque colour.
            noteTitleTextBox.BackColor = Color.FromArgb(
                BackColor.R > 25 ? BackColor.R - 25 : BackColor.R,
                BackColor.G > 25 ? BackColor.G - 25 : BackColor.G,
                BackColor.B > 25 ? BackColor.B - 25 : BackColor.B);
            noteDetailsRichEditBox.BackColor = Color.FromArgb(
                BackColor.R < 211 ? BackColor.R + 45 : BackColor.R,
                BackColor.G < 211 ? BackColor.G + 45 : BackColor.G,
                BackColor.B < 211 ? BackColor.B + 45 : BackColor.B);
            hasChanged = true;
        }

        private void opacityLabel_Click(object sender, EventArgs e)
        {
            if (opacityPanel.Visible)
            {
                opacityPanel.Visible = false;
            }
            else
            {
                opacityPanel.Left = 0;
                opacityPanel.Width = Width;
                opacityPanel.Top = Height - opacityPanel.Height;
                // The track bar range is 5 to 100, so opacity 1.0 shows as 100 and the note can
                // never be set fully transparent.
                opacityTrackBar.Value = (int)(Opacity * 100d);
                opacityPanel.Visible = true;
            }
        }

        private void opacityPanelHideLabel_Click(object sender, EventArgs e)
        {
            opacityPanel.Visible = false;
        }

        private void opacityTrackBar_Scroll(object sender, EventArgs e)
        {
            // The value is divided by 100, so a track bar value of 70 gives 0.7 opacity.
            Opacity = opacityTrackBar.Value / 100d;
            hasChanged = true;
        }

        private void noteTitleTextBox_TextChanged(object sender, EventArgs e)
        {
            hasChanged = true;
        }

        private void noteDetailsRichEditBox_TextChanged(object sender, EventArgs e)
        {
            hasChanged = true;
        }

        private void Note_Closing(object sender, CancelEventArgs e)
        {
            // Hiding or closing saves only when something changed since the last save or load.
            if (hasChanged)
                SaveNote();
        }

        private void topmostLabel_Click(object sender, EventArgs e)
        {
            if (TopMost)
            {
                TopMost = false;
                topmostLabel.ImageIndex = 10;
            }
            else
            {
                TopMost = true;
                topmostLabel.ImageIndex = 9;
            }
            hasChanged = true;
        }

        private void noteDetailsRichEditBox_SelectionChanged(object sender, EventArgs e)
        {
            Font selectionFont = noteDetailsRichEditBox.SelectionFont;
            if (selectionFont != null)
            {
                // A mixed selection returns a null SelectionFont, and then the icons keep their
                // previous state.
                boldLabel.ImageIndex = selectionFont.Bold ? 11 : 3;
                italicsLabel.ImageIndex = selectionFont.Italic ? 12 : 4;
                underlineLabel.ImageIndex = selectionFont.Underline ? 13 : 5;
            }
        }

        private void noteDetailsRichEditBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Alt && !e.Shift)
            {
                if (e.KeyCode == Keys.B)
                    boldLabel_Click(null, null);
                if (e.KeyCode == Keys.I)
                    italicsLabel_Click(null, null);
                if (e.KeyCode == Keys.U)
                    underlineLabel_Click(null, null);
            }
        }

        private void fontSizeLabel_Click(object sender, EventArgs e)
        {
            // The drop-down is placed over its toolbar icon. Leave hides it again and returns
            // focus to the contents.
            fontSizeComboBox.Location = fontSizeLabel.Location;
            if (noteDetailsRichEditBox.SelectionFont != null)
            {
                float size = noteDetailsRichEditBox.SelectionFont.Size;
                fontSizeComboBox.SelectedText = size.ToString();
            }
            fontSizeComboBox.Visible = true;
            fontSizeComboBox.Focus();
            fontSizeComboBox.DroppedDown = true;
        }

        private void fontSizeComboBox_Leave(object sender, EventArgs e)
        {
            fontSizeComboBox.Visible = false;
            noteDetailsRichEditBox.Focus();
        }

        private void fontSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every entry in the size list is a whole number, so int.Parse succeeds for any picked
            // item.
            float size = int.Parse(fontSizeComboBox.SelectedItem.ToString());
            // The family and style are carried over; a mixed selection has neither.
            noteDetailsRichEditBox.SelectionFont = new Font(
                noteDetailsRichEditBox.SelectionFont == null ? FontFamily.Families[0] : noteDetailsRichEditBox.SelectionFont.FontFamily,
                size,
                noteDetailsRichEditBox.SelectionFont == null ? FontStyle.Regular : noteDetailsRichEditBox.SelectionFont.Style);
            fontSizeComboBox.Visible = false;
            noteDetailsRichEditBox.Focus();
        }

        private void fontTypeLabel_Click(object sender, EventArgs e)
        {
            // The font list is rebuilt each time it opens, so fonts installed since the last time
            // appear.
            fontTypeComboBox.Items.Clear();
            foreach (FontFamily family in FontFamily.Families)
                fontTypeComboBox.Items.Add(family.Name);
            fontTypeComboBox.Location = fontTypeLabel.Location;
            if (noteDetailsRichEditBox.SelectionFont != null)
                fontTypeComboBox.SelectedText = noteDetailsRichEditBox.SelectionFont.FontFamily.Name;
            fontTypeComboBox.Visible = true;
            fontTypeComboBox.Focus();
            fontTypeComboBox.DroppedDown = true;
        }

        private void fontTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A mixed selection has no single size or style, so it falls back to 10 points and no
            // style.
            noteDetailsRichEditBox.SelectionFont = new Font(
                fontTypeComboBox.SelectedItem.ToString(),
                noteDetailsRichEditBox.SelectionFont == null ? 10f : noteDetailsRichEditBox.SelectionFont.Size,
                noteDetailsRichEditBox.SelectionFont == null ? FontStyle.Regular : noteDetailsRichEditBox.SelectionFont.Style);
            fontTypeComboBox.Visible = false;
            noteDetailsRichEditBox.Focus();
        }

        private void fontTypeComboBox_Leave(object sender, EventArgs e)
        {
            fontTypeComboBox.Visible = false;
            noteDetailsRichEditBox.Focus();
        }

        internal void SaveNote()
        {
            // A trashed note is never written again, so the Closing save after a delete cannot
            // recreate its files.
            if (hasBeenDeleted)
                return;

            DirectoryInfo notesDirectory = StartUpForm.GetDirectory(StartUpForm.DirectoryType.Notes);
            bool isNewNote = false;

            if (noteFileName == null || noteFileName.Length == 0)
            {
                DateTime now = DateTime.Now;
                // The name is built from the clock parts with no zero padding, so a single-digit
                // month, day, hour, minute or second adds one digit. A name that a saved note
                // already has, from the same second or from digits that run together the same
                // way, gets a count after it. The name is fixed on the first save, and later
                // saves overwrite the same pair of files.
                noteFileName = string.Concat(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                string timeName = noteFileName;
                for (int count = 2; File.Exists(notesDirectory.FullName + Path.DirectorySeparatorChar + noteFileName + ".xml"); count++)
                    noteFileName = timeName + "_" + count;
                isNewNote = true;
            }

            string noteInfo = "<NoteInfo>\n";
            // A blank or whitespace-only title is saved as the file name. CDATA lets the title
            // hold < and & characters; a ]]> in it is split across two CDATA sections.
            noteInfo = noteInfo + "\t<Title><![CDATA[" + (noteTitleTextBox.Text.Trim().Length == 0 ? noteFileName : noteTitleTextBox.Text).Replace("]]>", "]]]]><![CDATA[>") + "]]></Title>\n";
            // Opacity is written with the current culture's decimal separator. OpenNote reads it
            // back with double.Parse in the same culture.
            noteInfo = noteInfo + "\t<Opacity>" + Opacity.ToString() + "</Opacity>\n";
            // The colour is stored as one signed ARGB integer and read back with
            // Color.FromArgb(int).
            noteInfo = noteInfo + "\t<BackColor>" + BackColor.ToArgb().ToString() + "</BackColor>\n";
            noteInfo = noteInfo + "\t<Location>" + Location.X + "," + Location.Y + "</Location>\n";
            noteInfo = noteInfo + "\t<Size>" + Size.Width + "," + Size.Height + "</Size>\n";
            noteInfo = noteInfo + "\t<StayOnTop>" + TopMost.ToString() + "</StayOnTop>\n";
            noteInfo += "</NoteInfo>\n";

            string basePath = notesDirectory.FullName + Path.DirectorySeparatorChar + noteFileName;

            StreamWriter writer = new StreamWriter(basePath + ".xml");
            writer.Write(noteInfo);
            writer.Flush();
            writer.Close();

            noteDetailsRichEditBox.SaveFile(basePath + ".rtf");

            // NoteCreated fires only on the save that assigned the file name, not on later saves.
            if (isNewNote && NoteCreated != null)
                NoteCreated(this);
            // Both files are written before the flag is cleared. If a write throws, the note stays
            // marked as changed.
            hasChanged = false;
        }

        private void DeleteNoteInfo()
        {
            DirectoryInfo notesDirectory = StartUpForm.GetDirectory(StartUpForm.DirectoryType.Notes);
            string basePath = notesDirectory.FullName + Path.DirectorySeparatorChar + noteFileName;
            if (File.Exists(basePath + ".xml"))
                File.Delete(basePath + ".xml");
            if (File.Exists(basePath + ".rtf"))
                File.Delete(basePath + ".rtf");
            if (NoteDeleted != null)
                NoteDeleted(this);
            hasBeenDeleted = true;
        }

        private void AddFontStyle(FontStyle style)
        {
            int selectionStart = noteDetailsRichEditBox.SelectionStart;
            int selectionLength = noteDetailsRichEditBox.SelectionLength;
            // Styles are applied one character at a time. A mixed selection reports a null
            // SelectionFont, and this way each character keeps its own family and size. With an
            // empty selection the loop does nothing.
            for (int i = 0; i < selectionLength; i++)
            {
                noteDetailsRichEditBox.Select(selectionStart + i, 1);
                Font currentFont = noteDetailsRichEditBox.SelectionFont;
                FontStyle newStyle = currentFont.Style;
                newStyle |= style;
                noteDetailsRichEditBox.SelectionFont = new Font(currentFont.FontFamily, currentFont.Size, newStyle);
            }
            // This restores the user's selection, which the per-character Select calls moved.
            noteDetailsRichEditBox.Select(selectionStart, selectionLength);
        }

        private void RemoveFontStyle(FontStyle style)
        {
            int selectionStart = noteDetailsRichEditBox.SelectionStart;
            int selectionLength = noteDetailsRichEditBox.SelectionLength;
            for (int i = 0; i < selectionLength; i++)
            {
                noteDetailsRichEditBox.Select(selectionStart + i, 1);
                Font currentFont = noteDetailsRichEditBox.SelectionFont;
                FontStyle newStyle = currentFont.Style;
                newStyle &= ~style;
                noteDetailsRichEditBox.SelectionFont = new Font(currentFont.FontFamily, currentFont.Size, newStyle);
            }
            noteDetailsRichEditBox.Select(selectionStart, selectionLength);
        }

        public void OpenNote(string noteFileString)
        {
            DirectoryInfo notesDirectory = StartUpForm.GetDirectory(StartUpForm.DirectoryType.Notes);
            string infoPath = notesDirectory.FullName + Path.DirectorySeparatorChar + noteFileString + ".xml";

            if (!File.Exists(infoPath))
            {
                MessageBox.Show("Error: Note file missing: " + infoPath);
                return;
            }

            // Any missing element leaves the current value as it is. A malformed number, bool or
            // coordinate pair makes the Parse call throw.
            XPathDocument document;
            try
            {
                document = new XPathDocument(infoPath);
            }
            catch (System.Xml.XmlException)
            {
                MessageBox.Show("Error: Note file unreadable: " + infoPath);
                return;
            }
            XPathNavigator navigator = document.CreateNavigator();

            XPathNodeIterator iterator = navigator.Select("NoteInfo/Title");
            if (iterator.MoveNext())
                noteTitleTextBox.Text = iterator.Current.Value;

            iterator = navigator.Select("NoteInfo/Opacity");
            if (iterator.MoveNext())
                Opacity = double.Parse(iterator.Current.Value);

            iterator = navigator.Select("NoteInfo/BackColor");
            if (iterator.MoveNext())
                BackColor = Color.FromArgb(int.Parse(iterator.Current.Value));

            iterator = navigator.Select("NoteInfo/Location");
            if (iterator.MoveNext())
            {
                string[] locationParts = iterator.Current.Value.Split(',');
                Location = new Point(int.Parse(locationParts[0].Trim()), int.Parse(locationParts[1].Trim()));
            }

            iterator = navigator.Select("NoteInfo/Size");
            if (iterator.MoveNext())
            {
                string[] sizeParts = iterator.Current.Value.Split(',');
                Width = int.Parse(sizeParts[0].Trim());
                Height = int.Parse(sizeParts[1].Trim());
            }

            iterator = navigator.Select("NoteInfo/StayOnTop");
            if (iterator.MoveNext())
                SetTopMost(bool.Parse(iterator.Current.Value));

            // Mono sets a rich text box's contents to its own font when the box's window is made,
            // so the window is made, by asking for its handle, before the contents are loaded.
            IntPtr contentsHandle = noteDetailsRichEditBox.Handle;
            noteDetailsRichEditBox.Clear();
            string contentsPath = notesDirectory.FullName + Path.DirectorySeparatorChar + noteFileString + ".rtf";
            if (File.Exists(contentsPath))
                noteDetailsRichEditBox.LoadFile(contentsPath);
            else
                MessageBox.Show("Error: contents file missing: " + contentsPath);

            // The name is set only after loading, so a note opened this way saves back over the
            // same files.
            noteFileName = noteFileString;
            // Loading fires TextChanged and BackColorChanged, which set hasChanged. Clearing it
            // last stops a freshly opened note from being resaved on close.
            hasChanged = false;
        }

        internal void SetTopMost(bool isTopMost)
        {
            TopMost = isTopMost;
            topmostLabel.ImageIndex = TopMost ? 9 : 10;
        }

        private void note_Activated(object sender, EventArgs e)
        {
            // Each activation sets the tool-window style and clears the app-window style, so a
            // borderless note stays out of the taskbar and the Alt+Tab list.
            SetWindowLong(Handle, GWL_EXSTYLE, (GetWindowLong(Handle, GWL_EXSTYLE) | WS_EX_TOOLWINDOW) & ~WS_EX_APPWINDOW);
        }
    }
}
