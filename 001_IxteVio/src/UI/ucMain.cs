using System;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// The base of the four list views: the criteria panel with btnSearch above listView1. A view
	/// fills the criteria from its Folder in LoadCriteria, writes them back in SaveCriteria, and
	/// lists what Search finds, setting totalCount (all matches) and displayCount (rows listed).
	/// </summary>
	public class ucMain : UserControl
	{
		protected SplitContainer splitContainer1;
		protected Button btnSearch;
		protected ListView listView1;
		protected Folder folder;
		protected int totalCount;
		protected int displayCount;

		/// <summary>
		/// Called after each search, so the main window can show the new status.
		/// </summary>
		public RefreshDelegate Callback;

		/// <summary>
		/// Asks the main window for a new shortcut.
		/// </summary>
		public RefreshDelegate NewFolder;

		public ucMain()
		{
			InitializeComponent();
			ContextMenu cm = new ContextMenu();
			MenuItem mi = new MenuItem("New Shortcut...");
			mi.Click += new EventHandler(cmNewFolder_Click);
			cm.MenuItems.Add(mi);
			splitContainer1.Panel1.ContextMenu = cm;
		}

		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.btnSearch = new System.Windows.Forms.Button();
			this.listView1 = new System.Windows.Forms.ListView();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.btnSearch);
			this.splitContainer1.Panel2.Controls.Add(this.listView1);
			this.splitContainer1.Size = new System.Drawing.Size(768, 609);
			this.splitContainer1.SplitterDistance = 72;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 0;
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(531, 36);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(75, 23);
			this.btnSearch.TabIndex = 10;
			this.btnSearch.Text = "Search";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.HideSelection = false;
			this.listView1.Name = "listView1";
			this.listView1.TabIndex = 11;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			// 
			// ucMain
			// 
			this.Controls.Add(this.splitContainer1);
			this.Name = "ucMain";
			this.Size = new System.Drawing.Size(768, 609);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Views override this to fill their criteria, then call the base, which keeps the folder.
		/// </summary>
		public virtual void LoadCriteria(Folder folder)
		{
			this.folder = folder;
		}

		/// <summary>
		/// Views override this to write their criteria into the folder.
		/// </summary>
		public virtual void SaveCriteria()
		{
		}

		/// <summary>
		/// Views override this to search and list the results, then call the base.
		/// </summary>
		public virtual void Search()
		{
			if (Callback != null)
			{
				Callback();
			}
		}

		public virtual void ShowCriteria(bool show)
		{
			splitContainer1.Panel1Collapsed = !show;
		}

		/// <summary>
		/// For example "100 of 250 shown" when the search was cut short, otherwise "12 found".
		/// </summary>
		public virtual string Status()
		{
			if (totalCount > displayCount)
			{
				return displayCount + " of " + totalCount + " shown";
			}
			return displayCount + " found";
		}

		public virtual void OpenSelected()
		{
		}

		public virtual void DeleteSelected()
		{
		}

		public virtual void Insert()
		{
		}

		protected void BeginUpdate()
		{
			Cursor.Current = Cursors.WaitCursor;
			listView1.BeginUpdate();
		}

		protected void EndUpdate()
		{
			listView1.EndUpdate();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// The criteria are kept in the folder before searching, so they are saved with it.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			if (folder == null)
			{
				return;
			}
			SaveCriteria();
			Search();
		}

		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			OpenSelected();
		}

		private void listView1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				e.Handled = true;
				DeleteSelected();
			}
			else if (e.KeyCode == Keys.Insert)
			{
				e.Handled = true;
				Insert();
			}
		}

		private void cmNewFolder_Click(object sender, EventArgs e)
		{
			if (NewFolder != null)
			{
				NewFolder();
			}
		}
	}
}
