using System;
using System.Drawing;
using System.Windows.Forms;

namespace JotNotes
{
	/// <summary>
	/// Tells the program's title and version, with the author and contact lines of the splash.
	/// </summary>
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label authorLabel;
		private System.Windows.Forms.Label contactLabel;
		/// <summary>
		/// Serves as both AcceptButton and CancelButton, so Enter and Escape each close the dialog
		/// with OK.
		/// </summary>
		private System.Windows.Forms.Button okButton;

		public AboutDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.titleLabel = new System.Windows.Forms.Label();
			this.authorLabel = new System.Windows.Forms.Label();
			this.contactLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font("Lucida Sans Unicode", 12, FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(8, 8);
			this.titleLabel.Size = new System.Drawing.Size(264, 24);
			this.titleLabel.Text = StartUpForm.TITLE + " " + StartUpForm.VERSION;
			// 
			// authorLabel
			// 
			this.authorLabel.Location = new System.Drawing.Point(8, 40);
			this.authorLabel.Size = new System.Drawing.Size(264, 16);
			this.authorLabel.Text = "Written by Jordan Example";
			// 
			// contactLabel
			// 
			this.contactLabel.Location = new System.Drawing.Point(8, 60);
			this.contactLabel.Size = new System.Drawing.Size(264, 16);
			this.contactLabel.Text = "Contact: jordan@mail.example";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(104, 88);
			this.okButton.Text = "OK";
			// 
			// AboutDialog
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(280, 120);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.titleLabel,
																		  this.authorLabel,
																		  this.contactLabel,
																		  this.okButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About " + StartUpForm.TITLE;
		}
	}
}
