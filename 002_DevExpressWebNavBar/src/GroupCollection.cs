/*
 * Holds a NavBar's groups and keeps each group tied to that bar. The CollectionBase hooks set or
 * clear the owner on insert, replace, remove and clear. They then ask the bar to position the
 * group, auto-collapse and rebuild its child controls. On view-state load the groups are
 * recreated, and each copies properties from the earlier instance at its recorded ParserIndex.
 * SetUserData applies order and expanded state sent back from the client.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.ComponentModel.Design;

namespace DevExpress.Web.NavBar {
	#region GroupCollection
	public class GroupCollection : StateCollection {
		private NavBar bar;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public NavBar Bar { get { return bar; } }
		public GroupCollection(NavBar bar) {
			this.bar = bar;
		}
		public Group this[int index] 	{
			get { return (Group)List[index]; }
			set { List[index] = value; }
		}
		protected internal override void LoadCollectionState(object savedState) {
			// The current groups are copied before the base load clears and recreates them, so the
			// new instances can copy properties from the old ones.
			ArrayList groups = new ArrayList(this);
			base.LoadCollectionState (savedState);
			foreach(Group group in this) {
				// Only groups with a non-negative ParserIndex pull properties from the snapshot;
				// others keep just their loaded state.
				if(group.ParserIndex >= 0) {
					Group prev = groups[group.ParserIndex] as Group;
					if(prev != null) group.LoadProperties(prev);
				}
			}
		}
		public int Add(Group group) {
			return List.Add(group);
		}
		public void Insert(int index, Group group) {
			List.Insert(index, group);
		}
		public void Remove(Group group) {
			List.Remove(group);
		}
		public int IndexOf(Group group) {
			return List.IndexOf(group);
		}
		protected override void OnInsertComplete(int index, object value) {
			base.OnInsertComplete (index, value);
			Group group = value as Group;
			// With no page yet, the insertion position is stored as ParserIndex for
			// LoadCollectionState to match reloaded groups; in the designer the visible order
			// follows list order.
			if(bar.Page == null) group.ParserIndex = index;
			if(bar.DesignTime) group.VisibleIndex = index;
			group.SetOwner(bar);
			bar.ChangeVisualIndex(group, group.VisibleIndex);
			bar.DoAutoCollapse();
			bar.InvalidateChildControls();
		}
		protected override void OnRemoveComplete(int index, object value) {
			base.OnRemoveComplete (index, value);
			Group group = value as Group;
			group.SetOwner(null);
			bar.DoAutoCollapse();
			bar.InvalidateChildControls();
		}
		protected override void OnClear() {
			base.OnClear();
			// Owners are cleared here, while the groups can still be enumerated; the bar is
			// refreshed only after the clear completes.
			foreach(Group group in this)
				group.SetOwner(null);
		}
		protected override void OnClearComplete() {
			base.OnClearComplete ();
			bar.DoAutoCollapse();
			bar.InvalidateChildControls();
		}
		/// <summary>
		/// An indexer assignment detaches the old group, then attaches and positions the new one.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue) {
			base.OnSetComplete (index, oldValue, newValue);
			Group group = oldValue as Group;
			group.SetOwner(null);
			group = newValue as Group;
			group.SetOwner(bar);
			bar.ChangeVisualIndex(group, group.VisibleIndex);
			bar.DoAutoCollapse();
			bar.InvalidateChildControls();
		}
		/// <summary>
		/// Each row is [clientID, state]. Row i gives visible position i, and the group stays
		/// expanded unless the lower-cased state contains "close". Example: row 0 = {"g2","Closed"}
		/// moves g2 first and collapses it.
		/// </summary>
		internal void SetUserData(string[,] array) {
			for(int i = 0; i < array.GetLength(0); i ++) {
				string clientID = array[i, 0];
				Group group = GetGroupByClientID(clientID);
				group.VisibleIndex = i;
				string state = array[i, 1].ToLower();
				group.Expanded = state.IndexOf("close") < 0;
			}
		}
		/// <summary>
		/// Linear scan comparing computed client IDs; null when none matches.
		/// </summary>
		internal Group GetGroupByClientID(string id) {
			foreach(Group group in this) {
				if(group.GetClientID() == id) return group;
			}
			return null;
		}
	}
	#endregion
}
