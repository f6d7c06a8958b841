/*
 * Provides designer glyphs for toolbar items. The abstract base maps an item's bounds into adorner
 * coordinates and places the floatie just below that area. It also formats status text from a
 * caption and toggles Item.Visible inside a change-property section. ToolStripUserItemGlyph wraps
 * any ToolStripItem, selects it on click and outlines it when it is the primary selection.
 * ToolStripItemGlyph wraps a preview toolbar's item info; its visibility is a flag in the
 * control's AvailablePreviewActions, and its floatie offers five buttons that each open an editing
 * form as a drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace C1.Win.FenleVel.Design
{
    internal abstract class ToolStripItemGlyphBase : PreviewGlyphBase
    {
        public ToolStripItemGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
        }
        #region Floatie
        protected override Point FloatiePosition
        {
            get
            {
                if (!HasAreas) return Point.Empty;
                // A negative LastArea means no area has been recorded yet, so the floatie anchors
                // to the first area instead.
                int index = LastArea >= 0 ? LastArea : 0;
                // The floatie is placed 2 pixels inside the area's left edge and 1 pixel above its
                // bottom. For example, an area with Left 100 and Bottom 40 gives the point (102,
                // 39), which is then converted to screen coordinates.
                Point pt = new Point(Areas[index].Left+2, Areas[index].Bottom-1);
                pt = AdornerWindowToScreen(pt);
				return pt;
            }
        }
        protected override double FloatieOpacity
        {
            get
            {
                return 1d;
            }
        }
        #endregion

        #region caption
        public override string StatusText
        {
            get
            {
                // The caption comes from the subclass: a site name, a type name or a property
                // name.
                return string.Format(DesignStrings.PrintPreviewControl.Design.ToolStripItemStatusFmt, DropDownFormCaption);
            }
        }
        #endregion

        protected override Rectangle[] GetAreas()
        {
            if (Control == null) return null;
            if (Item == null || !Item.Visible) return null;

            // Item.Bounds is relative to its owning ToolStrip. The rectangle is therefore taken
            // through screen coordinates into the control's client space before being converted to
            // adorner-window coordinates.
            Rectangle rc = Control.RectangleToClient(Item.Owner.RectangleToScreen(Item.Bounds));
            Rectangle crc = ControlToAdornerWindow(rc);
            return new Rectangle[] { crc };
        }

        /// <summary>
        /// By default there is nothing to reset and reset is not offered. ToolStripItemGlyph
        /// overrides both members.
        /// </summary>
        public virtual void Reset() { }
        public virtual bool AllowResetToDefault { get { return false; } }

        public virtual bool ItemVisible
        {
            get { return Item.Visible; }
            set
            {
                try
                {
                    // Disposing the section at the end of the using block closes it right after
                    // the assignment. Any exception is caught and shown in a message box instead
                    // of propagating to the designer.
                    using (Designer.CreateChangePropertySection(Item, "Visible", null))
                    {
                        Item.Visible = value;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }

        /// <summary>
        /// Subclasses must supply the wrapped item and the caption that StatusText formats.
        /// </summary>
        public abstract ToolStripItem Item { get; }
        public abstract string DropDownFormCaption { get; }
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
        /// Clicking anywhere on the glyph selects the wrapped item, whatever the mouse location.
        /// </summary>
        protected override System.ComponentModel.Component GetComponentForSelection(Point mouseLoc)
        {
            return _item;
        }

        protected override void InternalPaint(PaintEventArgs pe)
        {
            if (!HasAreas) return;
            // An active glyph uses the base painting. Otherwise, a black outline is drawn only
            // while this item is the designer's primary selection.
            if (Active)
            {
                base.InternalPaint(pe);
            }
            else if (Designer.PrimarySelection == _item)
            {
                Region clip = null;
                // The current clip is saved and intersected with ClipRect. It is then restored and
                // the saved region disposed after drawing, so later painting is not clipped.
                if (HasClip)
                {
                    clip = pe.Graphics.Clip;
                    pe.Graphics.SetClip(ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
                }

                for (int i = 0; i < Areas.Length; i++)
                    pe.Graphics.DrawRectangle(Pens.Black, Areas[i].Left, Areas[i].Top, Areas[i].Width - 1, Areas[i].Height - 1);

                if (HasClip)
                {
                    pe.Graphics.Clip = clip;
                    clip.Dispose();
                    clip = null;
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
                // A sited item, such as one placed on a form, reports its component name;
                // otherwise the caption falls back to the runtime type name.
                if (_item.Site != null)
                    return _item.Site.Name;
                return _item.GetType().Name;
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

        protected override C1.Util.Design.Floaties.PopupFloatie MakeFloatie()
        {
            // No floatie is built when there is no item info or no item behind it.
            if (_itemInfo == null || _itemInfo.Item == null)
                return null;

            C1.Util.Design.Floaties.PopupFloatie floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
            // Each button takes its image from FenleVelDesignerBase's static images, and its click
            // handler opens the matching editing form.
            ToolStripItem tbiText = new ToolStripButton(FenleVelDesignerBase.s_imageText);
            tbiText.Click += new EventHandler(btnEditText_Click);
            tbiText.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarTextToolTip;
            floatie.Items.Add(tbiText);

            ToolStripItem tbiImage = new ToolStripButton(FenleVelDesignerBase.s_imageImages);
            tbiImage.Click += new EventHandler(btnEditImage_Click);
            tbiImage.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarImageToolTip;
            floatie.Items.Add(tbiImage);

            ToolStripItem tbiColor = new ToolStripButton(FenleVelDesignerBase.s_imageColor);
            tbiColor.Click += new EventHandler(btnEditColor_Click);
            tbiColor.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarColorToolTip;
            floatie.Items.Add(tbiColor);

            ToolStripItem tbiLayout = new ToolStripButton(FenleVelDesignerBase.s_imageLayout);
            tbiLayout.Click += new EventHandler(btnEditLayout_Click);
            tbiLayout.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarLayoutToolTip;
            floatie.Items.Add(tbiLayout);

            ToolStripItem tbiMisc = new ToolStripButton(FenleVelDesignerBase.s_imageProps);
            tbiMisc.Click += new EventHandler(btnEditMisc_Click);
            tbiMisc.ToolTipText = DesignStrings.PrintPreviewControl.Design.ToolbarMoreToolTip;
            floatie.Items.Add(tbiMisc);

            return floatie;
        }
        protected override void OnFloatieShowing()
        {
            // The designer's main floatie is closed before this item's floatie shows, so the two
            // are not open at the same time.
            C1.Util.Design.Floaties.MainFloatie mfloat = Designer.MainFloatie;
            if (mfloat != null)
            {
                mfloat.IsOpen = false;
            }

            base.OnFloatieShowing();
        }
        protected override void OnFloatieHidden()
        {
            base.OnFloatieHidden();
        }

        /// <summary>
        /// This property sets the flag through Designer.SetValue, not through a change-property
        /// section. It then refreshes glyph positions so the layout reflects the change. For
        /// example, with current flags 6 and an action bit of 2, hiding gives 6 &amp; ~2 = 4, and
        /// showing restores 4 | 2 = 6.
        /// </summary>
        public bool ItemlVisible
        {
            get { return ((Control.AvailablePreviewActions & _itemInfo.PreviewAction) != 0); }
            set
            {
				// When this glyph is being hidden, it stops being the glyph under the mouse before
				// the flags change. After the update, it becomes the glyph under the mouse again
				// only if it was shown.
				if (Manager.GlyphUnderMouse == this && !value) Manager.GlyphUnderMouse = null;
                Designer.SetValue("AvailablePreviewActions", value
                    ? (Control.AvailablePreviewActions | _itemInfo.PreviewAction)
                    : (Control.AvailablePreviewActions & ~_itemInfo.PreviewAction));
                Manager.UpdateGlyphsPositions();
				Manager.GlyphUnderMouse = value ? this : null;
            }
        }
        private void _showToolForm(ToolStripItem item, ToolFormBase form)
        {

            // The form opens as a drop-down anchored to the floatie button that was clicked.
            Manager.ShowFormAsFloatieDropDown(this, Floatie, item, form);
        }


        private void btnToolbarsVisible_Click(object sender, EventArgs e)
        {
            _showToolForm(sender as ToolStripItem, new ToolBarForm2(Control.ToolBars));
        }
        private void btnEditText_Click(object sender, EventArgs e)
        {
            // Each click builds a new form for the same item info.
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
            // Reset restores the item's saved state through the designer host of the item's
            // toolbar.
            _itemInfo.State.Reset(_itemInfo.ToolBar.DesignerHost);
        }
        public override ToolStripItem Item
        {
            get { return _itemInfo.Item; }
        }
        public override bool AllowResetToDefault
        {
            // Reset is offered only while the item's state differs from its default.
            get { return !_itemInfo.State.IsEqual(); }
        }
        public override bool ItemVisible
        {
            get { return ((Control.AvailablePreviewActions & _itemInfo.PreviewAction) != 0); }
            set
            {
                try
                {
                    // Built-in items are shown or hidden through the control's
                    // AvailablePreviewActions flag, not through Item.Visible, so the change
                    // section is opened on that property.
                    using (Designer.CreateChangePropertySection(Control, "AvailablePreviewActions", null))
                    {
                        if (value)
                            Control.AvailablePreviewActions |= _itemInfo.PreviewAction;
                        else
                            Control.AvailablePreviewActions &= ~_itemInfo.PreviewAction;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
        }
        public override string DropDownFormCaption
        {
            get
            {
                // An item glyph without item info gets an empty caption.
                return _itemInfo != null ? _itemInfo.PropertyName : string.Empty;
            }
        }

        public FenleVelActionFlags PreviewAction { get { return _itemInfo.PreviewAction; } }

    }
}
