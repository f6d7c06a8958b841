#region Using Directives

using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

#endregion

namespace C1.Win.BrateTra.Util.Styles
{
    /// <summary>
    /// Defines a style with a set of attributes.
    /// </summary>
    /// <remarks>
    /// <para>You cannot instantiate objects from this class. To create a new 
    /// style, use the CreateStyle method of the StyleContext class.</para>
    /// <para>The style's attributes can be defined using the SetAttribute
    /// method and retrieved using the GetAttribute method. When retrieving
    /// the value of an attribute, the style first tries to find the attribute
    /// in its attribute collection. If it does not have the attribute, it
    /// delegates the request to its parent, if any. Otherwise, it returns 
    /// the value 
    /// of the attribute in the default style of the style context.</para>
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style
    {
        //----------------------------------------------------------------------
        #region fields

        internal StyleContext context;
        internal string name;
        internal Style parent;
        internal Hashtable attributes;
        #endregion

        //----------------------------------------------------------------------
        #region ctors

        Style(StyleContext ctx, Style parent)
        {
            Initialize(ctx, parent);
        }
        internal Style(StyleContext ctx, string name, Style parent)
        {
            if (ctx == null)
            {
                throw new ArgumentException("Invalid style context (null).");
            }
            if (name == null || name.Length == 0)
            {
                throw new ArgumentException("Invalid style name (null or empty).");
            }
            // Style names must be unique within one context.
            if (ctx.ContainsStyle(name))
            {
                throw new System.ArgumentException("Style is already defined.", name);
            }
            // A parent from another context is refused, because lookups end at this context's base
            // style and notifications go to this context alone.
            if (parent != null && (object)parent.GetContext() != (object)ctx)
            {
                throw new System.ArgumentException("Invalid parent style (null or different context).");
            }

            // Initialize runs only after every check passes, so a refused style never gets a
            // context or an attribute table.
            Initialize(ctx, parent);

            this.name = name;
        }
        void Initialize(StyleContext ctx, Style parent)
        {
            context = ctx;
            this.parent = parent;
            attributes = new Hashtable();
        }
        #endregion

        //----------------------------------------------------------------------
        #region protected methods
        /// <summary>
        /// Gets the name of the style.
        /// </summary>
        /// <returns>The name of the style.</returns>
        /// <remarks>Each style context has a unique set of style names.
        /// </remarks>
        public string GetName()
        {
            return name;
        }
        internal bool IsDefinedFor(string styleName)
        {
            // Handing the call to context.RenameStyle means this call can change the context's
            // state, not only query it.
            return context.RenameStyle(this, styleName);
        }
        internal Style GetParent()
        {
            return parent;
        }
        internal Style SetParent(Style newParent, bool notify)
        {
            // An invalid parent is ignored without an error: the old parent stays. The change is
            // still reported when notify is set.
            if (this.IsValidParent(newParent))
            {
                parent = newParent;
            }
            if (notify)
            {
                context.NotifyStyleChanged(this);
            }
            return (this);
        }
        internal Style AssignParent(Style newParent)
        {
            return this.SetParent(newParent, true);
        }
        #endregion

        //----------------------------------------------------------------------
        #region public methods
        /// <summary>
        /// Gets the style context for this style.
        /// </summary>
        /// <returns>The StyleContext that owns the style.</returns>
        public StyleContext GetContext()
        {
            return context;
        }
        /// <summary>
        /// Creates a copy of the style.
        /// </summary>
        /// <returns>A copy of the style without its name.</returns>
        internal Style ShallowCopy()
        {
            Style copy = new Style(context, parent);
            // The copy shares the same Hashtable, so attribute changes made through either style
            // show in both, though each sends its own notification. The copy has no name.
            copy.attributes = attributes;
            return copy;
        }
        /// <summary>
        /// Creates a copy of the style.
        /// </summary>
        /// <returns>A copy of the style.</returns>
        internal Style DeepCopy()
        {
            // The private constructor skips the name and duplicate checks, so copies have a null
            // name and are not required to be registered in the context.
            Style copy = new Style(context, parent);
            // Values are copied into a new table for the copy. Attribute objects are not cloned.
            copy.CopyAttributesFrom(this);
            return copy;
        }
        /// <summary>
        /// Check whether the given style can be set as the parent style
        /// to this style.
        /// </summary>
        /// <param name="style">The style to check.</param>
        /// <returns>True if the given style can be set as parent, false if the
        /// style can create a recursion when setting as parent.</returns>
        internal bool IsValidParent(Style style)
        {
            // Null means no parent; lookups then end at the context's base style.
            if (style == null)
            {
                return true;
            }
            // Walk from the proposed parent toward the root. If this style turns up, making it the
            // parent would close a loop, and GetAttribute and HasAttributeInChain would then
            // recurse without end.
            for (Style current = style; current != null; current = current.GetParent())
            {
                if ((object)current == (object)this)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Sets an attribute in the style.
        /// </summary>
        /// <param name="name">The attribute's name.</param>
        /// <param name="attVal">The attribute's value.</param>
        /// <remarks>
        /// The attributes defined for the default style will always be 
        /// part of the style definition. Other attributes will be part of 
        /// the style definition if the values differ from the value
        /// currently stored in the style.
        /// </remarks>
        public void SetAttribute(string name, object attVal)
        {
            // The base style keeps every attribute it is given, even a null or one equal to the
            // lookup result, because GetAttribute falls back to its table when a chain has no
            // value. Once the name exists, later sets follow the else branch and are skipped when
            // the value is unchanged.
            if ((object)context.GetBaseStyle() == (object)this && !attributes.Contains(name))
            {
                attributes.Add(name, attVal);
                context.NotifyStyleChanged(this);
            }
            else
            {
                // Comparing with object.Equals skips the change notification when the value is
                // already stored. Storing null when the key is absent counts as equal, so nothing
                // is added.
                if (object.Equals(attVal, attributes[name]))
                {
                    return;
                }
                attributes[name] = attVal;
                context.NotifyStyleChanged(this);
            }
        }
        /// <summary>
        /// Gets the value of the attribute in the style.
        /// </summary>
        /// <param name="name">The attribute's name.</param>
        /// <returns>The attribute's value.</returns>
        /// <remarks>
        /// This method requests the value of the given attribute
        /// from the style. If the attribute is not defined in the style,
        /// it requests the value from its parent (if any). If the attribute 
        /// is not found in any parent style, the method requests the value 
        /// from the default style of the style context.
        /// </remarks>
        public object GetAttribute(string name)
        {
            // The Hashtable indexer returns null for a missing key, so a key stored with a null
            // value looks absent here and the lookup moves on to the parent.
            object raw = attributes[name];
            if (raw != null)
            {
                return raw;
            }
            // The chain is walked by recursion, so it must have no cycle. SetParent keeps that
            // rule through IsValidParent; the public constructor only checks that the parent
            // shares this context.
            if (parent != null)
            {
                return parent.GetAttribute(name);
            }
            // from the default style
            return context.BaseStyle.attributes[name];
        }
        /// <summary>
        /// Checks whether the attribute is defined in this style.
        /// </summary>
        /// <param name="name">The name of the attribute to check.</param>
        /// <returns>True if the attribute is defined in this style. False if 
        /// the attribute may be inherited from a parent or the default style.
        /// </returns>
        public bool HasAttribute(string name)
        {
            return attributes.Contains(name);
        }
        /// <summary>
        /// Checks whether the attribute is defined in the given style or one of
        /// its parents.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check.</param>
        /// <param name="recurse">True to check in parent styles. False to
        /// check only in this style.</param>
        /// <returns>True if the attribute is defined in this style or one of
        /// its parents.</returns>
        internal bool HasAttributeInChain(string attributeName, bool recurse)
        {
            if (attributes.Contains(attributeName))
            {
                return true;
            }
            if (recurse)
            {
                return (parent != null && parent.HasAttributeInChain(attributeName, true));
            }
            return false;
        }
        internal void RemoveAttribute(string attributeName)
        {
            // Removing a missing key does nothing, but the change is still reported.
            attributes.Remove(attributeName);
            context.NotifyStyleChanged(this);
        }
        /// <summary>
        /// Removes all the attributes in the style.
        /// </summary>
        /// <remarks>This method is equivalent to calling RemoveAttribute for 
        /// each attribute defined in the style.
        /// </remarks>
        public void Clear()
        {
            attributes.Clear();
            context.NotifyStyleChanged(this);
        }
        internal bool IsEmpty()
        {
            return attributes.Count == 0;
        }
        /// <summary>
        /// This returns the live key collection of the table. Changing the attributes while
        /// enumerating it makes the enumerator throw.
        /// </summary>
        internal ICollection GetAttributeNames()
        {
            return attributes.Keys;
        }
        internal void CopyAttributesFrom(Style source)
        {
            IEnumerator enumerator = source.attributes.Keys.GetEnumerator();
            {
                // Assignment through the indexer overwrites keys already present and leaves other
                // keys of this style alone, so the result merges the two sets rather than
                // replacing them.
                while (enumerator.MoveNext() != false)
                {
                    object key = enumerator.Current;
                    {
                        attributes[key] = source.attributes[key];
                    }
                }
            }
            // One notification follows the whole copy, even when the source has no attributes.
            context.NotifyStyleChanged(this);
        }
        /// <summary>
        /// Paint the given rectangle in the given image with text and an optional image.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="r">The rectangle to fill</param>
        /// <param name="text">The text to write in the the center of the rectangle</param>
        /// <param name="img">The underlying image to draw in the background</param>
        /// <param name="kind">The drawing mode</param>
        internal void Draw(Graphics g, Rectangle r, String text, Image img, DrawCellFlagsKind kind)
        {
            // Drawing, measuring and layout are all handed to the context, which owns the fonts,
            // formats and rendering logic; this style passes itself so the context can read its
            // resolved attributes.
            context.DrawCell(this, g, r, text, img, kind);
        }
        /// <summary>
        /// Paint the given rectangle in the given image with text and an optional image.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="r">The rectangle to fill</param>
        /// <param name="text">The text to write in the the center of the rectangle</param>
        /// <param name="img">The underlying image to draw in the background</param>
        internal void Draw(Graphics g, Rectangle r, String text, Image img)
        {
            // Drawing without an explicit kind uses DrawCellFlagsKind.Default.
            this.Draw(g, r, text, img, DrawCellFlagsKind.Default);
        }
        /// <summary>
        /// Paint the given rectangle in the given image with text.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="r">The rectangle to fill</param>
        /// <param name="text">The text to write in the the center of the rectangle</param>
        internal void Draw(Graphics g, Rectangle r, String text)
        {
            this.Draw(g, r, text, null, DrawCellFlagsKind.Default);
        }
        /// <summary>
        /// Paint the given rectangle in the given image with an image.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="r">The rectangle to fill</param>
        /// <param name="img">The underlying image to draw in the background</param>
        internal void Draw(Graphics g, Rectangle r, Image img)
        {
            this.Draw(g, r, null, img, DrawCellFlagsKind.Default);
        }
        /// <summary>
        /// Paint the given rectangle in the given image with text and an optional image.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="r">The rectangle to fill</param>
        /// <param name="text">The text to write in the the center of the rectangle</param>
        /// <param name="img">The underlying image to draw in the background</param>
        internal void Paint(Graphics g, Rectangle r, String text, Image img)
        {
            context.DrawContent(this, g, r, text, img);
        }
        /// <summary>
        /// Measure the area required to draw the given image with the given text.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="text">The text</param>
        /// <param name="img">The underlying image to draw in the background</param>
        /// <returns>The area in pixels required to render the image and text</returns>
        internal int MeasureText(Graphics g, String text, Image img)
        {
            // Without a width constraint the call measures width; the overloads that take a
            // constraint measure height instead.
            return context.MeasureWidth(this, g, text, img);
        }
        /// <summary>
        /// Measure the area required to draw the given text.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="text">The text</param>
        /// <returns>The area in pixels required to render the text</returns>
        internal int MeasureText(Graphics g, String text)
        {
            return context.MeasureWidth(this, g, text, null);
        }
        /// <summary>
        /// Measure the area required to draw the given image.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="img">The underlying image to draw in the background</param>
        /// <returns>The area in pixels required to render the image</returns>
        internal int MeasureText(Graphics g, Image img)
        {
            return context.MeasureWidth(this, g, null, img);
        }
        /// <summary>
        /// Measure the area required to draw the given image with the given text constraint with the given maximal width.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="constraint">Maximal width of the text</param>
        /// <param name="text">The text</param>
        /// <param name="img">The underlying image to draw in the background</param>
        /// <returns>The area in pixels required to render the image and text</returns>
        internal int MeasureText(Graphics g, int constraint, String text, Image img)
        {
            // The constraint is the maximum text width, so the result is the height the text needs
            // once wrapped to that width.
            return context.MeasureHeight(this, g, constraint, text, img);
        }
        /// <summary>
        /// Measure the area required to draw the given text constraint with the given maximal width.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="constraint">Maximal width of the text</param>
        /// <param name="text">The text</param>
        /// <returns>The area in pixels required to render the text</returns>
        internal int MeasureText(Graphics g, int constraint, String text)
        {
            return context.MeasureHeight(this, g, constraint, text, null);
        }
        /// <summary>
        /// Measure the area required to draw the given image with the given maximal width.
        /// </summary>
        /// <param name="g">The graphics context in which to draw.</param>
        /// <param name="constraint">Maximal width</param>
        /// <param name="img">The underlying image to draw in the background</param>
        /// <returns>The area in pixels required to render the image</returns>
        internal int MeasureText(Graphics g, int constraint, Image img)
        {
            return context.MeasureHeight(this, g, constraint, null, img);
        }
        /// <summary>
        /// Available client drawing area of the given rectangle.
        /// </summary>
        /// <param name="r">The rectangle to compute the client rectangle for</param>
        /// <returns>The computed client rectangle</returns>
        internal Rectangle GetBounds(Rectangle r)
        {
            return context.GetInnerBounds(this, r);
        }
        /// <summary>
        /// Available client drawing area of the given rectangle if the given image was drawn in it.
        /// </summary>
        /// <param name="r">The rectangle to compute the client rectangle for</param>
        /// <param name="img">The image drawn in the rectangle</param>
        /// <returns>The computed client rectangle</returns>
        internal Rectangle GetInnerBounds(Rectangle r, Image img)
        {
            return context.GetImageBounds(this, r, img);
        }
        /// <summary>
        /// The drawing area of the given image within the given rectangle.
        /// </summary>
        /// <param name="r">The bounding rectangle</param>
        /// <param name="img">The image positioned within the rectangle</param>
        /// <returns>The area of the image within the rectangle</returns>
        internal Rectangle GetBounds(Rectangle r, Image img)
        {
            return context.GetImageArea(this, r, img);
        }
        /// <summary>
        /// Gets a StringFormat instance that can be used to paint with this style's format
        /// </summary>
        /// <returns>The StringFormat instance</returns>
        internal StringFormat GetStringFormat()
        {
            // The shared format is brought up to date for this style first. The returned object
            // belongs to the context, so a later call for another style changes it.
            context.ConfigureStringFormat(this, "", false); // make sure the text format is up to date
            return context.TextFormat;
        }
        #endregion
    }
}
