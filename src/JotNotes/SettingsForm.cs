using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;

namespace JotNotes
{
	/// <summary>
	/// Shows the defaults in force and, on OK, writes them to options.xml, which
	/// StartUpForm.LoadOptions reads back.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		#region Declarations
		private System.Windows.Forms.Label backColorLabel;
		private System.Windows.Forms.Button backColorButton;
		private System.Windows.Forms.Label opacityLabel;
		private System.Windows.Forms.TrackBar opacityTrackBar;
		private System.Windows.Forms.Label saveIntervalLabel;
		private System.Windows.Forms.NumericUpDown saveIntervalUpDown;
		private System.Windows.Forms.CheckBox stayOnTopCheckBox;
		private System.Windows.Forms.CheckBox hotKeysCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		#endregion

		public SettingsForm()
		{
			InitializeComponent();
			LoadOptions();
		}

		private void InitializeComponent()
		{
			this.backColorLabel = new System.Windows.Forms.Label();
			this.backColorButton = new System.Windows.Forms.Button();
			this.opacityLabel = new System.Windows.Forms.Label();
			this.opacityTrackBar = new System.Windows.Forms.TrackBar();
			this.saveIntervalLabel = new System.Windows.Forms.Label();
			this.saveIntervalUpDown = new System.Windows.Forms.NumericUpDown();
			this.stayOnTopCheckBox = new System.Windows.Forms.CheckBox();
			this.hotKeysCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			// 
			// backColorLabel
			// 
			this.backColorLabel.Location = new System.Drawing.Point(8, 12);
			this.backColorLabel.Size = new System.Drawing.Size(120, 16);
			this.backColorLabel.Text = "Background color:";
			// 
			// backColorButton
			// 
			this.backColorButton.BackColor = System.Drawing.Color.Yellow;
			this.backColorButton.Location = new System.Drawing.Point(136, 8);
			this.backColorButton.Size = new System.Drawing.Size(48, 23);
			this.backColorButton.Click += new System.EventHandler(this.backColorButton_Click);
			// 
			// opacityLabel
			// 
			this.opacityLabel.Location = new System.Drawing.Point(8, 44);
			this.opacityLabel.Size = new System.Drawing.Size(120, 16);
			this.opacityLabel.Text = "Opacity: 70";
			// 
			// opacityTrackBar
			// 
			this.opacityTrackBar.Location = new System.Drawing.Point(136, 40);
			this.opacityTrackBar.Maximum = 100;
			this.opacityTrackBar.Minimum = 5;
			this.opacityTrackBar.Size = new System.Drawing.Size(136, 45);
			this.opacityTrackBar.TickFrequency = 5;
			this.opacityTrackBar.Value = 70;
			this.opacityTrackBar.ValueChanged += new System.EventHandler(this.opacityTrackBar_ValueChanged);
			// 
			// saveIntervalLabel
			// 
			this.saveIntervalLabel.Location = new System.Drawing.Point(8, 92);
			this.saveIntervalLabel.Size = new System.Drawing.Size(120, 16);
			this.saveIntervalLabel.Text = "Save interval (s):";
			// 
			// saveIntervalUpDown
			// 
			this.saveIntervalUpDown.Location = new System.Drawing.Point(136, 88);
			this.saveIntervalUpDown.Maximum = new decimal(86400);
			this.saveIntervalUpDown.Minimum = new decimal(1);
			this.saveIntervalUpDown.Size = new System.Drawing.Size(64, 20);
			this.saveIntervalUpDown.Value = new decimal(60);
			// 
			// stayOnTopCheckBox
			// 
			this.stayOnTopCheckBox.Location = new System.Drawing.Point(8, 120);
			this.stayOnTopCheckBox.Size = new System.Drawing.Size(264, 20);
			this.stayOnTopCheckBox.Text = "New notes stay on top";
			// 
			// hotKeysCheckBox
			// 
			this.hotKeysCheckBox.Location = new System.Drawing.Point(8, 144);
			this.hotKeysCheckBox.Size = new System.Drawing.Size(264, 20);
			this.hotKeysCheckBox.Text = "Global hotkeys (Ctrl+Alt+Shift+N, D, H)";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(112, 176);
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(196, 176);
			this.cancelButton.Text = "Cancel";
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(280, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.backColorLabel,
																		  this.backColorButton,
																		  this.opacityLabel,
																		  this.opacityTrackBar,
																		  this.saveIntervalLabel,
																		  this.saveIntervalUpDown,
																		  this.stayOnTopCheckBox,
																		  this.hotKeysCheckBox,
																		  this.okButton,
																		  this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StartUpForm.TITLE + " Settings";
		}

		/// <summary>
		/// LoadOptions reads this file and okButton_Click writes it, so both must use the same
		/// path.
		/// </summary>
		private static string OptionsFileName
		{
			get { return StartUpForm.GetDirectory(StartUpForm.DirectoryType.Startup).FullName + Path.DirectorySeparatorChar + "options.xml"; }
		}

		private void LoadOptions()
		{
			// With no options file, the tray form's defaults set in InitializeComponent remain.
			if(File.Exists(OptionsFileName) == false)
				return;

			// Each element is optional, and a missing one leaves the value set in
			// InitializeComponent.
			XPathNavigator xpn = new XPathDocument(OptionsFileName).CreateNavigator();
			XPathNodeIterator xpni = xpn.Select("Options/DefaultBackgroundColor");
			if(xpni.MoveNext())
				this.backColorButton.BackColor = Color.FromArgb(int.Parse(xpni.Current.Value));

			// The stored value is a fraction and is scaled back to the track bar's 5 to 100 range,
			// so 0.4 gives 40.
			xpni = xpn.Select("Options/DefaultOpacity");
			if(xpni.MoveNext())
				this.opacityTrackBar.Value = (int)Math.Round(100*Double.Parse(xpni.Current.Value));

			// The up-down accepts 1 to 86400 seconds.
			xpni = xpn.Select("Options/SaveInterval");
			if(xpni.MoveNext())
				this.saveIntervalUpDown.Value = Int32.Parse(xpni.Current.Value);

			xpni = xpn.Select("Options/StayOnTop");
			if(xpni.MoveNext())
				this.stayOnTopCheckBox.Checked = bool.Parse(xpni.Current.Value);

			xpni = xpn.Select("Options/EnableGlobalHotKeys");
			if(xpni.MoveNext())
				this.hotKeysCheckBox.Checked = bool.Parse(xpni.Current.Value);
		}

		/// <summary>
		/// The dialog opens on the current colour, so cancelling it keeps that colour.
		/// </summary>
		private void backColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = this.backColorButton.BackColor;
			if(colorDialog.ShowDialog() == DialogResult.OK)
				this.backColorButton.BackColor = colorDialog.Color;
		}

		private void opacityTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			this.opacityLabel.Text = "Opacity: " + this.opacityTrackBar.Value;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The opacity is written as a note's Opacity, so 40 on the track bar gives 0.4.
			string options = "<Options>\n";
			// ToArgb gives a signed int that Color.FromArgb in LoadOptions turns back into the
			// same colour.
			options += "\t<DefaultBackgroundColor>" + this.backColorButton.BackColor.ToArgb() + "</DefaultBackgroundColor>\n";
			options += "\t<DefaultOpacity>" + (this.opacityTrackBar.Value / 100d).ToString() + "</DefaultOpacity>\n";
			// The up-down shows no decimal places, so the cast to int loses nothing.
			options += "\t<SaveInterval>" + (int)this.saveIntervalUpDown.Value + "</SaveInterval>\n";
			// bool prints as "True" or "False", which bool.Parse in LoadOptions reads back.
			options += "\t<StayOnTop>" + this.stayOnTopCheckBox.Checked + "</StayOnTop>\n";
			options += "\t<EnableGlobalHotKeys>" + this.hotKeysCheckBox.Checked + "</EnableGlobalHotKeys>\n";
			options += "</Options>\n";
			// This replaces the whole file. Cancel never reaches this line, so it leaves the file
			// untouched.
			File.WriteAllText(OptionsFileName, options);
			// okButton has no DialogResult of its own, so the dialog closes only here, after the
			// file is written.
			this.DialogResult = DialogResult.OK;
		}
	}
}
