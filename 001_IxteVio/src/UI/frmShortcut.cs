/*
 * Edits the name of a Folder and, for a new folder only, its content type. OK trims the name and
 * refuses an empty one. Otherwise it sets the fields, stores the folder and closes with
 * DialogResult.OK. Cancel closes through its DialogResult without storing anything.
 */
using System;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Names a shortcut (a saved Folder) and, only for a new one, chooses its kind. OK saves the
	/// folder; an empty name is refused.
	/// </summary>
	public class frmShortcut : Form
	{
		private Label label1;
		private TextBox txtName;
		private Label label2;
		private ComboBox cbContentType;
		private Button btnOK;
		private Button btnCancel;
		private Folder folder;

		public frmShortcut(Folder folder)
		{
			InitializeComponent();
			this.folder = folder;
			cbContentType.DataSource = NameValue.EnumToList(typeof(FolderContentType));
			cbContentType.DisplayMember = "Name";
			cbContentType.ValueMember = "Id";
			txtName.Text = folder.Name;
			// An existing folder keeps its kind, which is why btnOK_Click assigns ContentType only
			// when IsNew.
			cbContentType.Enabled = folder.IsNew;
		}

		/// <summary>
		/// The list is bound only once the form is created, so the kind is selected here.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			cbContentType.SelectedValue = folder.ContentType;
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbContentType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(80, 12);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 20);
			this.txtName.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 41);
			this.label2.Name = "label2";
			this.label2.Text = "Shows";
			// 
			// cbContentType
			// 
			this.cbContentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbContentType.Location = new System.Drawing.Point(80, 38);
			this.cbContentType.Name = "cbContentType";
			this.cbContentType.Size = new System.Drawing.Size(200, 21);
			this.cbContentType.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(124, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmShortcut
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 107);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbContentType);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmShortcut";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Shortcut";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string name = txtName.Text.Trim();
			if (name.Length == 0)
			{
				MessageBox.Show(this, "Please enter a name for the shortcut.", "Shortcut Name");
				return;
			}
			folder.Name = name;
			if (folder.IsNew)
			{
				folder.ContentType = (FolderContentType)cbContentType.SelectedValue;
			}
			folder.Save();
			// Setting DialogResult closes the modal dialog; after the empty-name message the
			// dialog stays open.
			DialogResult = DialogResult.OK;
		}
	}
}
