/*
 * Styles navigation bar group headers. It adds colors for the collapsed state and four image names
 * for expanded and collapsed headers on the left and right. Every setter invalidates the owning
 * bar's child controls, so the next render rebuilds with the new look. The collapsed colors are
 * held in plain fields outside the style's view state. The image names are kept in view state only
 * when they differ from their defaults.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DevExpress.Web.NavBar {
	[TypeConverter("DevExpress.Web.NavBar.Design.HeaderStyleConverter, DevExpress.Web.NavBar.v6.1.Design")]
	public class HeaderStyle: Style {
		public const string DefaultLeftExpandedImage = "leftExpanded.gif";
		public const string DefaultLeftCollapsedImage = "leftCollapsed.gif";
		public const string DefaultRightExpandedImage = "rightExpanded.gif";
		public const string DefaultRightCollapsedImage = "rightCollapsed.gif";
		private NavBar owner;
		/// <summary>
		/// The DefaultValue attributes must match the field initializers below; otherwise the
		/// designer would serialize values that were never changed.
		/// </summary>
		[DefaultValue(typeof(Color), "DimGray"), NotifyParentProperty(true)]
		public Color CollapsedForeColor { 
			get { return collapsedForeColor; } 
			set {
				collapsedForeColor = value;
				OnPropertyChange();
			}
		}
		[DefaultValue(typeof(Color), "LightGray"), NotifyParentProperty(true)]
		public Color CollapsedBackColor { 
			get { return collapsedBackColor; } 
			set {
				collapsedBackColor = value;
				OnPropertyChange();
			}
		}
		[DefaultValue(typeof(Color), "DarkGray"), NotifyParentProperty(true)]
		public Color CollapsedBorderColor { 
			get { return collapsedBorderColor; } 
			set {
				collapsedBorderColor = value;
				OnPropertyChange();
			}
		}
		[DefaultValue(DefaultLeftExpandedImage), Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor)), NotifyParentProperty(true)]
		public string LeftExpandedImage {
			get { 
				object obj = ViewState["LeftExpandedImage"];
				return obj == null ? DefaultLeftExpandedImage : (string)obj;
			}
			set {
				// Assigning the default name stores null, so the getter falls back to the
				// constant. For example, setting "leftExpanded.gif" leaves no view state entry.
				SetViewStateItem("LeftExpandedImage", StateImageValue(DefaultLeftExpandedImage, value));
			}
		}
		[DefaultValue(DefaultLeftCollapsedImage), Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor)), NotifyParentProperty(true)]
		public string LeftCollapsedImage {
			get {
				object obj = ViewState["LeftCollapsedImage"];
				return obj == null ? DefaultLeftCollapsedImage : (string)obj;
			}
			set {
				SetViewStateItem("LeftCollapsedImage", StateImageValue(DefaultLeftCollapsedImage, value));
			}
		}
		[DefaultValue(DefaultRightExpandedImage), Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor)), NotifyParentProperty(true)]
		public string RightExpandedImage {
			get { 
				object obj = ViewState["RightExpandedImage"];
				return obj == null ? DefaultRightExpandedImage : (string)obj;
			}
			set {
				SetViewStateItem("RightExpandedImage", StateImageValue(DefaultRightExpandedImage, value));
			}
		}
		[DefaultValue(DefaultRightCollapsedImage), Editor("DevExpress.Web.NavBar.Design.ItemImageUrlEditor, DevExpress.Web.NavBar.v6.1.Design", typeof(UITypeEditor)), NotifyParentProperty(true)]
		public string RightCollapsedImage {
			get {
				object obj = ViewState["RightCollapsedImage"];
				return obj == null ? DefaultRightCollapsedImage : (string)obj;
			}
			set {
				SetViewStateItem("RightCollapsedImage", StateImageValue(DefaultRightCollapsedImage, value));
			}
		}
		Color collapsedForeColor = Color.DimGray;
		Color collapsedBackColor = Color.LightGray;
		Color collapsedBorderColor = Color.DarkGray;
		/// <summary>
		/// The owner must not be null, because every property change dereferences it. The
		/// constructor replaces the base Style colors with the header defaults.
		/// </summary>
		public HeaderStyle(NavBar owner) {
			this.owner = owner;
			ForeColor = Color.White;
			BackColor = Color.SteelBlue;
		}
		private void SetViewStateItem(string key, object value) {
			ViewState[key] = value;
			OnPropertyChange();
		}
		private void OnPropertyChange() {
			// Forces the bar to rebuild its control tree so the changed header style takes effect.
			owner.InvalidateChildControls();
		}
		private string StateImageValue(string imageName, string value) {
			// Returns null when value equals the default name, and value otherwise; e.g.
			// ("rightCollapsed.gif", "x.gif") returns "x.gif".
			return imageName == value ? null : value;
		}
	}
}
