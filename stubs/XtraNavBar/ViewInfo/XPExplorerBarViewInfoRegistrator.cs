// Stand-in for the vendor's explorer-bar view choice that frmMain sets on its navigation bar.
namespace DevExpress.XtraNavBar.ViewInfo;

/// <summary>
/// The stand-in has one look only, so choosing this view changes nothing.
/// </summary>
public class XPExplorerBarViewInfoRegistrator
{
}
