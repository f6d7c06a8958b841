using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
    /// <summary>
    /// Component that wraps an internal 'X' element.
    /// </summary>
    [DesignTimeVisible(false)]
    public class ElementWrapper : System.ComponentModel.Component
    {
        internal Element _e;

        internal ElementWrapper(Element e)
        {
            _e = e;
        }

        /// <summary>
        /// Returns a Boolean value that indicates whether this instance is equal to
        /// a specified .NET object (typically an 'X' element wrapper).
        /// Two 'X' element wrappers are considered equal if their internal 'X' elements are equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            ElementWrapper w = obj as ElementWrapper;
            // Equality rests only on the wrapped element, so two wrappers around the same element
            // match in IndexOf, Contains and Remove.
            return w != null && w._e == _e;
        }

        /// <summary>
        /// Returns a hash code of the _element.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // A wrapper with no element hashes to 0, consistent with Equals comparing elements.
            if (_e != null)
                return _e.GetHashCode();
            return 0;
        }

        internal virtual Element Element
        {
            get { return _e; }
        }

        /// <summary>
        /// Null means the element has no nested elements; hit testing and painting recurse only
        /// when this is non-null.
        /// </summary>
        internal virtual ICollection Children
        {
            get { return null; }
        }
    }

    /// <summary>
    /// A strongly typed collection for ElementWrapper objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ElementWrapperCollection<T> : CollectionBase
    {
        private Element _owner;

        internal ElementWrapperCollection(Element owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds an object to the end of the ElementCollection_x00A0_x005B_T.
        /// </summary>
        /// <param name="value">The object to be added to the end of the ElementCollection_x00A0_x005B_T. The value can be null.</param>
        /// <returns>The ElementCollection_x00A0_x005B_T index at which the value has been added.</returns>
        public int Add(T value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Searches for the specified value and returns the index of the first occurrence within the entire
        /// ElementCollection_x00A0_x005B_T.
        /// </summary>
        /// <param name="value">The value to locate in the ElementCollection_x00A0_x005B_T. The value can be null.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire ElementCollection_x00A0_x005B_T,
        /// if found; otherwise, –1.</returns>
        public int IndexOf(T value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a value into the ElementCollection_x00A0_x005B_T at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The value to insert. The value can be null.</param>
        public void Insert(int index, T value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the ElementCollection_x00A0_x005B_T.
        /// </summary>
        /// <param name="value">The value to remove from the ElementCollection_x00A0_x005B_T. The value can be null.</param>
        public void Remove(T value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether a value is in the ElementCollection_x00A0_x005B_T.
        /// </summary>
        /// <param name="value">The value to locate in the ElementCollection_x00A0_x005B_T. The value can be null.</param>
        /// <returns>true if value is found in the ElementCollection_x00A0_x005B_T; otherwise, false.</returns>
        public bool Contains(T value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        public T this[int index]
        {
            get { return ((T)List[index]); }
            set { List[index] = value; }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ElementWrapper w = (ElementWrapper)value;
            // Inserts the element at the same index as the wrapper, so the wrapper list and the
            // owner's Children must stay aligned by position for indexed sets to land on the
            // matching element.
            _owner.Children.Insert(index, w.Element);

            this.AddToContainer(w);
            this.Invalidate();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ElementWrapper w = (ElementWrapper)value;
            // Removes by element rather than by index, matching the first equal element in
            // Children.
            _owner.Children.Remove(w.Element);

            this.Invalidate();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ElementWrapper w = (ElementWrapper)newValue;
            // Replaces the element at the same index so positions stay aligned; only the new
            // wrapper is offered to the container.
            _owner.Children[index] = w.Element;

            this.AddToContainer(w);
            this.Invalidate();
        }

        protected override void OnClearComplete()
        {
            _owner.Children.Clear();

            this.Invalidate();
        }

        /// <summary>
        /// CollectionBase calls this before every insert, set and remove, so the casts in the
        /// On...Complete overrides only ever see ElementWrapper values; a null value fails the
        /// first check and is rejected.
        /// </summary>
        protected override void OnValidate(object value)
        {
            if (!(value is ElementWrapper))
                throw new ArgumentException("value does not derive from 'ElementWrapper'.", "value");
            if (!(value is T))
                throw new ArgumentException("value has the wrong type.", "value");
        }

        /// <summary>
        /// After each change the wrapper count must equal the owner's child count; a mismatch shows
        /// a message box with both counts.
        /// </summary>
        void Invalidate()
        {
            if (List.Count != _owner.Children.Count)
                MessageBox.Show(string.Format("oops: List.Count : {0} _view.Element.Children.Count : {1}", List.Count, _owner.Children.Count));
        }

        void AddToContainer(ElementWrapper w)
        {
            // Only an unsited wrapper is added, so a wrapper already in a container is not added
            // twice; nothing happens when the owner has no host control or the control has no
            // container.
            if (w.Site == null && _owner.HostControl != null)
            {
                IContainer container = _owner.HostControl.Container;
                if (container != null)
                    container.Add(w);
            }
        }

    }


    /// <summary>
    /// Provides designer support for designing 'X' controls.
    /// </summary>
    internal class XViewDesigner : ControlDesigner
    {
        private Adorner _adorner;
        private ElementWrapper _hoverElement;

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The adorner and glyph cover the whole control so the designer receives mouse input
            // and paints over it.
            base.Initialize (component);
            _adorner = new Adorner();
            BehaviorService.Adorners.Add(_adorner);
            _adorner.Glyphs.Add(new XGlyph(this));

            // listen to events of interest.
            SelectionService.SelectionChanged += SelectionService_SelectionChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_adorner != null)
                {
                    BehaviorService bs = BehaviorService;
                    if (bs != null)
                    {
                        bs.Adorners.Remove(_adorner);
                        _adorner = null;
                    }
                    
                    ISelectionService s = SelectionService;
                    if (s != null)
                        s.SelectionChanged -= SelectionService_SelectionChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposing the wrappers here makes the designer treat them as part of this control; a
        /// non-ViewControl gets null.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get 
            {
                ViewControl view = Control as ViewControl;
                if (view != null)
                    return view.ElementWrappers;
                return null;
            }
        }

        /// <summary>
        /// Clears the hover so no stale frame remains after the mouse leaves the control.
        /// </summary>
        protected override void OnMouseLeave()
        {
            HoverElement = null;
            base.OnMouseLeave();
        }

        #region Private members

        private ISelectionService SelectionService
        {
            get
            {
                ISelectionService s = (ISelectionService)GetService(typeof(ISelectionService));
                return s;
            }
        }

        private bool ControlContainsSelection()
        {
            return true;
        }

        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            BehaviorService.Invalidate();
        }

        /// <summary>
        /// Maps element rectangles into adorner-window coordinates by adding the control's position
        /// and half the border. Fixed3D applies the half-border twice: a 2x2 border gives 1+1 = 2
        /// per axis. FixedSingle with a 1x1 border adds 1/2 = 0 by integer division; no border adds
        /// nothing.
        /// </summary>
        private System.Drawing.Point GetElementOffset()
        {
            ViewControl view = Control as ViewControl;
            System.Drawing.Point pv = BehaviorService.ControlToAdornerWindow(view);
            System.Drawing.Size border = Size.Empty;
            switch (view.BorderStyle)
            {
                case BorderStyle.Fixed3D:
                    border = SystemInformation.Border3DSize;
                    pv.Offset(border.Width / 2, border.Height / 2);
                    break;

                case BorderStyle.FixedSingle:
                    border = SystemInformation.BorderSize;
                    break;
            }
            pv.Offset(border.Width / 2, border.Height / 2);
            return pv;
        }
        
        /// <summary>
        /// Gets or sets the element under the mouse cursor.
        /// </summary>
        private ElementWrapper HoverElement
        {
            get { return _hoverElement; }
            set
            {
                // Repaints only when the hovered wrapper changes, not on every mouse move.
                if (this.HoverElement != value)
                {
                    _hoverElement = value;
                    BehaviorService.Invalidate();
                }
            }
        }

        private ElementWrapper HitTest()
        {
            ViewControl view = Control as ViewControl;
            // Uses the current mouse position in client coordinates rather than any point passed
            // by the caller.
            System.Drawing.Point p = Control.PointToClient(System.Windows.Forms.Control.MousePosition);
            if (!view.ClientRectangle.Contains(p))
                return null;
            return HitTest(p, view, AssociatedComponents);
        }

        /// <summary>
        /// The first wrapper in collection order whose rectangle holds the point wins; the search
        /// then descends and returns the deepest hit, falling back to the parent when no child
        /// contains the point. Every item in children must be an ElementWrapper or the foreach cast
        /// throws.
        /// </summary>
        private ElementWrapper HitTest(Point p, ViewControl view, ICollection children)
        {
            foreach (ElementWrapper material in children)
            {
                Rectangle bounds = view.GetElementRectangle(material.Element);
                if (bounds.Contains(p))
                {
                    if (material.Children != null)
                    {
                        ElementWrapper e = HitTest(p, view, material.Children);
                        return (e != null) ? e : material;
                    }
                    return material;
                }
            }
            return null;
        }

        #endregion

        #region Public members for the designer glyph.

        /// <summary>
        /// Gets the control bounds in adorner window coordinates.
        /// </summary>
        internal Rectangle GetGlyphBounds()
        {
            return BehaviorService.ControlRectInAdornerWindow(Control);
        }

        /// <summary>
        /// Gets a cursor used to display when we get a hit test.
        /// </summary>
        internal Cursor GetGlyphHitTest(Point p)
        {
            // A null cursor means the glyph does not claim the point and the mouse goes on to the
            // control; over an element the default cursor is shown.
            if (!ControlContainsSelection() || HitTest() == null)
                return null;
            return Cursors.Default;
        }

        /// <summary>
        /// Paints the ViewControl with assist lines.
        /// </summary>
        private void Paint(PaintEventArgs e)
        {
            if (ControlContainsSelection())
            {
                ViewControl view = Control as ViewControl;

                Point offset = GetElementOffset();

                PaintSelectedElements(view, AssociatedComponents, e.Graphics, offset);

                // The hover frame is drawn only for an unselected element, so it never covers the
                // selection frame.
                if (HoverElement != null)
                {
                    if (!this.SelectionService.GetComponentSelected(HoverElement))
                    {
                        Rectangle bounds = view.GetElementRectangle(this.HoverElement.Element);
                        bounds.Offset(offset);
                        DrawHoverFrame(e.Graphics, bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Recurses into children whether or not the parent is selected, so selected nested
        /// elements still get frames.
        /// </summary>
        private void PaintSelectedElements(ViewControl view, ICollection children, Graphics g, Point offset)
        {
            foreach (ElementWrapper material in children)
            {
                if (SelectionService.GetComponentSelected(material))
                {
                    Rectangle bounds = view.GetElementRectangle(material.Element);
                    bounds.Offset(offset);
                    DrawSelectionFrame(g, bounds);
                }
                if (material.Children != null)
                {
                    PaintSelectedElements(view, material.Children, g, offset);
                }
            }
        }

        private void DrawSelectionFrame(Graphics g, Rectangle r)
        {
            DrawFrame(g, r, Brushes.Black);
        }

        private void DrawHoverFrame(Graphics g, Rectangle r)
        {
            // The brush created here is disposed after use, unlike the shared Brushes.Black.
            using (Brush b = new SolidBrush(VisualStyleInformation.ControlHighlightHot))
            {
                DrawFrame(g, r, b);
            }
        }

        /// <summary>
        /// Fills a frame along the edge of the rectangle. The inner-most
        /// part of the rectangle is excluded from the frame rectangle.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="r"></param>
        /// <param name="b"></param>
        private void DrawFrame(Graphics g, Rectangle r, Brush b)
        {
            // Shrinks by 2, excludes the inner area from the clip, grows back and fills, leaving a
            // 2-pixel ring. For (10,10,100,40) the excluded part is (12,12,96,36). The exclusion
            // stays on g afterwards, so later drawing in the same paint pass also skips that inner
            // area.
            r.Inflate(-2, -2);
            g.ExcludeClip(r);

            r.Inflate(2, 2);
            g.FillRectangle(b, r);
        }

        #endregion

        #region Glyph handling

        internal bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            if (ControlContainsSelection())
            {
                ElementWrapper el = HitTest();
                if (el != null)
                {
                    // Replaces the selection with the hit element; returning false lets the
                    // mouse-down continue through the behavior chain.
                    ArrayList list = new ArrayList();
                    list.Add(el);
                    SelectionService.SetSelectedComponents(list, SelectionTypes.Auto);
                    BehaviorService.Invalidate();
                }

            }
            // not handled,
            return false;
        }

        /// <summary>
        /// Hover is tracked only while no button is pressed; during a drag it is cleared.
        /// </summary>
        internal bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
        {
            // update hover element in designer
            HoverElement = (button == MouseButtons.None) ? HitTest() : null;

            // and send through the chain...
            return false;
        }

        internal bool OnMouseUp(Glyph g, MouseButtons button)
        {
            return false;
        }

        internal bool OnMouseLeave(Glyph g)
        {
            HoverElement = null;
            return false;
        }

        #endregion

        #region Glyph classes

        /// <summary>
        /// The designer glyph for a ViewControl.
        /// </summary>
        private class XGlyph : Glyph
        {
            private XViewDesigner _designer;

            /// <summary>
            /// No behavior is passed to the base; it is attached through SetBehavior so mouse
            /// messages reach this glyph.
            /// </summary>
            public XGlyph(XViewDesigner ctrlDesigner) : base(null)
            {
                _designer = ctrlDesigner;
                SetBehavior(new XGlyphBehavior());
            }

            public override Rectangle Bounds
            {
                get { return _designer.GetGlyphBounds(); }
            }

            public override Cursor GetHitTest(Point p)
            {
                return _designer.GetGlyphHitTest(p);
            }

            public override void Paint(PaintEventArgs e)
            {
                _designer.Paint(e);
            }

            internal bool OnMouseDown(MouseButtons button, Point mouseLoc)
            {
                return _designer.OnMouseDown(this, button, mouseLoc);
            }

            internal bool OnMouseMove(MouseButtons button, Point mouseLoc)
            {
                return _designer.OnMouseMove(this, button, mouseLoc);
            }

            internal bool OnMouseUp(MouseButtons button)
            {
                return _designer.OnMouseUp(this, button);
            }

            internal bool OnMouseLeave()
            {
                return _designer.OnMouseLeave(this);
            }
        }

        /// <summary>
        /// Since our glyph needs to keep track of state changes, we
        /// create a Behavior for it.  The Behavior is notified of
        /// mouse messages, which the Behavior then maps to methods
        /// in the glyph.  The base Behavior simply does nothing
        /// when receiving such notifications.
        /// </summary>
        private class XGlyphBehavior : Behavior
        {
            /// <summary>
            /// This behavior is attached only to XGlyph instances, so the cast is expected to
            /// succeed.
            /// </summary>
            public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
            {
                XGlyph xg = g as XGlyph;
                return xg.OnMouseDown(button, mouseLoc);
            }

            public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
            {
                XGlyph xg = g as XGlyph;
                return xg.OnMouseMove(button, mouseLoc);
            }

            public override bool OnMouseUp(Glyph g, MouseButtons button)
            {
                XGlyph xg = g as XGlyph;
                return xg.OnMouseUp(button);
            }

            public override bool OnMouseLeave(Glyph g)
            {
                XGlyph xg = g as XGlyph;
                return xg.OnMouseLeave();
            }
        }

        #endregion
    }

}
