using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Styles
{
	/// <summary>
	/// A Style defines the font, color and non-size related policies 
	/// used for a certain part of a <see cref="C1TrueDBGrid"/>.
	/// </summary>
	internal class Style2
	{
		// internal use only
		internal GridContext Context;
		/// <summary>
		/// Name is the key under which this style sits in its parent's Children table; the
		/// parameterless and named constructors assign it, the private one used by Clone leaves it
		/// null.
		/// </summary>
		internal string Name;
		/// <summary>
		/// Null means unset attributes fall back to the context's default style rather than to
		/// another style.
		/// </summary>
		internal Style2 Parent;
		internal Hashtable Attributes;

		/// <summary>
		/// GetAttribute trusts these bits, not the table keys: an attribute whose bit is clear is
		/// looked up on the parent even if Attributes still holds a value for it.
		/// </summary>
		internal AttributeFlags Flags = 0;	// explicitly set attributes
		/// <summary>
		/// Keyed by child style with the child's name as value, so a style can only appear once as
		/// a child; a second Add with the same child throws.
		/// </summary>
		internal Hashtable Children = new Hashtable();

		/// <summary>
		/// Create an empty style with no explicit attribute values.
		/// </summary>
		internal Style2()
		{
			// This style gets a private context of its own, so it never shares names or a default
			// style with any other style.
			Context = new GridContext();
			Parent = null;
			Attributes = new Hashtable();
			Name = Context.CreateUniqueName();
		}

		/// <summary>
		/// Construct an unnamed <b>Style</b> instance owned by the given 
		/// <b>context</b>, deriving unset attributes from <b>parent</b>.
		/// </summary>
		/// <param name="context">The owner context.</param>
		/// <param name="parent">Style instance to be used for attributes
		/// that are not explicitly set.</param>
		private Style2(GridContext context, Style2 parent)
		{
			// Unlike the public constructor this does no validation and does not register with the
			// parent's Children, so the result is an unnamed style that the parent does not know
			// about.
			Context = context;
			Parent = parent;
			Attributes = new Hashtable();
		}

		/// <summary>
		/// Construct a <b>Style</b> instance that will be owned by the 
		/// given <b>context</b>. The <b>parent</b> style will be used 
		/// for all attributes that are not explicitly set.
		/// </summary>
		/// <param name="context">The owner context.</param>
		/// <param name="name">The name for the style.</param>
		/// <param name="parent">Style instance to be used for attributes
		/// that are not explicitly set.</param>
		/// <exception cref="System.ArgumentException">Invalid context.</exception>
		/// <exception cref="System.ArgumentException">Invalid name.</exception>
		internal Style2(GridContext context, string name, Style2 parent)
		{
			if (context == null)
				throw new ArgumentException(Localizer.GetString("Invalid context"));
			// Names must be non-empty and unique within the context; the check runs before any
			// field is set so a rejected style leaves no trace.
			if (name == null || name.Length == 0 || context.IsNameInUse(name))
				throw new ArgumentException(Localizer.GetString("Invalid name"));
			// A parent from another context would resolve attributes against the wrong default
			// style, so mixing contexts is refused.
			if (parent != null && parent.GetContext() != context)
				throw new ArgumentException(Localizer.GetString("Invalid parent style"));

			Context = context;
			Parent = parent;
			Attributes = new Hashtable();
			Name = name;

			// Registration happens last, after Name is set, because Name is the value stored in
			// the parent's table.
			if (parent != null)
				parent.Children.Add(this, Name);
		}

		/// <summary>
		/// Get the name of a <b>Style</b>.
		/// </summary>
		/// <returns>The name of the <b>Style</b>.</returns>
		internal string GetName()
		{
			return Name;
		}

		/// <summary>
		/// Set the name of a <b>Style</b>.
		/// </summary>
		/// <param name="value">The name for the <b>Style</b>.</param>
		/// <returns>True if a different name has been assigned.</returns>
		internal bool ContainsName(string value)
		{
			// Despite its name this renames the style through the context and returns the
			// context's answer.
			return Context.RenameStyle(this, value);
		}

		/// <summary>
		/// Return the parent <b>Style</b>.
		/// </summary>
		/// <returns>The <b>Style</b> object from which attributes not
		/// explicitly set will be derived from, or null for a standalone 
		/// <b>Style</b> or for the <b>Normal</b> which is a member of a 
		/// <b>DataReadOnly</b> collection.</returns>
		internal Style2 GetParent()
		{
			return Parent;
		}

		/// <summary>
		/// Set the parent <b>Style</b>.
		/// </summary>
		/// <param name="parent">The <b>Style</b> from which all attributes
		/// not explicitly set will be derived from. The <b>Style</b> should
		/// belong to the same collection/<b>Design</b> so that changes
		/// made to the design trigger appropriate updates in this
		/// <b>Style</b>.</param>
		/// <param name="notify">True to notify the context of the change.</param>
		internal void ChangeParent(Style2 parent, bool notify)
		{
			if (parent == Parent)
				return;

			// The default style is the implicit fallback for every parentless style, so linking to
			// it explicitly is stored as null; a later ChangeParent(default) therefore returns
			// early only if Parent is already null.
			if (parent == Context.GetDefaultStyle())
				parent = null;
            
			// The old parent must drop this style before Parent is overwritten, otherwise it would
			// keep it in Children and hold it alive.
			if (Parent != null && Parent.Children.Contains(this))
			{
				Parent.Children.Remove(this);
			}

			Parent = parent;

			// Adding uses Name; a style built by the private constructor has a null Name and
			// cannot be added, because a Hashtable rejects only null keys, not null values.
			if (parent != null)
				parent.Children.Add(this, Name);

			if (notify)
				Context.OnStyleChanged(this);
		}

		internal void Reparent(Style2 parent)
		{
			// Unlike ChangeParent with notify false, this always raises OnStyleChanged so
			// dependent drawing refreshes.
			ChangeParent(parent, true);
		}

		/// <summary>
		/// Return the context which this <b>Style</b> belongs to.
		/// </summary>
		/// <returns>The <see cref="GridContext"/> for this <b>Style</b>.</returns>
		internal GridContext GetContext()
		{
			return Context;
		}

		/// <summary>
		/// Create a clone of this <b>Style</b> object. Changes made to the
		/// source <b>Style</b> do not affect this copy except when the 
		/// <b>CloneStyle</b> method is called again.
		/// </summary>
		/// <returns>The cloned <see cref="Style2"/> object.</returns>
		internal Style2 Clone()
		{
			// The clone takes the source's parent as its parent, so anything not copied below
			// resolves as it did for the source, without depending on the source itself.
			Style2 clone = new Style2(Context, Parent);
			// copy all values
			clone.Attributes = (Hashtable)Attributes.Clone();
			// Flags must be copied with the table, otherwise the copied values would be ignored by
			// GetAttribute.
			clone.Flags = Flags;

			return clone;
		}

		/// <summary>
		/// Set the value for the specified <see cref="AttributeFlags"/>.
		/// </summary>
		/// <param name="attr">The attribute to set.</param>
		/// <param name="value">The value for the attribute.</param>
		internal void SetAttribute(AttributeFlags attr, object value)
		{
			Flags |= attr;
			// The default style's first value for an attribute is taken without a type check,
			// since it is the reference that later values are checked against.
			if (Context.GetDefaultStyle() == this && !Attributes.Contains(attr))
			{
				Attributes.Add(attr, value);
				Context.OnStyleChanged(this);
			}
			else
			{
				// Every later value must be assignable to the type the default style holds; an
				// attribute the default style has no value for is never checked.
				object current = Context.GetDefaultStyle().GetAttribute(attr);
				// A null value is accepted without a type check.
				if(current != null && value != null && !current.GetType().IsAssignableFrom(value.GetType()))
					throw new System.ArgumentException(Localizer.GetString("Incompatible attribute value for '") + attr.ToString() + "'");

				Attributes[attr] = value;
          		Context.OnStyleChanged(this);
			}
		}

		/// <summary>
		/// Get the <see cref="AttributeFlags"/> mask for explicitly
		/// set attributes.
		/// </summary>
		/// <returns>Bitmask of the explicitly set attributes.</returns>
		internal AttributeFlags GetAttributeFlags()
		{
			return Flags;
		}

		/// <summary>
		/// Get the value of the specified <see cref="AttributeFlags"/>.
		/// </summary>
		/// <param name="attr">Attribute flag.</param>
		/// <returns>The value of the attribute.</returns>
		internal object GetAttribute(AttributeFlags attr)
		{
			// Lookup order is own value, then the parent chain, then the default style, so the
			// default style's table holds the final fallback for every attribute.
			if ((Flags & attr) != 0)
				return Attributes[attr];
			if (Parent != null)
				return Parent.GetAttribute(attr);
			else
				return Context.GetDefaultStyle().Attributes[attr];
		}

		/// <summary>
		/// Return true if a value has been explicitly set for the given 
		/// <see cref="AttributeFlags"/>.
		/// </summary>
		/// <param name="attr">Attribute Flag.</param>
		/// <returns>True if there is an explicitly set value.</returns>
		internal bool HasAttribute(AttributeFlags attr)
		{
			// This tests the table, not Flags, so after Clone or SetAttribute both agree only
			// while the two are kept in step.
			return Attributes.Contains(attr);
		}

		/// <summary>
		/// Flag the specified <see cref="AttributeFlags"/> as not explicitly set.
		/// </summary>
		/// <param name="attr">Attribute Flag.</param>
		internal void ClearAttribute(AttributeFlags attr)
		{
			// Both the bit and the stored value are removed so the attribute falls back to the
			// parent again.
			Flags &= ~attr;
			Attributes.Remove(attr);
			Context.OnStyleChanged(this);
		}

		/// <summary>
		/// Flag all attributes as not explicitly set.
		/// </summary>
		internal void ClearAttributes()
		{
			Flags = 0;
			Attributes.Clear();
			Context.OnStyleChanged(this);
		}

		/// <summary>
		/// Get the collection of attribute flags that are explicitly set.
		/// </summary>
		/// <returns>The collection of attribute keys.</returns>
		internal System.Collections.ICollection GetAttributeKeys()
		{
			return Attributes.Keys;
		}
        
		/// <summary>
		/// Draw the background and text onto a given region.
		/// </summary>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="bounds">Region to draw onto.</param>
		/// <param name="s">The string to draw.</param>
		internal void Paint(Graphics graphics, Rectangle bounds, string s)
		{
			// The cast throws if Opaque resolves to null, so the default style must always hold a
			// bool for it.
			bool opaque = (bool)GetAttribute(AttributeFlags.Opaque);
			Brush brush;
			// A transparent style skips the fill and leaves whatever is already under bounds
			// visible.
			if (opaque)
			{
				brush = Context.GetBackgroundBrush(this, bounds);
				graphics.FillRectangle(brush, bounds);
			}
			
			System.Drawing.Printing.Margins margins = (System.Drawing.Printing.Margins)GetAttribute(AttributeFlags.Padding);
			// Padding shrinks only the content area; the background fill above covers the full
			// bounds.
			bounds = GridContext.ApplyMargins(bounds, margins);
			Context.DrawContent(this, graphics, bounds, s);
		}

		/// <summary>
		/// Draw the background and text onto a given region.
		/// </summary>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="bounds">Region to draw onto.</param>
		/// <param name="s">The string to draw.</param>
		internal void PaintText(Graphics graphics, Rectangle bounds, string s)
		{
			Context.DrawText(this, graphics, bounds, s);
		}
	
		/// <summary>
		/// Draw the background and graphic onto a given region.
		/// </summary>
		/// <param name="graphics">Target graphics.</param>
		/// <param name="bounds">Region to draw onto.</param>
		/// <param name="image">The Image object to draw.</param>
		internal void PaintImage(Graphics graphics, Rectangle bounds, System.Drawing.Image image)
		{	
			Context.DrawImage(this, graphics, bounds, image);
		}

		/// <summary>
		/// Compute the pixel width of the text <b>s</b> and/or the graphic 
		/// object <b>graphic</b> when drawn with this <b>Style</b>.
		/// </summary>
		/// <param name="graphics">The <b> Graphics</b> object to which the 
		/// text/graphic will be drawn to.</param>
		/// <param name="s">The string to draw.</param>
		/// <param name="graphic">The <b>Image</b> to draw.</param>
		/// <returns>The horizontal pixel width of the <b>Style</b> combined
		/// with the text/graphic.</returns>
		internal virtual int MeasureTextAndImage(Graphics graphics, string s, Image graphic)
		{
			return Context.MeasureWidth(this, graphics, s, graphic);
		}

		/// <summary>For internal use only.</summary>
		internal virtual SizeF MeasureTextSize(Graphics graphics, string s, SizeF size)
		{
			return Context.MeasureSize(this, graphics, size, s, null);
		}

		/// <summary>For internal use only.</summary>
		internal virtual int MeasureText(Graphics graphics, string s)
		{
			return Context.MeasureWidth(this, graphics, s, null);
		}

		/// <summary>For internal use only.</summary>
		internal virtual int MeasureImage(Graphics graphics, Image graphic)
		{
			return Context.MeasureWidth(this, graphics, null, graphic);
		}

		/// <summary>For internal use only.</summary>
		internal virtual int MeasureLineAndImage(Graphics graphics, int width, string s, Image graphic)
		{
			return Context.MeasureHeight(this, graphics, width, s, graphic);
		}

		/// <summary>For internal use only.</summary>
		internal virtual int MeasureLine(Graphics graphics, int width, string s)
		{
			return Context.MeasureHeight(this, graphics, width, s, null);
		}

		/// <summary>For internal use only.</summary>
		internal virtual int MeasureLineImage(Graphics graphics, int width, Image graphic)
		{
			return Context.MeasureHeight(this, graphics, width, null, graphic);
		}

		/// <summary>
		/// Compute the bounding box that surrounds the region that will
		/// be drawn onto the given <b>Rectangle</b>.
		/// </summary>
		/// <param name="rct">The layout of the total content area.</param>
		/// <returns>The bounding Rectangle.</returns>
		internal Rectangle GetBounds(Rectangle rct)
		{
			return Context.GetBounds(this, rct);
		}

		/// <summary>
		/// Adjust a rectangle for <b>Style</b> properties.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <param name="padOnly">Flag to indicate that only the margins
		/// should be used.</param>
		internal Rectangle GetTextRectangle(Rectangle rect, bool padOnly)
		{
			return Context.GetTextRectangle(this, rect, padOnly);
		}

		/// <summary>
		/// Modify the given rectangle for drawing selection onto it.
		/// </summary>
		/// <param name="graphics">The graphics object.</param>
		/// <param name="bounds">The bounding box.</param>
		internal Rectangle GetContentRectangle(Graphics graphics, Rectangle bounds)
		{
			return Context.GetContentRectangle(this, graphics, bounds);
		}
        
        /// <returns>The string representation of the Style.</returns>
		public override string ToString()
		{
			return "{Style: " + GetName() + "}";
		}

		/// <summary>
		/// Write the style data to the console.
		/// </summary>
		internal void PrintDebugInfo() 
		{
			System.Console.WriteLine("Style: {0}", GetName()); 
			Style2 s = GetParent();
			if( s != null ) 
			{
				System.Console.WriteLine(" (inherits from {0})", s.GetName());
			}
			// Attributes[key].ToString() throws for a stored null value.
			foreach(AttributeFlags key in GetAttributeKeys()) 
			{
				System.Console.WriteLine(" {0} {1}", key, Attributes[key].ToString());
			}
		}
	}
}
