/*
 * Creates each test row with defaults for the fields a test does not care about and saves it
 * before returning it, so callers can search for it or link to it at once, while Tag gives short
 * random text that marks a test's own rows in names and numbers.
 */
using System;
using IxteVio.Data;

namespace IxteVio.Tests
{
	internal static class Builders
	{
		public static InventoryItem Item(string number, string name, int quantity,
			AcquisitionTerms terms = AcquisitionTerms.Purchased_at_Cost, decimal cost = 0, decimal percentage = 0)
		{
			InventoryItem item = new InventoryItem
			{
				ItemNumber = number, Name = name, Quantity = quantity, Terms = terms, Cost = cost, Percentage = percentage
			};
			item.Save();
			return item;
		}

		/// <summary>
		/// With no date the sale is dated now, and with no customer CustomerId stays Guid.Empty.
		/// </summary>
		public static Sale Sale(InventoryItem item, SaleStatus status, int quantity = 1, string auction = "",
			DateTime? sold = null, Guid customer = default)
		{
			Sale sale = new Sale
			{
				InventoryItemId = item.Id, Status = status, Quantity = quantity, AuctionNumber = auction,
				DateSold = sold ?? DateTime.Now, CustomerId = customer
			};
			sale.Save();
			return sale;
		}

		public static AccountTransaction Transaction(DateTime date, decimal amount, string description = "",
			string type = "", string auction = "", Guid account = default, Guid sale = default)
		{
			AccountTransaction t = new AccountTransaction
			{
				TransactionDate = date, Amount = amount, Description = description, Type = type,
				AuctionNumber = auction, AccountId = account, SaleId = sale
			};
			t.Save();
			return t;
		}

		public static string Tag()
		{
			// Never all digits, so it does not move InventoryItem.NextNumber.
			return "t" + Guid.NewGuid().ToString("N").Substring(0, 7);
		}
	}
}
