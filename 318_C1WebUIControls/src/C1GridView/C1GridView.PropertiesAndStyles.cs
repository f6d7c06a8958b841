using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls;
using System.Web.UI.Adapters;
using System.Web.Script.Serialization;
using System.Data;
namespace C1.Web.UI.Controls.C1GridView{
     /// <summary>
    /// Represents the table element that displays data from a
    /// data source in a grid control.
    /// </summary>
	public partial class C1GridView : C1ThemeableCompositeDataBoundControl, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler, IPostBackContainer, IOwnerable, ICallbackContainer, IJsonRestore
    {       

        /// <summary>
        /// Gets the row object that represents the footer row in the C1GridView control.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual C1GridViewRow FooterRow
        {
            get
            {
                // Header, footer and pager rows exist only after the child controls are built.
                // Accessing them forces EnsureChildControls, and they may still be null
                // afterwards, for example when ShowFooter is false.
                if (_footerRow == null)
                {
                    EnsureChildControls();
                }
                return _footerRow;
            }
        }

        /// <summary>
        /// Gets or sets the grid line mode of the control.
        /// </summary>
        [
        C1Category("Appearance"),
        DefaultValue(GridLines.None),
        LayoutAttribute(LayoutType.Appearance),
        Bindable(true),
        C1Description("The grid lines to be shown in the rendered table.")
        ]
        public virtual GridLines GridLines
        {
            get
            {
                // Reading the style must not create it, because creating ControlStyle as a side
                // effect would add to view state; the default None is returned instead.
                if (!ControlStyleCreated)
                {
                    return GridLines.None;
                }
                return ((TableStyle)ControlStyle).GridLines;
            }
            set
            {
                ((TableStyle)ControlStyle).GridLines = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption of the grouping area. 
        /// </summary>
	    [
        DefaultValue("Drag a column here to group by that column."),
        LayoutAttribute(LayoutType.Appearance),
        C1Category("Appearance"),
        Json(true,true,"Drag a column here to group by that column."),
        C1Description("Caption of the grouping area.")
        ]
        public string GroupByCaption
        {
            get
            {
                return _groupByCaption;
            }
            set
            {
                _groupByCaption = value;
            }
        }

        /// <summary>
        /// Gets the grouped columns collection.
        /// </summary>
        [
        Themeable(false),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual GroupColumnCollection GroupedColumns
        {
            get
            {
                if (_groupColumns == null)
                {
                    _groupColumns = new GroupColumnCollection(this);
                }
                return _groupColumns;
            }
        }

        /// <summary>
        /// Gets or sets the amount to indent data rows when grouped
        /// </summary>
        [
        DefaultValue(typeof(Unit), ""),
        Json(true, true, ""),
        LayoutAttribute(LayoutType.Appearance),
        C1Category("Appearance"),
        C1Description("The amount to indent data rows when grouped")
        ]
        public Unit GroupIndent
        {
            get
            {
                return _groupIndent;

            }
            set
            {
                _groupIndent = value;
            }
        }

        /// <summary>
        /// Gets the row object that represents the header row in the C1GridView control.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual C1GridViewRow HeaderRow
        {
            get
            {
                // The header row is the first of the header rows; this gives null when there are
                // none.
                C1GridViewRow[] rows = HeaderRows;
                if (rows != null && rows.Length > 0)
                {
                    return rows[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the array of header rows in the C1GridView control.
        /// </summary>
        [
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        Browsable(false)
        ]
        public virtual C1GridViewRow[] HeaderRows
        {
            get
            {
                if (_headerRows == null)
                {
                    EnsureChildControls();
                }
                return _headerRows;
            }
        }
        /// <summary>
        /// Gets or sets the horizontal alignment of C1GridView.
        /// </summary>
        [
        DefaultValue(HorizontalAlign.NotSet),
            C1Category("Appearance"),
            C1Description("Determines the horizontal alignment of C1GridView."),
            LayoutAttribute(LayoutType.Appearance)
        ]
        public virtual HorizontalAlign HorizontalAlign
        {
            get
            {
                // The same rule as for GridLines: NotSet is returned without creating the style.
                if (!ControlStyleCreated)
                {
                    return HorizontalAlign.NotSet;
                }
                return ((TableStyle)ControlStyle).HorizontalAlign;
            }
            set
            {
                ((TableStyle)ControlStyle).HorizontalAlign = value;
            }
        }

        /// <summary>
        /// Provides access to the row object that represents the top pager row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
         Browsable(false)]
        public virtual C1GridViewRow TopPagerRow
        {
            get
            {
                if (_topPagerRow == null)
                {
                    EnsureChildControls();
                }
                return _topPagerRow;
            }
        }
            
        /// <summary>
        /// Determines if partial or full update of grid's HTML content will take place during the callback.
        /// </summary>
        /// <remarks>
        /// Set this option to true to turn off HTML updates in some cases during the callback.
        /// This can improve performance and save CPU time.
        /// </remarks>
        [
		DefaultValue(true),
		C1Category("Callback"),
        LayoutAttribute(LayoutType.Sizes),
        Json(true,true,true),
        C1Description("Determines if partial or full update of grid's HTML content will take place during callback.")
        ]
        public virtual bool OptimizePartialRendering
        {
            get
            {
                return _optimizeParialRendering;
            }
            set
            {
                _optimizeParialRendering = value;
            }
        }

        /// <summary>
        /// Gets the number of pages required to display the record.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public int PageCount
        {
            get { return _pageCount; }
        }

        /// <summary>
        /// Gets or sets the index of the displayed page.
        /// </summary>
        /// <remarks>
        /// If paging is enabled and the number of displayed rows exceeds the PageSize property value, 
        /// C1GridView will split the output into several pages, displaying only one page at a time.
        /// </remarks>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        Json(true,true,0)
        ]
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                // Only negative values are rejected here; an index past PageCount is accepted.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
				// Changing the page only marks the grid for rebinding after initialization.
				// Setting the same value does nothing and never forces a rebind.
				if (PageIndex != value)
				{
					_pageIndex = value;
					if (Initialized)
					{
						RequiresDataBinding = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets a reference to the C1GridViewPagerSettings object that enables you to set the properties of the pager buttons in a C1GridView control.
		/// </summary>
		[
        C1Category("Paging"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
        Json(true,true,null),
        TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3"),
        LayoutAttribute(LayoutType.Sizes),
        C1Description("Gets a reference to the C1GridViewPagerSettings object that enables you to set the properties of the pager buttons in a C1GridView control.")
        ]
        public virtual C1GridViewPagerSettings PagerSettings
        {
            get
            {
                if (_pagerSettings == null)
                {
                    _pagerSettings = new C1GridViewPagerSettings();
                    // The handler is attached once, when the settings object is created lazily, so
                    // every later pager setting change requests a rebind after initialization.
                    _pagerSettings.PropertyChanged += new EventHandler(_pagerSettings_PropertyChanged);
                }
                return _pagerSettings;
            }
        }

		private void _pagerSettings_PropertyChanged(object sender, EventArgs e)
		{
            // Before initialization, changes come from markup or view state and must not trigger a
            // rebind.
            if (Initialized)
            {
                RequiresDataBinding = true;
            }
		}


        /// <summary>
        /// Gets or sets a custom template for the pager row.
        /// </summary>
        [
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(C1GridViewRow))
        ]
        public virtual ITemplate PagerTemplate
        {
            get
            {
                return _pagerTemplate;
            }
            set
            {
                _pagerTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of rows to display on a single page when paging is enabled.
        /// </summary>
        [
        C1Category("Paging"),
        DefaultValue(10),
        Json(true,true,10),
        LayoutAttribute(LayoutType.Paging),
        C1Description("Gets or sets the number of items to place on a single page.")
        ]
        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                // PageSize must be at least 1 because it is the divisor of the page count.
                // Example: 25 rows with PageSize 10 give 3 pages.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (_pageSize != value)
                {
                    _pageSize = value;
                    if (Initialized)
                    {
                        RequiresDataBinding = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the ResizeBehaviorSettings object that defines the animation while the bar of splitter is beeing dragged.
        /// </summary>
        [ PersistenceMode( PersistenceMode.InnerProperty ),
        Category("Behavior"),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
        NotifyParentProperty( true ),
        LayoutAttribute(LayoutType.Sizes),
        Json(true,true,null),
        Description("Gets the ResizeBehaviorSettings object that defines the animation while the bar of splitter is beeing dragged."),
        TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3")]
        public ResizeSettings ResizeSettings
        {
            get
            {
                if (_resizeSettings == null)
                    _resizeSettings = new ResizeSettings(this);
                return _resizeSettings;
            }
        }
                
        /// <summary>
        /// Gets a C1RowHeaderField object that represents the row header in a C1GridView control.
        /// </summary>
        [
		Json(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty),
        TypeConverter(typeof(ExpandableObjectConverter)),
        C1Description("Gets a C1RowHeaderField object that represents the row header in a C1GridView control.")
        ]
        public C1RowHeaderField RowHeader
        {
            get
            {
                if (_rowHeader == null)
                {
                    // The row header gets its own single-item field collection as owner, which
                    // keeps it out of the Columns collection.
                    _rowHeaderColumnCollection = new C1BaseFieldCollection(this);
                    _rowHeader = new C1RowHeaderField();
                    _rowHeader.Owner = _rowHeaderColumnCollection;
                    // A style or field that is created after view-state tracking has begun must
                    // start tracking at once, or its changes are not saved to view state. The same
                    // rule applies to each lazily created style below.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_rowHeader).TrackViewState();
                    }
                }
                return _rowHeader;
            }
        }

        /// <summary>
        /// Gets or sets the name of the column to use as the column header for the C1GridView control.
        /// </summary>
        /// <remarks>
        /// To specify the column to use as the column header, ensure that the column is added to the collection of columns 
        /// for the C1GridView control. Set the RowHeaderColumn property to the column header name for that column. 
        /// Index values are not accepted.
        /// </remarks>
        [
        DefaultValue(""),        
		C1Category("Accessibility"),
        LayoutAttribute(LayoutType.Accessibility),
        Json(true,true,""),
        C1Description("Gets or sets the name of the column to use as the column header for the C1GridView control.")
        ]
        public string RowHeaderColumn
        {
            get
            {
                return _rowHeaderColumn;
            }
            set
            {
                _rowHeaderColumn = value;
            }
        }

        /// <summary>
        /// Gets a collection of C1GridViewRow objects representing the rows within the C1GridView control.
        /// </summary>
        [
        Themeable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public virtual C1GridViewRowCollection Rows
        {
            get
            {
                if (_rows == null)
                {
                    _rows = new C1GridViewRowCollection();
                }
                return _rows;
            }
        }

        /// <summary>
        /// Gets the scroll setting for the C1GridView control.
        /// </summary>
        /// <remarks>
        /// There are two modes for showing the grid data - paging and scrolling.
        /// Paging shows the requested part of the grid (page) in a scrollable area of the predefined size.
        /// Scrolling shows all the grid at once in the div element of specified size - with the horizontal and/or vertical scrollbars.
        /// </remarks>
        [
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode( PersistenceMode.InnerProperty ),
        Json(true,true,null),
        LayoutAttribute(LayoutType.Sizes),
        C1Description("Gets the scroll setting for the C1GridView control."),
        TypeConverter("C1.Web.UI.Design.C1GridViewObjectConverter, C1.Web.UI.Design.3")
        ]
        public C1GridViewScrollSettings ScrollSettings
        {
            get
            {
                if (_scrollSettings == null)
                {
                    _scrollSettings = new C1GridViewScrollSettings();
                }
                return _scrollSettings;
            }
        }

        /// <summary>
        /// Gets the field values in the data source for the data row currently selected in the C1GridView control. 
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual DataKey SelectedDataKey
        {
            get
            {
                // With DataKeyNames set, an out-of-range SelectedIndex gives null. Without
                // DataKeyNames the getter always throws, even when nothing is selected.
                if (DataKeyNamesInternal.Length > 0)
                {
                    if (SelectedIndex < 0 || SelectedIndex >= DataKeys.Count)
                    {
                        return null;
                    }
                    return DataKeys[SelectedIndex];
                }
                throw new InvalidOperationException(String.Format("{0}: {1}", this.ID, C1Localizer.GetString("DataKeyNames property must be specified.")));
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected data row in the C1GridView control.
        /// </summary>
        [
        DefaultValue(-1),
        Json(true,true,-1),
        Bindable(true),
        C1Description("The index of the selected row.")
        ]
        public virtual int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // -1 means no selection; anything lower is rejected. Values above the row count
                // are allowed here.
                if (value < -1)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // The previous index is captured before the field is overwritten so its Selected
                // flag can be cleared on the old row.
                int previous = _selectedIndex;
                _selectedIndex = value;

                // update styles
                if( _rows != null )
                {
                    C1GridViewRow cur;

                    if( previous != -1 && _rows.Count > previous )
                    {
                        cur = _rows[ previous ];
                        // Only the Selected flag is removed, so other state such as Edit or
                        // Alternate stays on the row.
                        cur.SetRowState( cur.RowState & ~C1GridViewRowState.Selected );
                    }

                    if( value != -1 && _rows.Count > value )
                    {
                        cur = _rows[ value ];
                        cur.SetRowState( cur.RowState | C1GridViewRowState.Selected );
                    }
                }
            }
        }

        /// <summary>
        /// Gets the C1GridViewRow object that represents the selected row.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public virtual C1GridViewRow SelectedRow
        {
            get
            {
                if (SelectedIndex == -1)
                {
                    return null;
                }
                // SelectedIndex is not range-checked here, so an index beyond Rows.Count fails in
                // the collection indexer instead of returning null.
                return Rows[SelectedIndex];
            }
        }

        /// <summary>
        /// Gets the data key value of the selected row in a C1GridView control.
        /// </summary>
        [Browsable(false)]
        public object SelectedValue
        {
            get
            {
                // A missing key, including the case where nothing is selected, gives null instead
                // of an exception, but the DataKeyNames check in SelectedDataKey still throws.
                DataKey key = SelectedDataKey;
                if (key == null)
                {
                    return null;
                }
                else
                {
                    return key.Value;
                }
            }
        }

        /// <summary>
        /// Determines whether the header is displayed.
        /// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(true),
        Json(true,true,true),
        LayoutAttribute(LayoutType.Appearance),
        C1Description("Determines whether the header is displayed.")
		]
        public virtual bool ShowHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                // ShowHeader, ShowFilter, ShowFooter and UseAccessibleHeader change which rows are
                // built, so a real change after initialization requests a rebind.
                if (_showHeader != value)
                {
                    _showHeader = value;
                    if (Initialized)
                    {
                        RequiresDataBinding = true;
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets value indicating whether filter row is visible or not.
        /// </summary>
        [
        C1Category("Appearance"),
        DefaultValue(false),
        Json(true,true,false),
        LayoutAttribute(LayoutType.Appearance),
        C1Description("Gets or sets value indicating whether filter row is visible or not.")
        ]
        public virtual bool ShowFilter
        {
            get
            {   
                return _showFilter;
            }
            set
            {
                if (_showFilter != value)
                {
                    _showFilter = value;
                    if (Initialized)
                    {
                        RequiresDataBinding = true;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the footer is displayed.
        /// </summary>
		[
		C1Category("Appearance"),
		DefaultValue(false),
        Json(true,true,false),
        LayoutAttribute(LayoutType.Appearance),
        C1Description("Determines whether the footer is displayed.")
		]
        public virtual bool ShowFooter
        {
            get
            {
                return _showFooter;
            }
            set
            {
                if (_showFooter != value)
                {
                    _showFooter = value;
                    if (Initialized)
                    {
                        RequiresDataBinding = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a C1GridView control renders its header in an accessible format.
        /// </summary>
        [
        DefaultValue(true),
        C1Category("Accessibility"),
        LayoutAttribute(LayoutType.Accessibility),
        Json(true,true,true),
        C1Description("Gets or sets a value indicating whether a C1GridView control renders its header in an accessible format.")
        ]
        public virtual bool UseAccessibleHeader
        {
            get
            {
                return _useAccessibleHeader;
            }
            set
            {
                if (_useAccessibleHeader != value)
                {
                    _useAccessibleHeader = value;
                    if (Initialized)
                    {
                        RequiresDataBinding = true;
                    }
                }
            }
        } 


        /// <summary>
        /// Gets or sets the total number of displayed rows in a virtual mode.
        /// </summary>
        /// <remarks>
        /// This property should be set to the total number of database/data source records in the virtual mode if this number is known.
        /// Otherwise, this property may not be set and the virtual scrolling will be turned off.
        /// </remarks>
        [
        DefaultValue(0),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Json(true,true,0),
        Browsable(false)        
        ]
        public virtual int VirtualItemCount
        {
            get
            {
                return _virtualItemCount;
            }
            set
            {
                // 0 is the default and allowed. The remarks say virtual scrolling is turned off
                // when the count is left unset.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _virtualItemCount = value;
            }
        }

        /// <summary>
        /// Determines the number of rows to load from server when using virtual scrolling.
        /// </summary>
        [
        DefaultValue(30),
        Json(true,true,30),
        LayoutAttribute(LayoutType.Sizes),
        C1Category("Callback"),
        C1Description("Determines the number of rows to load from server when using virtual scrolling.")
        ]
        public int VirtualScrollSize
        {
            get
            {
                return _virtualScrollSize;
            }
            set
            {
                // At least one row must be requested for each virtual scroll load.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _virtualScrollSize = value;
            }
        }

        #region ** visual style properties

        /// <summary>
        /// Overrides the base class's VisualStyle property.
        /// </summary>
        [ Json(true) ]
        public override string VisualStyle
        {
            get
            {
                return base.VisualStyle;
            }
            set
            {
                base.VisualStyle = value;
                // The calendar is created later, so the visual style is copied only once it
                // exists. Whatever creates it must copy the current value itself.
                if (_calendar != null)
                {//object initialized
                    _calendar.VisualStyle = this.VisualStyle;
                }
            }
        }

        /// <summary>
        /// Gets the style properties for rows displayed when the IsAlternatingRow property is true.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to alternate items.")
        ]
        public TableItemStyle AlternatingRowStyle
        {
            get
            {
                if (_alternatingRowStyle == null)
                {
                    _alternatingRowStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_alternatingRowStyle).TrackViewState();
                    }
                }
                return _alternatingRowStyle;
            }
        }

        /// <summary>
        /// Gets the style properties of the C1GridViewRow object representing the row currently being edited.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to items being edited.")
        ]
        public TableItemStyle EditRowStyle
        {
            get
            {
                if (_editRowStyle == null)
                {
                    _editRowStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_editRowStyle).TrackViewState();
                    }
                }
                return _editRowStyle;
            }
        }

        /// <summary>
        /// Overrides the base class's EmbeddedVisualStyles property.
        /// </summary>
        public override string[] EmbeddedVisualStyles
        {
            get
            {
                // A new array is returned on each call, so callers may change it without affecting
                // the control.
                return new string[] {
                                    "ArcticFox",
                                    "Office2007Black",
                                    "Office2007Blue",
                                    "Office2007Silver",
                                    "Vista",
                                };
            }
        }

        /// <summary>
        /// Gets a reference to the TableItemStyle object that enables you to set the appearance of 
        /// the empty data row rendered when a C1GridView control is bound to a data source that does not contain any records.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("Gets a reference to the TableItemStyle object that enables you to set the appearance of the empty data row rendered when a C1GridView control is bound to a data source that does not contain any records.")
        ]
        public TableItemStyle EmptyDataRowStyle
        {
            get
            {
                if (_emptyDataRowStyle == null)
                {
                    _emptyDataRowStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_emptyDataRowStyle).TrackViewState();
                    }
                }
                return _emptyDataRowStyle;
            }
        }

        /// <summary>
        /// Gets a reference to the TableItemStyle object that enables you to set the appearance of the filter row in a C1GridView control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("Gets a reference to the TableItemStyle object that enables you to set the appearance of the filter row in a C1GridView control.")
        ]
        public TableItemStyle FilterStyle
        {
            get
            {
                if (_filterStyle == null)
                {
                    _filterStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_filterStyle).TrackViewState();
                    }
                }
                return _filterStyle;
            }
        }

        /// <summary>
        /// Gets the style properties of the footer row in a C1GridView control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to the table footer.")
        ]
        public TableItemStyle FooterStyle
        {
            get
            {
                if (_footerStyle == null)
                {
                    _footerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_footerStyle).TrackViewState();
                    }
                }
                return _footerStyle;
            }
        }

        /// <summary>
        /// Gets the style for grouping header.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to grouping area.")
        ]
        public TableItemStyle GroupingStyle
        {
            get
            {
                if (_groupStyle == null)
                {
                    _groupStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_groupStyle).TrackViewState();
                    }
                }
                return _groupStyle;
            }
        }


        /// <summary>
        /// Gets the style properties of the table header in a C1GridView control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to table headers.")
        ]
        public TableItemStyle HeaderStyle
        {
            get
            {
                if (_headerStyle == null)
                {
                    _headerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_headerStyle).TrackViewState();
                    }
                }
                return _headerStyle;
            }
        }

        /// <summary>
        /// Gets the style properties for regular rows.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to regular data items.")
        ]
        public TableItemStyle RowStyle
        {
            get
            {
                if (_rowStyle == null)
                {
                    _rowStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_rowStyle).TrackViewState();
                    }
                }
                return _rowStyle;
            }
        }

        /// <summary>
        /// Gets the style properties for the pager row in the C1GridView control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to pager rows.")
        ]
        public TableItemStyle PagerStyle
        {
            get
            {
                if (_pagerStyle == null)
                {
                    _pagerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_pagerStyle).TrackViewState();
                    }
                }
                return _pagerStyle;
            }
        }

        /// <summary>
        /// Gets the style properties for the selected row in the C1GridView control.
        /// </summary>
        [
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        C1Category("Style"),
        LayoutAttribute(LayoutType.AppearanceStyles),
        C1Description("The style to be applied to the selected item.")
        ]
        public TableItemStyle SelectedRowStyle
        {
            get
            {
                if (_selectedRowStyle == null)
                {
                    _selectedRowStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_selectedRowStyle).TrackViewState();
                    }
                }
                return _selectedRowStyle;
            }
        }

        /// <summary>
        /// Gets or sets visual styles path.
        /// </summary>
		[DefaultValue("~/C1Controls/C1GridView/VisualStyle")]
        public override string VisualStylePath
        {
            get
            {
                return base.VisualStylePath;
            }
            set
            {
                base.VisualStylePath = value;
                // The path is forwarded to the calendar for the same reason as VisualStyle.
                if (_calendar != null)
                {
                    _calendar.VisualStylePath = this.VisualStylePath;
                }
            }
        }

        /// <summary>
        /// Determines whether or not to use built-in visual styles.
        /// </summary>
        public override bool UseEmbeddedVisualStyles
        {
            get
            {
                return base.UseEmbeddedVisualStyles;
            }
            set
            {
                base.UseEmbeddedVisualStyles = value;
                // The setting is forwarded to the calendar for the same reason as VisualStyle.
                if (_calendar != null)
                {
                    _calendar.UseEmbeddedVisualStyles = this.UseEmbeddedVisualStyles;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the HtmlTextWriterTag for this control type.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            // The grid renders as a div that wraps its tables, not as a table element.
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Gets value indicating whether it's possible to do partial update for the current action.
        /// </summary>
        internal bool ActionAllowsPartial
        {
            get
            {
                // Partial rendering needs both the option and one of these five commands; any
                // other command, or an unset command, falls back to a full update even when
                // OptimizePartialRendering is true.
                return OptimizePartialRendering && (
                    _callbackCommand == "Cancel" ||
                    _callbackCommand == "Edit" ||
                    _callbackCommand == "Grp" ||
                    _callbackCommand == "Select" ||
                    _callbackCommand == "Update"
                    );
            }
        }

        /// <summary>
        /// Gets value indicating whether column moving is allowed during callback.
        /// </summary>
        internal bool CallbackColMoving
        {
            get
            {
                // Column moving over a callback needs both the ColMove option flag and
                // AllowColMoving; the other callback flags check only the option.
                return (CallbackOptions & CallbackOptions.ColMove) != 0 && AllowColMoving;
            }
        }

        /// <summary>
        /// Gets value indicating whether editing is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackEditing
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Editing) != 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether row expanding is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackExpanding
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Expanding) != 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether filtering is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackFiltering
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Filtering) != 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether paging is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackPaging
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Paging) != 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether selection is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackSelection
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Selection) != 0;
            }
        }

        /// <summary>
        /// Gets value indicating whether sorting is allowed during callback for this grid.
        /// </summary>
        internal bool CallbackSorting
        {
            get
            {
                return (CallbackOptions & CallbackOptions.Sorting) != 0;
            }
        }

        /// <summary>
        /// Gets index of a column before the splitter between Left and Right parts.
        /// </summary>
        internal int FixedColIndex
        {
            get
            {
                // VSplitPos counts every leaf column, while the returned index counts only columns
                // whose parents are visible. Example: VSplitPos 4 with leaves 1 and 3 hidden gives
                // 2.
                int splitPos = VSplitPos;
                int colInd = splitPos;
                // A negative VSplitPos is returned unchanged, so callers see the same negative
                // value whether or not any columns are hidden.
                if (colInd >= 0)
                {
                    for (int i = 0; i < splitPos; i++)
                    {
                        // Only leaves before the split are checked, so hidden columns to the right
                        // of the splitter never shift the index.
                        if (!_leaves[i].ParentVisibility)
                            colInd--;
                    }
                }

                return colInd;
            }
        }

        /// <summary>
        /// Gets the current value of DesignMode property.
        /// </summary>
        /// <returns>
        /// True if the control is in design mode (thats is the control is sited)
        /// </returns>
        internal bool GetDesignMode()
        {
            return base.DesignMode;
        }

        /// <summary>
        /// Gets a value indicating if grid is under control of IE based browser (like Internet Explorer, MMA, etc).
        /// </summary>
        internal bool IsExplorer
        {
            get
            {
                bool explorer = false;

                try
                {
                    // The browser checks read Page.Request inside try blocks because the request
                    // can be unavailable, and any failure reads as "not this browser" rather than
                    // throwing.
                    explorer = (!base.DesignMode &&
                       Page != null &&
                       Page.Request.Browser.Type.IndexOf("IE") != -1);
                }
                catch
                {

                }

                return explorer;
            }
        }

        /// <summary>
        /// Gets a value indicating if grid is under control of Gecko engine based browser (like Safari, FireFox, etc).
        /// </summary>
        internal bool IsGecko
        {
            get
            {
                bool gecko = false;
                try
                {
                    // Any one of three tests makes this true, and the "Mozilla" test on the
                    // Browser name can also match browsers that are not Gecko based. Only the Type
                    // test is case-insensitive; the Browser name tests are case-sensitive.
                    gecko = (
                      !base.DesignMode &&
                      Page != null &&
                      (Page.Request.Browser.Browser.IndexOf("gecko") != -1 ||
                       Page.Request.Browser.Browser.IndexOf("Mozilla") != -1 ||
                       Page.Request.Browser.Type.ToLower().IndexOf("firefox") != -1
                       )
                      );

                }
                catch
                {
                    // This returns false straight away, and the other browser checks fall through
                    // to their initial false; both give the same result.
                    return false;
                }
                return gecko;
            }
        }

        /// <summary>
        /// Gets a value indicating if grid is under control of Gecko engine family based browser (like Safari, FireFox, Netscape, etc).
        /// </summary>
        internal bool IsGeckoFamily
        {
            get
            {
                // Netscape is listed separately because its browser Type may not satisfy the Gecko
                // checks.
                return IsNetscape || IsGecko;
            }
        }

        /// <summary>
        /// Gets value indicating whether the callback may be done partially for grouping action.
        /// </summary>
        private bool IsGroupByMode
        {
            get
            {
                return AllowGrouping && !AutoGenerateColumns;
            }
        }

        /// <summary>
        /// Gets a value indicating that grouping is allowed for the grid control in most common case.
        /// </summary>
        internal bool IsGroupingMode
        {
            get
            {
                return CheckGroupingMode();
            }
        }

        /// <summary>
        /// Gets a value indicating if grid is under control of Netscape browser.
        /// </summary>
        internal bool IsNetscape
        {
            get
            {
                bool netscape = false;
                try
                {
                    netscape = (
                        !base.DesignMode &&
                        Page != null &&
                        Page.Request.Browser.Type.IndexOf("Netscape") != -1);

                }
                catch
                {

                }
                return netscape;
            }
        }

        /// <summary>
        /// Gets a value indicating if grid is under control of Opera browser.
        /// </summary>
        internal bool IsOpera
        {
            get
            {
                bool opera = false;
                try
                {
                    opera = (
                        !base.DesignMode &&
                        Page != null &&
                        Page.Request.Browser.Type.IndexOf("Opera") != -1
                        );

                }
                catch
                {

                }
                return opera;
            }
        }

        /// <summary>
        /// Gets a value indicating that grid's UI is defined as right to left in most common case.
        /// </summary>
        internal bool isRTL
        {
            get
            {
                // Only an exact lowercase "rtl" in the dir attribute counts; "RTL", or a direction
                // set by a parent element, gives false.
                if (Attributes["dir"] != "rtl")
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating that grid scrolling mode is true.
        /// </summary>
        internal bool IsScrolling
        {
            get
            {
                return _scrolling;
            }
        }

        /// <summary>
        /// Gets a value indicating the grid spliting is true.
        /// </summary>
        internal bool IsSpliting
        {
            get
            {
                return _splitMode;
            }
        }

	}
}
