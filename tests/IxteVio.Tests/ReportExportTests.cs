/*
 * Checks the report templates and the item listing export end to end. Data goes in through the
 * shared builders, passes through the report's XML and an XSL transform or through a separately
 * built export program, and the HTML or CSV text that comes out is checked. Every test first
 * prepares the shared product folder and database. Each one tags its records with fresh numbers so
 * that searches see only its own rows.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using IxteVio.BLL;
using IxteVio.Data;
using Microsoft.CSharp;
using MySqlConnector;
using Xunit;
using static IxteVio.Tests.Builders;

namespace IxteVio.Tests
{
	/// <summary>
	/// The reports and the listing export through the shipped templates (copied beside the tests
	/// by the build) and the shipped configuration.
	/// </summary>
	[Collection("db")]
	public class ReportExportTests
	{
		/// <summary>
		/// Folder of the test binaries, where the build copies the Templates folder and where the
		/// generated export program is written.
		/// </summary>
		private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Writes the report's XML to a fixed file under Temp, transforms it with the named
		/// template into a fixed HTML file, and returns that text. Each call overwrites both files,
		/// so a caller must read the result before the next call.
		/// </summary>
		private static string Html(Report report, string template)
		{
			string xml = Path.Combine(TestData.ProductPath, "Temp", "report.xml");
			string html = Path.Combine(TestData.ProductPath, "Temp", template + ".htm");
			// The XML must be saved before Transform runs, because Transform reads the file from
			// disk rather than the report object.
			report.SaveXML(xml);
			report.Transform(xml, Path.Combine(Bin, "Templates", template + ".xsl"), html);
			return File.ReadAllText(html);
		}

		[Fact]
		public void ReportTemplatesShowSalesTotalsAndSubtotals()
		{
			// The product folder and the empty database must exist before the first record is
			// saved.
			TestData.EnsurePrepared();
			// A fresh tag serves as the auction number, so the sale search below matches this
			// test's sale and nothing else.
			string auction = Tag();
			Contact customer = new Contact { Name = "Carla Customer", FileAs = "Customer, Carla", City = "Portland" };
			customer.Save();
			// Quantity 1 at a cost of 4, so the profit report should show the whole 4.00 as cost.
			InventoryItem item = Item(Tag(), "Blue vase", 1, cost: 4);
			Sale sale = Sale(item, SaleStatus.Paid, auction: auction, customer: customer.Id);
			Transaction(DateTime.Now, 20, "Winning bid", "Sales", auction, sale: sale.Id);
			// Stamped one minute later than the bid, so the two transactions keep a fixed order.
			Transaction(DateTime.Now.AddMinutes(1), -1.5m, "Listing fee", "Fees", auction, sale: sale.Id);

			Report report = new Report();
			report.LoadSales(Data.Sale.Search(auction));
			string html = Html(report, "ProfitLoss");
			// Bid 20.00 plus fee -1.50 gives 18.50 net; minus the 4.00 cost gives 14.50 profit.
			// The angle brackets make each number match a whole cell rather than part of a longer
			// number.
			foreach (string s in new[] { item.ItemNumber, "Customer, Carla", ">20.00<", ">-1.50<", ">18.50<", ">4.00<", ">14.50<" })
			{
				Assert.Contains(s, html);
			}
			// The same loaded report feeds several templates. The packing sheet shows the
			// customer's Name, while the profit report shows FileAs.
			html = Html(report, "PackingSheet");
			Assert.Contains("Carla Customer<br />", html);
			Assert.Contains(auction, html);
			html = Html(report, "SaleDetail");
			Assert.Contains("Winning bid", html);
			Assert.Contains(">14.50<", html);

			// Passing true adds a total row after each type group, and the Transaction2 template
			// renders these as "Total <type>" header rows.
			report.LoadTransactions(AccountTransaction.SaleTransactions(sale), true);
			html = Html(report, "Transaction2");
			Assert.Matches("Total Sales</th>\\s*<th align=\"right\">20.00<", html);
			Assert.Matches("Total Fees</th>\\s*<th align=\"right\">-1.50<", html);

			report = new Report();
			// A tag that was never used finds no sales, so the template must show its empty-case
			// message.
			report.LoadSales(Data.Sale.Search(Tag()));
			Assert.Contains("No sale has this auction number.", Html(report, "PackingSheet"));
			// An empty list leaves the sale's transactions null, and the Transaction template
			// shows its empty-period message.
			report.LoadTransactions(new ArrayList());
			Assert.Contains("No transactions in this period.", Html(report, "Transaction"));
		}

		/// <summary>
		/// SaveCSV reads the export map from the configuration beside the running program, and
		/// the listing template from the folder beside it; the test host is not that program, so
		/// the export runs in a small program built beside the tests with the shipped
		/// configuration pointed at the test database.
		/// </summary>
		[Fact]
		public void SaveCsvFollowsTheShippedExportMap()
		{
			TestData.EnsurePrepared();
			// The seller's zip should reach every exported row through Settings.SellerId.
			Contact seller = new Contact { Name = "Sam Seller", Zip = "62701" };
			seller.Save();
			Settings settings = Settings.Load();
			settings.SellerId = seller.Id;
			settings.PictureURL = "http://pics.example.com";
			settings.Save();
			// The comma in the title and the quotes in the description exercise escaping in the
			// CSV output.
			InventoryItem vase = new InventoryItem
			{
				ItemNumber = Tag(), Name = "Vase", Title = "Blue vase, hand made", Quantity = 1,
				Description = "A \"blue\" vase", Bin = 1250
			};
			vase.Save();
			InventoryItem cup = Item(Tag(), "Cup", 2);
			// An empty file named after the item number is enough for the export to find a
			// picture. The cup gets none, so its Picture column should stay empty.
			File.WriteAllText(Path.Combine(Utility.GetPicturePath(vase.ItemNumber), vase.ItemNumber + ".jpg"), "");

			// Starts from the shipped configuration of the business-logic assembly. Only the
			// connection string, the schema name and DataPath are changed, so the export map is
			// the shipped one.
			string config = typeof(Export).Assembly.Location + ".config";
			XmlDocument doc = new XmlDocument();
			doc.Load(config);
			// The test host's own NHibernate configuration already points at the test database, so
			// its connection string is reused here.
			string cs = new NHibernate.Cfg.Configuration().Properties["connection.connection_string"];
			foreach (XmlElement p in doc.GetElementsByTagName("property"))
			{
				if (p.GetAttribute("name") == "connection.connection_string") p.InnerText = cs;
				if (p.GetAttribute("name") == "default_schema") p.InnerText = new MySqlConnectionStringBuilder(cs).Database;
			}
			// Points the generated program at the same product folder where the picture file was
			// written.
			doc.SelectSingleNode("//setting[@name='DataPath']/value").InnerText = TestData.ProductPath;
			string exe = Path.Combine(Bin, "CsvExport.exe");
			// Saved as the generated program's own .config file, which is where that program reads
			// its configuration from.
			doc.Save(exe + ".config");
			CompilerParameters options = new CompilerParameters(new[] { "System.dll", typeof(Export).Assembly.Location }, exe);
			options.GenerateExecutable = true;
			// Argument 0 of the generated program is the CSV path; each later argument is an item
			// number to search for. Items are loaded in argument order, so the vase becomes row 1
			// and the cup row 2.
			CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
				"class P { static void Main(string[] a) { var e = new IxteVio.BLL.Export(); var l = new System.Collections.ArrayList();" +
				" for (int i = 1; i < a.Length; i++) l.AddRange(IxteVio.Data.InventoryItem.SearchByNumber(a[i]));" +
				" e.LoadItems(l); e.SaveCSV(a[0]); } }");
			Assert.False(built.Errors.HasErrors, string.Join("\n", built.Output.Cast<string>()));

			string csv = Path.Combine(TestData.ProductPath, "items.csv");
			// The program is run under mono, with standard error captured so that a failure shows
			// its message in the assertion.
			ProcessStartInfo start = new ProcessStartInfo("mono", $"\"{exe}\" \"{csv}\" {vase.ItemNumber} {cup.ItemNumber}")
			{
				UseShellExecute = false, RedirectStandardError = true
			};
			using (Process process = Process.Start(start))
			{
				// Standard error is read to the end before WaitForExit, so the child cannot block
				// on a full pipe.
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, error);
			}

			List<string[]> rows = ReadCsv(File.ReadAllText(csv));
			XmlElement[] fields = doc.GetElementsByTagName("field").Cast<XmlElement>().ToArray();
			// The header row must list the field names in the order of the configuration's field
			// elements.
			Assert.Equal(fields.Select(f => f.GetAttribute("name")), rows[0]);
			// One header row plus one row per exported item.
			Assert.Equal(3, rows.Count);
			// Finds a column by the field's column attribute rather than its position, so the
			// checks below hold for any field order.
			string Field(int row, string column) => rows[row][Array.FindIndex(fields, f => f.GetAttribute("column") == column)];

			// The comma in the title comes out as a space, which leaves two spaces in the value.
			Assert.Equal("Blue vase  hand made", Field(1, "Title"));
			// Bin 1250 is written with two decimals.
			Assert.Equal("1250.00", Field(1, "Bin"));
			Assert.Contains("<h1>Blue vase, hand made</h1>", Field(1, "Description"));
			Assert.Contains("A \"blue\" vase", Field(1, "Description"));
			// The picture URL is the configured base URL, then the last character of the item
			// number as a subfolder, then the file name.
			Assert.Equal("http://pics.example.com/" + vase.ItemNumber.Last() + "/" + vase.ItemNumber + ".jpg", Field(1, "Picture"));
			Assert.Equal("", Field(2, "Picture"));
			Assert.Equal("62701", Field(2, "Zip"));
			// The first field with a value attribute is a constant, and its value must be copied
			// unchanged into every row.
			XmlElement constant = fields.First(f => f.HasAttribute("value"));
			Assert.Equal(constant.GetAttribute("value"), rows[2][Array.IndexOf(fields, constant)]);
		}

		/// <summary>
		/// Splits CSV text into rows of fields; quoted fields may hold commas, line breaks and
		/// doubled quotes.
		/// </summary>
		private static List<string[]> ReadCsv(string text)
		{
			// The row and field buffers are reused after each flush; rows get copies of them
			// through ToArray.
			List<string[]> rows = new List<string[]>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				// Inside quotes, a doubled quote yields one quote and skips the second. Any other
				// quote toggles the quoted state. Outside quotes, a comma ends a field and a
				// newline ends both the field and the row, with a trailing CR trimmed. For
				// example, "a ""b"", c",d followed by a newline gives the fields a "b", c and d.
				// Line breaks inside quotes are kept in the field.
				if (quoted && c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (c == '"') quoted = !quoted;
				else if (!quoted && c == ',') { row.Add(field.ToString()); field.Clear(); }
				else if (!quoted && c == '\n') { row.Add(field.ToString().TrimEnd('\r')); field.Clear(); rows.Add(row.ToArray()); row.Clear(); }
				else field.Append(c);
			}
			// A row is added only when a newline outside quotes closes it.
			return rows;
		}
	}
}
