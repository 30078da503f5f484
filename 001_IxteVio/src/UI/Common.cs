using System;
using System.Windows.Forms;

namespace IxteVio.UI
{
	/// <summary>
	/// Summary description for Common.
	/// </summary>
	public class Common
	{
		public Common()
		{
		}

		/// <summary>
		/// Binding Format and Parse handlers; each one acts only when converting to its own target
		/// type.
		/// </summary>
		public static void DecimalToCurrencyString(object sender, ConvertEventArgs cevent)
		{
			if(cevent.DesiredType != typeof(string)) return;
			// Sets the value parameter to the Value of the original object.
			cevent.Value = ((decimal)cevent.Value).ToString("c");
		}

		public static void CurrencyStringToDecimal(object sender, ConvertEventArgs cevent)
		{
			if(cevent.DesiredType != typeof(decimal)) return;
			try
			{
				// Parsed with the current culture's currency rules, so "$1,234.50" gives 1234.50
				// in a US culture. Text that does not parse throws, so a binding leaves the
				// amount as it was.
				cevent.Value = decimal.Parse(cevent.Value.ToString(), System.Globalization.NumberStyles.Currency, null);
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Values are stored as whole percents, and the "p" format multiplies by 100, so 15 is
		/// divided to 0.15 and shown as 15.00 %.
		/// </summary>
		public static void DecimalToPercentString(object sender, ConvertEventArgs cevent)
		{
			if(cevent.DesiredType != typeof(string)) return;
			// Sets the value parameter to the Value of the original object.
			cevent.Value = ((decimal)cevent.Value/100).ToString("p");
		}

		public static void PercentStringToDecimal(object sender, ConvertEventArgs cevent)
		{
			if(cevent.DesiredType != typeof(decimal)) return;
			char[] trimChars = {'%', ' '};
			// Strips trailing '%' and spaces without dividing by 100, so "15 %" gives 15 and
			// matches the format side. Text that does not parse throws.
			cevent.Value = decimal.Parse(cevent.Value.ToString().TrimEnd(trimChars), System.Globalization.NumberStyles.Any, null);
		}
	}
}
