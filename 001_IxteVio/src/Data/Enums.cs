using System;

namespace IxteVio.Data
{
	/// <summary>
	/// Which list a Folder shows.
	/// </summary>
	public enum FolderContentType
	{
		Inventory_Items,
		Contacts,
		Sales,
		Transactions
	}

	/// <summary>
	/// Quantity filter of InventoryItem.Search; Any adds none.
	/// </summary>
	public enum QuantityCriteria
	{
		Any,
		QOH_and_Available,
		QOH_and_not_Available
	}

	/// <summary>
	/// Date range presets; Custom_Dates (index 0) keeps the dates as entered.
	/// </summary>
	public enum ReportPeriod
	{
		Custom_Dates,
		Month_to_Date,
		Last_Month,
		Year_to_Date,
		Last_Year,
		Last_4_Weeks
	}

	/// <summary>
	/// _Any_Status is a search value only and is never stored on a sale.
	/// </summary>
	public enum SaleStatus
	{
		_Any_Status = -1,
		No_Sale,
		Open,
		Paid,
		Sold,
		Cancelled,
		Refunded
	}

	/// <summary>
	/// How the cost of an item is reckoned: its purchase Cost, or a Percentage of the gross or
	/// net of its sales.
	/// </summary>
	public enum AcquisitionTerms
	{
		Purchased_at_Cost,
		Percent_of_Gross,
		Percent_of_Net
	}
}
