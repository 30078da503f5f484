/*
 * Adds ASP.NET view-state support to CollectionBase by delegating to the items, each of which must
 * implement IStateManager. Saving returns one state entry per item, or null when empty. Loading
 * clears the list and recreates items of the derived class's indexer type. Once tracking starts,
 * every existing item and each one inserted later is tracked.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace DevExpress.Web.NavBar {
	#region StateCollection
	public class StateCollection: CollectionBase, IStateManager {
		private bool marked = false;
		public StateCollection() {
		}
		#region IStateManager Members
		bool IStateManager.IsTrackingViewState { get { return marked; } }
		void IStateManager.LoadViewState(object savedState) {
			LoadCollectionState(savedState);
		}
		object IStateManager.SaveViewState() {
			if(Count > 0) {
				object[] saveds = new object[Count];
				// Casting each item to IStateManager means a non-implementing item fails here.
				for(int i = 0;i < Count; i ++) saveds[i] = SaveItemState(List[i]);
				return saveds;
			}
			return null;
		}
		void IStateManager.TrackViewState() {
			marked = true;
			for(int i = 0;i < Count; i ++) TrackItemState(List[i]);
		}
		#endregion
		private object SaveItemState(object item) {
			return ((IStateManager)item).SaveViewState();
		}
		private void TrackItemState(object item) {
			((IStateManager)item).TrackViewState();
		}
		protected internal virtual void LoadCollectionState(object savedState) {
			// Null state leaves the current items as they are.
			if(savedState != null) {
				Clear();
				Type itemType = GetItemType();
				object[] saveds = savedState as object[];
				for(int i = 0;i < saveds.Length; i ++) {
					// The item type needs a public parameterless constructor.
					object item = Activator.CreateInstance(itemType);
					((IStateManager)item).LoadViewState(saveds[i]);
					List.Add(item);
				}
			}
		}
		private Type GetItemType() {
			Type t = this.GetType();
			// Reads the derived class's "Item" indexer, for example Group for GroupCollection.
			System.Reflection.PropertyInfo pi = t.GetProperty("Item");
			return pi.PropertyType;
		}
		protected override void OnInsertComplete(int index, object value) {
			base.OnInsertComplete (index, value);
			// Items added after TrackViewState are tracked at once, so their later changes reach
			// view state.
			if(((IStateManager)this).IsTrackingViewState) TrackItemState(value);
		}
	}
	#endregion
}
