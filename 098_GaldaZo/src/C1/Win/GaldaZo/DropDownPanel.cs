/*
 * Lays out drop-down items vertically inside a scrollable area, between an up and a down scroll
 * button. Layout measures the children. If the items are taller than the host control's maximum
 * height, it fixes the scroll area's height, shows both buttons and enables each one by the scroll
 * position, then lays out again. The buttons move the content by the height of the first item.
 * ApplyTheme styles the panel padding, every item and both buttons; ReleaseItems disposes the
 * items and unhooks the button handlers.
 */
namespace C1.Win.GaldaZo {

using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;


internal abstract class DropDownPanel : BasePanel
{
	internal DropDownPanel( IDropDownController controller )
	{

		this.controller		= controller;

		base.AutoWidth = true;


		downArrow			= new ScrollDownButton();
		((Element)downArrow).Click += new EventHandler(downArrow_Click);
		upArrow				= new ScrollUpButton();
		((Element)upArrow).Click	+= new EventHandler(upArrow_Click);
	
		
		// Every item element goes into this column, which stretches its children horizontally; the
		// scroll panel shows it as its content.
		itemsPanel			= new ColumnPanel();
		itemsPanel.Style	= new Style();
		itemsPanel.Style.HorizontalAlignment = Alignment.Stretch;

		scrollPanel			= new ScrollablePanel();
		scrollPanel.AutoHeight	= true;
		scrollPanel.ContentElement = itemsPanel;

		// Order up arrow, scroll area, down arrow matches the top-to-bottom placement in
		// LayoutChildren.
		this.Children.Add(upArrow);
		this.Children.Add(scrollPanel);
		this.Children.Add(downArrow);
	}

	internal void SetDropDownController( IDropDownController controller )
	{
		this.controller = controller;
	}



	#region BUTTON STYLES

	internal abstract class ScrollButtonBase : ButtonElement
	{
		public ScrollButtonBase() : base()
		{
			base.Style = new Style();
			base.Style.HorizontalAlignment = Alignment.Center;
			base.Style.VerticalAlignment = Alignment.Center;

			// Buttons start hidden; Layout shows them only when the items overflow.
			base.Visible = false;
		}

		/// <summary>
		/// Height = back image height + padding height + margin height, so an 8-pixel arrow image
		/// with padding 4 and no margins gives 12. The subclasses assign their theme style before
		/// calling this, because it reads Style.
		/// </summary>
		public	virtual		void	ApplyTheme( SplitButtonTheme theme )
		{
			int height = 0;
			if( base.Style.BackImage != null )
			{
				height = base.Style.BackImage.Height;
			}
			height += base.Style.Padding.Height;
			height += base.Style.Margins.Height;
			this.Height = height;
		}
	}

	internal class ScrollDownButton : DropDownPanel.ScrollButtonBase
	{
		public override void ApplyTheme( SplitButtonTheme theme )
		{
			base.Style = theme[MenuStyles.ArrowDown];
			base.ApplyTheme( theme );
		}
	}

	internal class ScrollUpButton : DropDownPanel.ScrollButtonBase
	{
		public override void ApplyTheme( SplitButtonTheme theme )
		{
			base.Style = theme[MenuStyles.ArrowUp];
			base.ApplyTheme( theme );
		}
	}
	#endregion BUTTON STYLES



	#region INSTANCE DATA


	//Fields
		ScrollButtonBase		downArrow;
		ScrollButtonBase		upArrow;

		IDropDownController		controller;
		ColumnPanel				itemsPanel;
		ScrollablePanel			scrollPanel;


	//Properties
		internal	IDropDownController		DropDownController	{ get{return controller;} }
	#endregion INSTANCE DATA



	#region METHODS

	#region CLEAN UP

	/// <summary>
	/// Every item must be a DropDownElement2, since each one is cast before being disposed.
	/// </summary>
	internal   virtual   void      ReleaseItems()
	{
		ElementList	items = GetItemElements();

		for(int index = 0; index < items.Count; index++)
		{	((DropDownElement2)items[index]).Dispose();	}

		if(downArrow != null)
		{	((Element)downArrow).Click -= new EventHandler(downArrow_Click);	}
		if(upArrow != null)
		{	((Element)upArrow).Click -= new EventHandler(upArrow_Click);	}
	}

	#endregion CLEAN UP



	#region UTILITIES

	internal virtual ElementList	GetItemElements()
	{
		return itemsPanel.Children;
	}

	/// <summary>
	/// Items are themed before the scroll buttons; the buttons' heights are then fixed by their own
	/// ApplyTheme.
	/// </summary>
	internal	virtual		void	ApplyTheme( SplitButtonTheme theme )
	{
		base.Style.Padding = new Thickness( theme.ItemPadding.Left, theme.ItemPadding.Top, theme.ItemPadding.Right, theme.ItemPadding.Bottom );

		ElementList Children = GetItemElements();

		for(int index = 0; index < Children.Count; index++)
		{	((DropDownElement2)Children[index]).ApplyThemeStyle( theme );	}

		upArrow.ApplyTheme( theme );
		downArrow.ApplyTheme( theme );		
	}
	#endregion UTILITIES



	#region PROPERTIES

	#region PROXYING

	public override bool IsEnabled
	{
		get
		{
			// The panel counts as enabled only when it and its controller, if it has one, are both
			// enabled.
			return	Enabled	&&	(controller == null || controller.IsEnabled);
		}
	}

	#endregion PROXYING


	/// <summary>
	/// Layout treats 0 here as no height limit.
	/// </summary>
	public  int	    HostMaxHeight
	{	
		get
		{	return this.HostControl.MaximumSize.Height;	}
	}

	#endregion PROPERTIES



	#region ELEMENT SIZE AND LAYOUT

		/// <summary>
		/// Stacks the visible up arrow, the scroll area and the visible down arrow from the top of
		/// the content bounds.
		/// </summary>
		protected	override	void	LayoutChildren( Graphics g )
		{
			System.Drawing.Rectangle Bounds = this.ContentBounds;
			Point	offset			= Bounds.Location;

			if(upArrow.Visible)
			{
				upArrow.Location	= offset;
				offset.Y	       += upArrow.Height;
			}

			scrollPanel.Location= offset;
			offset.Y		   += scrollPanel.Height;

			if(downArrow.Visible)
			{	downArrow.Location	= offset;	}
		}


		protected	override	void	AlignChildren( Graphics g )
		{
			if(HasChildren)
			{
				Rectangle Bounds = ContentBounds;

				for(int Index = 0; Index < Children.Count; Index++)
				{
					AlignHorizontally( Bounds, Alignment.Center, Index, 1 );
				}
			}
		}








	public	void	ScrollToElement( Element element )
	{	
		if(element != null)
		{	ScrollIntoView( element.GetBounds( this ) );	}
	}


	/// <summary>
	/// The viewport starts below the up arrow and ends above the down arrow. The offset is the
	/// smallest shift that brings the item's bottom, and then its top, into view; the top wins if
	/// the item is taller. For example, an item bottom at 320 against a viewport bottom of 280
	/// gives -40. That is added to a current position of -20 to give -60.
	/// </summary>
	private void	ScrollIntoView( Rectangle itemBounds )
	{
		Element	itemsPanel		= scrollPanel.ContentElement;
		Point	ScrollOrigin	= (itemsPanel != null) ? itemsPanel.GetScrollOrigin() : Point.Empty;

		ScrollOrigin.Y		   += upArrow.Height;
		Rectangle Bounds		= this.ContentBounds;
		if(ScrollOrigin != Point.Empty)
		{
			Bounds = new Rectangle( ScrollOrigin.X, ScrollOrigin.Y,
				Bounds.Width - ScrollOrigin.X,
				Bounds.Height - ScrollOrigin.Y - downArrow.Height );
		}


		Point	Offset	= Point.Empty;
		if(itemBounds.Bottom > Bounds.Bottom)
		{	Offset.Y = (Bounds.Bottom - itemBounds.Bottom);	}
		if(itemBounds.Top + Offset.Y < Bounds.Top)
		{	Offset.Y = (Bounds.Top - itemBounds.Top);	}

		if(!(RightToLeft))
		{
			if(itemBounds.Right > Bounds.Right)
			{	Offset.X = (Bounds.Right - itemBounds.Right);	}
			if(itemBounds.Left + Offset.X < Bounds.Left)
			{	Offset.X = (Bounds.Left - itemBounds.Left);	}
		}
		else
		{
			// With right-to-left layout the horizontal offset is worked out from the left edge
			// first, with the opposite sign.
			if(itemBounds.Left < Bounds.Left)
			{	Offset.X = (itemBounds.Left - Bounds.Left);	}
			if(itemBounds.Right - Offset.X > Bounds.Right)
			{	Offset.X = (itemBounds.Right - Bounds.Right);	}
		}

		if(Offset != Point.Empty)
		{
			Offset.Offset( scrollPanel.ScrollPosition );
      scrollPanel.ScrollPosition = new System.Drawing.Point( Offset.X, Offset.Y );
		}
	}
	#endregion ELEMENT SIZE AND LAYOUT



	#region ELEMENT LAYOUT

		public override void Layout( Graphics g )
		{
			// Children are laid out once here so the items panel has its natural height before it
			// is compared with the limit.
			if (IsDirty)
			{
				foreach (Element child in Children)
				{
					if (child.Visible)
					{	child.Layout (g);	}
				}

				int MaximumItemHeight = HostMaxHeight;
				if (itemsPanel.Height > MaximumItemHeight && MaximumItemHeight > 0)	//	Check for scroll-height being applicable 
				{
					// For example, a limit of 300, two 12-pixel arrows and spacing 2 give 300 - 12
					// - 12 - 4 = 272 pixels of scroll area.
					scrollPanel.Height = MaximumItemHeight - downArrow.Height - upArrow.Height - Style.ChildSpacing.Height * 2;

					upArrow.Visible = true;
					downArrow.Visible = true;

					// The scroll position is 0 at the top and grows negative as content moves up.
					// Up is enabled below 0; down is enabled until the position reaches
					// scrollPanel.Height - itemsPanel.Height, which is -128 for 272 pixels showing
					// 400 pixels of items.
					upArrow.Enabled = (scrollPanel.ScrollPosition.Y < 0);
					downArrow.Enabled = (scrollPanel.ScrollPosition.Y > (scrollPanel.Height - itemsPanel.Height));

					upArrow.Width = scrollPanel.Width;
					downArrow.Width = scrollPanel.Width;
				}
				else
				{
					scrollPanel.AutoHeight	= true;
					downArrow.Visible		= false;
					upArrow.Visible			= false;
				}

				// A second pass lays out children again with the scroll area and arrow sizes now
				// set.
				foreach (Element child in Children)
				{
					if (child.Visible)	
					{	child.Layout (g);	}
				}

				base.Layout (g);	// sets size, position, etc.
			}
		}

		private void downArrow_Click(object sender, EventArgs e)
		{
			if(itemsPanel.HasChildren)
			{
				// Moves the content up by the height of the first item.
				scrollPanel.ScrollPosition = new Point( 0, scrollPanel.ScrollPosition.Y -
					itemsPanel.Children[ 0 ].Height );
			}
		}

		private void upArrow_Click(object sender, EventArgs e)
		{
			if(itemsPanel.HasChildren)
			{
				scrollPanel.ScrollPosition = new Point( 0, scrollPanel.ScrollPosition.Y +
					itemsPanel.Children[ 0 ].Height );
			}
		}
  #endregion ELEMENT LAYOUT
	#endregion METHODS
}


}
