// Stand-in for the group, item and link collections of the vendor's navigation-bar control.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar;

public class NavBarGroupCollection : Collection<NavBarGroup>
{
    private readonly NavBarControl owner;

    internal NavBarGroupCollection(NavBarControl owner)
    {
        this.owner = owner;
    }

    public void AddRange(NavBarGroup[] groups)
    {
        foreach (NavBarGroup group in groups)
        {
            Add(group);
        }
    }

    protected override void InsertItem(int index, NavBarGroup item)
    {
        item.NavBar = owner;
        base.InsertItem(index, item);
        owner.Changed();
    }
}

public class NavBarItemCollection : Collection<NavBarItem>
{
    public void AddRange(NavBarItem[] items)
    {
        foreach (NavBarItem item in items)
        {
            Add(item);
        }
    }
}

/// <summary>
/// The links of one group; each link added is given that group.
/// </summary>
public class NavBarItemLinkCollection : Collection<NavBarItemLink>
{
    private readonly NavBarGroup group;

    internal NavBarItemLinkCollection(NavBarGroup group)
    {
        this.group = group;
    }

    public void AddRange(NavBarItemLink[] links)
    {
        foreach (NavBarItemLink link in links)
        {
            Add(link);
        }
    }

    public NavBarItemLink Add(NavBarItem item)
    {
        NavBarItemLink link = new(item);
        Add(link);
        return link;
    }

    /// <summary>
    /// Removes every link in this group that shows the given item.
    /// </summary>
    public void Remove(NavBarItem item)
    {
        for (int i = Count - 1; i >= 0; i--)
        {
            if (this[i].Item == item)
            {
                RemoveAt(i);
            }
        }
    }

    protected override void InsertItem(int index, NavBarItemLink item)
    {
        item.Group = group;
        base.InsertItem(index, item);
        group.NavBar?.Changed();
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        group.NavBar?.Changed();
    }
}
