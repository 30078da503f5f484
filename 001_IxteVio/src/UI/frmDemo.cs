/*
 * Loads the licence once when the dialog opens and keeps it in a field, so both buttons act on
 * that same object. The state read there sets the message and the second button's caption.
 * Register checks the key through SaveRegistration, and Continue stores the demo user only while
 * the state is still Demo.
 */
using System;
using System.Windows.Forms;
using IxteVio.BLL;
using License = IxteVio.BLL.License;

namespace IxteVio.UI
{
	/// <summary>
	/// Shown at start for any licence that is not full: the days left in the evaluation, the
	/// user's name and e-mail, and a registration key. Continue is offered only while the demo is
	/// valid; otherwise the button closes the dialog and the program ends.
	/// </summary>
	public class frmDemo : Form
	{
		private Label lblDays;
		private Label label1;
		private TextBox txtName;
		private Label label2;
		private TextBox txtEmail;
		private Label label3;
		private TextBox txtKey;
		private Button btnRegister;
		private Button btnContinue;
		private License license;

		public frmDemo()
		{
			InitializeComponent();
			license = License.Load();
			// A licence without info leaves the name and e-mail boxes empty.
			if (license.LicenseInfo != null)
			{
				txtName.Text = license.LicenseInfo.UserName;
				txtEmail.Text = license.LicenseInfo.UserEmail;
			}
			switch (license.LicenseState)
			{
				case LicenseState.Demo:
					lblDays.Text = "You have " + license.DaysLeft + " days left in your evaluation of IxteVio.";
					break;
				case LicenseState.Expired:
					lblDays.Text = "Your evaluation of IxteVio has expired. Please enter your registration key.";
					btnContinue.Text = "Exit";
					break;
				// Every state other than Demo and Expired, Invalid among them, gets this text.
				default:
					lblDays.Text = "Your IxteVio licence is not valid. Please enter your registration key.";
					btnContinue.Text = "Exit";
					break;
			}
		}

		private void InitializeComponent()
		{
			this.lblDays = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btnRegister = new System.Windows.Forms.Button();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDays
			// 
			this.lblDays.Location = new System.Drawing.Point(12, 12);
			this.lblDays.Name = "lblDays";
			this.lblDays.Size = new System.Drawing.Size(376, 32);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 55);
			this.label1.Name = "label1";
			this.label1.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(110, 52);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(278, 20);
			this.txtName.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 81);
			this.label2.Name = "label2";
			this.label2.Text = "E-mail";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(110, 78);
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(278, 20);
			this.txtEmail.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 107);
			this.label3.Name = "label3";
			this.label3.Text = "Registration Key";
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point(110, 104);
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size(278, 20);
			this.txtKey.TabIndex = 2;
			// 
			// btnRegister
			// 
			this.btnRegister.Location = new System.Drawing.Point(232, 140);
			this.btnRegister.Name = "btnRegister";
			this.btnRegister.Size = new System.Drawing.Size(75, 23);
			this.btnRegister.TabIndex = 3;
			this.btnRegister.Text = "Register";
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(313, 140);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(75, 23);
			this.btnContinue.TabIndex = 4;
			this.btnContinue.Text = "Continue";
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// frmDemo
			// 
			this.AcceptButton = this.btnContinue;
			this.ClientSize = new System.Drawing.Size(400, 175);
			this.Controls.Add(this.lblDays);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtKey);
			this.Controls.Add(this.btnRegister);
			this.Controls.Add(this.btnContinue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDemo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Software Evaluation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// A key that does not check out is refused and the dialog stays open.
		/// </summary>
		private void btnRegister_Click(object sender, EventArgs e)
		{
			// The name, e-mail and key are trimmed before SaveRegistration sees them, so spaces
			// around pasted text are not counted.
			if (!license.SaveRegistration(txtName.Text.Trim(), txtEmail.Text.Trim(), txtKey.Text.Trim()))
			{
				MessageBox.Show(this, "The registration key is not valid for this name.", "Registration Failed");
				return;
			}
			MessageBox.Show(this, "Thank you for registering IxteVio.", "Registration");
			Close();
		}

		/// <summary>
		/// In a running demo the name and e-mail are kept; otherwise this only closes the dialog.
		/// </summary>
		private void btnContinue_Click(object sender, EventArgs e)
		{
			if (license.LicenseState == LicenseState.Demo)
			{
				license.SaveDemoUser(txtName.Text.Trim(), txtEmail.Text.Trim());
			}
			Close();
		}
	}
}
