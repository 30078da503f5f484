/*
 * Opens the about box through AboutSN.Show, which blocks until the box is closed. A timer polls
 * every 300 ms for that form, records whether textBox1 is visible, and closes the form so Show
 * returns.
 */
using System.Windows.Forms;
using DevExpress.Web.NavBar.Internal;
using Xunit;
using Bar = DevExpress.Web.NavBar.NavBar;

namespace NavBar.Tests {
	public class AboutTests {
		[Fact]
		public void ShowOpensTheAboutBoxAsEvaluationCopy() {
			Form shown = null;
			bool serialShown = true;
			Timer timer = new Timer();
			timer.Interval = 300;
			// Each tick looks the form up by name in OpenForms, and does nothing until it appears.
			timer.Tick += (s, e) => {
				shown = Application.OpenForms["AboutSN"];
				if(shown == null) return;
				timer.Stop();
				serialShown = shown.Controls["textBox1"].Visible;
				shown.Close();
			};
			timer.Start();
			// The product kind and info stage are passed as their enums' default values.
			AboutSN.Show("NavBar", typeof(Bar), default(ProductKind), default(ProductInfoStage));
			Assert.Equal("About", shown.Text);
			// The evaluation copy must keep textBox1 hidden.
			Assert.False(serialShown);
		}
	}
}
