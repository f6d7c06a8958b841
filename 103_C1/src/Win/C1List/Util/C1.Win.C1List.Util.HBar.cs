namespace C1.Win.C1List.Util
{
  /// <summary>
  /// An object that represents the ListBox's Horizontal Scroll bar.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(GenericTypeConverter))]public class HBar : System.IDisposable
  {
/// <summary>
/// Initializes a new instance of the <see cref="C1.Win.C1List.Util.HBar"/> class.
/// </summary>
/// <param name="owner">
/// The view that owns the scroll bar.
/// </param>
public HBar(C1.Win.C1List.ListBase.View owner)
{
  // The owner view may be null; the scroll and mouse handlers check for that, but Refresh and
  // Style do not.
  _ownerView = owner;
  _scrollBar = new System.Windows.Forms.HScrollBar();
  // Starting with Minimum and Maximum both at 0 gives an empty range, so nothing scrolls until the
  // view sets a real range.
  _scrollBar.Minimum = _scrollBar.Maximum = 0;
  _scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(OnScroll);
  _scrollBar.MouseEnter += new System.EventHandler(OnMouseEnter);
}
    private C1.Win.C1List.ListBase.View _ownerView = default(C1.Win.C1List.ListBase.View);
    private bool _visibility = default(bool);
    private bool _disposed = default(bool);
    private System.Windows.Forms.HScrollBar _scrollBar = default(System.Windows.Forms.HScrollBar);
    private ScrollBarStyleEnum _style = ScrollBarStyleEnum.Automatic;
    void System.IDisposable.Dispose()
    {
      Dispose(true);
    }
    /// <summary>Releases the unmanaged resources used by the ListControl and optionally releases the managed resources.</summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    /// <filterpriority>2</filterpriority>
    /// <PermissionSet>
    ///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1">
    ///       <Assembly>
    ///       UnmanagedCode   
    ///         </Assembly>
    ///     </IPermission>
    /// </PermissionSet>
    public virtual void Dispose(bool disposing)
    {
      // Dispose can be called more than once; the flag makes every call after the first do
      // nothing.
      if (!_disposed)
      {
        if (disposing)
        {
          // The handlers are removed before the scroll bar is disposed, so a disposed bar no
          // longer calls back into the view.
          _scrollBar.Scroll -= new System.Windows.Forms.ScrollEventHandler(OnScroll);
          _scrollBar.MouseEnter -= new System.EventHandler(OnMouseEnter);
          _scrollBar.Dispose();
        }
        _disposed = true;
      }
    }
    private void OnScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
    {
      if (_ownerView != null)
      {
        // The view does the actual horizontal scrolling; this wrapper only passes the event on.
        _ownerView.ScrollHorizontal(e);
      }
    }
    private void OnMouseEnter(object sender, System.EventArgs e)
    {
      if (_ownerView != null)
      {
        // When the pointer enters the bar, the view is told the mouse left its client area and its
        // cursor is restored, so hover state does not stay on the list.
        _ownerView.OnMouseLeave();
        _ownerView.PopCursor();
      }
    }
    internal System.Windows.Forms.HScrollBar Control
    {
      get { return _scrollBar; }
    }

    internal void Refresh()
    {
      // OnSize lays the view out again for the new bar size, and Invalidate then repaints it.
      _ownerView.OnSize();
      _ownerView.Invalidate();
    }
    /// <summary>
    /// Gets or sets the height of the horizontal scroll bar.
    /// </summary>
    public int Height
    {
      get { return _scrollBar.Height; }
      set
      {
        if (value < 0)
        {
          throw new System.ArgumentOutOfRangeException(C1.Util.Localization.C1Localizer.GetString("Value greater than or equal to zero is valid."));
        }
        _scrollBar.Height = value;
        // A hidden bar takes no space, so the layout is only refreshed while the bar is shown.
        if (Visible)
        {
          Refresh();
        }
      }
    }

    /// <summary>
    /// Indicates whether the <see cref="C1.Win.C1List.Util.HBar.Height"/> property should be persisted.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool ShouldSerializeHeight()
    {
      // Height is only persisted when it differs from the system scroll bar height, which is the
      // default that ResetHeight restores.
      return _scrollBar.Height != System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
    }
    /// <summary>
    /// Resets the <see cref="C1.Win.C1List.Util.HBar.Height"/> property to its default value.
    /// </summary>
    public void ResetHeight()
    {
      _scrollBar.Height = System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
    }
    internal int Width
    {
      get { return _scrollBar.Width; }
      set { _scrollBar.Width = value; }
    }

    /// <summary>
    /// Gets or sets the scroll bar style for displaying horizontal scroll bar.
    /// </summary>
    [System.ComponentModel.DefaultValue(ScrollBarStyleEnum.Automatic)]
    public ScrollBarStyleEnum Style
    {
      get { return _style; }
      set
      {
        // Setting the current style again returns early, so the scroll bars are not laid out again
        // for nothing.
        if (value != this.Style)
        {
          _style = value;
          _ownerView.DisplayScrollBars();
        }
      }
    }

    /// <summary>
    /// Gets the visibility of the <see cref="C1.Win.C1List.Util.HBar"/>.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool Visible
    {
      // Visible reads the control itself; Visibility is a separate flag that can be set without
      // changing the control.
      get { return _scrollBar.Visible; }
    }

    internal void SetVisible(bool visible)
    {
      _scrollBar.Visible = visible;
      // SetVisible is the one member that changes the control and the Visibility flag together.
      _visibility = visible;
    }
    internal bool Visibility
    {
      get { return _visibility; }
      set { _visibility = value; }
    }

    internal System.Drawing.Point Location
    {
      get { return _scrollBar.Location; }
      set { _scrollBar.Location = value; }
    }

    /// <summary>
    /// Gets or sets the upper limit of the range this scroll bar is designed to scroll.
    /// </summary>
    internal int Maximum
    {
      get { return _scrollBar.Maximum; }
      set
      {
        // Zero and negative values are ignored without an error, so Maximum can never be set back
        // to 0 here. The VBar setter accepts 0.
        if (value > 0)
        {
          _scrollBar.Maximum = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the lower limit of values of the scrollable range.
    /// </summary>
    internal int Minimum
    {
      get { return _scrollBar.Minimum; }
      set
      {
        // Values of 0 or less are ignored, so once Minimum is raised it cannot be set back to 0
        // through this setter.
        if (value > 0)
        {
          _scrollBar.Minimum = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the <see cref="C1.Win.C1List.Util.HBar.Value"/> property when the scroll box is moved a large distance.
    /// </summary>
    internal int LargeChange
    {
      get { return _scrollBar.LargeChange; }
      set
      {
        // LargeChange and SmallChange only accept positive values; 0 and below leave the old value
        // in place.
        if (value > 0)
        {
          _scrollBar.LargeChange = value;
        }
      }
    }
    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the <see cref="C1.Win.C1List.Util.HBar.Value"/> property when the scroll box is moved a small distance.
    /// </summary>
    internal int SmallChange
    {
      get { return _scrollBar.SmallChange; }
      set
      {
        if (value > 0)
        {
          _scrollBar.SmallChange = value;
        }
      }
    }
    /// <summary>
    /// Gets or sets a numeric value that represents the current position of the scroll box on the scroll bar control.
    /// </summary>
    internal int Value
    {
      get { return _scrollBar.Value; }
      set
      {
        // Negative positions are ignored. A value outside Minimum..Maximum is still passed to the
        // control, which throws ArgumentOutOfRangeException.
        if (value >= 0)
        {
          _scrollBar.Value = value;
        }
      }
    }

    /// <summary>
    /// Converts the <see cref="C1.Win.C1List.Util.HBar"/> to a String.
    /// </summary>
    /// <returns>
    /// A string representing the <see cref="C1.Win.C1List.Util.HBar"/>.
    /// </returns>
    public override string ToString()
    {
      return "Horizontal ScrollBar";
    }
  }
}
