namespace C1.Win.C1List.Util
{

  /// <summary>
  /// An object that represents the ListBox's Vertical Scroll bar.
  /// </summary>
  [System.Serializable]
  [System.ComponentModel.TypeConverter(typeof(GenericTypeConverter))]public class VBar : System.IDisposable
  {
/// <summary>
/// Initializes a new instance of the <see cref="C1.Win.C1List.Util.VBar"/> class.
/// </summary>
/// <param name="owner">
/// The view that owns the scroll bar.
/// </param>
public VBar(C1.Win.C1List.ListBase.View owner)
{
  _ownerView = owner;
  _scrollBar = new System.Windows.Forms.VScrollBar();
  // The range starts empty at 0..0 until the view sets the row range.
  _scrollBar.Minimum = _scrollBar.Maximum = 0;
  _scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(OnScroll);
  _scrollBar.MouseEnter += new System.EventHandler(OnMouseEnter);
}
    private C1.Win.C1List.ListBase.View _ownerView = default(C1.Win.C1List.ListBase.View);
    private bool _visibility = default(bool);
    private bool _disposed = default(bool);
    private System.Windows.Forms.VScrollBar _scrollBar = default(System.Windows.Forms.VScrollBar);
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
      if (!_disposed)
      {
        if (disposing)
        {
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
        _ownerView.ScrollVertical(e);
        // After the view scrolls, a bound data source is told so that it can respond to the new
        // position.
        if (_ownerView.m_owner != null && _ownerView.m_owner.m_C1DataSource != null)
        {
          _ownerView.m_owner.m_C1DataSource.BoundControlScrolled();
        }
      }
    }
    private void OnMouseEnter(object sender, System.EventArgs e)
    {
      if (_ownerView != null)
      {
        _ownerView.OnMouseLeave();
        _ownerView.PopCursor();
      }
    }
    internal System.Windows.Forms.VScrollBar Control
    {
      get { return _scrollBar; }
    }

    internal void Refresh()
    {
      _ownerView.OnSize();
      _ownerView.Invalidate();
    }

    /// <summary>
    /// Gets or sets the width of the vertical scroll bar.
    /// </summary>
    public int Width
    {
      get { return _scrollBar.Width; }
      set
      {
        if (value < 0)
        {
          throw new System.ArgumentOutOfRangeException(C1.Util.Localization.C1Localizer.GetString("Value greater than or equal to zero is valid."));
        }
        _scrollBar.Width = value;
        if (Visible)
        {
          Refresh();
        }
      }
    }
		
    /// <summary>
    /// Indicates whether the <see cref="C1.Win.C1List.Util.VBar.Width"/> property should be persisted.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool ShouldSerializeWidth()
    {
      return _scrollBar.Width != System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
    }
    /// <summary>
    /// Resets the <see cref="C1.Win.C1List.Util.VBar.Width"/> property to its default value.
    /// </summary>
    public void ResetWidth()
    {
      _scrollBar.Width = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
    }
    internal int Height
    {
      get { return _scrollBar.Height; }
      set { _scrollBar.Height = value; }
    }

    /// <summary>
    /// Gets or sets the scroll bar style for displaying vertical scroll bar.
    /// </summary>
    [System.ComponentModel.DefaultValue(ScrollBarStyleEnum.Automatic)]
    public ScrollBarStyleEnum Style
    {
      get { return _style; }
      set
      {
        if (value != this.Style)
        {
          _style = value;
          _ownerView.DisplayScrollBars();
        }
      }
    }

    /// <summary>
    /// Gets the visibility of the <see cref="C1.Win.C1List.Util.VBar"/>.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool Visible
    {
      get { return _scrollBar.Visible; }
    }

    internal void SetVisible(bool visible)
    {
      _scrollBar.Visible = visible;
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
        // Unlike HBar, the VBar range and change setters accept 0, and only negative values are
        // ignored.
        if (value >= 0)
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
        if (value >= 0)
        {
          _scrollBar.Minimum = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the <see cref="C1.Win.C1List.Util.VBar.Value"/> property when the scroll box is moved a large distance.
    /// </summary>
    internal int LargeChange
    {
      get { return _scrollBar.LargeChange; }
      set
      {
        if (value >= 0)
        {
          _scrollBar.LargeChange = value;
        }
      }
    }
    /// <summary>
    /// Gets or sets a value to be added to or subtracted from the <see cref="C1.Win.C1List.Util.VBar.Value"/> property when the scroll box is moved a small distance.
    /// </summary>
    internal int SmallChange
    {
      get { return _scrollBar.SmallChange; }
      set
      {
        if (value >= 0)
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
        if (value >= 0)
        {
          _scrollBar.Value = value;
          // Setting Value in code also notifies the data source, but unlike OnScroll it does not
          // check m_owner for null.
          if (_ownerView.m_owner.m_C1DataSource != null)
          {
            _ownerView.m_owner.m_C1DataSource.BoundControlScrolled();
          }
        }
      }
    }

    /// <summary>
    /// Converts the <see cref="C1.Win.C1List.Util.VBar"/> to a String.
    /// </summary>
    /// <returns>
    /// A string representing the <see cref="C1.Win.C1List.Util.VBar"/>.
    /// </returns>
    public override string ToString()
    {
      return "Vertical ScrollBar";
    }
  }
}
