/*
 * Sorts groups in ascending order of VisibleIndex, by display position.
 */
using System.Collections;

namespace DevExpress.Web.NavBar {
	internal class VisualGroupComparer: IComparer {
		public int Compare(object x, object y) {
			return ((Group)x).VisibleIndex - ((Group)y).VisibleIndex;
		}
	}
}
