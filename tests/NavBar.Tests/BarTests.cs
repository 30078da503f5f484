/*
 * Drives the bar control directly, with no page request, by sending postback arguments through its
 * IPostBackEventHandler interface and by setting group properties. Each test adds groups with Add,
 * attaches handlers that append to the shared log string, then checks group state and the exact
 * order of the logged events. xUnit makes a new instance of the class for each test, so bar and
 * log start empty every time.
 */
using System.Web.UI;
using DevExpress.Web.NavBar;
using Xunit;
using Bar = DevExpress.Web.NavBar.NavBar;

namespace NavBar.Tests {
	public class BarTests {
		readonly Bar bar = new Bar();
		string log = "";
		/// <summary>
		/// The postback arguments in these tests refer to the first, second and third groups added
		/// here as Group0, Group1 and Group2, in the order they were added.
		/// </summary>
		Group Add(string text, params string[] items) {
			Group group = new Group();
			group.Text = text;
			foreach(string item in items)
				group.Items.Add(new GroupItem(item, item + ".aspx"));
			bar.Groups.Add(group);
			return group;
		}
		/// <summary>
		/// This is the path ASP.NET takes for the posted event argument, which is a list of
		/// semicolon-ended key=value pairs.
		/// </summary>
		void Post(string argument) {
			((IPostBackEventHandler)bar).RaisePostBackEvent(argument);
		}
		/// <summary>
		/// Returns the VisibleIndex of each group in argument order, so an expected array lists the
		/// positions of a, b and c.
		/// </summary>
		static int[] Indexes(params Group[] groups) {
			return System.Array.ConvertAll(groups, g => g.VisibleIndex);
		}

		[Fact]
		public void ExpandAndCollapseRaiseBeforeAndAfterUnlessCancelled() {
			Group mail = Add("Mail");
			// The handler reads cancel when it runs, so setting it to true later cancels only the
			// collapses that come after.
			bool cancel = false;
			bar.BeforeCollapse += (s, e) => { log += "before-collapse;"; e.Cancel = cancel; };
			bar.AfterCollapse += (s, e) => log += "after-collapse " + e.Group.Text + ";";
			bar.BeforeExpand += (s, e) => log += "before-expand;";
			bar.AfterExpand += (s, e) => log += "after-expand;";
			Post("group=Group0;action=Collapse;");
			Assert.False(mail.Expanded);
			Post("group=Group0;action=Expand;");
			Assert.True(mail.Expanded);
			cancel = true;
			Post("group=Group0;action=Collapse;");
			Assert.True(mail.Expanded);
			// A cancelled collapse logs its before event but no after event, and the group stays
			// expanded.
			Assert.Equal("before-collapse;after-collapse Mail;before-expand;after-expand;before-collapse;", log);
		}
		[Fact]
		public void OrderChangeMovesGroupUnlessCancelled() {
			Group a = Add("A"), b = Add("B"), c = Add("C");
			bool cancel = false;
			bar.BeforeOrderChange += (s, e) => { log += "before " + e.Group.Text + e.VisibleIndex + ";"; e.Cancel = cancel; };
			bar.AfterOrderChange += (s, e) => log += "after " + e.Group.Text + e.VisibleIndex + ";";
			Post("group=Group2;action=Order;visIndex=0;");
			// Moving C to position 0 pushes A and B down one place each, giving {1, 2, 0}.
			Assert.Equal(new[] { 1, 2, 0 }, Indexes(a, b, c));
			cancel = true;
			Post("group=Group0;action=Order;visIndex=2;");
			Assert.Equal(new[] { 1, 2, 0 }, Indexes(a, b, c));
			Assert.Equal("before C0;after C0;before A2;", log);
		}
		[Fact]
		public void ItemClickNamesGroupAndItem() {
			Add("Mail", "Inbox", "Sent");
			bar.GroupItemClick += (s, e) => log += e.Group.Text + "/" + e.Item.Text + ";";
			Post("group=Group0;action=ItemClick;item=Group0GroupItem1;");
			// A two-item group has no item 7, so this click logs nothing.
			Post("group=Group0;action=ItemClick;item=Group0GroupItem7;");
			Assert.Equal("Mail/Sent;", log);
		}
		[Fact]
		public void UnknownGroupRaisesNothing() {
			Group mail = Add("Mail");
			bar.BeforeCollapse += (s, e) => log += "before;";
			Post("group=Group5;action=Collapse;");
			// An argument with no group key raises no events either.
			Post("action=Collapse;");
			Assert.True(mail.Expanded);
			Assert.Equal("", log);
		}
		[Fact]
		public void AutoCollapseKeepsOneGroupOpen() {
			new Page().Controls.Add(bar);
			Group a = Add("A"), b = Add("B"), c = Add("C");
			bar.AutoCollapse = true;
			Assert.Equal(new[] { true, false, false }, new[] { a.Expanded, b.Expanded, c.Expanded });
			c.Expanded = true;
			Assert.Equal(new[] { false, false, true }, new[] { a.Expanded, b.Expanded, c.Expanded });
			// Under AutoCollapse, collapsing the only open group is refused, so one group always
			// stays open.
			c.Expanded = false;
			Assert.True(c.Expanded);
		}
		[Fact]
		public void AutoCollapseOpensFirstGroupWhenNoneIsOpen() {
			new Page().Controls.Add(bar);
			Group a = Add("A"), b = Add("B");
			a.Expanded = b.Expanded = false;
			bar.AutoCollapse = true;
			Assert.True(a.Expanded);
			Assert.False(b.Expanded);
		}
		[Fact]
		public void VisibleIndexMovesHidesAndPutsPastTheEndLast() {
			Group a = Add("A"), b = Add("B"), c = Add("C");
			c.VisibleIndex = 0;
			Assert.Equal(new[] { 1, 2, 0 }, Indexes(a, b, c));
			// An index past the end puts A last at 2, and B moves up to 1.
			a.VisibleIndex = 9;
			Assert.Equal(new[] { 2, 1, 0 }, Indexes(a, b, c));
			// -1 hides B, and the visible groups close up, so A drops from 2 to 1.
			b.VisibleIndex = -1;
			Assert.Equal(new[] { 1, -1, 0 }, Indexes(a, b, c));
		}
	}
}
