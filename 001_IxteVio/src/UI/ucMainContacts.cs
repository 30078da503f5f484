/*
 * Lists the contacts that match one search text, on the criteria panel, Search button and list
 * that ucMain provides. LoadCriteria copies the folder's SearchText into the box before the base
 * keeps the folder, and SaveCriteria writes the trimmed text back, so it needs LoadCriteria to
 * have run first. Search fills the list and then calls the base, so the main window's Callback
 * sees the new counts.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Lists the contacts whose name, company or file-as text matches (Contact.Search).
	/// </summary>
	public class ucMainContacts : ucMain
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ColumnHeader colFileAs;
		private System.Windows.Forms.ColumnHeader colCompany;
		private System.Windows.Forms.ColumnHeader colPhone;
		private System.Windows.Forms.ColumnHeader colEmail;
		private ArrayList contacts;

		public ucMainContacts()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.colFileAs = new System.Windows.Forms.ColumnHeader();
			this.colCompany = new System.Windows.Forms.ColumnHeader();
			this.colPhone = new System.Windows.Forms.ColumnHeader();
			this.colEmail = new System.Windows.Forms.ColumnHeader();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			this.splitContainer1.Panel1.Controls.Add(this.txtSearch);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			this.btnSearch.Location = new System.Drawing.Point(364, 6);
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colFileAs,
			this.colCompany,
			this.colPhone,
			this.colEmail});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(2, 10);
			this.label1.Name = "label1";
			this.label1.Text = "Name or Company";
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(110, 7);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(240, 20);
			this.txtSearch.TabIndex = 0;
			this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
			this.colFileAs.Text = "File As";
			this.colFileAs.Width = 200;
			this.colCompany.Text = "Company";
			this.colCompany.Width = 160;
			this.colPhone.Text = "Phone";
			this.colPhone.Width = 110;
			this.colEmail.Text = "E-mail";
			this.colEmail.Width = 180;
			this.splitContainer1.SplitterDistance = 34;
			this.Name = "ucMainContacts";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override void LoadCriteria(Folder folder)
		{
			txtSearch.Text = folder.SearchText;
			base.LoadCriteria(folder);
		}

		public override void SaveCriteria()
		{
			folder.SearchText = txtSearch.Text.Trim();
			base.SaveCriteria();
		}

		public override void Search()
		{
			BeginUpdate();
			// totalCount is every match and displayCount the rows listed, which ucMain.Status
			// compares.
			contacts = Contact.Search(txtSearch.Text.Trim(), out totalCount);
			displayCount = contacts.Count;
			listView1.Items.Clear();
			foreach (Contact contact in contacts)
			{
				ListViewItem item = listView1.Items.Add(contact.FileAs);
				item.SubItems.Add(contact.Company);
				item.SubItems.Add(contact.Phone1);
				item.SubItems.Add(contact.Email);
				// The Tag keeps the Contact so that OpenSelected and DeleteSelected can cast it
				// back.
				item.Tag = contact;
			}
			base.Search();
			EndUpdate();
		}

		public override void OpenSelected()
		{
			foreach (ListViewItem item in listView1.SelectedItems)
			{
				frmContact f = new frmContact((Contact)item.Tag);
				// Each selected contact gets its own window, which re-runs this search when it
				// calls back.
				f.Callback = Search;
				f.Show();
			}
		}

		public override void DeleteSelected()
		{
			if (listView1.SelectedItems.Count == 0)
			{
				MessageBox.Show("Please select at least one contact to delete.", "Select Contact to Delete");
				return;
			}
			DialogResult res = MessageBox.Show(this, "Are you sure you want to delete the selected contacts?",
				"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res != DialogResult.Yes)
			{
				return;
			}
			foreach (ListViewItem item in listView1.SelectedItems)
			{
				((Contact)item.Tag).Delete();
			}
			// Searching again drops the deleted rows and updates the counts.
			Search();
		}

		private void txtSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter searches with the current text without saving it to the folder, unlike the
			// Search button.
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				Search();
			}
		}
	}
}
