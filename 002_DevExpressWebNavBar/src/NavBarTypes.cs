/*
 * Declares the handler delegates for the NavBar's events and two flag enums, one for the postback
 * actions and one for the browser kinds.
 */
using System;

namespace DevExpress.Web.NavBar {
#region delegates
	public delegate void ItemRowEventHandler(object sender, ItemRowEventArgs e);
	public delegate void GroupEventHandler(object sender, GroupEventArgs e);
	public delegate void GroupCancelEventHandler(object sender, GroupCancelEventArgs e);
	public delegate void OrderEventHandler(object sender, OrderEventArgs e);
	public delegate void OrderCancelEventHandler(object sender, OrderCancelEventArgs e);
	public delegate void GroupItemEventHandler(object sender, GroupItemEventArgs e);
	/// <summary>
	/// This delegate is internal, so only code inside this assembly can use it.
	/// </summary>
	internal delegate void StateValueChangeHandler(object sender, StateEventArgs e);
#endregion
	/// <summary>
	/// Client actions that post back; the member names are the action text of the postback
	/// argument.
	/// </summary>
	[Flags]
	public enum Action {
		/// <summary>
		/// Each action is its own power of two, so actions combine with |. For example, Expand |
		/// Collapse is 3.
		/// </summary>
		None = 0,
		Expand = 1,
		Collapse = 2,
		Order = 4,
		ItemClick = 8
	}
	[Flags]
	public enum BrowserType {
		/// <summary>
		/// Each browser value is a separate bit, so IE | IE5 is 5.
		/// </summary>
		IE = 1,
		IE4 = 2,
		IE5 = 4,
		NS = 8,
		NS4 = 16,
		NS5 = 32,
		OP6 = 64,
		Unknown = 128
	}
}
