using System;

namespace IxteVio.Data
{
	/// <summary>
	/// The last type and amount used with a payee, offered again when the payee is entered.
	/// </summary>
	public class Memorized
	{
		private string description;
		private string type;
		private decimal amount;

		public string Description
		{
			get { return description; }
		}

		public string Type
		{
			get { return type; }
		}

		public decimal Amount
		{
			get { return amount; }
		}

		public Memorized(string description, string type, decimal amount)
		{
			this.description = description;
			this.type = type;
			this.amount = amount;
		}
	}
}
