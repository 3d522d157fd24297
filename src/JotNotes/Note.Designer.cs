using System.Windows.Forms;
using System.Drawing;

namespace JotNotes
{
    partial class Note
    {
        private System.Windows.Forms.TextBox noteTitleTextBox;
        private System.Windows.Forms.RichTextBox noteDetailsRichEditBox;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label closeLabel;
        private System.Windows.Forms.Label moveLabel;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label textColorLabel;
        private System.Windows.Forms.Label boldLabel;
        private System.Windows.Forms.Label italicsLabel;
        private System.Windows.Forms.Label underlineLabel;
        private System.Windows.Forms.Label trashLabel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox fontSizeComboBox;
        private System.Windows.Forms.ComboBox fontTypeComboBox;
        private System.Windows.Forms.Label fontTypeLabel;
        private System.Windows.Forms.Label fontSizeLabel;
        private System.Windows.Forms.Label noteBackColorLabel;
        private System.Windows.Forms.Label opacityLabel;
        private System.Windows.Forms.Panel opacityPanel;
        private System.Windows.Forms.TrackBar opacityTrackBar;
        private System.Windows.Forms.Label opacityPanelHideLabel;
        private System.Windows.Forms.Label topmostLabel;
        private System.Windows.Forms.ToolTip toolTip1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Note));
            this.noteTitleTextBox = new System.Windows.Forms.TextBox();
            this.noteDetailsRichEditBox = new System.Windows.Forms.RichTextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.closeLabel = new System.Windows.Forms.Label();
            this.moveLabel = new System.Windows.Forms.Label();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.boldLabel = new System.Windows.Forms.Label();
            this.italicsLabel = new System.Windows.Forms.Label();
            this.underlineLabel = new System.Windows.Forms.Label();
            this.trashLabel = new System.Windows.Forms.Label();
            this.noteBackColorLabel = new System.Windows.Forms.Label();
            this.opacityLabel = new System.Windows.Forms.Label();
            this.opacityPanel = new System.Windows.Forms.Panel();
            this.opacityPanelHideLabel = new System.Windows.Forms.Label();
            this.opacityTrackBar = new System.Windows.Forms.TrackBar();
            this.topmostLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.fontTypeLabel = new System.Windows.Forms.Label();
            this.fontSizeLabel = new System.Windows.Forms.Label();
            this.fontSizeComboBox = new System.Windows.Forms.ComboBox();
            this.fontTypeComboBox = new System.Windows.Forms.ComboBox();
            this.opacityPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.opacityTrackBar)).BeginInit();
            this.SuspendLayout();
            //
            // noteTitleTextBox
            //
            this.noteTitleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noteTitleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.noteTitleTextBox.Location = new System.Drawing.Point(8, 8);
            this.noteTitleTextBox.Name = "noteTitleTextBox";
            this.noteTitleTextBox.Size = new System.Drawing.Size(248, 13);
            this.noteTitleTextBox.TabIndex = 0;
            this.noteTitleTextBox.Text = "Title";
            this.toolTip1.SetToolTip(this.noteTitleTextBox, "Title");
            this.noteTitleTextBox.TextChanged += new System.EventHandler(this.noteTitleTextBox_TextChanged);
            //
            // noteDetailsRichEditBox
            //
            this.noteDetailsRichEditBox.AllowDrop = true;
            this.noteDetailsRichEditBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noteDetailsRichEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.noteDetailsRichEditBox.Location = new System.Drawing.Point(8, 24);
            this.noteDetailsRichEditBox.Name = "noteDetailsRichEditBox";
            this.noteDetailsRichEditBox.Size = new System.Drawing.Size(280, 224);
            this.noteDetailsRichEditBox.TabIndex = 3;
            this.noteDetailsRichEditBox.Text = "";
            this.toolTip1.SetToolTip(this.noteDetailsRichEditBox, "Contents");
            this.noteDetailsRichEditBox.TextChanged += new System.EventHandler(this.noteDetailsRichEditBox_TextChanged);
            this.noteDetailsRichEditBox.SelectionChanged += new System.EventHandler(this.noteDetailsRichEditBox_SelectionChanged);
            this.noteDetailsRichEditBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.noteDetailsRichEditBox_KeyUp);
            //
            // imageList1
            //
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            //
            // closeLabel
            //
            this.closeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeLabel.ImageIndex = 0;
            this.closeLabel.ImageList = this.imageList1;
            this.closeLabel.Location = new System.Drawing.Point(272, 8);
            this.closeLabel.Name = "closeLabel";
            this.closeLabel.Size = new System.Drawing.Size(16, 16);
            this.closeLabel.TabIndex = 2;
            this.toolTip1.SetToolTip(this.closeLabel, "Hide");
            this.closeLabel.Click += new System.EventHandler(this.closeLabel_Click);
            //
            // moveLabel
            //
            this.moveLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveLabel.ImageIndex = 2;
            this.moveLabel.ImageList = this.imageList1;
            this.moveLabel.Location = new System.Drawing.Point(256, 8);
            this.moveLabel.Name = "moveLabel";
            this.moveLabel.Size = new System.Drawing.Size(16, 16);
            this.moveLabel.TabIndex = 1;
            this.toolTip1.SetToolTip(this.moveLabel, "Move");
            this.moveLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.moveLabel_MouseDown);
            this.moveLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.moveLabel_MouseMove);
            //
            // sizeLabel
            //
            this.sizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.sizeLabel.ImageIndex = 6;
            this.sizeLabel.ImageList = this.imageList1;
            this.sizeLabel.Location = new System.Drawing.Point(272, 248);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size(16, 16);
            this.sizeLabel.TabIndex = 14;
            this.toolTip1.SetToolTip(this.sizeLabel, "Resize note");
            this.sizeLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sizeLabel_MouseDown);
            this.sizeLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.sizeLabel_MouseMove);
            this.sizeLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sizeLabel_MouseUp);
            //
            // textColorLabel
            //
            this.textColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textColorLabel.ForeColor = System.Drawing.Color.Tomato;
            this.textColorLabel.Location = new System.Drawing.Point(8, 248);
            this.textColorLabel.Name = "textColorLabel";
            this.textColorLabel.Size = new System.Drawing.Size(16, 16);
            this.textColorLabel.TabIndex = 4;
            this.textColorLabel.Text = "Text";
            this.toolTip1.SetToolTip(this.textColorLabel, "TextColor");
            this.textColorLabel.Click += new System.EventHandler(this.textColorLabel_Click);
            //
            // boldLabel
            //
            this.boldLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.boldLabel.ImageIndex = 3;
            this.boldLabel.ImageList = this.imageList1;
            this.boldLabel.Location = new System.Drawing.Point(24, 248);
            this.boldLabel.Name = "boldLabel";
            this.boldLabel.Size = new System.Drawing.Size(16, 16);
            this.boldLabel.TabIndex = 5;
            this.toolTip1.SetToolTip(this.boldLabel, "Bold");
            this.boldLabel.Click += new System.EventHandler(this.boldLabel_Click);
            //
            // italicsLabel
            //
            this.italicsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.italicsLabel.ImageIndex = 4;
            this.italicsLabel.ImageList = this.imageList1;
            this.italicsLabel.Location = new System.Drawing.Point(40, 248);
            this.italicsLabel.Name = "italicsLabel";
            this.italicsLabel.Size = new System.Drawing.Size(16, 16);
            this.italicsLabel.TabIndex = 6;
            this.toolTip1.SetToolTip(this.italicsLabel, "Italics");
            this.italicsLabel.Click += new System.EventHandler(this.italicsLabel_Click);
            //
            // underlineLabel
            //
            this.underlineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.underlineLabel.ImageIndex = 5;
            this.underlineLabel.ImageList = this.imageList1;
            this.underlineLabel.Location = new System.Drawing.Point(56, 248);
            this.underlineLabel.Name = "underlineLabel";
            this.underlineLabel.Size = new System.Drawing.Size(16, 16);
            this.underlineLabel.TabIndex = 7;
            this.toolTip1.SetToolTip(this.underlineLabel, "Underline");
            this.underlineLabel.Click += new System.EventHandler(this.underlineLabel_Click);
            //
            // trashLabel
            //
            this.trashLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.trashLabel.ImageIndex = 1;
            this.trashLabel.ImageList = this.imageList1;
            this.trashLabel.Location = new System.Drawing.Point(120, 248);
            this.trashLabel.Name = "trashLabel";
            this.trashLabel.Size = new System.Drawing.Size(16, 16);
            this.trashLabel.TabIndex = 10;
            this.toolTip1.SetToolTip(this.trashLabel, "Trash Note");
            this.trashLabel.Click += new System.EventHandler(this.trashLabel_Click);
            //
            // noteBackColorLabel
            //
            this.noteBackColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.noteBackColorLabel.ImageIndex = 14;
            this.noteBackColorLabel.ImageList = this.imageList1;
            this.noteBackColorLabel.Location = new System.Drawing.Point(136, 248);
            this.noteBackColorLabel.Name = "noteBackColorLabel";
            this.noteBackColorLabel.Size = new System.Drawing.Size(16, 16);
            this.noteBackColorLabel.TabIndex = 11;
            this.toolTip1.SetToolTip(this.noteBackColorLabel, "Note background color");
            this.noteBackColorLabel.Click += new System.EventHandler(this.noteBackColorLabel_Click);
            //
            // opacityLabel
            //
            this.opacityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.opacityLabel.ImageIndex = 7;
            this.opacityLabel.ImageList = this.imageList1;
            this.opacityLabel.Location = new System.Drawing.Point(152, 248);
            this.opacityLabel.Name = "opacityLabel";
            this.opacityLabel.Size = new System.Drawing.Size(16, 16);
            this.opacityLabel.TabIndex = 12;
            this.toolTip1.SetToolTip(this.opacityLabel, "Change note opacity");
            this.opacityLabel.Click += new System.EventHandler(this.opacityLabel_Click);
            //
            // opacityPanel
            //
            this.opacityPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.opacityPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.opacityPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.opacityPanel.Controls.Add(this.opacityPanelHideLabel);
            this.opacityPanel.Controls.Add(this.opacityTrackBar);
            this.opacityPanel.Location = new System.Drawing.Point(208, 32);
            this.opacityPanel.Name = "opacityPanel";
            this.opacityPanel.Size = new System.Drawing.Size(88, 48);
            this.opacityPanel.TabIndex = 4;
            this.opacityPanel.Visible = false;
            //
            // opacityPanelHideLabel
            //
            this.opacityPanelHideLabel.ImageIndex = 8;
            this.opacityPanelHideLabel.ImageList = this.imageList1;
            this.opacityPanelHideLabel.Location = new System.Drawing.Point(0, 0);
            this.opacityPanelHideLabel.Name = "opacityPanelHideLabel";
            this.opacityPanelHideLabel.Size = new System.Drawing.Size(16, 16);
            this.opacityPanelHideLabel.TabIndex = 1;
            this.toolTip1.SetToolTip(this.opacityPanelHideLabel, "Hide opacity panel");
            this.opacityPanelHideLabel.Click += new System.EventHandler(this.opacityPanelHideLabel_Click);
            //
            // opacityTrackBar
            //
            this.opacityTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.opacityTrackBar.Location = new System.Drawing.Point(24, 0);
            this.opacityTrackBar.Maximum = 100;
            this.opacityTrackBar.Minimum = 5;
            this.opacityTrackBar.Name = "opacityTrackBar";
            this.opacityTrackBar.Size = new System.Drawing.Size(64, 45);
            this.opacityTrackBar.TabIndex = 0;
            this.toolTip1.SetToolTip(this.opacityTrackBar, "Change note opacity");
            this.opacityTrackBar.Value = 70;
            this.opacityTrackBar.Scroll += new System.EventHandler(this.opacityTrackBar_Scroll);
            //
            // topmostLabel
            //
            this.topmostLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.topmostLabel.ImageIndex = 10;
            this.topmostLabel.ImageList = this.imageList1;
            this.topmostLabel.Location = new System.Drawing.Point(168, 248);
            this.topmostLabel.Name = "topmostLabel";
            this.topmostLabel.Size = new System.Drawing.Size(16, 16);
            this.topmostLabel.TabIndex = 13;
            this.toolTip1.SetToolTip(this.topmostLabel, "Stay on top");
            this.topmostLabel.Click += new System.EventHandler(this.topmostLabel_Click);
            //
            // fontTypeLabel
            //
            this.fontTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fontTypeLabel.ImageIndex = 15;
            this.fontTypeLabel.ImageList = this.imageList1;
            this.fontTypeLabel.Location = new System.Drawing.Point(72, 248);
            this.fontTypeLabel.Name = "fontTypeLabel";
            this.fontTypeLabel.Size = new System.Drawing.Size(16, 16);
            this.fontTypeLabel.TabIndex = 8;
            this.toolTip1.SetToolTip(this.fontTypeLabel, "Font");
            this.fontTypeLabel.Click += new System.EventHandler(this.fontTypeLabel_Click);
            //
            // fontSizeLabel
            //
            this.fontSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fontSizeLabel.ImageIndex = 16;
            this.fontSizeLabel.ImageList = this.imageList1;
            this.fontSizeLabel.Location = new System.Drawing.Point(88, 248);
            this.fontSizeLabel.Name = "fontSizeLabel";
            this.fontSizeLabel.Size = new System.Drawing.Size(16, 16);
            this.fontSizeLabel.TabIndex = 9;
            this.toolTip1.SetToolTip(this.fontSizeLabel, "Font Size");
            this.fontSizeLabel.Click += new System.EventHandler(this.fontSizeLabel_Click);
            //
            // fontSizeComboBox
            //
            this.fontSizeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fontSizeComboBox.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20"});
            this.fontSizeComboBox.Location = new System.Drawing.Point(232, 80);
            this.fontSizeComboBox.Name = "fontSizeComboBox";
            this.fontSizeComboBox.Size = new System.Drawing.Size(64, 21);
            this.fontSizeComboBox.TabIndex = 5;
            this.fontSizeComboBox.Visible = false;
            this.fontSizeComboBox.Leave += new System.EventHandler(this.fontSizeComboBox_Leave);
            this.fontSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.fontSizeComboBox_SelectedIndexChanged);
            //
            // fontTypeComboBox
            //
            this.fontTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fontTypeComboBox.Location = new System.Drawing.Point(120, 104);
            this.fontTypeComboBox.Name = "fontTypeComboBox";
            this.fontTypeComboBox.Size = new System.Drawing.Size(176, 21);
            this.fontTypeComboBox.TabIndex = 5;
            this.fontTypeComboBox.Visible = false;
            this.fontTypeComboBox.Leave += new System.EventHandler(this.fontTypeComboBox_Leave);
            this.fontTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.fontTypeComboBox_SelectedIndexChanged);
            //
            // Note
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.fontTypeComboBox);
            this.Controls.Add(this.fontSizeComboBox);
            this.Controls.Add(this.opacityPanel);
            this.Controls.Add(this.closeLabel);
            this.Controls.Add(this.noteDetailsRichEditBox);
            this.Controls.Add(this.noteTitleTextBox);
            this.Controls.Add(this.moveLabel);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.textColorLabel);
            this.Controls.Add(this.boldLabel);
            this.Controls.Add(this.italicsLabel);
            this.Controls.Add(this.underlineLabel);
            this.Controls.Add(this.trashLabel);
            this.Controls.Add(this.noteBackColorLabel);
            this.Controls.Add(this.opacityLabel);
            this.Controls.Add(this.topmostLabel);
            this.Controls.Add(this.fontTypeLabel);
            this.Controls.Add(this.fontSizeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Note";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Note";
            this.Activated += new System.EventHandler(this.note_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Note_Closing);
            this.BackColorChanged += new System.EventHandler(this.Note_BackColorChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.moveLabel_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.moveLabel_MouseMove);
            this.opacityPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.opacityTrackBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
