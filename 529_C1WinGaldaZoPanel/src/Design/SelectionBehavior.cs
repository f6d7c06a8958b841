/*
 * A designer Behavior that turns mouse input on the panel's adorner into selecting, resizing and
 * drag-reordering of InputComponents. It shares its state with the glyph through the
 * ServiceHolder: HotSpotType, DragMode, CheckForDragAndDrop and Hovering. A mouse down first stops
 * any unfinished operation. It then tries to start a resize from a painted hot spot; if none is
 * hit, it updates the selection and arms a drag. Mouse moves resize, turn an armed drag into drag
 * mode once the pointer passes the system drag size, and move items; a left mouse up commits. Each
 * resize or drag runs inside a DesignerTransaction, and while it lasts a private KeyCancel command
 * replaces the existing one so Escape rolls it back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using C1.Win.GaldaZoPanel.Localization;
using C1.Util.Localization;
using System.Security.Permissions;

namespace C1.Win.GaldaZoPanel.Design
{
	#region SelectionBehavior
	internal class SelectionBehavior : Behavior
	{
		/// <summary>
		/// Shared with SelectionGlyph; holds the selection, the hovered component, the hot-spot
		/// lists and the mode flags.
		/// </summary>
		private ServiceHolder _sh;
		/// <summary>
		/// Where the left button went down; the resize offset and the drag threshold are both
		/// measured from here.
		/// </summary>
		private Point _mouseDownPoint;
		/// <summary>
		/// _oldKeyCancel is whatever KeyCancel command was registered when an operation started;
		/// _newKeyCancel is created once, reused, and routes Escape to OnKeyCancel.
		/// </summary>
		private MenuCommand _oldKeyCancel, _newKeyCancel;
		/// <summary>
		/// Transaction for the resize or drag in progress, or null; StopResizing and StopDragMode
		/// close it.
		/// </summary>
		private DesignerTransaction _dt;
		/// <summary>
		/// _component is the item being resized or dragged; _justSelected is the item whose
		/// selection this press changed, so the mouse up does not select it again.
		/// </summary>
		private InputComponent _component, _justSelected;
		/// <summary>
		/// Element size of _component at resize start; DoResizeItems adds the mouse offset to it.
		/// </summary>
		private int _originalWidth;
		private int _originalHeight;

        public SelectionBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			// Stop active RESIZING DRAGGING or ANYTHING
			StopResizing(false);
			StopDragMode(false);
			ClearSomeFields();

			bool isLeft = (button & MouseButtons.Left) == MouseButtons.Left;
			bool handled = false;

			// Do start sizing
			if (isLeft && _sh.Selection.Count > 0)
			{
				// True only when the press landed on a resize hot spot (or checkout was
				// cancelled), which skips the selection logic below.
				handled = StartResizing(mouseLoc);
			}

			if (!handled)
			{
                InputComponent hovering =_sh.Hovering;
				if (hovering != null)
				{
					// Update selection
					Keys modifKeys = Control.ModifierKeys;
					bool sel = _sh.IsSelected(hovering);
					// A left click with Ctrl or Shift, a left click on an unselected item, or a
					// right click on an unselected item sends the item to the selection service. A
					// plain left click on a selected item waits for mouse up, so a multi-selection
					// survives the start of a drag.
					if ((isLeft && ((modifKeys & Keys.Control) == Keys.Control ||
						(modifKeys & Keys.Shift) == Keys.Shift || !sel)) ||
						((button & MouseButtons.Right) == MouseButtons.Right && !sel))
					{
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { hovering }, SelectionTypes.Auto);
						_justSelected = hovering;
					}
					// Start process start dragging
					if (isLeft && _sh.CanBeDragged(hovering))
					{
						// The drag is only armed here; StartDragMode begins it after enough
						// movement.
						_mouseDownPoint = mouseLoc;
						_sh.CheckForDragAndDrop = true;
						_component = hovering;
					}
				}
			}

			return base.OnMouseDown(g, button, mouseLoc);
		}

		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			if ((button & MouseButtons.Left) == MouseButtons.Left)
			{
                // Releasing the button ends an active resize or drag and commits it.
                if (_sh.HotSpotType > HotSpotType.None
                    || _sh.DragMode)
				{
					StopResizing(true);
					StopDragMode(true);
				}
				else
				{
					// A click without a drag on an item that was already selected is sent to the
					// selection service again on release.
					if (_justSelected == null && _sh.IsSelected(_sh.Hovering))
					{
                        _sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.Hovering }, SelectionTypes.Auto);
					}
				}
			}
			// Drag arming and _justSelected last for a single press only.
			ClearSomeFields();
			return base.OnMouseUp(g, button);
		}

		public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if ((button & MouseButtons.Left) == MouseButtons.Left)
			{
                // Order matters: resizing runs first, then the threshold check may switch DragMode
                // on, so the same move already drags.
                if (_sh.HotSpotType > HotSpotType.None)
				{
					DoResizeItems(mouseLoc);
				}
                if (_sh.CheckForDragAndDrop)
				{
					StartDragMode(mouseLoc);
				}
                if (_sh.DragMode)
				{
					DoDragItem(mouseLoc);
				}
			}
			return base.OnMouseMove(g, button, mouseLoc);
		}

		public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
		{
            // The default action runs only when the hovered component declares a default event and
            // has a ComponentDesigner.
            if ((button & MouseButtons.Left) == MouseButtons.Left && _sh.Hovering != null &&
                TypeDescriptor.GetDefaultEvent(_sh.Hovering) != null)
			{
                ComponentDesigner des = _sh.DesignerHost.GetDesigner(
                    _sh.Hovering) as ComponentDesigner;
				if (des != null)
					des.DoDefaultAction();
			}
			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}

		#region Events for cancel commands
		private void OnKeyCancel(object sender, EventArgs e)
		{
			StopResizing(false);
			StopDragMode(false);
			// Setting _justSelected makes the following mouse up skip its reselect step.
			_justSelected = _component;
		}
		#endregion

		private void ClearSomeFields()
		{
			_sh.CheckForDragAndDrop = false;
			_justSelected = null;
			_component = null;
		}

		private bool StartResizing(Point mouseLoc)
		{
			bool send = false;
            // Right, bottom and corner hot spots are tested in that order; a hit sets _component
            // through the ref argument.
            if (_sh.HotSpotsContain(_sh.RightHotSpots, mouseLoc, ref _component))
			{
                _sh.HotSpotType = HotSpotType.RightSizing;
			}
            else if (_sh.HotSpotsContain(_sh.BottomHotSpots, mouseLoc, ref _component))
			{
                _sh.HotSpotType = HotSpotType.BottomSizing;
			}
            else if (_sh.HotSpotsContain(_sh.CornerHotSpots, mouseLoc, ref _component))
			{
                _sh.HotSpotType = HotSpotType.CornerSizing;
			}
			if (_sh.HotSpotType > HotSpotType.None)
			{
				try
				{
                    // The transaction is named after the component's site, so _component must be
                    // sited.
                    _dt = _sh.DesignerHost.CreateTransaction(
                        string.Format(DesignStrings.Misc.ResizeX, _component.Site.Name));
				}
				catch (CheckoutException ex)
				{
                    _sh.HotSpotType = HotSpotType.None;
					_component = null;
					// Only a cancelled checkout is swallowed; it still returns true so the press
					// is treated as handled.
					if (ex != CheckoutException.Canceled)
						throw ex;
					return true;
				}
				_originalWidth = _component.XInputElement.Width;
				_originalHeight = _component.XInputElement.Height;
				_mouseDownPoint = mouseLoc;
                var ms = _sh.MenuService;
				// The current KeyCancel is removed before adding ours so only one command owns
				// that ID.
				_oldKeyCancel = ms.FindCommand(MenuCommands.KeyCancel);
				if (_newKeyCancel == null)
					_newKeyCancel = new MenuCommand(new EventHandler(OnKeyCancel), MenuCommands.KeyCancel);
				if (_oldKeyCancel != null)
					ms.RemoveCommand(_oldKeyCancel);
				ms.AddCommand(_newKeyCancel);
				send = true;
			}
			return send;
		}

		private void StopResizing(bool commit)
		{
            if (_sh.HotSpotType > 0)
            {
                var ms = _sh.MenuService;
                // The old KeyCancel is restored only when no other command has claimed the ID
                // meanwhile.
                ms.RemoveCommand(_newKeyCancel);
                if (_oldKeyCancel != null && ms.FindCommand(MenuCommands.KeyCancel) == null)
                    ms.AddCommand(_oldKeyCancel);
				if (commit)
				{
					try
					{
						_dt.Commit();
					}
					catch
					{
						// A commit that throws is turned into a cancel, so the transaction is
						// always closed.
						commit = false;
					}
				}
                if (!commit)
                    _dt.Cancel();
                _sh.HotSpotType = HotSpotType.None;
                _dt = null;
            }
		}

		private void DoResizeItems(Point mouseLoc)
		{
            // The axis not being resized gets -1, which fails the positive check below and leaves
            // that dimension untouched.
            int newNetWidth = _sh.HotSpotType == HotSpotType.BottomSizing ? -1 :
                _originalWidth + mouseLoc.X - _mouseDownPoint.X;
            int newNetHeight = _sh.HotSpotType == HotSpotType.RightSizing ? -1 :
                _originalHeight + mouseLoc.Y - _mouseDownPoint.Y;
            PropertyDescriptor prop;
			InputComponent comp;
            int oldNetWidth = this._component.XInputElement.Width;
            // The offset is measured against the dragged item's current element size and applied
            // to every sizable selected item. For example, original width 100 and mouse moved 30
            // right give 130; if the element is now 120, delta is 10, and a selected element of
            // width 80 gets Unzoom(90).
            int delta = newNetWidth - oldNetWidth;
			if (newNetWidth > 0 && delta != 0)
			{
                for (int i = 0; i < _sh.Selection.Count; i++)
				{
                    comp = _sh.Selection[i];
					if (comp.HorizontallySizable)
					{
						oldNetWidth = comp.Width;
						newNetWidth =
                            _sh.InputPanel.Unzoom(comp.XInputElement.Width + delta);
						if (newNetWidth > 0)
						{
							prop = TypeDescriptor.GetProperties(comp).Find("Width", false);
                            // Changing and OnComponentChanged put each size change inside the open
                            // transaction.
                            if (_sh.Changing(comp, prop))
							{
								comp.Width = newNetWidth;
                                _sh.ChangeService.OnComponentChanged(comp, prop, oldNetWidth, newNetWidth);
							}
						}
					}
				}
			}
			// oldNetWidth is reused here to hold heights.
			oldNetWidth = this._component.XInputElement.Height;
			delta = newNetHeight - oldNetWidth;
			if (newNetHeight > 0 && delta != 0)
			{
                for (int i = 0; i < _sh.Selection.Count; i++)
				{
                    comp = _sh.Selection[i];
					if (comp.VerticallySizable)
					{
						oldNetWidth = comp.Height;
						newNetHeight =
                            _sh.InputPanel.Unzoom(comp.XInputElement.Height + delta);
						if (newNetHeight > 0)
						{
							prop = TypeDescriptor.GetProperties(comp).Find("Height", false);
                            if (_sh.Changing(comp, prop))
							{
								comp.Height = newNetHeight;
                                _sh.ChangeService.OnComponentChanged(comp, prop, oldNetWidth, newNetHeight);
							}
						}
					}
				}
			}
		}

		private void StartDragMode(Point mouseLoc)
		{
			Size b = System.Windows.Forms.SystemInformation.DragSize;
			// Drag starts once the pointer has moved the system drag size in either axis from the
			// down point.
			if (Math.Abs(mouseLoc.X - _mouseDownPoint.X) >= b.Width ||
				Math.Abs(mouseLoc.Y - _mouseDownPoint.Y) >= b.Height)
			{
				// Cleared before the transaction so a cancelled checkout is not retried on the
				// next move.
				_sh.CheckForDragAndDrop = false;
				try
				{
                    _dt = _sh.DesignerHost.CreateTransaction(
                        string.Format(DesignStrings.Misc.MoveX, _component.Site.Name));
				}
				catch (CheckoutException ex)
				{
					_component = null;
					if (ex != CheckoutException.Canceled)
						throw ex;
					return;
				}
                var ms = _sh.MenuService;
				_oldKeyCancel = ms.FindCommand(MenuCommands.KeyCancel);
				if (_newKeyCancel == null)
					_newKeyCancel = new MenuCommand(new EventHandler(OnKeyCancel), MenuCommands.KeyCancel);
				if (_oldKeyCancel != null)
					ms.RemoveCommand(_oldKeyCancel);
				ms.AddCommand(_newKeyCancel);
                // From here on OnMouseMove calls DoDragItem and the glyph shows the Arrow cursor.
                _sh.DragMode = true;
			}
		}

		private void StopDragMode(bool commit)
		{
            if (_sh.DragMode)
			{
                var ms = _sh.MenuService;
				// Mirrors StopResizing: restores the KeyCancel command, then commits or cancels.
				ms.RemoveCommand(_newKeyCancel);
				if (_oldKeyCancel != null && ms.FindCommand(MenuCommands.KeyCancel) == null)
					ms.AddCommand(_oldKeyCancel);
				if (commit)
				{
					try
					{
						_dt.Commit();
					}
					catch
					{
						commit = false;
					}
				}
				if (!commit)
					_dt.Cancel();
                _sh.DragMode = false;
                _dt = null;
			}
		}

		private void DoDragItem(Point mouseLoc)
		{
            Point p = _sh.ControlToAdornerOffset;
            Point p2 = mouseLoc;
			// Mouse points are in adorner coordinates; HitTest needs panel coordinates.
			p2.Offset(-p.X, -p.Y);
            Element e = _sh.InputPanel.HitTest(p2);
			while (e != null && !(e is XInputElement))
				e = e.Parent;
			if (e == null)
				return;
			InputComponent targetComponent = ((XInputElement)e).InputComponent;
			object o = targetComponent.Parent;
            // Dropping onto a descendant of a selected item is refused, since it would move an
            // item into itself.
            for (; o != _sh.InputPanel; o = ((InputComponent)o).Parent)
            {
                if (Enumerable.Contains<object>(_sh.Selection, o))
                    return;
            }
            InputComponentCollection parentCollection =
				_sh.InputPanel.Items;
            Component parent = _sh.InputPanel;
			bool forceAdd = false;
			// Over a layout panel the items are appended to it; over an item inside one, they go
			// into that panel's list; otherwise into the panel's top-level list.
			if (targetComponent.XInputElement.IsLayoutPanel)
			{
                parentCollection = ((InputLayoutPanelBase)targetComponent).Items;
                parent = targetComponent;
                forceAdd = true;
			}
			else if (targetComponent.XInputElement.IsHostedInLayoutPanel)
			{
                parentCollection = ((InputLayoutPanelBase)targetComponent.Parent).Items;
                parent = (Component)targetComponent.Parent;
			}
			TryDropItem(targetComponent, parentCollection, parent, forceAdd, p2);
		}

		/// <summary>
		/// Moves the whole selection in front of the target, or after it when the dragged item lies
		/// before it. For example, with A,B,C,D and A dragged over B, the target index moves to C,
		/// A is removed, and A is inserted before C, giving B,A,C,D.
		/// </summary>
		private void TryDropItem(InputComponent targetComponent,
			InputComponentCollection parentCollection, Component parent,
			bool forceAdd, Point location)
		{
            if (_sh.IsSelected(targetComponent))
				return;
			int targetIndex = parentCollection.IndexOf(targetComponent);
			bool addToEnd = false;
			if (!forceAdd)
			{
				// Without forceAdd, the target must be in the chosen collection.
				if (targetIndex < 0)
					return;
				if (parentCollection.IndexOf(_component) < targetIndex)
				{
					// Если _component (drag-and-droped control) в списке раньше,
					// чем targetComponent (over which control), то надо найти
					// первый, после targetComponent не оказавшийся в selection
					// контрол и вставить
					do
					{
						targetIndex++;
					} while (targetIndex < parentCollection.Count &&
						_sh.IsSelected(parentCollection[targetIndex]));
					if (targetIndex == parentCollection.Count)
						addToEnd = true;
					else
						targetComponent = parentCollection[targetIndex];
				}
			}
			else
				addToEnd = true;

            var count = _sh.Selection.Count;
			// The selection is copied because the removals below change the collections.
			var selected = new List<InputComponent>(count);
            selected.AddRange(_sh.Selection);

			var prop = TypeDescriptor.GetProperties(parent).Find("Items", false);
            if (_sh.Changing(parent, prop))
			{
                foreach (var co in selected)
					this.GetParentCollection(co).Remove(co);
				// The index is looked up again because the removals may have shifted it.
				if (addToEnd)
					targetIndex = parentCollection.Count;
				else
					targetIndex = parentCollection.IndexOf(targetComponent);
				for (int i = 0; i < count; i++)
				{
					parentCollection.Insert(targetIndex, selected[i]);
                    var grid = parent as InputGridPanel;
                    if (grid != null)
                        InputGridPanelExt.SetGridLocation(grid, _sh, location, selected[i]);
					targetIndex++;
				}
                // Pairs with Changing so the Items change is recorded.
                _sh.Changed(parent, prop);
			}
		}

		private InputComponentCollection GetParentCollection(InputComponent component)
		{
			// Items inside a layout panel belong to its Items; all others to the panel's top-level
			// Items.
			InputLayoutPanelBase layoutPanel = component.Parent as InputLayoutPanelBase;
			if (layoutPanel != null)
				return layoutPanel.Items;
			return _sh.InputPanel.Items;
		}

	}
	#endregion
}
