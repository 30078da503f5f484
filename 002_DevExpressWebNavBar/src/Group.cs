/*
 * Models one group of a navigation bar and renders it as nested HTML tables. Settings such as Text
 * and AllowDragging live in a NotificationStateBag; any real change raises AfterValueChange, and
 * the group then asks its owning bar to invalidate its child controls. Item changes do the same
 * through OnItemChanged. The IStateManager members save and restore the bag and the items
 * collection as one pair. SetOwner must run before AddControls and the header-style properties,
 * because those read bar without a null check. AddControls builds a seven-column grid: a spacer
 * row, the title frame, the content rows and a separator row.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
namespace DevExpress.Web.NavBar { 
	[ParseChildren(true), DefaultProperty("Items")]
    public class Group: IStateManager {
		private GroupItemCollection items;
		private bool selected = false;
		/// <summary>
		/// Placeholder index for a group with no bar; VisibleIndex still reports -1 until SetOwner
		/// has attached one.
		/// </summary>
		private int visibleIndex = 65535;
        private bool expanded = true;
        private NotificationStateBag viewState;
        private ITemplate groupItemTemplate;
		private NavBar bar;
		public Group() {
			visibleIndex = 65535;
		}
		#region Html Helpers
		/// <summary>
		/// Builds a single-cell row spanning two columns, 1px wide and the given height, used as a
		/// vertical spacer.
		/// </summary>
		internal static HtmlTableRow CreateSpaceRow(Unit height) {
			HtmlTableRow row = new HtmlTableRow();
			HtmlTableCell cell = AddCell(row);
			cell.ColSpan = 2;
			SetCellSize(cell, Unit.Pixel(1), height);
			return row;
		}
		internal static void SetControlID(HtmlControl control, string val) {
			control.Attributes.Add("id", val);
		}
		internal static HtmlTableRow AddRow(HtmlTable table) {
			HtmlTableRow row = new HtmlTableRow();
			table.Rows.Add(row);
			return row;
		}
		internal static HtmlTableCell AddCell(HtmlTableRow row) {
			HtmlTableCell cell = new HtmlTableCell();
			row.Cells.Add(cell);
			return cell;
		}
		internal static HtmlTable CreateDefaultTable() {
			return CreateTable(0, 0, 0);
		}
		/// <summary>
		/// A negative argument leaves that table property unset, so CreateTable(0, 0, -1) leaves
		/// out the border.
		/// </summary>
		internal static HtmlTable CreateTable(int cellPadding, int cellSpacing, int border) {
			HtmlTable result = new HtmlTable();
			if(cellPadding >= 0)
				result.CellPadding = cellPadding;
			if(cellSpacing >= 0)
				result.CellSpacing = cellSpacing;
			if(border >= 0)
				result.Border = border;
			return result;
		}
		internal static void SetCellSize(HtmlTableCell cell, Unit width, Unit height) {
			if(!width.IsEmpty)
				cell.Style.Add("width", width.ToString());
			if(!height.IsEmpty)
				cell.Style.Add("height", height.ToString());
		}
		/// <summary>
		/// Adds an image of the given size that points at NavBar.DummyImageSrc, so the cell keeps
		/// its size.
		/// </summary>
		internal static void AddDummyImage(HtmlTableCell cell, double width, double height) {
			cell.Controls.Add(CreateImage(width, height, NavBar.DummyImageSrc));
		}
		/// <summary>
		/// Convert.ToInt32 rounds to the nearest integer, with halves going to the even value, so a
		/// width of 2.5 becomes 2.
		/// </summary>
		internal static HtmlImage CreateImage(double width, double height, string src) {
			HtmlImage img = new HtmlImage();
			img.Src = src;
			img.Height = Convert.ToInt32(height);
			img.Width = Convert.ToInt32(width);
			return img;
		}
		/// <summary>
		/// The attribute is added only for browsers that NavBar.IsAdvancedBrowser accepts; other
		/// browsers get the cell without it.
		/// </summary>
		internal static void SetDummyAttribute(HtmlControl control, string key, string val, BrowserType type) {
			if(NavBar.IsAdvancedBrowser(type))
				control.Attributes.Add(key, val);
		}		
		internal static string ToHtml(double val) {
			return val.ToString();
		}
		/// <summary>
		/// Drops the unit type: Unit.Pixel(5) gives "5", not "5px".
		/// </summary>
		internal static string ToHtml(Unit val) {
			return ToHtml(val.Value);
		}
		internal static string ToHtml(Color color) {
			return System.Drawing.ColorTranslator.ToHtml(color);
		}
		/// <summary>
		/// Falls back to reserve when color is empty, for example an unset BackColor rendered as
		/// white.
		/// </summary>
		internal static string ToHtml(Color color, Color reserve) {
			if(!color.IsEmpty)
				return ToHtml(color);
			return ToHtml(reserve);
		}
		/// <summary>
		/// Adds value to the unit's number and keeps its type, so a 10px unit plus 2 gives "12px".
		/// </summary>
		internal static string EvalUnitStr(Unit u, double value) {
			Unit newValue = new Unit(u.Value + value, u.Type);
			return newValue.ToString();
		}
		#endregion
		#region Properties		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public NavBar Bar { get { return bar; } }
		[DefaultValue(true)]
		public bool AllowDragging {
			get { 
				// The stored key is "AllowMoving", not the property name; a missing entry means
				// dragging is allowed.
				object val = ViewState["AllowMoving"];
				if(val == null)
					return true;
				return (bool)val;
			}
			set { ViewState["AllowMoving"] = value; }
		}
		[DefaultValue(true)]
		public bool AllowCollapseExpand {
			get { 
				object val = ViewState["AllowCollapseExpand"];
				if(val == null)
					return true;
				return (bool)val;
			}
			set { ViewState["AllowCollapseExpand"] = value; }
		}
		[DefaultValue(-1)]
		public int VisibleIndex { 
			// Reports -1 while the group has no owner, even though the field still holds its
			// placeholder.
			get { 
				if(bar != null)
					return visibleIndex;
				return -1; 
			}
			// The early return compares against the field, not the getter. When the group has an
			// owner, the change goes through bar.ChangeVisualIndex; only an unowned group writes
			// the field directly.
			set {
				if(visibleIndex == value)
					return;
				if(bar != null)
					bar.ChangeVisualIndex(this, value);
				else
					SetVisibleIndex(value);
			}
		}
		[DefaultValue(true)]
		public bool Expanded { 
			get { return expanded; }
			// As with VisibleIndex, an owned group lets the bar apply the change through
			// ChangeExpanding instead of setting the field itself.
			set {
				if(expanded == value)
					return;
				if(bar != null)
					bar.ChangeExpanding(this, value);
				else
					SetExpanded(value);
			}
		}
		[DefaultValue("")]
		public string Text {
			get { 
				object val = ViewState["Text"];
				if(val != null)
					return (string)val;
				return "";
			}
			set { ViewState["Text"] = value; }
		}
		[Browsable(false), DefaultValue((string)null), TemplateContainer(typeof(GroupItemCell)), PersistenceMode(PersistenceMode.InnerProperty)]
		public virtual ITemplate GroupItemTemplate {
			get { return groupItemTemplate; }
			set { groupItemTemplate = value; }
		}
		/// <summary>
		/// Created on first use. The change handler is attached and tracking is started right away,
		/// so every later assignment is recorded for SaveViewState and triggers an invalidation.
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
		[MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("DevExpress.Web.NavBar.Design.GroupItemCollectionEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public GroupItemCollection Items {
			get {
				// A collection created after tracking has started must start tracking too, or its
				// changes would be missing from the saved state.
				if(items == null) {
					items = new GroupItemCollection(this);
					if(((IStateManager)this).IsTrackingViewState)
						((IStateManager)items).TrackViewState();
				}
				return items;
			}
		}
		[DefaultValue(false)]
		public bool WrapText {
			// Any non-null entry counts as true. The setter stores null for false, so the default
			// takes no room in view state.
			get { 
				object val = ViewState["WrapText"];
				if(val == null)
					return false;
				return true;
			}
			set {
				if(value)
					ViewState["WrapText"] = true;
				else
					ViewState["WrapText"] = null;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		internal bool Selected { 
			get { return selected; }
			set { selected = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int Index {
			// This is the position in bar.Groups, which can differ from VisibleIndex; it is -1
			// when the group has no owner.
			get {
				if(bar == null)
					return -1;
				return bar.Groups.IndexOf(this);
			}
		}
		internal int ParserIndex {
			get { 
				object index = ViewState["ParserIndex"];
				if(index != null)
					return (int)index;
				return -1;
			}
			// Writes straight to the inner StateBag, so no AfterValueChange fires and setting
			// ParserIndex never invalidates the bar's controls.
			set { ViewState.StateBag["ParserIndex"] = value; }
		}
		/// <summary>
		/// This and the following header properties read bar and bar.HeaderStyle directly, so they
		/// need an owner. Each chooses the collapsed or the expanded variant from
		/// bar.IsExpanded(this), not from the expanded field.
		/// </summary>
		protected internal string HeadCss { get { return bar.IsExpanded(this) ? "clsHead" : "clsHeadClp"; } }
		protected internal string HeadTextCss { get { return bar.IsExpanded(this) ? "clsHeadText" : "clsHeadTextClp"; } }
		/// <summary>
		/// A collapsed header uses CollapsedBorderColor; an expanded one uses the header BackColor
		/// for its border instead.
		/// </summary>
		protected internal string HeadBorderColor {
			get {
				HeaderStyle style = bar.HeaderStyle;
				if(!bar.IsExpanded(this))
					return ToHtml(style.CollapsedBorderColor);
				return ToHtml(style.BackColor);
			}
		}
		protected internal string GetHeadBgColor {
			get {
				HeaderStyle style = bar.HeaderStyle;
				if(!bar.IsExpanded(this))
					return ToHtml(style.CollapsedBackColor);
				return ToHtml(style.BackColor);
			}
		}
		protected internal string LeftImage {
			get {
				HeaderStyle style = bar.HeaderStyle;
				if(!bar.IsExpanded(this))
					return style.LeftCollapsedImage;
				return style.LeftExpandedImage;
			}
		}
		protected internal string DefaultLeftImage {
			get {
				if(!bar.IsExpanded(this))
					return HeaderStyle.DefaultLeftCollapsedImage;
				return HeaderStyle.DefaultLeftExpandedImage;
			}
		}
		protected internal string RightImage {
			get {
				HeaderStyle style = bar.HeaderStyle;
				if(!bar.IsExpanded(this))
					return style.RightCollapsedImage;
				return style.RightExpandedImage;
			}
		}
		protected internal string DefaultRightImage {
			get {
				if(!bar.IsExpanded(this))
					return HeaderStyle.DefaultRightCollapsedImage;
				return HeaderStyle.DefaultRightExpandedImage;
			}
		}
		#endregion
		#region IStateManager implementation
		bool IStateManager.IsTrackingViewState {
			get { return ((IStateManager)ViewState).IsTrackingViewState; }
		}
		/// <summary>
		/// Expects the two-element array built by SaveViewState: element 0 holds the bag state and
		/// element 1 the items state. Items is read only when element 1 is present, which creates
		/// the collection if needed.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) {
			if(savedState != null) {
				object[] states = (object[])savedState;
				((IStateManager)ViewState).LoadViewState(states[0]);
				if(states[1] != null)
					((IStateManager)Items).LoadViewState(states[1]);
			}
		}
		/// <summary>
		/// Returns null when neither part changed, so an untouched group adds nothing to the page's
		/// view state.
		/// </summary>
		object IStateManager.SaveViewState() {
			object state0 = ((IStateManager)ViewState).SaveViewState();
			object state1 = (items != null ? ((IStateManager)items).SaveViewState() : null);
			if(state0 == null && state1 == null) return null;
			return new object[] { state0, state1 };
		}
		/// <summary>
		/// Reading ViewState here may create the bag, which itself calls back into this method.
		/// That second call only repeats TrackViewState on the new bag.
		/// </summary>
		void IStateManager.TrackViewState() {
			((IStateManager)ViewState).TrackViewState();
			if(items != null)
				((IStateManager)items).TrackViewState();
		}		
		#endregion
		public override string ToString() {
			return GetType().Name;
		}
		#region Event Handlers		
		/// <summary>
		/// Raised by the bag only after a value really changes; see the indexer of
		/// NotificationStateBag.
		/// </summary>
		private void OnStateValueChange(object sender, StateEventArgs e) {
			InvalidateBarControls();
		}
		internal void OnItemChanged(object item) {
			InvalidateBarControls();
		}
		private void InvalidateBarControls() {
			if(bar != null)
				bar.InvalidateChildControls();
		}
		#endregion
		internal void SetExpanded(bool value) {
			expanded = value;
		}
		internal void SetVisibleIndex(int value) {
			visibleIndex  = value;
		}
		/// <summary>
		/// Copies only the item template from source; view-state settings and items are not copied.
		/// </summary>
		internal void LoadProperties(Group source) {
			GroupItemTemplate = source.GroupItemTemplate;
		}				
		/// <summary>
		/// The group's own template takes precedence; otherwise the bar-level template is used,
		/// which may itself be null.
		/// </summary>
		internal ITemplate GetActualTemplate(NavBar bar) {
			ITemplate template = GroupItemTemplate;
			if(template != null)
				return template;
			return bar.GroupItemTemplate;						
		}
		internal void SetOwner(NavBar bar) { this.bar = bar; }
		/// <summary>
		/// Joins the type name and Index, for example "Group2". This id links the rendered table to
		/// the client-side handlers OnBarClick, StartDrag and CollapseExpand.
		/// </summary>
		internal string GetClientID() { return GetType().Name + Index.ToString(); }
		internal void AddControls(HtmlTableCell baseCell) {
			Control outerControl = null;
			// At design time a selected group is wrapped in an extra table with an inset grey
			// border. That outer table, not the inner one, is registered in bar.GroupControls.
			if(bar.DesignTime && selected) {
				HtmlTable insetTable = CreateTable(0, 0, -1);
				outerControl = insetTable;
				baseCell.Controls.Add(insetTable);
				baseCell = AddCell(AddRow(insetTable));
				NavBar.AddStyleAttributes(insetTable.Style, new string[,]{{"border", "2px inset #d3d3d3"}, 
					 {"padding-left", "1px"}, {"padding-right", "1px"}});
			}			
			HtmlTable table = CreateDefaultTable();
			if(outerControl == null)
				outerControl = table;
			baseCell.Controls.Add(table);
			table.Width = "100%";
			bar.GroupControls.Add(this, outerControl);
			// Only advanced browsers get the CSS class, the element id and the script handlers for
			// drag and click.
			if(NavBar.IsAdvancedBrowser(bar.BrowserType)) {
				table.Attributes.Add("class", "clsPart");
				SetControlID(table, GetClientID());
				table.Attributes.Add("ondragstart", "OnBarDrag(event)");
				table.Attributes.Add("onclick", "OnBarClick(event,'" + bar.RenderID + "', '" + GetClientID() + "')");
			}
			HtmlTableRow row = AddRow(table);
			HtmlTableCell cell = AddCell(row);
			SetCellSize(cell, Unit.Pixel(1), Unit.Pixel(1));
			cell.ColSpan = 7;
			AddTitle(table);
			// Content is always rendered at run time. At design time it is left out for a
			// collapsed group.
			if(Expanded || !bar.DesignTime)
				AddContent(table);
			row = AddRow(table);
			SetControlID(row, "PartSeparator");
			cell = AddCell(row);
			// Every group except the last gets a separator as tall as GroupSeparatorWidth; with
			// three groups, Index 2 fails 2 < 2 and gets 1px.
			Unit separatorHeight = Index < bar.Groups.Count - 1 ? bar.GroupSeparatorWidth : Unit.Pixel(1);
			SetCellSize(cell, Unit.Pixel(1), separatorHeight);
			cell.ColSpan = 7;
		}
		/// <summary>
		/// Builds four rows whose cells each add up to seven columns. The first row has a 2+3+2 top
		/// border with corners left open, the second 1+1+3+1+1 cells, the third holds the border,
		/// padding, left image, text, right image, padding and border, and the fourth is a
		/// seven-column bottom border.
		/// </summary>
		private void AddTitle(HtmlTable table) {
			string borderColor = HeadBorderColor;
			HtmlTableRow row = AddRow(table);
			HtmlTableCell cell = AddCell(row);
			SetCellSize(cell, Unit.Pixel(1), Unit.Pixel(1));
			cell.ColSpan = 2;
			cell = AddCell(row);
			cell.BgColor = borderColor;
			cell.ColSpan = 3;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
			cell = AddCell(row);
			SetCellSize(cell, Unit.Pixel(1), Unit.Pixel(1));
			cell.ColSpan = 2;
			row = AddRow(table);
			cell = AddCell(row);
			SetCellSize(cell, Unit.Pixel(1), Unit.Pixel(1));
			cell = AddCell(row);
			cell.BgColor = borderColor;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
			cell = AddCell(row);
			cell.ColSpan = 3;
			bar.SetControlStyle(cell, HeadCss);
			AddDummyImage(cell, 1, 1);
			cell = AddCell(row);
			cell.BgColor = borderColor;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
			cell = AddCell(row);
			SetCellSize(cell, Unit.Pixel(1), Unit.Pixel(1));
			row = AddRow(table);
			cell = AddCell(row);
			cell.BgColor = borderColor;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
			cell = AddCell(row);
			bar.SetControlStyle(cell, HeadCss);
			AddDummyImage(cell, 1, 1);
			cell = AddCell(row);
			cell.Align = "left";
			cell.VAlign = "top";
			bar.SetControlStyle(cell, HeadCss);
			// The left image cell is only filled when the header style names a collapsed or
			// expanded left image. GetImagePath also receives the matching default image.
			if(LeftImage.Length > 0) {
				HtmlImage leftImage = new HtmlImage();
				cell.Controls.Add(leftImage);
				SetControlID(leftImage, "LeftImage");
				leftImage.Src = bar.GetImagePath(LeftImage, DefaultLeftImage);
			}
			cell = AddCell(row);
			// A width far larger than any real layout, so this cell takes the free width of the
			// row.
			cell.Width = "3000";
			if(!bar.HeaderHeight.IsEmpty)
				cell.Style.Add("height", bar.HeaderHeight.ToString());
			SetControlID(cell, "TextContent");
			cell.Align = "left";
			cell.VAlign = "middle";
			if(Text.Length > 0) {
				// Without WrapText every space becomes &nbsp;, so the header text stays on one
				// line.
				string wrap = (WrapText ? Text : Text.Replace(" ", "&nbsp;"));
				cell.Controls.Add(new LiteralControl(wrap));
			} else 
				AddDummyImage(cell, 1, 1);
			bar.SetControlStyle(cell, HeadTextCss);
			// An empty string means dragging is off for this group, the browser or the bar, so
			// neither handler nor move cursor is added.
			string dragValue = GetStartDragValue(AllowDragging);
			if(dragValue.Length > 0) {
				cell.Attributes.Add("onmousedown", dragValue);
				cell.Style.Add("cursor", "move");
			}
			cell = AddCell(row);
			cell.Align = "right";
			cell.VAlign = "top";
			bar.SetControlStyle(cell, HeadCss);
			HtmlControl rightImage = GetRightImageControl();
			cell.Controls.Add(rightImage);
			cell = AddCell(row);
			bar.SetControlStyle(cell, HeadCss);
			AddDummyImage(cell, 1, 1);
			cell = AddCell(row);
			cell.BgColor = borderColor;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
			row = AddRow(table);
			cell = AddCell(row);
			cell.BgColor = borderColor;
			cell.ColSpan = 7;
			AddDummyImage(cell, 1, 1);
			SetDummyAttribute(cell, "class", "clsBorder", bar.BrowserType);
		}
		/// <summary>
		/// Returns "" unless the group allows the event, the browser is advanced and
		/// bar.EnableDragging is set. The trailing "return false" is part of the generated
		/// onmousedown script.
		/// </summary>
		private string GetStartDragValue(bool allowEvent) {
			if(!allowEvent || !NavBar.IsAdvancedBrowser(bar.BrowserType) || !bar.EnableDragging)
				return "";
			return string.Format("StartDrag(event,'{0}','{1}');return false",
				bar.RenderID, GetClientID());
		}
		/// <summary>
		/// Returns the bare image when collapse/expand is disabled. Otherwise it wraps the image,
		/// with its border set to 0, in an anchor that runs CollapseExpand on mousedown.
		/// </summary>
		private HtmlControl GetRightImageControl() {
			HtmlImage img = new HtmlImage();
			SetControlID(img, "RightImage");
			img.Src = bar.GetImagePath(RightImage, DefaultRightImage);
			string collapseExpandStr = GetCollapseExpandValue(AllowCollapseExpand);
			if(collapseExpandStr.Length == 0)
				return img;
			HtmlAnchor anchor = new HtmlAnchor();
			img.Border = 0;
			anchor.Controls.Add(img);
			anchor.Attributes.Add("onmousedown", collapseExpandStr);
			anchor.Attributes.Add("onmouseover", "return true;");			
			anchor.Style.Add("cursor", "hand");
			anchor.Style.Add("cursor", "pointer");
			return anchor;
		}
		/// <summary>
		/// Follows the same three-part rule as GetStartDragValue, with bar.EnableExpanding in place
		/// of EnableDragging.
		/// </summary>
		private string GetCollapseExpandValue(bool allowEvent) {
			if(!allowEvent || !NavBar.IsAdvancedBrowser(bar.BrowserType) || !bar.EnableExpanding)
				return "";
			return string.Format("CollapseExpand('{0}','{1}')", 
				bar.RenderID, GetClientID());
		}
		/// <summary>
		/// The content row is a border cell, the five-column group content and a border cell, seven
		/// columns in all. The border cells use the header BackColor and bar.RenderBorderWidth.
		/// </summary>
		private void AddContent(HtmlTable baseTable) {
			HtmlTableRow row = AddRow(baseTable);
			SetControlID(row, "PartContent");
			HtmlTableCell cell = AddCell(row);
			cell.BgColor = ToHtml(bar.HeaderStyle.BackColor);
			AddDummyImage(cell, bar.RenderBorderWidth, 1);
			AddGroupContent(row);
			cell = AddCell(row);
			cell.BgColor = ToHtml(bar.HeaderStyle.BackColor);
			AddDummyImage(cell, bar.RenderBorderWidth, 1);
			row = AddRow(baseTable);
			SetControlID(row, "PartBottomBorder");
			cell = AddCell(row);
			cell.ColSpan = 7;
			cell.BgColor = ToHtml(bar.HeaderStyle.BackColor);
			AddDummyImage(cell, 1, bar.RenderBorderWidth);
		}
		/// <summary>
		/// Each item renders itself into the inner table, in collection order. A spacer row of
		/// bar.SeparatorWidth follows the items.
		/// </summary>
		private void AddGroupContent(HtmlTableRow baseRow) {
			HtmlTableCell baseCell = new HtmlTableCell();
			baseRow.Cells.Add(baseCell);			
			baseCell.ColSpan = 5;
			baseCell.Width = "3000";
			baseCell.VAlign = "top";
			if(bar.HorizontalAlign != HorizontalAlign.NotSet)
				baseCell.Align = bar.HorizontalAlign.ToString().ToLower();
			baseCell.BgColor = ToHtml(bar.BackColor, Color.White);
			HtmlTable groupTable = CreateDefaultTable();
			baseCell.Controls.Add(groupTable);
			groupTable.Width = "100%";
            foreach(GroupItem item in Items)
				item.AddControls(groupTable, bar, this);
			HtmlTableRow row;
			{
				row = CreateSpaceRow(bar.SeparatorWidth);
				groupTable.Rows.Add(row);
				// DataBind runs on the inner table only when the group or the bar has an item
				// template.
				if(GroupItemTemplate != null || bar.GroupItemTemplate != null)
					groupTable.DataBind();
			}
		}
	}
	internal class StateEventArgs: EventArgs {
		private string key;
		private object val;
		public string Key { get { return key; } }
		public object Value { get { return val; } }
		internal StateEventArgs(string key, object val) {
			this.key = key;
			this.val = val;
		}
	}
    /// <summary>
    /// Wraps a StateBag so that assignments made through the indexer raise AfterValueChange. Writes
    /// made through the exposed StateBag property raise nothing.
    /// </summary>
    internal class NotificationStateBag : IStateManager {
        private StateBag stateBag;
        public StateBag StateBag { get { return stateBag; } }
		private StateValueChangeHandler afterValueChange;
		public event StateValueChangeHandler AfterValueChange {
			add { afterValueChange += value; }
			remove { afterValueChange -= value; }
		}
        private void OnAfterValueChange(StateEventArgs e) {
			if(afterValueChange != null)
				afterValueChange(this, e);
		}
        public object this[string key] { 
			get { return stateBag[key]; }
			set {
				// Compares with Equals, so assigning the current value, or null to a missing key,
				// neither stores anything nor raises the event.
				if(!Equals(stateBag[key], value)) {
					stateBag[key] = value;
					OnAfterValueChange(new StateEventArgs(key, value));
				}
			}
		}
        public NotificationStateBag() {
			this.stateBag = new StateBag();
		}
		bool IStateManager.IsTrackingViewState {
			get { return ((IStateManager)stateBag).IsTrackingViewState; }
		}
		void IStateManager.LoadViewState(object savedState) {
			((IStateManager)stateBag).LoadViewState(savedState);
		}
		object IStateManager.SaveViewState() {
            return ((IStateManager)stateBag).SaveViewState();
        }
		void IStateManager.TrackViewState() {
			((IStateManager)stateBag).TrackViewState();
		}
    }
}
