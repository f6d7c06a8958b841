using System;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Util.Styles
{
	/// Event arguments passed to OnStyleChanged
	public class StyleEventArgs : EventArgs
	{
		/// The Style for the change being reported
		public readonly Style style;
		/// The attribute for the change being reported (see Style.NotifyChange)
		public readonly string attName;
		/// The old value for the change being reported
		public readonly object oldValue;
		/// The new value (if known) for the change being reported
		public readonly object newValue;

		/// <summary>
		/// attName holds the changed attribute, "Parent" or "clear".
		/// </summary>
		public StyleEventArgs(Style s, string name, object oldVal, object newVal)
		{
			style = s;
			attName = name;
			oldValue = oldVal;
			newValue = newVal;
		}

		public StyleEventArgs()
		{
			style = null;
			attName = null;
			oldValue = null;
			newValue = null;
		}

		/// <summary>
		/// Carries only a message in attName; style is null, so handlers must check for that.
		/// </summary>
		public StyleEventArgs(String message)
		{
			style = null;
			attName = message;
			oldValue = null;
			newValue = null;
		}

	} // StyleEventArgs

	// ---------------------------
	// A style with specialization.
	//
	// Attributes not set on a style are taken from its parent style,
	// or else from the base style of its context. Changes are reported
	// to the style's listeners and to its context.
	//
	public class Style
	{
		// context of this style
		internal StyleContext context;

		// our name
		internal string name;

		// Style parent assigned directly via creation or through SetParent.
		// Null means the base style of the context.
		internal Style parent;

		// Hashtable of specialization values.
		internal Hashtable attributes;

		// event for style change
		private StyleEventHandler styleChanged;

		// Create a new, named style.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public Style(StyleContext context, string name, Style parent)
		{
			if (context == null)
			{
				throw new ArgumentException(Localizer.GetString("Invalid context"));
			}
			// Names must be non-empty and unique within the context.
			if (name == null || name.Length == 0 || context.HasStyle(name))
			{
				throw new ArgumentException(Localizer.GetString("Invalid name"));
			}
			// A parent from another context is refused, so inheritance never leaves the context.
			if (parent != null && !Object.ReferenceEquals(parent.GetContext(), context))
			{
				throw new ArgumentException(Localizer.GetString("Invalid parent style"));
			}

			this.context = context;
			this.name = name;
			this.parent = parent;
			attributes = new Hashtable();
		}
			
		//
		// Event support
		//
		#region Events

		public event StyleEventHandler StyleChanged
		{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				styleChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				styleChanged -= value;
			}
		}

		/// Provides an object's hook to its style-change handler.
		public virtual void OnStyleChanged(StyleEventArgs e)
		{
			if (styleChanged != null)
			{
				styleChanged(this, e);
			}

			// Pass the event on to the context.

			context.OnStyleChanged(e);
		}

		/// Override this notification method to do real work.
		public virtual void NotifyChange(string attName, object oldValue, object newValue)
		{
			StyleEventArgs se = new StyleEventArgs(this, attName, oldValue, newValue);
			OnStyleChanged(se);
		}
		#endregion

		/// Get this style's name.
		public string GetName()
		{
			return name;
		}

		#region "CSS" parents

		/// Get the parent style of this style.
		public Style GetParent()
		{
			return parent;
		}

		/// Set an explicit parent. The base style of the context is stored as no parent.
		public void SetParent(Style parent, bool notify)
		{
			// Don't bother notifying if same.
			if (ReferenceEquals(parent, this.parent))
			{
				// Also returns when the same parent is set again, so no event is raised.
				return;
			}

			// the base style is implied
			if (ReferenceEquals(parent, context.GetBaseStyle()))
			{
				// The base style is saved as null, so GetParent never returns it.
				parent = null;
			}
			
			object oldParent = this.parent;
			this.parent = parent;

			if (notify)
			{
				NotifyChange("Parent", oldParent, this.parent);
			}
		}

		/// Set an explicit parent and notify about the change.
		public void SetParent(Style parent)
		{
			SetParent(parent, true);
		}

		/// Get the context in which this style was created.
		public StyleContext GetContext()
		{
			return context;
		}
		#endregion

		#region Accessing Attributes

		// set attribute. Available specializations are specified by the context's
		// root style.
		public void SetAttribute(string name, Object attVal)
		{
			// The base style must define the attribute.
			object genericAtt = context.GetBaseStyle().GetAttribute(name);
			// Only attributes the base style defines may be set, and the base value fixes the
			// allowed type.
			if (genericAtt == null)
			{
				throw new ArgumentException(Localizer.GetString("Invalid attribute name"));
			}

			// Assignability is based on class, not equality.
			Type genType = genericAtt.GetType();
			// A subclass of the base value's type is accepted; a null value throws
			// NullReferenceException here.
			if (!genType.IsAssignableFrom(attVal.GetType()))
			{
				throw new ArgumentException(Localizer.GetString("Incompatible attribute value for") + " '" + name + "'");
			}

			object oldValue = attributes[name];

			attributes[name] = attVal;
			NotifyChange(name, oldValue, attVal);
		}

		// set attribute by enum
		public void SetAttribute(StyleAttributesEnum sa, object attVal)
		{
			SetAttribute(sa.ToString(), attVal);
		}

		// get attribute
		public object GetAttribute(string name)
		{
			// Search order is this style, then the parent chain, then the base style; a stored
			// null counts as not set.
			object ret = attributes[name];
			if (ret != null)
			{
				return ret;
			}

			if (parent != null)
			{
				return parent.GetAttribute(name);
			}

			return context.GetBaseStyle().attributes[name];
		}

		// get attribute
		public object GetAttribute(StyleAttributesEnum sa)
		{
			return GetAttribute(sa.ToString());
		}

		// is the attribute specialized in this style
		public bool HasAttribute(string name)
		{
			return attributes.Contains(name);
		}

		// is the attribute specialized in this style
		public bool HasAttribute(StyleAttributesEnum sa)
		{
			return HasAttribute(sa.ToString());
		}

		// remove attribute
		public void RemoveAttribute(string name)
		{
			attributes.Remove(name);
			// Raised even when the attribute was not set here.
			NotifyChange(name, null, null);
		}

		// remove attribute by enum
		public void RemoveAttribute(StyleAttributesEnum sa)
		{
			RemoveAttribute(sa.ToString());
		}

        // remove all attributes
		public void Clear()
		{
			attributes.Clear();
			NotifyChange("clear", null, null);
		}

		// remove all attributes quietly
		public void ClearQuietly()
		{
			attributes.Clear();
		}

		/// Get the attribute values.
		public ICollection GetAttributes()
		{
			return attributes.Values;
		}

		/// <summary>
		/// Returns the number of attributes set on this style, not a bool.
		/// </summary>
		public int HasAttributes()
		{
			return attributes.Count;
		}
		#endregion

		public Style Clone()
		{
			// The clone is unnamed, shares context and parent, and copies only this style's table;
			// values are not copied.
			Style result = new Style(context, parent);
			result.attributes = (Hashtable)this.attributes.Clone();
			return result;
		}

		private Style(StyleContext context, Style parent)
		{
			this.context = context;
			this.attributes = new Hashtable();
			this.name = "";
			this.parent = parent;
		}

		// Copy the resolved value of every attribute defined by the base style
		// into a new unnamed style without a parent.
		public Style DeepClone()
		{
			// Resolves every base-defined attribute through the inheritance chain, so the result
			// no longer needs a parent.
			Style result = new Style(context, (Style)null);
			foreach (String key in context.GetBaseStyle().attributes.Keys)
			{
				result.attributes[key] = GetAttribute(key);
			}
			return result;
		}

		/// <summary>
		/// Copies only attributes set on this style, overwriting those of the same name in s with
		/// no change event.
		/// </summary>
		public void ApplySpecializedAttributes(Style s)
		{
			if (attributes.Count > 0)
			{
				foreach (object key in attributes.Keys)
				{
					s.attributes[key] = attributes[key];
				}
			}
		}

		// ==============================
		// 
		// Proxy methods to StyleContext
		//
		internal int GetContextDepth(int valueWithPercent)
		{
			return context.GetContextDepth(valueWithPercent);
		}

		public void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r, string str)
		{
			context.Render(this, g, r, str);
		}

		public void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r, System.Drawing.Image img)
		{
			context.Render(this, g, r, img);
		}

		public void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r, string str, System.Drawing.Image img)
		{
			context.Render(this, g, r, str, img);
		}

		/// <summary>Render the Content-rectangle of the style.</summary>
		public void RenderContent(System.Drawing.Graphics g, System.Drawing.Rectangle r, string str, System.Drawing.Image img)
		{
			context.RenderContent(this, g, r, str, img);
		}

		/// <summary>Render the Border-rectangle of the style.</summary>
		public void RenderBorder(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			context.RenderBorder(this, g, r);
		}

		/// <summary>Render without border</summary>
		public void RenderNoBorder(System.Drawing.Graphics g, System.Drawing.Rectangle r, string str, System.Drawing.Image img)
		{
			context.RenderNoBorder(this, g, r, str, img);
		}

		/// <summary>Get the width occupied by the style, including content and border.</summary>
		/// <remarks>The Font for rendering is privately retrievable only via GetAttribute()</remarks>
		public virtual int GetWidth(System.Drawing.Graphics g, string str, System.Drawing.Image img)
		{
			return context.GetWidth(this, g, str, img);
		}

		public virtual int GetWidth(System.Drawing.Graphics g, string str)
		{
			return context.GetWidth(this, g, str, null);
		}

		public virtual int GetWidth(System.Drawing.Graphics g, System.Drawing.Image img)
		{
			return context.GetWidth(this, g, null, img);
		}

		/// <summary>Get the width occupied by the Style, including content and border.</summary>
		/// <remarks>The Font for rendering is privately retrievable only via GetAttribute()</remarks>
		public virtual int GetWidth(System.Drawing.Graphics g, int height, string str, System.Drawing.Image img)
		{
			return context.GetWidth(this, g, height, str, img);
		}

		public virtual int GetWidth(System.Drawing.Graphics g, int height, string str)
		{
			return context.GetWidth(this, g, height, str, null);
		}

		public virtual int GetWidth(System.Drawing.Graphics g, int height, System.Drawing.Image img)
		{
			return context.GetWidth(this, g, height, null, img);
		}

		/// <summary>Get the height occupied by the style, including content and border.</summary>
		/// <remarks>The Font for rendering is privately retrievable only via GetAttribute()</remarks>
		public virtual int GetHeight(System.Drawing.Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return context.GetHeight(this, g, wid, str, img);
		}

		public virtual int GetHeight(System.Drawing.Graphics g, int wid, string str)
		{
			return context.GetHeight(this, g, wid, str, null);
		}

		public virtual int GetHeight(System.Drawing.Graphics g, int wid, System.Drawing.Image img)
		{
			return context.GetHeight(this, g, wid, null, img);
		}

		/// <summary>Get the size occupied by the style, including content and border.</summary>
		/// <remarks>The Font for rendering is privately retrievable only via GetAttribute()</remarks>
		public virtual System.Drawing.SizeF GetSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, string str, System.Drawing.Image img)
		{
			return context.GetSize(this, g, sz, str, img);
		}

		public virtual System.Drawing.SizeF GetSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, string str)
		{
			return context.GetSize(this, g, sz, str, null);
		}

		public virtual System.Drawing.SizeF GetSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, System.Drawing.Image img)
		{
			return context.GetSize(this, g, sz, null, img);
		}

		public virtual int GetContentWidth(System.Drawing.Graphics g, string str, System.Drawing.Image img)
		{
			return context.GetContentWidth(this, g, str, img);
		}

		public virtual int GetContentWidth(System.Drawing.Graphics g, int height, string str, System.Drawing.Image img)
		{
			return context.GetContentWidth(this, g, height, str, img);
		}

		public virtual int GetContentHeight(System.Drawing.Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return context.GetContentHeight(this, g, wid, str, img);
		}

		public virtual System.Drawing.SizeF GetContentSize(System.Drawing.Graphics g, System.Drawing.SizeF sz, string str, System.Drawing.Image img)
		{
			return context.GetContentSize(this, g, sz, str, img);
		}

		public virtual System.Drawing.Rectangle GetInnermostRect(System.Drawing.Rectangle r)
		{
			return context.GetInnermostRect(this, r);
		}

		public virtual AlignHorzEnum GetGeneralAlignment(string str)
		{
			StringAlignment align = context.GetAlignment(str);
			// Only Far becomes Far; Center and Near both become Near.
			if (align == StringAlignment.Far)
			{
				return AlignHorzEnum.Far;
			}
			else
			{
				return AlignHorzEnum.Near;
			}
		}
		#region Debugging

		/// Get a full textual representation of the style.
		public override string ToString()
		{
			return "{Style: " + GetName() + "}";
		}

		/// Print this style to Console.
		public void Dump()
		{
			Console.WriteLine("Style: {0}", GetName());
			Style s = GetParent();
			if (s != null)
			{
				Console.WriteLine(" (inherits from {0})", s.GetName());
			}
			foreach (String key in attributes.Keys)
			{
				// A stored null value would throw here.
				Console.WriteLine(" {0} {1}", key, attributes[key].ToString());
			}
		}
		#endregion
	}
}
