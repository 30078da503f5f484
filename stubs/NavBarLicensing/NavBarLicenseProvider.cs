// Stand-in for the vendor's licensing service: the provider grants no licence.
using System;
using System.ComponentModel;

namespace DevExpress.Web.NavBar.Internal {
	public class NavBarLicenseProvider: LicenseProvider {
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			return null;
		}
	}
}
