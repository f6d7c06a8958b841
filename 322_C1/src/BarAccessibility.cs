/*
 * Exposes bar-style controls to assistive tools as trees of menu bars, tool bars, page-tab lists,
 * page tabs and links. The two bar classes derive their children from the owner's link collections
 * and their focus from the current CalviNixStack. The out-bar and topic-bar classes build a new
 * lightweight object on every child, hit-test or navigation request. Each such object keeps only
 * its owner and an index, and every property re-reads the owner's collection at that index. Child
 * bounds are client rectangles turned into screen rectangles through the owning control, and
 * sibling navigation creates a new object at the neighbouring index.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.CalviNix;

#region Bar Accessibility Base class

/// <summary>
/// Base for bar controls whose accessible children are their visible command links; subclasses
/// change only the role and the fixed texts.
/// </summary>
internal abstract class BarAccessible : Control.ControlAccessibleObject
{
    private IBarInternal _ibar;

    /// <summary>
    /// Casts the owner to IBarInternal, so the owner control must implement that interface or
    /// construction throws InvalidCastException.
    /// </summary>
    public BarAccessible(Control owner, string name)
        : base(owner)
    {
        this.Name = name;
        _ibar = (IBarInternal)owner;
    }

    /// <summary>
    /// Lets the source of links and add-in differ from the control that owns the accessible object.
    /// </summary>
    public BarAccessible(Control owner, IBarInternal ibar, string name)
        : base(owner)
    {
        this.Name = name;
        _ibar = ibar;
    }

    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.MenuBar;
        }
    }

    public override AccessibleStates State
    {
        get 
        {
            AccessibleStates state = base.State;

            // The cast to object makes this a reference comparison: the bar reports Focused and
            // HotTracked only while its owner is the top entry of the current stack.
            if (CalviNixStack.CurrentStack.Top == (object)this.Owner)
            {
                state |= AccessibleStates.Focused | AccessibleStates.HotTracked;
            }
            
            return state;
        }
	}

	/// <summary>
	/// Value always reads as null, and assignments are ignored.
	/// </summary>
	public override string Value
	{
		get 
		{
			return null;
		}
		set 
		{
			
		}
	}

	/// <summary>
	/// Children are the visible links only, so GetChild(i) is the i-th entry of VisibleLinks.
	/// </summary>
	public override int GetChildCount()
	{
        return _ibar.VisibleLinks.Count;
	}

	public override AccessibleObject GetChild(int index)
	{
		// No range check is made here; the index goes straight to VisibleLinks.
		return _ibar.VisibleLinks[index].AccessibilityObject;
	}

    /// <summary>
    /// Returns null when the owner is not on the stack at all, and this object when the owner is on
    /// top. Otherwise it returns the add-in's current link, or null if there is none.
    /// </summary>
    public override AccessibleObject GetFocused()
    {
        if (!CalviNixStack.CurrentStack.Contains(this.Owner))
            return null;

        if (CalviNixStack.CurrentStack.Top == (object)this.Owner)
            return this;
        else
        {
            // This step casts Owner rather than using _ibar, so even when the three-argument
            // constructor was used, the owner itself must implement IBarInternal here.
            IBarInternal ibar = (IBarInternal)Owner;

            CalviNixLink link = ibar.BarAddIn.CurrentCL;

            if (link != null)
                return link.AccessibilityObject;

            return null;
        }
    }

	/// <summary>
	/// The x and y values are screen coordinates and go unchanged to the add-in's screen-point
	/// lookup; when no link is hit, the base object answers.
	/// </summary>
	public override AccessibleObject HitTest(int x, int y)
    {
        CalviNixLink link = _ibar.BarAddIn.CommandLinkAtScreenPoint(x, y);

        if (link != null)
            return link.AccessibilityObject;

        return base.HitTest(x, y);
    }

    /// <summary>
    /// Only FirstChild and LastChild are handled, and they read CommandLinks rather than
    /// VisibleLinks; an empty collection or any other direction falls through to the base.
    /// </summary>
    public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
    {
        CalviNixLink link = null;
        switch (navigationDirection)
        {
            case AccessibleNavigation.FirstChild:
                if (_ibar.CommandLinks.Count > 0)
                    link = _ibar.CommandLinks[0];
                break;
			case AccessibleNavigation.LastChild:
				if (_ibar.CommandLinks.Count > 0)
					link = _ibar.CommandLinks[_ibar.CommandLinks.Count - 1];
				break;
		}

		if (link != null) 
			return link.AccessibilityObject;
		return base.Navigate (navigationDirection);
	}
}

#endregion

#region C1MainMenu

/// <summary>
/// Menu-bar flavour of BarAccessible whose name, description and help are all the fixed text "Menu
/// Bar".
/// </summary>
internal class MenuBarAccessible : BarAccessible
{
    public MenuBarAccessible(C1MainMenu mainMenu)
        : base(mainMenu, "Menu Bar")
    {
    }

    public override string Description
    {
        get
        {
            return "Menu Bar";
        }
    }

    public override string Help
    {
        get
        {
            return "Menu Bar";
        }
    }

    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.MenuBar;
        }
    }

} 
#endregion

#region  C1OutBar

/// <summary>
/// Exposes an out bar as a page-tab list whose children are laid out in two halves: caption objects
/// first, then the pages' own accessibility objects.
/// </summary>
internal class OutBarAccessible : Control.ControlAccessibleObject
{

	private C1.Win.CalviNix.C1OutBar _outBar = null;

    public OutBarAccessible(C1.Win.CalviNix.C1OutBar ownerOutBar)
		:base(ownerOutBar)
	{
		this._outBar = ownerOutBar;
	}


	public override AccessibleRole Role
	{
		get
		{
			return AccessibleRole.PageTabList;
		}
	}

	public override AccessibleStates State
	{
		get 
		{
			return base.State;
		}
	}

	public override string Value
	{
		get 
		{
			return null;
		}
		set 
		{
			
		}
	}
	
	public override int GetChildCount()
	{
		// There are two children for each page: one for its caption and one for its page.
		return _outBar.Pages.Count * 2;
	}

	/// <summary>
	/// Indices below the page count yield a new caption object; higher ones map back to a page.
	/// With 3 pages, index 1 gives the caption of page 1, and index 4 gives Pages[4 - 3] =
	/// Pages[1].AccessibilityObject.
	/// </summary>
	public override AccessibleObject GetChild(int index)
	{
		int pagesCount = _outBar.Pages.Count;
		if (index < pagesCount)
			return new OutPageAccessible(this._outBar, index);
		else
            return this._outBar.Pages[index - pagesCount].AccessibilityObject;			
	}

    /// <summary>
    /// Focus goes to the selected page's own object, or to the bar itself when no page is selected.
    /// </summary>
    public override AccessibleObject GetFocused()
    {
        if (this._outBar.SelectedPage != null)
            return  this._outBar.SelectedPage.AccessibilityObject;
        return this;
    }

	/// <summary>
	/// The screen point is converted to client coordinates once. Visible, non-transparent child
	/// controls are tried first, then page captions in order, so the first caption containing the
	/// point wins.
	/// </summary>
	public override AccessibleObject HitTest(int x, int y)
	{
		Point p = _outBar.PointToClient(new Point(x, y));

		Control c = _outBar.GetChildAtPoint(p, (GetChildAtPointSkip.Invisible|GetChildAtPointSkip.Transparent));

		if (c != null)
			return c.AccessibilityObject;
		
		for (int i = 0; i < _outBar.Pages.Count; i++)
		{
			if (_outBar.Pages[i].CaptionBounds.Contains(p))
				return new OutPageAccessible(this._outBar, i);
		}

		return base.HitTest(x, y);
	}

	/// <summary>
	/// First and last child resolve to caption objects, not to the pages' own objects.
	/// </summary>
	public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
	{
		int index = -1;
		
		switch(navigationDirection)
		{
			case AccessibleNavigation.FirstChild :
				if (_outBar.Pages.Count > 0)
					index = 0;
				break;
			case AccessibleNavigation.LastChild:
				if (_outBar.Pages.Count > 0)
					index = _outBar.Pages.Count - 1;
				break;

		}

		if (index != -1)
			return new OutPageAccessible(this._outBar, index);
		return base.Navigate (navigationDirection);

	}
}
#endregion 

#region OutBarPage

/// <summary>
/// Caption tab for one out-bar page, identified only by its index; if pages are inserted or
/// removed, the same object then describes whatever page sits at that index.
/// </summary>
internal class OutPageAccessible : AccessibleObject
{
    private C1.Win.CalviNix.C1OutBar _owner = null;
    private int _index = -1;

    public OutPageAccessible(C1.Win.CalviNix.C1OutBar owner, int index)
    {
        this._owner = owner;
        this._index = index;
    }

    private C1.Win.CalviNix.C1OutPage _outPage
    {
        get
        {
            return _owner.Pages[_index];
        }
    }

    /// <summary>
    /// Every '&amp;' is stripped from the caption, so "&amp;Mail" is reported as "Mail".
    /// </summary>
    private string _PageText
    {
        get
        {
            return _outPage.Text.Replace("&", string.Empty);
        }
    }


    #region Overrides
    public override Rectangle Bounds
    {
        get
        {
            Rectangle pageBounds = _outPage.CaptionBounds;
            return _owner.RectangleToScreen(pageBounds);
        }
    }

    public override string DefaultAction
    {
        get
        {
            return "Press";
        }
    }

    public override string Description
    {
        get
        {
            return "Out page caption";
        }
    }

    public override string Help
    {
        get
        {
            return "Out page caption";
        }
    }

    /// <summary>
    /// The setter stores the value as given, while the getter returns it with ampersands removed.
    /// </summary>
    public override string Name
    {
        get
        {
            return _PageText;
        }
        set
        {
            _outPage.Text = value;
        }
    }

    public override AccessibleObject Parent
    {
        get
        {
            return _owner.AccessibilityObject;
        }
    }

    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.PageTab;
        }
    }

    public override AccessibleStates State
    {
        get
        {
            return base.State;
        }
    }

    public override string Value
    {
        get
        {
            return null;
        }
        set
        {

        }
    }

    /// <summary>
    /// Pressing the caption selects its page by setting the owner's SelectedIndex.
    /// </summary>
    public override void DoDefaultAction()
    {
        _owner.SelectedIndex = this._index;
    }

    public override int GetChildCount()
    {
        return 0;
    }

    public override AccessibleObject GetChild(int index)
    {
        return null;
    }

    public override AccessibleObject GetFocused()
    {
        return this;
    }

    /// <summary>
    /// Bounds is already in screen coordinates, so the screen point from the caller is compared
    /// directly against this one caption.
    /// </summary>
    public override AccessibleObject HitTest(int x, int y)
    {
        if (Bounds.Contains(x, y))
            return this;
        return base.HitTest(x, y);
    }

    /// <summary>
    /// FirstChild and LastChild both lead into the page's own accessibility object. Previous and
    /// Next return neighbouring captions, and at either end the call falls through to the base.
    /// </summary>
    public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
    {
        switch (navigationDirection)
        {
            case AccessibleNavigation.FirstChild:
			case AccessibleNavigation.LastChild:
				return _outPage.AccessibilityObject;
			case AccessibleNavigation.Previous:
				if (_index > 0)
					return new OutPageAccessible(_owner, _index - 1);
				break;
			case AccessibleNavigation.Next:
				if (_index < _owner.Pages.Count - 1)
					return new OutPageAccessible(_owner, _index + 1);
				break;

		}

		return base.Navigate (navigationDirection);
	}
	#endregion
} 
#endregion

#region ToolBar

/// <summary>
/// Tool-bar flavour of BarAccessible with ToolBar role and the fixed text "Tool Bar".
/// </summary>
internal class ToolBarAccessible : BarAccessible
{
    public ToolBarAccessible(C1.Win.CalviNix.C1ToolBar toolBar)
        : base(toolBar, "Tool Bar")
    {
    }

    public override string Description
    {
        get
        {
            return "Tool Bar";
        }
    }

    public override string Help
    {
        get
        {
            return "Tool Bar";
        }
    }

    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.ToolBar;
        }
    }

} 
#endregion

#region C1TopicBar


/// <summary>
/// Exposes a topic bar as a page-tab list with one TopicPageAccessible per page; GetChild builds a
/// new object on each call and does not check the index.
/// </summary>
internal class TopicBarAccessible : Control.ControlAccessibleObject
{

    #region Declarations

    private C1.Win.CalviNix.C1TopicBar ownerTopicBar = null;

    #endregion Declarations


    #region Constructor

    public TopicBarAccessible(C1.Win.CalviNix.C1TopicBar topicBar)
        : base(topicBar)
    {
        this.ownerTopicBar = topicBar;
    }


    #endregion Constructor


    #region Overrides
    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.PageTabList;
        }
    }

    public override AccessibleStates State
    {
        get
        {
            return base.State;
        }
    }

    public override string Value
    {
        get
        {
            return null;
        }
        set
        {

        }
    }
    #endregion Overrides


    #region AccessibleObject Methods

    public override int GetChildCount()
    {
        return  this.ownerTopicBar.Pages.Count;
    }

    public override AccessibleObject GetChild(int index)
	{
		return new TopicPageAccessible(this.ownerTopicBar, index);
	}

    /// <summary>
    /// The bar always reports itself as focused, whatever page is active.
    /// </summary>
    public override AccessibleObject GetFocused()
    {
        return this;
    }

	/// <summary>
	/// Same order as the out bar: child controls first, then each page's PageBounds in client
	/// coordinates, and the base object last.
	/// </summary>
	public override AccessibleObject HitTest(int x, int y)
	{
		Point p = this.ownerTopicBar.PointToClient(new Point(x, y));

        Control c = this.ownerTopicBar.GetChildAtPoint(p, (GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent));

		if (c != null)
			return c.AccessibilityObject;

		for (int i = 0; i < this.ownerTopicBar.Pages.Count; i++)
		{
			if (this.ownerTopicBar.Pages[i].PageBounds.Contains(p))
				return new TopicPageAccessible(this.ownerTopicBar, i);
		}

		return base.HitTest(x, y);
	}

	public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
	{
		int index = -1;
		
		switch(navigationDirection)
		{
			case AccessibleNavigation.FirstChild :
                if (this.ownerTopicBar.Pages.Count > 0)
					index = 0;
				break;
			case AccessibleNavigation.LastChild:
                if (this.ownerTopicBar.Pages.Count > 0)
                    index = this.ownerTopicBar.Pages.Count - 1;
				break;

		}

		if (index != -1)
			return new TopicPageAccessible(this.ownerTopicBar, index);
		return base.Navigate (navigationDirection);

	}
	#endregion AccessibleObject Methods


} 

#endregion C1TopicBar

#region  C1TopicPage

/// <summary>
/// Accessible header for one topic page, identified by owner and index; its children are
/// TopicLinkAccessible objects for the page's links.
/// </summary>
internal class TopicPageAccessible : AccessibleObject
{

    #region Declarations
    private C1.Win.CalviNix.C1TopicBar _owner = null;
    private int _index = -1;

    #endregion Declarations

    #region Constructor
    public TopicPageAccessible(C1.Win.CalviNix.C1TopicBar owner, int index)
    {
        this._owner = owner;
        this._index = index;
    }


    #endregion Constructor

    #region Properties

    /// <summary>
    /// Re-reads Pages[_index] on every access, so an index past the end throws on first use rather
    /// than at construction.
    /// </summary>
    private C1.Win.CalviNix.C1TopicPage TopicPage
    {
        get
        {
            return _owner.Pages[_index];
        }
    }

    private string TopicPageText
    {
        get
        {
            return TopicPage.Text.Replace("&", string.Empty);
        }
    }

    #endregion Properties


    #region Overrides
    public override Rectangle Bounds
    {
        get
        {
            Rectangle pageBounds = TopicPage.PageBounds;
            return _owner.RectangleToScreen(pageBounds);
        }
    }

    public override string DefaultAction
    {
        get
        {
            return "Press";
        }
    }

    public override string Description
    {
        get
        {
            return "Topic page caption";
        }
    }

    public override string Help
    {
        get
        {
            return "Topic page caption";
        }
    }

    public override string Name
    {
        get
        {
            return TopicPageText;
        }
        set
        {
            TopicPage.Text = value;
        }
    }

    public override AccessibleObject Parent
    {
        get
        {
            return _owner.AccessibilityObject;
        }
    }

    public override AccessibleRole Role
    {
        get
        {
            return AccessibleRole.PageTab;
        }
    }

    public override AccessibleStates State
    {
        get
        {
            return base.State;
        }
    }

    public override string Value
    {
        get
        {
            return null;
        }
        set
        {

        }
    }

    /// <summary>
    /// The default action toggles the page: a collapsed page is expanded, and any other page is
    /// collapsed.
    /// </summary>
    public override void DoDefaultAction()
    {
        if (TopicPage.Collapsed)
            TopicPage.Expand();
        else
            TopicPage.Collapse();
    }

    public override int GetChildCount()
    {
        return TopicPage.Links.Count;
    }

    public override AccessibleObject GetChild(int index)
    {
        return new TopicLinkAccessible(this.TopicPage, index);
    }

    public override AccessibleObject GetFocused()
    {
        return this;
    }

    /// <summary>
    /// Link bounds are in the topic bar's client coordinates, so the point is converted through the
    /// owner, not the page. If no link is hit, the page's own header bounds are not checked here.
    /// </summary>
    public override AccessibleObject HitTest(int x, int y)
	{
		Point p = this._owner.PointToClient(new Point(x, y));

		for (int i = 0; i < this.TopicPage.Links.Count; i++)
		{
			if (this.TopicPage.Links[i].LinkBounds.Contains(p))
				return new TopicLinkAccessible(this.TopicPage, i);
		}

		return base.HitTest(x, y);
	}


    /// <summary>
    /// Unlike the other page objects, an unhandled direction or a move past either end returns null
    /// instead of deferring to the base.
    /// </summary>
    public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
    {
        switch (navigationDirection)
        {
            case AccessibleNavigation.FirstChild:
                if (this.TopicPage.Links.Count > 0)
                    return new TopicLinkAccessible(this.TopicPage, 0);            
                break;
            case AccessibleNavigation.LastChild:
                if (this.TopicPage.Links.Count > 0)
                    return new TopicLinkAccessible(this.TopicPage, this.TopicPage.Links.Count - 1);
                break;
            case AccessibleNavigation.Previous:
                if (this._index > 0)
                    return new TopicPageAccessible(this._owner, this._index - 1);
                break;
            case AccessibleNavigation.Next:
                if (this._index < this._owner.Pages.Count - 1)
                    return new TopicPageAccessible(this._owner, this._index + 1);
                break;
        }

        return null;
    }

	#endregion Overrides
}


#endregion C1TopicPage

#region C1TopicLink


/// <summary>
/// Accessible object for one link of a topic page, identified by the page and the link's index.
/// </summary>
internal class TopicLinkAccessible : AccessibleObject
{

    #region Declarations

    private C1.Win.CalviNix.C1TopicPage _ownerPage = null;
	private int _index = -1;

    #endregion Declarations

    #region Constructor

    public TopicLinkAccessible(C1.Win.CalviNix.C1TopicPage ownerPage, int index)
    {
        this._ownerPage = ownerPage;
        this._index = index;
    }


    #endregion Constructor

    #region Properties


    private C1.Win.CalviNix.C1TopicLink _topicLink
	{
		get
		{
            return _ownerPage.Links[_index];
		}
	}

	private string _topicLinkText
	{
		get
		{
			return _topicLink.Text.Replace("&", string.Empty);
		}		
	}
	#endregion Properties

    #region AccessibleObject Overrides
    
	public override Rectangle Bounds
	{
		get 
		{
			Rectangle linkBounds = _topicLink.LinkBounds;
            // Link bounds are relative to the topic bar, so the bar, reached through the page,
            // converts them to screen coordinates.
            return this._ownerPage.TopicBar.RectangleToScreen(linkBounds);
		}
	}

	public override string DefaultAction
	{
		get 
		{
			return "Click";
		}
	}

	public override string Description
	{
		get 
		{
			return "Topic link";
		}
	}

	public override string Help
	{
		get 
		{
			return "Topic link";
		}
	}

	public override string Name
	{
		get 
		{
			return _topicLinkText;
		}
		set
		{
			_topicLink.Text =  value;
		}
	}

	/// <summary>
	/// Builds a new parent object from the page's bar and Index each time, so parent identity is by
	/// position rather than by reference.
	/// </summary>
	public override AccessibleObject Parent
	{
		get 
		{
            return new TopicPageAccessible(this._ownerPage.TopicBar, this._ownerPage.Index);
		}
	}

	public override AccessibleRole Role
	{
		get 
		{
			return AccessibleRole.Link;
		}
	}

	public override AccessibleStates State
	{
		get 
		{
			return base.State;
		}
	}

	public override string Value
	{
		get 
		{
			return null;
		}
		set 
		{
			
		}
	}

	/// <summary>
	/// Clicking the link raises the bar's link-click event for this page and link.
	/// </summary>
	public override void DoDefaultAction()
	{
        this._ownerPage.TopicBar.RaiseLinkClick(this._ownerPage, this._topicLink);
	}

	public override int GetChildCount()
	{
		return 0;
	}

	public override AccessibleObject GetChild(int index)
	{
		return null;
	}

	public override AccessibleObject GetFocused()
	{
		return  this;
	}

	public override AccessibleObject HitTest(int x, int y)
	{
		return base.HitTest (x, y);
	}


	/// <summary>
	/// Only sibling moves within the same page are supported; every other direction and both ends
	/// return null.
	/// </summary>
	public override AccessibleObject Navigate(AccessibleNavigation navigationDirection)
    {
        switch (navigationDirection)
        {
            case AccessibleNavigation.Next:
                if (this._index < this._ownerPage.Links.Count - 1)
                    return new TopicLinkAccessible(this._ownerPage, this._index + 1);
                break;
            case AccessibleNavigation.Previous:
                if (this._index > 0)
                    return new TopicLinkAccessible(this._ownerPage, this._index - 1);
                break;
        }
        
        return null;
    }

	#endregion AccessibleObject Overrides
}

#endregion C1TopicLink
