/*
 * Appends one line to Label1 for each NavBar1 event it handles, so a page shows which events ran
 * and in what order. Report adds to the text, so several events in one request each leave a line.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.NavBar;

namespace NavBarExample {
	/// <summary>
	/// Writes each server event of the bar into the label.
	/// </summary>
	public class DefaultPage: Page {
		protected NavBar NavBar1;
		protected Label Label1;
		void Report(string text) {
			Label1.Text += text + "<br/>";
		}
		protected void NavBar1_BeforeExpand(object sender, GroupCancelEventArgs e) {
			Report("BeforeExpand: " + e.Group.Text);
		}
		protected void NavBar1_AfterExpand(object sender, GroupEventArgs e) {
			Report("AfterExpand: " + e.Group.Text);
		}
		protected void NavBar1_AfterCollapse(object sender, GroupEventArgs e) {
			Report("AfterCollapse: " + e.Group.Text);
		}
		protected void NavBar1_AfterOrderChange(object sender, OrderEventArgs e) {
			// VisibleIndex is the position the moved group now has.
			Report("AfterOrderChange: " + e.Group.Text + " moved to position " + e.VisibleIndex);
		}
		protected void NavBar1_GroupItemClick(object sender, GroupItemEventArgs e) {
			Report("GroupItemClick: " + e.Item.Text + " in " + e.Group.Text);
		}
	}
}
