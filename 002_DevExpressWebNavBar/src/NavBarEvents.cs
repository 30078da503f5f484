/*
 * Event argument types for the navigation bar's group, item and row events. Their constructors are
 * internal, so only this library creates them.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.NavBar {
#region event args
	/// <summary>
	/// Carries the freshly built item row, whose content is already in place.
	/// </summary>
	public class ItemRowEventArgs: EventArgs {
		GroupItemRow row;
		public GroupItemRow ItemRow { get { return row; } }
		internal ItemRowEventArgs(GroupItemRow row) {
			this.row = row;
		}
	}
	public class GroupEventArgs: EventArgs {
		Group group;
		public Group Group { get { return group; } }
		internal GroupEventArgs(Group group) {
			this.group = group;
		}
	}
	/// <summary>
	/// Cancel starts false; a handler sets it to true to veto the group action being raised.
	/// </summary>
	public class GroupCancelEventArgs: GroupEventArgs {
		bool cancel;
		public bool Cancel { get { return cancel; } set { cancel = value; } }
		internal GroupCancelEventArgs(Group group): base(group) {
		}
	}
	public class OrderEventArgs: GroupEventArgs {
		int visIndex;
		/// <summary>
		/// The group's display position as given when the event is raised.
		/// </summary>
		public int VisibleIndex { get { return visIndex; } }
		internal OrderEventArgs(Group group, int visIndex): base(group) {
			this.visIndex = visIndex;
		}
	}
	public class GroupItemEventArgs: GroupEventArgs {
		GroupItem item;
		public GroupItem Item { get { return item; } }
		internal GroupItemEventArgs(Group group, GroupItem item): base(group) {
			this.item = item;
		}
	}
#endregion
}
