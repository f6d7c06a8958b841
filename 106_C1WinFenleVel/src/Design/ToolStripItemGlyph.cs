/*
 * Glyphs for individual toolbar items of the print preview control at design time. The abstract
 * base maps an item's bounds into the adorner window, places the item's floatie just below it, and
 * toggles visibility inside a designer change section. ToolStripUserItemGlyph handles an arbitrary
 * ToolStripItem: clicking selects that item, and the glyph outlines it while it is the primary
 * selection. ToolStripItemGlyph handles built-in items described by a ToolStripItemInfo. Its
 * floatie offers five buttons, each opening an editor form as a drop-down. It shows or hides its
 * item by adding or removing the item's flag in the control's AvailablePreviewActions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Util.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Util.Design.Floaties;
using C1.FenleVel;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;
using System.Resources;
using C1.FenleVel.Localization;


namespace C1.Win.FenleVel.Design
{
	internal abstract class ToolStripItemGlyphBase : PreviewGlyphBase
	{
		public abstract string DropDownFormCaption { get; }
		public abstract System.Windows.Forms.ToolStripItem Item { get; }
        protected override System.Drawing.Point FloatiePosition
        {
            get 
            {
                // With no areas the floatie has no anchor, and Point.Empty is returned.
                if (!HasAreas)
                    return Point.Empty;
                // A negative LastArea falls back to the first area. The floatie then starts 2 px
                // in from the area's left edge and overlaps its bottom edge by one pixel.
                int iArea = LastArea;
                if (iArea < 0)
                    iArea = 0;
                Point pos = new Point(Areas[iArea].Left + 2, Areas[iArea].Bottom-1);
                pos = AdornerWindowToScreen(pos);
                return pos;
            }
        }
		protected override double FloatieOpacity
		{
			get { return 1d; }
		}


		public ToolStripItemGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{}
        public override string StatusText
        {
            get
            {
				return string.Format(Strings.PrintPreviewControl.Design.ToolStripItemStatusFmt, DropDownFormCaption);
            }
        }

		protected override Rectangle[] GetAreas()
		{
			if (this.Control == null)
				return null;
			// Hidden or missing items have no area. Item.Owner is used below, so a visible item
			// must belong to a tool strip.
			if (Item == null || !Item.Visible)
				return null;
			// Item.Bounds is relative to the owning strip, so it goes strip → screen → control
			// client → adorner window.
			Rectangle a = 
				ControlToAdornerWindow(
				this.Control.RectangleToClient(
					this.Item.Owner.RectangleToScreen(this.Item.Bounds)));
			return new Rectangle[] { a };
		}

		/// <summary>
		/// Does nothing by default, and AllowResetToDefault is false by default, so only subclasses
		/// that track a default state offer a reset.
		/// </summary>
		public virtual void Reset() { }
		public virtual bool AllowResetToDefault
		{
			get { return false; }
		}


		public virtual bool ItemVisible 
		{
			get
			{
				return this.Item.Visible;
			}
			set
			{
				try
				{
					// The change section wraps the assignment so the designer records the Visible
					// change. Any failure is shown in a message box and not rethrown.
					using (Designer.CreateChangePropertySection(this.Item, "Visible", null))
					{
						this.Item.Visible = value;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
	}

	internal class ToolStripUserItemGlyph : ToolStripItemGlyphBase
	{
		private ToolStripItem _item;


		public ToolStripUserItemGlyph(FenleVelDesignerBase designer, GlyphManager manager, ToolStripItem item)
			: base(designer, manager)
		{
			_item = item;
		}

		/// <summary>
		/// Clicking this glyph selects the user's ToolStripItem itself, wherever the mouse is.
		/// </summary>
		protected override Component GetComponentForSelection(Point mouseLoc)
		{
			return _item;
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			if (!HasAreas)
				return;
			// An active glyph paints as the base class does. Otherwise the outline appears only
			// while the item is the designer's primary selection.
			if (Active)
			{ 
				base.InternalPaint(pe);
				return;
			}
			if (this.Designer.PrimarySelection == _item)
			{
				Region oldClip = null;
				if (HasClip)
				{
					oldClip = pe.Graphics.Clip;
					// Painting is limited to ClipRect, and the previous clip is restored and
					// disposed afterwards.
					pe.Graphics.SetClip(ClipRect, CombineMode.Intersect);
				}
				for (int i = 0; i < Areas.Length; i++)
				{
					// Width and height are reduced by one because DrawRectangle also paints the
					// pixel at Right and Bottom; this keeps the outline inside the area.
					pe.Graphics.DrawRectangle(Pens.Black, Areas[i].Left,
						Areas[i].Top, Areas[i].Width - 1, Areas[i].Height - 1);
				}
				if (HasClip)
				{
					pe.Graphics.Clip = oldClip;
					oldClip.Dispose();
					oldClip = null;
				}
			}
		}
		public override ToolStripItem Item
		{
			get { return _item; }
		}
		public override string DropDownFormCaption
		{
			get 
			{
				// A sited item is captioned by its component name, and an unsited one by its type
				// name.
				if (_item.Site != null)
					return _item.Site.Name;
				return (_item.GetType().Name);
			}
		}
	}
	internal class ToolStripItemGlyph : ToolStripItemGlyphBase
	{
		private C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo _itemInfo;


        public ToolStripItemGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(designer, manager)
		{
			_itemInfo = itemInfo;
		}

        protected override PopupFloatie MakeFloatie()
        {
			// Without an item there is no floatie.
			if (_itemInfo == null || _itemInfo.Item == null)
				return null;

            // Each of the five buttons opens its editor form for this item through _showToolForm,
            // anchored below the clicked button.
            PopupFloatie floatie = new PopupFloatie(this);

			ToolStripItem item1 = new System.Windows.Forms.ToolStripButton(FenleVelDesignerBase.s_imageText);
            item1.Click += new EventHandler(btnEditText_Click);
			item1.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarTextToolTip;
            floatie.Items.Add(item1);

            ToolStripItem item2 = new ToolStripButton(FenleVelDesignerBase.s_imageImages);
            item2.Click += new EventHandler(btnEditImage_Click);
			item2.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarImageToolTip;
            floatie.Items.Add(item2);

			ToolStripItem item3 = new ToolStripButton(FenleVelDesignerBase.s_imageColor);
            item3.Click += new EventHandler(btnEditColor_Click);
			item3.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarColorToolTip;
            floatie.Items.Add(item3);

			ToolStripItem item4 = new ToolStripButton(FenleVelDesignerBase.s_imageLayout);
            item4.Click += new EventHandler(btnEditLayout_Click);
			item4.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarLayoutToolTip;
			floatie.Items.Add(item4);

			ToolStripItem item5 = new ToolStripButton(FenleVelDesignerBase.s_imageProps);
			item5.Click += new EventHandler(btnEditMisc_Click);
			item5.ToolTipText = Strings.PrintPreviewControl.Design.ToolbarMoreToolTip;
			floatie.Items.Add(item5);

            return floatie;
        }
        protected override void OnFloatieShowing()
        {
            // The designer's main floatie is closed before this one opens.
            MainFloatie mainFloatie = this.Designer.MainFloatie;
            if (mainFloatie != null)
                mainFloatie.IsOpen = false;
            base.OnFloatieShowing();
        }

        protected override void OnFloatieHidden()
        {
            base.OnFloatieHidden();
        }
        public bool ItemlVisible
        {
            get
            {
                // The item counts as visible while its PreviewAction flag is set in
                // AvailablePreviewActions.
                return ((this.Control.AvailablePreviewActions & _itemInfo.PreviewAction) != 0);
            }
            set
            {
                // Before hiding, the glyph stops being the glyph under the mouse, so a hidden
                // glyph is not left marked as hovered.
                if (Manager.GlyphUnderMouse == this && !value)
                    Manager.GlyphUnderMouse = null;
                // The flag is added or removed through Designer.SetValue. For example, with
                // AvailablePreviewActions = A|B and this item's action B, false leaves A and true
                // leaves A|B unchanged.
                this.Designer.SetValue("AvailablePreviewActions",
                    value ?
                    this.Control.AvailablePreviewActions | _itemInfo.PreviewAction :
                    this.Control.AvailablePreviewActions & ~_itemInfo.PreviewAction);
                // Glyph areas are recalculated after the toolbar layout changes, and the shown
                // glyph then becomes the glyph under the mouse again.
                Manager.UpdateGlyphsPositions();
                Manager.GlyphUnderMouse = value ? this : null;
            }
        }
        private void _showToolForm(ToolStripItem item, ToolFormBase form)
        {
            Manager.ShowFormAsFloatieDropDown(this, this.Floatie, item, form);
        }


        private void btnToolbarsVisible_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarForm2(Control.ToolBars));
        }

        private void btnEditText_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarItemTextForm(_itemInfo));
        }

        private void btnEditImage_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarItemImageForm(_itemInfo));
        }

        private void btnEditColor_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarItemColorForm(_itemInfo));
        }

        private void btnEditMisc_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarItemMiscForm(_itemInfo));
        }
		private void btnEditLayout_Click(object sender, EventArgs e)
		{
			_showToolForm(sender as ToolStripItem, new ToolBarItemLayoutForm(_itemInfo));
		}

		public override void Reset()
		{
			// Restores the item's tracked state through the toolbar's designer host.
			_itemInfo.State.Reset(this._itemInfo.ToolBar.DesignerHost);
		}

		public override ToolStripItem Item
		{
			get { return _itemInfo.Item; }
		}
		public override bool AllowResetToDefault
		{
			// Reset is offered only while the tracked state differs from its default, that is,
			// while IsEqual returns false.
			get { return !_itemInfo.State.IsEqual(); }
		}
		public override bool ItemVisible
		{
			get 
			{
				return ((this.Control.AvailablePreviewActions & _itemInfo.PreviewAction)!=0);
			}
			set
			{
				try
				{
					// Same flag toggle as ItemlVisible, but made in place inside a change section
					// on AvailablePreviewActions. Errors are shown in a message box.
					using (Designer.CreateChangePropertySection(this.Control, "AvailablePreviewActions", null))
					{
						if (value)
							this.Control.AvailablePreviewActions |= _itemInfo.PreviewAction;
						else
							this.Control.AvailablePreviewActions &= ~_itemInfo.PreviewAction;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
		public override string DropDownFormCaption
		{
			get
			{
				// The property name of the item info is the caption, or an empty string without
				// item info.
				if (_itemInfo != null)
					return _itemInfo.PropertyName;
				return (string.Empty);
			}
		}

		public FenleVelActionFlags PreviewAction
		{
			get { return _itemInfo.PreviewAction; }
		}
	}

}
