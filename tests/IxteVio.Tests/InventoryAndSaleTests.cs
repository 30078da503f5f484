/*
 * Tests inventory items, sales, account transactions and remembered payees on the shared database.
 * Rows are made through Builders and marked with a fresh Tag in their names, item numbers or
 * auction numbers, so each search can be limited to the test's own rows. Quantities on hand,
 * committed and available are read back through Load after every change.
 */
using System;
using System.Collections;
using System.Linq;
using IxteVio.Data;
using Xunit;
using static IxteVio.Tests.Builders;

namespace IxteVio.Tests
{
	[Collection("db")]
	public class InventoryAndSaleTests
	{
		private static string[] Search(string number, string name, QuantityCriteria quantity, out int count)
		{
			return InventoryItem.Search(number, name, quantity, out count).Cast<InventoryItem>().Select(i => i.Name).ToArray();
		}

		[Fact]
		public void ItemsSearchByQuantityCriteriaAndNextNumberFollowsTheLargest()
		{
			string tag = Tag();
			Item("9000041", tag + "a-draft", 2);
			InventoryItem active = Item("9000042", tag + "b-active", 1);
			Sale(active, SaleStatus.Open);
			InventoryItem gone = Item("X7", tag + "c-gone", 1);
			Sale(gone, SaleStatus.Sold);

			// NextNumber is one past the largest all-digit item number: 9000042 gives 9000043,
			// while X7 and the letter-led tags of other tests do not count.
			Assert.Equal(9000043, InventoryItem.NextNumber());
			Assert.Equal(new[] { tag + "a-draft", tag + "b-active", tag + "c-gone" }, Search("", tag, QuantityCriteria.Any, out int count));
			Assert.Equal(3, count);
			// Draft has 2 on hand and no sale, so it is available; active's open sale commits its
			// only unit, so it is on hand but not available; gone's sold unit leaves none on hand,
			// so it matches neither.
			Assert.Equal(new[] { tag + "a-draft" }, Search("", tag, QuantityCriteria.QOH_and_Available, out count));
			Assert.Equal(new[] { tag + "b-active" }, Search("", tag, QuantityCriteria.QOH_and_not_Available, out count));
			Assert.Equal(1, count);
			// The star makes a prefix match: 900004* takes 9000041 and 9000042, while 00004* takes
			// neither, though both contain it.
			Assert.Equal(2, Search("900004*", tag, QuantityCriteria.Any, out count).Length);
			Assert.Empty(Search("00004*", tag, QuantityCriteria.Any, out count));
		}

		[Fact]
		public void SalesKeepQuantitiesCurrentAndAnItemWithSalesCannotBeDeleted()
		{
			InventoryItem item = Item(Tag(), "Lot of three", 3);
			// Counts gives on hand, committed and available, in that order.
			Assert.Equal(new[] { 3, 0, 3 }, Counts(item));
			item.Description = new string('d', 5000);
			item.Notes = new string('n', 5000);
			item.Save();
			InventoryItem stored = InventoryItem.Load(item.Id);
			Assert.Equal((item.Description, item.Notes), (stored.Description, stored.Notes));

			Sale open = Sale(item, SaleStatus.Open);
			// An open sale of 1 commits a unit (3, 1, 2); marking it sold takes it off hand (2, 0,
			// 2); a paid sale of 2 empties it and a cancelled sale changes nothing (0, 0, 0).
			Assert.Equal(new[] { 3, 1, 2 }, Counts(item));
			open.Status = SaleStatus.Sold;
			open.Save();
			Assert.Equal(new[] { 2, 0, 2 }, Counts(item));
			Sale(item, SaleStatus.Paid, 2);
			Sale(item, SaleStatus.Cancelled);
			Assert.Equal(new[] { 0, 0, 0 }, Counts(item));

			// While sales exist Delete throws and the item stays undeleted; once they are deleted
			// the quantities return to 3, 0, 3 and Delete succeeds.
			Assert.Throws<Exception>(() => item.Delete());
			Assert.False(InventoryItem.Load(item.Id).IsDeleted);

			foreach (Sale sale in Data.Sale.InventorySales(item)) sale.Delete();
			Assert.Equal(new[] { 3, 0, 3 }, Counts(item));
			item.Delete();
			Assert.Empty(InventoryItem.SearchByNumber(item.ItemNumber));
		}

		private static int[] Counts(InventoryItem item)
		{
			InventoryItem i = InventoryItem.Load(item.Id);
			return new[] { i.Qoh, i.Committed, i.Available };
		}

		[Fact]
		public void SalesSearchByPeriodStatusAndAuctionAndByItemNumber()
		{
			string tag = Tag();
			Contact buyer = new Contact { Name = "Ann Buyer", FileAs = "Buyer, Ann" };
			buyer.Save();
			InventoryItem lamp = Item("L" + tag, "Lamp", 3);
			InventoryItem vase = Item("V" + tag, "Vase", 1);
			Sale paid = Sale(lamp, SaleStatus.Paid, 1, tag + "-1", new DateTime(1999, 3, 10), buyer.Id);
			Sale open = Sale(lamp, SaleStatus.Open, 1, tag + "-2", new DateTime(1999, 3, 20));
			DateTime march = new DateTime(1999, 3, 1), april = new DateTime(1999, 4, 1), may = new DateTime(1999, 5, 1);
			Sale(vase, SaleStatus.Paid, 1, tag + "-3", april);

			// Sales from March 1 up to April 1: the lamp's two March sales in date order, but not
			// the vase sold on April 1, so the end date is excluded.
			ArrayList list = Data.Sale.Search(march, april, SaleStatus._Any_Status, "", out int count);
			Assert.Equal(new[] { paid.Id, open.Id }, list.Cast<Sale>().Select(s => s.Id));
			Assert.Equal(2, count);
			Assert.Equal(paid.Id, ((Sale)Assert.Single(Data.Sale.Search(march, april, SaleStatus.Paid, "", out count))).Id);
			Assert.Equal(open.Id, ((Sale)Assert.Single(Data.Sale.Search(march, may, SaleStatus._Any_Status, tag + "-2", out count))).Id);
			// Per item number from March 1 to May 1: lamp 2, vase 1, the empty number meaning
			// every item 3, an unknown number 0.
			Assert.Equal(new[] { 2, 1, 3, 0 }, new[] { "L" + tag, "V" + tag, "", "none" + tag }
				.Select(n => Data.Sale.SalesByDate(march, may, n).Count));
			Assert.Equal(2, Data.Sale.SalesByDate(march, april, "").Count);

			Sale loaded = Data.Sale.Load(paid.Id);
			Assert.Equal("L" + tag, loaded.ItemNumber);
			Assert.Equal("Lamp", loaded.ItemName);
			// CustomerName gives the buyer's FileAs, and an empty string for a sale with no
			// customer.
			Assert.Equal("Buyer, Ann", loaded.CustomerName());
			Assert.Equal("", open.CustomerName());
		}

		[Fact]
		public void TransactionsSearchFilterLimitMatchSalesAndFindTheirId()
		{
			string tag = Tag();
			Account bank = new Account { Name = "Bank " + tag };
			bank.Save();
			InventoryItem item = Item("T" + tag, "Clock", 1);
			Sale sale = Sale(item, SaleStatus.Sold, 1, "T" + tag);
			AccountTransaction paid = Transaction(new DateTime(1998, 1, 5), 10, "Paid", "Sale", "T" + tag, bank.Id, sale.Id);
			AccountTransaction fee = Transaction(new DateTime(1998, 1, 6), -2, "Fee", "Fees", "T" + tag, bank.Id);
			Transaction(new DateTime(1998, 1, 7), 5, "Other", "Sale", "O" + tag);
			DateTime from = new DateTime(1998, 1, 1), to = new DateTime(1998, 2, 1);
			Transaction(to, 1, "Next month", "Sale", "O" + tag);

			// January 5, 6 and 7 fall in range; the February 1 row sits on the end date and is
			// left out, as with sales.
			Assert.Equal(3, AccountTransaction.Search(from, to, Guid.Empty, "", 0, out int count).Count);
			Assert.Equal(3, AccountTransaction.SearchByCategory(from, to).Count);
			Assert.Equal(new[] { paid.Id, fee.Id }, AccountTransaction.Search(from, to, bank.Id, "", 0, out count)
				.Cast<AccountTransaction>().Select(t => t.Id));
			// With a limit of 1 a single row comes back, but count still gives both rows with that
			// auction number.
			Assert.Single(AccountTransaction.Search(from, to, Guid.Empty, "T" + tag, 1, out count));
			Assert.Equal(2, count);
			Assert.Equal("Bank " + tag, AccountTransaction.Load(paid.Id).AccountName);

			// The fee has no sale id and belongs to the sale through its auction number.
			Assert.Equal(new[] { paid.Id, fee.Id }, AccountTransaction.SaleTransactions(sale).Cast<AccountTransaction>().Select(t => t.Id));
			Assert.Empty(AccountTransaction.SaleTransactions(new Sale()));

			AccountTransaction copy = new AccountTransaction
			{
				TransactionDate = paid.TransactionDate, Amount = 10, Description = "Paid", Type = "Sale",
				AuctionNumber = "T" + tag, AccountId = bank.Id
			};
			// GetId finds the stored row with the same date, amount, description, type, auction
			// number and account, and takes its Id.
			copy.GetId();
			Assert.Equal(paid.Id, copy.Id);
		}

		[Fact]
		public void PayeesRememberTheLatestTypeAndAmount()
		{
			string payee = "Post Office " + Tag();
			Transaction(DateTime.Now.AddDays(-1), -3, payee, "Postage");
			// Payees are keyed by the lower-cased description; the later transaction replaces the
			// type and amount and keeps its own casing of the description.
			Memorized m = (Memorized)Settings.Payees[payee.ToLower()];
			Assert.Equal("Postage", m.Type);
			Assert.Equal(-3, m.Amount);

			Transaction(DateTime.Now, -4, payee.ToUpper(), "Shipping");
			m = (Memorized)Settings.Payees[payee.ToLower()];
			Assert.Equal(new object[] { payee.ToUpper(), "Shipping", -4m }, new object[] { m.Description, m.Type, m.Amount });
			m = (Memorized)AccountTransaction.PayeeList()[payee.ToLower()];
			Assert.Equal("Shipping", m.Type);
		}
	}
}
