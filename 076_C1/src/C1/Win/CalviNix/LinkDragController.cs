using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Cursor helper class. This class holds the current <see cref="CalviNixLink"/> object
	/// that's being dragged (<see cref="DraggedLink"/> property) and the destination 
	/// <see cref="CalviNixLink"/> object where the dragging object will be dropped
	/// (<see cref="HoverLink"/> property).
	/// </summary>
	class LinkDragController : System.Windows.Forms.Control
	{
		#region fields

		/// <summary>
		/// Source Bar (not BarDesigner!) Link which is being moved
		/// </summary>
		private IBarHost		fromBar		= null;

		/// <summary>
		/// Target BarDesigner - Link Destination
		/// </summary>
		private IBarHost		toBar		= null;

		/// <summary>
		/// Currently captured (being dragged) link
		/// </summary>
		private CalviNixLink	draggedButton	= null;

		/// <summary>
		/// Currently destination link
		/// </summary>
		private CalviNixLink	toButton		= null;

		/// <summary>
		/// Is button down - dragging the link
		/// </summary>
		bool		isButtonDown		= false;

		/// <summary>
		/// Cursor shown while the link may be dropped
		/// </summary>
		Cursor		cursorSource		= null;

		/// <summary>
		/// Cursor shown while the link may not be dropped
		/// </summary>
		Cursor		cursorTarget		= null;

		/// <summary>
		/// Screen position where the movement began
		/// </summary>
		Point		cursorSourcePos		= Point.Empty;

		/// <summary>
		/// Form that owns the source bar
		/// </summary>
		private Control		parentControl		= null;

		private IDesignerHost		dh			= null;

		private C1MainMenu		mainMenu		= null;

		private ArrayList		barList			= null;

		private IComponentChangeService		changeService	= null;

		private DesignerTransaction		transaction		= null;

		private bool		needNotifyDesigner=false;

		/// <summary>
		/// Timer that opens a submenu while the cursor rests on it
		/// </summary>
		private GuardedTimer		mouseInstance		= null;

		/// <summary>
		/// Menu link waiting for the timer to open it
		/// </summary>
		private CalviNixLink		cmdLinkForBarDraw2	= null;
		#endregion

		#region Singleton
		static LinkDragController		Instance = null;

		static public void Begin(CalviNixLink cl)
		{
			// Only one drag runs at a time; a new one disposes the previous controller first.
			if(Instance != null)
				End();
			Instance = new LinkDragController(cl);
		}

		static public void End()
		{
			if(Instance != null)
			{
				Instance.Dispose();
				Instance = null;
			}
		}

		static public bool IsActive
		{
			get{ return Instance != null && Instance.IsDragging; }
		}

		static public bool IsDropTargetLink(CalviNixLink cl)
		{
			// A link is a drop target only while dragging and only when it is not the dragged link
			// itself.
			return IsActive && Instance.HoverLink == cl && Instance.DraggedLink != cl;
		}

		static public bool IsDraggedLink(CalviNixLink cl)
		{
			return IsActive && Instance.DraggedLink == cl;
		}
		#endregion

		#region constructor/destructor

		public LinkDragController(CalviNixLink cl)
		{
			draggedButton = cl;
			fromBar = cl.OwnerBar;

			// Reference to original command - not the clone
			if(draggedButton.Command.UserData is CalviNix)
			{
				// The drag works on a new link to the command stored in UserData, so what is moved
				// or removed is that new link rather than the link the user pressed.
				CalviNixLink newCl = new CalviNixLink((CalviNix)draggedButton.Command.UserData);
				draggedButton = newCl;
			}

			mouseInstance = new GuardedTimer();
			mouseInstance.Interval = 300;
			mouseInstance.Tick += new EventHandler(mouseInstance_Tick);

			CreateCursors();

			// Capture mouse events - diable other dragging processes
			this.Capture = true;
		}
		#endregion

		#region Add\Remove Items

		void CreateCursors()
		{
			Assembly a = Assembly.GetAssembly(typeof(CalviNix));

			cursorSource = new Cursor(a.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));
			cursorTarget= new Cursor(a.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn2.cur"));
			barList = new ArrayList();
		}
		#endregion

		#region public properties/methodds

		public void ResetHoverLink()
		{
			if(isButtonDown && fromBar != null && toBar != null && toButton != null)
			{
				// The bounds are read before the hover link is cleared so that area can be laid
				// out again without the highlight.
				Rectangle r = toButton.Bounds;
				toButton = null;
				if(r != Rectangle.Empty)
					toBar.Layout(r);
			}
		}

		public void BeginDrag()
		{
			isButtonDown = true;

			this.Capture = true;

			// The drag starts over the source bar, so the source is the first hover target.
			toBar = fromBar;

			// Notify Only if desing mode
			if(toBar.Site!=null)
			{
				dh = toBar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(dh != null)
				{
					changeService = toBar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					needNotifyDesigner = true;
				}
			}

			toBar.BarAddIn.CloseOwnChildren();

			parentControl = toBar.MasterForm;

			// When dragging from the customizer, the command holder is looked up from the form
			// that owns the customizer.
			if(parentControl is C1CustomizerForm)
				parentControl = ((C1CustomizerForm)parentControl).OwnerForm;

			CalviNixHolder ch = null;
			
			if(needNotifyDesigner)
				ch = CalviNixHolder.GetHolderFor(toBar);
			else
				ch = CalviNixHolder.CommandHolderByForm(parentControl);

			// Bars are hit-tested in list order, so toolbars collected here win over command menus
			// and the main menu added after them.
			mainMenu = CalviNixHolder.CollectBars(ch, barList);

			if(CommandBarController.Suspended)
			{
				// Walks backwards so removing items does not skip the next entry; while the
				// controller is suspended only docked bars and bars in a caption overlay stay as
				// targets.
				for(int i=barList.Count - 1; i>=0; i--)
				{
					C1ToolBar tb = (C1ToolBar)barList[i];

					if(!(tb.Parent is CalviNixDock) && !(tb.Parent is CaptionOverlayForm))
					{
						barList.Remove(tb);
					}
				}
			}

			for(int i=0; i<ch.Commands.Count; i++)
			{
				if(ch.Commands[i] is CalviNixMenu)
					barList.Add(ch.Commands[i]);
			}

			if(mainMenu != null)
				barList.Add(mainMenu);

			// The dragged link starts as its own hover link, so it is not shown as a drop target.
			toButton = draggedButton;
			Cursor = cursorSource;
		}
		#endregion

		#region properties
		public CalviNixLink DraggedLink
		{
			get{ return draggedButton; }
		}

		public CalviNixLink HoverLink
		{
			get{ return toButton; }
		}

		public bool IsDragging
		{
			get{ return isButtonDown; }
		}
		#endregion

		#region event overrides

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point p = PointToScreen(new Point(e.X, e.Y));

			// Check if user intend so move the link, let's see if
			// there were at least 4 pixels move of the cursor
			if(!isButtonDown)
			{
				// The first move after creation only records the start point; Point.Empty doubles
				// as "not yet recorded".
				if(cursorSourcePos.IsEmpty)
				{
					cursorSourcePos = p;
					return;
				}
				// The drag starts only once the cursor has moved 4 pixels or more on either axis
				// from the first recorded position; e.g. from (100,100), a move to (103,102) is
				// ignored but (104,100) begins the drag.
				if(Math.Abs(p.X - cursorSourcePos.X) < 4 && Math.Abs(p.Y - cursorSourcePos.Y) < 4)
					return;

				BeginDrag();
			}

			//Currently draging allow any movement
			IBarHost bar = GetBarFromXY(p);
			CalviNixLink link = null;
			if(bar != null)
			{
				p = bar.BarAddIn.TranslatePoint(p.X, p.Y);
				
				// Find destination to link
				link = bar.BarAddIn.GetLinkAtPoint(p);
				// Hovering a submenu link starts the 300 ms timer and returns early, so the drop
				// highlight is not updated on that move; the timer is not restarted while it is
				// already running.
				if(link != null && 
					link.Command is CalviNixMenu && !mouseInstance.Enabled)
				{
					cmdLinkForBarDraw2 = link;

					mouseInstance.Start();
					return;
				}
			
			}
			// Moving off the pending submenu link, or off every link, cancels the delayed open.
			if(cmdLinkForBarDraw2 != link || link == null)
			{
				if(mouseInstance.Enabled)
					mouseInstance.Stop();
				cmdLinkForBarDraw2 = null;
			}


			// Toolbar move
			if(IsDrawingToolBarAllowed(bar))
			{
				// Reset cursor image
				Cursor = cursorSource;

				Rectangle r = Rectangle.Empty;
				if(toButton != null)
					r = toButton.Bounds;

				if(toButton != link)
				{
					toButton = link;

					// Remove old rect
					if(r != Rectangle.Empty)
						toBar.Layout(r);

					// Update target toolbar/menubarp & remember last from toolbar/menubar
					toBar = bar;

					// Show new rect
					if(toButton != null)
						toBar.Layout(toButton.Bounds);
				}
			}
			else
			{// Toolbar no moving allowed
				// Reset cursor image
				Cursor = cursorTarget;

				// Remove potentially generated rect
				Rectangle r = Rectangle.Empty;
				if(toButton != null)
					r = toButton.Bounds;
				
				toButton = null;
				if(r != Rectangle.Empty)
					toBar.Layout(r);

				toBar =null;
			}
		}
		

		/// <summary>
		/// If user moved something then finally update the bar
		/// and stop performing any special mouse/cursor action
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(isButtonDown)
			{
				// One transaction groups every change notification of this drop so the designer
				// can undo it as a single step.
				if(needNotifyDesigner)
					transaction = dh.CreateTransaction(UiStrings.MoveCommandLinkText);

				isButtonDown = false;

				// Find left-right toolbars
				Point p = PointToScreen(new Point(e.X, e.Y));

				// move between toolbars
				toBar = GetBarFromXY(p);

				if(toBar != null && IsDrawingToolBarAllowed(toBar))
				{
					// Changing notifications are raised before the move and Changed notifications
					// after it, in reverse order, so each component's undo state brackets the
					// edit.
					NotifyComponentChanging((Component)toBar);
					if(fromBar != toBar)
						NotifyComponentChanging((Component)fromBar);

					NotifyComponentChanging(draggedButton);

					if(draggedButton.HasControl() && draggedButton.Command is CalviNixControl)
					{
						NotifyComponentChanging((CalviNixControl)draggedButton.Command);
						NotifyComponentChanging(((CalviNixControl)draggedButton.Command).Control);
					}

					p = toBar.BarAddIn.TranslatePoint(p.X, p.Y);

					DropNewLink(p.X, p.Y);

					if(draggedButton.HasControl() && draggedButton.Command is CalviNixControl)
					{
						NotifyComponentChanged(((CalviNixControl)draggedButton.Command).Control);
						NotifyComponentChanged((CalviNixControl)draggedButton.Command);
					}

					NotifyComponentChanged(draggedButton);

					if(fromBar != toBar)
						NotifyComponentChanged((Component)fromBar);
					
					NotifyComponentChanged((Component)toBar);
				}
				else 
					if(fromBar is C1ToolBar)
				{
					NotifyComponentChanging((Component)fromBar);
					NotifyComponentChanging(draggedButton);

					ResetHoverLink();
					if(CommandBarController.Suspended && fromBar.CustomizeMode)
					{
						fromBar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)fromBar, draggedButton));
					}
					// The link is removed and disposed before Changed is raised for it; removal
					// notifications to the customizer come first so handlers still see the link in
					// place.
					fromBar.CommandLinks.Remove(draggedButton);
					draggedButton.Dispose();

					if(needNotifyDesigner)
						BarDesignerUtil.UpdateSortOrders(fromBar.CommandLinks);

					NotifyComponentChanged(draggedButton);

					NotifyComponentChanged(fromBar.Control);
				}
				if(needNotifyDesigner)
					transaction.Commit();
			}
			// Remove capture and hook events
			this.Capture = false;

			base.OnMouseUp(e);
		}

		void mouseInstance_Tick(object obj, EventArgs e)
		{
			mouseInstance.Stop();
			CalviNixLink cl = cmdLinkForBarDraw2;
			cmdLinkForBarDraw2 = null;
			// The submenu opens only if the cursor is still over the same link when the timer
			// fires.
			if(cl == toButton)
			{
				cl.OwnerBar.BarAddIn.LockSelection();
				cl.OwnerBar.BarAddIn.InvokeLink(cl, CommandBarController.DropMode.None);
			}
		}
		#endregion

		#region Utils - Find bar and link
		IBarHost GetBarFromXY(Point p)
		{
			foreach(IBarHost bar in barList)
			{
				if(bar.HitTest(p))
					if(bar.Control != null ? bar.Control.Visible : bar.MenuForm.Visible)
					return bar;
			}
			return null;
		}

		/// <summary>
		/// Drops the dragged link at the given bar coordinates
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private void DropNewLink(int x, int y)
		{
			// Find link and make sure the RECT of link drawn is removed!
			CalviNixLink link = toBar.BarAddIn.HitTestLink(x, y);
			// Remove old rect
			ResetHoverLink();

			// Avoid dragging dropping empty/same button
			if(link == draggedButton)
				return;

			// Controls cannot be dragged and dropped at toolbar
			if(!CalviNixLink.CanAttachTo(draggedButton, draggedButton.Command, toBar))
			{
				return;
			}

			if(CommandBarController.Suspended && fromBar.CustomizeMode)
			{
				fromBar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)fromBar, draggedButton));
			}

			int index = toBar.CommandLinks.IndexOf(link);

			// Within one bar the link is moved; index -1 means no link was under the drop point.
			if(fromBar == toBar)
				fromBar.CommandLinks.MoveIndex(draggedButton, index);
			else
			{
				// Across bars the link is inserted before the link hit, or appended when none was
				// hit.
				if(index >= 0)
					toBar.CommandLinks.Insert(index, draggedButton);
				else
					toBar.CommandLinks.Add(draggedButton);
			}

			// Sort orders are renumbered only in the designer so the serialized order follows the
			// new list order.
			if(needNotifyDesigner)
			{
				BarDesignerUtil.UpdateSortOrders(fromBar.CommandLinks);
				if(fromBar != toBar)
					BarDesignerUtil.UpdateSortOrders(toBar.CommandLinks);
			}

			// The dragged link is selected through its owner bar, which after the insert is the
			// target bar.
			draggedButton.OwnerBar.BarAddIn.SelectedLink = draggedButton;

			if(CommandBarController.Suspended && toBar.CustomizeMode)
			{
				toBar.CommandHolder.OnCustomizeLinkAdded(new CustomizeLinkEventArgs((C1ToolBar)toBar, draggedButton));
			}
		}

		void NotifyComponentChanging(System.ComponentModel.Component c)
		{
			if(needNotifyDesigner && c!=null)
			{
				// A failure raised by the change service is shown to the user instead of ending
				// the drag.
				try
				{
					changeService.OnComponentChanging(c, null);
				}
				catch(Exception e)
				{
					System.Windows.Forms.MessageBox.Show(e.Message);
				}
			}
		}

		void NotifyComponentChanged(System.ComponentModel.Component c)
		{
			if(needNotifyDesigner && c!=null)
			{
				changeService.OnComponentChanged(c, null, null, null);
			}
		}

		bool IsDrawingToolBarAllowed(IBarHost b)
		{
			// Cursor and no toolbar.
			if(b == null || !b.AllowDragDrop)
				return false;
			
			// In design mode - always allowed
			if(needNotifyDesigner)
				return true;
			
			// Toolbar may have unmoveable
			if(b is C1ToolBar)
				return ((C1ToolBar)b).Movable || ((C1ToolBar)b).Floating;
			
			return true;
		}
		#endregion
	}
}
