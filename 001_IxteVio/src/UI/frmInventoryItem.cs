/*
 * The constructor gives a new item the next number, snapshots it with Clone, then builds text
 * boxes bound to the item and fills the lists, quantities, pictures and sales. SaveItem copies the
 * unbound controls into the shared item, stores it, retakes the snapshot and calls Callback. The
 * Closed handler always calls original.Copy(item), which puts the snapshot back. Pictures are JPEG
 * files named by item number in the folder Utility.GetPicturePath gives, and sales open in
 * non-modal frmSale windows that call back SalesChanged.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using IxteVio.BLL;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Inventory item editor: the item's fields, its pictures and its sales. The text fields are
	/// bound to the item; a copy taken on open is put back when the form closes without Save.
	/// </summary>
	public class frmInventoryItem : System.Windows.Forms.Form
	{
		/// <summary>
		/// Pictures wider than this are scaled down when they are added.
		/// </summary>
		private const int PictureWidth = 500;

		private InventoryItem item;
		/// <summary>
		/// Snapshot of item, retaken on every SaveItem.
		/// </summary>
		private InventoryItem original;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpItem;
		private System.Windows.Forms.TabPage tpDescription;
		private System.Windows.Forms.TabPage tpPictures;
		private System.Windows.Forms.TabPage tpSales;
		private System.Windows.Forms.DateTimePicker dpAcquired;
		private System.Windows.Forms.ComboBox cbSupplier;
		private System.Windows.Forms.ComboBox cbTerms;
		private System.Windows.Forms.Label lblQuantities;
		private System.Windows.Forms.ListBox lbPictures;
		private System.Windows.Forms.PictureBox pbPicture;
		private System.Windows.Forms.Button btnAddPicture;
		private System.Windows.Forms.ListView lvSales;
		private System.Windows.Forms.Button btnNewSale;
		private System.Windows.Forms.Button btnOpenSale;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;

		public RefreshDelegate Callback;

		public frmInventoryItem(InventoryItem item)
		{
			this.item = item;
			// The number is set before the snapshot is taken, so closing without Save keeps it.
			if (item.IsNew && item.ItemNumber.Length == 0)
			{
				item.ItemNumber = InventoryItem.NextNumber().ToString();
			}
			// Taken before InitializeComponent creates the bindings, so it holds the values as
			// opened.
			original = item.Clone();
			InitializeComponent();

			cbSupplier.DataSource = frmContact.ContactList(item.SupplierId);
			cbSupplier.DisplayMember = "FileAs";
			cbSupplier.ValueMember = "Id";
			cbSupplier.SelectedValue = item.SupplierId;
			cbTerms.DataSource = NameValue.EnumToList(typeof(AcquisitionTerms));
			cbTerms.DisplayMember = "Name";
			cbTerms.ValueMember = "Id";
			cbTerms.SelectedValue = item.Terms;
			dpAcquired.Value = item.AcquisitionDate;
			Text = "Inventory Item " + item.ItemNumber;
			FillQuantities(item);
			FillPictures();
			FillSales();
		}

		/// <summary>
		/// AddText and AddMoney bind to the item field, so item must be assigned before this runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpItem = new System.Windows.Forms.TabPage();
			this.tpDescription = new System.Windows.Forms.TabPage();
			this.tpPictures = new System.Windows.Forms.TabPage();
			this.tpSales = new System.Windows.Forms.TabPage();
			this.dpAcquired = new System.Windows.Forms.DateTimePicker();
			this.cbSupplier = new System.Windows.Forms.ComboBox();
			this.cbTerms = new System.Windows.Forms.ComboBox();
			this.lblQuantities = new System.Windows.Forms.Label();
			this.lbPictures = new System.Windows.Forms.ListBox();
			this.pbPicture = new System.Windows.Forms.PictureBox();
			this.btnAddPicture = new System.Windows.Forms.Button();
			this.lvSales = new System.Windows.Forms.ListView();
			this.btnNewSale = new System.Windows.Forms.Button();
			this.btnOpenSale = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tpItem
			// 
			this.tpItem.Text = "Item";
			AddText(tpItem, "Item Number", "ItemNumber", 8, 10, 100);
			AddText(tpItem, "Name", "Name", 8, 36, 180);
			AddText(tpItem, "Title", "Title", 8, 62, 452);
			AddControl(tpItem, "Acquired", dpAcquired, 8, 88, 110);
			AddControl(tpItem, "Supplier", cbSupplier, 8, 114, 180);
			AddControl(tpItem, "Terms", cbTerms, 8, 140, 180);
			AddMoney(tpItem, "Percentage", "Percentage", 8, 166, true);
			AddMoney(tpItem, "Cost", "Cost", 8, 192, false);
			AddText(tpItem, "Quantity", "Quantity", 8, 218, 60);
			AddMoney(tpItem, "Starting Bid", "Starting", 290, 88, false);
			AddMoney(tpItem, "Buy It Now", "Bin", 290, 114, false);
			AddMoney(tpItem, "Reserve", "Reserve", 290, 140, false);
			AddMoney(tpItem, "Shipping Fee", "ShippingFee", 290, 166, false);
			AddText(tpItem, "Weight lb / oz", "Pounds", 290, 192, 40);
			AddText(tpItem, "", "Ounces", 336, 192, 40);
			this.lblQuantities.Location = new System.Drawing.Point(290, 221);
			this.lblQuantities.Name = "lblQuantities";
			this.lblQuantities.AutoSize = true;
			this.tpItem.Controls.Add(this.lblQuantities);
			TextBox notes = AddText(tpItem, "Notes", "Notes", 8, 248, 452);
			notes.Multiline = true;
			notes.Size = new System.Drawing.Size(452, 80);
			this.dpAcquired.Name = "dpAcquired";
			this.cbSupplier.Name = "cbSupplier";
			this.cbTerms.Name = "cbTerms";
			this.dpAcquired.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.cbSupplier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTerms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// tpDescription
			// 
			this.tpDescription.Text = "Description";
			TextBox description = new TextBox();
			description.Name = "txtDescription";
			description.DataBindings.Add("Text", item, "Description");
			this.tpDescription.Controls.Add(description);
			description.Dock = System.Windows.Forms.DockStyle.Fill;
			description.Multiline = true;
			description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			description.AcceptsReturn = true;
			// 
			// tpPictures
			// 
			this.tpPictures.Text = "Pictures";
			this.lbPictures.Location = new System.Drawing.Point(8, 8);
			this.lbPictures.Name = "lbPictures";
			this.lbPictures.Size = new System.Drawing.Size(150, 290);
			this.lbPictures.SelectedIndexChanged += new System.EventHandler(this.lbPictures_SelectedIndexChanged);
			this.pbPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbPicture.Location = new System.Drawing.Point(166, 8);
			this.pbPicture.Name = "pbPicture";
			this.pbPicture.Size = new System.Drawing.Size(392, 318);
			this.pbPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.btnAddPicture.Location = new System.Drawing.Point(8, 303);
			this.btnAddPicture.Name = "btnAddPicture";
			this.btnAddPicture.Size = new System.Drawing.Size(150, 23);
			this.btnAddPicture.Text = "Add Picture...";
			this.btnAddPicture.Click += new System.EventHandler(this.btnAddPicture_Click);
			this.tpPictures.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lbPictures, this.pbPicture, this.btnAddPicture});
			// 
			// tpSales
			// 
			this.tpSales.Text = "Sales";
			this.lvSales.Columns.Add("Date Sold", 80);
			this.lvSales.Columns.Add("Auction", 100);
			this.lvSales.Columns.Add("Customer", 150);
			this.lvSales.Columns.Add("Status", 80);
			this.lvSales.Columns.Add("Quantity", 60, System.Windows.Forms.HorizontalAlignment.Right);
			this.lvSales.FullRowSelect = true;
			this.lvSales.HideSelection = false;
			this.lvSales.Location = new System.Drawing.Point(8, 8);
			this.lvSales.Name = "lvSales";
			this.lvSales.Size = new System.Drawing.Size(550, 290);
			this.lvSales.View = System.Windows.Forms.View.Details;
			this.lvSales.DoubleClick += new System.EventHandler(this.btnOpenSale_Click);
			this.btnNewSale.Location = new System.Drawing.Point(8, 303);
			this.btnNewSale.Name = "btnNewSale";
			this.btnNewSale.Size = new System.Drawing.Size(90, 23);
			this.btnNewSale.Text = "New Sale";
			this.btnNewSale.Click += new System.EventHandler(this.btnNewSale_Click);
			this.btnOpenSale.Location = new System.Drawing.Point(104, 303);
			this.btnOpenSale.Name = "btnOpenSale";
			this.btnOpenSale.Size = new System.Drawing.Size(90, 23);
			this.btnOpenSale.Text = "Open Sale";
			this.btnOpenSale.Click += new System.EventHandler(this.btnOpenSale_Click);
			this.tpSales.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lvSales, this.btnNewSale, this.btnOpenSale});
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tpItem, this.tpDescription, this.tpPictures, this.tpSales});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(574, 360);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(426, 376);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(507, 376);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// frmInventoryItem
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(590, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.tabControl1, this.btnSave, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmInventoryItem";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closed += new System.EventHandler(this.frmInventoryItem_Closed);
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Places a control with its label on a page.
		/// </summary>
		private void AddControl(Control page, string caption, Control control, int x, int y, int width)
		{
			if (caption.Length > 0)
			{
				Label label = new Label();
				label.AutoSize = true;
				label.Text = caption;
				label.Location = new Point(x, y + 3);
				page.Controls.Add(label);
			}
			// Controls always start 86 px right of x, labelled or not: Pounds at 290 puts its 40
			// px box at 376 to 416, and the captionless Ounces at 336 puts its box at 422, just
			// beside it.
			control.Location = new Point(x + 86, y);
			control.Width = width;
			page.Controls.Add(control);
		}

		/// <summary>
		/// A text box bound to the named property of the item; text that does not convert leaves
		/// the property as it was.
		/// </summary>
		private TextBox AddText(Control page, string caption, string property, int x, int y, int width)
		{
			TextBox box = new TextBox();
			box.Name = "txt" + property;
			// With the default update mode, OnValidation, a value reaches the item only when its
			// box is validated, which is why the handlers call ValidateChildren before reading
			// item.
			box.DataBindings.Add("Text", item, property, true);
			AddControl(page, caption, box, x, y, width);
			return box;
		}

		/// <summary>
		/// A text box bound to a decimal property, shown and read as currency or as a percent.
		/// </summary>
		private void AddMoney(Control page, string caption, string property, int x, int y, bool percent)
		{
			TextBox box = new TextBox();
			box.Name = "txt" + property;
			box.TextAlign = HorizontalAlignment.Right;
			Binding binding = new Binding("Text", item, property, true);
			if (percent)
			{
				// Format turns the decimal into the displayed text, and Parse turns typed text
				// back into a decimal.
				binding.Format += new ConvertEventHandler(Common.DecimalToPercentString);
				binding.Parse += new ConvertEventHandler(Common.PercentStringToDecimal);
			}
			else
			{
				binding.Format += new ConvertEventHandler(Common.DecimalToCurrencyString);
				binding.Parse += new ConvertEventHandler(Common.CurrencyStringToDecimal);
			}
			box.DataBindings.Add(binding);
			AddControl(page, caption, box, x, y, 90);
		}

		private void FillQuantities(InventoryItem counted)
		{
			lblQuantities.Text = String.Format("On hand {0}   Committed {1}   Available {2}",
				counted.Qoh, counted.Committed, counted.Available);
		}

		/// <summary>
		/// The item's pictures, found by number as the export finds them.
		/// </summary>
		private void FillPictures()
		{
			lbPictures.Items.Clear();
			// Without a number the search pattern would be just "*" and list every file in the
			// folder.
			if (item.ItemNumber.Trim().Length == 0) return;
			string[] pictures = Directory.GetFiles(Utility.GetPicturePath(item.ItemNumber), item.ItemNumber + "*");
			Array.Sort(pictures);
			foreach (string picture in pictures)
			{
				lbPictures.Items.Add(Path.GetFileName(picture));
			}
			// Selecting the first entry raises SelectedIndexChanged, which loads that picture into
			// the picture box.
			if (lbPictures.Items.Count > 0) lbPictures.SelectedIndex = 0;
		}

		private void FillSales()
		{
			lvSales.Items.Clear();
			// A new item is not stored yet, so it has no sales to load.
			if (item.IsNew) return;
			foreach (Sale sale in Sale.InventorySales(item))
			{
				ListViewItem row = lvSales.Items.Add(sale.DateSold.ToShortDateString());
				row.SubItems.Add(sale.AuctionNumber);
				row.SubItems.Add(sale.CustomerName());
				row.SubItems.Add(sale.Status.ToString().Replace('_', ' '));
				row.SubItems.Add(sale.Quantity.ToString());
				// Tag holds the Sale that btnOpenSale_Click opens.
				row.Tag = sale;
			}
		}

		/// <summary>
		/// Copies a picture into the item's picture folder, scaled down to PictureWidth, as
		/// {number}.jpg or, when that exists, {number}_2.jpg and so on. Returns the new file.
		/// </summary>
		public string AddPicture(string file)
		{
			// Pushes a typed but unvalidated item number into item before that number names the
			// file.
			ValidateChildren();
			string number = item.ItemNumber.Trim();
			string dir = Utility.GetPicturePath(number);
			string target = dir + "\\" + number + ".jpg";
			// If 1001.jpg and 1001_2.jpg exist, the loop stops at 1001_3.jpg; numbering starts at
			// 2.
			for (int i = 2; File.Exists(target); ++i)
			{
				target = dir + "\\" + number + "_" + i + ".jpg";
			}
			// The source is read into memory first so the file is not held open, and
			// Image.FromStream needs its stream alive while the image is used, hence the nesting;
			// CreateNew fails rather than overwrite an existing file.
			using (MemoryStream input = new MemoryStream(File.ReadAllBytes(file)))
			using (Image image = Image.FromStream(input))
			using (Image resized = Utility.ResizeImage(image, PictureWidth))
			using (FileStream output = new FileStream(target, FileMode.CreateNew))
			{
				resized.Save(output, ImageFormat.Jpeg);
			}
			FillPictures();
			return target;
		}

		private void btnAddPicture_Click(object sender, EventArgs e)
		{
			ValidateChildren();
			if (item.ItemNumber.Trim().Length == 0)
			{
				MessageBox.Show(this, "Please enter an item number first.", "Add Picture");
				return;
			}
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Pictures (*.jpg;*.gif;*.png;*.bmp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp|All files (*.*)|*.*";
			dialog.Multiselect = true;
			if (dialog.ShowDialog(this) != DialogResult.OK) return;
			foreach (string file in dialog.FileNames)
			{
				// Each file is tried on its own, so one failure is reported and the rest are still
				// added.
				try
				{
					AddPicture(file);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, file + "\n" + ex.Message, "Unable to Add Picture");
				}
			}
		}

		private void lbPictures_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (pbPicture.Image != null) pbPicture.Image.Dispose();
			pbPicture.Image = null;
			if (lbPictures.SelectedItem == null) return;
			string file = Utility.GetPicturePath(item.ItemNumber) + "\\" + lbPictures.SelectedItem;
			using (MemoryStream input = new MemoryStream(File.ReadAllBytes(file)))
			using (Image image = Image.FromStream(input))
			{
				// The Bitmap copy outlives the stream closed at the end of the using block, and
				// the picture file stays unlocked.
				pbPicture.Image = new Bitmap(image);
			}
		}

		/// <summary>
		/// Copies the fields that are not bound into the item and stores it.
		/// </summary>
		private void SaveItem()
		{
			ValidateChildren();
			// SelectedValue is unboxed here, so a supplier and terms must be selected.
			item.SupplierId = (Guid)cbSupplier.SelectedValue;
			item.Terms = (AcquisitionTerms)cbTerms.SelectedValue;
			item.AcquisitionDate = dpAcquired.Value;
			item.Save();
			// Retaking the snapshot makes the Closed handler put back the saved values rather than
			// the ones from opening.
			original = item.Clone();
			Text = "Inventory Item " + item.ItemNumber;
			FillQuantities(item);
			if (Callback != null)
			{
				Callback();
			}
		}

		/// <summary>
		/// Saving or deleting a sale recounts the item's quantities in the database, so they are
		/// read back with the list.
		/// </summary>
		private void SalesChanged()
		{
			// The reloaded copy feeds only the label, so unsaved edits in item are kept.
			FillQuantities(InventoryItem.Load(item.Id));
			FillSales();
			if (Callback != null)
			{
				Callback();
			}
		}

		private void btnNewSale_Click(object sender, EventArgs e)
		{
			// The sale refers to the item, so the item is stored first.
			SaveItem();
			Sale sale = new Sale();
			sale.InventoryItemId = item.Id;
			sale.Status = SaleStatus.Open;
			frmSale f = new frmSale(sale);
			f.Callback = new RefreshDelegate(SalesChanged);
			f.Show();
		}

		private void btnOpenSale_Click(object sender, EventArgs e)
		{
			// Each selected row opens its own window; a double click on the list also lands here.
			foreach (ListViewItem row in lvSales.SelectedItems)
			{
				frmSale f = new frmSale((Sale)row.Tag);
				f.Callback = new RefreshDelegate(SalesChanged);
				f.Show();
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveItem();
			// Close raises Closed, which copies back the snapshot SaveItem has just retaken.
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmInventoryItem_Closed(object sender, EventArgs e)
		{
			if (pbPicture.Image != null) pbPicture.Image.Dispose();
			// Runs on every way of closing, Save included, so the shared item ends as it was last
			// saved or opened.
			original.Copy(item);
		}
	}
}
