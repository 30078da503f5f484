using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using IxteVio.Data;

namespace IxteVio.BLL
{
	/// <summary>
	/// Summary description for Report.
	/// </summary>
	public class Report
	{
		public Contact Seller;
		public ReportSale[] ReportSales;
		public decimal TotalNet, TotalProfit;

		private Data.Settings settings;

		public Report()
		{
			TotalNet = 0;
			TotalProfit = 0;

			settings = Data.Settings.Load();

			if (settings.SellerId != Guid.Empty)
			{
				// Seller stays null when no seller is configured.
				Seller = Contact.Load(settings.SellerId);
			}
		}

		public void LoadTransactions(ArrayList transactions)
		{
			LoadTransactions(transactions, false);
		}

		public void LoadTransactions(ArrayList transactions, bool subtotal)
		{
			// There is always exactly one ReportSale here. For an empty list it keeps a null
			// AccountTransactions array and zero totals.
			ReportSales = new ReportSale[1];
			ReportSale sale = new ReportSale();
			ReportSales[0] = sale;

			if (transactions.Count == 0)
			{
				return;
			}

			// create subtotals
			if (subtotal)
			{
				string type = String.Empty;
				decimal subtotalAmount = 0;
				// keep track of the index within the while loop because we
				// will vary it on the fly and foreach doesn't use an index
				int i = 0;
				Data.AccountTransaction t;

				// compare each transaction's type to the previous type and
				// insert a type-total AccountTransaction after we've compiled
				// the sum in each type group.
				while (true)
				{
					// note that when we reach the final iteration through the
					// loop we wish to insert one additional transaction for the
					// final total so because we are referencing Count directly
					// we need to abort the referencing this index for better or
					// worse.  this will trigger the combinator to add an empty
					// transaction at the end which is fine given that we will
					// ultimately be replacing that blank transaction anyway.
					if (i < transactions.Count)
					{
						t = (Data.AccountTransaction)transactions[i];
					}
					else
					{
						// This is a blank sentinel for i == Count, so the last group is closed by
						// the same branch as the others. It is never stored in the list.
						t = new Data.AccountTransaction();
					}

					if (i == 0)
					{
						// The first entry seeds the current type, so no total is inserted ahead of
						// it.
						type = t.Type;
					}
					// either this is the first transaction of a new type, or
					// this is the last transaction.
					if (t.Type != type || i == transactions.Count)
					{
						// Subtotals assume the list is already grouped by Type, because a type
						// that shows up again later starts a new group with its own total. The
						// caller's ArrayList is changed in place. For example, types A, A, B with
						// amounts 5, 3, 2 become A, A, [Total A 8], B, [Total B 2].
						Data.AccountTransaction sub = new Data.AccountTransaction();
						sub.Amount = subtotalAmount;
						sub.Description = "[Total]";
						sub.Type = type;

						// at the end, tack this on and then break out.
						if (i == transactions.Count)
						{
							// The end is reached only through the sentinel, so the last group's
							// total is appended after everything else and the loop stops there.
							transactions.Add(sub);
							break;
						}

						// insert this sub type total object before the current
						// type.
						transactions.Insert(i, sub);
						// don't forget to increment the index since we just
						// added an object before it.
						i++;

						// update our storing variables for the next go around
						// in the loop
						type = t.Type;
						// The entry at i starts the new group, and its amount is added just below.
						subtotalAmount = 0;
					}

					// store the amount in our running subtotal.
					subtotalAmount += t.Amount;
					i++;
				}
			}

			// place all completed ArrayList into the report sale
			sale.AccountTransactions = new AccountTransaction[transactions.Count];
			for (int i=0; i<transactions.Count; i++)
			{
				AccountTransaction transaction = (AccountTransaction)transactions[i];
				sale.AccountTransactions[i] = transaction;
			}
		}

		public void LoadSale(Data.Sale sale)
		{
			ArrayList a = new ArrayList();
			a.Add(sale);
			LoadSales(a);
		}

		/// <summary>
		/// Load all sales in this report
		/// 
		/// We must loop through each sale in the passed array and load its related
		/// objects.  Each sale contains numerous AccountTransaction objects that
		/// total both the gross and net amount for the sale.
		/// </summary>
		/// <param name="sales"></param>
		public void LoadSales(ArrayList sales)
		{
			ReportSales = new ReportSale[sales.Count];

			for (int i=0; i<sales.Count; i++)
			{
				ReportSales[i] = CreateReportSale((Data.Sale) sales[i]);
				// The running totals are never reset here, so a second LoadSales on the same
				// Report adds to the earlier totals while ReportSales is replaced.
				TotalNet += ReportSales[i].Net;
				TotalProfit += ReportSales[i].Profit;
			}
		}

		private ReportSale CreateReportSale(Data.Sale sale)
		{
			ReportSale reportSale = new ReportSale();
			reportSale.Sale = sale;

			// the sale record stores only the CustomerId, so load
			// the Customer record explicitly if there is one
			if (sale.CustomerId != Guid.Empty)
			{
				reportSale.Customer = Data.Contact.Load(sale.CustomerId);
			}

			// This is loaded for every sale because the cost terms below read it.
			reportSale.InventoryItem = Data.InventoryItem.Load(sale.InventoryItemId);

			reportSale.Gross = 0;
			reportSale.Expense = 0;
			// load all transactions for this sale
			ArrayList transactions = Data.AccountTransaction.SaleTransactions(sale);
			if (transactions.Count > 0)
			{
				reportSale.AccountTransactions = new AccountTransaction[transactions.Count];
				for (int i=0; i<transactions.Count; i++)
				{
					Data.AccountTransaction t = (Data.AccountTransaction) transactions[i];
					reportSale.AccountTransactions[i] = t;

					// Negative amounts count as expenses and everything else counts as gross. Net
					// adds them, so gross 120 and expense -20 give a net of 100.
					if (t.Amount < 0)
					{
						reportSale.Expense += t.Amount;
					}
					else
					{
						reportSale.Gross += t.Amount;
					}
				}
			}

			reportSale.Net = reportSale.Gross + reportSale.Expense;

			// Cancelled, refunded and unsold lots carry no cost, so their profit equals their net.
			if (reportSale.Sale.Status == SaleStatus.Cancelled ||
				reportSale.Sale.Status == SaleStatus.Refunded ||
				reportSale.Sale.Status == SaleStatus.No_Sale)
			{
				// do not count cost for lots that did not incur a sale
				reportSale.Cost = 0;
			}
			// calculate cost
			else if (reportSale.InventoryItem.Terms == IxteVio.Data.AcquisitionTerms.Percent_of_Gross)
			{
				// Percentage is a whole-number percent. For example, 15 / 100 * gross 200 gives a
				// cost of 30.
				reportSale.Cost = (reportSale.InventoryItem.Percentage/100) * reportSale.Gross;
			}
			else if (reportSale.InventoryItem.Terms == IxteVio.Data.AcquisitionTerms.Percent_of_Net)
			{
				reportSale.Cost = Inventory.CalcPercentageOfNetCost(reportSale.InventoryItem);
			}
			// multiple quantity items
			else if (reportSale.InventoryItem.Quantity > 1)
			{
				// The cost is spread per unit, on the basis that each sale is one unit. For
				// example, a cost of 100 across a quantity of 4 gives 25.
				reportSale.Cost = reportSale.InventoryItem.Cost / reportSale.InventoryItem.Quantity;
			}
			else
			{
				reportSale.Cost = reportSale.InventoryItem.Cost;
			}

			reportSale.Profit = reportSale.Net - reportSale.Cost;

			return reportSale;
		}

		/// <summary>
		/// Serialize this object to xml and save to file
		/// </summary>
		/// <param name="filename"></param>
		public void SaveXML(string filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Report));
			TextWriter writer = new StreamWriter(filename);
			serializer.Serialize(writer, this);
			// Closing flushes the buffered XML to disk. Without it the file can be left
			// incomplete.
			writer.Close();
		}

		/// <summary>
		/// Tranform xml report file with stylesheet to html report
		/// </summary>
		/// <param name="infile">xml</param>
		/// <param name="stylesheet">xsl</param>
		/// <param name="outfile">html</param>
		public void Transform(string infile, string stylesheet, string outfile)
		{
			// Load the style sheet.
			XslTransform xslt = new XslTransform();
			xslt.Load(stylesheet);

			// Load the data.
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// DTDs are ignored and there is no resolver, so reading the report fetches no external
			// entities or files.
			readerSettings.DtdProcessing = DtdProcessing.Ignore;
			readerSettings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(infile, readerSettings);
			XPathDocument xpathdoc;
			try
			{
				xpathdoc = new XPathDocument(reader);
			}
			finally
			{
				reader.Close();
			}

			// Transform the file.
			XmlTextWriter writer = new XmlTextWriter(outfile, System.Text.Encoding.UTF8);
			try
			{
				writer.Formatting = Formatting.Indented;
				xslt.Transform(xpathdoc, null, writer, null);
			}
			finally
			{
				writer.Close();
			}
		}
	}

	/// <summary>
	/// Locally ReportSale object.
	/// </summary>
	public class ReportSale
	{
		public Data.Contact Customer;
		public Data.Sale Sale;
		public Data.AccountTransaction[] AccountTransactions;
		public Data.InventoryItem InventoryItem;
		public decimal Gross, Expense, Net, Cost, Profit;

		public ReportSale()
		{
		}
	}
}
