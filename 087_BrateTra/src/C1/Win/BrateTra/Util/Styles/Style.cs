/*
 * Style keeps a table of named attributes and a parent link, and belongs to a StyleContext.
 * GetAttribute looks a name up in the local table, then up the parent chain, and finally in the
 * context's base style. Most changes call the context's NotifyStyleChanged unless the caller turns
 * notification off. A style built from another style (the _deferenceStyle constructor) owns only
 * its parent; its context, name and attribute table are read from the wrapped style, through the
 * private accessor properties. Drawing, measuring and bounds requests carry no logic of their own
 * and pass this style to the context's painting methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace C1.Win.BrateTra.Util.Styles
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style
    {
        /// <summary>
        /// Used only when _deferenceStyle is null; a wrapper leaves it unset and goes through
        /// _Context.
        /// </summary>
        private StyleContext _context;
        private string _name;
        private Style _parent;
        /// <summary>
        /// Maps attribute names to values. A missing key reads as null through the Hashtable
        /// indexer, and GetAttribute and SetAttribute depend on that.
        /// </summary>
        private Hashtable _attrs;
        private bool _isDirty;
        /// <summary>
        /// When set, this instance works as a view of that style: the context, name and attributes
        /// come from it, while _parent stays this instance's own.
        /// </summary>
        private Style _deferenceStyle;

        #region access to the deference fields

        /// <summary>
        /// Reads and writes follow the whole chain of wrapped styles down to the first one that is
        /// not a wrapper.
        /// </summary>
        private StyleContext _Context
        {
            get
            {
                return (_deferenceStyle == null) ? this._context : _deferenceStyle._Context;
            }
            set
            {
                if (_deferenceStyle == null)
                {
                    _context = value;
                }
                else
                {
                    _deferenceStyle._Context = value;
                }
            }
        }

        /// <summary>
        /// When this style wraps another, reads and writes go to the wrapped style's name, so
        /// renaming through either one changes the shared name.
        /// </summary>
        private string Name
        {
            get
            {
                return (_deferenceStyle == null) ? this._name : _deferenceStyle.Name;
            }
            set
            {
                if (_deferenceStyle == null)
                {
                    _name = value;
                }
                else
                {
                    _deferenceStyle._name = value;
                }
            }
        }

        /// <summary>
        /// Read-only on purpose; the table is swapped only through the _attrs field, in Init, the
        /// fast-attribute constructor and MoveToContext.
        /// </summary>
        private Hashtable _Attrs
        {
            get
            {
                return (_deferenceStyle == null) ? this._attrs : _deferenceStyle._Attrs;
            }
        }
        #endregion

        /// <summary>
        /// Does not call Init, so the style has no attribute table and no context until something
        /// else assigns them.
        /// </summary>
        internal Style(string name)
        {
            ValidateName(name);
            ValidateNotDuplicated(_Context, name);
            this.Name = name;
        }

        /// <summary>
        /// Builds unnamed styles for the clone methods. A non-null fastAttrs replaces the table
        /// that Init just created, so the new style uses the caller's table instead of an empty
        /// one.
        /// </summary>
        private Style(StyleContext context, Style parent, Hashtable fastAttrs = null)
        {

            ValidateContext(context);

            ValidateParentStyle(context, parent);

            Init(context, parent);

            if (fastAttrs != null) this._attrs = fastAttrs;
        }

        /// <summary>
        /// The checks run before any field is set, so a bad context, an empty name, a name the
        /// context already holds, or a parent from another context throws ArgumentException and no
        /// style is built.
        /// </summary>
        internal Style(StyleContext context, string name, Style parent)
        {
            ValidateContext(context);

            ValidateName(name);
            ValidateNotDuplicated(context, name);

            ValidateParentStyle(context, parent);

            Init(context, parent);
            this.Name = name;
        }

        #region instance methods

        /// <summary>
        /// Always creates a fresh, empty attribute table. Callers that need to keep attributes must
        /// save the old table first and put it back afterwards, as MoveToContext does.
        /// </summary>
        private void Init(StyleContext context, Style parent)
        {
            this._Context = context;
            this._parent = parent;
            _attrs = new Hashtable();
        }

        private void ValidateContext(StyleContext context) //throw (ArgumentException)
        {
            if (context == null) throw new ArgumentException("Invalid style context (null).");
        }

        private void ValidateName(string name) //throw (ArgumentException)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Invalid style name (null or empty).");
        }

        private void ValidateNotDuplicated(StyleContext context, string name) //throw (ArgumentException)
        {
            // A null context skips the duplicate check instead of throwing.
            if (context != null && context.ContainsStyle(name))
            {
                throw new ArgumentException("Style is already defined.", name);
            }
        }

        private void ValidateParentStyle(StyleContext context, Style parent) //throw (ArgumentException)
        {
            // A null parent is accepted; a parent is rejected only when its context is a different
            // object from the one given.
            if (parent != null && parent.GetContext() != context)
            {
                throw new ArgumentException("Invalid parent style (null or different context).");
            }
        }

        /// <summary>
        /// A wrapper gives the same hash code as the style it wraps.
        /// </summary>
        public override int GetHashCode()
        {
            if (_deferenceStyle == null)
            {
                return base.GetHashCode();
            }
            return _deferenceStyle.GetHashCode();

        }
        #endregion

        #region public instance methods

        /// <summary>
        /// Copies the attributes into a new table; margins values are copied as well, since clone
        /// is passed as true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style DeepClone(bool notify = true)
        {
            //don't copy deference style to the clone (only basic style)
            Style newStyle = new Style(this._Context, this._parent, null);
            // Passing true for clone makes CopyAttributesFrom copy Margins values. Every other
            // value goes into the new table as the same object.
            newStyle.CopyAttributesFrom(this, notify, true);
            return newStyle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Hashtable GetAttributeHashTable()
        {
            // Returns the live table, not a copy, so changes made through it skip the notification
            // that SetAttribute sends.
            return this._Attrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StyleContext GetContext()
        {
            return this._Context;
        }

        /// <summary>
        /// Init runs after the context is set; the local attribute table is kept, so the style
        /// arrives in the new context with its attributes.
        /// </summary>
        internal void MoveToContext(StyleContext context)
        {
            // All three checks run before any state changes, so a failed check leaves the style in
            // its old context.
            ValidateContext(context);
            ValidateNotDuplicated(context, this.Name);
            ValidateParentStyle(context, this._parent);

            this._Context = context;
            Hashtable attrs = this._attrs;
            Init(context, this._parent);
            this._attrs = attrs;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName()
        {
            return this.Name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style GetParent()
        {
            return _parent;
        }

        internal bool TryRename(string name)
        {
            // The context decides whether the rename is allowed; the local name changes only when
            // it returns true.
            bool rc = _Context.RenameStyle(this, name);
            if (rc)
            {
                this.Name = name;
            }
            return rc;
        }

        #endregion

        /// <summary>
        /// Runs no validation and no Init. All later context, name and attribute access goes
        /// through _deferenceStyle.
        /// </summary>
        internal Style(Style style, Style parent)
        {
            _deferenceStyle = style;
            _parent = parent;
        }

        /// <summary>
        /// A parent that would make a cycle is ignored without an error, yet the change
        /// notification is still sent when notify is true, and this style is returned either way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style SetParent(Style parent, bool notify)
        {
            // Check for circular dependency.
            if (IsValidParent(parent))
            {
                this._parent = parent;
            }

            if (notify) _Context.NotifyStyleChanged(this);
            return this;
        }

        internal Style AssignParent(Style parent)
        {
            return SetParent(parent, true);
        }

        internal Style ShallowClone()
        {
            // Passes the current table itself, so the clone and this style share one attribute
            // table and a change through one shows in the other.
            Style newStyle = new Style(this._Context, this._parent, this._Attrs);

            return newStyle;
        }

        /// <summary>
        /// Returns false if this style is found in the parent chain of value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal bool IsValidParent(Style value)
        {
            if (value == null)
            {
                return true;
            }
            // Walks up from the proposed parent. For example, if B's parent is A and
            // A.SetParent(B) is called, the walk visits B and then A, finds A, and returns false.
            for (Style st = value; st != null; st = st.GetParent())
            {
                if ((object)st == this)
                {
                    // Circular dependency...
                    return false;
                }
            }

            return true;
        }

        #region setting/getting/removing attributes values

        //set the value to the attribute with the supplied name in the style 
        //without checking for existence in parent, nor deleting the local
        //value if the new value equals the parent value.
        public void SetAttribute(string name, object attVal, bool notify = true)
        {
            // The base style gets a new attribute added directly and always notifies, even when
            // notify is false.
            if (_Context.GetBaseStyle() == this && !_Attrs.Contains(name))
            {
                _Attrs.Add(name, attVal);
                _Context.NotifyStyleChanged(this);
                return;
            }

            // object.Equals treats a missing key and a null value as equal, so setting null on an
            // absent attribute does nothing and sends no notification.
            if (object.Equals(attVal, this._Attrs[name])) return;
            this._Attrs[name] = attVal;
            if (notify) _Context.NotifyStyleChanged(this);
        }

        //return the value of the supplied attribute for this style
        //if the value is not found the parent style attribute is
        //queried (if not null)
        public object GetAttribute(string name)
        {
            //search in the local attribute collection
            object val = this._Attrs[name];
            // A stored null counts as absent, so the lookup goes on to the parent.
            if (val != null) return val;

            //search in the parent style
            if (_parent != null) return _parent.GetAttribute(name);

            //special case for font:
            if (name == "Font" && !(_Context.baseStyle.HasAttribute("Font")))
            {
                // Used only when neither the chain nor the base style defines Font, so a Font
                // lookup never ends with a missing value from the base table.
                return _Context.DefaultFont;
            }
            //get the attribute from the default style
            return _Context.baseStyle._Attrs[name];
        }

        //test if the attribute is defined in this style
        public bool HasAttribute(string name)
        {
            return this._Attrs.Contains(name);
        }

        internal bool HasAttributeInChain(string name, bool test_inherited)
        {
            // With test_inherited true this recurses up the parents; with false it checks only the
            // local table.
            if (this._Attrs.Contains(name)) return true;

            if (test_inherited && _parent != null) return _parent.HasAttributeInChain(name, true);

            return false;
        }

        //remove the attribute from this style
        internal void RemoveAttribute(string name)
        {
            // Removing a name that is not present leaves the table unchanged, but the context is
            // still notified.
            this._Attrs.Remove(name);
            this._Context.NotifyStyleChanged(this);
        }

        //remove all attributes from this style
        public void Clear(bool notify = true)
        {
            this._Attrs.Clear();
            if (notify) _Context.NotifyStyleChanged(this);
        }

        internal bool IsEmpty()
        {
            return this._Attrs.Count == 0;
        }

        internal ICollection GetAttributeNames()
        {
            return _Attrs.Keys;
        }

        #endregion
        /// <summary>
        /// Existing keys are overwritten and keys not present in the source are kept, so this
        /// merges rather than replaces.
        /// </summary>
        internal void CopyAttributesFrom(Style style, bool notify = true, bool clone = false)
        {
            foreach (var key in style._Attrs.Keys)
            {
                object value = style._Attrs[key];

                if (clone)
                {
                    //assign a clone to margins
                    System.Drawing.Printing.Margins m = value as System.Drawing.Printing.Margins;
                    if (m != null)
                    {
                        // Margins is a mutable object, so copying it keeps margin edits in one
                        // style from showing in the other.
                        value = m.Clone();
                    }
                }

                _Attrs[key] = value;
            }
            if (notify) _Context.NotifyStyleChanged(this);
        }        

        #region new drawing

        /// <summary>
        /// The main drawing path; the overloads below fill in defaults, such as no character
        /// ranges, no sparkline and no merge flow, and call this.
        /// </summary>
        internal void DrawContent(Graphics graphics, Rectangle rc, string text, IList<CharacterRange> charRange, Image image, CellDrawOptions options, Sparkline sparkLine, bool mergeFlow = false, DrawColorMode colorMode = DrawColorMode.Color, Image background = null)
        {
            _Context.DrawCell(this, graphics, rc, text, charRange, image, options, sparkLine, mergeFlow, colorMode, background);
        }

        internal void DrawCell(Graphics graphics, Rectangle rc, string text, Image image, CellDrawOptions imageAlign, DrawColorMode colorMode = DrawColorMode.Color, Image background = null)
        {
            this.DrawContent(graphics, rc, text, null, image, imageAlign, null, false, colorMode, background);
        }

        internal void DrawImageCell(Graphics graphics, Rectangle rc, string text, Image image, DrawColorMode colorMode = DrawColorMode.Color, Image background = null)
        {
            this.DrawContent(graphics, rc, text, null, image, CellDrawOptions.Default, null, false, colorMode, background);
        }

        internal void DrawTextCell(Graphics graphics, Rectangle rc, string text, DrawColorMode colorMode = DrawColorMode.Color, Image background = null)
        {
            this.DrawContent(graphics, rc, text, null, null, CellDrawOptions.Default, null, false, colorMode, background);
        }

        internal void DrawImageOnly(Graphics graphics, Rectangle rc, Image image, DrawColorMode colorMode = DrawColorMode.Color, Image background = null)
        {
            this.DrawContent(graphics, rc, null, null, image, CellDrawOptions.Default, null, false, colorMode, background);
        }

        internal void DrawWithLayout(Graphics graphics, Rectangle rc, string text, Image image)
        {
            // Unlike the other drawing methods, this goes to the context's DrawContent rather than
            // DrawCell.
            _Context.DrawContent(this, graphics, rc, text, null, image, DrawColorMode.Color, null);
        }

        #endregion

        /// <summary>
        /// The width measures all call the context's MeasureWidth; they differ only in which of
        /// text and image are passed and in the forEdit flag.
        /// </summary>
        internal int MeasureContent(Graphics g, bool forEdit, string text, Image image)
        {
            return _Context.MeasureWidth(this, g, forEdit, text, image);
        }

        internal int MeasureTextAndImage(Graphics g, string text, Image image)
        {
            return _Context.MeasureWidth(this, g, false, text, image);
        }

        internal int MeasureText(Graphics g, string text)
        {
            return _Context.MeasureWidth(this, g, false, text, null);
        }

        internal int MeasureImage(Graphics g, Image image)
        {
            return _Context.MeasureWidth(this, g, false, null, image);
        }

        internal int MeasureIndexed(Graphics g, int max, string text, Image image, bool forEdit, out int breakPos)
        {
            // Measures height within max and returns the break position through breakPos.
            return _Context.MeasureHeightInRect(this, g, max, text, image, forEdit, out breakPos);
        }

        internal int MeasureRowContent(Graphics g, int max, string text, Image image)
        {
            return _Context.MeasureHeight(this, g, max, text, image);
        }

        internal int MeasureRowText(Graphics g, int max, string text)
        {
            return _Context.MeasureHeight(this, g, max, text, null);
        }

        internal int MeasureRowImage(Graphics g, int max, Image image)
        {
            return _Context.MeasureHeight(this, g, max, null, image);
        }

        internal Rectangle GetTextBounds(Rectangle rc)
        {
            return _Context.GetContentRectangle(this, rc);
        }

        internal Rectangle GetContentBounds(Rectangle rc, Image image, Image background = null)
        {
            return _Context.GetImageRectangle(this, rc, image, background);
        }

        internal Rectangle GetPaddedBounds(Rectangle rc, Image image, Image background = null)
        {
            // Uses CellPainter directly with the context's right-to-left setting instead of going
            // through the context.
            return CellPainter.GetRemainingBounds(this, rc, image, _Context.RightToLeft, background);
        }

        internal StringFormat GetStringFormat()
        {
            // Sets the context's shared StringFormat from this style before returning it, so the
            // caller gets the object the context holds, not a copy.
            _Context.ApplyStringFormat(this, string.Empty, false);
            return _Context.stringFormat;
        }

        internal static bool FontsEqual(Font a, Font b)
        {
            // Object.Equals makes two null fonts equal and a null and a non-null font unequal.
            return Object.Equals(a, b);
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        internal bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }


    }
}
