/*
 * Builds a horizontally scrolling area that holds a ribbon tab's content, with previous and next
 * scroll buttons that show arrow glyphs from the ribbon style set. The constructor wraps the tab's
 * content in a nested row panel, which also presents itself to accessibility clients as a property
 * page named after the tab. ApplyStyleSet gives the buttons and arrows their styles and sizes.
 * UpdateStyle fills those styles with borders, brushes and colored glyphs that depend on hot
 * state.
 */
using C1.Framework;
using System.Windows.Forms;


namespace C1.Win.Ribbon
{
    internal class XTabContentArea : ScrollableStackPanel
    {
        private ImageElement _arrowNext;
        private ImageElement _arrowPrev;
        private RowPanel _panel;
        private IRibbonItem _tab;

        internal XTabContentArea(XRibbonTab xTab)
        {
            _tab = xTab.RibbonItem;
            // Initialize ScrollableStackPanel
            Orientation = System.Windows.Forms.Orientation.Horizontal;
            ForceScrollButtons = false;
            _panel = new ContentPage(xTab);
            ContentElement = _panel;
            // The buttons show no text. Their image elements are kept so the arrows can be styled
            // and sized later.
            ButtonNext.Text = string.Empty;
            ButtonPrevious.Text = string.Empty;
            _arrowNext = ButtonNext.GetImageElement(true);
            _arrowPrev = ButtonPrevious.GetImageElement(true);
        }

        public Element ContentPanel
        {
            get { return _panel; }
        }

        #region Internal methods

        internal void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            // Style button
            Style s = xss[XMenuStyles.StackScrollButton];
            ButtonPrevious.Style = s;
            ButtonNext.Style = s;
            // The button size is a style constant in logical units, converted to device units
            // through the tab's DPI support.
            ButtonSize = ((ISupportDpi)_tab).LogicalToDeviceUnits( rs.ConstSet[StyleConst.StackScrollButtonHeight] );
            // Both button heights are copied from the area's height at the time of this call.
            ButtonPrevious.Height = ButtonNext.Height = Height;

            _arrowPrev.Style = xss[XMenuStyles.StackScrollArrowHPrev];
            // Each arrow is sized to its glyph's size, enlarged by whatever its own style adds
            // through Inflate.
            _arrowPrev.Size = _arrowPrev.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowLeft));
            _arrowNext.Style = xss[XMenuStyles.StackScrollArrowHNext];
            _arrowNext.Size = _arrowNext.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowRight));
        }

        #endregion

        /// <summary>
        /// Returns true for the three scroll keys it fills in, and false for any other key, leaving
        /// that style untouched here.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet colors = rs.ColorSet;
            switch (XStyleSet.KeyOf(ds))
            {
                case XMenuStyles.StackScrollButton:
                    // The border is one logical unit thick, scaled to device units.
                    ds.Border = (Thickness)((ISupportDpi)_tab).LogicalToDeviceUnits(1);
                    // A hot button gets the hot border and the hot background provider. A button
                    // that is not hot only gets the normal border color here.
                    if (te.IsHot) { ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBoxHotBorder); ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot); }
                    else { ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBoxBorder); }
                    return true;
                case XMenuStyles.StackScrollArrowHPrev:
                    // The arrow color follows the hot state of the button that owns the arrow, not
                    // the element passed in.
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowLeft, colors[ButtonPrevious.IsHot ? StyleColor.StackScrollHotArrow : StyleColor.StackScrollArrow], false);
                    return true;
                case XMenuStyles.StackScrollArrowHNext:
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowRight, colors[ButtonNext.IsHot ? StyleColor.StackScrollHotArrow : StyleColor.StackScrollArrow], false);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This row panel hosts the tab's content and answers accessibility queries on its behalf.
        /// </summary>
        private class ContentPage : RowPanel, IRibbonAccessibleElement
        {

            private ElementAccessibleObject _accObject;
            private XRibbonTab _xTab;

            public ContentPage(XRibbonTab xTab)
            {
                _xTab = xTab;
            }

            Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }

            AccessibleObject IRibbonAccessibleElement.AccessibleObject
            {
                get 
                { 
                    // The accessible object is created on first request and reused afterwards.
                    if(_accObject == null)
                        _accObject = new ElementAccessibleObject(this);

                    return _accObject;

                }
            }

            AccessibleRole IRibbonAccessibleElement.Role
            {
                get { return AccessibleRole.PropertyPage; }
            }

            string IRibbonAccessibleElement.Name
            {
                // The accessible name is taken from the tab, so the page reads the same as its
                // tab.
                get { return ((IRibbonAccessibleElement)_xTab).Name; }
            }

            string IRibbonAccessibleElement.Value
            {
                get { return string.Empty; }
                // The value cannot be changed: writes are ignored and reads always return an empty
                // string.
                set { }
            }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get { return AccessibleStates.None; }
            }

            System.Collections.ArrayList IRibbonAccessibleElement.Children
            {
                get 
                {
                    System.Collections.ArrayList elements = new System.Collections.ArrayList();

                    // A new list is built on each call, holding only the visible children in their
                    // panel order.
                    foreach (Element el in this.Children)
                        if (el.Visible) elements.Add(el);

                    return elements;
                }
            }

            string IRibbonAccessibleElement.DefaultAction
            {
                get { return string.Empty; }
            }

            /// <summary>
            /// The page has no default action, and Focus does nothing.
            /// </summary>
            void IRibbonAccessibleElement.DoDefaultAction()
            {
            }

            void IRibbonAccessibleElement.Focus()
            {
            }

        }
    }
}
