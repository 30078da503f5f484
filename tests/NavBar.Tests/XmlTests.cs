/*
 * Checks that the bar can be saved to XML and read back, and checks the Accessor reflection
 * helpers. One test writes a configured bar with WriteXML and reads it into a second bar with
 * ReadXML. Another reads a hand-written file. That file mixes plain attributes, child elements,
 * dash-joined sub-property attributes and names that match no property. The reads keep the target
 * bar's own ID and replace its groups. The last two tests cover ResetObject and SetPropertyString.
 */
using System.Drawing;
using System.IO;
using System.Web.UI.WebControls;
using DevExpress.Web;
using DevExpress.Web.NavBar;
using Xunit;
using Bar = DevExpress.Web.NavBar.NavBar;

namespace NavBar.Tests {
	public class XmlTests {
		/// <summary>
		/// Writes text to a new temporary file and returns its path. The file is not deleted
		/// afterwards.
		/// </summary>
		static string TempFile(string text) {
			string file = Path.GetTempFileName();
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void WriteXmlThenReadXmlGivesBackGroupsItemsAndProperties() {
			Bar bar = new Bar();
			bar.ID = "source";
			bar.EnableDragging = false;
			bar.Width = Unit.Pixel(200);
			bar.DefaultItemImage = "def.gif";
			bar.HeaderStyle.BackColor = Color.Navy;
			bar.HeaderStyle.LeftExpandedImage = "left.gif";
			bar.Font.Bold = true;
			Group mail = new Group();
			// The ampersand checks that text is escaped on writing and restored on reading.
			mail.Text = "Mail & news";
			mail.Items.Add(new GroupItem("Inbox", "inbox.aspx"));
			mail.Items[0].ImageUrl = "inbox.gif";
			Group notes = new Group();
			notes.Text = "Notes";
			notes.AllowDragging = false;
			bar.Groups.Add(mail);
			bar.Groups.Add(notes);
			// Notes is moved to the front and Mail is collapsed after both are added, so the file
			// must record order and expansion, not just the collection.
			notes.VisibleIndex = 0;
			mail.Expanded = false;
			string file = Path.GetTempFileName();
			bar.WriteXML(file);

			Bar copy = new Bar();
			copy.ID = "copy";
			copy.ReadXML(file, null);
			// ReadXML keeps the reading bar's ID rather than taking "source" from the file.
			Assert.Equal("copy", copy.ID);
			Assert.False(copy.EnableDragging);
			Assert.Equal(Unit.Pixel(200), copy.Width);
			Assert.Equal("def.gif", copy.DefaultItemImage);
			// The colours are compared as ARGB because Color equality also compares whether a
			// colour is named, and a colour read back need not be.
			Assert.Equal(Color.Navy.ToArgb(), copy.HeaderStyle.BackColor.ToArgb());
			Assert.Equal("left.gif", copy.HeaderStyle.LeftExpandedImage);
			Assert.True(copy.Font.Bold);
			Assert.Equal(2, copy.Groups.Count);
			Assert.Equal("Mail & news", copy.Groups[0].Text);
			Assert.False(copy.Groups[0].Expanded);
			// Mail keeps collection index 0 but comes back at visible position 1, behind Notes.
			Assert.Equal(1, copy.Groups[0].VisibleIndex);
			Assert.Equal("inbox.aspx", copy.Groups[0].Items[0].NavigateUrl);
			Assert.Equal("inbox.gif", copy.Groups[0].Items[0].ImageUrl);
			Assert.Equal(0, copy.Groups[1].VisibleIndex);
			Assert.False(copy.Groups[1].AllowDragging);
			Assert.Empty(copy.Groups[1].Items);
		}
		[Fact]
		public void ReadXmlOfHandMadeFile() {
			// The root carries an ID, an attribute with no matching property and a dashed name
			// whose prefix names no sub-object, next to a valid dashed HeaderStyle attribute.
			// Reading this file must not throw.
			string file = TempFile(
				"<NavBar ID=\"other\" AutoCollapse=\"False\" HeaderStyle-CollapsedBackColor=\"Red\" Unknown=\"1\" Nothing-Bold=\"True\">" +
				"<DefaultItemImage>d.gif</DefaultItemImage>" +
				"<HeaderStyle RightCollapsedImage=\"rc.gif\" />" +
				"<Groups><Group Text=\"Mail\"><Items><GroupItem Text=\"Inbox\" Target=\"_blank\" /><GroupItem Text=\"Sent\" /></Items></Group>" +
				"<Group><Text>Notes</Text></Group></Groups></NavBar>");
			Bar bar = new Bar();
			bar.ID = "bar";
			// This existing group is dropped: after the read the bar holds only the file's two
			// groups.
			bar.Groups.Add(new Group());
			bar.ReadXML(file, "other");
			Assert.Equal("bar", bar.ID);
			Assert.Equal("d.gif", bar.DefaultItemImage);
			Assert.Equal(Color.Red, bar.HeaderStyle.CollapsedBackColor);
			Assert.Equal("rc.gif", bar.HeaderStyle.RightCollapsedImage);
			Assert.Equal(2, bar.Groups.Count);
			Assert.Equal("Mail", bar.Groups[0].Text);
			Assert.Equal("_blank", bar.Groups[0].Items[0].Target);
			Assert.Equal("Sent", bar.Groups[0].Items[1].Text);
			// Text can be given as a child element as well as an attribute.
			Assert.Equal("Notes", bar.Groups[1].Text);
		}
		[Fact]
		public void ResetObjectRestoresDefaultsAndEmptiesCollections() {
			Bar bar = new Bar();
			GroupCollection groups = bar.Groups;
			groups.Add(new Group());
			bar.EnableExpanding = false;
			bar.SeparatorWidth = Unit.Pixel(9);
			bar.HeaderStyle.CollapsedForeColor = Color.Red;
			Accessor.ResetObject(bar);
			// ResetObject empties the existing collection instance instead of replacing it.
			Assert.Same(groups, bar.Groups);
			Assert.Empty(bar.Groups);
			Assert.True(bar.EnableExpanding);
			// The defaults restored here are 3px for SeparatorWidth and DimGray for
			// CollapsedForeColor.
			Assert.Equal(Unit.Pixel(3), bar.SeparatorWidth);
			Assert.Equal(Color.DimGray, bar.HeaderStyle.CollapsedForeColor);
		}
		[Fact]
		public void SetPropertyStringConvertsAndSkipsWhatItCannotSet() {
			Bar bar = new Bar();
			// The string is converted to the property's type, an enum here and a Unit on the next
			// line.
			Accessor.SetPropertyString(bar, "HorizontalAlign", "Center");
			Accessor.SetPropertyString(bar, "LeftItemIndent", "7px");
			// A name that matches no property and a collection property given a string both pass
			// without throwing, and the test checks only the two values that were set.
			Accessor.SetPropertyString(bar, "NoSuchProperty", "x");
			Accessor.SetPropertyString(bar, "Groups", "x");
			Assert.Equal(HorizontalAlign.Center, bar.HorizontalAlign);
			Assert.Equal(Unit.Pixel(7), bar.LeftItemIndent);
		}
	}
}
