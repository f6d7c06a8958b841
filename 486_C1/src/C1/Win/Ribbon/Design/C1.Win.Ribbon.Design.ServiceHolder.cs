/*
 * Collects the designer services of a sited ribbon control and holds the design-time state that
 * the ribbon designer and its glyphs share. That state covers the hovered item, parallel selection
 * lists, glyph references, drop-down state and a polling timer. CreateInstance returns an instance
 * only when every service is available. Later the designer assigns the glyphs and starts the timer
 * with InitTimer. Each tick waits until the cursor has rested for a short delay, then pushes
 * pending glyph updates and opens or closes the pending drop-down. Helpers swap the standard
 * Cut/Copy/Paste/Delete commands for disabled dummies and back, test the cursor against element
 * and glyph bounds, and wrap component-change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Class contains references to designer services. 
	/// </summary>
	internal class ServiceHolder
	{
		/// <summary>
		/// Each service is read from the site; any service the site doesn't provide stays null
		/// here, and CreateInstance rejects the instance afterwards. The constructor is private, so
		/// instances come only from CreateInstance.
		/// </summary>
		private ServiceHolder(ISite site)
		{
			_designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
			_selectionService = (ISelectionService)site.GetService(typeof(ISelectionService));
			_changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
			_serializationService = (IDesignerSerializationService)site.GetService(typeof(IDesignerSerializationService));
			_eventBindingService = (IEventBindingService)site.GetService(typeof(IEventBindingService));
			_menuService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
			_behaviorService = (BehaviorService)site.GetService(typeof(BehaviorService));
			_actionUIService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
			_eventService = (IDesignerEventService)site.GetService(typeof(IDesignerEventService));
			_actionService = (DesignerActionService)site.GetService(typeof(DesignerActionService));

			// Both lists start empty and are kept parallel by index; DeselectQatItem reads
			// _selection[i] to replace _adornedSelection[i].
			_adornedSelection = new List<IRibbonItem>();
			_selection = new List<IRibbonItem>();
		}
		/// <summary>
		/// Factory method which creates the ServiceHolder instance.
		/// </summary>
		/// <param name="xView"><see cref="XView"/> object.</param>
		/// <param name="designer"><see cref="IRibbonDesigner"/> object.</param>
		/// <returns>Returns new <see cref="ServiceHolder"/> object.</returns>
		internal static ServiceHolder CreateInstance(RibbonControlBase xView, IRibbonDesigner designer)
		{
			ISite site = xView.Site;
			// An unsited control has no services to offer, so the method falls through and returns
			// null.
			if (site != null)
			{
				ServiceHolder obj = new ServiceHolder(site);
				// All ten services must be present; if any one is missing the half-built instance
				// is dropped and null is returned, so callers must handle a null result.
				if (obj.SelectionService != null && obj.ChangeService != null && obj.DesignerHost != null && obj.MenuService != null && obj.BehaviorService != null && obj.ActionUIService != null && obj.EventService != null && obj.ActionService != null && obj.EventBindingService != null && obj.SerializationService != null)
				{
					obj._xView = xView;
					obj._ribbonDesigner = designer;
					// Stays null when the control doesn't implement IRibbonControl.
					obj._ribbonControl = xView as IRibbonControl;
					return obj;
				}
			}
			return null;
		}
		
		#region Services
		private IDesignerHost _designerHost;
		internal IDesignerHost DesignerHost
		{
			get { return _designerHost; }
		}

		private ISelectionService _selectionService;
		internal ISelectionService SelectionService
		{
			get { return _selectionService; }
		}

		private IComponentChangeService _changeService;
		internal IComponentChangeService ChangeService
		{
			get { return _changeService; }
		}

		private IDesignerSerializationService _serializationService;
		internal IDesignerSerializationService SerializationService
		{
			get { return _serializationService; }
		}

		private IEventBindingService _eventBindingService;
		internal IEventBindingService EventBindingService
		{
			get { return _eventBindingService; }
		}

		private IMenuCommandService _menuService;
		internal IMenuCommandService MenuService
		{
			get { return _menuService; }
		}

		private BehaviorService _behaviorService;
		internal BehaviorService BehaviorService
		{
			get { return _behaviorService; }
		}

		private DesignerActionUIService _actionUIService;
		internal DesignerActionUIService ActionUIService
		{
			get { return _actionUIService; }
		}

		private IDesignerEventService _eventService;
		internal IDesignerEventService EventService
		{
			get { return _eventService; }
		}

		private DesignerActionService _actionService;
		internal DesignerActionService ActionService
		{
			get { return _actionService; }
		}

		#endregion

		#region StandardMenuCommands
		// the following string are used for the OwnerRef and StdRef property keys in the new standard MenuCommand objects.
		// this substitution is neccessary for restoring the proper standard menu command objects.
		private const string OwnerRef = "c1owner";
		/// <summary>
		/// OwnerRef marks a command as a dummy made by CreateDummyCommand and points to the holder
		/// that made it; StdRef stores, on a dummy, the real standard command it replaced.
		/// </summary>
		private const string StdRef = "vsstd";

		/// <summary>
		/// Never reached in practice, because the dummy commands are created disabled.
		/// </summary>
		private void DummyMenuCommand(object sender, EventArgs e) { }
		/// <summary>
		/// Builds a disabled, invisible command under the same CommandID as a standard command, so
		/// registering it shadows the standard one in the menu service.
		/// </summary>
		private MenuCommand CreateDummyCommand(CommandID id)
		{
			return new MenuCommand(new EventHandler(this.DummyMenuCommand), id)
			{ 
				Properties = { [OwnerRef] = this}, 
				Enabled = false, 
				Visible = false
			};
		}

		private MenuCommand _dummyPasteCommand;
		private MenuCommand _dummyDeleteCommand;
		private MenuCommand _dummyCopyCommand;
		private MenuCommand _dummyCutCommand;

		internal void DisableStandardMenuCommands()
		{
			// The four dummies are created together, so testing one of them shows whether this
			// holder has created them yet.
			if (_dummyDeleteCommand == null)
			{
				_dummyPasteCommand = CreateDummyCommand(StandardCommands.Paste);
				_dummyDeleteCommand = CreateDummyCommand(StandardCommands.Delete);
				_dummyCopyCommand = CreateDummyCommand(StandardCommands.Copy);
				_dummyCutCommand = CreateDummyCommand(StandardCommands.Cut);
			}

			IMenuCommandService service = MenuService;

			// When the registered Paste command isn't already this holder's dummy, it is swapped
			// out for the dummy. If the found command is itself a dummy (it carries OwnerRef), its
			// saved StdRef is copied through instead, so the dummy always points at the real
			// standard command rather than at another dummy. Example: holder A disables first,
			// then holder B; B's StdRef gets A's saved standard command, not A's dummy.
			MenuCommand cmd = service.FindCommand(StandardCommands.Paste);
			if (cmd != _dummyPasteCommand && cmd != null)
			{
				service.RemoveCommand(cmd);
				_dummyPasteCommand.Properties[StdRef] = cmd.Properties.Contains(OwnerRef) ? (MenuCommand)cmd.Properties[StdRef] : cmd;
				service.AddCommand(_dummyPasteCommand);
			}

			// Same swap as for Paste, applied to Delete.
			cmd = service.FindCommand(StandardCommands.Delete);
			if (cmd != _dummyDeleteCommand && cmd != null)
			{
				service.RemoveCommand(cmd);
				_dummyDeleteCommand.Properties[StdRef] = cmd.Properties.Contains(OwnerRef) ? (MenuCommand)cmd.Properties[StdRef] : cmd;
				service.AddCommand(_dummyDeleteCommand);
			}

			// Same swap, applied to Copy.
			cmd = service.FindCommand(StandardCommands.Copy);
			if (cmd != _dummyCopyCommand && cmd != null)
			{
				service.RemoveCommand(cmd);
				_dummyCopyCommand.Properties[StdRef] = cmd.Properties.Contains(OwnerRef) ? (MenuCommand)cmd.Properties[StdRef] : cmd;
				service.AddCommand(_dummyCopyCommand);
			}

			// Same swap, applied to Cut.
			cmd = service.FindCommand(StandardCommands.Cut);
			if (cmd != _dummyCutCommand && cmd != null)
			{
				service.RemoveCommand(cmd);
				_dummyCutCommand.Properties[StdRef] = cmd.Properties.Contains(OwnerRef) ? (MenuCommand)cmd.Properties[StdRef] : cmd;
				service.AddCommand(_dummyCutCommand);
			}
		}

		/// <summary>
		/// Reverses DisableStandardMenuCommands. Each command is swapped back only where the
		/// registered command is this holder's own dummy; a command replaced since then by another
		/// holder is left alone.
		/// </summary>
		internal void EnableStandardMenuCommands()
		{
			IMenuCommandService service = MenuService;

			MenuCommand cmd = service.FindCommand(StandardCommands.Paste);
			if (cmd == _dummyPasteCommand)
			{
				service.RemoveCommand(cmd);
				// Re-registers the standard command saved under StdRef when the dummy was
				// installed.
				service.AddCommand((MenuCommand)cmd.Properties[StdRef]);
			}

			cmd = service.FindCommand(StandardCommands.Delete);
			if (cmd == _dummyDeleteCommand)
			{
				service.RemoveCommand(cmd);
				service.AddCommand((MenuCommand)cmd.Properties[StdRef]);
			}

			cmd = service.FindCommand(StandardCommands.Copy);
			if (cmd == _dummyCopyCommand)
			{
				service.RemoveCommand(cmd);
				service.AddCommand((MenuCommand)cmd.Properties[StdRef]);
			}

			cmd = service.FindCommand(StandardCommands.Cut);
			if (cmd == _dummyCutCommand)
			{
				service.RemoveCommand(cmd);
				service.AddCommand((MenuCommand)cmd.Properties[StdRef]);
			}
		}
		#endregion
		
		#region glyphs
		private SelectionGlyph _selectionGlyph;
		internal SelectionGlyph SelectionGlyph
		{
			get { return _selectionGlyph; }
			set { _selectionGlyph = value; }
		}

		/// <summary>
		/// The item currently under the cursor. ShowInplaceForm edits this item, ResetGlyphs clears
		/// it, and ResetGlyphsIfNotHovered checks its type.
		/// </summary>
		private IRibbonItem _hovering;
		internal IRibbonItem Hovering
		{
			get { return _hovering; }
			set { _hovering = value; }
		}

		/// <summary>
		/// Items shown with a selection adorner. An entry may be a QAT copy standing in for the
		/// entry at the same index in Selection.
		/// </summary>
		private List<IRibbonItem> _adornedSelection;
		internal List<IRibbonItem> AdornedSelection
		{
			get { return _adornedSelection; }
		}

		private List<IRibbonItem> _selection;
		internal List<IRibbonItem> Selection
		{
			get { return _selection; }
		}

		private IRibbonItem _itemToAdorn;
		internal IRibbonItem ItemToAdorn
		{
			get { return _itemToAdorn; }
			set 
			{ 
				_itemToAdorn = value;
			}
		}

		private IRibbonItem _itemToSelect;
		internal IRibbonItem ItemToSelect
		{
			get { return _itemToSelect; }
			set { _itemToSelect = value; }
		}

		/// <summary>
		/// Hides the main floatie and converts r from control client coordinates to screen
		/// coordinates for the form. It then opens the in-place text form to edit propertyName on
		/// the component resolved from the hovered item.
		/// </summary>
		internal void ShowInplaceForm(string propertyName, Rectangle r, Font font)
		{
			_ribbonDesigner.HideMainFloatie();
			InplaceTextForm form = _ribbonDesigner.InplaceForm;
			r = _xView.RectangleToScreen(r);

			form.ShowForm((Component)GetItemToSelect(_hovering), propertyName, r, font);
			
			// Lets pending window messages be handled so the form is up before the adorner layer
			// is repainted.
			Application.DoEvents();

			_behaviorService.Invalidate();
		}

		/// <summary>
		/// Maps an adorned item to the component that should be selected or edited. For a QAT group
		/// button this is its inner group. For a RibbonItem with a RibbonQat anywhere up its owner
		/// chain, it is the first synchronized copy whose own owner chain has no RibbonQat.
		/// Otherwise, or when no such copy exists, the item itself is returned. Null in gives null
		/// out.
		/// </summary>
		internal IRibbonItem GetItemToSelect(IRibbonItem adorned)
		{
			if (adorned == null)
				return null;
				
			if (adorned is RibbonQatGroupButton)
				return ((RibbonQatGroupButton)adorned).InnerGroup;

			// check if adorned items have an qat item container
			bool hasQatItemContainer = false;
			IRibbonItem parent = adorned.Owner;
			while(parent != null)
			{
				if (parent is RibbonQat)
				{
					hasQatItemContainer = true;
					break;
				}

				parent = parent.Owner;
			}

			// Example: a button shown in the QAT and also in a group shares one SharedItem; the
			// search skips the QAT copy and returns the group's copy.
			if (hasQatItemContainer && adorned is RibbonItem)
			{
				// there are several ways to add a item to the qat through the smartags.
				// because of this we need another way to find out what the user actually added to the qat:
				// we search for the first RibbonItem which is not inside a qat item container (it is a standard item). 
				// this item is selected and added to the qat.
				foreach (XRibbonElement element in ((RibbonItem)adorned).SharedItem.SyncElements)
				{
					// The flag is reset for every candidate element, so it describes only that
					// element's owner chain.
					hasQatItemContainer = false;
					parent = element.RibbonItem.Owner;
					// A copy with no owner is skipped, not chosen, even though no RibbonQat is
					// above it.
					if (parent != null)
					{
						do
						{
							if (parent is RibbonQat)
							{
								hasQatItemContainer = true;
								break;
							}

							parent = parent.Owner;
						} while (parent != null);

						if (!hasQatItemContainer)
						{
							adorned = element.RibbonItem;
							break;
						}
					}
				}
			}
				
			return adorned;
		}

		/// <summary>
		/// Compares by reference against the adorned list, not the underlying Selection list, so a
		/// QAT copy and its standard item count as different.
		/// </summary>
		internal bool IsSelected(IRibbonItem rbc)
		{
			bool isSel = false;
			for (int i = 0; i < _adornedSelection.Count; ++i)
			{
				if (_adornedSelection[i] == rbc)
				{
					isSel = true;
					break;
				}
			}

			return isSel;
		}
		#endregion

		#region visual info
		/// <summary>
		/// The glyph fields below are set by the designer. A null glyph means that glyph isn't
		/// present, and the reset, update and hit-test methods check each one for null before using
		/// it.
		/// </summary>
		private StatusGlyph _statusGlyph;
		internal StatusGlyph StatusGlyph
		{
			get { return _statusGlyph; }
			set { _statusGlyph = value; }
		}

		private SelectionHoverInfo _selectionHoverInfo;
		internal SelectionHoverInfo SelectionHoverInfo
		{
			get { return _selectionHoverInfo; }
			set { _selectionHoverInfo = value; }
		}

		private ToolBarGlyph _toolBarGlyph;
		internal ToolBarGlyph ToolBarGlyph
		{
			get { return _toolBarGlyph; }
			set { _toolBarGlyph = value; }
		}

		private ToggleGroupGlyph _toggleGroupGlyph;
		internal ToggleGroupGlyph ToggleGroupGlyph
		{
			get { return _toggleGroupGlyph; }
			set { _toggleGroupGlyph = value; }
		}

		private QatGlyph _qatGlyph;
		internal QatGlyph QatGlyph
		{
			get { return _qatGlyph; }
			set { _qatGlyph = value; }
		}

		private ConfigToolBarGlyph _configToolBarGlyph;
		internal ConfigToolBarGlyph ConfigToolBarGlyph
		{
			get { return _configToolBarGlyph; }
			set { _configToolBarGlyph = value; }
		}

		private TopToolBarGlyph _topToolBarGlyph;
		internal TopToolBarGlyph TopToolBarGlyph
		{
			get { return _topToolBarGlyph; }
			set { _topToolBarGlyph = value; }
		}

		private BottomToolBarGlyph _bottomToolBarGlyph;
		internal BottomToolBarGlyph BottomToolBarGlyph
		{
			get { return _bottomToolBarGlyph; }
			set { _bottomToolBarGlyph = value; }
		}

		private StatusBarPaneGlyph _statusBarPaneGlyph;
		internal StatusBarPaneGlyph StatusBarPaneGlyph
		{
			get { return _statusBarPaneGlyph; }
			set { _statusBarPaneGlyph = value; }
		}

		/// <summary>
		/// Marks that glyphs need UpdateCurrent. It is set by ResetGlyphs and UpdateStayMoment and
		/// consumed by the next timer tick that passes the rest delay.
		/// </summary>
		private bool _groupChanged;
		internal bool GroupChanged
		{
			get { return _groupChanged; }
			set { _groupChanged = value; }
		}

		/// <summary>
		/// Keeps the glyph state while the cursor is over one of the seven container types that
		/// have their own glyph; over anything else, including nothing, the glyphs are reset.
		/// </summary>
		internal void ResetGlyphsIfNotHovered()
		{
			if (!(_hovering is RibbonToggleGroup) && !(_hovering is RibbonToolBar) && !(_hovering is RibbonQat) && !(_hovering is RibbonConfigToolBar) && !(_hovering is RibbonTopToolBar) && !(_hovering is RibbonBottomToolBar) && !(_hovering is C1StatusBar))
				ResetGlyphs();
		}

		/// <summary>
		/// Clears the hover state and tells every existing container glyph that the selection
		/// changed. The repaint is deferred: _groupChanged makes the timer call UpdateCurrent once
		/// the cursor has rested.
		/// </summary>
		internal void ResetGlyphs()
		{
			_hovering = null;
			_selectionHoverInfo = SelectionHoverInfo.None;

			if (_toggleGroupGlyph != null)
				_toggleGroupGlyph.SelectionUpdated();
			
			if (_toolBarGlyph != null)
				_toolBarGlyph.SelectionUpdated();

			if (_qatGlyph != null)
				_qatGlyph.SelectionUpdated();

			if (_configToolBarGlyph != null)
				_configToolBarGlyph.SelectionUpdated();

			if (_topToolBarGlyph != null)
				_topToolBarGlyph.SelectionUpdated();

			if (_bottomToolBarGlyph != null)
				_bottomToolBarGlyph.SelectionUpdated();

			if (_statusBarPaneGlyph != null)
				_statusBarPaneGlyph.SelectionUpdated();

			_groupChanged = true;
		}
		#endregion

		#region timer
		/// <summary>
		/// A Windows Forms timer, so OnTimerTick runs on the UI thread alongside the other designer
		/// code.
		/// </summary>
		private Timer _timer;

		internal void InitTimer()
		{
			_timer = new Timer();
			_timer.Tick += new EventHandler(OnTimerTick);
			// Polls every 100 ms; the rest delay in OnTimerTick is checked against this polling.
			_timer.Interval = 100;
			_timer.Enabled = true;
		}

		/// <summary>
		/// _timerKilled is never reset, so repeated calls are harmless, and once it is set every
		/// later tick does nothing.
		/// </summary>
		internal void KillTimer()
		{
			if (!_timerKilled)
			{
				_timerKilled = true;
				_timer.Dispose();
				_timer = null;
			}
		}

		/// <summary>
		/// Does nothing while dragging or while the in-place form is open. If a drop-down is shown
		/// while the application is inactive, it is closed at once. Otherwise, once the cursor has
		/// rested for the delay and the application is active, pending glyph updates are flushed
		/// and any pending drop-down change is applied.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e)
		{
			if (!_timerKilled && !_dragMode && !_ribbonDesigner.InplaceFormVisible)
			{
				if (_menuVisible && !C1.Util.Design.Floaties.Util.InActiveApplication)
				{
					CloseDropDown();
					return;
				}
				// DateTime ticks are 100 ns, so 3,000,000 ticks is 0.3 s. Example: with
				// _stayMoment at T, a tick at T+0.2 s does nothing and the tick at T+0.4 s
				// proceeds.
				if (DateTime.UtcNow.Ticks > (_stayMoment + 3000000) && C1.Util.Design.Floaties.Util.InActiveApplication)
				{
					// this should be done after a few moments to minimize the gdi data transfers. 
					if (_groupChanged)
					{
						_groupChanged = false;

						if (_toggleGroupGlyph != null)
							_toggleGroupGlyph.UpdateCurrent();

						if (_toolBarGlyph != null)
							_toolBarGlyph.UpdateCurrent();

						if (_qatGlyph != null)
							_qatGlyph.UpdateCurrent();

						if (_configToolBarGlyph != null)
							_configToolBarGlyph.UpdateCurrent();

						if (_topToolBarGlyph != null)
							_topToolBarGlyph.UpdateCurrent();

						if (_bottomToolBarGlyph != null)
							_bottomToolBarGlyph.UpdateCurrent();

						if (_statusBarPaneGlyph != null)
							_statusBarPaneGlyph.UpdateCurrent();
					}

					UpdateDropDown();
				}
			}
		}

		/// <summary>
		/// Restarts the rest delay and requests a glyph update once it has passed.
		/// </summary>
		internal void UpdateStayMoment()
		{
			_stayMoment = DateTime.UtcNow.Ticks;
			_groupChanged = true;
		}
		#endregion

		#region DND feature flags
		private bool _checkForDragDrop;
		internal bool CheckForDragDrop
		{
			get { return _checkForDragDrop; }
			set { _checkForDragDrop = value; }
		}

		/// <summary>
		/// While set, OnTimerTick skips all of its work.
		/// </summary>
		private bool _dragMode;
		internal bool DragMode
		{
			get { return _dragMode; }
			set { _dragMode = value; }
		}
		#endregion
		
		#region dropDownLogic
		/// <summary>
		/// UTC DateTime ticks of the last hover change, compared with the 0.3 s delay in
		/// OnTimerTick.
		/// </summary>
		private long _stayMoment;
		private bool _timerKilled;

		/// <summary>
		/// _dropDownChanged marks a new owner that hasn't been applied yet. _prevDropDown is the
		/// drop-down that was open when the owner changed and is still to be closed.
		/// </summary>
		private bool _dropDownChanged;
		private bool _menuVisible;

		/// <summary>
		/// _dropDownOwner is the drop-down that should be, or is, open.
		/// </summary>
		private XRibbonDropDownBase _dropDownOwner;
		private XRibbonDropDownBase _prevDropDown;

		internal bool MenuVisible
		{
			get { return _menuVisible; }
		}

		/// <summary>
		/// Only records the change and restarts the rest delay; the drop-downs are actually opened
		/// and closed later by UpdateDropDown on a timer tick. Passing the current owner again does
		/// nothing. An old owner that isn't dropped down isn't saved for closing.
		/// </summary>
		internal void SetDropDownOwner(XRibbonDropDownBase dropDown)
		{
			if (dropDown != _dropDownOwner)
			{
				_stayMoment = DateTime.UtcNow.Ticks;

				if (_dropDownOwner != null && _dropDownOwner.IsDroppedDown)
					_prevDropDown = _dropDownOwner;

				_dropDownOwner = dropDown;
				_dropDownChanged = true;
			}
		}

		/// <summary>
		/// Closes the previously open drop-down and opens the new owner, if any. A null owner
		/// therefore just closes the old one. _menuVisible follows whichever step ran last.
		/// </summary>
		internal void UpdateDropDown()
		{
			if (_dropDownChanged)
			{
				_dropDownChanged = false;
				if (_prevDropDown != null)
				{
					_prevDropDown.IsDroppedDown = false;
					_prevDropDown = null;
					_menuVisible = false;
				}

				if (_dropDownOwner != null)
				{
					_dropDownOwner.IsDroppedDown = true;
					_menuVisible = true;
				}
			}
		}

		/// <summary>
		/// If a change is still pending, the new owner was never opened and the previous one is
		/// still open, so the previous one becomes the one to close and the pending owner is
		/// discarded. After this, nothing is left open or pending.
		/// </summary>
		private void CloseDropDown()
		{
			if (_dropDownChanged)
			{
				_dropDownOwner = _prevDropDown;
				_dropDownChanged = false;
				_prevDropDown = null;
			}

			if (_dropDownOwner != null)
			{
				_dropDownOwner.IsDroppedDown = false;
				_dropDownOwner = null;
			}

			_menuVisible = false;
		}
		#endregion

		#region Ribbon & XRibbon
		private IRibbonControl _ribbonControl;
		internal IRibbonControl RibbonControl
		{
			get { return _ribbonControl; }
		}

		private IRibbonDesigner _ribbonDesigner;
		internal IRibbonDesigner RibbonDesigner
		{
			get { return _ribbonDesigner; }
		}

		private RibbonControlBase _xView;
		internal RibbonControlBase XView
		{
			get { return _xView; }
		}
		#endregion

		#region UI
		/// <summary>
		/// Static, so the flag is shared by every holder in the process.
		/// </summary>
		private static bool _enableUI = true;
		internal static bool EnableSmartDesigner
		{
			get { return _enableUI; }
			set { _enableUI = value; }
		}
		#endregion

		#region ControlAdorner
		/// <summary>
		/// Delivers matrix which contains control-to-adorner coordinates shift.
		/// </summary>
		internal Point ControlToAdornerOffset
		{
			// The control's origin in adorner-window coordinates; adding it converts control
			// client points to adorner points.
			get { return _behaviorService.ControlToAdornerWindow(_xView); }
		}
		#endregion

		#region CursorScreenPos-RibbonItemAreaRelations
		/// <summary>
		/// The cursor in client coordinates is tested against DisplayRectangle, not
		/// ClientRectangle.
		/// </summary>
		internal bool IsCursorInControl()
		{
			Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
			return _xView.DisplayRectangle.Contains(pt.X, pt.Y);
		}

		/// <summary>
		/// rect is taken in control client coordinates. The screen cursor is shifted by the adorner
		/// window's screen origin and then by the control's offset inside it. Example: cursor
		/// (500,300), adorner at (100,50), control at (20,10) in the adorner gives (380,240) to
		/// test.
		/// </summary>
		internal bool IsCursorInRect(Rectangle rect)
		{
			Point pt = System.Windows.Forms.Cursor.Position;
			Point pt2 = _behaviorService.AdornerWindowToScreen();
			Point pt3 = _behaviorService.ControlToAdornerWindow(_xView);

			return rect.Contains(pt.X - pt2.X - pt3.X, pt.Y - pt2.Y - pt3.Y);
		}

		/// <summary>
		/// The element bounds and the cursor are both in control client coordinates; a hidden
		/// element never matches.
		/// </summary>
		internal bool IsCursorInElement(Element element)
		{
			if (!element.IsVisible)
				return false;

			Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
			return _xView.GetBounds(element).Contains(pt);
		}

		internal bool IsCursorInLabelRect(XRibbonElement xElement)
		{
			if (!xElement.IsVisible)
				return false;

			Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
			return xElement.GetLabelRect(_xView).Contains(pt);
		}

		internal bool IsCursorInTextRect(XRibbonElement xElement)
		{
			if (!xElement.IsVisible)
				return false;

			Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
			return xElement.GetTextRect(_xView).Contains(pt);
		}

		internal bool IsCursorInCheckBox(XRibbonElement xElement)
		{
			if (xElement is XRibbonCheckBox && xElement.IsVisible)
			{
				Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
				CheckButtonElement check = ((XRibbonCheckBox)xElement).CheckButton;
				// Only the check-box part of the button, the child at CheckBoxIndex, counts as a
				// hit, not its text.
				Rectangle r = _xView.GetBounds(check.Children[check.CheckBoxIndex]);
				if (r.Contains(pt))
					return true;
			}

			return false;
		}

		internal bool IsCursorInDropDownSpot(XRibbonDropDownBase dropDown)
		{
			// An empty drop-down, or one whose spot is missing or hidden, never matches.
			if (dropDown != null && !dropDown.DropDownIsEmpty)
			{
				Element spot = dropDown.GetDropDownSpot();
				if (spot != null && spot.Visible)
				{
					Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
					if (_xView.GetBounds(spot).Contains(pt))
						return true;
				}
			}

			return false;
		}

		internal bool IsCursorInTabGroupLabel(XRibbonContextualTabGroup xTabGroup)
		{
			if (xTabGroup.IsVisible && xTabGroup.TextElement.Visible)
			{
				Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
				return _xView.GetBounds(xTabGroup.TextElement).Contains(pt);
			}

			return false;
		}

		internal bool IsCursorInTabLabel(XRibbonTab xTab)
		{
			if (xTab.IsVisible && xTab.TextElement.Visible)
			{
				Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
				return _xView.GetBounds(xTab.TextElement).Contains(pt);
			}

			return false;
		}

		internal bool IsCursorInGroupLabel(XRibbonGroup xGroup)
		{
			// Only the group's own visibility is checked here, not that of its label element,
			// unlike the tab checks above.
			if (xGroup.IsVisible)
			{
				Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
				return _xView.GetBounds(xGroup.LabelElement).Contains(pt);
			}

			return false;
		}

		/// <summary>
		/// Glyph bounds are in adorner coordinates, so the cursor is converted to client
		/// coordinates and shifted by the control's adorner offset. A null glyph or one with zero
		/// width or height never matches.
		/// </summary>
		internal bool IsCursorInGlyph(Glyph glyph)
		{
			if (glyph != null)
			{
				Rectangle r = glyph.Bounds;
				if (r.Width > 0 && r.Height > 0)
				{
					Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
					pt.Offset(_behaviorService.ControlToAdornerWindow(_xView));
					return r.Contains(pt);
				}
			}

			return false;
		}

		/// <summary>
		/// Missing glyphs give Rectangle.Empty, which contains no point. The cursor is converted
		/// only when at least one glyph has a positive size, and a hit on any one of the seven
		/// counts.
		/// </summary>
		internal bool IsCursorInSomeGlyph()
		{
			Rectangle r1 = _toolBarGlyph != null ? _toolBarGlyph.Bounds : Rectangle.Empty;
			Rectangle r2 = _toggleGroupGlyph != null ? _toggleGroupGlyph.Bounds : Rectangle.Empty;
			Rectangle r3 = _qatGlyph != null ? _qatGlyph.Bounds : Rectangle.Empty;
			Rectangle r4 = _configToolBarGlyph != null ? _configToolBarGlyph.Bounds : Rectangle.Empty;
			Rectangle r5 = _topToolBarGlyph != null ? _topToolBarGlyph.Bounds : Rectangle.Empty;
			Rectangle r6 = _bottomToolBarGlyph != null ? _bottomToolBarGlyph.Bounds : Rectangle.Empty;
			Rectangle r7 = _statusBarPaneGlyph != null ? _statusBarPaneGlyph.Bounds : Rectangle.Empty;

			if ((r1.Width > 0 && r1.Height > 0) ||
				(r2.Width > 0 && r2.Height > 0) ||
				(r3.Width > 0 && r3.Height > 0) ||
				(r4.Width > 0 && r4.Height > 0) ||
				(r5.Width > 0 && r5.Height > 0) ||
				(r6.Width > 0 && r6.Height > 0) ||
				(r7.Width > 0 && r7.Height > 0)) 
			{
				Point pt = _xView.PointToClient(System.Windows.Forms.Cursor.Position);
				pt.Offset(_behaviorService.ControlToAdornerWindow(_xView));
				return r1.Contains(pt) || r2.Contains(pt) || r3.Contains(pt) || r4.Contains(pt) || r5.Contains(pt) || r6.Contains(pt) || r7.Contains(pt);
			}

			return false;
		}
		#endregion

		#region GlyphRectRetrieval
		/// <summary>
		/// The glyph is a 15×15 box anchored 2 px left of and 5 px above the toolbar's top-left
		/// corner, in client coordinates unless inAdorner is set. Example: toolbar at (40,20) gives
		/// (38,15,15,15); with an adorner offset of (8,30) that becomes (46,45).
		/// </summary>
		internal Rectangle GetToolBarGlyphRect(RibbonToolBar toolBar, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(toolBar.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		/// <summary>
		/// Same box as the toolbar glyph but 7 px above the element rather than 5.
		/// </summary>
		internal Rectangle GetToggleGroupGlyphRect(RibbonToggleGroup toggleGroup, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(toggleGroup.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);

			IRibbonItem parent = toggleGroup.Owner;
			// For the first item of a toolbar, QAT or top, bottom or config toolbar, the box is
			// moved 17 px right. The position is found by reference with IndexOfRef.
			if ((parent is RibbonToolBar || parent is RibbonQat || parent is RibbonConfigToolBar || parent is RibbonTopToolBar || parent is RibbonBottomToolBar) && ((RibbonItemContainer)parent).Items.IndexOfRef(toggleGroup) == 0)
					r.X += 17;

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		internal Rectangle GetQatGlyphRect(RibbonQat qat, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(qat.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		internal Rectangle GetConfigToolBarGlyphRect(RibbonConfigToolBar configToolBar, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(configToolBar.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		internal Rectangle GetTopToolBarGlyphRect(RibbonTopToolBar topToolBar, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(topToolBar.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		internal Rectangle GetBottomToolBarGlyphRect(RibbonBottomToolBar bottomToolBar, bool inAdorner)
		{
			Rectangle r = _xView.GetBounds(bottomToolBar.XRibbonElement);
			r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);

			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}

		/// <summary>
		/// Casts the designed control to C1StatusBar, so this must only be called for a status bar
		/// designer. The box is anchored to the right or left pane area.
		/// </summary>
		internal Rectangle GetStatusBarPaneGlyphRect(bool isRightPane, bool inAdorner)
		{
			XStatusBar xStatusBar = ((C1StatusBar)_xView).XStatusBar;
			Rectangle r = _xView.GetBounds(isRightPane ? xStatusBar.RightPaneArea : xStatusBar.LeftPaneArea);
			r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
			if (inAdorner)
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));

			return r;
		}
		#endregion
		
		#region changedNotification
		/// <summary>
		/// The name match is case-sensitive; an unknown name gives null.
		/// </summary>
		internal PropertyDescriptor GetDescriptor(Component component, string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(component).Find(propertyName, false);
			return pd;
		}

		/// <summary>
		/// Raises the changing notification. An InvalidOperationException is shown through the
		/// designer and reported as false; callers then skip both the change and the matching
		/// Changed call.
		/// </summary>
		internal bool Changing(Component component, PropertyDescriptor pd)
		{
			try
			{
				_changeService.OnComponentChanging(component, pd);
				return true;
			}
			catch (InvalidOperationException ex)
			{
				_ribbonDesigner.ShowError(ex);
				return false;
			}
		}

		/// <summary>
		/// A null name means no notification is needed and the change may go ahead. An unknown name
		/// gives a null descriptor, which the change service takes as a change to the whole
		/// component.
		/// </summary>
		internal bool ControlChanging(string propertyName)
		{
			if (propertyName == null)
				return true;

			PropertyDescriptor pd = TypeDescriptor.GetProperties(_xView).Find(propertyName, false);
			return Changing(_xView, pd);
		}

		/// <summary>
		/// Old and new values are not tracked and are passed as null.
		/// </summary>
		internal void Changed(Component component, PropertyDescriptor pd)
		{
			_changeService.OnComponentChanged(component, pd, null, null);
		}

		/// <summary>
		/// Unlike ControlChanging, a null name sends nothing here.
		/// </summary>
		internal void ControlChanged(string propertyName)
		{
			if (propertyName != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_xView).Find(propertyName, false);
				_changeService.OnComponentChanged(_xView, pd, null, null);
			}
		}
		#endregion

		#region helper
		private bool _floatieHelpVisible;
		internal bool FloatieHelpVisible
		{
			get { return _floatieHelpVisible; }
			set { _floatieHelpVisible = value; }
		}

		/// <summary>
		/// Repaints only when the text actually changes. The invalidated area is the glyph's bounds
		/// after UpdateBounds recomputes them for the new text; _statusGlyph must already be
		/// assigned.
		/// </summary>
		internal void UpdateStatus(string text)
		{
			if (_statusGlyph.Text != text)
			{
				_statusGlyph.Text = text;
				Invalidate(_statusGlyph.UpdateBounds());
			}
		}

		/// <summary>
		/// A group shown inside a group button's drop-down pane is replaced by that button before
		/// measuring. The bounds are moved into adorner coordinates and grown 3 px on every side,
		/// so pixels just outside the element are repainted too.
		/// </summary>
		internal void InvalidateRibbonItem(IRibbonItem item)
		{
			Element e = TestForGroupButton(item.ThisElement);
			if (e.IsVisible)
			{
				Rectangle r = _xView.GetBounds(e);
				r.Offset(_behaviorService.ControlToAdornerWindow(_xView));
				r.Inflate(3, 3);
				_behaviorService.Invalidate(r);
			}
		}

		/// <summary>
		/// Finds the first adorned entry equal to qatItem and replaces it with the item at the same
		/// index in Selection, then repaints both. Nothing happens when the item is null or not
		/// adorned.
		/// </summary>
		internal void DeselectQatItem(IRibbonItem qatItem)
		{
			if (qatItem != null)
			{
				// search in adorned selections for the qat container
				for (int i = 0; i < _adornedSelection.Count; ++i)
				{
					if (_adornedSelection[i] == qatItem)
					{
						// if found then replace it by the adorned item
						IRibbonItem item = _selection[i];
						_adornedSelection[i] = item;

						InvalidateRibbonItem(qatItem);
						InvalidateRibbonItem(item);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Grows the rectangle by one pixel so its right and bottom edges are included. Example:
		/// (10,10,15,15) becomes (10,10,16,16).
		/// </summary>
		internal void Invalidate(Rectangle rect)
		{
			rect.Width += 1;
			rect.Height += 1;
			_behaviorService.Invalidate(rect);
		}
		#endregion

		/// <summary>
		/// Returns the XRibbonGroupButton that owns the drop-down pane holding this group; any
		/// other element, including a group not in such a pane, comes back unchanged.
		/// </summary>
		internal Element TestForGroupButton(Element element)
		{
			if (element is XRibbonGroup)
			{
				if (element.Parent is XRibbonDropDownPane)
				{
					XRibbonGroupButton button = ((XRibbonDropDownPane)element.Parent).OwnerDropDown as XRibbonGroupButton;
					if (button != null)
					{
						return button;
					}
				}
			}
			return element;
		}

		#region smart clear logic
		/// <summary>
		/// Clears bottom-up. Each item first empties its own collections through the designer, then
		/// the group's Items collection is cleared and disposed inside a changing/changed pair. If
		/// the change is refused, the group's items remain, but their inner collections have
		/// already been cleared.
		/// </summary>
		internal void SmartClear(RibbonGroup group)
		{
			foreach (RibbonItem item in group.Items)
				item.ClearCollectionsOnDesignSurface((IRibbonClientDesigner)_ribbonDesigner);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(group).Find("Items", false);
			if (!Changing(group, pd))
				return;
			group.Items.ClearAndDisposeItemsDirect();
			Changed(group, pd);

		}

		/// <summary>
		/// Each group is cleared fully before the tab's Groups collection is cleared and disposed
		/// under a change notification.
		/// </summary>
		internal void SmartClear(RibbonTab tab)
		{
			foreach (RibbonGroup group in tab.Groups)
				SmartClear(group);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
			if (!Changing(tab, pd))
				return;
			tab.Groups.ClearAndDisposeGroups();
			Changed(tab, pd);
		}

		/// <summary>
		/// Recurses through each tab, and through each tab's groups, before clearing and disposing
		/// the contextual group's Tabs collection.
		/// </summary>
		internal void SmartClear(RibbonContextualTabGroup tabGroup)
		{
			foreach (RibbonTab tab in tabGroup.Tabs)
				SmartClear(tab);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(tabGroup).Find("Tabs", false);
			if (!Changing(tabGroup, pd))
				return;
			tabGroup.Tabs.ClearAndDisposeTabs();
			Changed(tabGroup, pd);
		}
		#endregion
	}
}
