/*
 * Design-time support for C1Sizer. It adds verbs, hides grid properties inherited from the base
 * designer, and forwards mouse activity on the design surface to the sizer's Grid, so bands and
 * splitters can be edited there. Each edit first passes ChangesAllowed, which calls
 * RaiseComponentChanging so the host can refuse it, and then reports RaiseComponentChanged. The
 * Splitter and Fixed Size verbs stay hidden until OnContextMenu finds a splitter under the mouse
 * with GetSplitter. That splitter is kept in _splitter for ToggleSplitter, which clears it.
 * SizerLightDesigner gives the light component only an About verb.
 */
using C1.Util.Localization;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Sizer.Design
{
	internal class SizerDesigner : ParentControlDesigner
	{
		#region ** object model
		// designer for C1Sizer

		DesignerVerb _dvSplitter, _dvFixedSize;
		Splitter _splitter;

		// initialization
		public override void Initialize(IComponent component)
		{
			// do not allow C1SizerLight here
			var c1s = component as C1Sizer;
			// For any other component, base.Initialize isn't called and no verbs are added.
			if (c1s != null)
			{
				base.Initialize(component);
				base.DrawGrid = false;

				// add verbs
				string strAbout = C1Localizer.GetString("About C1Sizer...");
				string strEditGrad = C1Localizer.GetString("Edit Gradient...");
				string strEditGrid = C1Localizer.GetString("Edit Grid...");
				string strAutoGrid = C1Localizer.GetString("Auto Grid");
				string strClearGrid = C1Localizer.GetString("Clear Grid");

				this.Verbs.Add(new DesignerVerb(strAbout, AboutC1Sizer));
				this.Verbs.Add(new DesignerVerb(strEditGrad, EditGradient));
				this.Verbs.Add(new DesignerVerb(strEditGrid, EditGrid));
				this.Verbs.Add(new DesignerVerb(strAutoGrid, AutoGrid));
				this.Verbs.Add(new DesignerVerb(strClearGrid, ClearGrid));

				// and verbs to work with splitters
				_dvSplitter = new DesignerVerb(C1Localizer.GetString("Splitter"), ToggleSplitter);
				// Both verbs share ToggleSplitter, which tells them apart by sender.
				_dvFixedSize = new DesignerVerb(C1Localizer.GetString("Fixed Size"), ToggleSplitter);
				_dvSplitter.Visible = _dvFixedSize.Visible = false;
				this.Verbs.Add(_dvSplitter);
				this.Verbs.Add(_dvFixedSize);
			}
		}
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			// design-time provides its own grid, so hide these properties
			string[] hide = { "DrawGrid", "SnapToGrid", "GridSize", "CurrentGridSize" };
			foreach (string propName in hide)
			{
				if (properties.Contains(propName))
					properties.Remove(propName);
			}
		}
		protected override void OnPaintAdornments(PaintEventArgs e)
		{
			// do this to ensure the adornments are hidden
			var c1s = this.Control as C1Sizer;

			if (c1s != null)
			{
				var g = c1s.Grid;
			}
			base.OnPaintAdornments(e);
		}
		protected override void OnSetCursor()
		{
			// when the user moves the mouse
			base.OnSetCursor();

			// if mouse is already set, don't touch it
			if (Cursor.Current != Cursors.Default)
				return;

			// ask the grid
			var grid = this.GetGrid();
			if (grid != null)
			{
				var pt = this.Control.PointToClient(Control.MousePosition);
				// The grid receives a move with no button pressed, in control client coordinates.
				var e = new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0);
				grid.HandleMouseMove(e);
			}
		}
		protected override void OnMouseDragBegin(int x, int y)
		{
			// when the user drags the control
			// pass it to the control surface?
			base.OnMouseDragBegin(x, y);
			var grid = this.GetGrid();
			// Quiet mode, so a refused change during a mouse drag shows no error dialog.
			if (grid != null && ChangesAllowed(true))
			{
				var pt = this.Control.PointToClient(new Point(x, y));
				var e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
				grid.HandleMouseDown(e);
			}
		}
		protected override void OnMouseDragMove(int x, int y)
		{
			// when the user drags the control
			// pass it to the control surface?
			var grid = this.GetGrid();
			if (grid != null && ChangesAllowed(true))
			{
				// While the grid is dragging a splitter, the base drag handling is skipped so the
				// control itself doesn't move.
				if (grid.DraggingSplitter == null)
				{
					base.OnMouseDragMove(x, y);
				}

				var pt = this.Control.PointToClient(new Point(x, y));
				var e = new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0);
				grid.HandleMouseMove(e);
			}
			else
			{
				base.OnMouseDragMove(x, y);
			}
		}
		protected override void OnMouseDragEnd(bool cancel)
		{
			// user drags control from toolbox
			base.OnMouseDragEnd(cancel);
			var grid = this.GetGrid();
			if (grid != null && ChangesAllowed(true))
			{
				// No position is given here, so the release is reported at 0,0.
				var e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
				grid.HandleMouseUp(e);
				this.RaiseComponentChanged(null, null, null);
			}
		}
		protected override void OnContextMenu(int x, int y)
		{
			// when the user right-clicks the control
			_splitter = this.GetSplitter();
			// ChangesAllowed raises ComponentChanging here as well, so a right-click over a
			// splitter already notifies the host.
			if (_splitter != null  && ChangesAllowed(true))
			{
				_dvSplitter.Visible = true;
				_dvSplitter.Checked = _splitter.Band.IsSplitter;
				_dvFixedSize.Visible = true;
				_dvFixedSize.Checked = _splitter.Band.IsFixedSize;
			}
			else
			{
				_dvSplitter.Visible = false;
				_dvFixedSize.Visible = false;
			}
			base.OnContextMenu(x, y);
		}

		// verbs
		void AboutC1Sizer(object sender, EventArgs e)
		{
			var c1s = this.Control as C1Sizer;
			if (c1s != null)
			{
				c1s.ShowAboutBox();
			}
		}
		void EditGradient(object sender, EventArgs e)
		{
			var c1s = this.Control as C1Sizer;
			if (c1s != null && ChangesAllowed(false))
			{
				var dlg = new StyleEditor(c1s.Style);
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					c1s.Style = dlg.Style;
					this.RaiseComponentChanged(null, null, null);
				}
			}
		}
		void EditGrid(object sender, EventArgs e)
		{
			var grid = this.GetGrid();
			if (grid != null && ChangesAllowed(false))
			{
				var dlg = new GridEditor(grid);
				dlg.ShowDialog();
				// Reported whatever the dialog returned.
				this.RaiseComponentChanged(null, null, null);
			}
		}
		void AutoGrid(object sender, EventArgs e)
		{
			var grid = this.GetGrid();
			if (grid != null && ChangesAllowed(false))
			{
				grid.AutoGenerate();
				this.RaiseComponentChanged(null, null, null);
			}
		}
		void ClearGrid(object sender, EventArgs e)
		{
			var grid = this.GetGrid();
			if (grid != null && ChangesAllowed(false))
			{
				// if grid already empty, nothing to do
				if (grid.Rows.Count <= 1 && grid.Columns.Count <= 1)
					return;

				// make sure user wants to clear the grid
				if (grid.ConfirmClear() != DialogResult.Yes)
					return;

				// OK, kill the grid
				grid.Clear();
				this.RaiseComponentChanged(null, null, null);
			}
		}
		void ToggleSplitter(object sender, EventArgs e)
		{
			if (_splitter != null)
			{
				if (sender.Equals(_dvSplitter))
				{
					_splitter.Band.IsSplitter = !_splitter.Band.IsSplitter;
					this.RaiseComponentChanged(null, null, null);
				}
				if (sender.Equals(_dvFixedSize))
				{
					_splitter.Band.IsFixedSize = !_splitter.Band.IsFixedSize;
					this.RaiseComponentChanged(null, null, null);
				}
				// Cleared after one use so a later verb invocation can't act on a stale splitter.
				_splitter = null;
			}
		}
		#endregion

		#region ** implementation
		/// <summary>
		/// The code refuses inherited read-only components. Otherwise it lets the host veto,
		/// because RaiseComponentChanging throws when the change service refuses the change. The
		/// error is shown only when quiet is false.
		/// </summary>
		bool ChangesAllowed(bool quiet)
		{
			// check the designer arguments
			if (this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
				return false;

			// check with the host
			try
			{
				this.RaiseComponentChanging(null);
				return true;
			}
			catch (Exception x)
			{
				if (!quiet)
					this.DisplayError(x);
				return false;
			}
		}
		Grid GetGrid()
		{
			// get reference to C1Sizer grid from design-time control reference
			var c1s = this.Control as C1Sizer;
			return c1s == null ? null : c1s.Grid;
		}
		/// <summary>
		/// Finds the splitter under the mouse by simulating a press and release there and reading
		/// DraggingSplitter between the two calls.
		/// </summary>
		Splitter GetSplitter()
		{
			// get splitter (by dragging right where the mouse is)
			Splitter s = null;
			Grid grid = this.GetGrid();
			if (grid != null)
			{
				var pt = this.Control.PointToClient(Control.MousePosition);
				var e = new MouseEventArgs(MouseButtons.Left, 0, pt.X, pt.Y, 0);
				grid.HandleMouseDown(e);
				s = grid.DraggingSplitter;
				grid.HandleMouseUp(e);
			}
			return s;
		}
		#endregion
	}

	// designer for native C1SizerLight
	internal class SizerLightDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			string strAbout = C1Localizer.GetString("About C1Sizer...");

			Verbs.Add(new DesignerVerb(strAbout, ShowAboutBox));
		}
		void ShowAboutBox(object sender, EventArgs e)
		{
			((C1SizerLight)this.Component).ShowAboutBox();
		}
	}
}
