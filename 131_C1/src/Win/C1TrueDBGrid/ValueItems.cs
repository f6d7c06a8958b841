using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Design;

using C1.Util.Localization;


namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Contains light-wieght specialized collection of information that allows the Grid to handle
    /// translating Value/DisplayValue informatoin.
    /// </summary>
    /// <remarks>The Grid only handles translating values using the contents of it's DropDown object.
    /// anything using a Form will require you to populate this collection prior to changing presentation
    /// from Normal to ComboBox.</remarks>
    [TypeConverter(typeof(GenericTypeConverter))]
    [Editor("C1.Win.C1TrueDBGrid.Design.UIEditors.C1ValueItemUITypeEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public class ValueItems
    {
        internal C1DataColumn m_owner;

        private int m_DefaultItem = -1;
        private bool m_AnnotatePicture;
        private bool m_CycleOnClick;
        private int m_MaxComboItems = 5;
        private PresentationEnum m_Presentation;
        private bool m_Translate;
        private bool m_Validate;
        private ValueItemCollection m_values;

        private const AlignVertEnum AlignVertCenter = AlignVertEnum.Center;

        /// <summary>
        /// Constructs a new ValueItems object.
        /// </summary>
        internal ValueItems()
        {
            m_values = new ValueItemCollection(this);
        }

        /// <summary>
        /// Constructs a new ValueItems object and attaches it to it's owner (Column).
        /// </summary>
        /// <param name="owner">The owning Column.</param>
        internal ValueItems(C1DataColumn owner)
        {
            m_values = new ValueItemCollection(this);
            m_owner = owner;
        }

        /// <summary>
        /// Overrides default <see cref="System.Object.ToString"/> behavior to display ValueItems presentation.
        /// </summary>
        /// <returns>The Presentation as a string.</returns>
        public override string ToString()
        {
            return m_Presentation.ToString();
        }

        /// <summary>
        /// Called by deserializer to properly attach ValueItems and ValueItem objects.
        /// </summary>
        /// <param name="owner">The owner C1DataColumn object.</param>
        internal void Attach(C1DataColumn owner)
        {
            m_owner = owner;
            m_values.Attach(this);
            _setPresentation(m_Presentation);
        }

        /// <summary>
        /// Indirectly called by ValueItemCollection on insert or remove operation.
        /// </summary>
        internal void OnChanged()
        {
            if (m_owner != null) 
            {
                m_owner.OnChanged();
            }
        }

        /// <summary>
        /// Tests whether Presentation is a combobox.
        /// </summary>
        /// <returns></returns>
        internal bool hasCombo()
        {
            return (m_Presentation == PresentationEnum.ComboBox) || (m_Presentation == PresentationEnum.SortedComboBox);
        }

        /// <summary>
        /// Maps display text back to a stored value, matching display values by their ToString.
        /// When that fails and the drop-down translates values, a non-empty drop-down result is
        /// cached as a new item, so the collection grows as a side effect. Otherwise the input is
        /// returned unchanged.
        /// </summary>
        internal String getValue(string dispValue)
        {
            foreach (ValueItem vi in m_values)
            {
                if (vi.DisplayValue != null)
                {
                    if(vi.DisplayValue.ToString() == dispValue)
                        return vi.Value;
                }
            }

            if (m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
            {
                string val = m_owner.DropDown.getUnderlyingValue(dispValue);
                if (val.Length > 0)
                {
                    ValueItem vi = new ValueItem(val, dispValue);
                    m_owner.ValueItems.Values.Add(vi);
                    return val;
                }
            }
            return dispValue;
        }

        /// <summary>
        /// Same lookup as getValue above, but reports whether a translation was found. On failure
        /// value is the input itself.
        /// </summary>
        internal bool getValue(string dispValue, out string value)
        {
            foreach (ValueItem vi in m_values)
            {
                if (vi.DisplayValue != null)
                {
                    if (vi.DisplayValue.ToString() == dispValue)
                    {
                        value = vi.Value;
                        return true;
                    }
                }
            }

            if (m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
            {
                string val = m_owner.DropDown.getUnderlyingValue(dispValue);
                if (val.Length > 0)
                {
                    ValueItem vi = new ValueItem(val, dispValue);
                    m_owner.ValueItems.Values.Add(vi);
                    value = val;
                    return true;
                }
            }
            value = dispValue;
            return false;
        }


        /// <summary>
        /// Returns the ValueItem corresponding to the supplied underlying value.
        /// </summary>
        /// <param name="Value">The supplied underlying value to be translated.</param>
        /// <returns></returns>
        internal ValueItem TranslateValue(string Value)
        {
            ValueItem Target = null;
			
            foreach (ValueItem vi in m_values)
            {
                if (vi.Value == Value)
                {
                    Target = vi;
                }
            }

            if (Target == null && m_owner.DropDown != null && m_owner.DropDown.ValueTranslate)
            {
                string val = m_owner.DropDown.getTranslatedValue(Value);
                if (val.Length > 0)
                {
                    Target = new ValueItem(Value, val);
                    m_owner.ValueItems.Values.Add(Target);
                }
            }

            if (Target == null && m_DefaultItem != -1)
            {
                Target = (ValueItem) m_values[m_DefaultItem];
            }
            return Target;
        }


        /// <summary>
        /// Returns the next ValueItem in the list corresponding to the supplied underlying value.
        /// </summary>
        /// <param name="Value">The supplied underlying value to be translated.</param>
        /// <returns></returns>
        internal ValueItem FindNextSwitchable(string Value)
        {
            ValueItem Target = null;
			
            foreach (ValueItem vi in m_values)
            {
                if (vi.Value == Value)
                {
                    Target = vi;
                }
            }

            if (Target == null && m_DefaultItem != -1)
            {
                Target = (ValueItem) m_values[m_DefaultItem];
            }
            else if (Target != null)
            {
                int idx = m_values.IndexOf(Target);

                if (idx < m_values.Count - 1)
                {
                    Target = (ValueItem) m_values[idx+1];
                }
                else if (m_CycleOnClick)
                {
                    Target = (ValueItem) m_values[0];
                }
                else
                {
                    Target = null;
                }
            }
            else if (m_values.Count > 0)
            {
                Target = (ValueItem) m_values[0];
            }

            return Target;
        }

        private void CenterRectV(ref Rectangle Source, ref Rectangle Measure, AlignVertEnum Alignment)
        {
            switch (Alignment)
            {
                case AlignVertEnum.Top:
                    Source.Y = Measure.Top;
                    break;

                case AlignVertEnum.Center:
                    // The +1 nudges the centred box one pixel down. Integer division rounds odd
                    // leftover space down before that.
                    Source.Y = Measure.Top + (Measure.Height - Source.Height)/2 + 1;
                    break;

                case AlignVertEnum.Bottom:
                    Source.Y = Measure.Bottom - Source.Height;
                    break;
            }
        }

        private void CenterRectH(ref Rectangle Source, ref Rectangle Measure, AlignHorzEnum Alignment, int centerShift = 0)
        {
            switch (Alignment)
            {
                case AlignHorzEnum.Near:
                    Source.X = Measure.Left;
                    break;
                case AlignHorzEnum.Far:
                    Source.X = Measure.Right - Source.Width;
                    break;
                case AlignHorzEnum.General:
                case AlignHorzEnum.Center:
                    // General alignment is treated as Center. centerShift moves only centred
                    // boxes.
                    Source.X = Measure.Left + (Measure.Width - Source.Width)/2 + centerShift;
                    break;
            }
        }

        internal void Draw(Graphics g, string Value, Rectangle r, Style style, bool editable, int centerShift = 0)
        {
            if (m_Presentation == PresentationEnum.RadioButton)
            {
                DrawRadioValues(g, Value, r, style);
            }
            else if (m_Presentation == PresentationEnum.CheckBox)
            {
                DrawCheckboxValue(g, Value, r, style, editable, centerShift);
            }
            else
            {
                DrawValue(g, Value, r, style);
            }
        }

        private object getDisplayValue(ValueItem vi)
        {
            if (Translate)
                return vi.DisplayValue;
            else
                return vi.Value;
        }
     	
        /// <summary>
        /// Lays out one rectangle per value item for the RadioButton presentation, relative to the
        /// cell's top-left corner. Drawing and hit testing both call this, so a click always maps
        /// to the same rectangle that was painted.
        /// </summary>
        internal Point calcRadioRects(Graphics g, Style style, Rectangle cellRect, out List<Rectangle> radioRects)
        {
            radioRects = new List<Rectangle>(m_values.Count);
            for (int i = 0; i < m_values.Count; ++i)
                radioRects.Add(Rectangle.Empty); //prealloc
            // Number of radio rows that fit: each row takes the font height plus 2 pixels, so a
            // 40-pixel cell with a 13-pixel font gives 40 / 15 = 2 rows. NoWrap forces a single
            // row, and a cell shorter than one row still gets one row.
            int rows_count = cellRect.Height / (style.Font.Height + 2);
            if (style.Wrap == TextWrapping.NoWrap)
                rows_count = 1;
            if (rows_count < 1) rows_count = 1;

            int max_width = 0;
            Rectangle r = Rectangle.Empty;

            for (int i = 0; i < m_values.Count; i++)
            {
                object obj = getDisplayValue(m_values[i]);
                if (obj == null)
                    obj = "";
                Size sz = Size.Empty;
                if (obj is System.Drawing.Image)
                {
                    sz.Width = (obj as System.Drawing.Image).Width;
                    sz.Height = (obj as System.Drawing.Image).Height;
                }
                else
                {
                    // An empty display value still takes the height of one measured character and
                    // zero width, so blank items keep their row height and stay hit-testable.
                    if (obj.ToString() == "")
                    {
                        SizeF sz2 = g.MeasureString("X", style.Font);
                        sz.Width = 0;
                        sz.Height = (int) sz2.Height;
                    }
                    else
                    {
                        SizeF sz2 = g.MeasureString(obj.ToString(), style.Font);
                        sz.Width = (int) sz2.Width;
                        sz.Height = (int) sz2.Height;
                    }
                }
                // Adds 2 pixels of height and 1 of width around the measured content. In a single
                // row the 14 pixels added next are the button glyph plus its gap, and drawing
                // later shifts the text right by the same 14.
                sz.Height += 2; 
                sz.Width += 1; 
                if (rows_count == 1)
                {
                    r.Width = sz.Width + 14;
                    r.Height = sz.Height;
                    radioRects[i] = r;
                    // In a single row the rectangles sit side by side: each one starts at the
                    // right edge of the one before.
                    r.X = r.Right;
                }
                else
                {
                    if (sz.Width > max_width)
                        max_width = sz.Width;
                }
            }
            if (rows_count != 1)
            {
                // With several rows every rectangle gets the widest item's width, so the columns
                // line up.
                max_width += 14;
                int max_y = 0;
                int w = style.Font.Height + 1;
                for (int i = 0; i < m_values.Count; ++i)
                {
                    r.Width = max_width;
                    r.Height = w;
                    if (r.Bottom > max_y)
                        max_y = r.Bottom;

                    radioRects[i] = r;
                    r.Y += w;
                    // When the next rectangle would pass the bottom of the cell, layout wraps to
                    // the top of the next column. Because this check runs after the rectangle is
                    // placed, an item taller than the cell is still placed before the wrap.
                    if (r.Bottom > cellRect.Height)
                    {
                        r.Y = 0; r.X += max_width;
                    }
                }
                // Turns r into the bounding box of the whole layout so the alignment offset below
                // can use r.Right and r.Bottom.
                r.Height = max_y - r.Top;
            }
            else if (radioRects.Count > 0)
            {
                r.X = radioRects[0].X;
                r.Y = radioRects[0].Y;
                r.Width = radioRects[radioRects.Count - 1].Right - r.X;
                r.Height = radioRects[0].Height;
            }

            // The returned point is the shift that applies Center or Far alignment inside the
            // cell. It stays at zero when the layout is as large as the cell or larger, so
            // oversized layouts are always pinned to the top-left. The rectangles are relative to
            // the cell, so callers add the cell origin and this shift.
            Point p = Point.Empty;
            if (r.Right < cellRect.Width)
            {
                if (style.HorizontalAlignment == AlignHorzEnum.Center)
                    p.X = (cellRect.Width - r.Right) / 2;
                else if (style.HorizontalAlignment == AlignHorzEnum.Far)
                    p.X = cellRect.Width - r.Right;
            }

            if (r.Bottom < cellRect.Height)
            {
                if (style.VerticalAlignment == AlignVertEnum.Center)
                    p.Y = (cellRect.Height - r.Bottom) / 2;
                else if (style.VerticalAlignment == AlignVertEnum.Bottom)
                    p.Y = cellRect.Height - r.Bottom;
            }

            return p;
        }

        internal int drawRadioInternal(Graphics g, string val, /* boundaries for drawing */ Rectangle cellRect, /* style for override color*/ Style style, bool useXpTheme )
        {
            int rowIdx = -1;
            // With no items there is nothing to lay out, so the raw value is drawn as text. The
            // return value is always -1.
            if (m_values.Count < 1)
            {
                style.Draw(g,cellRect, val);
                return rowIdx;
            }

            // Clips drawing to the cell so wide or wrapped layouts do not paint over neighbouring
            // cells. The previous clip is restored before the region is disposed.
            using (Region oldclip = g.Clip)
            {
                RectangleF clip = g.ClipBounds;
                clip.Intersect(cellRect);
                g.SetClip(clip);

                List<Rectangle> radioRects;
                Point sh = calcRadioRects(g, style, cellRect, out radioRects);
                ValueItem selectedValue = TranslateValue(val);
                // An untranslatable value marks the default item as checked when a default is set.
                if (selectedValue == null && DefaultItem != -1)
                    selectedValue = m_values[DefaultItem];
                for (int i = 0; i < m_values.Count; i++)
                {
                    Rectangle rb = radioRects[i];
                    rb.Y += cellRect.Top + sh.Y;
                    rb.X += cellRect.Left + sh.X;
                    ButtonState state = ButtonState.Normal;
                    if (m_values[i] == selectedValue)
                        state = ButtonState.Checked;
                    Rectangle radioRect = rb;
                    // The button glyph is a fixed 13x13 square, centred vertically when the row is
                    // taller.
                    radioRect.Width = 13;
                    radioRect.Height = 13;
                    if (radioRect.Height < rb.Height)
                        radioRect.Y += (rb.Height - radioRect.Height) / 2;
                    if (useXpTheme && C1XpTheme.Available)
                    {
                        ThemeStateEnum ts = ThemeStateEnum.Normal;
                        Point mp = Control.MousePosition;
                        // Hot and pressed theme states come from the current mouse position,
                        // converted to the grid's client coordinates, and from the live button
                        // state. Because of this, what is painted depends on when the repaint
                        // happens.
                        Point mpc = m_owner.m_owner.PointToClient(mp);
                        bool contains = radioRect.Contains(mpc);
                        if (contains)
                        {
                            ts = ThemeStateEnum.Hot;
                            if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
                            {
                                ts = ThemeStateEnum.Pressed;
                            }
                        }
                        System.Windows.Forms.CheckState cs = CheckState.Unchecked;
                        if (state == ButtonState.Checked)
                            cs = CheckState.Checked;
                        m_owner.m_owner._theme.DrawRadioButton(g,radioRect, ts, cs);
                    }
                    else
                    {
                        radioRect.Width += 1;
                        ControlPaint.DrawRadioButton(g,radioRect, ButtonState.Flat |
                        state);
                    }
                    object display = getDisplayValue(m_values[i]);
                    if (display == null)
                        display = "";
                    rb.X += 14;
                    rb.Width -= 14;
                    if (display is System.Drawing.Image)
                        g.DrawImage(display as System.Drawing.Image, rb);
                    else
                    {
                        Brush brush = new SolidBrush(style.ForeColor);
                        g.DrawString(display.ToString(), style.Font, brush, rb);
                        brush.Dispose();
                    }
                }
                g.Clip = oldclip;
            }
            return rowIdx;
        }
        
        
        internal void DrawRadioValues(Graphics g, string Value, Rectangle Bounds, Style style)
        {
            // When _redrawHit is set, the cell background is not painted again and only the glyphs
            // are drawn over it.
            if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
            {
                style.Render(g,Bounds, "");
            }   
           
            // The cell padding is removed before layout. Hit testing in getHitTarget gets the
            // bounds from its caller, so both must use the same inner rectangle or clicks will
            // miss the painted buttons.
            System.Drawing.Printing.Margins m = style.Padding;
            Bounds = new Rectangle(Bounds.X + m.Left, Bounds.Y + m.Top, Bounds.Width - (m.Left + m.Right),
                Bounds.Height - (m.Top + m.Bottom));
            drawRadioInternal(g, Value,Bounds,style, true);
        }

        internal void DrawValue(Graphics Graphics, string Value, Rectangle Bounds, Style style)
        {
            object ToDraw = null;
            ValueItem Target = TranslateValue(Value);
        
            if (Target != null)
            {
                ToDraw = getDisplayValue(Target);
            } 
            else if (DefaultItem != -1 && DefaultItem < m_values.Count)
            {
                Target = (ValueItem) m_values[DefaultItem];
                ToDraw = getDisplayValue(Target);
            }
            else
            {
                ToDraw = Value;
            }
        
            string s = "";
            if (ToDraw is Image)
            {
                style.ForegroundImage = (System.Drawing.Image)ToDraw;

                // AnnotatePicture draws the raw underlying value as text beside the image, not the
                // display value.
                if(AnnotatePicture)
                {
                    s = Value;
                }
            }
            else
            {
                // A non-image display value is cast to string, so display values that are neither
                // Image nor string would throw here.
                s = (string)ToDraw;
            }

            Styles.DrawCellFlags flags = Styles.DrawCellFlags.All;

            // With a Control-coloured background and no gradient, the cell background fill is
            // skipped and only the border and content are drawn.
            if (style.BackColor == SystemColors.Control && style.GradientMode == GradientModeEnum.None)
            {
                flags = Styles.DrawCellFlags.Border | Styles.DrawCellFlags.Content;
            }

            style.Draw(Graphics, Bounds, s, flags);
        }

        /// <summary>
        /// Case-insensitive: "true", "1" and "yes" count as checked. Anything else, including an
        /// empty string, is unchecked. A null value throws.
        /// </summary>
        internal static bool ValueAsBool(string value)
        {
            value = value.ToLower();
            return (value == "true" || value == "1" || value == "yes");
        }

        //DrawCheckboxValue draws checkbox
        internal void DrawCheckboxValue(Graphics Graphics, string Value, Rectangle Bounds, Style style, bool editable, int centerShift = 0)
        {
            if (!m_owner.m_owner.m_views.CurrentView._redrawHit)
            {
                style.Render(Graphics, Bounds, "");
            }   
            ValueItem Target = TranslateValue(Value);

            //width and height
            int boxWidth  = Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Width);
            int boxHeight = Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Height);

            if (boxHeight == 0 || boxWidth == 0)
                return;

            //calculate Cell margins
            System.Drawing.Printing.Margins m = style.Padding;
            Bounds = new Rectangle(Bounds.X + m.Left, Bounds.Y + m.Top, Bounds.Width - (m.Left + m.Right),
                Bounds.Height - (m.Top + m.Bottom));

            Rectangle boxBounds = new Rectangle(Bounds.X, Bounds.Y, 
                boxWidth, boxHeight);

            // Compute the vertical location based on Alignment property of the Style object.
            CenterRectV(ref boxBounds, ref Bounds, style.VerticalAlignment);

            // Compute the Horizontal location based on Alignment property of the Style object.
            CenterRectH(ref boxBounds, ref Bounds, style.HorizontalAlignment, centerShift);

            if (boxBounds.Width < 0 || boxBounds.Height < 0)
            {
                return;
            }

            string DisplayValue;

            // A string display value decides the check state when one is found, otherwise the raw
            // value does. The literal "INDETERMINATE" in any letter case gives the third state.
            if (Target != null && Target.DisplayValue is string)
            {
                DisplayValue = ((string)Target.DisplayValue).ToUpper();
            }
            else 
            {
                DisplayValue = Value.ToUpper();
            }
            
            ButtonState state;
            if (DisplayValue == "INDETERMINATE")
            {
                state = ButtonState.Checked | ButtonState.Inactive;
            }
            else if (!ValueAsBool(DisplayValue))
            {
                state = ButtonState.Normal;
            }
            else
            {
                state = ButtonState.Checked;
            }

            // Locked styles and non-editable cells are drawn inactive. In themed mode the same
            // condition forces the Disabled state below.
            if (style.Locked || !editable)
            {
                state |= ButtonState.Inactive;
            }

            if (C1XpTheme.Available)
            {
                ThemeStateEnum ts = ThemeStateEnum.Normal;
                Point p = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                Point pf = m_owner.m_owner.PointToClient(p);
                // The hot area is inset by 1 pixel on each side of the box.
                Rectangle rec = new Rectangle(boxBounds.Left + 1, boxBounds.Top + 1, boxWidth - 2, boxHeight - 2);
                bool contains = rec.Contains(pf);
                if (contains)
                {
                    ts = ThemeStateEnum.Hot;
                    if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
                    {
                        ts = ThemeStateEnum.Pressed;
                    }
                }

                System.Windows.Forms.CheckState cs = CheckState.Checked;
                if (DisplayValue == "INDETERMINATE")
                    cs = CheckState.Indeterminate;
                else if (!ValueAsBool(DisplayValue))
                    cs = CheckState.Unchecked;

                if (style.Locked || !editable)
                {
                    ts = ThemeStateEnum.Disabled;
                }

                m_owner.m_owner._theme.DrawCheckBox(Graphics, boxBounds, ts, cs);
            }
            else
            {
                ControlPaint.DrawCheckBox(Graphics, boxBounds, ButtonState.Flat | state);
            }
        }

        /// <summary>
        /// Only RadioButton and CheckBox presentations have clickable targets. Every other
        /// presentation returns false.
        /// </summary>
        internal bool hitTest(Point p, Rectangle bounds, Graphics g, Style style, int centerShift = 0)
        {
            bool ret = false;
            switch (m_Presentation)
            {
                case PresentationEnum.RadioButton:
                    ret = (getHitTarget(p.X, p.Y, bounds, g, style) != null);
                    break;
                case PresentationEnum.CheckBox:
                    ret = hitTestCheckBox(p, bounds, g, style, centerShift);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Must repeat DrawCheckboxValue's box geometry, alignment and centerShift included, so
        /// that clicks match the painted box. This uses style.innerRect in place of the explicit
        /// padding arithmetic there.
        /// </summary>
        internal bool hitTestCheckBox(Point p, Rectangle Bounds, Graphics g, Style style, int centerShift = 0)
        {
            if (m_Presentation == PresentationEnum.CheckBox)
            {

                Bounds = style.innerRect(Bounds);

                //width and height
                int boxWidth  = Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Width);
                int boxHeight = Math.Min(System.Windows.Forms.SystemInformation.VerticalScrollBarArrowHeight, Bounds.Height);

                if (boxHeight == 0 || boxWidth == 0)
                    return false;

                Rectangle boxBounds = new Rectangle(Bounds.X, Bounds.Y, 
                    boxWidth, boxHeight);

                // Compute the vertical location based on Alignment property of the Style object.
                CenterRectV(ref boxBounds, ref Bounds, style.VerticalAlignment);

                // Compute the Horizontal location based on Alignment property of the Style object.
                CenterRectH(ref boxBounds, ref Bounds, style.HorizontalAlignment, centerShift);


                if (boxBounds.Contains(p)) return true ;
            }

            return false;
        }
        /// <summary>
        /// Returns the value item whose whole radio rectangle, glyph and label together, contains
        /// the point, or null. The point must be in the same coordinates as cellRect.
        /// </summary>
        internal ValueItem getHitTarget(int Xpos, int Ypos, Rectangle cellRect, Graphics g, Style style)
        {
            ValueItem ret = null;

            List<Rectangle> radioRects;
            Point sh = calcRadioRects(g, style, cellRect, out radioRects);
            for (int i = 0; i < m_values.Count; i++)
            {
                Rectangle rb = radioRects[i];
                rb.Y += cellRect.Top + sh.Y;
                rb.X += cellRect.Left + sh.X;
                if (rb.Contains(Xpos, Ypos))
                {
                    ret = m_values[i];
                    break;
                }
            }
            return ret;
        }
        //notifies the control that items need to be repainted
        private void CallRepaintHandler()
        {
            m_owner.OnChanged();
        }

        #region properties

        /// <summary>
        /// AnnotatePicture specifies whether associated value will be rendered along with a picture, ie,
        /// DisplayValue or both the DisplayValue and Value properties of a ValueItem.
        /// </summary>
        /// <value>True if both Picture and ValueItem are displayed, false if only Picture is displayed.</value>
        /// <remarks>This property is used when you wish to display a picture (image) for a particular ValueItem.</remarks>
        [XmlAttribute, DefaultValue(false), C1Description("True to display both value and display value.")]
        public bool AnnotatePicture
        {
            get
            {
                return m_AnnotatePicture;
            }
            set
            {
                if (m_AnnotatePicture == value) 
                {
                    return;
                }
                m_AnnotatePicture = value;

                CallRepaintHandler();
            }
        }


        /// <summary>
        /// CycleOnClick specifies whether or not cell values are cycled through when clicking on
        /// a cell.
        /// </summary>
        [XmlAttribute, DefaultValue(false), C1Description("Sets or retrieves whether user can cycle through values by clicking on a cell in the column.") ]
        public bool CycleOnClick
        {
            get
            {
                return m_CycleOnClick;
            }
            set
            {
                m_CycleOnClick = value;
            }
        }

        /// <summary>
        /// DefaultItem specifies the cell value to use for any ValueItem that cannot be
        /// translated.
        /// </summary>
        /// <value>The index of the default item, or -1 if no default is set.</value>
        [XmlAttribute, DefaultValue(-1), C1Description("Sets or retrieves the index of default ValueItem or -1 if no default.")]
        public int DefaultItem
        {
            get
            {
                return m_DefaultItem;
            }
            set
            {
                if (m_DefaultItem == value)
                {
                    return;
                }

                // The range check runs only once the column is attached to a grid, so deserialized
                // values are not checked until later. Negative values other than -1 are not
                // rejected.
                if (m_owner != null && m_owner.m_owner != null &&  value > m_values.Count - 1)
                {
                    throw new ArgumentOutOfRangeException(C1Localizer.GetString("InvalidArgument"));
                }

                m_DefaultItem = value;

                CallRepaintHandler();
            }
        }

        /// <summary>
        /// The rows a combo drop-down of the items shows: the rows asked for (or MaxComboItems when none are), never
        /// more than there are items.
        /// </summary>
        internal int GetComboBoxDisplayRows(int rows)
        {
            int max = rows > 0 ? rows : MaxComboItems;
            return Math.Max(1, Math.Min(max, Values.Count));
        }

        /// <summary>
        /// MaxComboItems specifies the maximum number of items to display when
        /// presentation mode is combobox.
        /// </summary>
        /// <remarks>This value is ignored if Presentation is not combobox.</remarks>
        [XmlAttribute, DefaultValue(5), C1Description("Sets or retrieves the maximum number of visible rows displayed in a dropdown combobox.")]
        public int MaxComboItems
        {
            get
            {
                return m_MaxComboItems;
            }
            set
            {
                m_MaxComboItems = value;
            }
        }

        /// <summary>
        /// Turns the column's combo on or off only when moving into or out of a combo presentation.
        /// Requires m_owner to be set, which is why Attach calls this again after deserialization.
        /// </summary>
        private void _setPresentation(PresentationEnum p)
        {
            PresentationEnum Val = m_Presentation;

            m_Presentation = p;
            
            if (m_Presentation == PresentationEnum.ComboBox ||
                m_Presentation == PresentationEnum.SortedComboBox)
            {
                m_owner.setCombo(true);
            }
            else
            {
                if (Val == PresentationEnum.ComboBox ||
                    Val == PresentationEnum.SortedComboBox)
                {
                    m_owner.setCombo(false);
                }
            }            
        }

        /// <summary>
        /// Presentation specifies how ValueItems are to be drawn.
        /// </summary>
        /// <value>The ValueItems presentation mode.</value>
        /// <remarks>This property determines whether ValueItems will be rendered normally, as
        /// a CheckBox or as a node-collection of RadioButtons.</remarks>
        [XmlAttribute, DefaultValue(PresentationEnum.Normal), C1Description("Sets or retrieves how ValueItems are displayed.")]
        public PresentationEnum Presentation
        {
            get
            {
                return m_Presentation;
            }
            set
            {

                if (m_Presentation != value)
                {
                    _setPresentation(value);
                    CallRepaintHandler();
                }

            }
        }



        /// <summary>
        /// Translate specifies whether column values will be translated using the
        /// ValueItems or not.
        /// </summary>
        /// <value>True if Values are to be translated, otherwise false.</value>
        [XmlAttribute, DefaultValue(false), C1Description("Sets or retrieves whether or not data values in the column are translated using ValueItems.") ]
        public bool Translate
        {
            get
            {
                return m_Translate;
            }
            set
            {

                if (m_Translate != value)
                {
                    m_Translate = value;
                    // The column filter is cleared because filtering depends on whether values are
                    // translated.
                    m_owner._filter = null;

                    CallRepaintHandler();
                }
            }
        }

        /// <summary>
        /// Validate specifies whether input values are validated using the
        /// ValueItems.
        /// </summary>
        /// <value>True to validate values, otherwise false.</value>
        [XmlAttribute, DefaultValue(false), C1Description("Sets or retrieves whether input values are validated using the ValueItemCollection.") ]
        public bool Validate
        {
            get
            {
                return m_Validate;
            }
            set
            {
                m_Validate = value;
            }
        }


        /// <summary>
        /// Specifies the actual ValueItems.
        /// </summary>
        /// <value>The collection of ValueItems associated with this column.</value>
        [C1Description("Returns a collection of Value/DisplayValue pairs.") ]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValueItemCollection Values
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Util.Xml.Serialization.CollectionElementType(typeof(ValueItem))]
        [Util.Xml.Serialization.TypeSerialization(Util.Xml.Serialization.TypeSerialization.FullName)]
        protected ValueItemCollection internalValues
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }

        #endregion
    } // ValueItems

    /// <summary>
    /// Holds translated column values.
    /// </summary>
    [Editor("C1.Win.C1TrueDBGrid.Design.UIEditors.C1ValueListUITypeEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public class ValueItemCollection : System.Collections.CollectionBase
    {
        internal ValueItems m_owner;

        /// <summary>
        /// Constructs a ValueItemCollection object
        /// </summary>
        public ValueItemCollection()
        {

        }
        /// <summary>
        /// Constructs a ValueItemCollection object and attaches it to it's owner.
        /// </summary>
        /// <param name="owner">The ValueItems object that will reference it.</param>
        internal ValueItemCollection(ValueItems owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Called by deserializer to reconstitute relationship.
        /// </summary>
        /// <param name="owner">The owner ValueItems object.</param>
        internal void Attach(ValueItems owner)
        {
            m_owner = owner;

            foreach(ValueItem vi in this)
            {
                vi.Attach(m_owner);
            }
        }

        /// <summary>
        /// Indexed access to the collection.
        /// </summary>
        public ValueItem this[int index]
        {
            get 
            {
                // Out-of-range reads return null rather than throwing. Writes still throw.
                if (index < 0 || index > InnerList.Count - 1)
                    return null;
                return (ValueItem) InnerList[index] ;
            }
            set 
            {
                InnerList[index] = value ;
            }
        }

        /// <summary>
        /// Inserts a ValueItem into this collection.
        /// </summary>
        /// <param name="vi">The ValueItem to be inserted into this collection.</param>
        /// <returns>The index into the collection where the ValueItem was added.</returns>
        public int Add(ValueItem vi)
        {
            // Add bypasses CollectionBase's OnInsert, so the owner is set here by hand, as
            // Insert does.
            vi.m_owner = m_owner;
            return InnerList.Add(vi);
        }

        /// <summary>
        /// Called internally on Insert operation to provide linkage between
        /// ValueItems and their owners.
        /// </summary>
        /// <param name="index">The index where inserted.</param>
        /// <param name="value">The inserted ValueItem.</param>
        protected override void OnInsert(int index, object value)
        {
            ((ValueItem)value).m_owner = m_owner;
        }

        /// <summary>
        /// Inserts a ValueItem into this collection.
        /// </summary>
        /// <param name="index">The index where the ValueItem is to be added.</param>
        /// <param name="vi">The ValueItem to be added.</param>
        public void Insert(int index, ValueItem vi) 
        {
            vi.m_owner = m_owner;
            InnerList.Insert(index, vi);
        }

        /// <summary>
        /// Returns the integer index of the given ValueItem, or -1 if not found.
        /// </summary>
        /// <param name="vi">The ValueItem to be found.</param>
        /// <returns>The collecion index of given ValueItem or -1 if not found.</returns>
        public int IndexOf(ValueItem vi)
        {
            return InnerList.IndexOf(vi);
        }
    }// ValueItemCollecion

    /// <summary>
    /// Holds translation values for a given column object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ValueItem
    {
        internal ValueItems m_owner;

        private string m_Value;
        private object m_DisplayValue;
 
        private int m_imgIdx = 0;

        private void OnChanged()
        {
            if (m_owner != null) 
            {
                m_owner.OnChanged();
            }
        }

        /// <summary>
        /// Constructs a ValueItem object.
        /// </summary>
        public ValueItem()
        {
            m_Value = "";
            m_DisplayValue = "";
        }

        /// <summary>
        /// Constructs a ValueItem object.
        /// </summary>
        /// <param name="value">The raw value</param>
        /// <param name="displayValue">It's formatted value.</param>
        public ValueItem(string value, object displayValue)
        {
            m_Value = value;
            m_DisplayValue = displayValue;
        }

        /// <summary>
        /// Called to reattach ValueItem to it's owning ValueItems object.
        /// </summary>
        /// <param name="owner">The owning ValueItems object.</param>
        internal void Attach(ValueItems owner)
        {
            m_owner = owner;

        // Needs the full ownership chain item to ValueItems to column to grid frame to be set.
        // Index 0 means no image, so the image at position 0 of m_propImages can never be
        // restored.
        C1.Win.C1TrueDBGrid.BaseGrid.Frame f =  m_owner.m_owner.m_owner;
          if (m_imgIdx != 0)
          {
              m_DisplayValue = f.m_propImages[m_imgIdx];
          }
        }

        /// <summary>
        /// Provides helpful string to display in values collection editor.
        /// </summary>
        /// <returns>String value.</returns>
        public override string ToString()
        {
            string s = m_Value;

            if (m_DisplayValue != null)
            {
                s = s + " (" + m_DisplayValue.ToString() + ")";
            }
            return s;
        }
        #region properties
 
        /// <summary>
        /// Specifies the Value component of the ValueItem.
        /// </summary>
        /// <value>Value property is what is passed into the column's ApplyUpdate method when in
        /// non-translation mode.</value>
        /// <remarks>This value is what is actually posted back to the database on update.</remarks>
        [XmlAttribute, C1Description("Sets or retrieves the raw (untranslated) value of this item.")]
        public string Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Specifies the DisplayValue component of the ValueItem.
        /// </summary>
        /// <value>DisplayValue property is what is passed into the column's ApplyUpdate method when in
        /// translation mode.</value>
        /// <remarks>This value is what is actually bound to the underlying datasource by the grid.</remarks>        
        [TypeConverter(typeof(BitmapTypeConverter))]
        [Editor("System.Drawing.Design.ImageEditor, System.Drawing.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Sets or retrieves the formatted (display) value of this item.") ]
        public object DisplayValue
        {
            get
            {
                return m_DisplayValue;
            }
            set
            {
                if (m_DisplayValue != value)
                {
                    m_DisplayValue = value;
                    OnChanged();

                }
                    
            }
        }

		[XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
      [DefaultValue(0)]
      protected int ImgIdx
      {
          // The getter serializes the image as its position in the frame's image list. Reading it
          // also overwrites m_imgIdx and throws when the item is unattached and holds an image.
          get
          {
              m_imgIdx = 0;
              if (m_DisplayValue is Image)
              {
                  Image imgRef = m_DisplayValue as Image;
                
                  m_imgIdx = m_owner.m_owner.m_owner.m_propImages.IndexOf(imgRef);
              }
              return m_imgIdx;
          }
          set
          {
              m_imgIdx = value;
          }
      }

		
		[XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("")]
		protected string dispVal
		{
			get
			{
				// Only string display values are serialized here. Images travel through ImgIdx and
				// are restored by Attach.
				if (m_DisplayValue != null && m_DisplayValue.GetType() == typeof(System.String ))
				{
					return m_DisplayValue.ToString();
				}
				return "";
			}
			set
			{
				 m_DisplayValue = value;
			}
		}
        #endregion
    }//ValueItem
}
