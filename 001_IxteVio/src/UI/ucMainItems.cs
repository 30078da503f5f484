/*
 * Lists inventory items that match a number, a name and a quantity choice, on ucMain's panel and
 * list. The criteria pass between the folder and the controls in LoadCriteria and SaveCriteria,
 * and Search lists the matches before calling the base so that the status shows the new counts.
 * Deleting stops at the first item whose Delete throws, and ExportItems writes the selected items
 * to a CSV file the user picks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using IxteVio.BLL;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Lists the inventory items by number, name and quantity (InventoryItem.Search), and exports
	/// the selected ones as a listing CSV.
	/// </summary>
	public class ucMainItems : ucMain
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbQuantity;
		private System.Windows.Forms.ColumnHeader colNumber;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colQoh;
		private System.Windows.Forms.ColumnHeader colAvailable;
		private System.Windows.Forms.ColumnHeader colUpdated;
		private ArrayList items;

		public ucMainItems()
		{
			InitializeComponent();
			// The combo is bound to a list built from QuantityCriteria with Id as its value. The
			// casts in SaveCriteria and Search rely on SelectedValue being a QuantityCriteria.
			cbQuantity.DataSource = NameValue.EnumToList(typeof(QuantityCriteria));
			cbQuantity.DisplayMember = "Name";
			cbQuantity.ValueMember = "Id";
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbQuantity = new System.Windows.Forms.ComboBox();
			this.colNumber = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colQoh = new System.Windows.Forms.ColumnHeader();
			this.colAvailable = new System.Windows.Forms.ColumnHeader();
			this.colUpdated = new System.Windows.Forms.ColumnHeader();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			this.splitContainer1.Panel1.Controls.Add(this.cbQuantity);
			this.splitContainer1.Panel1.Controls.Add(this.label3);
			this.splitContainer1.Panel1.Controls.Add(this.txtName);
			this.splitContainer1.Panel1.Controls.Add(this.label2);
			this.splitContainer1.Panel1.Controls.Add(this.txtNumber);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			this.btnSearch.Location = new System.Drawing.Point(531, 30);
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colNumber,
			this.colName,
			this.colQoh,
			this.colAvailable,
			this.colUpdated});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(2, 10);
			this.label1.Name = "label1";
			this.label1.Text = "Item Number";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(88, 6);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(94, 20);
			this.txtNumber.TabIndex = 0;
			this.txtNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.criteria_KeyDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(199, 10);
			this.label2.Name = "label2";
			this.label2.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(270, 6);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(241, 20);
			this.txtName.TabIndex = 1;
			this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.criteria_KeyDown);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(2, 34);
			this.label3.Name = "label3";
			this.label3.Text = "Quantity";
			// 
			// cbQuantity
			// 
			this.cbQuantity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbQuantity.Location = new System.Drawing.Point(88, 30);
			this.cbQuantity.Name = "cbQuantity";
			this.cbQuantity.Size = new System.Drawing.Size(160, 21);
			this.cbQuantity.TabIndex = 2;
			this.cbQuantity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.criteria_KeyDown);
			this.colNumber.Text = "Number";
			this.colNumber.Width = 80;
			this.colName.Text = "Name";
			this.colName.Width = 260;
			this.colQoh.Text = "On Hand";
			this.colQoh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colAvailable.Text = "Available";
			this.colAvailable.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colUpdated.Text = "Updated";
			this.colUpdated.Width = 76;
			this.Name = "ucMainItems";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override void LoadCriteria(Folder folder)
		{
			txtNumber.Text = folder.SearchNumber;
			txtName.Text = folder.SearchName;
			// Setting SelectedValue selects the entry whose Id equals the stored quantity
			// criteria.
			cbQuantity.SelectedValue = folder.SearchQuantity;
			base.LoadCriteria(folder);
		}

		public override void SaveCriteria()
		{
			folder.SearchNumber = txtNumber.Text.Trim();
			folder.SearchName = txtName.Text.Trim();
			folder.SearchQuantity = (QuantityCriteria)cbQuantity.SelectedValue;
			base.SaveCriteria();
		}

		public override void Search()
		{
			BeginUpdate();
			// The number and name are trimmed here as SaveCriteria trims them, so a stored search
			// gives the same results.
			items = InventoryItem.Search(txtNumber.Text.Trim(), txtName.Text.Trim(),
				(QuantityCriteria)cbQuantity.SelectedValue, out totalCount);
			displayCount = items.Count;
			listView1.Items.Clear();
			foreach (InventoryItem ii in items)
			{
				ListViewItem item = listView1.Items.Add(ii.ItemNumber);
				item.SubItems.Add(ii.Name);
				item.SubItems.Add(ii.Qoh.ToString());
				item.SubItems.Add(ii.Available.ToString());
				// Only the date part is shown, in the current culture's short format.
				item.SubItems.Add(ii.UpdatedOn.ToShortDateString());
				item.Tag = ii;
			}
			base.Search();
			EndUpdate();
		}

		public override void OpenSelected()
		{
			foreach (ListViewItem item in listView1.SelectedItems)
			{
				frmInventoryItem f = new frmInventoryItem((InventoryItem)item.Tag);
				f.Callback = Search;
				f.Show();
			}
		}

		/// <summary>
		/// Stops at the first item that cannot be deleted (one with sales), with its message.
		/// </summary>
		public override void DeleteSelected()
		{
			if (listView1.SelectedItems.Count == 0)
			{
				MessageBox.Show("Please select at least one inventory item to delete.", "Select Item to Delete");
				return;
			}
			DialogResult res = MessageBox.Show(this, "Are you sure you want to delete the selected inventory items?",
				"Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (res != DialogResult.Yes)
			{
				return;
			}
			// Each Delete has its own try. On the first failure its message is shown and the loop
			// stops, so the later selected items are not tried and the earlier ones stay deleted.
			foreach (ListViewItem item in listView1.SelectedItems)
			{
				try
				{
					((InventoryItem)item.Tag).Delete();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Unable to Delete Inventory Item");
					break;
				}
			}
			// The list is refreshed even after a failure, so items already deleted disappear.
			Search();
		}

		/// <summary>
		/// Writes the selected items to a CSV file through the export map.
		/// </summary>
		public void ExportItems()
		{
			if (listView1.SelectedItems.Count == 0)
			{
				MessageBox.Show("Please select at least one inventory item to export.", "Select Item to Export");
				return;
			}
			// The Tags are collected before the dialog opens, so the export uses the selection as
			// it was when the command ran.
			ArrayList selected = new ArrayList();
			foreach (ListViewItem item in listView1.SelectedItems)
			{
				selected.Add(item.Tag);
			}
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "csv files (*.csv)|*.csv";
			dialog.RestoreDirectory = true;
			// Cancelling the dialog writes nothing.
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// Export loads the selected items and saves the CSV at the chosen path, and no error
			// from it is caught here.
			Export export = new Export();
			export.LoadItems(selected);
			export.SaveCSV(dialog.FileName);
		}

		/// <summary>
		/// This handler is shared by the number, name and quantity controls. Enter searches with
		/// their current values but does not save them to the folder.
		/// </summary>
		private void criteria_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				Search();
			}
		}
	}
}
