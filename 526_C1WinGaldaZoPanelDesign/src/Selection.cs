/*
 * Provides design-time selection adornments and mouse handling for an input panel. SelectionGlyph
 * paints a focus rectangle and grab handles around selected and hovered components, and records
 * resize hot spots in the shared ServiceHolder during Paint; GetHitTest reads those hot spots and
 * a panel hit test to pick a cursor and update the hovered component. SelectionBehavior reacts to
 * mouse events: a left press on a hot spot starts a resize inside a designer transaction, a press
 * on a draggable component arms drag detection, moving past the system drag size starts a reorder
 * drag, mouse up commits and Escape cancels. Both classes share state only through ServiceHolder
 * (HotSpotType, DragMode, CheckForDragAndDrop, Hovering), and hot spots exist only after a Paint
 * has run.
 */
namespace C1.Win.GaldaZoPanel.Design
{
	#region SelectionGlyph

	/// <summary>
	/// Glyph whose behavior is a SelectionBehavior built on the same ServiceHolder, so painting,
	/// hit testing and mouse handling all see one hover, hot spot and drag state.
	/// </summary>
	internal class SelectionGlyph : System.Windows.Forms.Design.Behavior.Glyph
	{
		#region Fields

		private ServiceHolder _sh;

		#endregion

		#region Constructor

		public SelectionGlyph(ServiceHolder sh)
			: base(new SelectionBehavior(sh))
		{
			_sh = sh;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The hovered component gets the lighter hover handles only when it is not already in the
		/// selection, so no component is drawn twice.
		/// </summary>
		public override void Paint(System.Windows.Forms.PaintEventArgs pe)
		{
			System.Drawing.Graphics g = pe.Graphics;
			// Hot spots are rebuilt from scratch on each paint by DrawResizingAdornment; without
			// clearing, stale rectangles would keep showing resize cursors at old positions.
			_sh.RightHotSpots.Clear();
			_sh.BottomHotSpots.Clear();
			_sh.CornerHotSpots.Clear();
			bool hovering = false;

			int n = _sh.Selection.Count;
			for (int i = 0; i < n; ++i)
			{
				InputComponent component = _sh.Selection[i];
				DrawAdornment(g, component, false);
				if (component == _sh.Hovering)
					hovering = true;
			}

			if (!hovering && _sh.Hovering != null)
				DrawAdornment(g, _sh.Hovering, true);
		}

		/// <summary>
		/// Returns null when the point is outside the visible panel or over no sited component.
		/// While a drag is pending or active the cursor is always Arrow and the hovered component
		/// is left unchanged.
		/// </summary>
		public override System.Windows.Forms.Cursor GetHitTest(System.Drawing.Point p)
		{
			if (_sh.CheckForDragAndDrop || _sh.DragMode)
				return System.Windows.Forms.Cursors.Arrow;

			System.Windows.Forms.Cursor cursor = null;
			InputComponent newHovering = null;
			InputComponent hovering = _sh.Hovering;

			if (BelongsToPanel(p))
			{
				// HotSpotType 1, 2 and 3 mean right, bottom and corner; during a resize the
				// matching cursor is kept even after the pointer leaves the small handle.
				if (_sh.HotSpotType == 1 || _sh.HotSpotsContain(_sh.RightHotSpots, p))
					cursor = System.Windows.Forms.Cursors.SizeWE;
				else if (_sh.HotSpotType == 2 || _sh.HotSpotsContain(_sh.BottomHotSpots, p))
					cursor = System.Windows.Forms.Cursors.SizeNS;
				else if (_sh.HotSpotType == 3 || _sh.HotSpotsContain(_sh.CornerHotSpots, p))
					cursor = System.Windows.Forms.Cursors.SizeNWSE;
				else
				{
					// Hot spots and the pointer are in adorner-window coordinates, while the panel
					// hit test expects control coordinates, so the offset is subtracted here.
					System.Drawing.Point offset = _sh.ControlToAdornerOffset;
					p.Offset(-offset.X, -offset.Y);

					C1.Framework.Element e = _sh.InputPanel.HitTest(p);
					// Walks up the element tree so a hit on a nested child element still resolves
					// to the XInputElement of its component.
					for (; e != null && !(e is XInputElement); e = e.Parent) { }

					if (e != null)
					{
						newHovering = ((XInputElement)e).InputComponent;
						// Components without a Site are not treated as hovered.
						if (newHovering.Site != null)
							cursor = _sh.CanBeDragged(newHovering) ? System.Windows.Forms.Cursors.SizeAll : System.Windows.Forms.Cursors.Arrow;
						else newHovering = null;
					}
				}
			}

			// Both the old and new hovered components are invalidated so the old adornment is
			// erased and the new one painted.
			if (newHovering != hovering)
			{
				_sh.Hovering = newHovering;
				if (hovering != null)
					_sh.InvalidateInputComponent(hovering);
				if (newHovering != null)
					_sh.InvalidateInputComponent(newHovering);
			}

			return cursor;
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Draws eight handles at the corners and edge midpoints, each centred on its anchor. With
		/// Zoom(1) = 1 each handle is a 3x3 fill starting one pixel up-left of the anchor, then a
		/// DrawRectangle of size 4 starting one pixel further out, which covers 5 pixels and so
		/// encloses the fill. w and h are taken before Width and Height shrink by one, which puts
		/// the right and bottom handles on the rectangle's last pixel.
		/// </summary>
		private void DrawHoveringAdornment(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			int z1 = _sh.InputPanel.Zoom(1);
			r.X -= z1;
			r.Y -= z1;
			z1 = z1 + z1 + 1;
			int w = r.Width / 2;
			int h = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;
			System.Drawing.Brush brush = System.Drawing.SystemBrushes.Window;
			g.FillRectangle(brush, r.X, r.Y, z1, z1);
			g.FillRectangle(brush, r.X + w, r.Y, z1, z1);
			g.FillRectangle(brush, r.X + r.Width, r.Y, z1, z1);
			g.FillRectangle(brush, r.X + r.Width, r.Y + h, z1, z1);
			g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, z1, z1);
			g.FillRectangle(brush, r.X + w, r.Y + r.Height, z1, z1);
			g.FillRectangle(brush, r.X, r.Y + r.Height, z1, z1);
			g.FillRectangle(brush, r.X, r.Y + h, z1, z1);
			r.X -= 1;
			r.Y -= 1;
			z1 += 1;
			System.Drawing.Pen pen = System.Drawing.SystemPens.WindowFrame;
			g.DrawRectangle(pen, r.X, r.Y, z1, z1);
			g.DrawRectangle(pen, r.X + w, r.Y, z1, z1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y, z1, z1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + h, z1, z1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, z1, z1);
			g.DrawRectangle(pen, r.X + w, r.Y + r.Height, z1, z1);
			g.DrawRectangle(pen, r.X, r.Y + r.Height, z1, z1);
			g.DrawRectangle(pen, r.X, r.Y + h, z1, z1);
		}

		/// <summary>
		/// Same geometry as the hover handles but sized from Zoom(2). The right-middle,
		/// bottom-middle and bottom-right handles are drawn hollow and registered as hot spots only
		/// when the component is sizable in that direction (the corner needs both); every other
		/// handle is solid.
		/// </summary>
		private void DrawResizingAdornment(System.Drawing.Graphics g, System.Drawing.Rectangle r, InputComponent component)
		{
			int z2 = _sh.InputPanel.Zoom(2);
			r.X -= z2;
			r.Y -= z2;
			z2 = z2 + z2 + 1;
			int w = r.Width / 2;
			int h = r.Height / 2;

			bool hs = component.HorizontallySizable;
			bool vs = component.VerticallySizable;
			r.Width -= 1;
			r.Height -= 1;

			System.Drawing.Brush bBgr = System.Drawing.SystemBrushes.Window;
			System.Drawing.Brush bFgr = System.Drawing.SystemBrushes.WindowText;

			g.FillRectangle(bFgr, r.X, r.Y, z2, z2);
			g.FillRectangle(bFgr, r.X + w, r.Y, z2, z2);
			g.FillRectangle(bFgr, r.X + r.Width, r.Y, z2, z2);
			g.FillRectangle(bFgr, r.X, r.Y + r.Height, z2, z2);
			g.FillRectangle(bFgr, r.X, r.Y + h, z2, z2);
			if (hs)
				g.FillRectangle(bBgr, r.X + r.Width, r.Y + h, z2, z2);
			else g.FillRectangle(bFgr, r.X + r.Width, r.Y + h, z2, z2);
			if (vs)
				g.FillRectangle(bBgr, r.X + w, r.Y + r.Height, z2, z2);
			else g.FillRectangle(bFgr, r.X + w, r.Y + r.Height, z2, z2);
			if (hs & vs)
				g.FillRectangle(bBgr, r.X + r.Width, r.Y + r.Height, z2, z2);
			else g.FillRectangle(bFgr, r.X + r.Width, r.Y + r.Height, z2, z2);

			r.X -= 1;
			r.Y -= 1;
			z2 += 1;

			System.Drawing.Pen bdPen = System.Drawing.SystemPens.WindowFrame;
			System.Drawing.Pen gdPen = System.Drawing.SystemPens.Window;

			g.DrawRectangle(gdPen, r.X, r.Y, z2, z2);
			g.DrawRectangle(gdPen, r.X + w, r.Y, z2, z2);
			g.DrawRectangle(gdPen, r.X + r.Width, r.Y, z2, z2);
			g.DrawRectangle(gdPen, r.X, r.Y + r.Height, z2, z2);
			g.DrawRectangle(gdPen, r.X, r.Y + h, z2, z2);
			if (hs)
			{
				g.DrawRectangle(bdPen, r.X + r.Width, r.Y + h, z2, z2);
				// The hot spot is z2 + 1 square because DrawRectangle covers one pixel more than
				// its width, so the clickable area matches the drawn outline.
				_sh.AddHotSpot(_sh.RightHotSpots, component, new System.Drawing.Rectangle(r.X + r.Width, r.Y + h, z2 + 1, z2 + 1));
			}
			else g.DrawRectangle(gdPen, r.X + r.Width, r.Y + h, z2, z2);
			if (vs)
			{
				g.DrawRectangle(bdPen, r.X + w, r.Y + r.Height, z2, z2);
				_sh.AddHotSpot(_sh.BottomHotSpots, component, new System.Drawing.Rectangle(r.X + w, r.Y + r.Height, z2 + 1, z2 + 1));
			}
			else g.DrawRectangle(gdPen, r.X + w, r.Y + r.Height, z2, z2);

			if (hs & vs)
			{
				g.DrawRectangle(bdPen, r.X + r.Width, r.Y + r.Height, z2, z2);
				_sh.AddHotSpot(_sh.CornerHotSpots, component, new System.Drawing.Rectangle(r.X + r.Width, r.Y + r.Height, z2 + 1, z2 + 1));
			}
			else g.DrawRectangle(gdPen, r.X + r.Width, r.Y + r.Height, z2, z2);
		}

		/// <summary>
		/// Skips components owned by another panel or whose element is hidden. Bounds are moved
		/// into adorner coordinates and inflated by 2 so the focus rectangle and handles sit just
		/// outside the component.
		/// </summary>
		private void DrawAdornment(System.Drawing.Graphics g, InputComponent component, bool hoveringOnly)
		{
			XInputElement e = component.XInputElement;
			if (object.Equals(component.Owner, _sh.InputPanel) && e.IsVisible)
			{
				System.Drawing.Rectangle r = _sh.InputPanel.GetBounds(e);
				System.Drawing.Point offset = _sh.ControlToAdornerOffset;
				r.Offset(offset.X, offset.Y);
				r.Inflate(2, 2);
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(g, r);

				if (!hoveringOnly)
					DrawResizingAdornment(g, r, component);
				else
					DrawHoveringAdornment(g, r);
			}
		}

		/// <summary>
		/// Walks from the panel up through its ancestors and fails if any of them is hidden or has
		/// a sibling in front of it covering the point. The loop stops at the control with no
		/// parent, so that top control itself is not checked.
		/// </summary>
		private bool BelongsToPanel(System.Drawing.Point p)
		{
			for (System.Windows.Forms.Control ctrl = _sh.InputPanel; ctrl.Parent != null; ctrl = ctrl.Parent)
			{
				if (!ctrl.Visible || HasControlsOver(ctrl, p))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Parent.Controls is in z-order with the front-most control first, so only siblings before
		/// ctrl can cover it and the scan stops on reaching ctrl. Bounds are inflated by 2, so a
		/// point up to 2 pixels outside a sibling also counts as covered.
		/// </summary>
		private bool HasControlsOver(System.Windows.Forms.Control ctrl, System.Drawing.Point p)
		{
			bool result = false;
			foreach (System.Windows.Forms.Control parentControl in ctrl.Parent.Controls)
			{
				if (parentControl == ctrl)
					break;

				if (parentControl.Visible)
				{
					System.Drawing.Point offset = _sh.BehaviorService.ControlToAdornerWindow(parentControl);
					System.Drawing.Rectangle bounds = parentControl.Bounds;
					bounds.X = offset.X;
					bounds.Y = offset.Y;
					bounds.Inflate(2, 2);
					if (bounds.Contains(p))
					{
						result = true;
						break;
					}
				}
			}

			return result;
		}

		#endregion
	}
	#endregion

	#region SelectionBehavior

	/// <summary>
	/// Turns mouse input on the glyph into selection changes, resizes and reordering; every resize
	/// or move runs inside one designer transaction, so it is undone as a single unit.
	/// </summary>
	internal class SelectionBehavior : System.Windows.Forms.Design.Behavior.Behavior
	{
		#region Fields

		private ServiceHolder _sh;
		private System.Drawing.Point _mouseDownPoint;
		/// <summary>
		/// While a resize or drag runs, the designer's Escape command (_oldKeyCancel) is swapped
		/// for _newKeyCancel, which calls OnKeyCancel; the Stop methods swap it back.
		/// </summary>
		private System.ComponentModel.Design.MenuCommand _oldKeyCancel;
		private System.ComponentModel.Design.MenuCommand _newKeyCancel;
		private System.ComponentModel.Design.DesignerTransaction _dt;
		/// <summary>
		/// Component whose handle was grabbed or that was pressed for dragging; its element size
		/// and collection index are the reference values.
		/// </summary>
		private InputComponent _component;
		/// <summary>
		/// Non-null when this press changed the selection, which stops OnMouseUp from narrowing it
		/// again.
		/// </summary>
		private InputComponent _justSelected;
		/// <summary>
		/// Element size (before Unzoom) of _component when the resize began.
		/// </summary>
		private int  _originalWidth, _originalHeight;

		#endregion

		#region Constructor

		public SelectionBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		#endregion

		#region Mouse behavior

		/// <summary>
		/// Any leftover resize or drag is ended without committing first. Otherwise the hovered
		/// component becomes the selection on a left click with Ctrl or Shift, a left click on an
		/// unselected component, or a right click on an unselected one; with SelectionTypes.Auto
		/// the selection service applies the modifier keys itself.
		/// </summary>
		public override bool OnMouseDown(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			StopResizing(false);
			StopDragMode(false);
			ClearSomeFields();

			bool isLeftButton = (button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left;
			bool resizingStarted = false;

			// Hot spots exist only for selected components, so a resize is tried only when
			// something is selected.
			if (isLeftButton && _sh.Selection.Count > 0)
				resizingStarted = StartResizing(mouseLoc);

			if (!resizingStarted)
			{
				InputComponent hovering = _sh.Hovering;

				if (hovering != null)
				{
					System.Windows.Forms.Keys mk = System.Windows.Forms.Control.ModifierKeys;
					bool selected = _sh.IsSelected(hovering);

					if (isLeftButton && ((mk & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control || (mk & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift || !selected) ||
						(button & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right && !selected)
					{
						_sh.SelectionService.SetSelectedComponents(new System.ComponentModel.IComponent[] { hovering }, System.ComponentModel.Design.SelectionTypes.Auto);
						_justSelected = hovering;
					}

					// Only arms the drag; drag mode starts in OnMouseMove once the pointer moves
					// far enough.
					if (isLeftButton && _sh.CanBeDragged(hovering))
					{
						_mouseDownPoint = mouseLoc;
						_sh.CheckForDragAndDrop = true;
						_component = hovering;
					}
				}
			}

			return base.OnMouseDown(g, button, mouseLoc);
		}

		/// <summary>
		/// Ends an active resize or drag with commit. Otherwise a click on an already selected
		/// component narrows the selection to it: with three components selected, a plain press
		/// keeps all three (so a drag would move all), and the release leaves only the clicked one.
		/// </summary>
		public override bool OnMouseUp(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button)
		{
			if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
			{
				if (_sh.HotSpotType > 0 || _sh.DragMode)
				{
					StopResizing(true);
					StopDragMode(true);
				}
				else if (_justSelected == null && _sh.IsSelected(_sh.Hovering))
					_sh.SelectionService.SetSelectedComponents(new System.ComponentModel.IComponent[] { _sh.Hovering }, System.ComponentModel.Design.SelectionTypes.Auto);
			}

			ClearSomeFields();
			return base.OnMouseUp(g, button);
		}

		/// <summary>
		/// Order matters: StartDragMode can set DragMode, so DoDragItem already runs on the same
		/// move that crosses the threshold.
		/// </summary>
		public override bool OnMouseMove(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
			{
				if (_sh.HotSpotType > 0)
					DoResizeItems(mouseLoc);

				if (_sh.CheckForDragAndDrop)
					StartDragMode(mouseLoc);

				if (_sh.DragMode)
					DoDragItem(mouseLoc);
			}

			return base.OnMouseMove(g, button, mouseLoc);
		}

		/// <summary>
		/// A left double-click on a hovered component that has a default event runs its component
		/// designer's default action.
		/// </summary>
		public override bool OnMouseDoubleClick(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left && _sh.Hovering != null &&
				System.ComponentModel.TypeDescriptor.GetDefaultEvent(_sh.Hovering) != null)
			{
				System.ComponentModel.Design.ComponentDesigner cd = _sh.DesignerHost.GetDesigner(_sh.Hovering) as System.ComponentModel.Design.ComponentDesigner;
				if (cd != null)
					cd.DoDefaultAction();
			}

			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}

		/// <summary>
		/// Escape rolls back the open transaction. Setting _justSelected keeps the following mouse
		/// up from changing the selection.
		/// </summary>
		private void OnKeyCancel(object sender, System.EventArgs e)
		{
			StopResizing(false);
			StopDragMode(false);
			_justSelected = _component;
		}

		#endregion

		#region Utilities

		private void ClearSomeFields()
		{
			_sh.CheckForDragAndDrop = false;
			_justSelected = null;
			_component = null;
		}

		/// <summary>
		/// HotSpotsContain fills _component with the owner of the handle under the pointer. A
		/// canceled checkout still returns true, so the press is not treated as a selection click;
		/// other checkout failures are rethrown.
		/// </summary>
		private bool StartResizing(System.Drawing.Point mouseLoc)
		{
			bool result = false;
			if (_sh.HotSpotsContain(_sh.RightHotSpots, mouseLoc, ref _component))
				_sh.HotSpotType = 1;
			else if (_sh.HotSpotsContain(_sh.BottomHotSpots, mouseLoc, ref _component))
				_sh.HotSpotType = 2;
			else if (_sh.HotSpotsContain(_sh.CornerHotSpots, mouseLoc, ref _component))
				_sh.HotSpotType = 3;

			if (_sh.HotSpotType > 0)
			{
				try
				{
					_dt = _sh.DesignerHost.CreateTransaction(string.Format(C1.Win.GaldaZoPanel.Localization.Strings.Misc.ResizeX, _component.Site.Name));
				}
				catch (System.ComponentModel.Design.CheckoutException exc)
				{
					_sh.HotSpotType = 0;
					_component = null;
					if (exc != System.ComponentModel.Design.CheckoutException.Canceled)
						throw exc;
					return true;
				}

				// Baseline for DoResizeItems, which sizes from the total mouse movement rather
				// than step by step.
				_originalWidth = _component.XInputElement.Width;
				_originalHeight = _component.XInputElement.Height;
				_mouseDownPoint = mouseLoc;

				System.ComponentModel.Design.IMenuCommandService mcs_temp = _sh.MenuService;
				_oldKeyCancel = mcs_temp.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel);
				if (_newKeyCancel == null)
					_newKeyCancel = new System.ComponentModel.Design.MenuCommand(new System.EventHandler(OnKeyCancel), System.Windows.Forms.Design.MenuCommands.KeyCancel);
				if (_oldKeyCancel != null)
					mcs_temp.RemoveCommand(_oldKeyCancel);
				mcs_temp.AddCommand(_newKeyCancel);

				result = true;
			}

			return result;
		}

		/// <summary>
		/// The old Escape command is restored only if no other KeyCancel command was added in the
		/// meantime. A failing Commit falls back to Cancel. Resetting HotSpotType also stops
		/// GetHitTest forcing the resize cursor.
		/// </summary>
		private void StopResizing(bool commit)
		{
			if (_sh.HotSpotType > 0)
			{
				System.ComponentModel.Design.IMenuCommandService mcs_temp = _sh.MenuService;
				mcs_temp.RemoveCommand(_newKeyCancel);
				if (_oldKeyCancel != null && mcs_temp.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel) == null)
					mcs_temp.AddCommand(_oldKeyCancel);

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

				_sh.HotSpotType = 0;
				_dt = null;
			}
		}

		/// <summary>
		/// The untouched dimension is -1 and fails the &gt; 0 test. Example: grabbed width 100 at
		/// press, mouse moved +20 gives width 120; if the element is now 110, srcDifW is 10, and
		/// another selected element 50 wide gets Unzoom(60). Each change needs approval from
		/// Changing and is reported with old and new values.
		/// </summary>
		private void DoResizeItems(System.Drawing.Point mouseLoc)
		{
			int width = _sh.HotSpotType == 2 ? -1 : _originalWidth + mouseLoc.X - _mouseDownPoint.X;
			int height = _sh.HotSpotType == 1 ? -1 : _originalHeight + mouseLoc.Y - _mouseDownPoint.Y;
			System.ComponentModel.PropertyDescriptor pd;
			InputComponent inputComponent;

			// n is reused: first the grabbed element's current size, then each component's old
			// model value for the change notification.
			int n = _component.XInputElement.Width;
			int srcDifW = width - n;
			if (width > 0 && srcDifW != 0)
			{
				for (int i = 0; i < _sh.Selection.Count; ++i)
				{
					inputComponent = _sh.Selection[i];
					if (inputComponent.HorizontallySizable)
					{
						n = inputComponent.Width;
						width = _sh.InputPanel.Unzoom(inputComponent.XInputElement.Width + srcDifW);
						if (width > 0)
						{
							pd = System.ComponentModel.TypeDescriptor.GetProperties(inputComponent).Find("Width", false);
							if (_sh.Changing(inputComponent, pd))
							{
								inputComponent.Width = width;
								_sh.ChangeService.OnComponentChanged(inputComponent, pd, n, width);
							}
						}
					}
				}
			}

			n = _component.XInputElement.Height;
			int srcDifH = height - n;
			if (height > 0 && srcDifH != 0)
			{
				for (int i = 0; i < _sh.Selection.Count; ++i)
				{
					inputComponent = _sh.Selection[i];
					if (inputComponent.VerticallySizable)
					{
						n = inputComponent.Height;
						height = _sh.InputPanel.Unzoom(inputComponent.XInputElement.Height + srcDifH);
						if (height > 0)
						{
							pd = System.ComponentModel.TypeDescriptor.GetProperties(inputComponent).Find("Height", false);
							if (_sh.Changing(inputComponent, pd))
							{
								inputComponent.Height = height;
								_sh.ChangeService.OnComponentChanged(inputComponent, pd, n, height);					
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// CheckForDragAndDrop is cleared before the transaction is created, so this runs once per
		/// press even if checkout is canceled.
		/// </summary>
		private void StartDragMode(System.Drawing.Point mouseLoc)
		{
			System.Drawing.Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
			if (System.Math.Abs(mouseLoc.X - _mouseDownPoint.X) >= dragSize.Width ||
				System.Math.Abs(mouseLoc.Y - _mouseDownPoint.Y) >= dragSize.Height)
			{
				_sh.CheckForDragAndDrop = false;
				try
				{
					_dt = _sh.DesignerHost.CreateTransaction(string.Format(C1.Win.GaldaZoPanel.Localization.Strings.Misc.MoveX, _component.Site.Name));
				}
				catch (System.ComponentModel.Design.CheckoutException exc)
				{
					_component = null;
					if (exc != System.ComponentModel.Design.CheckoutException.Canceled)
						throw exc;
					return;
				}

				System.ComponentModel.Design.IMenuCommandService mcs_temp = _sh.MenuService;
				_oldKeyCancel = mcs_temp.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel);
				if (_newKeyCancel == null)
					_newKeyCancel = new System.ComponentModel.Design.MenuCommand(new System.EventHandler(OnKeyCancel), System.Windows.Forms.Design.MenuCommands.KeyCancel);
				if (_oldKeyCancel != null)
					mcs_temp.RemoveCommand(_oldKeyCancel);
				mcs_temp.AddCommand(_newKeyCancel);

				_sh.DragMode = true;
			}
		}

		/// <summary>
		/// Mirrors StopResizing for drag mode, with the same Escape restore and commit fallback.
		/// </summary>
		private void StopDragMode(bool commit)
		{
			if (_sh.DragMode)
			{
				System.ComponentModel.Design.IMenuCommandService mcs_temp = _sh.MenuService;
				mcs_temp.RemoveCommand(_newKeyCancel);
				if (_oldKeyCancel != null && mcs_temp.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel) == null)
					mcs_temp.AddCommand(_oldKeyCancel);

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

		/// <summary>
		/// Moves every selected item as one block next to the unselected item under the pointer.
		/// With A B C D E, B selected, hovering D gives A C D B E; hovering A gives B A C D E.
		/// </summary>
		private void DoDragItem(System.Drawing.Point mouseLoc)
		{
			// determine the element at mouse position
			System.Drawing.Point offset = _sh.ControlToAdornerOffset;
			System.Drawing.Point p = mouseLoc;
			p.Offset(-offset.X, -offset.Y);

			C1.Framework.Element e = _sh.InputPanel.HitTest(p);
			for (; e != null && !(e is XInputElement); e = e.Parent) { }
			if (e == null)
				return;

			// determine the new target index - if target is selected, stay at current position, else stay right before hit component
			InputComponentCollection items = _sh.InputPanel.Items;
			InputComponent c = ((XInputElement)e).InputComponent;
			int targetIndex = items.IndexOf(c);
			if (targetIndex < 0 || _sh.IsSelected(c))
				return;

			// determine if we need to remove first 'source' component to keep 'target' index intact
			bool bAppend = false;
			// When the dragged component lies before the target, the insert point moves past the
			// target and any selected items after it; reaching the end means appending.
			if (items.IndexOf(_component) < targetIndex)
			{
				do
					++targetIndex;
				while (targetIndex < items.Count && _sh.IsSelected(items[targetIndex]));

				if (targetIndex == items.Count)
					bAppend = true;
				else
					c = items[targetIndex];
			}

			int selCount = _sh.Selection.Count;
			System.Collections.Generic.List<InputComponent> components = new System.Collections.Generic.List<InputComponent>(selCount);
			System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>(selCount);
			// Collects the selected items in collection order, not selection order, so the block
			// keeps its relative order and the indices ascend.
			for (int i = 0; i < items.Count; ++i)
			{
				InputComponent component = items[i];
				if (_sh.IsSelected(component))
				{
					components.Add(component);
					indices.Add(i);
				}
			}

			selCount = components.Count;
			System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(_sh.InputPanel).Find("Items", false);
			if (_sh.Changing(_sh.InputPanel, pd))
			{
				// Removing from the highest index down keeps the earlier stored indices valid.
				for (int i = selCount - 1; i >= 0; --i)
					items.RemoveAt(indices[i]);

				if (bAppend)
					targetIndex = items.Count;
				else
					targetIndex = items.IndexOf(c);

				for (int i = 0; i < selCount; ++i)
				{
					items.Insert(targetIndex, components[i]);
					++targetIndex;
				}

				// Reports the Items change to the change service only after all removals and
				// inserts are done.
				_sh.Changed(_sh.InputPanel, pd);
			}
		}

		#endregion
	}

	#endregion
}
