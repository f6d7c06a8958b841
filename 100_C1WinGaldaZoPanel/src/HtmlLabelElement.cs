/*
 * Label that renders HTML markup in an HtmlElement inside a row panel. Setting the markup or
 * applying a style re-parses it, pushes the component's font-padding setting into every unlocked
 * child style through a recursive SetBestFit, and makes the outer row re-measure its width.
 * Mnemonics match the markup text and pass focus to the next sibling, or to the previous one if
 * the next declines.
 */
namespace C1.Win.GaldaZoPanel
{
	using System;
	using C1.Framework;
	using C1.Framework.Html;
	using System.Windows.Forms;

	internal class HtmlLabelElement : IElement
	{
		private HtmlElement outerText;
		private RowPanel outerElement;

		internal HtmlLabelElement( InputHtmlLabel owner )
			: base( owner )
		{
		}

		protected override void CreateChildren()
		{
			base.CreateChildren();
			this.Focusable = false;
			this.BreakType = BreakType.None;

			// Starts with a fresh style and empty markup; ShowHotKeys lets mnemonic prefixes in
			// the markup render.
			this.outerText = new HtmlElement( new Style(), false );
			this.outerText.ShowHotKeys = true;
			this.outerText.Html = string.Empty;

			this.outerElement = new RowPanel();
			this.outerElement.Children.Add( this.outerText );
			this.Children.Add( this.outerElement );
		}

		/// <summary>
		/// Gets the value of the Html property.
		/// </summary>
		internal string GetHtml()
		{
			return this.outerText.Html;
		}

		/// <summary>
		/// Sets the value of the Html property.
		/// </summary>
		internal void SetHtml( string value )
		{
			// Captures the style before the markup is replaced and assigns it back afterwards, so
			// new markup keeps the current formatting.
			Style format = ( (Element)this.outerText ).Style;
			this.outerText.Html = value;
			( (Element)this.outerText ).Style = format;
			
			var rs = this.InputComponent.Style;
			if( this.outerText.Children != null )
			{
				SetBestFit( this.outerText, rs.FontPadding() );
			}
			// clear out the measured width in this.outerElement
			this.RefreshWidth();
		}

		/// <summary>
		/// Nothing happens during initialization or when the outer row has a fixed width, nor when
		/// this element has a fixed width and spread alignment. Writing a large width and then -1
		/// makes the property change before it returns to auto width, which clears the cached
		/// measurement.
		/// </summary>
		internal void RefreshWidth()
		{
			if( !this.InputComponent.Initializing && this.outerElement.AutoWidth )
			{
				if( this.AutoWidth ||
					( this.InputComponent.EffectiveHorizontalAlign != InputContentAlignment.Spread ) )
				{
					this.outerElement.Width = 10000;
					this.outerElement.Width = -1;
				}
			}
		}

		internal override int GetHeight()
		{
			if( !this.outerElement.AutoHeight )
				return this.outerElement.Height;
			return -1;
		}

		/// <summary>
		/// For -1 the same large-value-then-auto sequence as RefreshWidth forces a fresh height
		/// measurement; any other value is set directly.
		/// </summary>
		internal override void SetHeight( int value )
		{
			if( value == -1 )
			{
				this.outerElement.Height = 10000;
			}
			this.outerElement.Height = value;
		}

		internal override int GetWidth()
		{
			if( !this.outerElement.AutoWidth )
				return this.outerElement.Width;
			return -1;
		}

		internal override void SetWidth( int value )
		{
			if( value == -1 )
			{
				this.outerElement.Width = 10000;
			}
			this.outerElement.Width = value;
		}

		internal override Element GetRootElement()
		{
			return this.outerElement;
		}

		protected override bool UpdateStyle( DynamicStyle ds, Element te )
		{
			StyleColorSet colorSet = ( (InputPanelStyles)ds.Owner ).ActiveInputStyle().ColorSet;
			switch( ds.Name )
			{
				case "OuterText":
					if( !te.IsEnabled )
						ds.ForeColor = colorSet[StyleColor.DisabledText];
					else
						ds.ForeColor = this.InputComponent.Style.ResolveForeColor( colorSet[StyleColor.Text] );
					return true;
			}
			return false;
		}

		internal override void ApplyStyle( InputPanelStyles style )
		{
			this.ResetStyles();
			this.RefreshWidth();

			var rs = this.InputComponent.Style;

			this.Style = rs.ApplyLayout( this, style.GetXCoreStyle( XCoreStyles.SpreadContents ) );
			this.outerElement.Style = style.GetXCoreStyle( XCoreStyles.SpreadContents );

			// Clearing and restoring the markup re-parses it under the newly applied styles.
			string saved = this.outerText.Html;
			this.outerText.Html = string.Empty;
			this.outerText.Html = saved;

			this.outerText.Style = rs.ApplyFontOverrides( style.GetXCoreStyle( XCoreStyles.OuterText ), false );
			if( this.outerText.Children != null )
			{
				SetBestFit( this.outerText, rs.FontPadding() );
			}
		}

		internal override void ApplyStyle( InputPanelTheme.ThemeStyleSet style )
		{
			this.ResetStyles();
			this.RefreshWidth();
			//
			var rs = this.InputComponent.Style;

			this.Style = rs.ApplyToAllStates( style.GetCoreStyle( CoreStyles.InputLabel ) );
			this.UpdateThemeStyle();

			//
			this.outerElement.Style = style.GetCoreStyle( CoreStyles.OuterElement );

			string saved = this.outerText.Html;
			this.outerText.Html = string.Empty;
			this.outerText.Html = saved;

			this.outerText.Style = rs.CreateTextStyle( style, this, true );

			if( this.outerText.Children != null )
			{
				SetBestFit( this.outerText, rs.FontPadding() );
			}
		}

		/// <summary>
		/// Walks the whole child tree depth-first and skips styles that are null or locked.
		/// </summary>
		private static void SetBestFit( Element element, bool fontPadding )
		{
			ElementList children = element.Children;
			for( int index = 0; index < children.Count; index++ )
			{
				Element child = children[index];
				if( child.Style != null && !child.Style.Locked )
				{
					child.Style.FontPadding = fontPadding;
				}
				if( child.Children != null )
				{
					SetBestFit( child, fontPadding );
				}
			}
		}

		public override void OnClick( EventArgs e )
		{
			this.InputComponent.RaiseClick( true );
		}

		internal override bool MatchesMnemonic( char c )
		{
			string text = this.GetHtml();
			return this.IsEnabled &&
				this.IsVisible &&
				Control.IsMnemonic( c, text );
		}

		/// <summary>
		/// Tries the next sibling, then the previous one; for a label at index 2 of four children,
		/// index 3 is tried first, then index 1.
		/// </summary>
		internal override bool ChainMnemonic( char c )
		{
			ElementList children = this.Parent.Children;
			int index = children.IndexOf( this );
			if( index > -1 )
			{
				if( index < ( children.Count - 1 ) )
				{
					IElement item = children[index + 1] as IElement;
					if( ( item != null ) && item.Select( false ) )
					{
						return true;
					}
				}
				if( index > 0 )
				{
					IElement mnemonic2 = children[index - 1] as IElement;
					if( ( mnemonic2 != null ) && mnemonic2.Select( false ) )
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
