/*
 * Moves a command link between bars by mouse drag. Begin creates the single dragger control, which
 * captures the mouse and starts a drag once the pointer moves 4 pixels. It then tracks the bar and
 * link under the pointer to mark the drop spot and pick the cursor. On release it either inserts
 * the link at the drop point or, when a toolbar link is released off any valid bar, removes and
 * disposes it. In design mode one designer transaction wraps each drop, with changing and changed
 * notices for every object touched. Resting on a menu link for 300 ms invokes it as a mouse-down.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.CalviNix.Localization;

#region OBJECT CommandLinkDragger
namespace C1.Win.CalviNix
{
	// OBJECT CommandLinkDragger /////////////////////////////////////////////////////
	//
	// Internal class, only 1 instance at any time.
	// This object encapsulates the "drag link" behavior.
	//
	internal class CommandLinkDragger : Control
	{
		/// <summary>
		/// The one live dragger: Begin replaces it, End disposes it, and the static queries read
		/// it.
		/// </summary>
		private static CommandLinkDragger		_dragLink		= null;

		private IBarInternal		_barSource		= null;
		private IBarInternal		_barTarget		= null;
		private CalviNixLink		_linkDrag		= null;
		private CalviNixLink		_linkTarget		= null;

		private bool				_bActive		= false;
		private Cursor				_curMove		= null;
		private Cursor				_curNoMove		= null;
		private Control				_ctlNeedUpdate	= null;

		private IDesignerHost		_idh			= null;
		private C1MainMenu			_mm				= null;
		/// <summary>
		/// Bars that may receive the drop, filled by BeginDrag; GetBarFromPoint searches them in
		/// list order.
		/// </summary>
		private ArrayList			_alBars			= null;
		private IComponentChangeService _icc		= null;
		private DesignerTransaction _dt;
		private bool				_bDsgn			= false;
		/// <summary>
		/// Screen point of the first mouse move; it stays Empty until a move arrives, and later
		/// moves are measured against it to decide when the drag starts.
		/// </summary>
		private Point				_pInit			= Point.Empty;
		GuardedTimer _popupTimer;
		CalviNixLink _clickTimerLink;

		public CommandLinkDragger(CalviNixLink linkDrag)
		{
			_linkDrag = linkDrag;
			_barSource = linkDrag.Bar;

			// If bar is already a BarPopup, we have to make a copy
			//
			if(_linkDrag.Command.UserData is CalviNix)
			{
				// When the dragged command holds a CalviNix bar in UserData, a new link to that
				// bar is dragged instead of the original link object.
				CalviNixLink gl = new CalviNixLink((CalviNix)_linkDrag.Command.UserData);
				_linkDrag = gl;
			}
			this._popupTimer = new GuardedTimer();
			this._popupTimer.Interval = 300;
			this._popupTimer.Tick += new EventHandler(this._clickTimer_Tick);
			
			InitializeObject();

			// Capturing the mouse lets this control receive the move and up events that drive the
			// drag, even outside its own bounds.
			Capture = true;
		}

		private void InitializeObject()
		{
			Assembly assembly = Assembly.GetAssembly( typeof( CalviNix ) );
			_curMove = new Cursor(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));
			_curNoMove = new Cursor(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn2.cur"));
			_alBars = new ArrayList();
		}

		// STATIC PUBLIC METHOD Begin
		//
		public static void Begin(CalviNixLink linkDrag)
		{
			// Only one drag can run at a time, so any previous dragger is disposed first.
			if(_dragLink != null) End();
			_dragLink = new CommandLinkDragger(linkDrag);
		}
		
		// STATIC PUBLIC METHOD End
		//
		public static void End()
		{
			if(_dragLink != null)
			{
				_dragLink.Dispose();
				_dragLink = null;
			}
		}

		// STATIC PUBLIC PROPERTY IsActive
		//
		public static bool IsActive
		{
			// Stays false until BeginDrag sets _bActive, which happens only after the pointer has
			// moved past the 4-pixel threshold.
			get{ return (_dragLink != null) && _dragLink.IsDragging; }
		}
		public static bool IsHighlighting(CalviNixLink cl)
		{
			// The dragged link is never reported as highlighted, even though BeginDrag starts with
			// it as the target.
			return IsActive && (_dragLink._linkTarget == cl) && (_dragLink._linkDrag != cl);
		}

		public static bool IsDraggedLink(CalviNixLink cl)
		{
			return IsActive && (_dragLink._linkDrag == cl);
		}

		public void ClearHighlight()
		{
			// Remove the red mark in the old bar
			//
			if(_bActive && _barSource != null && _barTarget != null && _linkTarget != null)
			{
				// Acts only during an active drag; the old bounds are read before the target is
				// cleared so that area can be repainted without the mark.
				Rectangle rcInv = _linkTarget.Bounds;
				_linkTarget = null;
				if(rcInv != Rectangle.Empty)
					_barTarget.Invalidate(rcInv);
			}
		}
		
		public void BeginDrag()
		{
			_bActive = true;
			Capture = true;
			_barTarget = _barSource;

			// A designer host on the bar's site means design mode, which enables designer
			// transactions and looks up the holder by bar instead of by form.
			if(_barTarget.Site != null)
			{
				_idh = _barTarget.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if(_idh != null)
				{
					_icc = _barTarget.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					_bDsgn = true;
				}
			}

			// Always close popup menu, because we can't drag links while menu is visible
			//
			_barTarget.BarAddIn.PopDownAllChildren();

			// Find all bars that we can move this link to
			//
			_ctlNeedUpdate = _barTarget.MasterForm;
			// When the drag starts inside the customizer, bars are looked up on the form that owns
			// it.
			if(_ctlNeedUpdate is C1CustomizerForm)
				_ctlNeedUpdate = ((C1CustomizerForm)_ctlNeedUpdate).OwnerForm;

			CalviNixHolder ch = null;

			if(_bDsgn) ch = CalviNixHolder.GetHolder(_barTarget);
			else ch = CalviNixHolder.CommandHolderByForm(_ctlNeedUpdate);

			// CollectBars fills _alBars and returns the main menu, which is appended last, so
			// earlier bars win where bars overlap.
			_mm = CalviNixHolder.CollectBars(ch, _alBars);

			//#insert:für Customizer
			if (BarAddIn.IsCustomizerOpen)
			{
				// Remove all toolbars that are floating inside Customizer-Window
				//
				for (int i = _alBars.Count - 1; i >= 0; i--)
				{
					// The loop runs backwards so removals don't shift entries not yet checked; a
					// toolbar not docked in a CalviNixDock or DockHost is dropped from the list.
					C1ToolBar tb = _alBars[i] as C1ToolBar;
					if (tb != null && !(tb.Parent is CalviNixDock) && !(tb.Parent is DockHost))
						_alBars.Remove(tb);
				}
			}
			//#end insert:für Customizer

			if (ch != null)
			{
				for (int n = 0; n < ch.Commands.Count; n++)
				{
					// The holder's menu commands are drop targets too.
					if (ch.Commands[n] is CalviNixMenu) _alBars.Add(ch.Commands[n]);
				}
			}

			if(_mm != null) _alBars.Add(_mm);

			// Init already being drawn link
			//
			_linkTarget = _linkDrag;
			Cursor = _curMove;
		}
		public CalviNixLink DraggedLink
		{
			get{ return _linkDrag; }
		}
		public CalviNixLink HighlightedLink
		{
			get{ return _linkTarget; }
		}
		public bool IsDragging
		{
			get{ return _bActive; }
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(_bActive)
			{
				// One transaction covers the whole drop and is committed at the end of this block.
				if(_bDsgn)
				{
					// Set the transaction
					//
					_dt = _idh.CreateTransaction(Strings.DsgnDragLinkTrans);
				}

				_bActive = false;
				Point pt = PointToScreen(new Point(e.X, e.Y));

				_barTarget = GetBarFromPoint(pt);
				if(_barTarget != null && CheckIfBarIsValid(_barTarget))
				{
					// Each object gets a changing notice before the insert and a changed notice
					// after it, with the changed notices sent in reverse order; a nested control
					// and its command are added when the link hosts one.
					RememberDesignerObject((Component)_barTarget);

					if(_barSource != _barTarget)
						RememberDesignerObject((Component)_barSource);

					RememberDesignerObject(_linkDrag);

					if(_linkDrag.HasNestedControl() && _linkDrag.Command is CalviNixControl)
					{
						RememberDesignerObject(((CalviNixControl)(_linkDrag.Command)));
						RememberDesignerObject(((CalviNixControl)(_linkDrag.Command)).Control);
					}

					// InsertDragLink hit-tests in the target bar's client coordinates.
					pt = _barTarget.BarAddIn.ScreenPointToClient(pt.X, pt.Y);
					InsertDragLink(pt.X, pt.Y);

					if(_linkDrag.HasNestedControl() && _linkDrag.Command is CalviNixControl)
					{
						NotifyDesignerObjectIsChanged(((CalviNixControl)(_linkDrag.Command)).Control);
						NotifyDesignerObjectIsChanged(((CalviNixControl)(_linkDrag.Command)));
					}

					NotifyDesignerObjectIsChanged(_linkDrag);

					if(_barSource != _barTarget)
						NotifyDesignerObjectIsChanged((Component)_barSource);

					NotifyDesignerObjectIsChanged((Component)_barTarget);
				}
				else if(_barSource is C1ToolBar)
				{
					// Released off any valid bar, a link dragged out of a toolbar is deleted: it
					// is removed from the collection and disposed, and the customizer is told when
					// it is open.
					RememberDesignerObject((Component)_barSource);
					RememberDesignerObject(_linkDrag);

					ClearHighlight();

					//#insert:für Customizer:Bei Bedarf Command löschen
					if (BarAddIn.IsCustomizerOpen && _barSource.CustomizeMode)
					{
						_barSource.CommandHolder.OnCustomizeLinkRemoved(new
							CustomizeLinkEventArgs((C1ToolBar)_barSource, _linkDrag));
					}
					//#end insert:für Customizer

					_barSource.CommandLinks.Remove(_linkDrag);
					_linkDrag.Dispose();

					if(_bDsgn && CalviNix.BarDesignerHelper != null)
						CalviNix.BarDesignerHelper.ProcessCommandLinks(_barSource.CommandLinks);

					NotifyDesignerObjectIsChanged(_linkDrag);
					NotifyDesignerObjectIsChanged(((IC1StyledControl)_barSource).Control);
				}
				if(_bDsgn)
				{
					_dt.Commit();
				}
			}
			// Capture is released whether or not a drag took place, so a plain click also ends
			// here.
			Capture = false;
			base.OnMouseUp (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point ptScreen = PointToScreen( new Point(e.X, e.Y) );
			if( !_bActive )
			{
				// The first move only records the start point. The drag begins once the pointer
				// moves 4 or more pixels on either axis: a move from (100,100) to (103,102) is
				// ignored, while one to (104,100) starts the drag.
				if( _pInit.IsEmpty )
				{
					_pInit = ptScreen;
					return;
				}
				else if( ( Math.Abs( ptScreen.X - _pInit.X ) < 4 ) &&
					( Math.Abs( ptScreen.Y - _pInit.Y ) < 4 ) )
					return;
				BeginDrag();
			}

			IBarInternal bar = GetBarFromPoint( ptScreen );
			CalviNixLink link = null;
			if( bar != null )
			{
				ptScreen = bar.BarAddIn.ScreenPointToClient( ptScreen.X, ptScreen.Y );
				link = bar.BarAddIn.CommandLinkAtPoint( ptScreen );

				// Over a menu link with no timer running, the timer starts and this move skips the
				// highlight update; the tick only acts if a later move makes that link the
				// highlighted target.
				if( link != null && link.Command is CalviNixMenu && !this._popupTimer.Enabled )
				{
					this._clickTimerLink = link;
					this._popupTimer.Start();
					return;
				}
			}

			// Leaving the remembered menu link, or moving off all links, cancels the pending
			// invoke.
			if( _clickTimerLink != link || link == null )
			{
				if( this._popupTimer.Enabled )
					this._popupTimer.Stop();

				this._clickTimerLink = null;
			}

			if(CheckIfBarIsValid(bar))
			{
				Cursor = _curMove;

				Rectangle oldrc = Rectangle.Empty;
				if(_linkTarget != null)
					oldrc = _linkTarget.Bounds;

				// Repaints only when the target changes: first the old link's area on the old bar,
				// then the new link on the new bar.
				if(_linkTarget != link)
				{
					_linkTarget = link;

					if(oldrc != Rectangle.Empty)
						_barTarget.Invalidate(oldrc);

					_barTarget = bar;

					if(_linkTarget != null)
						_barTarget.Invalidate(_linkTarget.Bounds);
				}
			}
			else
			{
				Cursor = _curNoMove;

				Rectangle oldrc = Rectangle.Empty;

				if(_linkTarget != null)
					oldrc = _linkTarget.Bounds;

				_linkTarget = null;

				if(oldrc != Rectangle.Empty)
					_barTarget.Invalidate(oldrc);

				_barTarget = null;
			}
		}

		private void _clickTimer_Tick(object sender, EventArgs e)
		{
			this._popupTimer.Stop();
			CalviNixLink linkTarget = this._clickTimerLink;

			_clickTimerLink = null;
			
			// Invokes the link as a mouse-down, but only if it is still the highlighted target
			// when the 300 ms run out.
			if( linkTarget == this._linkTarget )
			{
				linkTarget.Bar.BarAddIn.ParkOnBar();
				linkTarget.Bar.BarAddIn.InvokeCommandLink( linkTarget, BarAddIn.InvokedBy.MouseDown );
			}
		}

		private IBarInternal GetBarFromPoint(Point pt)
		{
			foreach(IBarInternal b in _alBars)
			{
				if(b.ContainsScreenPoint(pt))
				{
					// Toolbars are tested on their control and menus on their MenuForm; a hidden
					// one is skipped.
					Control ctl = (((IC1StyledControl)b).Control == null ? b.MenuForm : ((IC1StyledControl)b).Control );
					if(ctl.Visible)
					{
						return b;
					}
				}
			}
			return null;
		}

		private void InsertDragLink(int x, int y)
		{
			CalviNixLink link = _barTarget.BarAddIn.CommandLinkAtPoint(x, y);

			ClearHighlight();

			// A drop onto the dragged link itself changes nothing; CheckLinkRecursion can also
			// block the drop.
			if(link == _linkDrag) return; // Dragging at the same place, no drop
			if(!CalviNixLink.CheckLinkRecursion(this._linkDrag, _linkDrag.Command, _barTarget)) return;

			//#insert:für Customizer:Bei Bedarf Command löschen
			if (BarAddIn.IsCustomizerOpen && _barSource.CustomizeMode)
			{
				_barSource.CommandHolder.OnCustomizeLinkRemoved(new
					CustomizeLinkEventArgs((C1ToolBar)_barSource, _linkDrag));
			}
			//#end insert:für Customizer

			// Remove DragLink from source Bar
			// Insert it in target Bar before "link"
			//
			int n = _barTarget.CommandLinks.IndexOf(link);

			// Within one bar the link is moved in place to position n; across bars it is inserted
			// at n, or appended when n is -1.
			if(_barSource == _barTarget)
				_barSource.CommandLinks.BeforeTo(_linkDrag, n);
			else
			{
				if(n >= 0)
					_barTarget.CommandLinks.Insert(n, _linkDrag);
				else // target point is behind all linkes, insert at end
					_barTarget.CommandLinks.Add(_linkDrag);
			}

			if(_bDsgn && CalviNix.BarDesignerHelper != null)
			{
				CalviNix.BarDesignerHelper.ProcessCommandLinks(_barSource.CommandLinks);
				if(_barSource != _barTarget && CalviNix.BarDesignerHelper != null)
				{
					CalviNix.BarDesignerHelper.ProcessCommandLinks(_barTarget.CommandLinks);
				}
			}

			_linkDrag.Bar.BarAddIn.CurrentCL = _linkDrag;

			//#insert:für Customizer(s.a. OnCustomizeLinkRemoved, wenn Link entfernt wird)
			if (BarAddIn.IsCustomizerOpen && _barTarget.CustomizeMode)
			{
				_barTarget.CommandHolder.OnCustomizeLinkAdded(new CustomizeLinkEventArgs((C1ToolBar)_barTarget,
					_linkDrag));
			}
			//#end insert:für Customizer
		}
		
		private void RememberDesignerObject(Component comp)
		{
			if(_bDsgn && comp != null)
			{
				// A failed changing notice is shown in a message box, and the drop still goes
				// ahead.
				try{ _icc.OnComponentChanging(comp, null); }
				catch(Exception e){ MessageBox.Show(e.Message); }
			}
		}
		private void NotifyDesignerObjectIsChanged(Component comp)
		{
			if(_bDsgn && comp != null)
			{
				_icc.OnComponentChanged(comp, null, null, null);
			}
		}

		/// <summary>
		/// A bar accepts drops only if it exists and allows drag and drop; at run time a toolbar
		/// must also be movable or floating.
		/// </summary>
		private bool CheckIfBarIsValid(IBarInternal bar)
		{
			if(bar == null)	return false;

			// Dont't allow dragging if DragMode is off
			//
			if(!bar.AllowDragDrop) return false;

			// Don't allow if no Customize in RunMode and
			// if bar isn't toolbar or has no movability
			//
			if(!_bDsgn && bar is C1ToolBar && !((C1ToolBar)bar).Movable && !((C1ToolBar)bar).Floating) return false;

			return true;
		}
	}
}
#endregion OBJECT CommandLinkDragger
