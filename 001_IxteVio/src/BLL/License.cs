using System;
using System.IO;

namespace IxteVio.BLL
{
	/// <summary>
	/// Summary description for License.
	/// </summary>
	internal class License
	{
		/// <summary>
		/// One instance per process; the licence file is read only on the first Load.
		/// </summary>
		private static License license = null;
		static Guid applicationId = new Guid("32561596-22D0-4584-A84B-ED77296D8EBD");

		/// <summary>
		/// Stays -1 unless the state below becomes Demo, Expired or Full.
		/// </summary>
		private int daysLeft = -1;

		/// <summary>
		/// The number of days until the license expires.  Demo licenses expire
		/// in 31 days.  Registered licenses have int.MaxValue days left.
		/// </summary>
		public int DaysLeft
		{ get { return daysLeft; } }

		/// <summary>
		/// Returns True if the license is valid and not expired or deactivated.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return (state == LicenseState.Demo || state == LicenseState.Full);
			}
		}
		
		/// <summary>
		/// The GUID of the License.
		/// </summary>
		public Guid ApplicationId
		{ get { return applicationId; } }

		/// <summary>
		/// The LicenseInfo associated witht his Application.
		/// </summary>
		public LicenseInfo LicenseInfo
		{
			get{ return licenseInfo; }
		}

		LicenseInfo licenseInfo;

		/// <summary>
		/// The LicenseState of this application.
		/// </summary>
		public LicenseState LicenseState
		{
			get{ return state; }
		}

		/// <summary>
		/// Private constructor, use Load to create a new License.
		/// </summary>
		private License()
		{
		}

		/// <summary>
		/// Load a saved License, or create a new one.
		/// </summary>
		/// <returns></returns>
		public static License Load()
		{
			if(license == null)
			{
				license = new License();
				license.GetLicenseInfo();
			}
			return license;
		}

		LicenseState state;

		private void GetLicenseInfo()
		{
			// attempt to read in the license file
			StreamReader file = null;
			string xml;
			string filepath;
			filepath = IxteVio.BLL.Utility.GetProductPath() + @"\IxteVio.exe.lic";
			if(!File.Exists(filepath))
			{
				// With no file, a 31-day demo file is written and then read back below through the
				// same checks as an existing file.
				this.CreateDemoLicense();
			}
			try
			{
				file = new StreamReader(filepath);				
				xml = file.ReadToEnd();
			}
			catch
			{
				// An unreadable file makes the licence invalid; a parse failure below does the
				// same.
				state = LicenseState.Invalid;
				if(file != null) file.Close();
				return;
			}
			file.Close();
			// attempt to load the activation from the file
			try
			{
				licenseInfo = new LicenseInfo(xml);
			}
			catch
			{
				state = LicenseState.Invalid;
				return;
			}
			
			// verify that the license is ours
			if(licenseInfo.ProductId != applicationId)
			{
				// A file for a different product id counts as invalid.
				state = LicenseState.Invalid;
				return;
			}

			if(licenseInfo.Type == LicenseType.Full)
			{
				// A full licence is checked only against the key for the stored user name; its
				// expiration is not examined.
				if(EncryptionServices.ValidLicenseKey(applicationId,
					licenseInfo.UserName, licenseInfo.RegistrationKey))
				{
					state = LicenseState.Full;
					daysLeft = int.MaxValue;
				}
				else
				{
					state = LicenseState.Invalid;
				}
				return;
			}

			TimeSpan ts = licenseInfo.Expiration.Subtract(DateTime.Now);
			// TimeSpan.Days truncates toward zero: 10 hours left gives 0, and so does 10 hours
			// past expiry, which still counts as Demo. State becomes Expired only once at least a
			// full day has passed.
			this.daysLeft = ts.Days;
			if(daysLeft < 0) state = LicenseState.Expired;
			else state = LicenseState.Demo;
			return;
		}

		private void SaveLicenseInfo()
		{
			// save license info to disk
			string filePath;
			filePath = IxteVio.BLL.Utility.GetProductPath() + @"\IxteVio.exe.lic";
			using(StreamWriter file = new StreamWriter(filePath))
			{
				file.Write(LicenseInfo.ToString());
			}
		}

		private void CreateDemoLicense()
		{
			licenseInfo = new LicenseInfo();
			licenseInfo.Expiration = DateTime.Now.AddDays(31);
			licenseInfo.ProductId = applicationId;
			this.SaveLicenseInfo();		
		}

		/// <summary>
		/// Store the name and email for the demo.
		/// </summary>
		/// <returns></returns>
		public bool SaveDemoUser(string name, string email)
		{
			// Only a running demo accepts a user; Expired and Invalid licences return false
			// without writing.
			if(state == LicenseState.Demo)
			{
				licenseInfo.UserName = name;
				licenseInfo.UserEmail = email;
				SaveLicenseInfo();
				return true;
			}
			return false;
		}

		public bool SaveRegistration(string name, string email, string registration)
		{
			// The key is checked before anything changes, so a wrong key leaves the file
			// untouched.
			if(EncryptionServices.ValidLicenseKey(
				applicationId,
				name,
				registration))
			{
				// licenseInfo is null when the file could not be read or parsed.
				if(licenseInfo == null) licenseInfo = new LicenseInfo();
				licenseInfo.UserName = name;
				licenseInfo.UserEmail = email;
				licenseInfo.ProductId = applicationId;
				licenseInfo.Type = LicenseType.Full;
				licenseInfo.Expiration = DateTime.MaxValue;
				licenseInfo.RegistrationKey = registration;
				SaveLicenseInfo();
				return true;
			}
			return false;
		}
	}
}
