using System;
using IxteVio.Data;

namespace IxteVio.BLL
{
	/// <summary>
	/// Cost rules for inventory items.
	/// </summary>
	public class Inventory
	{
		/// <summary>
		/// For an item taken on Percent_of_Net terms: Percentage (a whole-number percent) of the
		/// net of all the item's sales, e.g. 40 of a net 150 gives 60.
		/// </summary>
		public static decimal CalcPercentageOfNetCost(InventoryItem item)
		{
			decimal net = 0;
			foreach(Sale sale in Sale.InventorySales(item))
			{
				foreach(AccountTransaction t in AccountTransaction.SaleTransactions(sale))
				{
					net += t.Amount;
				}
			}
			return item.Percentage / 100 * net;
		}
	}
}
