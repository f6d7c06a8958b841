using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;

namespace C1.Win.C1List.Styles
{
	/// <summary>
	/// Summary description for BaseStyle.
	/// </summary>
[CLSCompliant(false)]
	internal class BaseStyle 
	{
		/// <summary>
		/// StyleContext object to which the style belongs (Read-only)
		/// </summary>
		internal StyleContext _context;

		/// <summary>
		/// Name of the BaseStyle. Read only, although this class is intended to be an immutable
		/// object, the derived style classes will allow the name to be modified within the confines
		/// of the guaranteed unique name requirement.
		/// </summary>
		internal string _name;
		/// <summary>
		/// Null means attributes resolve against the context's base style directly.
		/// </summary>
		internal BaseStyle _parent;
		/// <summary>
		/// Keyed by AttributeFlags; holds only this style's own values, not inherited ones.
		/// </summary>
		internal Hashtable _atts;
		/// <summary>
		/// Bits set here decide whether GetAttribute reads _atts or defers to the parent chain.
		/// </summary>
		internal AttributeFlags _mask;

		/// <summary>
		/// Constructor to create a <see cref="StyleContext.BaseStyle"/> object which will be added 
		/// to the default <see cref="StyleContext"/> object.
		/// </summary>
		internal BaseStyle()
		{
			// Each style made this way gets its own fresh context, so it shares nothing with other
			// styles.
			_context = new StyleContext();
			_parent = null;
			_atts = new Hashtable();
			// The name is left unset by the private constructor, so clones have a null name.
			_name = _context.CreateUniqueName();
		}

		/// <summary>
		/// Internal privat constructor to create a <see cref="StyleContext.BaseStyle"/> object
		/// used by the <see cref="BaseStyle.Clone()"/> method. The object will be created but not 
		/// belong to any <see cref="StyleContext"/> nor will it belong to a group.
		/// </summary>
		/// <param name="context">The StyleContext object to which the style belongs.</param>
		/// <param name="parent">The immediate ancestor used for attribute resolution
		/// or null for no parent</param>
		private BaseStyle(StyleContext context, BaseStyle parent)
		{
			_context = context;
			_parent = parent;
			_atts = new Hashtable();
		}

		/// <summary>
		/// Internal constructor to create a <see cref="StyleContext.BaseStyle"/> object. The object
		/// will be created but not belong to any <see cref="StyleContext"/> nor will it belong to
		/// a group.
		/// </summary>
		/// <param name="context">The StyleContext object to which the style belongs.</param>
		/// <param name="name">Unique name for the <see cref="BaseStyle"/></param>
		/// <param name="parent">The immediate ancestor used for attribute resolution
		/// or null for no parent</param>
		internal BaseStyle(StyleContext context, string name, BaseStyle parent)
		{
			if(context == null)
			{
				throw new ArgumentException("Invalid context");
			}
			if(name == null || name.Length == 0)
			{
				throw new ArgumentException("Invalid name");
			}
			// Parent and child must share a context, because resolution falls back to the child's
			// context base style.
			if(parent != null && parent.StyleContext != context)
			{
				throw new ArgumentException("Invalid parent style");
			}
			_context = context;
			_parent = parent;

			_atts = new Hashtable();
			_name = name;
		}

		/// <summary>
		/// Gets the unique name for the <see cref="StyleContext.BaseStyle"/>.
		/// </summary>
		internal string Name
		{
			get {return _name;}
		}
		internal bool SetName(string name)
		{
			return _context.RenameStyle(this, name);
		}

		/// <summary>
		/// Return the <see cref="BaseStyle"/> object used for attribute resolution.
		/// </summary>
		/// <returns></returns>
		internal BaseStyle GetParent()
		{
			return _parent;
		}

		/// <summary>
		/// Set the <see cref="BaseStyle"/> object to used for attribute resolution
		/// and notify the group if specified.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="notify"></param>
		internal void SetParent(BaseStyle parent, bool notify)
		{
			// Resetting the same parent returns early and raises no change notification.
			if(parent == _parent)
			{
				return;
			}
			// The context base style is never stored as a parent; null already resolves to it.
			if(parent == _context.GetBaseStyle())
			{
				parent = null;
			}

			_parent = parent;

			if(notify) 
			{
				_context.NotifyChange(this);
			}
		}

		/// <summary>
		/// Set the <see cref="BaseStyle"/> object to used for attribute resolution
		/// </summary>
		/// <param name="parent"></param>
		internal void SetParent(BaseStyle parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// Returns the <see cref="StyleContext"/> that the style belongs to.
		/// </summary>
		/// <returns>the StyleContext object</returns>
		internal StyleContext StyleContext
		{
			get { return _context; }
		}

		/// <summary>
		/// The AttributeFlags for which the style has its own 
		/// copy (not counting ancestor attributes)
		/// </summary>
		internal AttributeFlags Mask
		{
			get { return _mask; }
		}

		/// <summary>
		/// Clone the <see cref="StyleContext.BaseStyle"/>
		/// </summary>
		/// <returns>the clone</returns>
		internal BaseStyle Clone()
		{
			BaseStyle o = new BaseStyle(_context, _parent);
			o._atts = (Hashtable)_atts.Clone();
			// The mask is copied with the table so the clone reports the same own attributes.
			o._mask = _mask;
			return o;
		}

		/// <summary>
		/// Gets the attribute value for the specified AttributeFlags. 
		/// If the style does not specify a value the ancestor 
		/// style will be queried.
		/// </summary>
		/// <param name="attFlag">Specifies the AttributeFlags.</param>
		/// <returns>The object representing the attribute.</returns>
		internal object GetAttribute(AttributeFlags attFlag)
		{
			// A flag counts as own only when its mask bit is set, even if _atts holds a key for
			// it.
			if((_mask & attFlag) != 0)
			{
				return _atts[attFlag];
			}
			if(_parent != null)
			{
				return _parent.GetAttribute(attFlag);
			}
			// End of the chain: the base style's table is read directly, ignoring its mask; a flag
			// it lacks yields null.
			return _context.GetBaseStyle()._atts[attFlag];
		}

		/// <summary>
		/// Sets the attribute value for the specified AttributeFlags.  The attribute's value 
		/// takes precedence over any inherited attribute.
		/// </summary>
		/// <param name="attFlag">Specifies the AttributeFlags.</param>
		/// <param name="attVal">The object representing the attribute's value.</param>
		internal void SetAttribute(AttributeFlags attFlag, object attVal)
		{
			// The mask bit is set before validation, so a rejected value still leaves the flag
			// marked as own.
			_mask |= attFlag;

			//special case BaseStyle initialization to allow creation of completely
			//new attributes
			if(_context.GetBaseStyle() == this && !_atts.Contains(attFlag))
			{
				_atts.Add(attFlag, attVal);
				_context.NotifyChange(this);
				return;
			}

			object template = _context.GetBaseStyle().GetAttribute(attFlag);

			// A value must be the same type as, or derive from, the base style's value; a null
			// attVal throws NullReferenceException here when a template exists.
			if(template != null && !template.GetType().IsAssignableFrom(attVal.GetType()))
			{
				throw new ArgumentException("Incompatible attribute value for '" + attFlag.ToString(CultureInfo.InvariantCulture) + "'");
			}

			_atts[attFlag] = attVal;
			_context.NotifyChange(this);
		}

		internal bool HasAttribute(AttributeFlags attFlag)
		{
			// Checks the table, not the mask, so it can disagree with Mask after a failed
			// SetAttribute.
			return _atts.Contains(attFlag);
		}

		internal void RemoveAttribute(AttributeFlags attFlag)
		{
			// Clearing the mask bit makes the flag resolve through the parent again.
			_mask &= ~attFlag;
			_atts.Remove(attFlag);
			_context.NotifyChange(this);
		}

		internal void ClearAttributes()
		{
			_mask = 0;
			_atts.Clear();
			_context.NotifyChange(this);
		}

		/// <summary>
		/// Get the list of object attributes.
		/// </summary>
		/// <returns>the list</returns>
		internal ICollection GetAttributes()
		{
			return _atts.Keys; 
		}

		/// <summary>
		/// Render the content within the rectangle without the border. Note the padding also defines content.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r">Rectangle encompassing the border</param>
		/// <param name="str">Content to render</param>
		internal void RenderNoBDR(Graphics g, Rectangle r, string str)
		{
			// Opaque must resolve to a bool somewhere in the chain; null would make this cast
			// throw.
			bool isOpaque = (bool)GetAttribute(AttributeFlags.Opaque);

			if(isOpaque)
			{
				Brush b = _context.GetBrush(this, r);
				SolidBrush sb = b as SolidBrush;
				//erase anything first and cover the whole cell with window color
				if(sb != null)
				{
					// A brush with any transparency would show stale pixels, so the cell is first
					// painted with the window colour.
					if(sb.Color.A != (byte)0xff)
					{
						g.FillRectangle(SystemBrushes.Window, r);
					}
				}
				// Fills the full rectangle including the border area before the context draws
				// content.
				g.FillRectangle(b, r); 
				if (b != GetAttribute(AttributeFlags.BackColor) && b != SystemBrushes.Control)
					b.Dispose();
			}
			_context.RenderNoBDR(this, g, r, str);
		}

		/// <summary>
		/// Render the string within the rectangle.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		/// <param name="str"></param>
		internal void Render(Graphics g, Rectangle r, string str)
		{
			Render(g, r, str, DrawCellFlags.All);
		}

		internal void Render(Graphics g, Rectangle r, Image img)
		{
			Render(g, r, img, DrawCellFlags.All);
		}

		internal void Render(Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
			_context.Render(this, g, r, str, flags);
		}

		internal void Render(Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			_context.Render(this, g, r, img, flags);
		}

		/// <summary>
		/// Returns the width required to draw the specified string
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="str">the string</param>
		/// <param name="img">image to display alon with string</param>
		/// <returns></returns>
		internal virtual int GetWidth(Graphics g, string str, Image img)
		{
			return _context.GetWidth(this, g, str, img);
		}

		/// <summary>
		/// Returns the width and height required to draw the specified string
		/// within the given layout <see cref="System.Drawing.SizeF"/>
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="str">the string</param>
		/// <param name="layout">the layout <see cref="System.Drawing.SizeF"/></param>
		/// <returns></returns>
		internal virtual SizeF GetTextSize(Graphics g, string str, SizeF layout)
		{
			return _context.GetTextSize(this, g, layout, str, null);
		}

		/// <summary>
		/// Returns the width required to draw the specified string
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="str">the string</param>
		/// <returns></returns>
		internal virtual int GetWidth(Graphics g, string str)
		{
			return _context.GetWidth(this, g, str, null);
		}

		/// <summary>
		/// Returns the width required to draw the specified image
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="img">image to display alon with string</param>
		/// <returns></returns>
		internal virtual int GetWidth(Graphics g, Image img)
		{
			return _context.GetWidth(this, g, null, img);
		}

		/// <summary>
		/// Returns the height required to draw the specified string
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="wid">the width</param>
		/// <param name="str">the string</param>
		/// <param name="img">inmage to display along with string</param>
		/// <returns></returns>
		internal virtual int GetHeight(Graphics g, int wid, string str, Image img)
		{
			return _context.GetHeight(this, g, wid, str, img);
		}

		/// <summary>
		/// Returns the height required to draw the specified string
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="wid">the width</param>
		/// <param name="str">the string</param>
		/// <returns></returns>
		internal virtual int GetHeight(Graphics g, int wid, string str)
		{
			return _context.GetHeight(this, g, wid, str, null);
		}

		/// <summary>
		/// Returns the height required to draw the specified image
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="wid">the width</param>
		/// <param name="img">image to display along with string</param>
		/// <returns></returns>
		internal virtual int GetHeight(Graphics g, int wid, Image img)
		{
			return _context.GetHeight(this, g, wid, null, img);
		}

		/// <summary>
		/// Return the content rectangle contained within
		/// the bordered rectangle (not including padding)
		/// </summary>
		/// <param name="r">the bordered rectangle</param>
		/// <returns>the content rectangle</returns>
		internal Rectangle GetContentRectangle(Rectangle r)
		{
			return _context.GetContentRectangle(this, r);
		}

		/// <summary>
		/// Return the content rectangle contained within
		/// the bordered rectangle (with or without padding)
		/// </summary>
		/// <param name="r">the bordered rectangle</param>
		/// <param name="withPadding">Determines whether to add padding 
		/// area to the content rectangle. If this is true, any padding
		/// is added to the rectangle.</param>
		/// <returns>the content rectangle</returns>
		internal Rectangle GetContentRectangle(Rectangle r, bool withPadding)
		{
			return _context.GetContentRectangle(this, r, withPadding);
		}

		/// <summary>
		/// Return the content rectangle contained within
		/// the bordered rectangle (with padding)
		/// </summary>
		/// <param name="g">the graphics</param>
		/// <param name="r">the bordered rectangle</param>
		/// <returns>the content rectangle</returns>
		internal Rectangle GetContentRectangle(Graphics g, Rectangle r)
		{
			return _context.GetContentRectangle(this, g, r);
		}

		public override string ToString()
		{
			return "{Style: " + Name + "}";
		}

		internal void Dump()
		{
			Console.WriteLine("Style: {0}", Name);
			BaseStyle p = GetParent();
			if(p != null)
			{
				Console.WriteLine(" (inherits from {0})", p.Name);
			}
			Console.WriteLine("Contains Attributes:");
			// Lists only this style's own keys, not inherited ones.
			foreach(object s in GetAttributes())
			{
				Console.WriteLine(" {0} {1}", s, _atts[s].ToString());
			}
		}
	}
}
