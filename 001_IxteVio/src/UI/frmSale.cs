/*
 * Edits one sale and lists the account transactions tied to it. The constructor clones the sale
 * into original, fills the fields, and loads the transaction list. SaveSale validates the fields
 * and copies them into the sale, then stores it, re-clones original and fires Callback. Both the
 * Save button and Add Transaction on an unsaved sale go through SaveSale. However the form is
 * closed, frmSale_Closed hands the sale to original.Copy.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Sale editor with the sale's transactions. A copy taken on open is put back when the form
	/// closes without Save.
	/// </summary>
	public class frmSale : System.Windows.Forms.Form
	{
		private Sale sale;
		/// <summary>
		/// Re-cloned after every successful save, so it matches the last stored state rather than
		/// the state at open.
		/// </summary>
		private Sale original;
		private System.Windows.Forms.Label lblItem;
		private System.Windows.Forms.ComboBox cbCustomer;
		private System.Windows.Forms.ComboBox cbStatus;
		private System.Windows.Forms.TextBox txtQuantity;
		private System.Windows.Forms.DateTimePicker dpDateSold;
		private System.Windows.Forms.TextBox txtAuction;
		private System.Windows.Forms.ListView lvTransactions;
		private System.Windows.Forms.Button btnAddTransaction;
		private System.Windows.Forms.Button btnEditTransaction;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Invoked after every successful SaveSale, including the save forced by Add Transaction on
		/// a new sale.
		/// </summary>
		public RefreshDelegate Callback;

		public frmSale(Sale sale)
		{
			this.sale = sale;
			original = sale.Clone();
			InitializeComponent();

			// A sale made by the item editor has not been loaded, so its item fields are empty.
			string number = sale.ItemNumber;
			string name = sale.ItemName;
			// When there is neither an item number nor an item id, the label shows only the two
			// separating spaces.
			if (number.Length == 0 && sale.InventoryItemId != Guid.Empty)
			{
				InventoryItem item = InventoryItem.Load(sale.InventoryItemId);
				number = item.ItemNumber;
				name = item.Name;
			}
			lblItem.Text = number + "  " + name;
			Text = "Sale - " + number + " " + name;

			cbCustomer.DataSource = frmContact.ContactList(sale.CustomerId);
			cbCustomer.DisplayMember = "FileAs";
			cbCustomer.ValueMember = "Id";
			cbCustomer.SelectedValue = sale.CustomerId;
			cbStatus.DataSource = NameValue.EnumToList(typeof(SaleStatus));
			cbStatus.DisplayMember = "Name";
			cbStatus.ValueMember = "Id";
			cbStatus.SelectedValue = sale.Status;
			txtQuantity.Text = sale.Quantity.ToString();
			dpDateSold.Value = sale.DateSold;
			txtAuction.Text = sale.AuctionNumber;
			FillTransactions();
		}

		private void InitializeComponent()
		{
			this.lblItem = new System.Windows.Forms.Label();
			this.cbCustomer = new System.Windows.Forms.ComboBox();
			this.cbStatus = new System.Windows.Forms.ComboBox();
			this.txtQuantity = new System.Windows.Forms.TextBox();
			this.dpDateSold = new System.Windows.Forms.DateTimePicker();
			this.txtAuction = new System.Windows.Forms.TextBox();
			this.lvTransactions = new System.Windows.Forms.ListView();
			this.btnAddTransaction = new System.Windows.Forms.Button();
			this.btnEditTransaction = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			AddLabel("Item", 8, 10);
			AddLabel("Customer", 8, 36);
			AddLabel("Status", 8, 62);
			AddLabel("Quantity", 8, 88);
			AddLabel("Date Sold", 290, 36);
			AddLabel("Auction Number", 290, 62);
			// 
			// lblItem
			// 
			this.lblItem.Location = new System.Drawing.Point(100, 13);
			this.lblItem.Name = "lblItem";
			this.lblItem.AutoSize = true;
			// 
			// cbCustomer
			// 
			this.cbCustomer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCustomer.Location = new System.Drawing.Point(100, 36);
			this.cbCustomer.Name = "cbCustomer";
			this.cbCustomer.Size = new System.Drawing.Size(180, 21);
			// 
			// cbStatus
			// 
			this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStatus.Location = new System.Drawing.Point(100, 62);
			this.cbStatus.Name = "cbStatus";
			this.cbStatus.Size = new System.Drawing.Size(120, 21);
			// 
			// txtQuantity
			// 
			this.txtQuantity.Location = new System.Drawing.Point(100, 88);
			this.txtQuantity.Name = "txtQuantity";
			this.txtQuantity.Size = new System.Drawing.Size(60, 20);
			// 
			// dpDateSold
			// 
			this.dpDateSold.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpDateSold.Location = new System.Drawing.Point(390, 36);
			this.dpDateSold.Name = "dpDateSold";
			this.dpDateSold.Size = new System.Drawing.Size(110, 20);
			// 
			// txtAuction
			// 
			this.txtAuction.Location = new System.Drawing.Point(390, 62);
			this.txtAuction.Name = "txtAuction";
			this.txtAuction.Size = new System.Drawing.Size(160, 20);
			// 
			// lvTransactions
			// 
			this.lvTransactions.Columns.Add("Account", 90);
			this.lvTransactions.Columns.Add("Date", 75);
			this.lvTransactions.Columns.Add("Payee", 150);
			this.lvTransactions.Columns.Add("Category", 110);
			this.lvTransactions.Columns.Add("Amount", 80, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvTransactions.FullRowSelect = true;
			this.lvTransactions.HideSelection = false;
			this.lvTransactions.Location = new System.Drawing.Point(8, 120);
			this.lvTransactions.MultiSelect = false;
			this.lvTransactions.Name = "lvTransactions";
			this.lvTransactions.Size = new System.Drawing.Size(542, 150);
			this.lvTransactions.View = System.Windows.Forms.View.Details;
			this.lvTransactions.DoubleClick += new System.EventHandler(this.btnEditTransaction_Click);
			// 
			// btnAddTransaction
			// 
			this.btnAddTransaction.Location = new System.Drawing.Point(8, 278);
			this.btnAddTransaction.Name = "btnAddTransaction";
			this.btnAddTransaction.Size = new System.Drawing.Size(110, 23);
			this.btnAddTransaction.Text = "Add Transaction";
			this.btnAddTransaction.Click += new System.EventHandler(this.btnAddTransaction_Click);
			// 
			// btnEditTransaction
			// 
			this.btnEditTransaction.Location = new System.Drawing.Point(124, 278);
			this.btnEditTransaction.Name = "btnEditTransaction";
			this.btnEditTransaction.Size = new System.Drawing.Size(110, 23);
			this.btnEditTransaction.Text = "Edit Transaction";
			this.btnEditTransaction.Click += new System.EventHandler(this.btnEditTransaction_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(394, 278);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(475, 278);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmSale
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(558, 310);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblItem, this.cbCustomer, this.cbStatus, this.txtQuantity, this.dpDateSold,
				this.txtAuction, this.lvTransactions, this.btnAddTransaction,
				this.btnEditTransaction, this.btnSave, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmSale";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(this.frmSale_Closed);
			this.ResumeLayout(false);
		}

		private void AddLabel(string caption, int x, int y)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Text = caption;
			// The 3-pixel drop lines a caption up with the control beside it: "Customer" at y 36
			// lands at 39, opposite cbCustomer at 36.
			label.Location = new Point(x, y + 3);
			Controls.Add(label);
		}

		private void FillTransactions()
		{
			// Rebuilt from storage on each call, so rows always reflect what was last saved.
			lvTransactions.Items.Clear();
			foreach (AccountTransaction tran in AccountTransaction.SaleTransactions(sale))
			{
				ListViewItem item = lvTransactions.Items.Add(tran.AccountName);
				item.SubItems.Add(tran.TransactionDate.ToShortDateString());
				item.SubItems.Add(tran.Description);
				item.SubItems.Add(tran.Type);
				item.SubItems.Add(tran.Amount.ToString("c"));
				// The row keeps the transaction object so editing reopens the same instance.
				item.Tag = tran;
			}
		}

		/// <summary>
		/// Copies the fields into the sale and stores it; false when the quantity is not a number.
		/// </summary>
		private bool SaveSale()
		{
			int quantity;
			// Negative counts are refused as well: "3" gives 3, while "-1" and "2.5" both show the
			// message.
			if (!int.TryParse(txtQuantity.Text, out quantity) || quantity < 0)
			{
				MessageBox.Show(this, "Please enter the quantity as a whole number.", "Sale");
				return false;
			}
			sale.CustomerId = (Guid)cbCustomer.SelectedValue;
			sale.Status = (SaleStatus)cbStatus.SelectedValue;
			sale.Quantity = quantity;
			sale.DateSold = dpDateSold.Value;
			sale.AuctionNumber = txtAuction.Text.Trim();
			sale.Save();
			// Refreshing the clone here means the copy applied on close holds the values just
			// stored.
			original = sale.Clone();
			if (Callback != null)
			{
				Callback();
			}
			return true;
		}

		private void btnAddTransaction_Click(object sender, EventArgs e)
		{
			// The transaction refers to the sale, so a new sale is stored first.
			if (sale.IsNew && !SaveSale()) return;
			AccountTransaction tran = new AccountTransaction();
			tran.SaleId = sale.Id;
			tran.AuctionNumber = txtAuction.Text.Trim();
			frmTransaction f = new frmTransaction(tran);
			if (f.ShowDialog(this) == DialogResult.OK)
			{
				tran.Save();
				FillTransactions();
			}
		}

		private void btnEditTransaction_Click(object sender, EventArgs e)
		{
			if (lvTransactions.SelectedItems.Count == 0) return;
			AccountTransaction tran = (AccountTransaction)lvTransactions.SelectedItems[0].Tag;
			frmTransaction f = new frmTransaction(tran);
			if (f.ShowDialog(this) == DialogResult.OK)
			{
				tran.Save();
			}
			// Runs whether or not OK was pressed, so the rows and their Tag objects are rebuilt
			// from storage in either case.
			FillTransactions();
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// A failed validation leaves the form open with the user's entries intact.
			if (SaveSale()) Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmSale_Closed(object sender, EventArgs e)
		{
			// Runs after Save, Cancel and any other close, because it handles the Closed event.
			original.Copy(sale);
		}
	}
}
