/*
 * Builds and drives the header row of an input group: a nested row of cells holding an optional
 * collapse glyph, an optional image and the header text. Setters store header properties and call
 * InvalidateStyle, so the next ApplyStyle pass rebuilds child styles from the stored values. One
 * ApplyStyle overload takes InputPanelStyles and the other takes a theme style set. UpdateStyle
 * fills in dynamic colors and brushes by style name, and a custom back color becomes a SolidBrush
 * that this element owns and hands out through IBrushProvider. A click that starts and ends on the
 * glyph cell, or a double-click, toggles the collapsed state, which marks the panel layout dirty
 * and updates the header's input coordinates.
 */
namespace C1.Win.GaldaZoPanel
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Framework;
	using System.Drawing.Text;

	internal class GroupHeaderElement : IElement, IImageLayout, IBrushProvider
	{
		/// <summary>
		/// Outermost row and the root element returned by GetRootElement; its style's horizontal
		/// alignment places the inner row.
		/// </summary>
		private RowPanel groupHeader;
		/// <summary>
		/// Holds the glyph, image and text cells, in an order that SetHeaderAlignment rebuilds
		/// whenever the alignment changes.
		/// </summary>
		private RowPanel innerHeader;
		private RowPanel glyphCell;
		/// <summary>
		/// Its image comes from the glyph set in UpdateStyle on the InputPanelStyles path, and from
		/// the theme's plus/minus images on the theme path.
		/// </summary>
		private C1.Framework.ImageElement collapsingGlyph;
		private RowPanel imageCell;
		/// <summary>
		/// Shows the image that ApplyStyle resolves from headerImage, imageIndex and imageKey;
		/// imageCell is visible only while that image is non-null.
		/// </summary>
		private MenuDropDownButton groupHeaderImage;
		private RowPanel textCell;

		private TextElement textElement;
		
		/// <summary>
		/// Color.Empty means no custom back color, and UpdateStyle then falls back to the style
		/// brush set.
		/// </summary>
		private Color groupHeaderColor = Color.Empty;
		/// <summary>
		/// Created only for a non-empty groupHeaderColor; owned by this element and disposed in
		/// ReleaseBrush or when SetBackColor replaces it.
		/// </summary>
		private Brush groupHeaderBrush = null;
		private HotkeyPrefix hotkeyPrefix = HotkeyPrefix.Show;
		
		/// <summary>
		/// Recorded on mouse down and reset to Point.Empty after each mouse up, so OnMouseUp can
		/// tell whether the press began on the glyph.
		/// </summary>
		private Point mouseDownLocation;

		private HorizontalAlignment headerAlignment = HorizontalAlignment.Left;
		private Image headerImage = null;
		private Size groupHeaderImageSize = InputUtil.NotSetSize;
		/// <summary>
		/// Both ApplyStyle overloads force isCollapsible to false inside ribbon or menu tool
		/// strips, bypassing the setter, so GetCollapseGlyphVisible then reports false.
		/// </summary>
		private bool isCollapsed;
		private bool isCollapsible;
		private InputImageAlignment groupHeaderImageAlignment = InputImageAlignment.MiddleCenter;
		private InputImageScaling groupHeaderImageScaling = InputImageScaling.Scale;
		/// <summary>
		/// imageIndex and imageKey are kept exclusive: -1 and an empty key mean unset, and setting
		/// one clears the other.
		/// </summary>
		private int imageIndex = -1;
		private string imageKey = string.Empty;
		

		internal GroupHeaderElement( InputGroupHeader owner )
			: base( owner )
		{
		}

		/// <summary>
		/// Builds groupHeader &gt; innerHeader &gt; glyphCell, imageCell, textCell; the glyph and
		/// image cells stay hidden until SetCollapseGlyphVisible or SetCellImage shows them.
		/// </summary>
		protected override void CreateChildren()
		{
			base.CreateChildren();
			
			this.Focusable = false;

			this.groupHeader = new RowPanel();
			this.innerHeader = new RowPanel();
			this.glyphCell = new RowPanel();
			this.collapsingGlyph = new C1.Framework.ImageElement();
			this.imageCell = new RowPanel();
			this.groupHeaderImage = new MenuDropDownButton( this, false );

			RowPanel textCell = new RowPanel();
			this.textCell = textCell;
			this.textElement = new TextElement();
			this.textElement.Text = string.Empty;

			this.glyphCell.Children.Add( this.collapsingGlyph );
			this.imageCell.Children.Add( this.groupHeaderImage );
			this.textCell.Children.Add( this.textElement );	
			this.innerHeader.Children.Add( this.glyphCell );
			this.innerHeader.Children.Add( this.imageCell );
			this.innerHeader.Children.Add( this.textCell );
			this.groupHeader.Children.Add( this.innerHeader );
			this.Children.Add( this.groupHeader );

			this.glyphCell.Visible = false;
			this.imageCell.Visible = false;
		}

		/// <summary>
		/// Frees the owned back-color brush; IBrushProvider reports DisposeBrushAfterUse false
		/// because the same brush is reused across paints and released only here.
		/// </summary>
		internal override void ReleaseBrush()
		{
			if( this.groupHeaderBrush != null )
			{
				this.groupHeaderBrush.Dispose();
				this.groupHeaderBrush = null;
			}
		}

		//
		// IBrushProvider
		//

		bool IBrushProvider.DisposeBrushAfterUse
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Ignores the rectangle and returns the shared brush; UpdateStyle registers this provider
		/// only while that brush is non-null.
		/// </summary>
		Brush IBrushProvider.GetBrush( Rectangle drawingRect )
		{
			return this.groupHeaderBrush;
		}

		Color IBrushProvider.GetBrushColor()
		{
			return this.groupHeaderColor;
		}

		//
		// IImageLayout
		//

		Size IImageLayout.HeaderImageSize { get { return this.GetImageSize(); } }
		InputImageAlignment IImageLayout.HeaderImageAlignment { get { return this.GetImageAlignment(); } }
		InputImageScaling IImageLayout.HeaderImageScaling { get { return this.GetImageScaling(); } }

		internal string GetHeaderText()
		{
			return this.textElement.Text;
		}

		internal void SetHeaderText( string value )
		{
			this.textElement.Text = value;
		}

		internal HotkeyPrefix GetHotkeyPrefix()
		{
			return this.hotkeyPrefix;
		}

		/// <summary>
		/// ApplyStyle copies hotkeyPrefix into the text styles, so a change must invalidate the
		/// style to take effect.
		/// </summary>
		internal void SetHotkeyPrefix( HotkeyPrefix value )
		{
			if( this.hotkeyPrefix != value )
			{
				this.hotkeyPrefix = value;
				this.InvalidateStyle();
			}
		}

		internal HorizontalAlignment GetHeaderAlignment()
		{
			return this.headerAlignment;
		}

		/// <summary>
		/// Right puts the glyph after the text: image, text, glyph. Left and Center keep glyph,
		/// image, text, and Center relies on ApplyStyle setting centered alignment on the outer
		/// style.
		/// </summary>
		internal void SetHeaderAlignment( HorizontalAlignment value )
		{
			if( headerAlignment != value )
			{
				headerAlignment = value;

				this.innerHeader.Children.Clear();
				if( value == HorizontalAlignment.Right )
				{
					this.innerHeader.Children.Add( this.imageCell );
					this.innerHeader.Children.Add( this.textCell );
					this.innerHeader.Children.Add( this.glyphCell );
				}
				else
				{
					this.innerHeader.Children.Add( this.glyphCell );
					this.innerHeader.Children.Add( this.imageCell );
					this.innerHeader.Children.Add( this.textCell );
				}
				this.InvalidateStyle();
			}
		}

		internal Image GetCellImage()
		{
			return this.groupHeaderImage.Image;
		}

		/// <summary>
		/// Hides the whole image cell for a null image, so it takes no space in the row.
		/// </summary>
		internal void SetCellImage( Image value )
		{
			this.groupHeaderImage.Image = value;
			this.imageCell.Visible = value != null;
		}

		internal Image GetHeaderImage()
		{
			return this.headerImage;
		}

		/// <summary>
		/// Stores only the source image; the displayed image is resolved later in ApplyStyle via
		/// ResolveImage, which is why the style is invalidated.
		/// </summary>
		internal void SetHeaderImage( Image value )
		{
			if( this.headerImage != value )
			{
				this.headerImage = value;
				this.InvalidateStyle();
			}
		}

		internal int GetImageIndex()
		{
			return imageIndex;
		}

		/// <summary>
		/// A non-negative index clears the key; a negative index leaves the key untouched. For
		/// example, SetImageKey("a") followed by SetImageIndex(2) leaves index 2 and an empty key.
		/// </summary>
		internal void SetImageIndex( int value )
		{
			if( value != imageIndex )
			{
				if( value >= 0 )
				{
					imageKey = string.Empty;
				}
				imageIndex = value;
				this.InvalidateStyle();
			}
		}

		internal string GetImageKey()
		{
			return imageKey;
		}

		/// <summary>
		/// value must not be null, since its Length is read. A non-empty key resets imageIndex to
		/// -1, while an empty key leaves the index as it was.
		/// </summary>
		internal void SetImageKey( string value )
		{
			if( value != imageKey )
			{
				if( value.Length > 0 )
				{
					imageIndex = -1;
				}
				imageKey = value;
				this.InvalidateStyle();
			}
		}

		internal Size GetImageSize()
		{
			return groupHeaderImageSize;
		}

		internal void SetImageSize( Size value )
		{
			if((groupHeaderImageSize.Width != value.Width)||(groupHeaderImageSize.Height != value.Height))
			{
				groupHeaderImageSize = value;
				this.InvalidateStyle();
			}
		}

		internal InputImageAlignment GetImageAlignment()
		{
			return groupHeaderImageAlignment;
		}

		internal void SetImageAlignment( InputImageAlignment value )
		{
			if( groupHeaderImageAlignment != value )
			{
				groupHeaderImageAlignment = value;
				this.InvalidateStyle();
			}
		}

		internal InputImageScaling GetImageScaling()
		{
			return groupHeaderImageScaling;
		}

		internal void SetImageScaling( InputImageScaling value )
		{
			if( groupHeaderImageScaling != value )
			{
				groupHeaderImageScaling = value;
				this.InvalidateStyle();
			}
		}

		internal Color GetBackColor()
		{
			return groupHeaderColor;
		}

		/// <summary>
		/// Disposes any old brush before replacing it; an empty color leaves the brush null so the
		/// themed header brush is used again. Invalidates both this element's style and the owning
		/// header component.
		/// </summary>
		internal void SetBackColor( Color value )
		{
			if( this.groupHeaderColor != value )
			{
				if( groupHeaderBrush != null )
				{
					groupHeaderBrush.Dispose();
					groupHeaderBrush = null;
				}
				this.groupHeaderColor = value;
				if( !value.IsEmpty )
				{
					this.groupHeaderBrush = new SolidBrush( value );
				}
				this.InvalidateStyle();
				
				this.Header.InvalidateInput();
			}
		}

		internal bool GetCollapseGlyphVisible()
		{
			return isCollapsible;
		}

		/// <summary>
		/// Keeps glyphCell visibility in step with isCollapsible, then invalidates the style so
		/// ApplyStyle sets up the glyph.
		/// </summary>
		internal void SetCollapseGlyphVisible( bool value )
		{
			if( isCollapsible != value )
			{
				isCollapsible = value;
				this.glyphCell.Visible = value;
				this.InvalidateStyle();
			}
		}

		internal bool GetIsCollapsed()
		{
			return isCollapsed;
		}

		/// <summary>
		/// Collapsing clears the panel's focused element before the layout is marked dirty. The
		/// header's input coordinates are updated even when there is no panel.
		/// </summary>
		internal void SetIsCollapsed( bool value )
		{
			if( isCollapsed != value )
			{
				isCollapsed = value;

				GaldaZoPanel panel = this.InputComponent.InputPanel;
				if( panel != null )
				{
					if( value )
					{
						panel.Focus( (Element)null );
					}
					panel.LayoutDirty();
				}
				this.Header.UpdateInputCoordinates();
			}
		}

		/// <summary>
		/// Returns -1 while groupHeader sizes itself automatically, otherwise its fixed height.
		/// </summary>
		internal override int GetHeight()
		{
			if( !this.groupHeader.AutoHeight )
				return this.groupHeader.Height;
			return -1;
		}

		internal override void SetHeight( int value )
		{
			this.groupHeader.Height = value;
		}

		internal override Element GetRootElement()
		{
			return this.groupHeader;
		}

		/// <summary>
		/// Called per named dynamic style; returning true means the name was handled here, and
		/// false leaves it to other handlers. CollapsingGlyph picks collapse or expand art by state
		/// and a normal or disabled color; GroupHeaderOuter uses the hot or normal header brush
		/// unless a custom brush exists.
		/// </summary>
		protected override bool UpdateStyle( DynamicStyle ds, Element te )
		{
			InputStyle inputStyle = ( (InputPanelStyles)ds.Owner ).ActiveInputStyle();
			StyleColorSet colorSet = inputStyle.ColorSet;

			switch( ds.Name )
			{
				case "CollapsingGlyph":
					StyleGlyph glyph = this.isCollapsed ? StyleGlyph.CollapseGroup : StyleGlyph.ExpandGroup;
					StyleColor colorType = this.IsEnabled ? StyleColor.GlyphGroupBar : StyleColor.GlyphGroupBarDisabled;
					ds.BackImage = inputStyle.GlyphSet.GetColored( glyph,
						colorSet[colorType],
						ds.RightToLeft );
					return true;

				case "HeaderText":
					if( !this.IsEnabled )
						ds.ForeColor = colorSet[StyleColor.HeaderDisabledText];
					else
						ds.ForeColor = this.InputComponent.Style.ResolveForeColor( colorSet[StyleColor.HeaderText] );
					return true;

				case "MenuHeaderText":
					if( !this.IsEnabled )
						ds.ForeColor = colorSet[StyleColor.MenuDisabledText];
					else
						ds.ForeColor = this.InputComponent.Style.ResolveForeColor( colorSet[StyleColor.MenuHeaderText] );
					return true;

				case "GroupHeaderOuter":
					if( this.groupHeaderBrush == null )
						ds.BackBrushProvider = inputStyle.BrushSet.Get(
							( this.IsHighlighted ? StyleBrush.HotGroupHeader : StyleBrush.GroupHeader ) );
					else
						ds.BackBrushProvider = this;
					return true;
			}
			return false;
		}

		/// <summary>
		/// IsBindedToApplyStyle records which overload ran last; switching from the theme path
		/// clears the theme's glyph image so the style-driven glyph can replace it.
		/// </summary>
		internal override void ApplyStyle( InputPanelStyles style )
		{
			if( !this.IsBindedToApplyStyle )
			{
				this.IsBindedToApplyStyle = true;
				this.collapsingGlyph.Image = null;
			}
			this.ResetStyles();

			InputStyle resv = style.ActiveInputStyle();
			// The cell image is re-resolved on every pass, so changes to the image, index or key
			// appear here.
			this.SetCellImage( this.ResolveImage( this.GetHeaderImage(), this.GetImageIndex(), this.GetImageKey() ) );
			
			var sr = this.InputComponent.Style;
			Style s;
			// Inside ribbon or menu tool strips the header is flat, menu styles are used, and the
			// collapse glyph is disabled.
			if( this.InRibbonToolStrip || this.InMenuToolStrip )
			{
				this.FlatStyle = true;
				this.glyphCell.Visible = false;
				this.isCollapsible = false;

				this.Style = style.GetXMenuStyle( XMenuStyles.GroupHeader );
				this.innerHeader.Style = style.GetXMenuStyle( XMenuStyles.GroupHeaderInner );
				this.textCell.Style = style.GetXMenuStyle( XMenuStyles.HeaderTextCell );
				s = sr.ApplyFontOverrides( style.GetXCoreStyle( XCoreStyles.MenuHeaderText ), true );
				s.HotkeyPrefix = this.hotkeyPrefix;
				this.textElement.Style = s;
				s = style.GetXMenuStyle( XMenuStyles.GroupHeaderOuter );
			}
			else 
			{
				this.FlatStyle = false;

				this.Style = sr.ApplyLayout( this, style.GetXCoreStyle( XCoreStyles.TopAlignedContents ) );
				this.innerHeader.Style = style.GetXElementStyle( XElementStyles.GroupHeaderInner );
				this.textCell.Style = style.GetXElementStyle( XElementStyles.HeaderTextCell );
				s = sr.ApplyFontOverrides( style.GetXCoreStyle( XCoreStyles.HeaderText ), true );
				s.HotkeyPrefix = this.hotkeyPrefix;
				this.textElement.Style = s;
				s = style.GetXElementStyle( XElementStyles.GroupHeaderOuter );
			}

			// The outer style is shared, so it is cloned before its alignment is changed: Right
			// maps to Far and Center to Center, while Left keeps the shared style.
			if( this.headerAlignment != HorizontalAlignment.Left )
			{
				s = s.Clone();
				s.HorizontalAlignment = this.headerAlignment == HorizontalAlignment.Right
					? Alignment.Far
					: Alignment.Center;
			}

			this.groupHeader.Style = s;

			//
			if( this.isCollapsible )
			{
				this.glyphCell.Style = style.GetXElementStyle( XElementStyles.CollapsingCell );

				// collapse glyph
				this.collapsingGlyph.Style = style.GetXElementStyle( XElementStyles.CollapsingGlyph );
				this.collapsingGlyph.Size = this.collapsingGlyph.Style.Inflate( 
					style.ScaleSize( resv.GlyphSet.GetSize( StyleGlyph.CollapseGroup ) ) );
			}

			//
			this.imageCell.Style = style.GetXCoreStyle( XCoreStyles.ImageCell );
			this.groupHeaderImage.ApplyStyle( style );
		}

		/// <summary>
		/// Switching from the InputPanelStyles path makes the glyph size itself automatically and
		/// drops its explicit style.
		/// </summary>
		internal override void ApplyStyle( InputPanelTheme.ThemeStyleSet style )
		{
			if( this.IsBindedToApplyStyle )
			{
				this.IsBindedToApplyStyle = false;
				this.collapsingGlyph.SetFlags( Element.ElementFlags.AutoWidth, true );
				this.collapsingGlyph.SetFlags( Element.ElementFlags.AutoHeight, true );
				this.collapsingGlyph.Style = null;
			}
			this.ResetStyles();
			this.SetCellImage( this.ResolveImage( this.GetHeaderImage(), this.GetImageIndex(), this.GetImageKey() ) );
			var sr = this.InputComponent.Style;

			this.Style = sr.ApplyToAllStates( style.GetCoreStyle( CoreStyles.TopAlignedElement ) );

			Style s;
			bool isMenu = this.InRibbonToolStrip || this.InMenuToolStrip;

			//
			if( isMenu )
				s = style.GetGroupStyle( GroupStyles.MenuGroupHeader ).Clone();
			else
				s = style.GetGroupStyle( GroupStyles.GroupHeader ).Clone();
			this.groupHeader.Style = s;

			//
			if( !this.groupHeaderColor.IsEmpty )
			{
				s.BackColor = this.groupHeaderColor;
			}
			switch( this.headerAlignment )
			{
				case HorizontalAlignment.Left: s.HorizontalAlignment = Alignment.Near; break;
				case HorizontalAlignment.Center: s.HorizontalAlignment = Alignment.Center; break;
				case HorizontalAlignment.Right: s.HorizontalAlignment = Alignment.Far; break;
			}

			//
			if( isMenu )
			{
				this.isCollapsible = false;
				this.glyphCell.Visible = false;
			}
			else
				this.UpdateThemeStyle();
			
			//
			this.innerHeader.Style = style.GetCoreStyle( CoreStyles.CenterAlignedElement );

			//
			this.textCell.Style = style.GetGroupStyle( GroupStyles.TextCell );

			//
			s = sr.CreateTextStyle( style, this, false );
			this.textElement.Style = s;
			s.HotkeyPrefix = this.hotkeyPrefix;
			if( s.Disabled != null )
			{
				s.Disabled.HotkeyPrefix = this.hotkeyPrefix;
			}
			// The bold font is set on the disabled state too, when there is one.
			if( sr.Font() == null )
			{
				// need to set default bold font or else the size will not be correct
				Font fn = Element.GetFont( this );
				fn = new Font( fn, fn.Style | FontStyle.Bold );
				s.Font = fn;
				if( s.Disabled != null )
				{
					s.Disabled.Font = fn;
				}
			}

			//
			if( !this.isCollapsible )
				this.imageCell.Style = style.GetGroupStyle( GroupStyles.ImageCell );
			else
			{
				this.glyphCell.Style = style.GetGroupStyle( GroupStyles.CollapseCell );

				// collapse glyph
				this.collapsingGlyph.Style = style.GetGroupStyle( GroupStyles.CollapseElement );
				// A plus image is shown while collapsed and a minus image while expanded; the
				// glyph size is the scaled size of that image.
				this.collapsingGlyph.Image = this.isCollapsed
					? style.GetTheme().GetGroupCollapsePlusImage()
					: style.GetTheme().GetGroupCollapseMinusImage();
				this.collapsingGlyph.Size = style.ScaleSize( this.collapsingGlyph.Image.Size );

				//
				this.imageCell.Style = style.GetGroupStyle( GroupStyles.ImageCellCollapsible );
			}

			this.groupHeaderImage.ApplyStyle( style );
		}

		public override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			this.mouseDownLocation = e.Location;
		}

		/// <summary>
		/// Toggles only when both press and release fall inside the glyph cell bounds; for example,
		/// pressing on the glyph and releasing over the text does not toggle.
		/// </summary>
		public override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			if( this.GetCollapseGlyphVisible() )
			{
				// Don't toggle group header if the mouse has moved from the mousedown location
				GaldaZoPanel inputPanel = this.InputComponent.InputPanel;
				if( inputPanel != null )
				{
					Rectangle bounds = inputPanel.GetBounds( this.glyphCell );
					if( bounds.Contains( this.mouseDownLocation ) &&
						bounds.Contains( e.Location ) )
					{
						this.SetIsCollapsed( !this.GetIsCollapsed() );
					}
				}
			}
			this.mouseDownLocation = Point.Empty;
		}

		public override void OnClick( EventArgs e )
		{
			this.InputComponent.RaiseClick( true );
		}

		/// <summary>
		/// A double-click anywhere on a collapsible header toggles the collapsed state, not only on
		/// the glyph.
		/// </summary>
		public override void OnDoubleClick( EventArgs e )
		{
			if( this.GetCollapseGlyphVisible() )
			{
				this.SetIsCollapsed( !this.GetIsCollapsed() );
			}
		}

		/// <summary>
		/// A collapsed header never matches, so its mnemonic cannot move focus into hidden content.
		/// </summary>
		internal override bool MatchesMnemonic( char c )
		{
			return this.IsEnabled &&
				this.IsVisible &&
				!this.GetIsCollapsed() &&
				Control.IsMnemonic( c, this.GetHeaderText() );

		}

		/// <summary>
		/// Scans only forward from this header among its parent's children and stops at the first
		/// one that accepts Select(false); it returns false when this element is not in the list or
		/// no later sibling accepts.
		/// </summary>
		internal override bool ChainMnemonic( char c )
		{
			ElementList children = this.Parent.Children;
			int index = children.IndexOf( this );
			if( index >= 0 )
			{
				index = index + 1;
				while( index < children.Count )
				{
					IElement item = children[index] as IElement;
					if( item != null && item.Select( false ) )
					{
						return true;
					}
					index++;
				}
			}
			return false;
		}

		private InputGroupHeader Header
		{
			get { return (InputGroupHeader)this.InputComponent; }
		}
	}
}
