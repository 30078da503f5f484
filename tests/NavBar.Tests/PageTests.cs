/*
 * Requests pages that hold a bar through Host and checks the markup, the script, the hidden state
 * field and what the handlers logged. BarPage builds a form and the bar in OnInit, but it creates
 * the groups only on the first request, so a postback has to get them back from view state.
 * Subclasses change the page through Setup, except OperaPage, which replaces the browser
 * capabilities before init. first caches one GET of BarPage. The rendering tests read it, and the
 * postback tests post it back. Template writes a prefix before the cell text, which shows which
 * template produced an item.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DevExpress.Web.NavBar;
using Xunit;
using Bar = DevExpress.Web.NavBar.NavBar;

namespace NavBar.Tests {
	/// <summary>A form with one bar; its groups are made on the first request only.</summary>
	public class BarPage: TestPage {
		protected Bar Bar;
		protected override void OnInit(EventArgs e) {
			HtmlForm form = new HtmlForm();
			Controls.Add(form);
			Bar = new Bar();
			Bar.ID = "bar";
			form.Controls.Add(Bar);
			Bar.HeaderStyle.BackColor = Color.Navy;
			Bar.DefaultItemImage = "def.gif";
			// On a postback the groups are not added again; the bar has to restore them from view
			// state.
			if(!IsPostBack) {
				AddGroup("Mail box", new GroupItem("Inbox", "inbox.aspx"), new GroupItem("Sent", "sent.aspx"));
				Bar.Groups[0].Items[0].ImageUrl = "inbox.gif";
				AddGroup("Notes", new GroupItem("Ideas", "ideas.aspx"));
			}
			// The handlers are attached on every request, postbacks included, before base.OnInit
			// runs.
			Bar.ItemRowCreated += (s, a) => Log += "row " + a.ItemRow.GroupItem.Text + ";";
			Bar.BeforeCollapse += (s, a) => Log += "before " + a.Group.Text + ";";
			Bar.AfterCollapse += (s, a) => Log += "after " + a.Group.Text + ";";
			// On a first request Setup runs after both groups exist, so the subclasses can index
			// Bar.Groups[0] and [1].
			Setup();
			base.OnInit(e);
		}
		void AddGroup(string text, params GroupItem[] items) {
			Group group = new Group();
			group.Text = text;
			foreach(GroupItem item in items)
				group.Items.Add(item);
			Bar.Groups.Add(group);
		}
		protected virtual void Setup() { }
	}
	public class TemplatePage: BarPage {
		protected override void Setup() {
			Bar.GroupItemTemplate = new Template("bar:");
			Bar.Groups[1].GroupItemTemplate = new Template("group:");
		}
	}
	public class HiddenPage: BarPage {
		protected override void Setup() {
			foreach(Group group in Bar.Groups)
				group.VisibleIndex = -1;
		}
	}
	public class OperaPage: BarPage {
		protected override void OnPreInit(EventArgs e) {
			// This replaces browser detection with Opera, major version 6, before the page goes on
			// with PreInit.
			Request.Browser = new HttpBrowserCapabilities { Capabilities = new Hashtable { { "browser", "Opera" }, { "majorver", "6" } } };
			base.OnPreInit(e);
		}
	}
	class Template: ITemplate {
		readonly string prefix;
		public Template(string prefix) { this.prefix = prefix; }
		public void InstantiateIn(Control container) {
			// The cast assumes the bar instantiates the template in a GroupItemCell.
			container.Controls.Add(new LiteralControl(prefix + ((GroupItemCell)container).Text));
		}
	}

	public class PageTests {
		/// <summary>
		/// Lazy makes one GET shared by every test in the class, and its default mode runs the
		/// request only once even if tests run in parallel.
		/// </summary>
		static readonly Lazy<string> first = new Lazy<string>(() => Host.Get<BarPage>());

		[Fact]
		public void RendersGroupsWithItemsHeaderStyleAndImages() {
			string html = first.Value;
			// The header colour appears both in a CSS class named after the bar ID and in the
			// script.
			Assert.Contains(".barclsHead{background-color:Navy;}", html);
			Assert.Contains("bar.backColor='Navy';", html);
			Assert.Contains("Mail&nbsp;box", html);
			Assert.Contains("<img src=\"inbox.gif\" border=\"0\" />&nbsp;&nbsp;<a href=\"inbox.aspx\">Inbox</a>", html);
			// Sent has no ImageUrl of its own, so it shows DefaultItemImage.
			Assert.Contains("<img src=\"def.gif\" border=\"0\" />&nbsp;&nbsp;<a href=\"sent.aspx\">Sent</a>", html);
			// The hidden state field lists each group's id as open or close, in display order.
			Assert.Contains("value=\"Group0=open;Group1=open;\"", html);
			// ItemRowCreated fires once for each item, in order.
			Assert.Contains("row Inbox;row Sent;row Ideas;", html);
		}
		[Fact]
		public void GroupTemplateWinsOverBarTemplate() {
			string html = Host.Get<TemplatePage>();
			Assert.Contains("bar:Inbox", html);
			Assert.Contains("group:Ideas", html);
			Assert.DoesNotContain("href=\"inbox.aspx\"", html);
		}
		[Fact]
		public void RendersNothingWhenNoGroupIsVisible() {
			string html = Host.Get<HiddenPage>();
			Assert.DoesNotContain("bar_", html);
			Assert.DoesNotContain("AppendBar", html);
			Assert.DoesNotContain("TRIAL", html);
		}
		[Fact]
		public void OlderBrowserGetsOnlyTheStylesheetFromTheLibrary() {
			string html = Host.Get<OperaPage>();
			Assert.Contains("<link rel='stylesheet' type='text/css' href='/WebResource.axd?", html);
			Assert.DoesNotContain("NavBar.js", html);
		}
		[Fact]
		public void UnlicensedPageShowsTrialNotice() {
			Assert.Contains("This application was created using the TRIAL version", first.Value);
		}
		[Fact]
		public void PostbackRaisesEventsOnGroupsKeptInViewState() {
			// An __EVENTTARGET of "bar" routes the argument to the bar's postback handler.
			string html = Host.Post<BarPage>(first.Value, "__EVENTTARGET", "bar", "__EVENTARGUMENT", "group=Group0;action=Collapse;");
			Assert.Contains("before Mail box;after Mail box;", html);
			Assert.Contains("value=\"Group0=close;Group1=open;\"", html);
			Assert.Contains("class=\"barclsHeadTextClp\"", html);
			// The items of the collapsed group are still rendered.
			Assert.Contains("<a href=\"sent.aspx\">Sent</a>", html);
		}
		[Fact]
		public void PostedStateFieldSetsOrderAndExpansion() {
			// Posting the bar's state field sets the order and the expansion directly: Group1
			// renders first and Group0 collapsed, with no collapse events raised.
			string html = Host.Post<BarPage>(first.Value, "bar_state", "Group1=open;Group0=close;");
			Assert.Contains("value=\"Group1=open;Group0=close;\"", html);
			Assert.True(html.IndexOf("id=\"Group1\"") < html.IndexOf("id=\"Group0\""));
			Assert.Contains("class=\"barclsHeadTextClp\"", html);
			Assert.DoesNotContain("before", html);
		}
	}
}
