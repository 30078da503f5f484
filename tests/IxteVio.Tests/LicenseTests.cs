/*
 * Checks License against the licence file in the product folder. The constructor deletes the file
 * and Fresh clears the kept instance, so each Load acts as a first run or reads the file the test
 * has just written with Write. The tests cover the first demo, refused keys, saving a demo user
 * and files for another product or unreadable ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using IxteVio.BLL;
using Xunit;

namespace IxteVio.Tests
{
	/// <summary>
	/// No test makes a registration key: only wrong keys are tried.
	/// </summary>
	public class LicenseTests
	{
		private static readonly string File1 = Path.Combine(TestData.ProductPath, "IxteVio.exe.lic");
		/// <summary>
		/// Valid Base64 that must still be refused, unlike the plain text tried alongside it.
		/// </summary>
		private static readonly string WrongKey = Convert.ToBase64String(Enumerable.Repeat((byte)0x5A, 256).ToArray());
		/// <summary>
		/// The product id a new demo file is written with; a file naming any other id is not valid.
		/// </summary>
		private static readonly Guid AppId = new Guid("32561596-22D0-4584-A84B-ED77296D8EBD");

		public LicenseTests()
		{
			TestData.EnsurePrepared();
			File.Delete(File1);
		}

		/// <summary>
		/// License keeps one instance per process; a new one reads the file again.
		/// </summary>
		private static License Fresh()
		{
			typeof(License).GetField("license", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			return License.Load();
		}

		private static void Write(LicenseType type, Guid product, DateTime expiration, string key = "")
		{
			LicenseInfo info = new LicenseInfo { Type = type, ProductId = product, Expiration = expiration, UserName = "Ann", RegistrationKey = key };
			File.WriteAllText(File1, info.ToString());
		}

		[Fact]
		public void FirstLoadWritesA31DayDemo()
		{
			License license = Fresh();
			Assert.Equal(LicenseState.Demo, license.LicenseState);
			Assert.True(license.IsValid);
			// The expiry lies just under 31 days ahead, so the whole days left come to 30.
			Assert.Equal(30, license.DaysLeft);
			LicenseInfo saved = new LicenseInfo(File.ReadAllText(File1));
			Assert.Equal(LicenseType.Demo, saved.Type);
			Assert.Equal(AppId, saved.ProductId);
			// The one-minute window allows for the time between writing the file and this check.
			Assert.InRange(saved.Expiration, DateTime.Now.AddDays(31).AddMinutes(-1), DateTime.Now.AddDays(31));
		}

		[Fact]
		public void SaveRegistrationRefusesAWrongKeyAndLeavesTheFileAsItWas()
		{
			License license = Fresh();
			string before = File.ReadAllText(File1);
			foreach (string key in new[] { "", "not a key", Convert.ToBase64String(new byte[256]), WrongKey })
			{
				Assert.False(license.SaveRegistration("Ann", "ann@example.com", key));
			}
			Assert.Equal(before, File.ReadAllText(File1));
			Assert.Equal(LicenseState.Demo, license.LicenseState);

			// A full licence whose key does not match its name is not valid.
			Write(LicenseType.Full, AppId, DateTime.MaxValue, WrongKey);
			Assert.Equal(LicenseState.Invalid, Fresh().LicenseState);
		}

		[Fact]
		public void SaveDemoUserOnlyInADemo()
		{
			Assert.True(Fresh().SaveDemoUser("Ann", "ann@example.com"));
			Assert.Equal("ann@example.com", new LicenseInfo(File.ReadAllText(File1)).UserEmail);

			// A demo that ran out two days ago is Expired and not valid, and SaveDemoUser then
			// leaves the file untouched.
			Write(LicenseType.Demo, AppId, DateTime.Now.AddDays(-2));
			string before = File.ReadAllText(File1);
			License expired = Fresh();
			Assert.Equal(LicenseState.Expired, expired.LicenseState);
			Assert.False(expired.IsValid);
			Assert.False(expired.SaveDemoUser("Bob", "bob@example.com"));
			Assert.Equal(before, File.ReadAllText(File1));
		}

		[Fact]
		public void AFileOfAnotherProductOrUnreadableIsNotValid()
		{
			Write(LicenseType.Demo, Guid.NewGuid(), DateTime.Now.AddDays(10));
			Assert.False(Fresh().IsValid);
			// A cut-off file gives Invalid rather than an exception.
			File.WriteAllText(File1, "<License><ProductId>");
			Assert.Equal(LicenseState.Invalid, Fresh().LicenseState);
		}
	}
}
