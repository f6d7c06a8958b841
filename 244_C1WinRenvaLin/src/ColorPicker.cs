/*
 * A drop-down colour box. The combo paints only a swatch of the current Color. Opening it shows a
 * separate ColorForm placed beside the control and then closes the native list. The combo's list
 * setup is fixed in the constructor, and the matching public properties are hidden with setters
 * that ignore writes. Colour changes go through the Color setter, which repaints and raises
 * ColorChanged. ColorChangeCommitted is raised only when other code calls
 * RaiseColorChangeCommitted.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.RenvaLin
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ColorPicker : ComboBox
    {
        /// <summary>
        /// Color.Empty means no colour is chosen: no swatch is filled and the designer does not
        /// serialize the property.
        /// </summary>
        private Color _color = Color.Empty;
        public ColorPicker()
        {
            // Owner drawing sends painting to OnDrawItem. The one-pixel drop-down height and the
            // DropDownList style keep the native list empty-looking and block typed text.
            base.DrawMode = DrawMode.OwnerDrawFixed;
            base.DropDownHeight = 1;
            base.DropDownStyle = ComboBoxStyle.DropDownList;

            // One empty placeholder item gives the combo an entry to draw and open. Its text is
            // never shown, since the swatch comes from _color.
            Items.AddRange(new object[] { "" });
        }

        #region Color
        [Category("Behavior")]
        [Description("Specifies the color displayed by the ColorPicker.")]
        public Color Color
        {
            get 
            {
                return _color;
            }
            set 
            {
	            // Assigning the same colour again does nothing: there is no repaint and no
	            // ColorChanged.
	            if(_color != value)
                {
                    _color = value;
                    // On a disposed control the value is still stored, but there is no repaint or
                    // event.
                    if (!IsDisposed)
                    {
                        Invalidate();
                        RaiseColorChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Designer convention pair: the colour is written to designer code only when it is not
        /// empty. ResetColor goes through the setter, so resetting a set colour raises
        /// ColorChanged.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColor()
        {
            return !_color.IsEmpty;
        }
        public void ResetColor()
        {
            Color = Color.Empty;
        }
        #endregion

        #region ColorChanged event
        [Category("Behavior")]
        public event EventHandler ColorChanged;
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
            {
                ColorChanged(this, e);
            }
        }
        internal void RaiseColorChanged()
        {
            OnColorChanged(EventArgs.Empty);
        }
        #endregion

        #region ColorChangeCommitted event
        [Category("Behavior")]
        public event EventHandler ColorChangeCommitted;
        protected virtual void OnColorChangeCommitted(EventArgs e)
        {
            if (ColorChangeCommitted != null)
            {
                ColorChangeCommitted(this, e);
            }
        }
        /// <summary>
        /// This class never calls this itself. The caller decides when a choice counts as
        /// committed.
        /// </summary>
        internal void RaiseColorChangeCommitted()
        {
            OnColorChangeCommitted(EventArgs.Empty);
        }
        #endregion

        #region Hidden Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public ObjectCollection Items
        {
            get { return base.Items; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public DrawMode DrawMode
        {
            get { return base.DrawMode; }
            // These setters ignore assignments, so the combo setup made in the constructor cannot
            // be changed from code or from the designer.
            set { }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public ComboBoxStyle DropDownStyle
        {
            get { return base.DropDownStyle; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public int DropDownHeight
        {
            get { return base.DropDownHeight; }
            set { }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public int DropDownWidth
        {
            get { return base.DropDownWidth; }
            set { }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public bool IntegralHeight
        {
            get { return base.IntegralHeight; }
            set { }
        }
        #endregion

        #region Overridden Methods
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            Control parent = Parent;
            if (parent != null)
            {
                Point pt = Location;
                // Location is relative to the parent, so the parent converts it to screen
                // coordinates for the popup.
                pt = parent.PointToScreen(pt);
                ColorForm frm = new ColorForm();
                Rectangle rc = new Rectangle(pt.X, pt.Y + Height, frm.Width, frm.Height);
                Rectangle rcS = Screen.FromControl(this).WorkingArea;
                // The form starts just below the control. If it would cross the bottom of the
                // working area, it flips so its bottom meets the control's top.
                if (rc.Bottom > rcS.Bottom)
                    rc.Y = pt.Y - frm.Height;
                // The right clamp runs before the left clamp, so a form wider than the screen
                // aligns to the left edge. Example: with the working area's right edge at 1920,
                // pt.X at 1800 and a form width of 300, Right is 2100, so X becomes 1620.
                if (rc.Right > rcS.Right)
                    rc.X = rcS.Right - frm.Width;
                if (rc.Left < rcS.Left)
                    rc.X = rcS.X;
                frm.Location = rc.Location;
                frm.AssignColorPicker(this);
                frm.Show();
            }
            const int CB_SHOWDROPDOWN = 0x014F;
            // CB_SHOWDROPDOWN with a zero wParam hides the native list. Posting it defers this
            // until the current drop-down handling ends, leaving only the ColorForm open. This
            // also runs when there is no parent.
            Win32.PostMessage(Handle, CB_SHOWDROPDOWN, IntPtr.Zero, IntPtr.Zero);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            if (!_color.IsEmpty)
            {
                Rectangle rc = e.Bounds;
                // The swatch is inset two pixels per side. This method paints no background of its
                // own.
                rc.Inflate(-2, -2);
                SolidBrush brush = new SolidBrush(_color);
                g.FillRectangle(brush, rc);
                brush.Dispose();
            }

            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                ControlPaint.DrawFocusRectangle(g, e.Bounds);
            }
        }
        #endregion
    }
}
