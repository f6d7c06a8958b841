/*
 * Builds the caption bar of one filter in the accordion: an expand glyph button docked left, the
 * header text filling the middle and a clear-filter button docked right. Button clicks, and Space
 * or Return released while the bar has focus, become the ExpandedChanged and ClearClick events for
 * the owning element to act on. Both buttons carry named styles, so UpdateStyle can recognise them
 * by name and supply a glyph image drawn through the enclosing DataFilterView. That image depends
 * on the expanded state and on the pressed or hot state. ApplyStyle copies theme sizes and
 * alignment onto the parts and requests a new layout.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    // UIElement representing header for filters (caption bar for a filter).
    // Header element consists of Text (contains IColumn.Caption or Column.Header) and a Expander button (glyph button)
    internal class AccordionElementHeader : DockPanel
    {
        readonly HeaderTextElement _headerText;
        readonly ButtonElement _expandButton;
        readonly ButtonElement _clearButton;
        /// <summary>
        /// Starts expanded, and only the Expanded setter changes it, so ExpandedChanged fires on
        /// real transitions only.
        /// </summary>
        private bool _expanded = true;

        public AccordionElementHeader()
        {
            // Focusable lets keyboard navigation land on the header; the default focus rectangle
            // is turned off because Render draws its own inside the border.
            Focusable = true;
            ShowFocusRectangle = false;
            this.Style = new Style();
            // UpdateStyle matches this style name to choose the glyph, so renaming it on one side
            // only leaves the button without an image.
            _expandButton = GetButton("ExpandButton");
            _expandButton.Click += (s, e) =>
            {
                this.Expanded = !this.Expanded;
            };
            // The row panel centres the button both ways inside the left dock slot.
            var rowPanel = GetPanel();
            rowPanel.Children.Add(_expandButton);
            AddChild(rowPanel, DockStyle.Left);

            // A one-cell grid holds the text so that it takes the room left between the two docked
            // buttons.
            GridPanel mainPanel = new GridPanel();
            mainPanel.Columns.Add();
            mainPanel.Rows.Add();
            _headerText = new HeaderTextElement();
            this.AddChild(mainPanel, DockStyle.Fill);
            mainPanel.Rows[0].Children.Add(_headerText);

            // Styled by the name ClearButton, which UpdateStyle matches like the expand button's
            // name.
            _clearButton = GetButton("ClearButton");
            _clearButton.Click += (s, e) =>
            {
                this.OnClearClick();
            };
            var rowPanelClear = GetPanel();
            rowPanelClear.Children.Add(_clearButton);
            AddChild(rowPanelClear, DockStyle.Right);
        }

        /// <summary>
        /// Resolved on each read by walking up to the enclosing DataFilterView, so it only works
        /// once the header sits inside one.
        /// </summary>
        protected DataFilterTheme Theme
        {
            get { return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme; }
        }

        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                // Setting the same value again raises nothing.
                if (value != _expanded)
                {
                    _expanded = value;
                    OnExpandedChanged();
                }
            }
        }

        // get/set the text for the header
        public string HeaderText
        {
            get
            {
                return _headerText.Text;
            }
            set
            {
                _headerText.Text = value;
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            // The caption theme goes onto the header's own style first, because the text element
            // then copies wrap and alignment from that style.
            theme.FilterCaption.ApplyToStyle(this.Style);
            _expandButton.Style.Padding = theme.FilterCaption.Glyph.Padding;
            _expandButton.Style.Margins = theme.FilterCaption.Glyph.Margins;
            // The theme's glyph size is turned into pixels and scaled for the screen DPI, and the
            // expand button is made square.
            var size = HDPIService.Scale(Util.DataFilterConst.GetFilterCaptionGlyphSize(theme.FilterCaption.Glyph.GlyphSize));
            _expandButton.Size = new Size(size, size);
            // The clear button is 18 by 18 whatever the theme, with no DPI scaling.
            _clearButton.Size = new Size(18, 18);
            _headerText.Style.WordWrap = this.Style.WordWrap;
            _headerText.Style.HorizontalAlignment = this.Style.HorizontalAlignment;
            _headerText.Style.VerticalAlignment = this.Style.VerticalAlignment;
            // Marks the element dirty so the new sizes take effect at the next layout.
            this.SetDirty(true);
        }

        /// <summary>
        /// For the two named buttons this sets BackImage on the dynamic style and returns true; any
        /// other style name goes to the base implementation.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "ExpandButton")
            {
                var glyphTheme = Theme.FilterCaption.Glyph;
                var filterView = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
                // Six images are possible: expanded or collapsed, each one pressed, hot or normal.
                // Pressed is tested before hot, so a pressed button under the mouse shows the
                // pressed glyph.
                if (this.Expanded)
                {
                    if (targetElement.IsPressed)
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.ExpandedPressed, glyphTheme.Expanded.Pressed.BackColor, glyphTheme.Expanded.Pressed.BorderColor, glyphTheme.Expanded.Pressed.ForeColor, glyphTheme.GlyphSize);
                    }
                    else if (targetElement.IsHot)
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.ExpandedHot, glyphTheme.Expanded.Hot.BackColor, glyphTheme.Expanded.Hot.BorderColor, glyphTheme.Expanded.Hot.ForeColor, glyphTheme.GlyphSize);
                    }
                    else
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.Expanded, glyphTheme.Expanded.BackColor, glyphTheme.Expanded.BorderColor, glyphTheme.Expanded.ForeColor, glyphTheme.GlyphSize);
                    }
                }
                else
                {
                    if (targetElement.IsPressed)
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.CollapsedPressed, glyphTheme.Collapsed.Pressed.BackColor, glyphTheme.Collapsed.Pressed.BorderColor, glyphTheme.Collapsed.Pressed.ForeColor, glyphTheme.GlyphSize);
                    }
                    else if (targetElement.IsHot)
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.CollapsedHot, glyphTheme.Collapsed.Hot.BackColor, glyphTheme.Collapsed.Hot.BorderColor, glyphTheme.Collapsed.Hot.ForeColor, glyphTheme.GlyphSize);
                    }
                    else
                    {
                        ds.BackImage = filterView.GetImage(Glyphs.Collapsed, glyphTheme.Collapsed.BackColor, glyphTheme.Collapsed.BorderColor, glyphTheme.Collapsed.ForeColor, glyphTheme.GlyphSize);
                    }
                }

                return true;
            }

            if (ds.Name == "ClearButton")
            {
                var filterClearGlyphTheme = Theme.FilterCaption.FilterClearGlyph;
                var filterView = (DataFilterView)this.GetParentOfType(typeof(DataFilterView));
                // The clear glyph shape never changes; only its colours follow the pressed, hot or
                // normal state, and the default glyph size is used.
                if (targetElement.IsPressed)
                {
                    ds.BackImage = filterView.GetImage(Glyphs.ClearFilter, filterClearGlyphTheme.Pressed.BackColor, filterClearGlyphTheme.Pressed.BorderColor, filterClearGlyphTheme.Pressed.ForeColor);
                }
                else if (targetElement.IsHot)
                {
                    ds.BackImage = filterView.GetImage(Glyphs.ClearFilter, filterClearGlyphTheme.Hot.BackColor, filterClearGlyphTheme.Hot.BorderColor, filterClearGlyphTheme.Hot.ForeColor);
                }
                else
                {
                    ds.BackImage = filterView.GetImage(Glyphs.ClearFilter, filterClearGlyphTheme.BackColor, filterClearGlyphTheme.BorderColor, filterClearGlyphTheme.ForeColor);
                }

                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        /// <summary>
        /// Maps directly onto the clear button's visibility; DataFilterView sets it for each new
        /// header, and AccordionPanel sets it for all headers at once.
        /// </summary>
        public bool ShowClearFilterButton
        {
            get { return _clearButton.Visible; }
            set { _clearButton.Visible = value; }
        }

        // notification of the ExpandedChanged event
        public event EventHandler ExpandedChanged;

        // method that raises the ExpandedChanged event
        protected void OnExpandedChanged()
        {
            ExpandedChanged?.Invoke(this, EventArgs.Empty);
        }


        // notification of the ClearClick event
        public event EventHandler ClearClick;

        // method that raises the ClearClick event
        protected void OnClearClick()
        {
            ClearClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Casts HostControl to XView to scroll this header into view when keyboard focus reaches
        /// it.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            ((XView)HostControl).ScrollIntoView(this);
        }

        // override keyboard interaction with the element
        public override void OnKeyUp(KeyEventArgs e)
        {
            // Acts on key release, and only when no earlier handler marked the event; setting
            // Handled stops a second toggle further along, while the base still receives the
            // event.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                if (!e.Handled)
                {
                    this.Expanded = !this.Expanded;
                    e.Handled = true;
                }
            }
            base.OnKeyUp(e);
        }

        // render focus rectangle
        public override void Render(Graphics g, System.Drawing.Rectangle r)
        {
            base.Render(g, r);
            // The rectangle is drawn only while the host control has focus and this header is the
            // view's focused element, shrunk by the border so it sits inside it.
            if (HostControl.Focused && Focusable && HostView.FocusedElement == this)
            {
                r = Style.Border.Deflate(r);
                ControlPaint.DrawFocusRectangle(g, r);
            }
        }

        /// <summary>
        /// Images are centred and not scaled, so each glyph shows at the size it was generated.
        /// </summary>
        private ButtonElement GetButton(string styleName)
        {
            return new ButtonElement()
            {
                Style = new Style(this)
                {
                    Name = styleName,
                    BackImageAlignment = ImageAlignment.MiddleCenter,
                    BackImageScaling = ImageScaling.None,
                }
            };
        }

        /// <summary>
        /// Wrapper that centres a single button in its dock slot.
        /// </summary>
        private RowPanel GetPanel()
        {
            return new RowPanel()
            {
                Style = new Style()
                {
                    VerticalAlignment = Alignment.Center,
                    HorizontalAlignment = Alignment.Center,
                }
            };
        }
    }
}
