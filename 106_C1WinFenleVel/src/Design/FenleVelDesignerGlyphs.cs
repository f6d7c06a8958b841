/*
 * Glyphs on the designer's adorner window that let the user edit a text property in place by
 * clicking over part of the preview control. Each subclass supplies the clickable rectangle
 * through GetAreas. It maps a region of some inner control to screen coordinates, then to the host
 * control's client area, then to adorner-window coordinates. On a click, the base class turns the
 * first rectangle back into screen coordinates and opens an InplaceTextForm over it, bound to the
 * stored property name. The tab glyph takes the first click to bring its tab to the front and
 * opens the editor only on a later click.
 */
namespace C1.Win.FenleVel.Design
{
	#region InplaceTextEditGlyphBase

	internal abstract class InplaceTextEditGlyphBase : DesignerAreaGlyph
	{
		private string _propName = string.Empty;

		#region ** constructor

		public InplaceTextEditGlyphBase(FenleVelDesignerBase designer, GlyphManager manager, string propName)
			: base(designer, manager)
		{
			_propName = propName;
		}
		#endregion

		#region ** overrides

		public override string StatusText
		{
			get { return C1.Win.FenleVel.Strings.PrintPreviewControl.Design.InplaceTextEditStatus; }
		}
		public override bool OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			// child controlls or panels?
			System.Drawing.Rectangle[] arrBounds = GetAreas();
			// A null or empty result means the host is hidden or the area is unavailable;
			// returning false leaves the click unhandled.
			if (arrBounds == null || arrBounds.Length == 0)
				return false;

			// show text editor
			InplaceTextForm form = new InplaceTextForm();
			System.Drawing.Rectangle boundsToSet = this.AdornerWindowToScreen(arrBounds[0]);
			// Grows the editor by 2 pixels on every side so it covers the target's border: screen
			// rect (10,20,100,30) becomes (8,18,104,34).
			boundsToSet.Offset(-2, -2);
			boundsToSet.Width += 4;
			boundsToSet.Height += 4;
			form.SetBounds(boundsToSet);
			form.TargetPropName = _propName;
			
			// The form's location, already set from the enlarged bounds, is handed to the manager
			// as the place to show it.
			Manager.ShowForm(this, form, form.Location);
			return true;
		}
		#endregion
	}

	#endregion
	#region InplaceChildControlTextEditGlyph

	internal class InplaceChildControlTextEditGlyph : InplaceTextEditGlyphBase
	{
		private System.Windows.Forms.Control _childControl;

		#region ** constructor

		public InplaceChildControlTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, System.Windows.Forms.Control childControl, string propName)
			: base(designer, manager, propName)
		{
			_childControl = childControl;
		}

		#endregion

		#region ** overrides
		protected override System.Drawing.Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			// child control bounds are our target
			System.Drawing.Rectangle controlBounds = new System.Drawing.Rectangle(
				System.Drawing.Point.Empty, _childControl.Size);
			// The child's own (0,0,size) rectangle goes to screen and back into the host's client
			// space, so nesting depth inside the host does not matter.
			controlBounds = _childControl.RectangleToScreen(controlBounds);
            controlBounds = Control.RectangleToClient(controlBounds);
            return new System.Drawing.Rectangle[] { ControlToAdornerWindow(controlBounds) };
		}

		#endregion
	}
	#endregion
	#region InplaceListViewCaptionTextEditGlyph

	internal class InplaceListViewCaptionTextEditGlyph : InplaceTextEditGlyphBase
	{
		private System.Windows.Forms.ListView _listView;
		private int _columnIdx = -1;

		#region ** constructor

		public InplaceListViewCaptionTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, System.Windows.Forms.ListView listView, int columnIdx, string propName)
			: base(designer, manager, propName)
		{
			_listView = listView;
			_columnIdx = columnIdx;
		}

		#endregion

		#region ** overrides
		protected override System.Drawing.Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			// column header bounds takes in account the first item rect and ordering
			System.Windows.Forms.ColumnHeader columnHeader = _listView.Columns[_columnIdx];
			// Sums the widths of the columns shown to the left of the target, going by
			// DisplayIndex rather than collection order. With B (width 80, display 0), A (width
			// 50, display 1) and the target at display 2, the offset is 130.
			int columnOffset = 0; // adjust for column ordering
			int i;
			for (i=0; i<_listView.Columns.Count; i++)
			{
				if (_listView.Columns[i].DisplayIndex < columnHeader.DisplayIndex)
					columnOffset += _listView.Columns[i].Width;
			}
			
			int itemHeight = 0;
			// The header height is read as the top of the first item's rectangle, so an empty list
			// gets one temporary item that is removed straight after measuring.
			if (_listView.Items.Count == 0)
			{
				// add one colomn item to get column header height
				_listView.SuspendLayout();
				_listView.Items.Add("dummy");
				System.Drawing.Rectangle bounds = _listView.GetItemRect(0);
				itemHeight = bounds.Top; // compute text with respect to the scroller
				_listView.Items.RemoveAt(0);
				_listView.ResumeLayout(false);
			}
			else
			{
				System.Drawing.Rectangle bounds = _listView.GetItemRect(0);
				itemHeight = bounds.Top; // compute text with respect to the scroller
			}

			// target rect
			System.Drawing.Rectangle controlBounds = new System.Drawing.Rectangle(
				0 + _listView.ClientRectangle.Left + columnOffset, 
				0, 
				columnHeader.Width, 
				itemHeight);
			controlBounds = _listView.RectangleToScreen(controlBounds);
            return new System.Drawing.Rectangle[] { ControlToAdornerWindow(Control.RectangleToClient(controlBounds)) };
		}
		#endregion
	}
	#endregion
	#region InplaceTabTextEditGlyph

	internal class InplaceTabTextEditGlyph : InplaceTextEditGlyphBase
	{
		private int _tabIdx = -1;

		#region ** constructor

		public InplaceTabTextEditGlyph(FenleVelDesignerBase designer, GlyphManager manager, int tabIdx, string propName)
			: base(designer, manager, propName)
		{
			_tabIdx = tabIdx;
		}

		#endregion

		#region ** implementation

		private System.Windows.Forms.TabControl GetTabControl()
		{
			// A tab control is only found through the print preview designer; under any other
			// designer the glyph has no area.
			C1PrintPreviewControlDesigner designer = Designer as C1PrintPreviewControlDesigner;
			if (designer == null)
				return null;

			// main tab control
			System.Windows.Forms.TabControl tcEx = designer.FindNavigationTabControl();
			// An index past the last tab yields null, so GetAreas and the click and status logic
			// treat the glyph as absent.
			if (tcEx == null || tcEx.TabCount <= _tabIdx)
				return null;

			return tcEx;
		}
		#endregion

		#region ** overrides

		protected override System.Drawing.Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;

			System.Windows.Forms.TabControl tcEx = GetTabControl();
			if (tcEx == null)
				return null;

			// tab rec
			System.Drawing.Rectangle tabRect = tcEx.GetTabRect(_tabIdx);
			tabRect = tcEx.RectangleToScreen(tabRect);
			System.Drawing.Rectangle tabBounds = this.ControlToAdornerWindow(this.Control.RectangleToClient(tabRect));
			return new System.Drawing.Rectangle[]{tabBounds};
		}

		/// <summary>
		/// The first click on an inactive tab only switches to it and selects the first control on
		/// its page. Glyph positions are then recomputed because the visible layout changed. Any
		/// exception, such as a page with no controls, reports the click as unhandled.
		/// </summary>
		public override bool OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
		{
			try
			{
				// switch tab
				System.Windows.Forms.TabControl tcEx = GetTabControl();
				if (tcEx != null && tcEx.SelectedIndex != _tabIdx)
				{
					tcEx.SelectedIndex = _tabIdx;
					object[] comps = new object[]{tcEx.SelectedTab.Controls[0]};
					this.Designer.SelectionService.SetSelectedComponents(comps, System.ComponentModel.Design.SelectionTypes.Auto);
					Manager.UpdateGlyphsPositions();
					return true;
				}

				return base.OnMouseDown (button, mouseLoc);
			}
			catch
			{
				return false;
			}
		}

		public override string StatusText
		{
			get 
			{ 
				System.Windows.Forms.TabControl tcEx = GetTabControl();
				// Mirrors the click behaviour: an inactive tab advertises switching, and the
				// selected tab shows the base editing hint.
				if (tcEx != null && tcEx.SelectedIndex != _tabIdx)
					return C1.Win.FenleVel.Strings.PrintPreviewControl.Design.ClickToSwitchToPanelStatus;
				return base.StatusText;
			}
		}
		#endregion
	}
	#endregion
}
