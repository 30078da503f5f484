// Stand-in for the vendor's licensing service: there is no registered serial, so the product info is empty.
namespace DevExpress.Web.NavBar.Internal {
	public enum ProductKind {
	}
	public enum ProductInfoStage {
	}
	public class Utility {
		/// <summary>
		/// The serial shown in the about box; empty means an evaluation copy.
		/// </summary>
		public static string Get(ProductKind kind, ProductInfoStage stage) {
			return "";
		}
	}
}
