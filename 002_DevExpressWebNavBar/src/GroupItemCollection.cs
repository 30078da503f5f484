/*
 * Holds one Group's items. An inserted item has its owner set to this collection. Inserts and
 * removals ask the owning group's bar, when there is one, to rebuild its child controls. Item
 * change notices are passed on to the owning group.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing.Design;
using DevExpress.Web.NavBar.Internal;

namespace DevExpress.Web.NavBar {
	#region GroupItemCollection
	public class GroupItemCollection: StateCollection {
		private Group owner;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Group Owner { get { return owner; } }
		public GroupItemCollection(Group owner) {
			this.owner = owner;
		}
		public GroupItem this[int index] {
			get { return (GroupItem)List[index]; }
			set { List[index] = value; }
		}
		public int Add(GroupItem item) {
			return List.Add(item);
		}
		public void Insert(int index, GroupItem item) {
			List.Insert(index, item);
		}
		protected override void OnInsertComplete(int index, object value) {
			base.OnInsertComplete (index, value);
			GroupItem item = value as GroupItem;
			item.SetOwner(this);
			NotifyParent();
		}
		protected override void OnRemoveComplete(int index, object value) {
			base.OnRemoveComplete (index, value);
			NotifyParent();
		}
		protected virtual void NotifyParent() {
			// A group not yet placed on a bar has no Bar, so nothing is rebuilt then.
			if(this.Owner.Bar != null) this.Owner.Bar.InvalidateChildControls();
		}
		public void Remove(GroupItem item) {
			List.Remove(item);
		}
		public int IndexOf(GroupItem item) {
			return List.IndexOf(item);
		}
		internal void OnItemChanged(object item) {
			// With no owning group the change notice is dropped.
			if(owner != null) owner.OnItemChanged(item);
		}
		/// <summary>
		/// IDs are computed relative to the group passed in, so matching depends on that group;
		/// returns null when none matches.
		/// </summary>
		internal GroupItem GetItemByClientID(Group group, string id) {
			foreach(GroupItem item in this) {
				if(item.GetClientID(group) == id) return item;
			}
			return null;
		}
	}
	#endregion
}
