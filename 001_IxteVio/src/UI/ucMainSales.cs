/*
 * Shows a searchable list of sales inside a ucMain panel, with criteria for a date range or preset
 * period, a status and an auction number. Search turns the picked dates into a half-open whole-day
 * range and calls Sale.Search. It stores the result in sales and places each Sale in its row's
 * Tag, which the open and delete actions read back. The period combo and the date pickers drive
 * each other: picking a preset sets both dates, and editing a date by hand moves the combo back to
 * index 0. LoadCriteria and SaveCriteria move the criteria to and from the base class's folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;
using IxteVio.Properties;

namespace IxteVio.UI
{
	public class ucMainSales : ucMain {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtAuction;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbStatus;
		private ColumnHeader colUpdated;
		private ComboBox cbPeriod;
		private DateTimePicker dpEnding;
		private Label label4;
		private DateTimePicker dpBeginning;
		private Label label5;
		private ColumnHeader colDate;
		private ColumnHeader colAuction;
		private ColumnHeader colStatus;
		private ColumnHeader colNumber;
		/// <summary>
		/// Holds the result of the last Search; FillListView reads it, and each row's Tag refers to
		/// one of its elements.
		/// </summary>
		private ArrayList sales;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.txtAuction = new System.Windows.Forms.TextBox();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.cbStatus = new System.Windows.Forms.ComboBox();
			this.colUpdated = new System.Windows.Forms.ColumnHeader();
			this.cbPeriod = new System.Windows.Forms.ComboBox();
			this.dpEnding = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.dpBeginning = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.colAuction = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colNumber = new System.Windows.Forms.ColumnHeader();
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
			this.splitContainer1.Panel1.Controls.Add(this.cbStatus);
			this.splitContainer1.Panel1.Controls.Add(this.label3);
			this.splitContainer1.Panel1.Controls.Add(this.txtAuction);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(531, 36);
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDate,
            this.colAuction,
            this.colStatus,
            this.colNumber,
            this.colName,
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
			// txtAuction
			// 
			this.txtAuction.Location = new System.Drawing.Point(270, 29);
			this.txtAuction.Name = "txtAuction";
			this.txtAuction.Size = new System.Drawing.Size(94, 20);
			this.txtAuction.TabIndex = 4;
			this.txtAuction.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAuction_KeyDown);
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 210;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(2, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Sale Status";
			// 
			// cbStatus
			// 
			this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStatus.FormattingEnabled = true;
			this.cbStatus.Location = new System.Drawing.Point(88, 29);
			this.cbStatus.Name = "cbStatus";
			this.cbStatus.Size = new System.Drawing.Size(94, 21);
			this.cbStatus.TabIndex = 3;
			this.cbStatus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbStatus_KeyDown);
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
			// colAuction
			// 
			this.colAuction.Text = "Auction";
			this.colAuction.Width = 95;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 80;
			// 
			// colNumber
			// 
			this.colNumber.Text = "Number";
			this.colNumber.Width = 66;
			// 
			// ucMainSales
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ucMainSales";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
        
		public ucMainSales() {
			InitializeComponent();
            // InitializeComponent must run first, because the combos and pickers are created
            // there.
            cbPeriod.DataSource = NameValue.EnumToList(typeof(ReportPeriod));
            cbPeriod.DisplayMember = "Name";
            cbPeriod.ValueMember = "Id";
            // Index 0 is also the entry that editing either date switches to.
            cbPeriod.SelectedIndex = 0;
            // Applied explicitly so that the pickers match the selected period once binding is
            // done.
            UpdatePeriod();

            ArrayList list = NameValue.EnumToList(typeof(SaleStatus));
            NameValue any = new NameValue();
            any.Id = SaleStatus._Any_Status;
            any.Name = "Any Status";
            // Placed at index 0 so it is the default; its _Any_Status id makes Sale.Search leave
            // out the status clause.
            list.Insert(0, any);
            cbStatus.DataSource = list;
            cbStatus.DisplayMember = "Name";
            cbStatus.ValueMember = "Id";

            ContextMenu cm = new ContextMenu();
            MenuItem open = new MenuItem("Open Sale");
            open.Click += new EventHandler(cmOpen_Click);
            MenuItem delete = new MenuItem("Delete Sale");
            delete.Click += new EventHandler(cmDelete_Click);
            MenuItem item = new MenuItem("Open Inventory Item");
            item.Click += new EventHandler(cmItem_Click);
            cm.MenuItems.AddRange(new MenuItem[]{item, open, delete});
            listView1.ContextMenu = cm;
        }

        /// <summary>
        /// The dates are set before the period, because each date change resets the combo to index
        /// 0. UpdatePeriod then applies a saved preset again, so its dates win over the saved ones
        /// unless the period is a custom range.
        /// </summary>
        public override void LoadCriteria(Folder folder)
        {
            dpBeginning.Value = folder.SearchBeginning;
            dpEnding.Value = folder.SearchEnding;
            cbPeriod.SelectedValue = folder.SearchPeriod;
            UpdatePeriod();
            cbStatus.SelectedValue = folder.SearchStatus;
            txtAuction.Text = folder.SearchAuction;
            base.LoadCriteria(folder);
        }

        public override void SaveCriteria()
        {
            // Enum casts assume both combos hold a selection from their bound lists; the auction
            // text is stored trimmed, as Search uses it.
            folder.SearchBeginning = dpBeginning.Value;
            folder.SearchEnding = dpEnding.Value;
            folder.SearchPeriod = (ReportPeriod)cbPeriod.SelectedValue;
            folder.SearchStatus = (SaleStatus)cbStatus.SelectedValue;
            folder.SearchAuction = txtAuction.Text.Trim();
            base.SaveCriteria();
        }

        public override void Search()
        {
            // BeginUpdate and EndUpdate bracket the whole refresh, including base.Search.
            BeginUpdate();
            DateTime beginning = dpBeginning.Value.Date;
            // Adds a day because Sale.Search uses DateSold < ending. For example, an ending date
            // of 3/31 becomes < 4/1, which includes sales at any time on 3/31.
            DateTime ending = dpEnding.Value.Date.AddDays(1);
            sales = Sale.Search(beginning, 
                ending, 
                (SaleStatus)cbStatus.SelectedValue,
                txtAuction.Text.Trim(),
                out totalCount);
            // totalCount comes from the count query, and displayCount from the list actually
            // loaded.
            displayCount = sales.Count;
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
                    Sale sale = (Sale)item.Tag;
                    frmSale f = new frmSale(sale);
                    // Passing Search as the callback lets the sale form refresh this list after it
                    // changes the sale.
                    f.Callback = Search;
                    f.Show();
                }
            }
        }

        public void OpenItemSelected()
        {
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                if (item.Tag != null)
                {
                    Sale sale = (Sale)item.Tag;
                    // The item is read fresh by id for each selected row, rather than taken from
                    // the sale's cached number and name.
                    InventoryItem ii = InventoryItem.Load(sale.InventoryItemId);
                    frmInventoryItem f = new frmInventoryItem(ii);
                    f.Show();
                }
            }
        }

        /// <summary>
        /// One confirmation covers the whole selection. Each sale is then deleted in its own call.
        /// The first failure shows its message, refreshes the list and stops, and sales deleted
        /// before it stay deleted.
        /// </summary>
        public override void DeleteSelected()
        {
            if (listView1.SelectedItems.Count > 0)
            {
                // yes/no confirmation box
                DialogResult res = MessageBox.Show(
                    this,
                    "Are you sure you want to delete the selected sales?",
                    "Confirm Delete",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }
            else
            {
                MessageBox.Show("Please select at least one sale to delete.",
                    "Select Sale to Delete");
            }

            foreach (ListViewItem item in listView1.SelectedItems)
            {
                try
                {
                    Sale sale = (Sale)item.Tag;
                    sale.Delete();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Unable to Delete Sale");
                    Search();
                    return;
                }
            }
            Search();
        }

        #region private methods

        private void FillListView()
        {
            ListViewItem item = null;
            listView1.Items.Clear();
            if (sales.Count == 0) return;
            foreach (Sale sale in sales)
            {
                item = listView1.Items.Add(sale.DateSold.ToShortDateString());
                item.SubItems.Add(sale.AuctionNumber);
                // Underscores in the SaleStatus name are shown as spaces.
                item.SubItems.Add(Enum.GetName(typeof(SaleStatus), sale.Status).Replace('_', ' '));
                item.SubItems.Add(sale.ItemNumber);
                item.SubItems.Add(sale.ItemName);
                item.SubItems.Add(sale.UpdatedOn.ToShortDateString());
                // The Sale object itself goes into Tag; OpenSelected, OpenItemSelected and
                // DeleteSelected cast it back.
                item.Tag = sale;
            }
        }

        #endregion

        #region event handlers

        private void UpdatePeriod() {
            // SelectedValue is null while the combo has no bound selection, so there is nothing to
            // apply yet.
            if (cbPeriod.SelectedValue == null) return;
            if (cbPeriod.SelectedValue.Equals(ReportPeriod.Custom_Dates))
            {
                return;
            }
            // Whole days: a picker set again to the date it holds raises no ValueChanged, so applying
            // a preset ends instead of resetting the combo and applying itself again.
            DateTime now = DateTime.Today;
            int month = now.Month;
            int year = now.Year;
            // Each preset below sets the pickers, whose ValueChanged moves the combo to index 0.
            // It then selects the preset again so the combo keeps naming it.
            DateTime monthStart = new DateTime(year, month, 1);

            if (cbPeriod.SelectedValue.Equals(ReportPeriod.Month_to_Date))
            {
                dpBeginning.Value = monthStart;
                // Month to date: if today is 3/15, the range is 3/1 to 3/15.
                dpEnding.Value = now;
                cbPeriod.SelectedValue = ReportPeriod.Month_to_Date;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Last_Month)) 
            {
                dpBeginning.Value = monthStart.AddMonths(-1);
                // Last month: if today is 3/15, monthStart is 3/1, so the range is 2/1 to the last
                // day of February.
                dpEnding.Value = monthStart.AddDays(-1);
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
                dpBeginning.Value = new DateTime(year - 1, 1, 1);
                // Last year covers all of the previous calendar year, 1/1 to 12/31.
                dpEnding.Value = new DateTime(year - 1, 12, 31);
                cbPeriod.SelectedValue = ReportPeriod.Last_Year;
            }
            else if (cbPeriod.SelectedValue.Equals(ReportPeriod.Last_4_Weeks))
            {
                // Twenty-eight days back from today, e.g. 3/29 gives 3/1.
                dpBeginning.Value = now.Subtract(new TimeSpan(28, 0, 0, 0));
                dpEnding.Value = now;
                cbPeriod.SelectedValue = ReportPeriod.Last_4_Weeks;
            }
        }

        private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e) {
            UpdatePeriod();
        }

        private void dpBeginning_ValueChanged(object sender, EventArgs e) {
            // A hand-edited date no longer fits a preset, so the combo goes back to index 0.
            cbPeriod.SelectedIndex = 0;
        }

        private void dpEnding_ValueChanged(object sender, EventArgs e) {
            cbPeriod.SelectedIndex = 0;
        }

        private void cmOpen_Click(object sender, EventArgs e) {
            OpenSelected();
        }

        private void cmDelete_Click(object sender, EventArgs e) {
            DeleteSelected();
        }

        private void cmItem_Click(object sender, EventArgs e) {
            OpenItemSelected();
        }

        private void dpBeginning_KeyDown(object sender, KeyEventArgs e) {
            // Enter in any criteria field runs the search; Handled stops the control from
            // processing the key further.
            if (e.KeyCode == Keys.Enter) {
                e.Handled = true;
                Search();
            }
        }

        private void cbStatus_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                e.Handled = true;
                Search();
            }
        }

        private void dpEnding_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                e.Handled = true;
                Search();
            }
        }

        private void txtAuction_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                e.Handled = true;
                Search();
            }
        }

        private void cbPeriod_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                e.Handled = true;
                Search();
            }
        }

        #endregion
    }
}
