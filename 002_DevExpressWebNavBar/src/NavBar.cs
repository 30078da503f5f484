/*
 * Builds a collapsible group navigation control for ASP.NET Web Forms and keeps its expand and
 * order state in step between server and browser. On load, view state and two posted hidden fields
 * restore each group's state. On pre-render the child table is rebuilt from the groups whose
 * visible index is non-negative, in visible-index order, and per-instance and shared client
 * scripts are registered. Render writes a per-control style block, the hidden state fields and the
 * table. Browser postbacks reach RaisePostBackEvent as key=value strings that raise the
 * Before/After server events. A controlsCreated flag, cleared by most setters, decides when the
 * hierarchy has to be rebuilt.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.ComponentModel.Design;
using DevExpress.Web.NavBar.Internal;

namespace DevExpress.Web.NavBar
{
	/// <summary>
	/// Implements IPostBackEventHandler so client postbacks are routed to RaisePostBackEvent, and
	/// INamingContainer so child control IDs are scoped under this control's UniqueID.
	/// </summary>
	[
	Designer("DevExpress.Web.NavBar.Design.BarControlDesigner, " + DesignDllName),
	ToolboxData("<{0}:NavBar runat=server></{0}:NavBar>"),
	DefaultProperty("Groups"),
	TypeConverter("DevExpress.Web.NavBar.Design.NavBarConverter, " + DesignDllName),
	LicenseProvider(typeof(NavBarLicenseProvider))
	]
	public class NavBar: WebControl, IPostBackEventHandler, INamingContainer
	{
		#region static
		/// <summary>
		/// Acts as the "no handler" value: the client-proc getters return it when nothing is
		/// stored, and GetScriptCode emits no assignment for a proc equal to it.
		/// </summary>
		internal const string DefaultClientProc = "function (sender, element) {}";
		internal const string DesignDllName = "DevExpress.Web.NavBar.v6.1.Design";
		[ThreadStatic]
		internal static string DummyImageSrc = "1x1.gif";
		internal const string DefaultImagesPath = "";
		internal const string DefaultFilesPath = "";
		/// <summary>
		/// Resolves the shared spacer image through GetImagePath, so it follows ImageFilesPath in
		/// the same way as every other image.
		/// </summary>
		private static void SetDummyImageSrc(NavBar bar) {
			DummyImageSrc = bar.GetImagePath("1x1.gif", "1x1.gif");
		}
		#endregion
		#region Properties
		/// <summary>
		/// Only true is stored; false clears the entry, so the default costs no view state. The
		/// setter applies the rule at once through DoAutoCollapse, which does nothing while Page is
		/// still null.
		/// </summary>
		[Category("Behavior"), DefaultValue(false)] 
		public bool AutoCollapse { 
			get {
				object res = ViewState["AutoCollapse"];
				if(res == null)
					return false;
				return (bool)res;
			}
			set {
				if(value)
					ViewState["AutoCollapse"] = value;
				else
					ViewState["AutoCollapse"] = null;
				DoAutoCollapse();
			}
		}
		/// <summary>
		/// Stored inversely to AutoCollapse: only false is kept and true clears the key. For
		/// example, setting false and then true leaves ViewState with no "EnableClientState" entry,
		/// and the getter returns true.
		/// </summary>
		[DefaultValue(true), Category("Behavior")]
		public bool EnableClientState {
			get {
				object res = ViewState["EnableClientState"];
				if(res == null)
					return true;
				return (bool)res;
			}
			set {
				if(value)
					ViewState["EnableClientState"] = null;
				else
					ViewState["EnableClientState"] = value;
			}
		}
		[DefaultValue(true), Category("Behavior")]
		public bool EnableDragging {
			get {
				object res = ViewState["EnableDragging"];
				if(res == null)
					return true;
				return (bool)res;
			}
			set {
				if(value)
					ViewState["EnableDragging"] = null;
				else
					ViewState["EnableDragging"] = value;
			}
		}
		[DefaultValue(true), Category("Behavior")]
		public bool EnableExpanding {
			get {
				object res = ViewState["EnableExpanding"];
				if(res == null)
					return true;
				return (bool)res;
			}
			set {
				if(value)
					ViewState["EnableExpanding"] = null;
				else
					ViewState["EnableExpanding"] = value;
			}
		}
		[Browsable(false), DefaultValue(null), 
		PersistenceMode(PersistenceMode.InnerProperty), 
		TemplateContainer(typeof(GroupItemCell))]
		public virtual ITemplate GroupItemTemplate {
			get { return groupItemTemplate; }
			set { groupItemTemplate = value; }
		}
		[Editor("DevExpress.Web.NavBar.Design.GroupCollectionEditor, " + NavBar.DesignDllName, typeof(System.Drawing.Design.UITypeEditor)), 
		MergableProperty(false), PersistenceMode(PersistenceMode.InnerProperty)]
		public GroupCollection Groups { get { return groups; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
		NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), Category("Style")]
		public HeaderStyle HeaderStyle { get { return headerStyle; } }

		/// <summary>
		/// Layout setters go through SetViewStateItem, so a change also marks the child controls
		/// for rebuilding on the next CreateControlHierarchy.
		/// </summary>
		[DefaultValue(typeof(Unit), ""), Category("Layout")]
		public Unit HeaderHeight {
			get {
				object res = ViewState["HeaderHeight"];
				if(res == null)
					return Unit.Empty;
				return (Unit)res;
			}
			set { SetViewStateItem("HeaderHeight", value); }
		}
		/// <summary>
		/// The getter's fallback must match the DefaultValue attribute, or the designer will
		/// persist a value that equals the runtime default.
		/// </summary>
		[DefaultValue(typeof(Unit), "1px"), Category("Layout")]
		public Unit GroupSeparatorWidth {
			get {
				object res = ViewState["GroupSeparatorWidth"];
				if(res == null)
					return new Unit("1px");
				return (Unit)res;
			}
			set { SetViewStateItem("GroupSeparatorWidth", value); }
		}
		[DefaultValue(typeof(Unit), "20px"), Category("Layout")]
		public Unit LeftItemIndent {
			get {
				object res = ViewState["LeftItemIndent"];
				if(res == null)
					return new Unit("20px");
				return (Unit)res;
			}
			set { SetViewStateItem("LeftItemIndent", value); }
		}
		[DefaultValue(typeof(Unit), "3px"), Category("Layout")]
		public Unit SeparatorWidth {
			get {
				object res = ViewState["SeparatorWidth"];
				if(res == null)
					return new Unit("3px");
				return (Unit)res;
			}
			set { SetViewStateItem("SeparatorWidth", value); }
		}
		[DefaultValue(HorizontalAlign.NotSet), Category("Layout")]
		public HorizontalAlign HorizontalAlign {
			get {
				object res = ViewState["HorizontalAlign"];
				if(res == null)
					return HorizontalAlign.NotSet;
				return (HorizontalAlign)res;
			}
			set { SetViewStateItem("HorizontalAlign", value); }
		}
		internal bool DesignTime { 
			get { return DesignMode; } 
		}
		/// <summary>
		/// Combines one flag for each server event pair that has at least one handler attached. For
		/// example, handlers on only BeforeExpand and GroupItemClick give Expand | ItemClick.
		/// GetScriptCode sends this value to the client as bar.action.
		/// </summary>
		Action Action {
			get {
				Action res = DevExpress.Web.NavBar.Action.None;
				if(ExistEvents(new object[] { BeforeExpandEvent, AfterExpandEvent }))
					res |= DevExpress.Web.NavBar.Action.Expand;
				if(ExistEvents(new object[] { BeforeCollapseEvent, AfterCollapseEvent }))
					res |= DevExpress.Web.NavBar.Action.Collapse;
				if(ExistEvents(new object[] { BeforeOrderChangeEvent, AfterOrderChangeEvent }))
					res |= DevExpress.Web.NavBar.Action.Order;
				if(ExistsEvent(GroupItemClickEvent))
					res |= DevExpress.Web.NavBar.Action.ItemClick;
				return res;
			}
		}
		internal BrowserType BrowserType { get { return browserType; } }
		/// <summary>
		/// Colour overrides only clear controlsCreated; the generated style table picks up the new
		/// colour when the hierarchy is next built.
		/// </summary>
		[ DefaultValue(typeof(Color), "WhiteSmoke")		]
		public override Color BackColor { 
			get { return base.BackColor; }
			set {
				base.BackColor = value;
				InvalidateChildControls();
			}
		}
		[DefaultValue(typeof(Color), "Silver")]
		public override System.Drawing.Color ForeColor {
			get { return base.ForeColor; }
			set{
				base.ForeColor = value;
				InvalidateChildControls();
			}
		}
		[Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, " + DesignDllName, typeof(UITypeEditor)), DefaultValue("")] 
		public string DefaultItemImage {
			get { return defaultItemImage; }
			set {
				defaultItemImage = value;
				InvalidateChildControls();
			}
		}
		[DefaultValue(""), Category("Appearance")] 
		public string ItemCssClass { 
			get { return itemCssClass; }
			set { itemCssClass = value; }
		}
		/// <summary>
		/// An unset Width renders as 288 pixels, because Unit(int) is a pixel unit.
		/// </summary>
		internal Unit RenderWidth {
			get { if(!Width.IsEmpty) return Width; return new Unit(288); }
		}
		/// <summary>
		/// An unset BorderWidth counts as 1; otherwise the numeric value is taken without regard to
		/// its unit type.
		/// </summary>
		internal double RenderBorderWidth {
			get { 
				Unit bw = BorderWidth;
				if(!bw.IsEmpty) return BorderWidth.Value; 
				return 1;
			}
		}
		/// <summary>
		/// Maps each Group to the WebControl built for it. LoadUserData uses the map to move those
		/// controls after posted state changes visible indexes, and CreateControlHierarchy clears
		/// it before each rebuild.
		/// </summary>
		readonly Hashtable groupControls = new Hashtable();
		internal Hashtable GroupControls { get { return groupControls; } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty { get { return groups == null || groups.Count == 0; } }
		/// <summary>
		/// A group counts as shown when its VisibleIndex is zero or more. With none shown,
		/// OnPreRender registers no script and Render writes nothing.
		/// </summary>
		internal bool HasVisibleChildren {
			get {
				if(groups != null)
					foreach(Group group in groups)
						if(group.VisibleIndex >= 0) return true;
				return false;
			}
		}
		/// <summary>
		/// Holds raw JavaScript function text. GetScriptCode concatenates it verbatim into the
		/// startup script.
		/// </summary>
		[DefaultValue(DefaultClientProc), Category("Client events")] 
		public string ItemClickProc { 
			get { 
				object res = ViewState["ItemClickProc"];
				if(res == null)
					return DefaultClientProc;
				return (string)res;
			}
			set{ ViewState["ItemClickProc"] = value; }
		}
		[DefaultValue(DefaultClientProc), Category("Client events")] 
		public string GroupVisibleIndexChangingProc { 
			get { 
				object res = ViewState["VisibleIndexChangingProc"];
				if(res == null)
					return DefaultClientProc;
				return (string)res;
			}
			set{ ViewState["VisibleIndexChangingProc"] = value; }
		}
		[DefaultValue(DefaultClientProc), Category("Client events")] 
		public string GroupVisibleIndexChangedProc { 
			get { 
				object res = ViewState["VisibleIndexChangedProc"];
				if(res == null)
					return DefaultClientProc;
				return (string)res;
			}
			set{ ViewState["VisibleIndexChangedProc"] = value; }
		}
		[DefaultValue(DefaultClientProc), Category("Client events")] 
		public string GroupExpandStateChangingProc {
			get { 
				object res = ViewState["ExpandStateChangingProc"];
				if(res == null)
					return DefaultClientProc;
				return (string)res;
			}
			set{ ViewState["ExpandStateChangingProc"] = value; }
		}
		[DefaultValue(DefaultClientProc), Category("Client events")] 
		public string GroupExpandStateChangedProc { 
			get { 
				object res = ViewState["ExpandStateChangedProc"];
				if(res == null)
					return DefaultClientProc;
				return (string)res;
			}
			set{ ViewState["ExpandStateChangedProc"] = value; }
		}
		[DefaultValue(DefaultImagesPath)] 
		public string ImageFilesPath { 
			get { 
				object res = ViewState["ImageFilesPath"];
				if(res == null)
					return DefaultImagesPath;
				return (string)res;
			}
			set{ SetViewStateItem("ImageFilesPath", value); }
		}
		[DefaultValue(DefaultFilesPath)] 
		public string ScriptFilesPath { 
			get { 
				object res = ViewState["ScriptFilesPath"];
				if(res == null)
					return DefaultFilesPath;
				return (string)res;
			}
			set{ SetViewStateItem("ScriptFilesPath", value); }
		}
		/// <summary>
		/// Doubles every colon in UniqueID, for example "Page:Bar" becomes "Page::Bar". The table,
		/// state, old-state and layout IDs append fixed suffixes to this value, so server and
		/// client can derive the same IDs.
		/// </summary>
		internal string RenderID { get { return ReplaceColon(UniqueID); } }
		internal string TableID { get { return RenderID + "_table";  } }
		internal string StateID { get { return RenderID + "_state"; } }
		internal string OldStateID { get { return RenderID + "_oldState"; } }
		internal string LayoutID { get { return RenderID + "_layout"; } }

		#endregion
		#region Events
		/// <summary>
		/// Each object is an identity key into the base Events list. A key is shared across
		/// instances, while each control keeps its own handlers.
		/// </summary>
		static readonly object BeforeExpandEvent = new object();
		static readonly object AfterExpandEvent = new object();
		static readonly object BeforeCollapseEvent = new object();
		static readonly object AfterCollapseEvent = new object();
		static readonly object BeforeOrderChangeEvent = new object();
		static readonly object AfterOrderChangeEvent = new object();
		static readonly object GroupItemClickEvent = new object();
		static readonly object ItemRowCreatedEvent = new object();
		public event ItemRowEventHandler ItemRowCreated {
			add {	Events.AddHandler(ItemRowCreatedEvent, value);	}
			remove{	Events.RemoveHandler(ItemRowCreatedEvent, value);	}
		}
		public event GroupCancelEventHandler BeforeExpand {
			add {	Events.AddHandler(BeforeExpandEvent, value);	}
			remove{	Events.RemoveHandler(BeforeExpandEvent, value);	}
		}
		public event GroupEventHandler AfterExpand {
			add {	Events.AddHandler(AfterExpandEvent, value);	}
			remove{	Events.RemoveHandler(AfterExpandEvent, value);	}
		}
		public event GroupCancelEventHandler BeforeCollapse {
			add {	Events.AddHandler(BeforeCollapseEvent, value);	}
			remove{	Events.RemoveHandler(BeforeCollapseEvent, value);	}
		}
		public event GroupEventHandler AfterCollapse {
			add {	Events.AddHandler(AfterCollapseEvent, value);	}
			remove{	Events.RemoveHandler(AfterCollapseEvent, value);	}
		}
		public event OrderCancelEventHandler BeforeOrderChange {
			add {	Events.AddHandler(BeforeOrderChangeEvent, value);	}
			remove{	Events.RemoveHandler(BeforeOrderChangeEvent, value);	}
		}
		public event OrderEventHandler AfterOrderChange {
			add {	Events.AddHandler(AfterOrderChangeEvent, value);	}
			remove{	Events.RemoveHandler(AfterOrderChangeEvent, value);	}
		}
		public event GroupItemEventHandler GroupItemClick {
			add {	Events.AddHandler(GroupItemClickEvent, value);	}
			remove{	Events.RemoveHandler(GroupItemClickEvent, value);	}
		}
		/// <summary>
		/// Internal so that code building the item rows can raise it. The other Do* raisers are
		/// called only from RaisePostBackEvent.
		/// </summary>
		internal void DoItemRowCreated(ItemRowEventArgs e) {
			ItemRowEventHandler handler = (ItemRowEventHandler)Events[ItemRowCreatedEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoBeforeExpand(GroupCancelEventArgs e) {
			GroupCancelEventHandler handler = (GroupCancelEventHandler)Events[BeforeExpandEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoAfterExpand(GroupEventArgs e) {
			GroupEventHandler handler = (GroupEventHandler)Events[AfterExpandEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoBeforeCollapse(GroupCancelEventArgs e) {
			GroupCancelEventHandler handler = (GroupCancelEventHandler)Events[BeforeCollapseEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoAfterCollapse(GroupEventArgs e) {
			GroupEventHandler handler = (GroupEventHandler)Events[AfterCollapseEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoBeforeOrderChange(OrderCancelEventArgs e) {
			OrderCancelEventHandler handler = (OrderCancelEventHandler)Events[BeforeOrderChangeEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoAfterOrderChange(OrderEventArgs e) {
			OrderEventHandler handler = (OrderEventHandler)Events[AfterOrderChangeEvent];
			if(handler != null)
				handler(this, e);
		}
		void DoGroupItemClick(GroupItemEventArgs e) {
			GroupItemEventHandler handler = (GroupItemEventHandler)Events[GroupItemClickEvent];
			if(handler != null)
				handler(this, e);
		}
		/// <summary>
		/// Returns true when any one of the keys has a handler, so Action sets a flag if either the
		/// Before or the After event is handled.
		/// </summary>
		bool ExistEvents(object[] keys) {
			foreach(object key in keys) {
				if(ExistsEvent(key))
					return true;
			}
			return false;
		}
		bool ExistsEvent(object key) {
			return Events[key] != null;
		}
		#endregion
		GroupCollection groups;
		HeaderStyle headerStyle;
		ITemplate groupItemTemplate;
		BrowserType browserType;
		bool controlsCreated;
		string defaultItemImage = String.Empty;
		string itemCssClass = String.Empty;
		/// <summary>
		/// The colour setters run before headerStyle and groups exist. That works because
		/// InvalidateChildControls only clears a flag.
		/// </summary>
		public NavBar() {
			LicenseHelper.CheckLicense();
			BackColor = Color.WhiteSmoke;
			ForeColor = Color.Silver;
			headerStyle = new HeaderStyle(this);
			groups = new GroupCollection(this);
		}
		/// <summary>
		/// Clears the flag first, because CreateControlHierarchy returns at once while
		/// controlsCreated is true. The call therefore always rebuilds, discarding existing child
		/// controls.
		/// </summary>
		public void CreateControls() {
			controlsCreated = false;
			CreateControlHierarchy(true);
		}
		/// <summary>
		/// StreamWriter(fileName) creates or overwrites the file, and the persisted markup replaces
		/// any earlier content.
		/// </summary>
		public void WriteXML(string fileName) {
			System.IO.StreamWriter writer = new System.IO.StreamWriter(fileName);
			XmlSerialize(writer);
			writer.Flush();
			writer.Close();
		}
		/// <summary>
		/// The control's ID is captured before deserializing and restored afterwards, so the loaded
		/// document cannot rename the control.
		/// </summary>
		public void ReadXML(string fileName, string srcID) {
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(fileName);
			string id = ID;
			XmlDeserialize(doc, srcID);
			ID = id;
			if(Site != null) {
				// Inside a designer, raises a component-changed notification for the Groups
				// property, so the designer registers the change to Groups.
				System.ComponentModel.Design.IComponentChangeService serv = Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
				serv.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["Groups"], null, null);
			}
		}
		protected void XmlSerialize(System.IO.TextWriter writer) {
			ControlPersister.PersistControl(writer, this);
		}
		protected void XmlDeserialize(System.Xml.XmlDocument doc, string id) {
			Accessor.ResetObject(this);
			ControlPersister.ParseObject(doc, this, "ID", id);
		}
		/// <summary>
		/// Every view-state backed layout or path setter funnels through here, so any change forces
		/// a rebuild.
		/// </summary>
		void SetViewStateItem(string key, object value) {
			ViewState[key] = value;
			InvalidateChildControls();
		}
		public void LoadControlState(object savedState) { LoadViewState(savedState); }
		public object SaveControlState() { return SaveViewState(); }
		/// <summary>
		/// Applies a posted "clientID=value;..." string to the groups through SetUserData. A
		/// missing parameter leaves groups unchanged.
		/// </summary>
		protected void LoadUserData(string paramName) {
			if(groups != null) {
				string s = Page.Request.Params[paramName];
				if(s != null) {
					string[,] array = ParseUserData(s);
					groups.SetUserData(array);
				}
				// When controls already exist, each group's control is re-added to its parent at
				// its visible index. This reorders the rendered groups to match the posted order
				// without a full rebuild.
				if(controlsCreated) {
					for(int i = 0; i < Groups.Count; i++) {
						WebControl control = GroupControls[Groups[i]] as WebControl;
						if(control != null) {
							Control parent = control.Parent;
							if(parent != null) 
								parent.Controls.AddAt(Groups[i].VisibleIndex, control);
						}
					}
				}
			}
		}
		/// <summary>
		/// Expects the two-element array written by SaveViewState: base state at index 0 and group
		/// state at index 1. A null savedState skips both, including the posted old state.
		/// </summary>
		protected override void LoadViewState(object savedState) {
			if(savedState != null) {
				object[] myState = (object[])savedState;
				base.LoadViewState(myState[0]);

				if (myState[1] != null)
					((IStateManager) Groups).LoadViewState(myState[1]);

				// Applies the old-state field during view-state load. OnLoad applies the StateID
				// field afterwards, so the second posted value is the one that remains.
				LoadUserData(OldStateID);
			}
		}

		/// <summary>
		/// Returns null when neither part has changes, so an unchanged control adds nothing to the
		/// page's view state.
		/// </summary>
		protected override object SaveViewState() {
			object baseState = base.SaveViewState();
			object groupState = (groups != null) ? ((IStateManager) groups).SaveViewState() : null;
			if ((baseState == null) && (groupState == null)) {  //  Nothing to save.
				return null;
			}
			return new object[2]{baseState, groupState};
		}
		/// <summary>
		/// Groups and the header style start tracking together with the control. Only changes made
		/// after this point are saved.
		/// </summary>
		protected override void TrackViewState() {
			base.TrackViewState();
			((IStateManager) groups).TrackViewState();
			((IStateManager) headerStyle).TrackViewState();
		}
		/// <summary>
		/// Returns without work while controlsCreated is set. With recreate false, existing child
		/// controls are kept and the new table is added after them.
		/// </summary>
		protected void CreateControlHierarchy(bool recreate) {
			if(controlsCreated) return;
			GroupControls.Clear();
			// The image URL is stored in a thread-static field, so it is shared by every NavBar
			// instance that builds its controls on this thread.
			SetDummyImageSrc(this);
			if(recreate)
				Controls.Clear();
			// Sorting and renumbering come first, so the table's group order and each group's
			// VisibleIndex agree. styleHT is built only when some group is visible, which is the
			// same condition Render checks before using it.
			ArrayList visGroups = CreateVisGroupCollection();
			ValidateVisualIndex(visGroups);
			if(visGroups.Count > 0) {
				styleHT = CreateStyleHT();
				Control control = CreateControlHierarchy(visGroups);
				Controls.Add(control);
			}
			controlsCreated = true;
		}
		/// <summary>
		/// Rebuilds the hierarchy after all postback changes are applied, so the rendered table
		/// reflects the final group state.
		/// </summary>
		protected override void OnPreRender(EventArgs e) {
			base.OnPreRender(e);
			CreateControls();
			if(HasVisibleChildren) {
				RegisterClientScript();
				// Requesting a postback reference makes the page emit its postback script, which
				// the client bar needs in order to post events back to this control.
				Page.ClientScript.GetPostBackEventReference(this, "");
			}
		}
		const string trialScriptKey = "TrialScript";
		/// <summary>
		/// The script key is registered against the Page type, so the overlay is written once per
		/// page however many bars fail the license check.
		/// </summary>
		protected void RegisterTrialClientScript() {
			if(!Page.ClientScript.IsClientScriptBlockRegistered(typeof(Page), trialScriptKey)) {
				string script = "<div style='Z-INDEX:30000;POSITION:absolute;LEFT:0;TOP:0;filter:alpha(opacity=50);'>" + 
					"<table cellpadding=5 cellspacing=0 border=0 align=center width=700><tr><td>"+ 
					"This application was created using the TRIAL version of the ASPxNavigation Suite. Visit <a href=\"http://www.vendor.example/\">www.vendor.example</a> to obtain a licensed copy."+
					"</td></tr></table></div>";
				Page.ClientScript.RegisterClientScriptBlock(typeof(Page), trialScriptKey, script);
			}
		}
		/// <summary>
		/// Script output depends on the browser class. Advanced browsers get the image-path
		/// function, a per-instance startup script, and a shared block of stylesheet, script files
		/// and drag span. NS4 and Opera 6 get only the stylesheet link.
		/// </summary>
		protected virtual void RegisterClientScript() {
			if(IsAdvancedBrowser(BrowserType)) {
				string containsImages = String.Format(codeFormat, GetDefaultImageScriptCode());
				Page.ClientScript.RegisterClientScriptBlock(typeof(Page), "DefaultImagePath", containsImages);

				string code = String.Format(codeFormat, GetScriptCode());
				// The key includes ClientID, so each bar on a page registers its own startup
				// script.
				Page.ClientScript.RegisterStartupScript(this.GetType(), barScriptKey+ClientID+"Startup", code);

				// The shared files are registered once per page, keyed by type and barScriptKey,
				// so several bars do not duplicate them.
				if(!Page.ClientScript.IsClientScriptBlockRegistered(typeof(NavBar), barScriptKey)) {
					code = String.Format(linkFormat, GetScriptPath("NavBar.css")) + 
						String.Format(scriptFormat, GetScriptPath("CorLib.js")) +
						String.Format(scriptFormat, GetScriptPath("NavBar.js")) + 
						"<span id='DragWindow' class='clsDragWindow'></span>";
				Page.ClientScript.RegisterClientScriptBlock(typeof(NavBar), barScriptKey, code);
				}
			}else if(!Page.ClientScript.IsClientScriptBlockRegistered(barScriptKey)) {
				string link = String.Format(linkFormat, GetScriptPath("NavBar.css"));
				Page.ClientScript.RegisterClientScriptBlock(this.GetType(), barScriptKey, link);
			}
			if(!LicenseHelper.CheckLicense())
				RegisterTrialClientScript();
		}
		/// <summary>
		/// Returns before writing anything when no group is visible. In design mode it rebuilds the
		/// hierarchy instead of writing styles and hidden fields.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) {
			if(!HasVisibleChildren) return;
			// For NS4, NS5 and Opera 6, output goes through a new HtmlTextWriter wrapped around
			// the underlying writer instead of the supplied writer.
			HtmlTextWriter tw = (BrowserType == BrowserType.NS5 || BrowserType == BrowserType.NS4 ||
				BrowserType == BrowserType.OP6) ? new HtmlTextWriter(writer.InnerWriter) : writer;
			if(DesignMode) {
				controlsCreated = false;
				CreateControlHierarchy(true);
			}
			else {
				RenderStyles(styleHT, tw);
				// Writes the same current state into two hidden fields. On the next postback,
				// LoadViewState applies the OldStateID value and OnLoad then applies the StateID
				// value.
				HtmlInputHidden tempHidden = new HtmlInputHidden();
				tempHidden.ID = StateID;
				tempHidden.Name = tempHidden.ID;
				tempHidden.Value = GetClientState();
				tempHidden.RenderControl(tw);
				tw.WriteLine("");

				tempHidden = new HtmlInputHidden();
				tempHidden.ID = OldStateID;
				tempHidden.Name = tempHidden.ID;
				tempHidden.Value = GetClientState();
				tempHidden.RenderControl(tw);
				tw.WriteLine("");
			}
			base.RenderContents(tw);
		}
		/// <summary>
		/// Serializes each visible group in order as clientID=open or clientID=close. For example,
		/// groups with client IDs a (expanded) and b (collapsed) give "a=open;b=close;", the format
		/// ParseUserData reads back.
		/// </summary>
		string GetClientState() {
			ArrayList visGroups = CreateVisGroupCollection();
			ValidateVisualIndex(visGroups);
			string s = "";
			foreach(Group group in visGroups) {
				string state = group.Expanded ? "open" : "close";
				s = s + group.GetClientID() + "=" + state + ";";
			}
			return s;
		}
		/// <summary>
		/// Keeps groups with a non-negative VisibleIndex and sorts them with VisualGroupComparer.
		/// The result is a new list, so callers may reorder it freely.
		/// </summary>
		ArrayList CreateVisGroupCollection() {
			ArrayList list = new ArrayList();
			foreach(Group group in groups)
				if(group.VisibleIndex >= 0)
					list.Add(group);
			list.Sort(new VisualGroupComparer());
			return list;
		}
		/// <summary>
		/// Renumbers the sorted groups to consecutive indexes. For example, visible indexes 2, 5
		/// and 9 become 0, 1 and 2.
		/// </summary>
		void ValidateVisualIndex(ArrayList array) {
			for(int i = 0; i < array.Count; i++) {
				((Group)array[i]).SetVisibleIndex(i);
			}
		}
		internal void ValidateVisualIndex() {
			ArrayList visGroups = CreateVisGroupCollection();
			ValidateVisualIndex(visGroups);
		}
		/// <summary>
		/// With AutoCollapse on, the first expanded group stays open and every other group is
		/// closed. If no group is expanded, the first group is opened, and with no groups nothing
		/// changes.
		/// </summary>
		internal void DoAutoCollapse() {
			if(!AutoCollapse || Page == null) return;
			Group expandedGroup = null;
			for(int i = 0; i < Groups.Count; i++) {
				if(Groups[i].Expanded) {
					expandedGroup = Groups[i];
					break;
				}
			}
			if(expandedGroup != null)	{
				ChangeExpanding(expandedGroup, true);				
			}
			else {
				if(Groups.Count > 0) {
					ChangeExpanding(Groups[0], true);
				}
			}
		}
		/// <summary>
		/// With AutoCollapse on, expanding one group collapses all others, while a request to
		/// collapse leaves every group unchanged. Without AutoCollapse, only the given group
		/// changes.
		/// </summary>
		internal void ChangeExpanding(Group group, bool expanded) {
			if(AutoCollapse) {
				if(expanded) {
					for(int i = 0; i < Groups.Count; i++) {
						if(Groups[i] != group)
							Groups[i].SetExpanded(false);
						else
							Groups[i].SetExpanded(true);
					}
				}
			}
			else {
				group.SetExpanded(expanded);
			}
		}
		/// <summary>
		/// Moves a group within the visible order and renumbers the list. For example, with A, B
		/// and C at 0, 1 and 2, moving C to 0 gives C, A, B. An index past the end is clamped to
		/// the last position, and a negative index hides the group with -1.
		/// </summary>
		internal void ChangeVisualIndex(Group group, int index) {
			ArrayList visGroups = CreateVisGroupCollection();
			// A group that was not visible is about to be shown, so the built controls no longer
			// match and a rebuild is requested.
			if(visGroups.IndexOf(group) < 0)
				InvalidateChildControls(); 
			visGroups.Remove(group);
			if(index < 0) {
				group.SetVisibleIndex(-1);
				InvalidateChildControls(); 
			}
			else {
				visGroups.Insert(Math.Min(index, visGroups.Count), group);
			}
			ValidateVisualIndex(visGroups);			
		}

		/// <summary>
		/// Writes one CSS rule per class, such as ".ctl00BarclsHead{background-color:...;}". Rule
		/// order follows the Hashtable's enumeration, which is not defined.
		/// </summary>
		void RenderStyles(Hashtable styles, HtmlTextWriter writer) {
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.RenderBeginTag(HtmlTextWriterTag.Style);
			foreach(string className in styles.Keys) {
				writer.Write("." + className + "{" + GetStyleHtml(styles[className] as string[,]) + "}");
				writer.WriteLine("");
			}
			writer.RenderEndTag();
			writer.WriteLineNoTabs("");
		}
		#region Script
		const string barScriptKey = "DevExpressScriptZ";
		protected const string linkFormat = "<link rel='stylesheet' type='text/css' href='{0}'>\r\n";
		protected const string scriptFormat = "<script language='javascript' src='{0}'></script>\r\n";
		protected const string codeFormat = "<script language='javascript'>{0}</script>\r\n";
		/// <summary>
		/// Emits a client assignment only when the resolved path differs from the bare default
		/// name, so unchanged defaults produce no script.
		/// </summary>
		void AddImageScript(StringWriter sw, string scriptImageVarName, string imageName, string defaultImageName) {
			if(GetImagePath(imageName, defaultImageName) != defaultImageName)
				sw.WriteLine("bar." + scriptImageVarName + "='" + GetImagePath(imageName, defaultImageName) + "';");
		}
		void AddImagesScript(StringWriter sw) {
			AddImageScript(sw, "leftExpandedImage", HeaderStyle.LeftExpandedImage, HeaderStyle.DefaultLeftExpandedImage);
			AddImageScript(sw, "leftCollapsedImage", HeaderStyle.LeftCollapsedImage, HeaderStyle.DefaultLeftCollapsedImage);
			AddImageScript(sw, "rightExpandedImage", HeaderStyle.RightExpandedImage, HeaderStyle.DefaultRightExpandedImage);
			AddImageScript(sw, "rightCollapsedImage", HeaderStyle.RightCollapsedImage, HeaderStyle.DefaultRightCollapsedImage);
		}
		/// <summary>
		/// Emits the text of a client function named _nGetDefaultImagePath. Its return literal is
		/// fixed in this method and does not depend on ImageFilesPath.
		/// </summary>
		protected string GetDefaultImageScriptCode() {
			StringWriter sw = new StringWriter();		
			sw.WriteLine();
			sw.WriteLine("function _nGetDefaultImagePath() {");
			sw.WriteLine("\t\treturn \"" + "\";\n");
			sw.WriteLine("}");
			return sw.ToString();
		}

		/// <summary>
		/// Builds the per-instance startup script. It creates the client bar with RenderID and then
		/// assigns only values that differ from the defaults the script compares against: header
		/// images, colours, state flags, action flags, auto-collapse and handler procs.
		/// </summary>
		protected string GetScriptCode() {
			StringWriter sw = new StringWriter();
			// Read state is allowed only on the first request. On a postback the server state
			// wins, so enableReadState=false is sent even when EnableClientState is on.
			bool enableClientState = !Page.IsPostBack && EnableClientState;
			sw.WriteLine();
			sw.WriteLine("var bar = AppendBar('{0}');", RenderID);
			AddImagesScript(sw);
			if(HeaderStyle.CollapsedForeColor != Color.DimGray)
				sw.WriteLine("bar.collapsedForeColor='" + Group.ToHtml(HeaderStyle.CollapsedForeColor) + "';");
			if(HeaderStyle.CollapsedBackColor != Color.LightGray)
				sw.WriteLine("bar.collapsedBackColor='" + Group.ToHtml(HeaderStyle.CollapsedBackColor) + "';");
			if(HeaderStyle.CollapsedBorderColor != Color.DarkGray)
				sw.WriteLine("bar.collapsedBorderColor='" + Group.ToHtml(HeaderStyle.CollapsedBorderColor) + "';");
			if(HeaderStyle.ForeColor != Color.White)
				sw.WriteLine("bar.foreColor='" + Group.ToHtml(HeaderStyle.ForeColor) + "';");
			if(HeaderStyle.BackColor != Color.SteelBlue)
				sw.WriteLine("bar.backColor='" + Group.ToHtml(HeaderStyle.BackColor) + "';");
			if(!enableClientState)
				sw.WriteLine("bar.enableReadState=false;");
			if(!EnableClientState)
				sw.WriteLine("bar.enableWriteState=false;");
			// The "f" format writes the flag names joined by ", ", for example "Expand,
			// ItemClick". With no handlers it gives "None", and then no action line is written.
			string action = System.Enum.Format(typeof(Action), Action, "f");
			if(action != "None")
				sw.WriteLine("bar.action='" + action + "';");
			if(AutoCollapse)
				sw.WriteLine("bar.autoCollapse=true;");
			// An empty proc and the default proc are both treated as "no handler", so no
			// assignment is written.
			if(ItemClickProc != "" && ItemClickProc != DefaultClientProc)
				sw.WriteLine("bar.itemClickProc=" + ItemClickProc + ";");
			if(GroupVisibleIndexChangingProc != "" && GroupVisibleIndexChangingProc != DefaultClientProc)
				sw.WriteLine("bar.groupVisibleIndexChangingProc=" + GroupVisibleIndexChangingProc + ";");
			if(GroupVisibleIndexChangedProc != "" && GroupVisibleIndexChangedProc != DefaultClientProc)
				sw.WriteLine("bar.groupVisibleIndexChangedProc=" + GroupVisibleIndexChangedProc + ";");
			if(GroupExpandStateChangingProc != "" && GroupExpandStateChangingProc != DefaultClientProc)
				sw.WriteLine("bar.groupExpandStateChangingProc=" + GroupExpandStateChangingProc + ";");
			if(GroupExpandStateChangedProc != "" && GroupExpandStateChangedProc != DefaultClientProc)
				sw.WriteLine("bar.groupExpandStateChangedProc=" + GroupExpandStateChangedProc + ";");

			return sw.ToString();
		}
		#endregion		
		/// <summary>
		/// Builds a single-cell table containing every visible group's controls in visible order.
		/// The control's own attributes are copied onto the table, and the width comes from
		/// RenderWidth.
		/// </summary>
		Control CreateControlHierarchy(ArrayList visGroups) {
			HtmlTable table = Group.CreateDefaultTable();
			table.Attributes.Add("id", TableID);
			table.Attributes.Add("class", "clsPartContainer");
			CopyAttributes(Attributes, table.Attributes);
			table.Style.Add("width", RenderWidth.ToString());
			HtmlTableRow row = Group.AddRow(table);
			HtmlTableCell cell  = Group.AddCell(row);
			cell.VAlign = "top";
			if(groups != null)
				foreach(Group group in visGroups)
					group.AddControls(cell);
			// Only IE4 and IE5 get an extra div with the layout ID, rendered inside the same cell
			// after the groups.
			if(IsBrowser(BrowserType.IE4 | BrowserType.IE5)) {
				WebControl divControl = new WebControl(HtmlTextWriterTag.Div);
				cell.Controls.Add(divControl);
				divControl.CssClass = "storeUserData";
				divControl.ID = LayoutID;
			}
			return table;
		}
		void CopyAttributes(System.Web.UI.AttributeCollection src, System.Web.UI.AttributeCollection dest) {
			foreach(string key in src.Keys) {
				dest.Add(key, src[key]);
			}
		}
		/// <summary>
		/// Lets other code build the hierarchy on demand. It always recreates, clearing any
		/// existing children.
		/// </summary>
		internal void CheckControlsCreated() {
			if(!controlsCreated)
				CreateControlHierarchy(true);
		}
		internal void InvalidateChildControls() {
			controlsCreated = false;
		}
		/// <summary>
		/// With no ImageFilesPath set, a custom image name is resolved as a URL and the default
		/// name is served as an embedded web resource. With a path set, the path and name are
		/// joined before resolving.
		/// </summary>
		internal string GetImagePath(string imageName, string defaultImageName) {
			if(ImageFilesPath == "")
				if(imageName != defaultImageName)
					return ResolveUrl(imageName);
				else
					return Page.ClientScript.GetWebResourceUrl(this.GetType(), "DevExpress.Web.NavBar.images."+imageName);
			return ResolveUrl(ImageFilesPath + imageName);
		}
		/// <summary>
		/// Unlike GetImagePath, only the folder is passed through ResolveUrl and the file name is
		/// appended afterwards. With no folder set, scripts come from embedded resources.
		/// </summary>
		internal string GetScriptPath(string scriptName) {
			if(ScriptFilesPath == "")
				return Page.ClientScript.GetWebResourceUrl(this.GetType(), "DevExpress.Web.NavBar.scripts."+scriptName);
			string path = ResolveUrl(ScriptFilesPath);
			return path + scriptName;
		}
		/// <summary>
		/// The browser type is fixed once per request, before any rendering decision reads it.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			base.OnInit (e);
			browserType = GetBrowserType(Page);
		}
		/// <summary>
		/// Builds the hierarchy without clearing existing children, then applies the posted StateID
		/// string. Design mode skips the build, but the posted state is still applied.
		/// </summary>
		protected override void OnLoad(EventArgs e){
			base.OnLoad(e); 
			if(!DesignMode)
				CreateControlHierarchy(false);
			LoadUserData(StateID);
		}
		/// <summary>
		/// Extracts key=value pairs whose parts contain no '=' or ';'. For example,
		/// "a=open;b=close" gives {{"a","open"},{"b","close"}}. An empty or unmatched string gives
		/// a 0x2 array.
		/// </summary>
		string[,] ParseUserData(string s) {
			const string mask = @"(?<key>[^=;]+)=(?<val>[^=;]+)";
			Regex reg = new Regex(mask);
			MatchCollection mc = reg.Matches(s);
			Array result = Array.CreateInstance(typeof(string), mc.Count, 2);
			for(int i = 0; i < mc.Count; i++) {
				System.Text.RegularExpressions.GroupCollection groups = mc[i].Groups;
				result.SetValue(groups["key"].Value, i, 0);
				result.SetValue(groups["val"].Value, i, 1);
			}
			return (string[,])result;
		}
		/// <summary>
		/// Expects an argument such as "group=id;action=Expand". A repeated key makes ToHashtable
		/// throw, because Hashtable.Add rejects duplicate keys. An unknown group ends the call
		/// without raising any event.
		/// </summary>
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgs) {
			Hashtable ht = ToHashtable(ParseUserData(eventArgs));
			string groupName = (string)ht["group"];
			Group group = groups != null ? groups.GetGroupByClientID(groupName) : null;
			if(group == null) return;
			EnumConverter ec = new EnumConverter(typeof(Action));
			// The action text is parsed by name into the enum. Only the four single flags are
			// handled below; any other value raises no event.
			Action action = (Action)ec.ConvertFrom(ht["action"]);
			switch(action) {
				case DevExpress.Web.NavBar.Action.Expand:
					GroupCancelEventArgs gce = new GroupCancelEventArgs(group);
					DoBeforeExpand(gce);
					// A cancelled Before event leaves the group unchanged and suppresses the After
					// event. The same pattern holds for collapse and order.
					if(gce.Cancel) break;
					group.Expanded = true;
					GroupEventArgs ge = new GroupEventArgs(group);
					DoAfterExpand(ge);
					break;
				case DevExpress.Web.NavBar.Action.Collapse:
					gce = new GroupCancelEventArgs(group);
					DoBeforeCollapse(gce);
					if(gce.Cancel) break;
					group.Expanded = false;
					ge = new GroupEventArgs(group);
					DoAfterCollapse(ge);
					break;
				case DevExpress.Web.NavBar.Action.Order:
					// The new visible index is posted as text. Setting VisibleIndex below goes
					// through the group, which can clamp or renumber it.
					int visIndex = Convert.ToInt32(ht["visIndex"]);
					OrderCancelEventArgs oce = new OrderCancelEventArgs(group, visIndex);
					DoBeforeOrderChange(oce);
					if(oce.Cancel) break;
					group.VisibleIndex = visIndex;
					OrderEventArgs oe = new OrderEventArgs(group, visIndex);
					DoAfterOrderChange(oe);
					break;
				case DevExpress.Web.NavBar.Action.ItemClick:
					string itemName = (string)ht["item"];
					// The item is looked up by its client ID within the group. An unknown item
					// raises no event.
					GroupItem groupItem = group.Items.GetItemByClientID(group, itemName);
					if(groupItem != null)
						DoGroupItemClick(new GroupItemEventArgs(group, groupItem));
					break;
			}
		}
		Hashtable styleHT;
		/// <summary>
		/// Builds five CSS classes from the header and control fonts and colours. Expanded and
		/// collapsed header background and text each get a class, and item text gets one. Keys are
		/// made unique per control, so two bars on a page do not share rules.
		/// </summary>
		Hashtable CreateStyleHT() {
			string[,] bh = new string[1,2] {{ "background-color", Group.ToHtml(HeaderStyle.BackColor) }};
			string[,] bgh = new string[1,2] {{ "background-color", Group.ToHtml(HeaderStyle.CollapsedBackColor) }};
			string[,] th = MergeStyleAttributes(bh, GetFontInfo(HeaderStyle.Font));
			th = MergeStyleAttributes(th, new string[1,2] {{ "color", Group.ToHtml(HeaderStyle.ForeColor) }});
			string[,] tbh = MergeStyleAttributes(bgh, GetFontInfo(HeaderStyle.Font));
			tbh = MergeStyleAttributes(tbh, new string[1,2] {{ "color", Group.ToHtml(HeaderStyle.CollapsedForeColor) }});
			string[,] t = MergeStyleAttributes(GetFontInfo(Font), new string[1,2] {{ "color", Group.ToHtml(ForeColor, Color.Silver) }});
			object[,] oht = new object[5,2] {{"clsHead", bh}, {"clsHeadText", th}, {"clsHeadClp", bgh}, {"clsHeadTextClp", tbh}, {"clsItemText", t}};
			Hashtable ht = new Hashtable();
			for(int i = 0; i < oht.GetLength(0); i++) {
				string key = oht[i,0] as string;
				key = UniqueClassNameOf(key);
				ht.Add(key, oht[i,1]);
			}
			return ht;
		}
		/// <summary>
		/// Prefixes ClientID and removes every underscore. For example, ClientID "ctl00_Bar" with
		/// "clsHead" gives "ctl00BarclsHead".
		/// </summary>
		string UniqueClassNameOf(string s) {
			return Regex.Replace(ClientID + s, "_", "");
		}
		/// <summary>
		/// Skips pairs with an empty name or value. An all-empty array yields an empty rule body.
		/// </summary>
		string GetStyleHtml(string[,] attributes) {
			string s = "";
			for(int i = 0; i < attributes.GetLength(0); i++) {
				if(ExistsAttribute(attributes, i))
					s += attributes[i, 0] + ":" + attributes[i, 1] + ";";
			}
			return s;
		}
		/// <summary>
		/// Maps IE5 and IE6 to IE, NETSCAPE5 and NETSCAPE6 to NS, and IE4, NETSCAPE4 and OPERA6 to
		/// their own values. Anything else, or any exception while reading the request, yields
		/// Unknown.
		/// </summary>
		BrowserType GetBrowserType(Page page) {
			try {
				string s = page.Request.Browser.Type.ToUpper();
				return s == "IE6" || s == "IE5" ? BrowserType.IE : s == "IE4" ? BrowserType.IE4 :
					s == "NETSCAPE6" || s == "NETSCAPE5" ? BrowserType.NS : s == "NETSCAPE4" ? BrowserType.NS4 : 
					s == "OPERA6" ? BrowserType.OP6 : BrowserType.Unknown; 
			}
			catch{}
			return BrowserType.Unknown;
		}
		/// <summary>
		/// In design mode the styles are applied inline, because no style block is rendered.
		/// Otherwise only the generated class name is set. Both overloads rely on styleHT having
		/// been built.
		/// </summary>
		internal void SetControlStyle(HtmlControl control, string className) {
			string key = UniqueClassNameOf(className);
			if(DesignMode)
				AddStyleAttributes(control.Style, (string[,])styleHT[key]);
			else
				control.Attributes.Add("class", key);
		}
		internal void SetControlStyle(WebControl control, string className) {
			string key = UniqueClassNameOf(className);
			if(DesignMode)
				AddStyleAttributes(control.Style, (string[,])styleHT[key]);
			else
				control.CssClass = key;
		}
		/// <summary>
		/// Tests flag overlap, so a combined mask such as IE4 | IE5 matches either browser.
		/// </summary>
		internal bool IsBrowser(BrowserType type) {
			return ((int)BrowserType & (int)type) > 0;
		}
		/// <summary>
		/// On NS4 and Opera 6, every group is treated as expanded.
		/// </summary>
		internal bool IsExpanded(Group group) {
			return !IsAdvancedBrowser(BrowserType) || group.Expanded;
		}
		internal static string ReplaceColon(string str) {
			return str?.Replace(":", "::");
		}
		internal static bool IsAdvancedBrowser(BrowserType type) { 
			return type != BrowserType.NS4 && type != BrowserType.OP6;
		}
		/// <summary>
		/// Trims the value and skips null or blank values, so unset font parts produce no CSS
		/// property.
		/// </summary>
		static void AddFontProperty(Hashtable ht, string name, string value) {
			if(value != null) {
				value = value.Trim();
				if(value.Length > 0) ht.Add(name, value);
			}
		}
		/// <summary>
		/// Unset flags leave blanks that trimming removes. For example, only Underline set gives
		/// text-decoration "underline", while Underline and Strikeout give "underline
		/// line-through" with the inner double space kept.
		/// </summary>
		internal static string[,] GetFontInfo(FontInfo fi) {
			Hashtable ht = new Hashtable();
			AddFontProperty(ht, "font-family", fi.Name);
			AddFontProperty(ht, "font-size", fi.Size.ToString());
			AddFontProperty(ht, "font-weight", String.Format("{0}", fi.Bold ? "bold" : ""));
			AddFontProperty(ht, "font-style", String.Format("{0}", fi.Italic ? "italic" : ""));
			AddFontProperty(ht, "text-decoration", String.Format("{0} {1} {2}", 
				fi.Underline ? "underline" : "", fi.Overline ? "overline" : "", fi.Strikeout ? "line-through" : ""));
			return (string[,])ToArray(ht, typeof(string));
		}
		/// <summary>
		/// Writes each key and its value as one row of an n-by-2 array. Row order follows Hashtable
		/// enumeration.
		/// </summary>
		internal static Array ToArray(Hashtable ht, Type type) {
			Array res = Array.CreateInstance(type, ht.Keys.Count, 2);
			int i = 0;
			foreach(object key in ht.Keys) {
				res.SetValue(key, i, 0);
				res.SetValue(ht[key], i, 1);
				i++;
			}
			return res;
		}
		/// <summary>
		/// Turns column 0 into keys and column 1 into values. A repeated key throws, because
		/// Hashtable.Add rejects duplicates.
		/// </summary>
		internal static Hashtable ToHashtable(Array array) {
			Hashtable res = new Hashtable();
			for(int i = 0; i < array.GetLength(0); i++) {
				res.Add(array.GetValue(i, 0), array.GetValue(i, 1));
			}
			return res;
		}
		/// <summary>
		/// Both inputs go through Hashtable.Add, so a property name present in both arrays throws
		/// instead of overriding. Callers merge arrays whose names do not overlap.
		/// </summary>
		internal static string[,] MergeStyleAttributes(string[,] first, string[,] second) {
			Hashtable ht = new Hashtable();
			AddStyleAttributes(ht, first);
			AddStyleAttributes(ht, second);
			return (string[,])ToArray(ht, typeof(string));
		}
		/// <summary>
		/// A pair counts only when both its name and its value are non-empty. An index past the
		/// last row returns false.
		/// </summary>
		static bool ExistsAttribute(string[,] attributes, int index) {
			if(index < attributes.GetLength(0)) {
				string attrName = attributes[index, 0];
				string attrValue = attributes[index, 1];
				return attrName != null && attrName.Length > 0 &&
					attrValue != null && attrValue.Length > 0;
			}
			return false;
		}
		internal static void AddStyleAttributes(Hashtable ht, string[,] attributes) {
			for(int i = 0; i < attributes.GetLength(0); i++) {
				if(ExistsAttribute(attributes, i))
					ht.Add(attributes[i, 0], attributes[i, 1]);
			}
		}
		internal static void AddStyleAttributes(CssStyleCollection collection, string[,] attributes) {
			for(int i = 0; i < attributes.GetLength(0); i++) {
				if(ExistsAttribute(attributes, i))
					collection.Add(attributes[i, 0], attributes[i, 1]);
			}
		}
	}
}
