#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Data;

using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Styles;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Data;
using C1.Data;
using C1.Util.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// Extends the Control class with the base class for <see cref="C1.Win.C1TrueDBGrid.C1TrueDBGrid"/>.
	/// </summary>
	public abstract partial class Frame : Control, ISupportInitialize
	{
		#region Propdesc
/// <summary>
/// Gets or sets the sub-list of the data source that is bound to the grid.
/// </summary>
/// <exception>Default is ""</exception>
/// <value>
/// A <see cref="String"/> that contains the sub-list of the <see cref="DataSource"/> to which the grid is bound.
/// </value>
[C1Category("Data")]
[DefaultValue("")]
[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
[C1Description("Gets or sets the sub-list of the data source that is bound to the grid")]
public string DataMember
{
	get
	{
		return(m_displayBindingMember.BindingMember);
	}
	set
	{
		// The old member is saved so a failed rebind can put it back.
		BindingMemberInfo bindingMemberOld = m_displayBindingMember;
		try
		{
			SetDataSource(m_data, new BindingMemberInfo(value), false);
			UpdateExpressionDataMember(ExpressionType.Grid);
			UpdateExpressionDataMember(ExpressionType.Footer);
		}
		catch (Exception)
		{
			m_displayBindingMember = bindingMemberOld;
		}
	}
}

/// <summary>
/// Gets or sets the data source that is bound to the grid.
/// </summary>
/// <remarks><b>C1.Win.C1TrueDBGrid</b> binds any object that implements 
/// <see cref="C1.Data.IC1CustomDataBinding"/> or
/// <see cref="System.Collections.IList"/> interface.
/// </remarks>
/// <value>
/// An <see cref="object"/> that contains the data source to which the grid is bound.
/// </value>
[C1Category("Data")]
[DefaultValue(null)]
[RefreshProperties(RefreshProperties.Repaint)]
[AttributeProvider(typeof(IListSource))]
[C1Description("The data source that is bound to the grid")]
public object DataSource
{
	get
	{
		// While the layout is being saved the source reads as null, so the layout string does not
		// capture the bound data object.
		if (m_savingLayout)
		{
			return(null);
		}
		else
		{
			return(m_data);
		}
	}
	set
	{
		// This runs before the equality check, so an unsuitable value fails even when it equals
		// the current source.
		DataSourceChecker.CheckCurrencyManagerAvailable(value);

		if (value != m_data)
		{
			bool hold = m_holdFields;

			// this needs to be set before the clearFields()/OnClearFields() calls
			_oldCol = (((m_views.CurrentView.VisibleCols == 0 ? -1 : m_views.CurrentView.m_currentColumn)));

			// Outside design mode, columns are cleared unless HoldFields is set; with held fields
			// only the filter is cleared so the column layout survives the rebind.
			if (!DesignMode)
				if (!m_holdFields)
					clearFields();
				else
					OnClearFilter();
			SetDataSource(value, m_displayBindingMember, false);
			
			// The saved column is only meaningful during the rebind above, so it is reset to -1
			// right after SetDataSource returns.
			_oldCol = -1;

			// A null source also clears DataMember, so a stale member is not applied to the next
			// source.
			if (value == null)
			{
				DataMember = "";
			}
			else
			{
				// When fields were held, the schema is re-attached to the new source and the rows
				// are initialized without rebuilding the columns.
				if( hold ){
					AttachSchema( 0, null, null );
					maybeInitializeRows();
				}
			}

			m_views.OnSizeChanged();
			this.Invalidate();
		}
	}
}

/// <summary>
/// Specifies whether the control should use an off-screen buffer when painting to reduce flicker.
/// </summary>
/// <remarks>
/// 	<para>This property is not available at design-time.</para>
/// </remarks>
/// <exception>Default is false.</exception>
[C1Description("Specifies whether the control should use an off-screen buffer when painting to reduce flicker.")]
[Browsable(false)]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
public bool DoubleBuffer
{
		get
		{
			return GetStyle(ControlStyles.OptimizedDoubleBuffer);
		}
		set
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
		}
}
			
/// <summary>
/// Controls the 3D look of headers and buttons. 
/// </summary>
/// <value>Use the <strong>FlatMode</strong> property to control the flat look of
/// 3D headers and buttons in the C1TrueDBGrid control. </value>
/// <exception>Default is System.</exception>
/// <seealso cref="FlatModeEnum"/>
[C1Category("Appearance")]
[C1Description("Controls the 3D look of headers and buttons")]
[C1.Win.C1TrueDBGrid.Design.Layout]
[DefaultValue(FlatModeEnum.System)]
[Localizable(true)]
public FlatModeEnum FlatStyle
{
	get
	{
		return m_flatMode;
	}
	set
	{
		if (m_flatMode != value)
		{
			// Glyph swapping only happens when visual themes are available; otherwise only the
			// heading borders change below.
			if(C1.Win.C1TrueDBGrid.Util.C1XpTheme.Available)
			{
				// change CLOSE glyph
				if (value == FlatModeEnum.System)
				{
					// System mode replaces the open and close glyphs with theme-drawn bitmaps of
					// the same size as the current close image.
					Bitmap closeBitmap = (Bitmap)m_resources[ImageResourcesEnum.Close];
					int iWidth = closeBitmap.Width;
					int iHeight = closeBitmap.Height;
					Bitmap bUpTemp = new Bitmap(iWidth, iHeight);
					using (Graphics gDest = Graphics.FromImage(bUpTemp))
						_theme.DrawGlyphTreeOpenClose(gDest, new Rectangle(0, 0, iWidth, iHeight), true);
					m_resources[ImageResourcesEnum.Close] = bUpTemp;

					// change OPEN glyph
					Bitmap bDownTemp = new Bitmap(iWidth, iHeight);
					using (Graphics gDest = Graphics.FromImage(bDownTemp))
						_theme.DrawGlyphTreeOpenClose(gDest, new Rectangle(0, 0, iWidth, iHeight), false);
					m_resources[ImageResourcesEnum.Open] = bDownTemp;
				}

				// restore CLOSE glyph
				else if (m_flatMode == FlatModeEnum.System)
				{
					LoadOpenResource(); LoadCloseResource();
				}
			}

			// The new mode is stored only after the glyph step, which compares against the old
			// mode.
			m_flatMode = value;
			switch (value)
			{
				case FlatModeEnum.Standard:
				case FlatModeEnum.System:
					m_styleHeading.Borders.BorderType = BorderTypeEnum.Raised;
					m_views.SetFlatMode( value );
					break;

				case FlatModeEnum.Flat:
				case FlatModeEnum.Popup:
					// Flat and Popup remove the left and top heading borders; Standard and System
					// only restore the raised type and leave the widths as they are.
					m_styleHeading.Borders.BorderType = BorderTypeEnum.Flat;
					m_styleHeading.Borders.Left = 0;
					m_styleHeading.Borders.Top = 0;
					m_views.SetFlatMode( value );
					break;
			}

			Invalidate();
		}
	}
}

/// <summary>
/// This property holds the unbound (System.Data.DataRow) collection.
/// To be accessed only when the grid is in unbound mode.
/// </summary>
/// <seealso cref="DataSource"/>
[Browsable(false)]
[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
public DataRowCollection Rows
{
	get
	{
		// Bound grids throw here at run time; design mode is exempt so the designer can still read
		// the property.
		if (!isDesignMode() && IsBoundMode) 
		{
			throw new System.InvalidOperationException(C1Localizer.GetString("Not supported when the grid is bound"));
		}
        
		// In unbound mode with no table created yet, null is returned rather than an empty
		// collection.
		if (_unboundDS == null)
		{
			return null;
		}

		return _unboundDS.Rows;
	}
}

/// <summary>
/// Sets or retrieves how the grid scrolls when the scrollbar thumb is moved
/// </summary>
/// <remarks>
///		<para>When <strong>true</strong>, the grid scrolls as the scrollbar thumb is moved;
///		when <strong>false</strong>, the grid scrolls only when the user releases the thumb.</para>
/// </remarks>
/// <exception>Default is true.</exception>
[C1Category("Behavior")]
[DefaultValue(true)]
[C1Description("Sets or retrieves how the grid scrolls when the scrollbar thumb is moved")]
[C1.Win.C1TrueDBGrid.Design.Layout]
[Localizable(true)]
public bool ScrollTrack
{
	get
	{
		return m_scrollTracking;
	}
	set
	{
		m_scrollTracking = value;
	}
}

/// <summary>
/// This property is for saving the layout of the grid at design-time and restoring 
/// it at in the application. 
/// </summary>
/// <value>The <strong>PropBag</strong> property returns or sets a string value that 
/// contains all the property settings for a grid object.</value>
/// <seealso cref="C1.Win.C1TrueDBGrid.SplitsCollection"/>
[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
[C1.Win.C1TrueDBGrid.Design.PropBag]
[C1.Win.C1TrueDBGrid.Design.Layout]
public string PropBag
{
	get
	{
		// During layout loading or after disposal an empty string is returned instead of touching
		// the blob, which may not be ready yet.
		if (m_loadingLayout || disposed)
		{
			// don't intiialize blob as it might have not been initialized yet
			// and the DE will throw an exception when generating this.PropBag.Clone<.. code
			return(string.Empty);
		}
		else
		{
			return(m_blob.Props);
		}
	}
	set
	{
		// Outside layout loading, setting this after initialization is allowed only in design
		// mode; at run time it throws.
		if (!m_loadingLayout )
		{
			if (m_initComplete) 
			{
				if( !this.DesignMode) 
				{
					throw new Exception(C1Localizer.GetString("This property is not available at runtime."));
				}
			}
		}

		// Loading the layout string replaces the property settings; expressions inside it must be
		// registered before the views are resized and repainted.
		m_blob.Load(value);

		// Check for Expressions and register them
		CheckExpressions();

		m_views.OnSizeChanged();
		this.Invalidate();
		// A fresh blob is created after the load, so the next read of PropBag serializes the
		// current state rather than the string just loaded.
		m_blob = new Blob(this);
		// The load may change the text rendering mode, so it is reset to the platform default
		// afterwards.
		UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
	}
}

/// <summary>
/// Returns a collection of all the images used to display in the C1TrueDBGrid control.
/// </summary>
/// <remarks>
/// <strong>PropImages</strong> is read-only.
/// </remarks>
/// <value>
/// Use the <strong>PropImages</strong> property to access all the 
/// pictures at design time.
/// </value>
/// <seealso cref="C1.Win.C1TrueDBGrid.Column.ButtonImage"/>
[System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content), EditorBrowsable(EditorBrowsableState.Never), C1.Win.C1TrueDBGrid.Util.Xml.Serialization.CollectionElementType(typeof(System.Drawing.Image))]
[C1.Win.C1TrueDBGrid.Design.Layout]
public C1PropImagesCollection Images
{
	get
	{
		return m_propImages;
	}
	set
	{
	}
}

/// <summary>
/// Controls the height and width of Split Borders.
/// </summary>
/// <value>
/// <para>Pass a non-negative value in pixels to the <strong>SplitDividerSize</strong>
/// property to adjust the width and the height of horizontal and vertical
/// split borders.</para>
/// </value>
/// <example>
/// <para>
/// Place this code in the Resize event of the C1TrueDBGrid control for an example
/// of the SplitDividerSize property.
/// </para>
/// <code>
/// int w = System.Convert.ToInt32(0.01 * c1trueDBGrid1.Width);
/// c1trueDBGrid1.SplitDividerSize = new System.Drawing.Size(w, w);
/// </code>
/// <code lang="VB">
/// Dim w As Integer
/// 
/// w = CInt(0.01 * c1trueDBGrid1.Width)
/// c1trueDBGrid1.SplitDividerSize = New Size(w, w)
/// </code>
/// </example>
[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
[C1Category("Appearance")]
[C1Description("Controls the height and width of Split Borders.")]
[C1.Win.C1TrueDBGrid.Design.Layout]
public Size SplitDividerSize
{
	get
	{
		return _szSplitDivider;
	}
	set
	{
		if(!_szSplitDivider.Equals(value))
		{
			// prevent SplitDividerSize negative values
			Size szTemp = value;
			// Zero is accepted; only a negative width or height throws, despite the message text.
			if (szTemp.Height < 0 || szTemp.Width < 0)
				throw new ArgumentOutOfRangeException(C1Localizer.GetString("Height or Width must > 0"));

			_szSplitDivider = value;
			// Widths and heights are both recomputed because the divider size affects horizontal
			// and vertical splits.
			m_views.AdjustViewWidths();
			m_views.AdjustViewHeights();
			m_views.OnSizeChanged();
			this.Invalidate();
		}
	}
}

/// <summary>
/// Returns whether the <see cref="SplitDividerSize"/> differs from its default value.
/// </summary>
protected virtual bool ShouldSerializeSplitDividerSize()
{
	// The serialization default is 5 by 5 pixels; any other size is written out.
	return !_szSplitDivider.Equals(new Size(5, 5));
}

/// <summary>Gets the number of records in the data source.</summary>
/// <remarks>
///		<para>This property is read-only.</para>
/// </remarks>
[Browsable(false)]
public int RowCount
{
	get
	{
		// Without a currency manager the grid reports no rows.
		if (m_currencyManager == null)
		{
			return 0;
		}
		else
		{
			return m_currencyManager.List.Count;
		}
	}
}

/// <summary>
/// Returns or sets the text contained in the object. 
/// </summary>
// We use this new property to hide the standard text property from VB		
[Browsable(false), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
public override string Text
{
	get
	{
		return base.Text;
	}
	set
	{
		base.Text = value;
	}
}

/// <summary>
/// Gets or sets a value indicating whether Style information is applied from the datasource.
/// </summary>
/// <value>
/// <para>
/// <see langword="true"/> if Column Styles are used; <see langword="false"/> otherwise.
/// 
/// </para>
/// </value>
[DefaultValue(true)]
[C1Category("Appearance")]
[C1Description("Gets or sets a value indicating whether Style information is applied from the datasource.")]
public bool UseColumnStyles
{
	get 
	{
		return(_useColumnStyles);
	}
	
	set 
	{
		if (_useColumnStyles != value)
		{
			_useColumnStyles = value;

			// Column styles are refreshed only at run time and only once a data source is bound;
			// otherwise the flag is just stored.
			if (!DesignMode && m_currencyManager != null)
				for (int count = m_gridColumns.Count, i = 0; i < count; i++)
					m_gridColumns[i].UpdateFieldStyles(value);
		}
	}
}

/// <summary>
/// Resets the <see cref="VisualStyle"/> property to its default value.
/// </summary>
protected virtual void ResetVisualStyle()
{
	// An ambient value is left alone; only an explicitly set style is reset to Custom and then to
	// the ambient value.
	if (_ambientVisualStyleMonitor.IsValueAmbient)
		return;

	this.VisualStyle = VisualStyle.Custom;
	_ambientVisualStyleMonitor.ResetValue();
}

/// <summary>
/// Returns whether the <see cref="VisualStyle"/> property should be serialized.
/// </summary>
protected virtual bool ShouldSerializeVisualStyle()
{
	return !_ambientVisualStyleMonitor.IsValueAmbient;
}

/// <summary>
/// Occurs when the <see cref="VisualStyle"/> property has been changed.
/// </summary>
[C1Category("Property Changed")]
[C1Description("Occurs when visual style property has been changed.")]
public event EventHandler VisualStyleChanged;

/// <summary>
/// Raises the <b>VisualStyleChanged</b> event.
/// </summary>
/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
protected virtual void OnVisualStyleChanged(EventArgs e)
{
	if (VisualStyleChanged != null)
		VisualStyleChanged(this, e);
}

/// <summary>
/// Gets or sets a value that determines the overall appearance of the <b>C1TrueDbGrid</b> control.
/// </summary>
/// <example>
///	<code>
///	// select Office2010 Blue style
/// c1TrueDBGrid1.VisualStyle = VisualStyle.Office2010Blue;
///	</code>
/// <code lang="VB">
///	' select Office2010 Blue style
/// c1TrueDBGrid1.VisualStyle = VisualStyle.Office2010Blue
///	</code>
/// </example>
[C1Description("Gets or sets a value that determines the overall appearance of the control.")]
[Browsable(true)]
[Category("Appearance")]
public VisualStyle VisualStyle
{
	get
	{
		// The style is derived from the renderer's type; any renderer not listed, including null
		// or a user-supplied one, reads as Custom.
		if (_renderer is GridRendererSystem)
			return VisualStyle.System;
		if (_renderer is GridRendererOffice2007Blue)
			return VisualStyle.Office2007Blue;
		if (_renderer is GridRendererOffice2007Silver)
			return VisualStyle.Office2007Silver;
		if (_renderer is GridRendererOffice2007Black)
			return VisualStyle.Office2007Black;

		if (_renderer is GridRendererOffice2010Blue)
			return VisualStyle.Office2010Blue;
		if (_renderer is GridRendererOffice2010Silver)
			return VisualStyle.Office2010Silver;
		if (_renderer is GridRendererOffice2010Black)
			return VisualStyle.Office2010Black;
		return VisualStyle.Custom;
	}

	set
	{
		// Setting the same style again skips the rebuild, since the value is computed from the
		// current renderer.
		if (value != VisualStyle)
		{
			switch (value)
			{
				case VisualStyle.Custom:
					_renderer = null;
					break;
				case VisualStyle.System:
					_renderer = new GridRendererSystem();
					break;
				case VisualStyle.Office2007Blue:
					// The selected colors are overwritten only when the saved Selected style does
					// not set them, so user colors in the layout are kept.
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(239, 239, 247);

					_renderer = new GridRendererOffice2007Blue();
					break;
				case VisualStyle.Office2007Silver:
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(239, 239, 247);

					_renderer = new GridRendererOffice2007Silver();
					break;
				case VisualStyle.Office2007Black:
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(239, 239, 247);

					_renderer = new GridRendererOffice2007Black();
					break;
				case VisualStyle.Office2010Blue:
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(183, 219, 255);

					_renderer = new GridRendererOffice2010Blue();
					break;
				case VisualStyle.Office2010Silver:
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(183, 219, 255);

					_renderer = new GridRendererOffice2010Silver();
					break;
				case VisualStyle.Office2010Black:
					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.ForeColor))
						m_styleSelected.ForeColor = m_styleNormal.ForeColor;

					if (!m_blob.NamedStyles["Selected"].hasAttribute(AttributeFlags.BackColor))
						m_styleSelected.BackColor = Color.FromArgb(183, 219, 255);

					_renderer = new GridRendererOffice2010Black();
					break;
			}

			// re-create the handle so that the new theme colors are applied
			RecreateHandle();

			OnVisualStyleChanged(EventArgs.Empty);
			Invalidate();
		}
		else
		{
			// During initialization setting Custom when already Custom still raises the event, so
			// listeners see the initial style.
			if (Initializing && value == VisualStyle.Custom)
				OnVisualStyleChanged(EventArgs.Empty);
		}
	}
}

/// <summary>
/// Holds the custom or default active visual style renderer for the grid.
/// This can be used to set a new custom renderer.
/// If set to null, Custom visual style is applied.
/// </summary>
[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
[DefaultValue(null)]
[Browsable(false)]
public GridRenderer Renderer
{
	get
	{
		return _renderer;
	}

	set
	{
		// Any renderer is accepted as is; setting null selects the Custom style through the
		// VisualStyle getter.
		_renderer = value;
		Invalidate();
	}
}
#endregion Propdesc

		#region Renderer

		/// <summary>
		/// The central method for rendering the cell.
		/// </summary>
		/// <param name="g">The Graphics surface to render. It MUST be initialized.</param>
		/// <param name="r">The rectangle to draw to.</param>
		/// <param name="split">Split index.</param>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		/// <param name="text">The cell text.</param>
		/// <param name="style">The active style. It MUST be initialized.</param>
		/// <param name="ct">The cell type.</param>
		/// <returns>The DrawCellFlags for the drawn cell.</returns>
		internal DrawCellFlags RenderCell(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, GridRenderer.CellType ct)
		{
			// With no renderer nothing is drawn and None tells the caller to draw the cell itself.
			if (Renderer == null)
				return DrawCellFlags.None;

			OwnerDrawCellEventArgs args = new OwnerDrawCellEventArgs(g, r, split, row, col, text, style, null);

			// The renderer reports what it drew through the flags on the args, which are returned
			// to the caller.
			Renderer.OnDrawCell(this, args, ct, false);

			return args.DrawCellFlags;
		}

		#endregion Renderer

		#region Dirty Cols

		private int DirtyColsCount => m_hashDirtyCols.Count;

		#endregion Dirty Cols

		#region Use Compatible Text Rendering

		/// <summary>Gets or sets a value indicating whether to use compatible Text Rendering engine (GDI+) or not (GDI).</summary>
		/// <value>
		///		<para><strong>True</strong> if the control should use compatible Text Rendering. The default is false.</para>
		/// </value>
		[C1Description("C1TrueDbGrid.UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
		[Category("Appearance")]
		public bool UseCompatibleTextRendering
		{
			get
			{
				return m_styles.UseCompatibleTextRendering;
			}
			set
			{
				if (m_styles.UseCompatibleTextRendering != value)
				{
					m_styles.UseCompatibleTextRendering = value;
					Invalidate();
				}
			}
		}

		protected static bool UseCompatibleTextRenderingDefault
		{
			get
			{
				// The platform default is read by reflection because it is not public; a field is
				// tried first, then a property, and false if neither exists.
				var @field = typeof(Control).GetField("UseCompatibleTextRenderingDefault", BindingFlags.Static | BindingFlags.NonPublic);
				if (@field != null)
				{
					return (bool)@field.GetValue(null);
				}
				var property = typeof(Control).GetProperty("UseCompatibleTextRenderingDefault",
				  BindingFlags.Static | BindingFlags.NonPublic);
				return property != null && (bool)property.GetValue(null, null);
			}
		}

		/// <summary>
		/// Returns whether or not the <see cref="UseCompatibleTextRendering"/> Property for this instance has been set to a non default value.
		/// This method is called by the Visual Studio Designer.
		/// </summary>
		/// <returns>True if the property's current value is different than the default; otherwise, false.</returns>
		private bool ShouldSerializeUseCompatibleTextRendering()
		{
			// The designer writes this property only when it differs from the platform default,
			// not from a fixed false.
			return UseCompatibleTextRenderingDefault != UseCompatibleTextRendering;
		}

		/// <summary>
		/// Sets the <see cref="UseCompatibleTextRendering"/> Property for this instance back to its default value.
		/// This method is called by the Visual Studio Designer.
		/// </summary>
		private void ResetUseCompatibleTextRendering()
		{
			UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
		}

		#endregion Use Compatible Text Rendering

		#region Event Triggers

		/// <summary>
		/// Raises the <b>AfterColUpdate</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterColUpdate(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AfterDelete</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterDelete(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AfterInsert</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterInsert(System.EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AfterUpdate</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterUpdate(System.EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeColUpdate</b> event.
		/// </summary>
		/// <param name="e">A <see cref="BeforeColUpdateEventArgs"/> that contains the event data. </param>
		protected virtual void OnBeforeColUpdate(C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeDelete</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeDelete(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeInsert</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data. </param>
		protected virtual void OnBeforeInsert(System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeUpdate</b> event. 
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data. </param>
		protected virtual void OnBeforeUpdate(System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>Raises the <b>ColResize</b> event.</summary>
		/// <param name="e">A <see cref="ColResizeEventArgs"/> that contains the event data. </param>
		protected virtual void OnColResize(C1.Win.C1TrueDBGrid.ColResizeEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>HeadClick</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		protected virtual void OnHeadClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>Raises the <b>FootClick</b> event.</summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		protected virtual void OnFootClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>Raises the <b>OwnerDrawCell</b> event.</summary>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
		}

		/// <summary>Raises the <b>OwnerDrawCellPrint</b> event.</summary>
		/// <param name="e">A <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
		{
		}

		/// <summary>Raises the <b>OwnerDrawPageHeader</b> event.</summary>
		/// <param name="e">A <see cref="OwnerDrawPageEventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
		{
		}

		/// <summary>Raises the <b>OwnerDrawPageFooter</b> event.</summary>
		/// <param name="e">A <see cref="OwnerDrawPageEventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
		{
		}

		/// <summary>Raises the <b>BeforeRowColChange</b> event.</summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeRowColChange(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>RowColChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColChangeEventArgs"/> that contains the event data.</param>
		protected virtual void OnRowColChange(C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
		{
		}

		/// <summary>Raises the <b>RowResize</b> event.</summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnRowResize(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Scroll</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void On_Scroll(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>SelChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnSelChange(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Used to indicate in the base class whether or not the subclass has an OnSelChange event.
		/// </summary>
		/// <returns></returns>
		internal virtual bool hasOnSelChangeEvent()
		{
			// The base reports no handler; subclasses that raise SelChange override this to return
			// true.
			return false;
		}

		/// <summary>
		/// Raises the <b>SplitChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnSplitChange(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>SplitAdded</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSplitAdded(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>SplitRemoved</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSplitRemoved(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Change</b> event.
		/// </summary>
		/// <param name="e">A <b>EventArgs</b> that contains the event data.</param>
		protected virtual void OnChange(System.EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>UnboundColumnFetch</b> event.
		/// </summary>
		/// <param name="e">A <b>UnboundColumnFetchEventArgs</b> that contains the event data.</param>
		/// <example>
		/// <para>
		/// Place this code in the UnboundColumnFetch event of the C1TrueDBGrid control.
		/// </para>
		/// <code>
		///     private void c1TrueDBGrid1_UnboundColumnFetch(object sender, C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
		///     {
		///         if(e.Column.DataColumn.DataField == "Job Number")
		///             e.Value = (e.Row - 1) * 500;
		///     }
		/// </code>
		/// <code lang="VB">
		///     Private Sub c1TrueDBGrid1_UnboundColumnFetch(ByVal sender As Object, ByVal e As C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs) Handles c1TrueDBGrid1.UnboundColumnFetch
		///         If e.Column.DataColumn.DataField = "Job Number" Then
		///             e.Value = (e.Row - 1) * 500
		///         End If
		///     End Sub
		/// </code>
		/// </example>
		protected virtual void OnUnboundColumnFetch(C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>UnboundColumnUpdated</b> event.
		/// </summary>
		/// <param name="e">A <b>UnboundColumnFetchEventArgs</b> that contains the event data.</param>
		protected virtual void OnUnboundColumnUpdated(C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
		{
		}
        
		/// <summary>
		/// Raises the <b>AfterColEdit</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data.</param>
		/// <example>
		/// <para>
		/// Place this code in the AfterColEdit event of the C1TrueDBGrid control to ensure that the paired country and 
		/// customer fields match in the Northwind sample database.
		/// </para>
		/// <code>
		///     private void c1TrueDBGrid1_AfterColEdit(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
		///     {
		///         if(e.Column.DataColumn.DataField == "Country")
		///         {
		///             this.northwindDataSet.orders.Rows[e.Row]["CustomerID"] = DBNull.Value;
		///             this.c1TrueDBGrid1.Columns["CustomerID"].DataCombo.Refresh();
		///         }
		///     }
		/// </code>
		/// <code lang="VB">
		///     Private Sub c1TrueDBGrid1_AfterColEdit(ByVal sender As Object, ByVal e As C1.Win.C1TrueDBGrid.ColEventArgs) Handles c1TrueDBGrid1.AfterColEdit
		///         If e.Column.DataColumn.DataField = "Country" Then
		///             Me.northwindDataSet.orders.Rows(e.Row).Item("CustomerID") = DBNull.Value
		///             Me.c1TrueDBGrid1.Columns("CustomerID").DataCombo.Refresh()
		///         End If
		///     End Sub
		/// </code>
		/// </example>
		protected virtual void OnAfterColEdit(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeColEdit</b> event.
		/// </summary>
		/// <param name="e">A <see cref="BeforeColEditEventArgs"/> that contains the event data. </param>
		protected virtual void OnBeforeColEdit(C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ColEdit</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		protected virtual void OnColEdit(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FirstRowChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="SplitEventArgs"/> that contains the event data. </param>
		protected virtual void OnFirstRowChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>LeftColChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="SplitEventArgs"/> that contains the event data. </param>
		protected virtual void OnLeftColChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FormatText</b> event.
		/// </summary>
		/// <param name="e">A <b>FormatTextEventArgs</b> that contains the event data. </param>
		protected virtual void OnFormatText(FormatTextEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ButtonClick</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		protected virtual void OnButtonClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ComboSelect</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		[Obsolete("Use OnComboSelected method")]
		protected virtual void OnComboSelect(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ComboSelected</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ComboEventArgs"/> that contains the event data. </param>
		protected virtual void OnComboSelected(C1.Win.C1TrueDBGrid.ComboEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ValueItemError</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		protected virtual void OnValueItemError(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchSellaRex</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchSellaRexEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchSellaRex(C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchGroupSellaRex</b> event.
		/// </summary>
		/// <param name="e">A <see cref="C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchGroupSellaRex(C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchRowStyle</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchRowStyleEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchRowStyle(C1.Win.C1TrueDBGrid.FetchRowStyleEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchFilterStyle</b> event.
		/// </summary>
		/// <param name="e">A <see cref="C1.Win.C1TrueDBGrid.FetchFilterStyleEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchFilterStyle(C1.Win.C1TrueDBGrid.FetchFilterStyleEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AddNew</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void On_AddNew(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>ColMove</b> event.
		/// </summary>
		/// <param name="e">A <see cref="C1.Win.C1TrueDBGrid.ColMoveEventArgs"/> that contains the event data. </param>
		protected virtual void OnColMove(C1.Win.C1TrueDBGrid.ColMoveEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchCellTips</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchCellTipsEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchCellTips(C1.Win.C1TrueDBGrid.FetchCellTipsEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Init</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void On_Init(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>DataSourceChanged</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Collapse</b> event.
		/// </summary>
		/// <param name="e">A <see cref="BandEventArgs"/> that contains the event data. </param>
		protected virtual void OnCollapse(C1.Win.C1TrueDBGrid.BandEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Expand</b> event.
		/// </summary>
		/// <param name="e">A <see cref="BandEventArgs"/> that contains the event data. </param>
		protected virtual void OnExpand(C1.Win.C1TrueDBGrid.BandEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>GroupColMove</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupColMoveEventArgs"/> that contains the event data. </param>
		protected virtual void OnGroupColMove(C1.Win.C1TrueDBGrid.GroupColMoveEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>GroupHeadClick</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupColEventArgs"/> that contains the event data. </param>
		protected virtual void OnGroupHeadClick(C1.Win.C1TrueDBGrid.GroupColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FetchScrollTips</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FetchScrollTipsEventArgs"/> that contains the event data. </param>
		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FilterChange</b> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnFilterChange(System.EventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>FilterButtonClick</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ColEventArgs"/> that contains the event data. </param>
		protected virtual void OnFilterButtonClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeOpen</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data. </param>
		protected virtual void OnBeforeOpen(System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>BeforeClose</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeClose(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Sort</b> event.
		/// </summary>
		/// <param name="e">A <b>FilterEventArgs</b> that contains the event data. </param>
		protected virtual void OnSort(C1.Win.C1TrueDBGrid.FilterEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Filter</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data. </param>
		protected virtual void OnFilter(C1.Win.C1TrueDBGrid.FilterEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AfterFilter</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterFilter(C1.Win.C1TrueDBGrid.FilterEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>AfterSort</b> event.
		/// </summary>
		/// <param name="e">A <see cref="FilterEventArgs"/> that contains the event data. </param>
		protected virtual void OnAfterSort(C1.Win.C1TrueDBGrid.FilterEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>Error</b> event.
		/// </summary>
		/// <param name="e">A <see cref="ErrorEventArgs"/> that contains the event data. </param>
		protected virtual void OnError(C1.Win.C1TrueDBGrid.ErrorEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>GroupText</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupTextEventArgs"/> that contains the event data. </param>
		protected virtual void OnGroupText(C1.Win.C1TrueDBGrid.GroupTextEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>GroupAggregate</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupTextEventArgs"/> that contains the event data. </param>
		protected virtual void OnGroupAggregate(C1.Win.C1TrueDBGrid.GroupTextEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>GroupInterval</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GroupIntervalEventArgs"/> that contains the event data. </param>
		protected virtual void OnGroupInterval(C1.Win.C1TrueDBGrid.GroupIntervalEventArgs e)
		{
		}

		/// <summary>
		/// Raises the <b>CustomizeFilterEditor</b> event.
		/// </summary>
		/// <param name="e">A <see cref="CustomizeFilterEditorEventArgs"/> that contains the event data. </param>
		protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
		}

		internal void NotifyAfterColUpdate(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnAfterColUpdate(e);
		}

		internal void NotifyAfterDelete(System.EventArgs e)
		{
			OnAfterDelete(e);
		}

		internal void NotifyAfterInsert(System.EventArgs e)
		{
			OnAfterInsert(e);
		}

		internal void NotifyAfterUpdate(System.EventArgs e)
		{
			OnAfterUpdate(e);
		}

		internal void NotifyBeforeColUpdate(C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
		{
			OnBeforeColUpdate(e);
		}

		internal void NotifyBeforeDelete(CancelEventArgs e)
		{
			OnBeforeDelete(e);
		}

		internal void NotifyBeforeInsert(System.ComponentModel.CancelEventArgs e)
		{
			OnBeforeInsert(e);
		}

		internal void NotifyBeforeUpdate(System.ComponentModel.CancelEventArgs e)
		{
			OnBeforeUpdate(e);
		}

		internal void NotifyColResize(C1.Win.C1TrueDBGrid.ColResizeEventArgs e)
		{
			OnColResize(e);
		}

		internal void NotifyHeadClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnHeadClick(e);
		}

		internal void NotifyFootClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnFootClick(e);
		}

		internal void NotifyOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			OnOwnerDrawCell(e);
		}

		internal void NotifyOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
		{
			OnOwnerDrawCellPrint(e);
		}

		internal void NotifyOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
		{
			OnOwnerDrawPageHeader(e);
		}

		internal void NotifyOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
		{
			OnOwnerDrawPageFooter(e);
		}

		internal void NotifyBeforeRowColChange(CancelEventArgs e)
		{
			OnBeforeRowColChange(e);
		}

		internal void NotifyRowColChange(C1.Win.C1TrueDBGrid.RowColChangeEventArgs e)
		{
			// The event fires at most once until RowColChangeRaised is cleared, and never while
			// suspended.
			if (!RowColChangeRaised && !_rowColChangeSuspended)
			{
				OnRowColChange(e);
				RowColChangeRaised = true;
			}
		}

		internal void NotifyRowResize(CancelEventArgs e)
		{
			OnRowResize(e);

			// After a row resize the bound C1 data source is told the control scrolled, since
			// visible rows may change.
			if (m_C1DataSource != null)
				m_C1DataSource.BoundControlScrolled();
		}

		internal void NotifyScroll(CancelEventArgs e)
		{
			On_Scroll(e);
		}

		internal void NotifySelChange(System.ComponentModel.CancelEventArgs e)
		{
			OnSelChange(e);
		}

		internal void NotifySplitChange(EventArgs e)
		{
			OnSplitChange(e);
		}

		internal void NotifySplitAdded(EventArgs e)
		{
			OnSplitAdded(e);
		}

		internal void NotifySplitRemoved(EventArgs e)
		{
			OnSplitRemoved(e);
		}

		internal void NotifyChange(System.EventArgs e)
		{
			OnChange(e);
		}

		internal void NotifyUnboundColumnFetch(C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
		{
			OnUnboundColumnFetch(e);
		}

		internal void NotifyUnboundColumnUpdated(C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
		{
			OnUnboundColumnUpdated(e);
		}

		internal void NotifyAfterColEdit(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnAfterColEdit(e);
		}

		internal void NotifyBeforeColEdit(C1.Win.C1TrueDBGrid.BeforeColEditEventArgs e)
		{
			OnBeforeColEdit(e);
		}

		internal void NotifyColEdit(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnColEdit(e);
		}

		internal void NotifyFirstRowChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
		{
			OnFirstRowChange(e);
		}

		internal void NotifyLeftColChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
		{
			OnLeftColChange(e);
		}

		/// <summary>
		/// Method that triggers the OnFormatText event.
		/// </summary>
		/// <param name="e">A C1.Win.C1TrueDBGrid.FormatTextEventArgs object that contains the event data.</param>
		internal void NotifyFormatText(FormatTextEventArgs e)
		{
			OnFormatText(e);
		}

		internal void NotifyButtonClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnButtonClick(e);
		}

		internal void NotifyComboSelect(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnComboSelect(e);
		}

		internal void NotifyComboSelected(C1.Win.C1TrueDBGrid.ComboEventArgs e)
		{
			OnComboSelected(e);
		}

		internal void NotifyValueItemError(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnValueItemError(e);
		}

		internal void NotifyFetchSellaRex(C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs e)
		{
			OnFetchSellaRex(e);
		}

		internal void NotifyFetchGroupSellaRex(C1.Win.C1TrueDBGrid.FetchSellaRexEventArgs e)
		{
			OnFetchGroupSellaRex(e);
		}

		internal void NotifyFetchRowStyle(C1.Win.C1TrueDBGrid.FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle(e);
		}

		internal void NotifyFetchFilterStyle(C1.Win.C1TrueDBGrid.FetchFilterStyleEventArgs e)
		{
			OnFetchFilterStyle(e);
		}

		internal void NotifyAddNew(EventArgs e)
		{
			On_AddNew(e);
		}

		internal void NotifyColMove(C1.Win.C1TrueDBGrid.ColMoveEventArgs e)
		{
			OnColMove(e);
		}

		internal void NotifyFetchCellTips(C1.Win.C1TrueDBGrid.FetchCellTipsEventArgs e)
		{
			OnFetchCellTips(e);
		}

		internal void NotifyInit(EventArgs e)
		{
			On_Init(e);
		}

		internal void NotifyDataSourceChanged(EventArgs e)
		{
			OnDataSourceChanged(e);
		}

		internal void NotifyCollapse(C1.Win.C1TrueDBGrid.BandEventArgs e)
		{
			OnCollapse(e);
		}

		internal void NotifyExpand(C1.Win.C1TrueDBGrid.BandEventArgs e)
		{
			OnExpand(e);
		}

		internal void NotifyGroupColMove(C1.Win.C1TrueDBGrid.GroupColMoveEventArgs e)
		{
			OnGroupColMove(e);
		}

		internal void NotifyGroupHeadClick(C1.Win.C1TrueDBGrid.GroupColEventArgs e)
		{
			OnGroupHeadClick(e);
		}

		internal void NotifyFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips(e);
		}

		internal void NotifyFilterChange(System.EventArgs e)
		{
			OnFilterChange(e);
		}

		internal void NotifyFilterButtonClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
		{
			OnFilterButtonClick(e);
		}

		internal void NotifyBeforeOpen(System.ComponentModel.CancelEventArgs e)
		{
			OnBeforeOpen(e);
		}

		internal void NotifyBeforeClose(CancelEventArgs e)
		{
			OnBeforeClose(e);
		}

		internal void NotifyError(C1.Win.C1TrueDBGrid.ErrorEventArgs e)
		{
			OnError(e);
		}

		internal void NotifyGroupText(C1.Win.C1TrueDBGrid.GroupTextEventArgs e)
		{
			OnGroupText(e);
		}

		internal void NotifyGroupAggregate(C1.Win.C1TrueDBGrid.GroupTextEventArgs e)
		{
			OnGroupAggregate(e);
		}

		internal void NotifyGroupInterval(C1.Win.C1TrueDBGrid.GroupIntervalEventArgs e)
		{
			OnGroupInterval(e);
		}

		internal void NotifyCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
			OnCustomizeFilterEditor(e);
		}
		#endregion Event Triggers

		#region Other
		/// <summary>
		/// Sets the height of the filter bar.
		/// </summary>
		/// <param name="height">The heigh in pixels.</param>
		public void SetFilterBarHeight(int height)
		{
			// The views are resized after the height changes so the new filter bar height takes
			// effect in the layout.
			FilterHeight = height;
			m_views.OnSizeChanged();
			this.Invalidate();
		}

		/// <summary>
		/// Sets the grid DataSource with some extra options.
		/// </summary>
		/// <param name="dataSource">The new data source.</param>
		/// <param name="dataMember">The new data member.</param>
		/// <param name="holdFields">Set to true to hold fields from being cleared.</param>
		/// <param name="keepPosition">Set to true to keep the current position.</param>
		/// <remarks>
		/// Allows external control of HoldFields and keeps the current grid position
		/// when requested.
		/// </remarks>
		public void SetDataBinding(object dataSource, string dataMember, bool holdFields, bool keepPosition)
		{
			GridPosition pos = null;

			// The position is captured before rebinding, because the rebind can reset the current
			// row and column.
			if (keepPosition)
				pos = SavePosition();

			SetDataBinding(dataSource, dataMember, holdFields);

			// The saved position is restored only when requested; pos is null otherwise.
			if (keepPosition)
				RestorePosition(pos, true);
		}

		private GridPosition SavePosition()
		{
			return new GridPosition(this);
		}
		#endregion
	}
}

#pragma warning restore 1591
