/*
 * Shows account transactions filtered by a date range, an account and an auction number, and lets
 * the user add, edit, delete, import and export them. LoadCriteria copies a Folder's saved
 * criteria into the filter controls, SaveCriteria writes them back, and Search queries
 * AccountTransaction with at most 100 rows before FillListView rebuilds the list. Each list row
 * keeps its transaction in Tag, and the open, edit and delete actions read it from there. The
 * period combo and the two date pickers drive each other: choosing a preset rewrites both dates,
 * and a manual date change moves the combo back to its first entry. Export queries again with the
 * same bounds and writes the rows as CSV or QIF.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Builds on ucMain, which supplies listView1, splitContainer1, btnSearch, folder, totalCount,
	/// displayCount and the BeginUpdate/EndUpdate pair used here.
	/// </summary>
	public class ucMainTransactions : IxteVio.UI.ucMain
	{
		/// <summary>
		/// Rows from the latest Search, which FillListView walks; Export does not read this field
		/// and runs its own query instead.
		/// </summary>
		private System.Collections.ArrayList trans;

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.ColumnHeader colAccount;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.ColumnHeader colAmount;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbAccount;
        private System.Windows.Forms.ColumnHeader colAuction;
        private System.Windows.Forms.ColumnHeader colUpdated;
        private System.Windows.Forms.ComboBox cbPeriod;
        private System.Windows.Forms.DateTimePicker dpEnding;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dpBeginning;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColumnHeader colDate;

		public ucMainTransactions()
		{
            InitializeComponent();

            cbPeriod.DataSource = NameValue.EnumToList(typeof(IxteVio.Data.ReportPeriod));
            cbPeriod.DisplayMember = "Name";
            cbPeriod.ValueMember = "Id";
            // Binding a data source may already leave index 0 selected, in which case no change
            // event fires, so the preset is applied by the direct call below.
            cbPeriod.SelectedIndex = 0;

            UpdatePeriod();

            ContextMenu contextMenu = new ContextMenu();

            MenuItem openMenu = new MenuItem("Edit Transaction");
            openMenu.Click += new EventHandler(cmOpen_Click);

            MenuItem deleteMenu = new MenuItem("Delete Transaction");
            deleteMenu.Click += new EventHandler(cmDelete_Click);

            MenuItem addMenu = new MenuItem("Add Transaction");
            addMenu.Click += new EventHandler(cmAdd_Click);

            MenuItem importMenu = new MenuItem("Import Transactions");
            importMenu.Click += new EventHandler(cmImport_Click);
    
            // "Edit Transaction" is wired through cmOpen_Click to OpenSelected, so it opens sale
            // windows when the auction number matches sales and falls back to the edit dialog
            // otherwise.
            contextMenu.MenuItems.AddRange(new MenuItem[] { addMenu, openMenu, deleteMenu, importMenu });

            listView1.ContextMenu = contextMenu;
		}

		public override void LoadCriteria(Folder folder)
		{
            ArrayList sources = Account.AccountList();

            // A placeholder entry named "Any" is put at the top so the account filter can be left
            // open.
            Account any = new Account();
            any.Name = "Any";
            sources.Insert(0, any);

            cbAccount.DataSource = sources;
            cbAccount.DisplayMember = "Name";
            cbAccount.ValueMember = "Id";

            // The dates are restored before the period, because each picker change resets the
            // combo; setting the period afterwards lets a saved preset win over the stored dates
            // and rewrite them.
            dpBeginning.Value = folder.SearchBeginning;
            dpEnding.Value = folder.SearchEnding;

            cbPeriod.SelectedValue = folder.SearchPeriod;
            UpdatePeriod();

            // Uses the list bound just above, so the saved account can only be selected once
            // sources is in place.
            cbAccount.SelectedValue = folder.SearchAccount;
            txtNumber.Text = folder.SearchAuction;

            base.LoadCriteria(folder);
		}

        public override void SaveCriteria()
		{
            folder.SearchBeginning = dpBeginning.Value;
            folder.SearchEnding = dpEnding.Value;
            folder.SearchPeriod = (IxteVio.Data.ReportPeriod) cbPeriod.SelectedValue;
            
            // The Guid cast needs an account to be selected; a null SelectedValue would make it
            // throw.
            folder.SearchAccount = (Guid) cbAccount.SelectedValue;
            folder.SearchAuction = txtNumber.Text.Trim();

            base.SaveCriteria();
		}

        public override void Search()
        {
            // Without a selected account there is nothing to cast for the account filter, so the
            // search is skipped.
            if (cbAccount.SelectedIndex < 0)
            {
                return;
            }

            BeginUpdate();

            DateTime beginning = dpBeginning.Value.Date;
            // The end date is pushed to midnight of the following day so the whole chosen ending
            // day is included, e.g. an ending of 3/31 searches up to but not including 4/1 00:00;
            // the search treats the upper bound as exclusive.
            DateTime ending = dpEnding.Value.Date.AddDays(1);

            totalCount = 0;
            // Asks for at most 100 rows; totalCount receives the full match count, so the base
            // class can compare it with displayCount.
            trans = AccountTransaction.Search(beginning, ending, (Guid) cbAccount.SelectedValue, txtNumber.Text.Trim(), 100, out totalCount);
            displayCount = trans.Count;

            FillListView();

            base.Search();

            EndUpdate();
        }

        public override void OpenSelected()
        {
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                if (item.Tag != null)
                {
                    AccountTransaction tran = (AccountTransaction) item.Tag;

                    // Sales are looked up for every selected row, but they are used only when the
                    // auction number is non-empty and at least one sale matches.
                    ArrayList sales = Sale.Search(tran.AuctionNumber);
                    if (sales.Count > 0 && tran.AuctionNumber.Length > 0)
                    {
                        foreach (IxteVio.Data.Sale sale in sales)
                        {
                            // One sale window is opened per matching sale, and each refreshes this
                            // list through the callback when asked.
                            frmSale f = new frmSale(sale);
                            f.Callback = new RefreshDelegate(this.Search);
                            f.Show();
                        }                        
                    }
                    else
                    {
                        // The edit dialog is modal, so the loop ends with the first row that has
                        // no sales, and later selected rows are not handled.
                        EditSelected(item);
                        return;
                    }
                }
            }
        }
       
        /// <summary>
        /// Edits the given row, or the first selected one when none is given.
        /// </summary>
        public void EditSelected(ListViewItem item = null)
        {
            if (item == null && listView1.SelectedItems.Count > 0)
            {
                item = listView1.SelectedItems[0];
            }
            if (item != null && item.Tag != null)
            {
                AccountTransaction tran = (AccountTransaction) item.Tag;

                frmTransaction f = new frmTransaction(tran);

                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The transaction is saved only when the dialog returns OK; after that the
                    // list is searched again so the row shows the stored values.
                    tran.Save();
                    this.Search();
                }
            }
        }

        public override void Insert()
        {
            AddTransaction();
        }

        public void AddTransaction()
        {
            AccountTransaction tran = new AccountTransaction();

            frmTransaction f = new frmTransaction(tran);

            if (f.ShowDialog() == DialogResult.OK)
            {
                tran.Save();
                this.Search();
            }
        }

        public override void DeleteSelected()
		{
            if (listView1.SelectedItems.Count > 0)
            {
                // Nothing is deleted until the user answers Yes.
                DialogResult result = MessageBox.Show(this, "Are you sure you want to delete the selected transactions?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result != DialogResult.Yes)
                {
                    return;
                }

            }
            else
            {
                // With nothing selected, the loop below runs zero times and the list is only
                // searched again.
                MessageBox.Show("Please select at least one transaction to delete.", "Select Transaction to Delete");
            }

            foreach (ListViewItem item in listView1.SelectedItems)
            {
                try
                {
                    AccountTransaction tran = (AccountTransaction) item.Tag;
                    // Deletes run one by one; if one fails, the rows already deleted stay deleted,
                    // the error is shown and the list is refreshed to show what is left.
                    tran.Delete();
                }
                catch (Exception ex)
                {                    
                    MessageBox.Show(ex.Message, "Unable to Delete Transaction");
                    this.Search();
                    return;
                }
            }

            this.Search();
		}

        private void FillListView()
        {
            ListViewItem item = null;

            listView1.Items.Clear();

            if (trans.Count == 0)
            { 
                return;
            }

            foreach (AccountTransaction tran in trans)
            {
                // The first cell and the six added sub items must follow the column order set in
                // InitializeComponent: Account, Auction, Date, Description, Category, Amount,
                // Updated.
                item = listView1.Items.Add(tran.AccountName);

                item.SubItems.Add(tran.AuctionNumber);
                item.SubItems.Add(tran.TransactionDate.ToShortDateString());
                item.SubItems.Add(tran.Description);
                item.SubItems.Add(tran.Type);
                // "c" formats the amount as currency in the current culture.
                item.SubItems.Add(tran.Amount.ToString("c"));                
                item.SubItems.Add(tran.UpdatedOn.ToShortDateString());

                // OpenSelected, EditSelected and DeleteSelected cast Tag back to
                // AccountTransaction.
                item.Tag = tran;
            }
        }

        private void UpdatePeriod()
        {
            if (cbPeriod.SelectedValue == null)
            {
                return;
            }
            
            // Custom dates leave the pickers as the user set them.
            if (cbPeriod.SelectedValue.Equals(ReportPeriod.Custom_Dates))
            {
                return;
            }

            // Whole days: a picker set again to the date it holds raises no ValueChanged, so applying
            // a preset ends instead of resetting the combo and applying itself again.
            DateTime now = DateTime.Today;
            int month = now.Month;
            int year = now.Year;
            DateTime currentMonth = new DateTime(year, month, 1);

            if (cbPeriod.SelectedValue.Equals(ReportPeriod.Month_to_Date))
            {
                dpBeginning.Value = currentMonth;
                dpEnding.Value = now;

                // Writing the pickers moved the combo to its first entry through ValueChanged, so
                // the chosen preset is put back here.
                cbPeriod.SelectedValue = ReportPeriod.Month_to_Date;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Last_Month))
            {
                // Taking one month off the first of this month gives the first of last month, and
                // one day off the first of this month gives the last day of last month, so month
                // lengths and the January to December rollover come out right without special
                // cases.
                dpBeginning.Value = currentMonth.AddMonths(-1);
                dpEnding.Value = currentMonth.AddDays(-1);

                cbPeriod.SelectedValue = ReportPeriod.Last_Month;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Year_to_Date))
            {
                dpBeginning.Value = new DateTime(year, 1, 1);
                dpEnding.Value = now;

                cbPeriod.SelectedValue = ReportPeriod.Year_to_Date;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Last_Year))
            {                
                // Covers the whole previous calendar year, from the first of January through the
                // thirty-first of December.
                dpBeginning.Value = new DateTime(year - 1, 1, 1);
                dpEnding.Value = new DateTime(year - 1, 12, 31);

                cbPeriod.SelectedValue = ReportPeriod.Last_Year;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Last_4_Weeks))
            {
                // Twenty-eight days back from today.
                dpBeginning.Value = now.Subtract(new TimeSpan(28, 0, 0, 0));
                dpEnding.Value = now;

                cbPeriod.SelectedValue = ReportPeriod.Last_4_Weeks;
            }
        }

        public void Export()
        {
            if (cbAccount.SelectedIndex < 0)
            {
                return;
            }

            Stream myStream;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            // FilterIndex is one-based and follows the order of this filter string: 1 is CSV and 2
            // is QIF, which the switch below relies on.
            saveFileDialog1.Filter = "csv files (*.csv)|*.csv|qif files (*.qif)|*.qif";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            if(saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if((myStream = saveFileDialog1.OpenFile()) != null)
                {
                    switch(saveFileDialog1.FilterIndex)
                    {                        
                        case 1: this.ExportCSV(myStream);
                            break;
                        case 2: this.ExportQIF(myStream);
                            break;
                        default: MessageBox.Show("Selected file type is not supported.", "Export Failed", MessageBoxButtons.OK);
                            break;
                    }

                    // Both writers already close their StreamWriter, which closes this stream as
                    // well.
                    myStream.Close();
                }
            }
        }

        private ArrayList GetAllTransactions()
        {
            DateTime beginning = dpBeginning.Value.Date;
            // Uses the same bounds as Search, with the exclusive end one day past the ending date.
            DateTime ending = dpEnding.Value.Date.AddDays(1);
            int count;

            // Passes 0 where Search passes 100, and the match count is not used.
            return AccountTransaction.Search(beginning, ending, (Guid) cbAccount.SelectedValue, txtNumber.Text.Trim(), 0, out count);
        }

        private void ExportCSV(Stream stream)
        {
            StreamWriter writer = new StreamWriter(stream);

            // The header names five columns, and every row below writes five values in the same
            // order.
            writer.WriteLine("Date,Payee,Auction Number,Category,Amount");

            foreach (IxteVio.Data.AccountTransaction trans in this.GetAllTransactions())
            {
                writer.Write(trans.TransactionDate.ToShortDateString() + ",");
                writer.Write(this.Escape(trans.Description) + ",");
                writer.Write(this.Escape(trans.AuctionNumber) + ",");
                writer.Write(this.Escape(trans.Type) + ",");
                // The amount is written without quoting or currency formatting.
                writer.WriteLine(trans.Amount);
            }
            writer.Flush();
            writer.Close();
        }

        private string Escape(string str)
        {            
            // Quotes a field that holds a comma, a double quote or a newline, and doubles any
            // inner quotes. For example, say "hi", ok becomes "say ""hi"", ok", while abc is
            // returned unchanged.
            if (str.IndexOfAny(new char[] { ',', '"', '\n' }) >= 0)
            {
                string escaped = str.Replace("\"", "\"\"");
                return '"' + escaped + '"';                
            }
            else
            {
                return str;
            }
        }

        private void ExportQIF(Stream stream)
        {
            StreamWriter writer = new StreamWriter(stream);

            // The QIF bank-account header; each record below gives D for date, U and T for amount,
            // P for payee, M for memo and L for category, and ends with ^.
            writer.WriteLine("!Type:Bank");
            string auctionNumber;
            string transactionType;

            foreach (IxteVio.Data.AccountTransaction trans in this.GetAllTransactions())
            {                
                writer.WriteLine("D" + trans.TransactionDate.ToShortDateString());
                writer.WriteLine("U" + trans.Amount);
                writer.WriteLine("T" + trans.Amount);
                writer.WriteLine("P" + trans.Description);

                auctionNumber = trans.AuctionNumber;

                // The memo and category lines are left out when the value is null or empty rather
                // than written blank.
                if (!String.IsNullOrEmpty(auctionNumber))
                {
                    writer.WriteLine("M" + auctionNumber);
                }
                
                transactionType = trans.Type;

                if (!String.IsNullOrEmpty(transactionType))
                {
                    writer.WriteLine("L" + transactionType);
                }

                writer.WriteLine("^");
            }
            writer.Flush();
            writer.Close();
        }

        private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePeriod();
        }

        private void dpBeginning_ValueChanged(object sender, System.EventArgs e)
        {
            // Any manual change to the dates moves the combo to its first entry. Because
            // UpdatePeriod writes these pickers too, it sets the preset again afterwards.
            cbPeriod.SelectedIndex = 0;
        }

        private void dpEnding_ValueChanged(object sender, System.EventArgs e)
        {
            cbPeriod.SelectedIndex = 0;
        }

        private void cmImport_Click(object sender, System.EventArgs e)
        {
            frmImport f = new frmImport();
            f.Show();
        }

        private void cmOpen_Click(object sender, System.EventArgs e)
        {
            this.OpenSelected();
        }

        private void cmEdit_Click(object sender, System.EventArgs e)
        {
            this.EditSelected();
        }

        private void cmDelete_Click(object sender, System.EventArgs e)
        {
            this.DeleteSelected();
        }

        private void cmAdd_Click(object sender, System.EventArgs e)
        {
            this.AddTransaction();
        }        

        private void dpBeginning_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Handled stops the Return key from being processed further once it has started a
                // search; the other four KeyDown handlers do the same.
                e.Handled = true;
                this.Search();
            }
        }

        private void cbAccount_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                this.Search();
            }
        }

        private void dpEnding_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                this.Search();
            }
        }

        private void txtNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                this.Search();
            }
        }

        private void cbPeriod_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                this.Search();
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        /// <summary>
        /// The column order added to listView1 here must match the order of the sub items written
        /// in FillListView, and the ValueChanged and SelectedIndexChanged handlers wired here are
        /// what link the period combo and the date pickers.
        /// </summary>
        private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.colAccount = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.colAmount = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.cbAccount = new System.Windows.Forms.ComboBox();
			this.colAuction = new System.Windows.Forms.ColumnHeader();
			this.colUpdated = new System.Windows.Forms.ColumnHeader();
			this.cbPeriod = new System.Windows.Forms.ComboBox();
			this.dpEnding = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.dpBeginning = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.cbPeriod);
			this.splitContainer1.Panel1.Controls.Add(this.dpEnding);
			this.splitContainer1.Panel1.Controls.Add(this.label4);
			this.splitContainer1.Panel1.Controls.Add(this.dpBeginning);
			this.splitContainer1.Panel1.Controls.Add(this.label5);
			this.splitContainer1.Panel1.Controls.Add(this.cbAccount);
			this.splitContainer1.Panel1.Controls.Add(this.label3);
			this.splitContainer1.Panel1.Controls.Add(this.txtNumber);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(531, 37);
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAccount,
            this.colAuction,
            this.colDate,
            this.colDescription,
            this.colType,
            this.colAmount,
            this.colUpdated});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(185, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Auction Number";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(270, 29);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(94, 20);
			this.txtNumber.TabIndex = 4;
			this.txtNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumber_KeyDown);
			// 
			// colAccount
			// 
			this.colAccount.Text = "Account";
			// 
			// colDescription
			// 
			this.colDescription.Text = "Description";
			this.colDescription.Width = 146;
			// 
			// colAmount
			// 
			this.colAmount.Text = "Amount";
			this.colAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colAmount.Width = 77;
			// 
			// colType
			// 
			this.colType.Text = "Category";
			this.colType.Width = 100;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(2, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Account";
			// 
			// cbAccount
			// 
			this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAccount.FormattingEnabled = true;
			this.cbAccount.Location = new System.Drawing.Point(88, 29);
			this.cbAccount.Name = "cbAccount";
			this.cbAccount.Size = new System.Drawing.Size(94, 21);
			this.cbAccount.TabIndex = 3;
			this.cbAccount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbAccount_KeyDown);
			// 
			// colAuction
			// 
			this.colAuction.Text = "Auction";
			this.colAuction.Width = 77;
			// 
			// colUpdated
			// 
			this.colUpdated.Text = "Updated";
			this.colUpdated.Width = 76;
			// 
			// cbPeriod
			// 
			this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPeriod.FormattingEnabled = true;
			this.cbPeriod.Location = new System.Drawing.Point(390, 6);
			this.cbPeriod.Name = "cbPeriod";
			this.cbPeriod.Size = new System.Drawing.Size(121, 21);
			this.cbPeriod.TabIndex = 2;
			this.cbPeriod.SelectedIndexChanged += new System.EventHandler(this.cbPeriod_SelectedIndexChanged);
			this.cbPeriod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbPeriod_KeyDown);
			// 
			// dpEnding
			// 
			this.dpEnding.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpEnding.Location = new System.Drawing.Point(270, 6);
			this.dpEnding.Name = "dpEnding";
			this.dpEnding.Size = new System.Drawing.Size(94, 20);
			this.dpEnding.TabIndex = 1;
			this.dpEnding.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dpEnding_KeyDown);
			this.dpEnding.ValueChanged += new System.EventHandler(this.dpEnding_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(199, 10);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Ending Date";
			// 
			// dpBeginning
			// 
			this.dpBeginning.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpBeginning.Location = new System.Drawing.Point(88, 6);
			this.dpBeginning.Name = "dpBeginning";
			this.dpBeginning.Size = new System.Drawing.Size(94, 20);
			this.dpBeginning.TabIndex = 0;
			this.dpBeginning.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dpBeginning_KeyDown);
			this.dpBeginning.ValueChanged += new System.EventHandler(this.dpBeginning_ValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(1, 10);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 13);
			this.label5.TabIndex = 7;
			this.label5.Text = "Beginning Date";
			// 
			// colDate
			// 
			this.colDate.Text = "Date";
			this.colDate.Width = 68;
			// 
			// ucMainTransactions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ucMainTransactions";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
