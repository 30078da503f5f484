using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Contact editor. The fields are bound to the contact itself; a copy taken on open is put back
	/// when the form closes without Save, so the contact the caller holds is left as it was.
	/// </summary>
	public class frmContact : System.Windows.Forms.Form
	{
		private Contact contact;
		private Contact original;
		private bool saved;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		public RefreshDelegate Callback;

		public frmContact(Contact contact)
		{
			this.contact = contact;
			original = contact.Clone();
			InitializeComponent();
			Text = contact.IsNew ? "New Contact" : "Contact - " + contact.FileAs;
		}

		private void InitializeComponent()
		{
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			AddField("Name", "Name", 8, 10);
			AddField("Title", "Title", 8, 36);
			AddField("Company", "Company", 8, 62);
			AddField("File As", "FileAs", 8, 88);
			AddField("Phone 1", "Phone1", 8, 114);
			AddField("Phone 2", "Phone2", 8, 140);
			AddField("Fax", "Fax", 8, 166);
			AddField("E-mail", "Email", 8, 192);
			AddField("Web Site", "Website", 8, 218);
			AddField("Address 1", "Address1", 290, 10);
			AddField("Address 2", "Address2", 290, 36);
			AddField("City", "City", 290, 62);
			AddField("State", "State", 290, 88);
			AddField("Zip", "Zip", 290, 114);
			AddField("Country", "Country", 290, 140);
			TextBox notes = AddField("Notes", "Notes", 8, 248);
			notes.Multiline = true;
			notes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			notes.Size = new System.Drawing.Size(462, 70);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(396, 330);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(478, 330);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmContact
			// 
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(562, 362);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmContact";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(this.frmContact_Closed);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A label and a text box bound to the named Contact property.
		/// </summary>
		private TextBox AddField(string caption, string property, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Text = caption;
			label.Location = new Point(x, y + 3);
			TextBox box = new TextBox();
			box.Name = "txt" + property;
			box.Location = new Point(x + 82, y);
			box.Size = new Size(180, 20);
			box.DataBindings.Add("Text", contact, property);
			Controls.Add(label);
			Controls.Add(box);
			return box;
		}

		/// <summary>
		/// The contacts for a supplier, customer or seller choice, shown by FileAs: a blank entry
		/// (no contact) first, and the given contact even if the search cap leaves it out.
		/// </summary>
		public static ArrayList ContactList(Guid selected)
		{
			int count;
			ArrayList list = Contact.Search("", out count);
			bool found = selected == Guid.Empty;
			foreach (Contact c in list)
			{
				if (c.Id == selected) found = true;
			}
			if (!found) list.Add(Contact.Load(selected));
			list.Insert(0, new Contact());
			return list;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			ValidateChildren();
			// The address book is listed and shown by FileAs, so an empty one takes the name or the
			// company.
			if (contact.FileAs.Trim().Length == 0)
			{
				contact.FileAs = contact.Name.Trim().Length > 0 ? contact.Name : contact.Company;
			}
			contact.Save();
			saved = true;
			if (Callback != null)
			{
				Callback();
			}
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmContact_Closed(object sender, EventArgs e)
		{
			if (!saved)
			{
				original.Copy(contact);
			}
		}
	}
}
