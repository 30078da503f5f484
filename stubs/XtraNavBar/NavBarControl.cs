// Stand-in for the vendor's navigation-bar control that frmMain uses (only the members it calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar;

/// <summary>
/// Draws its groups one under the other: a caption bar that expands or collapses the group on
/// click, then, while expanded, one line per item link. Clicking a link raises the item's
/// LinkClicked.
/// </summary>
public class NavBarControl : ScrollableControl, ISupportInitialize
{
    private const int GroupHeight = 26;
    private const int LinkHeight = 20;
    private readonly List<KeyValuePair<Rectangle, object>> hits = [];
    private bool initializing;

    public NavBarControl()
    {
        Groups = new NavBarGroupCollection(this);
        Items = new NavBarItemCollection();
        AutoScroll = true;
        DoubleBuffered = true;
        BackColor = SystemColors.Window;
    }

    public NavBarGroupCollection Groups { get; }

    public NavBarItemCollection Items { get; }

    public NavBarGroup? ActiveGroup { get; set; }

    /// <summary>
    /// Stored only: this stub never reads it and does no drag and drop, while in the vendor's
    /// control these flags decide whether links may be dragged.
    /// </summary>
    public NavBarDragDrop DragDropFlags { get; set; }

    public ViewInfo.XPExplorerBarViewInfoRegistrator? View { get; set; }

    public void BeginInit()
    {
        initializing = true;
    }

    public void EndInit()
    {
        initializing = false;
        Changed();
    }

    public override void Refresh()
    {
        Changed();
        base.Refresh();
    }

    /// <summary>
    /// Lays the groups and links out again after any change to them.
    /// </summary>
    internal void Changed()
    {
        if (initializing)
        {
            return;
        }
        hits.Clear();
        int y = 0;
        foreach (NavBarGroup group in Groups)
        {
            hits.Add(new(new Rectangle(0, y, ClientSize.Width, GroupHeight), group));
            y += GroupHeight;
            if (group.Expanded)
            {
                foreach (NavBarItemLink link in group.ItemLinks)
                {
                    hits.Add(new(new Rectangle(0, y, ClientSize.Width, LinkHeight), link));
                    y += LinkHeight;
                }
            }
            y += 4;
        }
        AutoScrollMinSize = new Size(0, y);
        Invalidate();
    }

    private object? HitTest(Point location)
    {
        Point p = new(location.X - AutoScrollPosition.X, location.Y - AutoScrollPosition.Y);
        foreach (KeyValuePair<Rectangle, object> hit in hits)
        {
            if (hit.Key.Contains(p))
            {
                return hit.Value;
            }
        }
        return null;
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        Changed();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
        using Font bold = new(Font, FontStyle.Bold);
        foreach (KeyValuePair<Rectangle, object> hit in hits)
        {
            Rectangle r = hit.Key;
            if (hit.Value is NavBarGroup group)
            {
                g.FillRectangle(SystemBrushes.ControlDark, r);
                int x = 6;
                if (group.LargeImage != null)
                {
                    g.DrawImage(group.LargeImage, new Rectangle(x, r.Y + 3, 20, 20));
                    x += 24;
                }
                TextRenderer.DrawText(g, group.Caption, bold, new Rectangle(x, r.Y, r.Width - x - 20, r.Height), SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(g, group.Expanded ? "-" : "+", bold, new Rectangle(r.Right - 20, r.Y, 16, r.Height), SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter);
            }
            else if (hit.Value is NavBarItemLink link)
            {
                TextRenderer.DrawText(g, link.Item.Caption, Font, new Rectangle(16, r.Y, r.Width - 20, r.Height), Color.Blue, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        Cursor = HitTest(e.Location) != null ? Cursors.Hand : Cursors.Default;
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        object? hit = HitTest(e.Location);
        if (hit is NavBarGroup group)
        {
            group.Expanded = !group.Expanded;
        }
        else if (hit is NavBarItemLink link)
        {
            link.Item.RaiseLinkClicked(link);
        }
    }
}

public class NavBarGroup
{
    private bool expanded;

    public NavBarGroup()
    {
        ItemLinks = new NavBarItemLinkCollection(this);
    }

    internal NavBarControl? NavBar { get; set; }

    public string Caption { get; set; } = "";

    public string Name { get; set; } = "";

    public Image? LargeImage { get; set; }

    /// <summary>
    /// Stored only: links are always drawn as lines of text, while the vendor's control shows them
    /// as large icons under LargeIconsList.
    /// </summary>
    public NavBarGroupStyle GroupStyle { get; set; }

    public NavBarItemLinkCollection ItemLinks { get; }

    public bool Expanded
    {
        get { return expanded; }
        set
        {
            expanded = value;
            NavBar?.Changed();
        }
    }
}

public class NavBarItem
{
    public string Caption { get; set; } = "";

    public string Name { get; set; } = "";

    public object? Tag { get; set; }

    public event NavBarLinkEventHandler? LinkClicked;

    internal void RaiseLinkClicked(NavBarItemLink link)
    {
        LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
    }
}

public class NavBarItemLink
{
    public NavBarItemLink(NavBarItem item)
    {
        Item = item;
    }

    public NavBarItem Item { get; }

    public NavBarGroup? Group { get; internal set; }
}

public class NavBarLinkEventArgs : EventArgs
{
    public NavBarLinkEventArgs(NavBarItemLink link)
    {
        Link = link;
    }

    public NavBarItemLink Link { get; }
}

public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

public enum NavBarGroupStyle
{
    Default,
    LargeIconsList
}

public enum NavBarDragDrop
{
    None
}
