using System;
using System.Windows.Forms;
using IxteVio.BLL;

namespace IxteVio.UI
{
	/// <summary>
	/// The reports of the Reports menu; Transaction2 is the transaction report by category with
	/// subtotals.
	/// </summary>
	public enum ReportType
	{
		PackingSheet,
		ProfitLoss,
		Transaction,
		Transaction2,
		SaleDetail,
		Listing
	}

	/// <summary>
	/// Base of the report criteria controls. CreateReport writes the report's data as XML,
	/// transforms it with templateFileName into reportFileName and then calls callback.
	/// </summary>
	public class ucReport : System.Windows.Forms.UserControl
	{
		protected ReportType reportType;
		protected string templateFileName;
		protected string reportFileName;
		protected MethodInvoker callback;

		public ucReport()
		{
		}

		/// <summary>
		/// The template is {type}.xsl in the template folder and the report {type}.htm in the
		/// temp folder.
		/// </summary>
		public void Setup(ReportType type, MethodInvoker reportCallback)
		{
			reportType = type;
			templateFileName = Utility.GetTemplatePath() + @"\" + type + ".xsl";
			reportFileName = Utility.GetTempPath() + @"\" + type + ".htm";
			callback = reportCallback;
		}

		public string ReportFileName
		{
			get { return reportFileName; }
		}

		public virtual void CreateReport()
		{
		}
	}
}
