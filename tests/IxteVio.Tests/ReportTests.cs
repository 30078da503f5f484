/*
 * Checks how Report groups transactions and how it reckons cost, net and profit for each sale and
 * in total. The Lot helper builds one item and one sale with given terms and transaction amounts.
 * The expected figures are traced from those inputs.
 */
using System;
using System.Collections;
using System.Linq;
using IxteVio.BLL;
using IxteVio.Data;
using Xunit;
using static IxteVio.Tests.Builders;

namespace IxteVio.Tests
{
	/// <summary>
	/// Being in the "db" collection gives this class the fixture that prepares the database once,
	/// and keeps it from running in parallel with the other database tests.
	/// </summary>
	[Collection("db")]
	public class ReportTests
	{
		[Fact]
		public void LoadTransactionsAddsATotalAfterEachTypeGroup()
		{
			ArrayList list = new ArrayList();
			// The input is already in type order: two rows of A, then one of B.
			foreach (var (type, amount) in new[] { ("A", 5m), ("A", 3m), ("B", 2m) })
			{
				list.Add(new AccountTransaction { Type = type, Amount = amount, Description = type });
			}
			Report report = new Report();
			// With totals on, the sum of each type follows its group: A gives 5 + 3 = 8, and B
			// gives 2.
			report.LoadTransactions(list, true);
			Assert.Equal(new[] { "A 5", "A 3", "[Total] 8", "B 2", "[Total] 2" },
				report.ReportSales[0].AccountTransactions.Select(t => t.Description + " " + t.Amount.ToString("0")));

			// An empty list leaves AccountTransactions null rather than an empty list.
			report.LoadTransactions(new ArrayList());
			Assert.Null(report.ReportSales[0].AccountTransactions);
		}

		/// <summary>
		/// One item and one sale with the given transactions; returns the sale.
		/// </summary>
		private static Sale Lot(AcquisitionTerms terms, int quantity, decimal cost, decimal percentage, SaleStatus status, params decimal[] amounts)
		{
			// Cost and percentage are passed straight through to the item; which of the two
			// matters depends on the terms.
			InventoryItem item = Item(Tag(), "Lot", quantity, terms, cost, percentage);
			Sale sale = Sale(item, status);
			foreach (decimal amount in amounts)
			{
				// Every amount becomes a transaction of type "Sale" tied to this lot's sale.
				Transaction(DateTime.Now, amount, "Lot", "Sale", sale: sale.Id);
			}
			return sale;
		}

		[Fact]
		public void LoadSalesReckonsCostByTermsAndNoneForUnsoldLots()
		{
			ArrayList sales = new ArrayList
			{
				Lot(AcquisitionTerms.Purchased_at_Cost, 4, 100, 0, SaleStatus.Sold, 50, -10),
				Lot(AcquisitionTerms.Purchased_at_Cost, 1, 30, 0, SaleStatus.Paid, 50),
				Lot(AcquisitionTerms.Percent_of_Gross, 1, 0, 15, SaleStatus.Sold, 200, -20),
				Lot(AcquisitionTerms.Percent_of_Net, 1, 0, 40, SaleStatus.Sold, 160, -10),
				Lot(AcquisitionTerms.Purchased_at_Cost, 1, 100, 0, SaleStatus.Cancelled, -1),
				Lot(AcquisitionTerms.Percent_of_Gross, 1, 0, 50, SaleStatus.Refunded, 20, -20),
				Lot(AcquisitionTerms.Percent_of_Net, 1, 0, 50, SaleStatus.No_Sale, -2),
			};
			Report report = new Report();
			report.LoadSales(sales);

			// The first lot costs a quarter of the 100 paid for four units. Percent of gross is
			// 15% of 200, which is 30. Percent of net is 40% of 160 - 10, which is 60. Cancelled,
			// refunded and no-sale lots carry no cost.
			Assert.Equal(new[] { 25m, 30m, 30m, 60m, 0m, 0m, 0m }, report.ReportSales.Select(r => r.Cost));
			// Net is the sum of the sale's transactions, for example 200 - 20 = 180. Lots that did
			// not sell still count their negative amounts.
			Assert.Equal(new[] { 40m, 50m, 180m, 150m, -1m, 0m, -2m }, report.ReportSales.Select(r => r.Net));
			Assert.Equal(new[] { 15m, 20m, 150m, 90m, -1m, 0m, -2m }, report.ReportSales.Select(r => r.Profit));
			// Expense adds the negative amounts: -20 for the refunded lot, plus -20 for the gross
			// lot, minus -10 for the net lot, gives -30.
			Assert.Equal(-30m, report.ReportSales[5].Expense + report.ReportSales[2].Expense - report.ReportSales[3].Expense);
			// 40 + 50 + 180 + 150 - 1 + 0 - 2 = 417.
			Assert.Equal(417m, report.TotalNet);
			// 15 + 20 + 150 + 90 - 1 + 0 - 2 = 272.
			Assert.Equal(272m, report.TotalProfit);
		}
	}
}
