/*
 * Edits one account transaction in a modal dialog. The constructor binds the account list and
 * fills the payee and category drop-downs from the memorized payees. It then copies the
 * transaction's values into the controls. When the payee changes to a memorized one, its category
 * and amount are filled in. OK checks the payee, the account and the amount in that order and
 * stops at the first failure. It then writes the fields into the transaction and closes with OK.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Transaction dialog. OK copies the fields into the transaction and the caller saves it;
	/// Cancel leaves the transaction untouched.
	/// </summary>
	public class frmTransaction : System.Windows.Forms.Form
	{
		private AccountTransaction tran;
		/// <summary>
		/// The payee text last handled by cbPayee_Changed. It starts as the transaction's
		/// description, so opening an existing transaction does not overwrite its category and
		/// amount.
		/// </summary>
		private string lastPayee;
		private System.Windows.Forms.ComboBox cbAccount;
		private System.Windows.Forms.DateTimePicker dpDate;
		private System.Windows.Forms.TextBox txtAuction;
		private System.Windows.Forms.ComboBox cbPayee;
		private System.Windows.Forms.ComboBox cbCategory;
		private System.Windows.Forms.TextBox txtAmount;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmTransaction(AccountTransaction tran)
		{
			this.tran = tran;
			InitializeComponent();

			cbAccount.DataSource = Account.AccountList();
			cbAccount.DisplayMember = "Name";
			cbAccount.ValueMember = "Id";
			// For a new transaction with no account, the combo keeps whichever account the binding
			// selected.
			if (tran.AccountId != Guid.Empty)
			{
				cbAccount.SelectedValue = tran.AccountId;
			}

			// The memorized payees offer their names here and their categories below.
			ArrayList payees = new ArrayList();
			ArrayList categories = new ArrayList();
			foreach (Memorized m in Settings.Payees.Values)
			{
				payees.Add(m.Description);
				// Categories are de-duplicated and empty ones skipped: two payees both typed
				// "Fees" give one "Fees" entry.
				if (m.Type.Length > 0 && !categories.Contains(m.Type)) categories.Add(m.Type);
			}
			payees.Sort();
			categories.Sort();
			cbPayee.Items.AddRange(payees.ToArray());
			cbCategory.Items.AddRange(categories.ToArray());

			dpDate.Value = tran.TransactionDate;
			txtAuction.Text = tran.AuctionNumber;
			cbPayee.Text = tran.Description;
			cbCategory.Text = tran.Type;
			txtAmount.Text = tran.Amount.ToString("c");
			lastPayee = tran.Description;
			Text = tran.IsNew ? "New Transaction" : "Edit Transaction";
		}

		private void InitializeComponent()
		{
			this.cbAccount = new System.Windows.Forms.ComboBox();
			this.dpDate = new System.Windows.Forms.DateTimePicker();
			this.txtAuction = new System.Windows.Forms.TextBox();
			this.cbPayee = new System.Windows.Forms.ComboBox();
			this.cbCategory = new System.Windows.Forms.ComboBox();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			AddLabel("Account", 10);
			AddLabel("Date", 36);
			AddLabel("Auction Number", 62);
			AddLabel("Payee", 88);
			AddLabel("Category", 114);
			AddLabel("Amount", 140);
			// 
			// cbAccount
			// 
			this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAccount.Location = new System.Drawing.Point(110, 10);
			this.cbAccount.Name = "cbAccount";
			this.cbAccount.Size = new System.Drawing.Size(200, 21);
			// 
			// dpDate
			// 
			this.dpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpDate.Location = new System.Drawing.Point(110, 36);
			this.dpDate.Name = "dpDate";
			this.dpDate.Size = new System.Drawing.Size(110, 20);
			// 
			// txtAuction
			// 
			this.txtAuction.Location = new System.Drawing.Point(110, 62);
			this.txtAuction.Name = "txtAuction";
			this.txtAuction.Size = new System.Drawing.Size(200, 20);
			// 
			// cbPayee
			// 
			this.cbPayee.Location = new System.Drawing.Point(110, 88);
			this.cbPayee.Name = "cbPayee";
			this.cbPayee.Size = new System.Drawing.Size(200, 21);
			this.cbPayee.SelectedIndexChanged += new System.EventHandler(this.cbPayee_Changed);
			this.cbPayee.Leave += new System.EventHandler(this.cbPayee_Changed);
			// 
			// cbCategory
			// 
			this.cbCategory.Location = new System.Drawing.Point(110, 114);
			this.cbCategory.Name = "cbCategory";
			this.cbCategory.Size = new System.Drawing.Size(200, 21);
			// 
			// txtAmount
			// 
			this.txtAmount.Location = new System.Drawing.Point(110, 140);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(110, 20);
			this.txtAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(154, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(235, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			// 
			// frmTransaction
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(322, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cbAccount, this.dpDate, this.txtAuction, this.cbPayee,
				this.cbCategory, this.txtAmount, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTransaction";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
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

		/// <summary>
		/// A payee newly chosen or typed that is memorized fills in its last category and amount.
		/// </summary>
		private void cbPayee_Changed(object sender, EventArgs e)
		{
			string payee = cbPayee.Text.Trim();
			// Both SelectedIndexChanged and Leave land here. The guard stops a second fill, and
			// stops hand-edited category or amount from being overwritten when focus leaves an
			// unchanged payee.
			if (payee == lastPayee) return;
			lastPayee = payee;
			// The lookup uses the lower-cased payee text; a name with no entry leaves category and
			// amount as they are.
			Memorized m = (Memorized)Settings.Payees[payee.ToLower()];
			if (m != null)
			{
				cbCategory.Text = m.Type;
				txtAmount.Text = m.Amount.ToString("c");
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (cbPayee.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Please enter a payee.", "Transaction");
				cbPayee.Focus();
				return;
			}
			Account account = (Account)cbAccount.SelectedItem;
			if (account == null)
			{
				MessageBox.Show(this, "Please choose an account. Accounts are added under Edit > Settings.", "Transaction");
				return;
			}
			// Enter triggers OK through AcceptButton without the payee box losing focus, so Leave
			// never fired; this call applies a newly typed payee first.
			cbPayee_Changed(sender, e);
			ConvertEventArgs amount = new ConvertEventArgs(txtAmount.Text, typeof(decimal));
			try
			{
				// Any exception from the conversion is treated as a missing amount; on success the
				// decimal is read back from amount.Value.
				Common.CurrencyStringToDecimal(this, amount);
			}
			catch (Exception)
			{
				MessageBox.Show(this, "Please enter an amount.", "Transaction");
				txtAmount.Focus();
				return;
			}

			tran.AccountId = account.Id;
			tran.AccountName = account.Name;
			// Date drops the time part, keeping only the calendar day.
			tran.TransactionDate = dpDate.Value.Date;
			tran.AuctionNumber = txtAuction.Text.Trim();
			tran.Description = cbPayee.Text.Trim();
			tran.Type = cbCategory.Text.Trim();
			tran.Amount = Convert.ToDecimal(amount.Value);
			DialogResult = DialogResult.OK;
		}
	}
}
