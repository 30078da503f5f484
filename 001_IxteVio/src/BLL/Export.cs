/*
 * Gathers inventory items, their supplier contacts, picture paths and sale figures into a public
 * object graph, which is written out as XML by XmlSerializer or as CSV. A caller builds an Export,
 * which loads settings, terms and seller. It then fills ExportItems with LoadItem/LoadItems or
 * LoadSales; LoadSale can attach a sale to an already loaded item. Finally it calls SaveXML or
 * SaveCSV. CSV columns come from the first "export" element of the executable's config file. Each
 * Description cell is produced by serializing that one item to a temp XML file and transforming it
 * with Listing.xsl into HTML.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;

using IxteVio.Data;

namespace IxteVio.BLL
{
	public class Export
	{	
		private Settings settings;
		public string Terms;
		public Contact Seller;
		public ExportItem[] ExportItems;
		
		public Export()
		{
			// Settings and the seller are reloaded by every constructor call, including the one
			// TransformListing makes for each Description cell.
			settings = Settings.Load();
			Terms = settings.Terms;
			// Seller stays null when no seller is set, and SaveCSV then leaves the Zip cell empty.
			if (settings.SellerId != Guid.Empty)
			{
				Seller = Contact.Load(settings.SellerId);
			}
		}
		
		public void LoadItem(InventoryItem item)
		{
			ArrayList items = new ArrayList();
			items.Add(item);
			LoadItems(items);
		}
		
		public void LoadItems(ArrayList items)
		{
			// Any earlier ExportItems are replaced, and every list element must be an
			// InventoryItem or the cast throws.
			ExportItems = new ExportItem[items.Count];
			for (int i=0; i < items.Count; ++i)
			{
				ExportItems[i] = CreateExportItem((InventoryItem)items[i]);
			}
		}
		
		private ExportItem CreateExportItem(InventoryItem item)
		{
			ExportItem exportItem = new ExportItem();
			exportItem.InventoryItem = item;
			if(item.SupplierId != Guid.Empty)
			{
				exportItem.Supplier = Contact.Load(item.SupplierId);
			}
			if (item.ItemNumber.Length > 0)
			{
				string pictureDir = Utility.GetPicturePath(item.ItemNumber);
				// Only files in the picture folder whose names begin with the item number are
				// picked up; they are sorted so that SaveCSV's first picture is the first name in
				// sort order.
				string[] pictures = Directory.GetFiles(pictureDir, item.ItemNumber + "*");
				Array.Sort(pictures);
				if (pictures.Length > 0)
				{
					string number = item.ItemNumber.Trim();
					// The last character of the trimmed number picks the URL subfolder: item
					// "A1234" with file "A1234a.jpg" gives "{PictureURL}/4/A1234a.jpg".
					char lastdigit = number[number.Length-1];
					exportItem.Pictures = new string[pictures.Length];
					exportItem.PicFiles = new string[pictures.Length];
					for (int i=0; i < pictures.Length; ++i)
					{
						// PicFiles holds local file URIs, while Pictures holds the matching web
						// URLs at the same index.
						exportItem.PicFiles[i] = "file://" + pictures[i];
						exportItem.Pictures[i] = 
							String.Format("{0}/{1}/{2}", 
								settings.PictureURL, 
								lastdigit,
								Path.GetFileName(pictures[i]));
					}
				}
			}
			return exportItem;
		}
		
		public void LoadSale(Sale sale)
		{
			// ExportItems must already be loaded. The sale goes only to the first item with a
			// matching Id, replacing its sales, and with no match nothing changes.
			for (int i=0; i < ExportItems.Length; ++i)
			{
				if (ExportItems[i].InventoryItem.Id == sale.InventoryItemId)
				{
					ExportItems[i].ExportSales = new ExportSale[1];
					ExportItems[i].ExportSales[0] = 
						CreateExportSale(ExportItems[i].InventoryItem, sale);
					return;
				}
			}
		}
		
		public void LoadSales(ArrayList sales)
		{
			// Each sale gets its own export item, with the item reloaded from the database even
			// when two sales share one item.
			ExportItems = new ExportItem[sales.Count];
			for (int i=0; i < sales.Count; ++i)
			{
				InventoryItem item = InventoryItem.Load(((Sale)sales[i]).InventoryItemId);
				ExportItems[i] = CreateExportItem(item);
				ExportItems[i].ExportSales = new ExportSale[1];
				ExportItems[i].ExportSales[0] = 
					CreateExportSale(item, (Sale)sales[i]);
			}
		}

		private ExportSale CreateExportSale(InventoryItem item, Sale sale)
		{
			ExportSale exportSale = new ExportSale();
			exportSale.Sale = sale;
			if (sale.CustomerId != Guid.Empty)
			{
				exportSale.Customer = Contact.Load(sale.CustomerId);
			}
			exportSale.GrossProceeds = 0;
			exportSale.Expenses = 0;
			ArrayList accountTransactions = AccountTransaction.SaleTransactions(sale);
			// Positive amounts add to gross and the rest count as expenses: +100, -15 and -5 give
			// gross 100, expenses 20 and net 80.
			if (accountTransactions.Count > 0)
			{
				exportSale.AccountTransactions = new AccountTransaction[accountTransactions.Count];
				for (int i=0; i < accountTransactions.Count; ++i)
				{
					exportSale.AccountTransactions[i] = (AccountTransaction)accountTransactions[i];
					if (exportSale.AccountTransactions[i].Amount > 0)
					{
						exportSale.GrossProceeds += exportSale.AccountTransactions[i].Amount;
					}
					else
					{
						exportSale.Expenses -= exportSale.AccountTransactions[i].Amount;
					}
				}
			}
			exportSale.NetProceeds = exportSale.GrossProceeds - exportSale.Expenses;
			// These statuses carry no cost, so ProfitLoss equals NetProceeds.
			if (sale.Status == SaleStatus.Refunded 
				|| sale.Status == SaleStatus.No_Sale 
				|| sale.Status == SaleStatus.Cancelled)
			{
				exportSale.Cost = 0;
			}
			else
			{
				// Percent_of_Gross with gross 100 and percentage 40 gives cost 40. The default
				// case spreads total cost over quantity: cost 60, quantity 3 and 2 sold give 40,
				// while quantity 0 gives cost 0 instead of dividing by zero.
				switch (item.Terms)
				{
					case AcquisitionTerms.Percent_of_Gross :
						exportSale.Cost = exportSale.GrossProceeds * item.Percentage / 100;
						break;
					case AcquisitionTerms.Percent_of_Net :
						exportSale.Cost = Inventory.CalcPercentageOfNetCost(item);
						break;
					default :
						if ( item.Quantity > 0)
						{
							exportSale.Cost = item.Cost/(decimal)item.Quantity * (decimal)sale.Quantity;
						}
						else
						{
							exportSale.Cost = 0;
						}
						break;
				}
			}
			// With net 80 and cost 40 this gives 40.
			exportSale.ProfitLoss = exportSale.NetProceeds - exportSale.Cost;
			return exportSale;
		}
		
		public void SaveXML(string filename)
		{
			// The whole Export is serialized, including Terms, Seller and every item's sales; the
			// private settings field is not written.
			XmlSerializer serializer = 
				new XmlSerializer(typeof(Export));
			TextWriter writer = new StreamWriter(filename);
			serializer.Serialize(writer, this);
			writer.Close();
		}
		
		/// <summary>
		/// The output is written as UTF-8 with indentation; the writer is closed even if the
		/// transform throws.
		/// </summary>
		public void Transform(string infile, string stylesheet, string outfile)
		{
			XslTransform xslt = new XslTransform();
			xslt.Load(stylesheet);
			
			XPathDocument doc = new XPathDocument(infile);
			XmlTextWriter writer = new XmlTextWriter(
				outfile, System.Text.Encoding.UTF8);
			try
			{
				writer.Formatting = System.Xml.Formatting.Indented;
				xslt.Transform(doc, null, writer, null);
			}
			finally
			{
				writer.Close();
			}
		}
		
		public void SaveCSV(string filename)
		{
			// The header row lists the map headings in order, and each item row follows the same
			// order, so cells line up with headings.
			CSVMap[] exportmap = LoadExportMap();
			TextWriter csv = new StreamWriter(filename);
			int i=0;
			for (i=0; i < exportmap.Length; ++i)
			{
				if (i > 0)
				{
					csv.Write(",");
				}
				csv.Write(exportmap[i].heading);
			}
			csv.WriteLine();
			int j;
			foreach (ExportItem exportitem in ExportItems)
			{
				for (j=0; j < exportmap.Length; ++j)
				{
					if (j > 0)
					{
						csv.Write(",");
					}
					// A map entry with no column attribute writes its literal value, or nothing
					// when it has none.
					if (exportmap[j].name == null)
					{
						csv.Write(exportmap[j].constant);
					}
					else if (exportmap[j].name == "Picture")
					{
						string pictures = "";
						if (exportitem.Pictures != null && exportitem.Pictures.Length > 0)
						{
							pictures = exportitem.Pictures[0];
						}
						csv.Write(pictures);
					}
					else if (exportmap[j].name == "Description")
					{
						string description = TransformListing(exportitem);
						// The quotes keep commas and line breaks inside one cell; TransformListing
						// has already doubled the inner quotes.
						csv.Write("\"" + description + "\"");
					}
					else if (exportmap[j].name == "Zip")
					{
						if (Seller != null)
						{
							csv.Write(Seller.Zip);
						}
					}
					else
					{
						// The column name is looked up as a property of InventoryItem. Properties
						// that are not string, decimal or int write nothing. A missing property or
						// null value throws, gets logged, and leaves the cell empty while the row
						// goes on.
						try
						{
							PropertyInfo pi = 
								exportitem.InventoryItem.GetType().GetProperty(exportmap[j].name);
							MethodInfo mi = pi.GetGetMethod();
							if (pi.PropertyType == typeof(string))
							{
								string s = (string)mi.Invoke(exportitem.InventoryItem, null);
								// String cells are not quoted, so commas become spaces to keep the
								// column count.
								s = s.Replace(",", " ");
								csv.Write(s);
							}
							else if (pi.PropertyType == typeof(decimal))
							{
								decimal d = (decimal)mi.Invoke(exportitem.InventoryItem, null);
								// No group separators and a culture-free point, so no comma splits
								// the column.
								csv.Write(d.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
							}
							else if (pi.PropertyType == typeof(Int32))
							{
								int n = (int)mi.Invoke(exportitem.InventoryItem, null);
								csv.Write(n.ToString());
							}
						}
						catch (Exception ex)
						{
							Utility.LogMessage(GetType(), LogMessageSeverity.ErrorLogOnly, ex, "Export field exception");
						}
					}
				}
				csv.WriteLine();
			}
			csv.Close();
		}
		
		/// <summary>
		/// Read the header and column names from an xml element.
		/// </summary>
		/// <returns>
		/// An array of CSVMap. name = field name. constant = literal value.
		/// </returns>
		private CSVMap[] LoadExportMap()
		{
			// The map is read from the executable's path with ".config" appended.
			StreamReader reader = new StreamReader(Application.ExecutablePath + ".config");
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			reader.Close();
			XmlNodeList nodes = doc.GetElementsByTagName("export");
			ArrayList csvmap = new ArrayList();
			if (nodes.Count > 0)
			{
				// Only children of the first "export" element are used; nodes without attributes,
				// such as text or comments, and elements without a name attribute are skipped.
				foreach (XmlNode node in nodes[0].ChildNodes)
				{
					if (node.Attributes != null)
					{
						CSVMap map = new CSVMap();
						XmlNode attr = node.Attributes.GetNamedItem("name");
						if (attr != null)
						{
							map.heading = attr.InnerText;
							attr = node.Attributes.GetNamedItem("column");
							if (attr != null)
							{
								map.name = attr.InnerText;
							}
							attr = node.Attributes.GetNamedItem("value");
							if (attr != null)
							{
								map.constant = attr.InnerText;
							}
							csvmap.Add(map);
						}
					}
				}
			}
			return (CSVMap[])csvmap.ToArray(typeof(CSVMap));
		}
		
		/// <summary>
		/// Generate HTML listing for a single item, by transforming XML to HTML using XSL
		/// </summary>
		/// <returns>
		/// Transformed HTML listing.
		/// </returns>
		private string TransformListing(ExportItem item)
		{
			string description = "";
			// The same temp file names are reused and overwritten for every item.
			string inxmlfile = Utility.GetTempPath() + @"\turbo.xml";
			string outhtmlfile = Utility.GetTempPath() + @"\turbo.htm";
			string stylesheet = Utility.GetTemplatePath() + @"\Listing.xsl";
			// A separate Export is used so that the serialized XML holds only this one item.
			Export exportitem = new Export();
			exportitem.ExportItems = new ExportItem[] {item};
			exportitem.SaveXML(inxmlfile);
			try
			{
				Transform(inxmlfile, stylesheet, outhtmlfile);
			}
			catch (Exception ex)
			{
				Utility.LogMessage(GetType(), LogMessageSeverity.ErrorWithNotify, ex,
					"There was a problem generating the listing.");
				// The output file may hold an earlier item's listing, so the description stays empty.
				return description;
			}
			using (StreamReader reader = new StreamReader(outhtmlfile))
			{
				description = reader.ReadToEnd();
			}
			// Escape the double quote in HTML for CSV
			description = description.Replace("\"", "\"\"");
			// Carriage returns are dropped but line feeds stay, inside the quoted cell.
			description = description.Replace("\r", "");
			return description;
		}
	}

	/// <summary>
	/// One CSV column: heading is the header text, name is the InventoryItem property or special
	/// column, and constant is written when name is null.
	/// </summary>
	public class CSVMap 
	{
		public string heading;
		public string name;
		public string constant;
	}

	/// <summary>
	/// Serialized per item, with supplier, pictures and any sales computed by Export.
	/// </summary>
	public class ExportItem
	{
		public Contact Supplier;
		public InventoryItem InventoryItem;
		public string[] Pictures;
		public string[] PicFiles;
		public ExportSale[] ExportSales;
	}

	/// <summary>
	/// Money figures for one sale, derived in CreateExportSale from its account transactions and
	/// the item's acquisition terms.
	/// </summary>
	public class ExportSale
	{
		public Contact Customer;
		public Sale Sale;
		public AccountTransaction[] AccountTransactions;
		public decimal GrossProceeds;
		public decimal Expenses;
		public decimal NetProceeds;
		public decimal Cost;
		public decimal ProfitLoss;
	}
}
