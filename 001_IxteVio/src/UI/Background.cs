using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Reflection;

using IxteVio.BLL;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Description of Background.
	/// </summary>
	class Background
	{
        private Guid licenseId = Guid.Empty;

		/// <summary>
		/// GetLicenseId runs first because CheckForUpdate needs the id. When the id has to come
		/// from the web service it arrives asynchronously, so an update check in the same start may
		/// find it still empty and be skipped.
		/// </summary>
		public void Start()
		{
			GetLicenseId();
            CheckFirstStart();
		}
		
		/// <summary>
		/// This method checks to see if first start has been called more than one day from last time.
		/// If so, we perform some first start tasks.
		/// </summary>
		private void CheckFirstStart()
		{
			string value = Settings.GetSetting ("startDate");
			DateTime startDate = DateTime.MinValue;
			try
			{
				// A missing or unreadable setting leaves MinValue, so the first-start tasks run.
				startDate = DateTime.Parse (value);
			}
			catch (Exception)
			{
			}
			DateTime d = System.DateTime.Now;
			double delta = d.Subtract (startDate).TotalDays;
			// This counts elapsed hours, not calendar days. A stamp at 9:00 yesterday and a start
			// at 8:59 today give just under 1, so nothing runs.
			if (delta >= 1)
			{
				// The stamp is saved before the tasks run, so they run at most once per day even
				// if they fail.
				Settings.SaveSetting ("startDate", System.DateTime.Now.ToString ());
				ProcessFirstStart ();
			}
		}
		private void ProcessFirstStart()
		{
			Settings settings = Settings.Load ();
	        if (settings.DownloadWarning)
	        {
		        // Check if last download was more than seven days ago
		        DateTime last = Settings.Load().LastDownload;
		        // MinValue means nothing has been downloaded yet, so no reminder is shown.
		        if (last > DateTime.MinValue)
		        {
			        double delta = DateTime.Now.Subtract(last).TotalDays;
			        if (delta >= 7)
			        {
				        System.Windows.Forms.MessageBox.Show("It has been more than seven days since you downloaded Ebay transactions", "Download Reminder");
			        }
		        }
	        }
	        if (settings.CheckForUpdates)
				CheckForUpdate();
		}
		
		/// <summary>
		/// The database is installed on every user machine (locally) with a machine generated license Id
		/// so we can't query by license Id.  We need to check the database at the web site and get
		/// the corresponding guid.
		/// </summary>
		private void GetLicenseId()
		{
			// Check local database on the user's machine
			string value = Settings.GetSetting ("licenseId");
			// A stored id is reused and the web service is not asked again.
			if (value.Length > 0)
			{
				licenseId = new Guid(value);
				return;
			}
			
			// Contact the web site to see if association already exists
			// and get the license Id
			BLL.License lic = BLL.License.Load();
			// The catch covers only starting the call. The result and its errors arrive in
			// LicenseIdCallback.
			try
			{
				com.ixtevio.www.WebServices ws = new com.ixtevio.www.WebServices ();
				ws.GetLicenseIdCompleted += new com.ixtevio.www.GetLicenseIdCompletedEventHandler(LicenseIdCallback);
				ws.GetLicenseIdAsync (lic.ApplicationId, lic.LicenseInfo.UserName, lic.LicenseInfo.UserEmail, lic.LicenseInfo.Type.ToString(), lic.LicenseInfo.RegistrationKey, lic.LicenseInfo.Expiration,Assembly.GetExecutingAssembly().GetName().Version.ToString());
			}
			catch (Exception x)
			{
				Utility.LogMessage(GetType(), LogMessageSeverity.ErrorLogOnly, x, "Unable to GetLicenseId");
			}
		}
		private void LicenseIdCallback(object sender, com.ixtevio.www.GetLicenseIdCompletedEventArgs e)
		{
			try
			{
				// Result throws when the call failed. Nothing is saved then, so the next start
				// asks again.
				Guid id = e.Result;
				licenseId = id;
				Settings.SaveSetting("licenseId", licenseId.ToString());
			}
			catch (Exception x)
			{
				Utility.LogMessage(GetType(), LogMessageSeverity.ErrorLogOnly, x, "LicenseIdCallback exception");
			}
		}
		
		private void CheckForUpdate()
		{
			if (licenseId == Guid.Empty)
				return;
				
			try
			{
				com.ixtevio.www.WebServices ws = new com.ixtevio.www.WebServices ();
				ws.CheckForUpdateCompleted += new IxteVio.com.ixtevio.www.CheckForUpdateCompletedEventHandler(CheckForUpdateCallback);
				ws.CheckForUpdateAsync (licenseId,Assembly.GetExecutingAssembly().GetName().Version.ToString());
			}
			catch (Exception x)
			{
				Utility.LogMessage(GetType(), LogMessageSeverity.ErrorLogOnly, x, "Unable to CheckForUpdate");
			}
		}
		
		private void CheckForUpdateCallback(object sender, com.ixtevio.www.CheckForUpdateCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Utility.LogMessage(GetType(), LogMessageSeverity.ErrorLogOnly, e.Error, "CheckForUpdateCallback exception");
				return;
			}
			// Any non-empty reply counts as an update being available.
			if (e.Result.Length > 0)
			{
				MessageBox.Show("A new version of this software is available for download.  Please visit our website for more information.","Software Update Available",MessageBoxButtons.OK);
			}
		}	
	}
}
