using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JotNotes.Tests
{
    public class DialogTests : Ui
    {
        /// <summary>Opens Settings... and gives back the values that the dialog showed.</summary>
        string Settings(Color color, int opacity, int interval, bool stayOnTop, string button)
        {
            string shown = null;
            // The handler is registered first because the dialog is modal and the click below does
            // not return until it closes.
            WhenShown("SettingsForm", delegate (Form dialog)
            {
                // The shown values are read before any control is changed.
                shown = string.Join(" ", Get<Button>(dialog, "backColorButton").BackColor.ToArgb(),
                    Get<TrackBar>(dialog, "opacityTrackBar").Value, Get<NumericUpDown>(dialog, "saveIntervalUpDown").Value,
                    Get<CheckBox>(dialog, "stayOnTopCheckBox").Checked, Get<CheckBox>(dialog, "hotKeysCheckBox").Checked);
                Get<Button>(dialog, "backColorButton").BackColor = color;
                Get<TrackBar>(dialog, "opacityTrackBar").Value = opacity;
                Get<NumericUpDown>(dialog, "saveIntervalUpDown").Value = interval;
                Get<CheckBox>(dialog, "stayOnTopCheckBox").Checked = stayOnTop;
                // The chosen button closes the modal dialog, which lets the menu click below
                // return.
                Get<Button>(dialog, button).PerformClick();
            });
            // This returns only after the dialog has closed, so shown is filled by then.
            TrayItem("settingsMI").PerformClick();
            return shown;
        }

        [Fact]
        public void SettingsAreShownAndOkAppliesThemAtOnce()
        {
            Color color = Color.FromArgb(200, 100, 30);
            // With no options file, the dialog shows Yellow, 70, 60, False and False, which are
            // the InitializeComponent values.
            Assert.Equal(Color.Yellow.ToArgb() + " 70 60 False False", Settings(color, 40, 5, true, "okButton"));

            Note note = NewNote();
            Assert.Equal(color.ToArgb(), note.BackColor.ToArgb());
            Assert.Equal(0.4, note.Opacity, 2);
            Assert.True(note.TopMost);

            // The save timer now saves a changed note within 5 seconds.
            Get<TextBox>(note, "noteTitleTextBox").Text = "Timed";
            // Waiting 5.5 seconds gives the 5-second interval some margin.
            Pump(5500);
            Assert.False(note.HasChanged);
            Assert.Contains("Timed", NoteInfo(note));

            // The dialog shows the new values, and Cancel after changes writes nothing.
            string options = File.ReadAllText(OptionsFile);
            // The dialog now shows the values written by OK: 40 on the track bar, 5 seconds and
            // stay on top.
            Assert.Equal(color.ToArgb() + " 40 5 True False", Settings(Color.Blue, 90, 30, false, "cancelButton"));
            Assert.Equal(options, File.ReadAllText(OptionsFile));
            // After Cancel, new notes still take the earlier stay-on-top setting.
            Assert.True(NewNote().TopMost);
        }

        [Fact]
        public void AboutTellsTitleAndVersion()
        {
            string shown = "";
            WhenShown("AboutDialog", delegate (Form dialog)
            {
                foreach (Control control in dialog.Controls)
                    shown += control.Text + "\n";
                // AcceptButton is the dialog's OK button, which closes it.
                dialog.AcceptButton.PerformClick();
            });

            TrayItem("aboutMI").PerformClick();

            Assert.Contains("JotNotes 0.12 beta", shown);
        }
    }
}
