/*
 * Represents one link entry inside a navigation bar group and keeps its settings in a
 * change-notifying state bag, so each edit is reported to the owning collection. AddControls
 * renders the item into the group's table as a spacer row followed by an item row. The row uses
 * the group's template if it has one, or else a hyperlink with an optional image. The created row
 * is kept so FindControl can search it later, and it is passed to the bar's row-created hook.
 * GroupItemRow and GroupItemCell hold a back-reference to the item, so handlers and template
 * content can read its values.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DevExpress.Web.NavBar {
	public class GroupItem: IStateManager {
		private NotificationStateBag viewState;
		/// <summary>
		/// Created lazily. The field is assigned before TrackViewState runs, and that call reads
		/// ViewState again, so the getter returns the new bag instead of recursing. The change
		/// handler is attached first, so every later set notifies the owner.
		/// </summary>
		internal NotificationStateBag ViewState { 
			get {
				if(viewState == null) {
					viewState = new NotificationStateBag();
					viewState.AfterValueChange += new StateValueChangeHandler(OnStateValueChange);
					((IStateManager)this).TrackViewState();
				}
				return viewState;
			}
		}
		private GroupItemCollection owner;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupItemCollection Owner { get { return owner; } }
		[DefaultValue("")]
		public string Tag {
			// Each string property here reads back as an empty string when never set, matching its
			// DefaultValue attribute.
			get { 
				object obj = ViewState["Tag"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["Tag"] = value;
			}
		}
		[DefaultValue("")]
		public string Text {
			get { 
				object obj = ViewState["Text"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["Text"] = value;
			}
		}
		[DefaultValue(""), Editor("DevExpress.Web.NavBar.Design.ItemUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor))]
		public string NavigateUrl {
			get { 
				object obj = ViewState["NavigateUrl"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["NavigateUrl"] = value;
			}
		}
		[DefaultValue(""), Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor))]
		public string ImageUrl {
			get { 
				object obj = ViewState["ImageUrl"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["ImageUrl"] = value;
			}
		}
		[DefaultValue(""), TypeConverter(typeof(TargetConverter))]
		public string Target {
			get { 
				object obj = ViewState["Target"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["Target"] = value;
			}
		}
		[DefaultValue("")]
		public string ToolTip {
			get { 
				object obj = ViewState["ToolTip"];
				return obj == null ? "" : (string)obj;
			}
			set {
				ViewState["ToolTip"] = value;
			}
		}
		[DefaultValue(true)]
		public bool Visible {
			get { 
				object obj = ViewState["Visible"];
				// An absent key means visible, so items show by default.
				return obj == null ? true : (bool)obj;
			}
			set {
				ViewState["Visible"] = value;
			}
		}
		[DefaultValue(false)]
		public bool WrapText {
			get { 
				object obj = ViewState["WrapText"];
				// Any stored value reads as true; the setter stores null for false, so false and
				// never-set look the same.
				return obj == null ? false : true;
			}
			set {
				if(value) 
					ViewState["WrapText"] = true;
				else 
					ViewState["WrapText"] = null;
			}
		}
		internal int Index {
			get {
				// Returns -1 when the item is in no collection. The position is looked up on every
				// read, so it follows reordering.
				return owner == null ? -1 : owner.IndexOf(this);
			}
		}
		public GroupItem() { }
		public GroupItem(string text, string navigateUrl) {
			Text = text;
			NavigateUrl = navigateUrl;
		}
		/// <summary>
		/// Searches only the controls built by the last AddControls call; it returns null before
		/// rendering or when the item was hidden.
		/// </summary>
		public Control FindControl(string id) {
			if(itemRow == null) return null;
			return FindControl(itemRow.Controls, id);
		}
		/// <summary>
		/// Depth-first, pre-order: a control is checked before its children, and the first ID match
		/// wins.
		/// </summary>
		private Control FindControl(ControlCollection controls, string id) {
			for(int i = 0; i < controls.Count; i++) {
				Control c = controls[i];
				if(c.ID == id) return c;
				c = FindControl(c.Controls, id);
				if(c != null) return c;
			}
			return null;
		}
		internal void SetOwner(GroupItemCollection owner) {
			this.owner = owner;
		}
		/// <summary>
		/// Forwards every state edit to the owning collection; an item with no owner changes
		/// without notice.
		/// </summary>
		private void OnStateValueChange(object sender, StateEventArgs e) {
			if(owner != null)
				owner.OnItemChanged(this);
		}
#region IStateManager Members
		bool IStateManager.IsTrackingViewState {
			get {
				return ((IStateManager)ViewState).IsTrackingViewState;
			}
		}
		void IStateManager.LoadViewState(object savedState) {
			((IStateManager)ViewState).LoadViewState(savedState);
		}
		object IStateManager.SaveViewState() {
			return ((IStateManager)ViewState).SaveViewState();
		}
		void IStateManager.TrackViewState() {
			((IStateManager)ViewState).TrackViewState();
		}
#endregion
		public override string ToString() {
			return GetType().Name;
		}
		internal string GetClientID(Group group) {
			// For a Group at index 2 and a GroupItem at index 0, this gives "Group2GroupItem0"; an
			// unowned item contributes index -1.
			return group.GetType().Name + group.Index.ToString() + GetType().Name + Index.ToString();
		}
		private HyperLink CreateLink(string cssClass) {
			HyperLink link = new HyperLink();
			// Unless WrapText is set, spaces become non-breaking entities, e.g. "My Item" becomes
			// "My&nbsp;Item", so the browser keeps the text on one line.
			link.Text = WrapText ? Text : Text.Replace(" ", "&nbsp;");
			link.NavigateUrl = NavigateUrl;
			link.Target = Target;
			link.ToolTip = ToolTip;
			// The item class is applied only when the link actually navigates somewhere.
			if(NavigateUrl.Length > 0 && cssClass.Length > 0) link.CssClass = cssClass;
			return link;
		}
		GroupItemRow itemRow;
		internal void AddControls(HtmlTable baseTable, NavBar bar, Group group) {
			// Reset first so that a hidden item leaves no stale row for FindControl.
			itemRow = null;
			if(!Visible) return;
			HtmlTableRow spacer = Group.CreateSpaceRow(bar.SeparatorWidth);
			baseTable.Rows.Add(spacer);

			itemRow = new GroupItemRow(this);
			baseTable.Rows.Add(itemRow);
			itemRow.Attributes.Add("class", "clsItem");
			itemRow.Attributes.Add("id", GetClientID(group));
			HtmlTableCell leftCell = new HtmlTableCell();
			itemRow.Cells.Add(leftCell);

			if(!bar.LeftItemIndent.IsEmpty) 
				leftCell.Style.Add("width", bar.LeftItemIndent.ToString());


			GroupItemCell cell = new GroupItemCell(this);
			cell.ID = GetClientID(group);
			itemRow.Cells.Add(cell);
			// Recorded so ItemRowCreated handlers can reach the content cell through ContentCell.
			itemRow.SetContentCell(cell);
			cell.VAlign = "middle";
			cell.Style.Add("cursor", "hand");
			cell.Style.Add("cursor", "pointer");
			// A template replaces the default content entirely; no link, image or item text style
			// is created.
			ITemplate template = group.GetActualTemplate(bar);
			if(template != null) {
				template.InstantiateIn(cell);
			} else {
				HyperLink link = CreateLink(bar.ItemCssClass);
				string imageUrl = GetRenderImage(bar);
				// With an image and no text, the image becomes the link itself. With both, a
				// separate image and two spaces are placed before the text link.
				if(imageUrl.Length > 0) {
					if(link.Text.Length == 0) link.ImageUrl = imageUrl;
					else {
						HtmlImage image = new HtmlImage();
						image.Src = imageUrl;
						image.Border = 0;
						cell.Controls.Add(image);
						cell.Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
					}
				}
				else 
					if(link.Text.Length == 0) link.Text = "###";
				cell.Controls.Add(link);
				bar.SetControlStyle(cell, "clsItemText");
			}
			// Raised after the content is built, whether it came from a template or from the link.
			bar.DoItemRowCreated(new ItemRowEventArgs(itemRow));
		}
		protected string GetRenderImage(NavBar bar) {
			// The item's own image overrides the bar default; if both are empty, no image is
			// drawn.
			return ImageUrl.Length > 0 ? ImageUrl : bar.DefaultItemImage;
		}
	}
	/// <summary>
	/// Row handed to ItemRowCreated handlers; its ContentCell is set during AddControls.
	/// </summary>
	public class GroupItemRow: HtmlTableRow {
		GroupItem groupItem;
		HtmlTableCell contentCell;
		public GroupItem GroupItem { get { return groupItem; } }
		public HtmlTableCell ContentCell { get { return contentCell; } }
		public GroupItemRow(GroupItem groupItem) {
			this.groupItem = groupItem;
		}
		internal void SetContentCell(HtmlTableCell cell) {
			contentCell = cell;
		}
	}
	/// <summary>
	/// As a naming container, the cell gives template controls their own ID scope. Its properties
	/// read the item's current values on every call.
	/// </summary>
	public class GroupItemCell: HtmlTableCell, INamingContainer {
		GroupItem item;
		public GroupItem GroupItem { get { return item; } }
		public string Text { get { return item.Text; } }
		public string NavigateUrl { get { return item.NavigateUrl; } }
		public string ImageUrl { get { return item.ImageUrl; } }
		public string Target { get { return item.Target; } }
		public string ToolTip { get { return item.ToolTip; } }
		public GroupItemCell(GroupItem item) {
			this.item = item;
		}
	}
}
