/*
 * Builds the elements that draw one dropdown menu item and one separator: an image cell, a text
 * cell and an arrow cell docked inside a state element, all restyled from a theme. Image settings
 * are kept in fields, and each real change calls ApplyTheme. ApplyThemeStyle then resolves the
 * shown image and picks one style set for popup panes and another for other hosts. In popup panes,
 * OnHotStateChanged rebuilds the layout once and sets IsHotStyled, which changes how visibility,
 * layout queries and hot flags behave. Key events go to the owning item first and are handled here
 * only if it leaves them unhandled.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.CalviNix;
using C1.Framework;
using C1.Win.GaldaZo.Enums;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZo
{
	#region MenuItems

	/// <summary>
	/// Implements IDropDownItemLayout explicitly. Once IsHotStyled is set, its three getters return
	/// fixed defaults instead of the stored image settings.
	/// </summary>
	internal class DropDownItemElement : DropDownControllerBase, IDropDownItemLayout
	{
		// controls
		protected C1.Framework.DockPanel
			ContentDock;
		protected C1.Framework.RowPanel
			LeftCell;
		protected ImageStyleElement
			ImageView;
		protected C1.Framework.RowPanel
			TextCell;
		protected C1.Framework.TextElement
			TextContent;
		protected C1.Framework.RowPanel
			ArrowCell;
		protected C1.Framework.RowPanel
			ArrowPanel;

#region fields

		private Image
			image = null;
		private Size
			imageSize = InputUtil.NotSetSize;
		private InputImageAlignment
			imageAlignment = InputImageAlignment.MiddleCenter;
		private InputImageScaling
			imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// imageIndex and imageKey exclude each other: setting an index of 0 or more clears the
		/// key, and setting a non-empty key resets the index to -1.
		/// </summary>
		private int
			imageIndex = -1;
		private string
			imageKey = string.Empty;

#endregion

		#region Initializations
		internal DropDownItemElement( IDropDownItem ownerItem )
			: base( ownerItem )
		{}
		protected override void InitializeElement()
		{
			base.InitializeElement();
			IsMeasureValid = true;
			BuildLayout();
		}

		/// <summary>
		/// The left and right cells are docked before the fill cell. OnHotStateChanged repeats the
		/// same order when it rebuilds the dock.
		/// </summary>
		protected virtual void BuildLayout()
		{
			ContentDock = new C1.Framework.DockPanel();	
			LeftCell = new C1.Framework.RowPanel();
			ImageView = new ImageStyleElement( this );
			TextCell = new C1.Framework.RowPanel();
			TextContent = new MenuItemTextElement( this );
			TextContent.Text = string.Empty;
			ArrowCell = new C1.Framework.RowPanel();
			ArrowPanel = new C1.Framework.RowPanel();

			Children.Add( StateElement );
			StateElement.Children.Add( ContentDock );
			ContentDock.AddChild( LeftCell, DockStyle.Left );
			ContentDock.AddChild( ArrowCell, DockStyle.Right );
			ContentDock.AddChild( TextCell, DockStyle.Fill );
			LeftCell.Children.Add( ImageView );
			TextCell.Children.Add( TextContent );
			ArrowCell.Children.Add( ArrowPanel );
			// Both cells start hidden. The Text and ItemImage setters show them only when there is
			// content and the element is not hot styled.
			LeftCell.Visible = false;
			TextCell.Visible = false;
		}

		/// <summary>
		/// Rebuilds on the first call, or when value differs from the stored RightToLeft. For
		/// example, a first call with true rebuilds and stores true, and a second call with true
		/// does nothing. After a rebuild both cells stay visible whatever their content.
		/// </summary>
		protected override void OnHotStateChanged( bool value )
		{
			if ( !IsHotStyled || RightToLeft != value)
			{
				TextCell.Visible=true;
				LeftCell.Visible=true;
				ContentDock.Children.Clear();
				ContentDock.AddChild( LeftCell, DockStyle.Left );
				ContentDock.AddChild( ArrowCell, DockStyle.Right );
				ContentDock.AddChild( TextCell, DockStyle.Fill );	
				IsHotStyled = true;
				RightToLeft=value;
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Returns NotSetSize once hot styled, otherwise the stored image size from IsDisposing.
		/// </summary>
		Size IDropDownItemLayout.x
		{
			get
			{
				if ( IsHotStyled )
					return InputUtil.NotSetSize;
				return IsDisposing;
			}
		}

		InputImageAlignment IDropDownItemLayout.y
		{
			get
			{
				if ( IsHotStyled )
					return InputImageAlignment.MiddleCenter;
				return IsCloseDelayed;
			}
		}

		InputImageScaling IDropDownItemLayout.z
		{
			get
			{
				if ( IsHotStyled )
					return InputImageScaling.Scale;
				return IsRecentlyClosed;
			}
		}
		/// <summary>
		/// A null or empty value hides the text cell, unless hot styled. SetDirty runs on every
		/// set, even when the value is unchanged.
		/// </summary>
		internal string Text
		{
			get
			{
				return TextContent.Text;
			}
			set
			{
				TextContent.Text = value;
				if ( !IsHotStyled )  TextCell.Visible = (value != null) && (value.Length > 0);
				SetDirty();
			}
		}


		internal Image ItemImage
		{
			get
			{
				return ImageView.Image;
			}
			set
			{
				// The equality check skips SetDirty when the same image is assigned again.
				if ( ImageView.Image != value)
				{
					ImageView.Image = value;
					if ( !IsHotStyled ) LeftCell.Visible = ( value != null );
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Holds the source image. ApplyThemeStyle passes it to GetDropDownImage together with
		/// SelectedIndex and IsMouseCaptured to produce the shown ItemImage.
		/// </summary>
		internal Image Image
		{
			get
			{
				return image;
			}
			set
			{
				if ( image != value )
				{
					image = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}

		/// <summary>
		/// Setting 3 clears any image key. Setting -1 keeps the key, so a key can still select the
		/// image.
		/// </summary>
		internal int SelectedIndex
		{
			get
			{
				return this.imageIndex;
			}
			set
			{
				if ( value != this.imageIndex )
				{
					if ( value >= 0 )
						this.imageKey = string.Empty;
					this.imageIndex = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}
		/// <summary>
		/// Holds the image key. A non-empty value drops the index to -1, and an empty value leaves
		/// the index as it is.
		/// </summary>
		internal string IsMouseCaptured
		{
			get
			{
				return this.imageKey;
			}
			set
			{
				if ( value != this.imageKey)
				{
					if ( value.Length > 0 )
						this.imageIndex = -1;
					this.imageKey = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}

		internal Size IsDisposing
		{
			get
			{
				return this.imageSize;
			}
			set
			{
				// Compares width and height so that only a real size change re-applies the theme.
				if ( this.imageSize.Width != value.Width || this.imageSize.Height != value.Height )
				{
					this.imageSize = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}
		internal InputImageAlignment IsCloseDelayed
		{
			get
			{
				return imageAlignment;
			}
			set
			{
				if ( imageAlignment != value )
				{
					imageAlignment = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}
		internal InputImageScaling IsRecentlyClosed
		{
			get
			{
				return imageScaling;
			}
			set
			{
				if ( imageScaling != value )
				{
					imageScaling = value;
					((DropDownElement2)this).ApplyTheme();
				}
			}
		}

		internal DropDownItem IsPopupVisible
		{
			get
			{
				return (DropDownItem)(object)DropDownItem;
			}
		}
		#endregion

		/// <summary>
		/// Once hot styled, the popup sticks to the side border.
		/// </summary>
		internal override bool StickPopupToSideBorder
		{
			get
			{
				return IsHotStyled;
			}
		}

		/// <summary>
		/// Factory overrides. IsReadOnly and IsMultiLine cast back to the PaneDropDownPanel and
		/// MenuPopupForm types created here.
		/// </summary>
		internal override DropDownButtonElement CreateStateElement()
		{
			return new DropDownItemPane(this);
		}

		internal override DropDownPanel CreateDropDownPane()
		{
			return new PaneDropDownPanel(this);
		}

		internal override DropDownPopupForm CreatePopup()
		{
			return new MenuPopupForm(this);
		}

		internal override void ApplyThemeStyle(SplitButtonTheme theme)
		{
 			// The image is resolved before styling so that the popup branch can later scale the
 			// result.
 			ItemImage = GetDropDownImage( Image, SelectedIndex, IsMouseCaptured );

			StyleOverride itemStyle = DropDownItem.Style;
			// The item's own overrides are laid over the theme's outer style, and the margins take
			// the theme's border thickness.
			Style = itemStyle.ApplyToStyle( theme[CoreStyles.OuterElement] );
			Style.Margins = theme.BorderThickness;

			if ( IsPopupPane )
			{
				// theme.HasNoImage is passed as the value that OnHotStateChanged compares with
				// RightToLeft.
				OnHotStateChanged( theme.HasNoImage );

				StateElement.Style = theme[ MenuStyles.ItemInner ];
				ContentDock.Style = theme[CoreStyles.OuterElement];

				Style imgStyle = theme[MenuStyles.ItemImageCell];
				// A BorderWidth of 0 or more fixes the left cell to that width and 24 high, so 28
				// gives 28x24. The cell's back image is removed, and colours are applied only when
				// they are not Empty.
				if (theme.BorderWidth > -1)
				{
					Size lSize = new Size(theme.BorderWidth, 24);
					LeftCell.Size = lSize;
					imgStyle.BackImage = null;
					if (theme.BackColorLight != Color.Empty)
					{
						imgStyle.BackColor = theme.BackColorLight;
						imgStyle.Pressed.BackColor = imgStyle.BackColor;
						imgStyle.Disabled.BackColor = Color.Transparent;
						imgStyle.Hot.BackColor = Color.Transparent;
					}
					if (theme.BorderColor != Color.Empty)
					{
						imgStyle.BorderEdges.Right = theme.BorderColor;
						imgStyle.Border = new C1.Framework.Thickness(0,0,1,0);
						imgStyle.Pressed.Border = imgStyle.Border;
						imgStyle.Pressed.BorderEdges = imgStyle.BorderEdges;
						imgStyle.Disabled.Border = imgStyle.Border;
						imgStyle.Disabled.BorderEdges = imgStyle.BorderEdges;
					}
				}
				else
				{
					// Without a border width, the cell size follows the style's back image, and
					// the separator and background come from theme brushes.
					if (imgStyle.BackImage != null)
						LeftCell.Size = imgStyle.BackImage.Size;
					
					// The separator brush is cast to SolidBrush, so the theme must supply a solid
					// brush here.
					imgStyle.BorderEdges.Right = ((SolidBrush)theme.GetBrush(InputThemeBrush.ImageBarSeparator)).Color;
					imgStyle.Border = new C1.Framework.Thickness(0,0,1,0);
					imgStyle.Pressed.Border = imgStyle.Border;
					imgStyle.Pressed.BorderEdges = imgStyle.BorderEdges;
					imgStyle.Disabled.Border = imgStyle.Border;
					imgStyle.Disabled.BorderEdges = imgStyle.BorderEdges;
					
					imgStyle.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
					imgStyle.Pressed.BackBrush = imgStyle.BackBrush;
					imgStyle.Disabled.BackBrush = imgStyle.BackBrush;
				}
				
				LeftCell.Style = imgStyle;

				TextCell.Style = theme[MenuStyles.ItemTextCell];
				TextContent.Style = itemStyle.ApplyToStyle( theme[CoreStyles.InnerText] );

				ArrowCell.Style = theme[MenuStyles.ItemArrowCell];
				Style arrowStyle = theme[MenuStyles.ArrowElement];
				ArrowPanel.Style = arrowStyle;
				// The arrow panel is sized from the arrow style's back image, so that image must
				// be set.
				ArrowPanel.Size = arrowStyle.BackImage.Size;

				// In popup panes the resolved image is scaled to 16x16 after the styles are set.
				ItemImage = InputUtil.ScaleImageTo16x16( ItemImage );
			}
			else
			{
           
				((DropDownElement2)this).ResetStylePadding();
				Style dropStyle = theme[MenuStyles.DropDownElement];
				StateElement.Style = dropStyle;
				ContentDock.Style = theme[ MenuStyles.DockPanel ];
				LeftCell.Style = theme[ MenuStyles.ImageCell ];
				TextCell.Style = theme[ MenuStyles.TextCell ];
				TextContent.Style = itemStyle.CreateTextStyle( theme, this, false );
				ArrowCell.Style = theme[ DropDownStyles.DropDownCell ];
				// Outside popups the arrow cell has a fixed width of 16.
				ArrowCell.Width = 16;
				dropStyle = theme[ MenuStyles.DropDownArrow ];
				ArrowPanel.Style = dropStyle;
				ArrowPanel.Size = dropStyle.BackImage.Size;
			}
			// Runs for both branches, after the cell styles are set.
			this.ImageView.ApplyImageStyle( theme );
		}



		/// <summary>
		/// Only a hot-styled item mirrors the state element's hot flag onto itself and its text.
		/// </summary>
		internal override void OnHotChanged()
		{
			if ( IsHotStyled )
			{
				IsHot = StateElement.IsHot;
				TextContent.IsHot = StateElement.IsHot;
			}
		}

		protected override void OnStateChanged( ElementFlags oldFlags )
		{
			// The XOR is true only when IsHot differs from the Hot bit in oldFlags. For example,
			// if the old flags lacked Hot and IsHot is now true, the left cell is flagged hot.
			// Nothing happens while the split button is initializing.
			if ( IsHotStyled && !DropDownItem.SplitButton.Initializing && (IsHot ^ (oldFlags&ElementFlags.Hot)==ElementFlags.Hot) )
			{
				LeftCell.SetFlags( ElementFlags.Hot, IsHot, false );
			}
		}

		/// <summary>
		/// The focus event is raised on the item only when there is no popup host or the host is
		/// not hot.
		/// </summary>
		public override void OnGotFocus( EventArgs ev )
		{
			SetFocusState(true);
			base.OnGotFocus( ev );
			if(PopupHost == null || !PopupHost.IsHot)
				DropDownItem.RaiseGotFocus();
		}
		public override void OnLostFocus( EventArgs ev )
		{
			SetFocusState( false );
			if(PopupHost == null || !PopupHost.IsHot)
				DropDownItem.RaiseLostFocus();
		}

        #region Key Event

		/// <summary>
		/// Return counts as an input key, so it reaches OnKeyDown and ProcessKeyDown.
		/// </summary>
		public override bool IsInputKey( Keys key )
		{
			switch ( key )
			{
				case Keys.Return:
					return true;
			}
			return base.IsInputKey( key );
		}
		/// <summary>
		/// If an item handler sets Handled, the built-in activation in ProcessKeyDown is skipped.
		/// </summary>
		public override void OnKeyDown ( KeyEventArgs ev )
		{
			DropDownItem.RaiseKeyDown( ev );
			if ( !ev.Handled )
				ProcessKeyDown( ev );
		}

		public override void OnKeyUp ( KeyEventArgs ev )
		{
			DropDownItem.RaiseKeyUp( ev );
			if ( !ev.Handled )
				ProcessKeyUp( ev );
		}

		public override void OnKeyPress( KeyPressEventArgs ev )
		{
			DropDownItem.RaiseKeyPress( ev );
		}

		#endregion

		internal PaneDropDownPanel IsReadOnly
		{
			get
			{
				return (PaneDropDownPanel)DropDownPane;
			}
		}
		/// <summary>
		/// PopupHost is cast to MenuPopupForm, the type that CreatePopup returns.
		/// </summary>
		internal MenuPopupForm IsMultiLine
		{
			get
			{
				return (MenuPopupForm)PopupHost;
			}
		}

		/// <summary>
		/// Focus is shown by setting the state element's hot flag.
		/// </summary>
		virtual protected void SetFocusState(bool focus)
		{
			this.StateElement.IsHot=focus;
		}

		virtual protected void ProcessKeyDown( KeyEventArgs ev )
		{
			// KeyData includes modifiers, so Return, Space and F4 match only when no modifier is
			// held. Because && binds tighter than ||, Down is grouped with Alt and matches only
			// with Alt exactly.
			if ( ev.KeyData == Keys.Return || ev.KeyData == Keys.Space || ev.KeyData == Keys.F4 || ev.KeyCode == Keys.Down && ev.Modifiers == Keys.Alt )
			{
				StateElement.Activate();
				ev.Handled = true;
			}
		}

		virtual protected void ProcessKeyUp( KeyEventArgs ev )
		{}

		internal override bool HandleKeyChar( char c )
		{
			// Control.IsMnemonic checks whether c follows an ampersand in Text. Hidden or disabled
			// items never match.
			return IsVisible && IsEnabled && Control.IsMnemonic( c, Text );
		}

		internal override bool ProcessMnemonic( char c )
		{
			// Activates without further checks and reports the mnemonic as handled.
			StateElement.Activate();
			return true;
		}
	}
	#endregion
}

#region DropDownItemPane
namespace C1.Win.GaldaZo
{
	/// <summary>
	/// State element of a menu item. Activating it also closes the owner's menu popup.
	/// </summary>
	internal class DropDownItemPane : DropDownButtonElement
	{
		internal DropDownItemPane( DropDownItemElement owner)
			: base( owner )
		{}
		internal DropDownItemElement Owner
		{
			get
			{
				return (DropDownItemElement)owner;
			}
		}
		internal override void Activate()
		{
			base.Activate();
			// The popup is closed after the base activation has run.
			Owner.IsMultiLine.CloseQuietly();
		}
	}
}
#endregion

#region DropDownSeparatorItem
namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Separator element. It is not focusable and uses a single panel as its root element.
	/// </summary>
	internal class DropDownSeparatorItem : DropDownElement2
	{
		// controls
		private C1.Framework.RowPanel separatorPanel;

		internal DropDownSeparatorItem( IDropDownItem ownerItem )
			: base( ownerItem )
		{}
		
		protected override void InitializeElement()
		{
			base.InitializeElement();
			Focusable = false;
			separatorPanel = new C1.Framework.RowPanel();
			Children.Add( separatorPanel );
		}

		internal override int ExplicitHeight
		{
			get
			{
				// Returns -1 when the panel sizes itself, otherwise its set height. The width
				// getter follows the same rule.
				return separatorPanel.AutoHeight ? -1 : separatorPanel.Height;
			}
			set
			{
				separatorPanel.Height = value;
			}
		}

		internal override int ExplicitWidth
		{
			get
			{
				return separatorPanel.AutoWidth ? -1 : separatorPanel.Width;
			}
			set
			{
				separatorPanel.Width = value;
			}
		}

		internal override C1.Framework.Element RootElement
		{
			get
			{
				return separatorPanel;
			}
		}

		internal override void ApplyThemeStyle(SplitButtonTheme theme)
		{
			if ( IsPopupPane )
			{
				// In popups, the height comes from the separator image, the panel width is fixed
				// at 50, and the element's own Width is set to -1.
				Style = theme[CoreStyles.OuterElement];
				separatorPanel.Style = theme[MenuStyles.ItemSeparator];
				Height = separatorPanel.Style.BackImage.Height;
				separatorPanel.Width = 50;
				Width = -1;
			}
			else
			{
				StyleOverride owner = DropDownItem.Style;
				// Outside popups, the item's overrides are laid over the centre-aligned style, and
				// then the padding is reset.
				Style = owner.ApplyToStyle( theme[CoreStyles.CenterAlignedElement] );
				separatorPanel.Style = theme[ CoreStyles.InputSeparator ];
				ResetStylePadding();
			}
		}

		public override void OnClick( EventArgs ev )
		{
			// A click is raised on the owning item with the argument true.
			DropDownItem.RaiseClick( true );
		}
	}
	
	#endregion
}
