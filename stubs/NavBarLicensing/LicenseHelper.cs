// Stand-in for the vendor's licensing service: no key exists, so the answer is always "unlicensed".
namespace DevExpress.Web.NavBar.Internal {
	public class LicenseHelper {
		/// <summary>
		/// True only for a licensed copy; this stand-in holds no licence, so it is always false.
		/// </summary>
		public static bool CheckLicense() {
			return false;
		}
	}
}
