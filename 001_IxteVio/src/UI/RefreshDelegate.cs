namespace IxteVio.UI
{
	/// <summary>
	/// Called by a view or an editor when the window that opened it should refresh.
	/// </summary>
	public delegate void RefreshDelegate();
}
