/*
 * Holds the C1DockingTabPage pages of one C1DockingTab, on top of PagedControlsCollectionBase,
 * with the owning tab passed in at construction. check_page lets only C1DockingTabPage objects
 * into the collection. Changes are reported through the internal TabPageAdded and TabPageRemoved
 * events, whose handler lists are updated without locks. RemoveAt first asks the owner's slide
 * state to hide, then removes the page, then raises TabPageRemoved with the page and the index it
 * had. Key lookups match page names without regard to case. The bulk setters write pin, caption,
 * close and list button settings onto each page.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;


namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents a collection of DockingTabPage objects which are used in the DockingTab control.
	/// </summary>
	[ ListBindable( false ),
		Editor( typeof ( C1DockingTabPagesCollectionEditor ), typeof ( UITypeEditor ) ),
	]
	public class C1DockingTabPages : C1.Win.CalviNix.PagedControlsCollectionBase
	{
    #region ** events and event handlers
    /// <summary>
    /// Backing delegates for the internal events; each is null while no handler is subscribed.
    /// </summary>
    private TabPageEventHandler PageAdded;
    private PageChangeHandler PageRemoved;

    internal event TabPageEventHandler TabPageAdded
    {
      // Subscription is lock-free: a new list is built from a snapshot and stored only if the
      // field still holds that snapshot; otherwise the loop retries with the newer value, so
      // concurrent adds are not lost.
      add
      {
        TabPageEventHandler handler = this.PageAdded;
        TabPageEventHandler comparand;
        do
        {
          comparand = handler;
          TabPageEventHandler value2 = (TabPageEventHandler)System.Delegate.Combine(comparand, value);
          handler = System.Threading.Interlocked.CompareExchange<TabPageEventHandler>(ref this.PageAdded, value2, comparand);
        }
        while (!object.ReferenceEquals(handler, comparand));
      }
      // Removal uses the same compare-and-retry loop as add.
      remove
      {
        TabPageEventHandler handler = this.PageAdded;
        TabPageEventHandler comparand;
        do
        {
          comparand = handler;
          TabPageEventHandler value2 = (TabPageEventHandler)System.Delegate.Remove(comparand, value);
          handler = System.Threading.Interlocked.CompareExchange<TabPageEventHandler>(ref this.PageAdded, value2, comparand);
        }
        while (!object.ReferenceEquals(handler, comparand));
      }
    }

    /// <summary>
    /// Same lock-free add and remove pattern as TabPageAdded, applied to the PageRemoved field.
    /// </summary>
    internal event PageChangeHandler TabPageRemoved
    {
      add
      {
        PageChangeHandler handler = this.PageRemoved;
        PageChangeHandler comparand;
        do
        {
          comparand = handler;
          PageChangeHandler value2 = (PageChangeHandler)System.Delegate.Combine(comparand, value);
          handler = System.Threading.Interlocked.CompareExchange<PageChangeHandler>(ref this.PageRemoved, value2, comparand);
        }
        while (!object.ReferenceEquals(handler, comparand));
      }
      remove
      {
        PageChangeHandler handler = this.PageRemoved;
        PageChangeHandler comparand;
        do
        {
          comparand = handler;
          PageChangeHandler value2 = (PageChangeHandler)System.Delegate.Remove(comparand, value);
          handler = System.Threading.Interlocked.CompareExchange<PageChangeHandler>(ref this.PageRemoved, value2, comparand);
        }
        while (!object.ReferenceEquals(handler, comparand));
      }
    }

    /// <summary>
    /// Null when the owner is not a C1DockingTab; BeginUpdate, EndUpdate and SetPageIndex use it
    /// without checking.
    /// </summary>
    internal C1DockingTab OwnerDockingTab
    {
      get { return this.Owner as C1DockingTab; }
    }
    #endregion

    #region ** constructor
    internal C1DockingTabPages( C1DockingTab dockingTab ) 
      : base( dockingTab )
		{
		}
    #endregion

    #region ** indexers
    /// <summary>
    /// Gets or sets the DockingTabPage at the specified location in a collection. 
    /// </summary>
    public C1DockingTabPage this[int index]
    {
      get
      {
        // The as-cast gives null, rather than throwing, if the stored control is not a
        // C1DockingTabPage.
        return this.get_page( index ) as C1DockingTabPage;
      }

      set
      {
        this.set_page( value, index );
      }
    }

    /// <summary>
    /// Gets or sets the DockingTabPage with the specified key in a collection.
    /// </summary>
    public C1DockingTabPage this[string key]
    {
      get
      {
        // A null or empty key, or a name that matches no page, gives null instead of throwing.
        if ( !string.IsNullOrEmpty(key) )
        {
          int index = this.IndexOfKey( key );
          if ( index >= 0 )
            return this[index];
        }

        return null;
      }
    }
    #endregion

    #region ** public members

    /// <summary>
    /// Gets the number of visible tab pages in the collection.
    /// </summary>
    [ Browsable( false ),
      DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
    public int VisibleCount
    {
      get
      {
        int cnt = 0;

        // Counts the pages whose TabVisible is true, so 3 visible pages out of 5 gives 3.
        for ( int i = 0; i < this.Count; i++ )
        {
          if ( this[i].TabVisible )
            cnt++;
        }

        return cnt;
      }
    }

    /// <summary>
    /// Removes the DockingTabPage at the specified index from the collection.
    /// </summary>
    public override void RemoveAt(int index)
    {
      // The page is read before removal so the event can still report it together with its former
      // index.
      Control p = this.get_page( index );

      // The owner's slide state is asked to hide before the page is removed.
      if (OwnerDockingTab != null && OwnerDockingTab.SlideState != null)
        OwnerDockingTab.SlideState.RequestHide(false);

      base.RemoveAt( index );

      // Raised through OnPageRemoved2, with the index the page had before it was removed.
      this.OnPageRemoved2( p, index );
    }

    /// <summary>
    /// Removes all the DockingTabPage objects from the collection.
    /// </summary>
    public override void Clear()
    {
      // Clear hides the slide state the same way RemoveAt does, but this override raises no
      // removal event itself.
      if (OwnerDockingTab != null && OwnerDockingTab.SlideState != null)
        OwnerDockingTab.SlideState.RequestHide(false);

      base.Clear();
    }

    /// <summary>
    /// Gets the index of the first occurrence of a DockingTabPage in a specific collection with the specific key.
    /// </summary>
    public int IndexOfKey( string key ) 
    {
      if ( !string.IsNullOrEmpty( key ) )
      {
        for ( int j = 0 ; j < this.Count; ++j )
        {
          // The third argument makes the comparison ignore case, so the key "Output" matches a
          // page named "output"; the first match wins.
          if ( string.Compare( this[j].Name, key, true) == 0)
            return j;
        }
      }

      return -1;
    }
    #endregion

    #region ** protected and overridden members

    /// <summary>
    /// Override it to check the object added/inserted to the corresponding collection.
    /// </summary>
    protected internal override Control check_page(object o)
    {
      C1DockingTabPage page = o as C1DockingTabPage;

      // Anything else, null included, is refused with a CalviNixException before it reaches the
      // collection.
      if (!( o is C1DockingTabPage ))
        throw new CalviNixException( Strings.DockingTabInvalidTabPageType );
      
      return page;
    }

    /// <summary>
    /// Raises the TabPageAdded event.
    /// </summary>
    /// <param name="apage">The page added.</param>
    protected internal override void OnPageAdded( Control apage )
    {
      // Handlers receive the page cast to C1DockingTabPage.
      if ( this.PageAdded != null )
        this.PageAdded( this, new TabPageEventArgs( apage as C1DockingTabPage ) );
    }

    /// <summary>
    /// Raises the TabPageRemoved event.
    /// </summary>
    /// <param name="apage">The page removed.</param>
    /// <param name="pageIdx">The page index.</param>
    protected internal override void OnPageRemoved( Control apage, int pageIdx )
    {
      if ( this.PageRemoved != null )
        this.PageRemoved( this, new TabPageIndexEventArgs( apage as C1DockingTabPage, pageIdx ) );
    }

    /// <summary>
    /// Raises the same TabPageRemoved event with the same arguments as OnPageRemoved; RemoveAt
    /// calls this one.
    /// </summary>
    protected internal virtual void OnPageRemoved2(Control apage, int pageIdx)
    {
      if (this.PageRemoved != null)
        this.PageRemoved(this, new TabPageIndexEventArgs(apage as C1DockingTabPage, pageIdx));
    }

    /// <summary>
    /// Update batching is forwarded to the owning tab, so each BeginUpdate needs a matching
    /// EndUpdate there.
    /// </summary>
    protected internal override void BeginUpdate()
    {
      OwnerDockingTab.BeginUpdate();
    }

    protected internal override void EndUpdate()
    {
      OwnerDockingTab.EndUpdate();
    }
    #endregion

    #region ** internal members 

    internal void SetPageIndex( C1DockingTabPage tabPage, int idx )
    {
      if ( tabPage == null )
        return;

      // This changes the page's position in the owner's Controls collection; a null page is
      // ignored.
      OwnerDockingTab.Controls.SetChildIndex( tabPage, idx );
    }

    internal void SetPageStyle( C1DockingTabPage.PinButtonPosition pinPos )
    {
      // Each of these setters writes one value onto every page, in index order.
      for ( int i = 0; i < this.Count; i++ )
        this[i].PinButton = pinPos;
    }

    internal void SetCaptionVisible(bool val)
    {
      for ( int i = 0; i < this.Count; i++ )
        this[i].CaptionVisible = val;
    }

    internal void SetPageClosable(bool val)
    {
      for (int i = 0; i < this.Count; i++)
        this[i].CloseButtonOnCaption = val;
    }

    internal void SetPageFloatable(bool val)
    {
      for (int i = 0; i < this.Count; i++)
        this[i].ListButtonOnCaption = val;
    }
    #endregion
	}
}
