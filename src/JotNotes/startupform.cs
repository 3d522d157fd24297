/*
 * Runs a note manager from the tray. Main starts the form only when no other process of this
 * executable is running. The form shows as a splash that fades and then hides, and from then on
 * the tray menu drives the program. The Notes submenu is rebuilt from the *.xml files in the Notes
 * folder, and menuitemToFileHt maps each item to its file name. DisplayNote opens a note, or
 * focuses one already open, and tracks it in openNotes. A timer saves changed open notes every
 * saveInterval seconds, and ExitApplication saves them once more before quitting.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO; 
using System.Xml.XPath;
using System.Management;
using System.Resources;
using System.Reflection;
using GlobalHookDemo;

namespace JotNotes
{
	internal delegate void NoteCreatedHandler(Note note);
	internal delegate void NoteDeletedHandler(Note note);

	public class StartUpForm : System.Windows.Forms.Form
	{
		#region Declarations
		internal const string VERSION=@"0.12 beta";
		internal const string TITLE="JotNotes";
		internal enum DirectoryType {Startup=0, Notes=1};
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem exitMI;
		private System.Windows.Forms.MenuItem settingsMI;
		private System.Windows.Forms.MenuItem aboutMI;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem newNoteMI;
		private System.Windows.Forms.MenuItem notesMI;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MenuItem showAllMI;
		private System.Windows.Forms.MenuItem hideAllMI;
		private System.Windows.Forms.MenuItem refreshNotesMI;

		/// <summary>
		/// Maps each Notes submenu item to its note's file name without the .xml extension;
		/// FindExistingNotes rebuilds it, and noteItem_Click and DisplayAllNotes read it.
		/// </summary>
		Hashtable menuitemToFileHt = new Hashtable();
		/// <summary>
		/// Note windows currently shown; DisplayNote adds them and note_Closed removes them, and
		/// the save timer and HideAllNotes walk this list.
		/// </summary>
		ArrayList openNotes = new ArrayList();
		Timer saveTimer = new Timer();
		Timer splashFadeTimer = new Timer();
		GlobalHookDemo.UserActivityHook userActivityHook = new UserActivityHook();
		private Color defaultNoteBackColor = System.Drawing.Color.Yellow;
		private double defaultOpacity = 0.7;
		/// <summary>
		/// Seconds between automatic saves; it is multiplied by 1000 for the timer, so the default
		/// 60 gives 60000 ms.
		/// </summary>
		private int saveInterval = 60;
		private bool defaultStayOnTop = false;
		#endregion

		#region Sub Main
		public StartUpForm()
		{
			InitializeComponent();
			FindExistingNotes();

			// Options are read after the menu is built; the timer then gets either the file's
			// SaveInterval or the 60-second default.
			LoadOptions();
			saveTimer.Interval = saveInterval * 1000;
			saveTimer.Enabled = true;
			this.saveTimer.Tick += new EventHandler(saveTimer_Tick);

			this.notifyIcon.Text = TITLE + " " + VERSION;
			// The handler is attached even when the hook is not running; LoadOptions starts the
			// hook only if EnableGlobalHotKeys is true.
			this.userActivityHook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userActivityHook_KeyDown);
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
				if (components != null) 
					components.Dispose();
			
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager rm = new ResourceManager(typeof(StartUpForm));
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.refreshNotesMI = new System.Windows.Forms.MenuItem();
			this.hideAllMI = new System.Windows.Forms.MenuItem();
			this.showAllMI = new System.Windows.Forms.MenuItem();
			this.notesMI = new System.Windows.Forms.MenuItem();
			this.newNoteMI = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.exitMI = new System.Windows.Forms.MenuItem();
			this.settingsMI = new System.Windows.Forms.MenuItem();
			this.aboutMI = new System.Windows.Forms.MenuItem();
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenu = this.contextMenu1;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(rm.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = TITLE;
			this.notifyIcon.Visible = true;
			this.notifyIcon.DoubleClick += new System.EventHandler(this.newNoteMI_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.refreshNotesMI,
																						 this.hideAllMI,
																						 this.showAllMI,
																						 this.notesMI,
																						 this.newNoteMI,
																						 this.menuItem4,
																						 this.exitMI,
																						 this.settingsMI,
																						 this.aboutMI});
			// 
			// refreshNotesMI
			// 
			this.refreshNotesMI.Index = 0;
			this.refreshNotesMI.Text = "&Refresh Notes";
			this.refreshNotesMI.Visible = false;
			this.refreshNotesMI.Click += new System.EventHandler(this.refreshNotesMI_Click);
			// 
			// hideAllMI
			// 
			this.hideAllMI.Index = 1;
			this.hideAllMI.Text = "&Hide All";
			this.hideAllMI.Click += new System.EventHandler(this.hideAllMI_Click);
			// 
			// showAllMI
			// 
			this.showAllMI.Index = 2;
			this.showAllMI.Text = "&Show All";
			this.showAllMI.Click += new System.EventHandler(this.showAllMI_Click);
			// 
			// notesMI
			// 
			this.notesMI.Index = 3;
			this.notesMI.Text = "N&otes";
			// 
			// newNoteMI
			// 
			this.newNoteMI.Index = 4;
			this.newNoteMI.Text = "&New Note";
			this.newNoteMI.Click += new System.EventHandler(this.newNoteMI_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 5;
			this.menuItem4.Text = "-";
			// 
			// exitMI
			// 
			this.exitMI.Index = 6;
			this.exitMI.Text = "E&xit";
			this.exitMI.Click += new System.EventHandler(this.exitMI_Click);
			// 
			// settingsMI
			// 
			this.settingsMI.Index = 7;
			this.settingsMI.Text = "S&ettings ... ";
			this.settingsMI.Click += new System.EventHandler(this.settingsMI_Click);
			// 
			// aboutMI
			// 
			this.aboutMI.Index = 8;
			this.aboutMI.Text = "&About...";
			this.aboutMI.Click += new System.EventHandler(this.aboutMI_Click);
			// 
			// StartUpForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(rm.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(400, 256);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StartUpForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = TITLE;
			this.Resize += new System.EventHandler(this.StartUpForm_Resize);
			this.Click += new System.EventHandler(this.StartUpForm_Click);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.StartUpForm_Closing);
			this.Load += new System.EventHandler(this.StartUpForm_Load);
			this.VisibleChanged += new System.EventHandler(this.StartUpForm_VisibleChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StartUpForm_Paint);
		}
		
		[STAThread]
		static void Main() 
		{
			// The executable's file name is taken from the assembly path and used in a WMI query;
			// backslashes and single quotes are escaped to fit WQL string syntax.
			string[] currentProcessInfo = Assembly.GetExecutingAssembly().Location.Split(Path.DirectorySeparatorChar);
			string processName = currentProcessInfo[currentProcessInfo.Length-1];
			string search = "select name from CIM_Process where name = '" + processName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(search);
			int instanceCount = 0;
			// Counting stops at two, because all that matters is whether more than one process
			// matches; the form runs only when exactly one, this process, is found.
			foreach (ManagementObject ins in searcher.Get())
			{
				instanceCount++;
				if(instanceCount>1) break;
			}
			if(instanceCount==1)
				System.Windows.Forms.Application.Run(new StartUpForm());
			else
			{
				MessageBox.Show("Only one instance of JotNotes can be executing at a time.",TITLE,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				System.Windows.Forms.Application.Exit();
			}
		}

		#endregion

		#region Event handlers for various controls, menus
		private void exitMI_Click(object sender, System.EventArgs e)
		{
			ExitApplication();
		}

		private void newNoteMI_Click(object sender, System.EventArgs e)
		{
			// default new note, so send null
			DisplayNote(null);
		}

		private void settingsMI_Click(object sender, System.EventArgs e)
		{
			// open the settings form
			SettingsForm settingsForm = new SettingsForm();
			// Options are reloaded from options.xml only when the dialog returns OK; any other
			// result keeps the current settings.
			DialogResult ds = settingsForm.ShowDialog();
			if(ds!=DialogResult.OK)
				return;
            
			this.LoadOptions();
		}

		private void aboutMI_Click(object sender, System.EventArgs e)
		{
			AboutDialog aboutForm = new AboutDialog();
			aboutForm.ShowDialog();
		}

		private void note_Closed(object sender, System.EventArgs e)
		{
			Form noteForm = (Form)sender;
			if(this.openNotes.Contains(noteForm))
				this.openNotes.Remove(noteForm);
		}

		private void saveTimer_Tick(object sender, System.EventArgs e)
		{
			// Disabling and re-enabling restarts the interval, so the next save comes a full
			// interval after this one finishes.
			saveTimer.Enabled = false;
			this.SaveAllChangedNotes();
			saveTimer.Enabled = true;
		}

		// discover if form is asked to close.
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{	
			// On session end ExitApplication saves the notes and detaches the Closing handler,
			// which would otherwise cancel the close.
			base.WndProc(ref m);
			if (m.Msg == 0x0011)// WM_QUERYENDSESSION
			{   
				this.ExitApplication();
			}
		}
		#endregion

		private void StartUpForm_Load(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Closing only hides the form; the program ends through ExitApplication, which removes
		/// this handler before it calls Application.Exit.
		/// </summary>
		private void StartUpForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Hide();
			e.Cancel = true;
		}

		private void StartUpForm_Resize(object sender, System.EventArgs e)
		{
			// Minimizing hides the form, since it has no taskbar button to restore from.
			if(WindowState==FormWindowState.Minimized)
				Hide();
		}

		private void StartUpForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// Hiding stops the fade, and showing starts it again at 25 ms per tick.
			if(this.Visible==false) // reset the timer
				this.splashFadeTimer.Enabled = false;
			else
			{
				this.splashFadeTimer.Interval = 25;
				this.splashFadeTimer.Enabled = true;
				this.splashFadeTimer.Tick += new EventHandler(FadeSplashScreen);
			}

		}

		private void userActivityHook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// All three hotkeys need Ctrl, Alt and Shift held together; D shows every saved note,
			// H closes the open ones, and N opens a blank note.
			if(e.Alt && e.Control && e.Shift && e.KeyCode==Keys.D)
				this.DisplayAllNotes();
			else if(e.Alt && e.Control && e.Shift && e.KeyCode==Keys.H)
				this.HideAllNotes();
			else if(e.Alt && e.Control && e.Shift && e.KeyCode==Keys.N)
				this.DisplayNote(null);
		}

		private void hideAllMI_Click(object sender, System.EventArgs e)
		{
			this.HideAllNotes();
		}

		private void showAllMI_Click(object sender, System.EventArgs e)
		{
			this.DisplayAllNotes();
		}

		private void note_NoteCreated(Note note)
		{
			// Creating a note's file changes the Notes folder, so the submenu is rebuilt to match;
			// deletion does the same below.
			this.FindExistingNotes();
		}

		private void note_NoteDeleted(Note note)
		{
			this.FindExistingNotes();
		}

		private void refreshNotesMI_Click(object sender, System.EventArgs e)
		{
			this.FindExistingNotes();
		}

		private void StartUpForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Font fnt1		= new Font("Lucida Sans Unicode", 12, FontStyle.Bold); 
			Font fnt2		= new Font("Lucida Sans Unicode", 10, FontStyle.Bold | FontStyle.Italic); 
			Font fnt3		= new Font("Lucida Sans Unicode", 10, FontStyle.Bold); 
			Graphics g		= this.CreateGraphics();
			// Text is drawn in red over the background image at fixed points, starting at x=180
			// within the 400x256 client area.
			g.DrawString(TITLE, fnt1, System.Drawing.Brushes.Red, 180, 150);
			g.DrawString("Written by Jordan Example", fnt2, System.Drawing.Brushes.Red, 180, 180);
			g.DrawString("Version: " + VERSION, fnt3, System.Drawing.Brushes.Red, 180, 200);
			g.DrawString("Contact: jordan@mail.example", fnt3, System.Drawing.Brushes.Red, 180, 220);
			// The fonts and the Graphics are created on every paint, so each one is disposed here.
			fnt1.Dispose();
			fnt2.Dispose();
			fnt3.Dispose();
			g.Dispose();
		}

		private void StartUpForm_Click(object sender, System.EventArgs e)
		{
			// Restores full opacity; if the fade timer is still running, it goes on lowering the
			// opacity from 1.
			this.Opacity=1;
		}

		private void ExitApplication()
		{
			// Saving comes first so that edits are written before the form and tray icon go away.
			this.SaveAllChangedNotes();
			// Hiding the icon removes it from the notification area at once rather than leaving a
			// stale icon.
			this.notifyIcon.Visible = false;
			this.Closing -= new System.ComponentModel.CancelEventHandler(this.StartUpForm_Closing);
			Application.Exit();
		}

		private void SaveAllChangedNotes()
		{
			// Only notes in openNotes are considered, and only those whose HasChanged is true are
			// saved.
			foreach(Note note in this.openNotes)
				if(note.HasChanged)
					note.SaveNote();
		}

		private void FindExistingNotes()
		{
			// The Notes item is removed and a new one is inserted at the index taken beforehand,
			// so it keeps its place between Show All and New Note.
			this.notesMI.MenuItems.Clear();
			int idx = this.contextMenu1.MenuItems.IndexOf(notesMI);
			this.contextMenu1.MenuItems.Remove(notesMI);
			this.notesMI = new MenuItem("Notes");

			this.menuitemToFileHt.Clear();

			DirectoryInfo di = GetDirectory(DirectoryType.Notes);
			// Each *.xml file becomes one menu item; GetDirectory creates the folder if it is
			// missing, so an empty list is the first-run case.
			FileSystemInfo [] notes = di.GetFileSystemInfos("*.xml");
			foreach(FileSystemInfo note in notes)
			{
				MenuItem mi = new MenuItem();
				string noteFileName = note.Name.Remove(note.Name.Length-4, 4);
				this.menuitemToFileHt.Add(mi, noteFileName);

				// change the menu item text to user 
				// notes title
				try
				{
					XPathDocument xpd = new XPathDocument(note.FullName);
					XPathNavigator xpn = xpd.CreateNavigator();
					// The item shows the file's NoteInfo/Title value; if there is no such element,
					// or the XML cannot be parsed, the full file name is shown instead.
					XPathNodeIterator xpni = xpn.Select("NoteInfo/Title");
					if(xpni.MoveNext())
						mi.Text = xpni.Current.Value;
					else // this could happen if the notes file is somehow corrupted
						mi.Text = note.Name;
				}
				catch(System.Xml.XmlException) // a malformed or partly written notes file
				{
					mi.Text = note.Name;
				}
				// Inserting at index 0 lists the files in the reverse of the order
				// GetFileSystemInfos returned them.
				this.notesMI.MenuItems.Add(0, mi);

				// add the event handler
				mi.Click += new EventHandler(noteItem_Click);
			}
  
			// With no notes, Show All, Hide All and the Notes submenu are all disabled.
			this.showAllMI.Enabled = this.hideAllMI.Enabled = this.notesMI.Enabled = (this.notesMI.MenuItems.Count>0);
			this.contextMenu1.MenuItems.Add(idx, this.notesMI);
		}

		private void noteItem_Click(object sender, EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			string noteFileName = (string)this.menuitemToFileHt[mi];
			// A null result means the clicked item is not in the current table.
			if(noteFileName==null || noteFileName.Length==0)
				MessageBox.Show("Error! No matching entry in hashtable.");
			else
				this.DisplayNote(noteFileName);
		}

		/// <summary>
		/// Notes resolves to a Notes folder under the executable's folder, created on first
		/// request; any other value returns null.
		/// </summary>
		internal static DirectoryInfo GetDirectory(DirectoryType type)
		{
			string exePath = Application.StartupPath;
			switch (type)
			{
				case DirectoryType.Startup:
					return new DirectoryInfo(exePath);
				case DirectoryType.Notes:
					string notesDirectoryName = exePath + Path.DirectorySeparatorChar + "Notes";
					if(Directory.Exists(notesDirectoryName) == false)
						return Directory.CreateDirectory(notesDirectoryName);
					else
						return new DirectoryInfo(notesDirectoryName);
				default:
						return null;
			}
		}

		private void DisplayNote(string noteFileName)
		{
			// verify if the note isnt already opened. if so,
			// focus it and return.
			foreach(Note openNote in this.openNotes)
				if(openNote.NoteFileName!=null && openNote.NoteFileName.Equals(noteFileName))
				{
					openNote.BringToFront();
					return;
				}

			Note note = new Note();
			if(noteFileName!=null && noteFileName.Length > 0)
				note.OpenNote(noteFileName);
			else // new note. apply default color, opacity and stayontop
			{
				// The option defaults apply only when there is no file name; notes loaded from a
				// file skip them.
				note.BackColor = this.defaultNoteBackColor;
				note.Opacity = this.defaultOpacity;
				note.SetTopMost(this.defaultStayOnTop);
			}

			// Create and delete events rebuild the Notes menu, and Closed drops the note from
			// openNotes so that saving and HideAllNotes no longer touch it.
			note.NoteCreated += new NoteCreatedHandler(note_NoteCreated);
			note.NoteDeleted += new NoteDeletedHandler(note_NoteDeleted);
			note.Closed += new EventHandler(note_Closed);

			this.openNotes.Add(note);
			note.Show();
		}

		private void LoadOptions()
		{	
			// options.xml sits beside the executable; if it is missing, every field keeps its
			// initial default.
			string optionsFileName = GetDirectory(DirectoryType.Startup).FullName + Path.DirectorySeparatorChar + "options.xml";
			if(File.Exists(optionsFileName) == false)
				return;
			
			XPathDocument xpd = new XPathDocument(optionsFileName);
			XPathNavigator xpn = xpd.CreateNavigator();
			// The color is stored as an ARGB integer: for example -256 (0xFFFFFF00) gives opaque
			// yellow.
			XPathNodeIterator xpni = xpn.Select("Options/DefaultBackgroundColor");
			if(xpni.MoveNext())
				this.defaultNoteBackColor=Color.FromArgb(int.Parse(xpni.Current.Value));

			xpni = xpn.Select("Options/DefaultOpacity");
			if(xpni.MoveNext())
				this.defaultOpacity = Double.Parse(xpni.Current.Value);

			xpni = xpn.Select("Options/SaveInterval");
			if(xpni.MoveNext())
			{
				this.saveInterval = Int32.Parse(xpni.Current.Value);
				// The running timer is updated as well, so a new interval saved through Settings
				// applies without a restart.
				this.saveTimer.Interval = this.saveInterval * 1000;
			}

			xpni = xpn.Select("Options/StayOnTop");
			if(xpni.MoveNext())
				this.defaultStayOnTop = bool.Parse(xpni.Current.Value);

			xpni = xpn.Select("Options/EnableGlobalHotKeys");
			if(xpni.MoveNext())
			{
				bool hotKeys = Boolean.Parse(xpni.Current.Value);
				// The hook is started or stopped to match the setting each time options load.
				this.EnableGlobalHooks(hotKeys);
			}
		}

		private void FadeSplashScreen(object sender, System.EventArgs e)
		{
			// At 25 ms per tick and 0.01 per step, fading from 1 takes about 99 ticks, roughly 2.5
			// seconds.
			this.Opacity-= 0.01;
			if(this.Opacity <= 0.01)
			{
				this.Hide();
				this.splashFadeTimer.Enabled = false;
			}
		}

		private void DisplayAllNotes()
		{
			// Opens every note listed in the menu; notes already open are only brought to front by
			// DisplayNote's name check.
			foreach(MenuItem mi in this.notesMI.MenuItems)
				this.DisplayNote((string)this.menuitemToFileHt[mi]);
		}

		private void HideAllNotes()
		{
			// Walks backward because each Close raises Closed, and note_Closed removes that note
			// from openNotes while the loop runs.
			for(int i=this.openNotes.Count-1; i>=0; i--)
			{
				Note note = (Note)this.openNotes[i];
				note.Close();
			}
		}

		private void EnableGlobalHooks(bool enable)
		{
			if(enable)
				this.userActivityHook.Start();
			else
				this.userActivityHook.Stop();
		}
	}
}
