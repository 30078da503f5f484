/*
 * Edits the single settings record and the list of accounts. The constructor loads Settings and
 * copies its values into the controls. The Save button writes them back, stores the record and
 * closes. Cancel closes without storing them. Account add, rename and delete each store the change
 * at once and rebind the list, so these changes remain even after Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// The settings row, saved with Save, and the accounts, each change stored at once.
	/// </summary>
	public class frmSettings : System.Windows.Forms.Form
	{
		private Settings settings;
		private System.Windows.Forms.ComboBox cbSeller;
		private System.Windows.Forms.TextBox txtPictureURL;
		private System.Windows.Forms.TextBox txtTerms;
		private System.Windows.Forms.CheckBox chkSplash;
		private System.Windows.Forms.CheckBox chkUpdates;
		private System.Windows.Forms.CheckBox chkDownload;
		private IxteVio.UI.EtchedLine etchedLine1;
		private System.Windows.Forms.ListBox lbAccounts;
		private System.Windows.Forms.TextBox txtAccount;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRename;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		public frmSettings()
		{
			InitializeComponent();
			settings = Settings.Load();
			cbSeller.DataSource = frmContact.ContactList(settings.SellerId);
			cbSeller.DisplayMember = "FileAs";
			cbSeller.ValueMember = "Id";
			cbSeller.SelectedValue = settings.SellerId;
			txtPictureURL.Text = settings.PictureURL;
			txtTerms.Text = settings.Terms;
			chkSplash.Checked = settings.Splash;
			chkUpdates.Checked = settings.CheckForUpdates;
			chkDownload.Checked = settings.DownloadWarning;
			FillAccounts();
		}

		private void InitializeComponent()
		{
			this.cbSeller = new System.Windows.Forms.ComboBox();
			this.txtPictureURL = new System.Windows.Forms.TextBox();
			this.txtTerms = new System.Windows.Forms.TextBox();
			this.chkSplash = new System.Windows.Forms.CheckBox();
			this.chkUpdates = new System.Windows.Forms.CheckBox();
			this.chkDownload = new System.Windows.Forms.CheckBox();
			this.etchedLine1 = new IxteVio.UI.EtchedLine();
			this.lbAccounts = new System.Windows.Forms.ListBox();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRename = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			AddLabel("Seller", 10);
			AddLabel("Picture URL", 36);
			AddLabel("Terms", 62);
			AddLabel("Accounts", 214);
			// 
			// cbSeller
			// 
			this.cbSeller.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSeller.Location = new System.Drawing.Point(90, 10);
			this.cbSeller.Name = "cbSeller";
			this.cbSeller.Size = new System.Drawing.Size(200, 21);
			// 
			// txtPictureURL
			// 
			this.txtPictureURL.Location = new System.Drawing.Point(90, 36);
			this.txtPictureURL.Name = "txtPictureURL";
			this.txtPictureURL.Size = new System.Drawing.Size(310, 20);
			// 
			// txtTerms
			// 
			this.txtTerms.Location = new System.Drawing.Point(90, 62);
			this.txtTerms.Multiline = true;
			this.txtTerms.Name = "txtTerms";
			this.txtTerms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtTerms.Size = new System.Drawing.Size(310, 60);
			// 
			// chkSplash
			// 
			this.chkSplash.Location = new System.Drawing.Point(90, 128);
			this.chkSplash.Name = "chkSplash";
			this.chkSplash.Size = new System.Drawing.Size(310, 20);
			this.chkSplash.Text = "Show the splash screen at start";
			// 
			// chkUpdates
			// 
			this.chkUpdates.Location = new System.Drawing.Point(90, 150);
			this.chkUpdates.Name = "chkUpdates";
			this.chkUpdates.Size = new System.Drawing.Size(310, 20);
			this.chkUpdates.Text = "Check for updates";
			// 
			// chkDownload
			// 
			this.chkDownload.Location = new System.Drawing.Point(90, 172);
			this.chkDownload.Name = "chkDownload";
			this.chkDownload.Size = new System.Drawing.Size(310, 20);
			this.chkDownload.Text = "Remind me seven days after the last import";
			// 
			// etchedLine1
			// 
			this.etchedLine1.Location = new System.Drawing.Point(8, 202);
			this.etchedLine1.Name = "etchedLine1";
			this.etchedLine1.Size = new System.Drawing.Size(392, 8);
			// 
			// lbAccounts
			// 
			this.lbAccounts.DisplayMember = "Name";
			this.lbAccounts.Location = new System.Drawing.Point(90, 214);
			this.lbAccounts.Name = "lbAccounts";
			this.lbAccounts.Size = new System.Drawing.Size(180, 95);
			this.lbAccounts.SelectedIndexChanged += new System.EventHandler(this.lbAccounts_SelectedIndexChanged);
			// 
			// txtAccount
			// 
			this.txtAccount.Location = new System.Drawing.Point(278, 214);
			this.txtAccount.Name = "txtAccount";
			this.txtAccount.Size = new System.Drawing.Size(122, 20);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(278, 240);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(122, 23);
			this.btnAdd.Text = "Add Account";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRename
			// 
			this.btnRename.Location = new System.Drawing.Point(278, 264);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(122, 23);
			this.btnRename.Text = "Rename Account";
			this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(278, 288);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(122, 23);
			this.btnDelete.Text = "Delete Account";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(244, 324);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(325, 324);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmSettings
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(410, 356);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cbSeller, this.txtPictureURL, this.txtTerms, this.chkSplash, this.chkUpdates,
				this.chkDownload, this.etchedLine1, this.lbAccounts, this.txtAccount, this.btnAdd,
				this.btnRename, this.btnDelete, this.btnSave, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Settings";
			this.ResumeLayout(false);
		}

		private void AddLabel(string caption, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Text = caption;
			label.Location = new Point(8, y + 3);
			Controls.Add(label);
		}

		private void FillAccounts()
		{
			// A fresh list is bound each time, so the box shows the stored accounts after every
			// change.
			lbAccounts.DataSource = Account.AccountList();
			lbAccounts.DisplayMember = "Name";
		}

		private void lbAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is null when the list is empty or nothing is selected, and the name box
			// is then cleared.
			Account account = (Account)lbAccounts.SelectedItem;
			txtAccount.Text = account == null ? "" : account.Name;
		}

		private bool AccountNameGiven()
		{
			// Text made only of spaces trims to empty and is refused.
			if (txtAccount.Text.Trim().Length > 0) return true;
			MessageBox.Show(this, "Please enter the account name.", "Accounts");
			return false;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (!AccountNameGiven()) return;
			Account account = new Account();
			account.Name = txtAccount.Text.Trim();
			account.Save();
			FillAccounts();
		}

		private void btnRename_Click(object sender, EventArgs e)
		{
			Account account = (Account)lbAccounts.SelectedItem;
			// The selection is checked first, so with nothing selected the click does nothing and
			// no message appears.
			if (account == null || !AccountNameGiven()) return;
			account.Name = txtAccount.Text.Trim();
			account.Save();
			FillAccounts();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			Account account = (Account)lbAccounts.SelectedItem;
			if (account == null) return;
			string msg = "Are you sure you want to delete the account " + account.Name + "?";
			// Any answer but Yes, including closing the box, leaves the account in place.
			if (MessageBox.Show(this, msg, "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			account.Delete();
			FillAccounts();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			settings.SellerId = (Guid)cbSeller.SelectedValue;
			settings.PictureURL = txtPictureURL.Text.Trim();
			// Terms is kept as typed, line breaks included, while the picture URL is trimmed.
			settings.Terms = txtTerms.Text;
			settings.Splash = chkSplash.Checked;
			settings.CheckForUpdates = chkUpdates.Checked;
			settings.DownloadWarning = chkDownload.Checked;
			settings.Save();
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
