namespace C1.Util.Styles
{
using System;
using System.Collections;
using System.Diagnostics;   // for conditional code
using System.Drawing;       // for style stuff

/// <summary>
/// Delegate for style.  Classes that need to respond to style changes
/// need to register a style changed handler with the style.
/// 
/// The handler will receive an object of the class StyleEventArgs
/// with the details about the style change notification.
/// </summary>
public delegate void StyleEventHandler(object sender, StyleEventArgs e);

/// <summary>
/// Event for passing to Style Changed handlers.
/// </summary>
public class StyleEventArgs : EventArgs
{
	public readonly Style style;		// the style that fired the event
	public readonly string attName;				// the attribute that changed
	public readonly object oldValue;	// old value
	public readonly object newValue;	// new value

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="s">Style making the event</param>
	/// <param name="name">Style property that changed, or other keyword to description a change</param>
	/// <param name="oldVal">previous value for style property, or null if not applicable</param>
	/// <param name="newVal">new value for style property, or null if not applicable</param>
	public StyleEventArgs(Style s, string name, object oldVal, object newVal)
	{
		style    = s;
		attName  = name;
		oldValue = oldVal;
		newValue = newVal;
	}
	
	/// <summary>
	/// Constructor
	/// </summary>
	public StyleEventArgs()
	{
		style    = null;
		attName  = null;
		oldValue = null;
		newValue = null;
	}
	
	/// <summary>
	/// Constructor
	/// </summary>
	public StyleEventArgs(string message)
	{
		style    = null;
		attName  = message;
		oldValue = null;
		newValue = null;
	}
}

	/// <summary>
	/// Style
	/// </summary>
	public class Style  // aka StyleData
{
	internal StyleContext Context; // my manager
	internal string Name;       // the name of this style
	internal Style Parent;      // the parent from which I 
	// inherit attributes
	internal Hashtable Attributes;    // the attributes of this style
	private StyleEventHandler m_event;  // delegate for changes in style

	/// <summary>
	/// Constructor.  This method requires the context, name, and
	/// parent all be set from the start this are are read-only.
	/// </summary>
	/// <param name="context">The context in which this style exists.  StyleContext's are dictionaries of styles for a specific use, such as DorviRo.</param>
	/// <param name="name">name of the style.  May not be null or existing style name within the specific context.</param>
	/// <param name="parent">parent style to inherit unset attributes from.</param>
	public Style(StyleContext context, string name, Style parent)
	{
		// Checks run in order: context, name, then parent. A parent from a different context is
		// rejected because lookup falls back to this context's base style.
		if (context == null)
		{
			throw new ArgumentException((LocalizationManager.GetString("Invalid context")));
		}
		
		// Names must be non-empty and unique within the context, but this constructor does not add
		// the style to the context.
		if (name == null || 
			name.Length == 0 ||
			context.HasStyle(name))
		{
			throw new ArgumentException((LocalizationManager.GetString("Invalid name")));
		}
		
		if (parent != null && 
			!object.ReferenceEquals(parent.GetContext(), context))
		{
			throw new ArgumentException((LocalizationManager.GetString("Invalid parent style")));
		}
		
		Context = context;
		Attributes = new Hashtable();
		Name = name;
		Parent = parent;
	}
	
	/// <summary>
	/// Adds a stock event handler for style changed.
	/// </summary>
	public event StyleEventHandler StyleChanged
	{
		add
		{
			// Subscriptions lock on the instance. Raising the event in OnStyleChanged does not
			// take the lock.
			lock(this)
			{
				m_event += value;
			}
		}
		remove
		{
			lock(this)
			{
				m_event -= value;
			}
		}
	}
	
	/// <summary>
	/// An actual style changed event.
	/// </summary>
	/// <param name="e">Details of the change</param>
	public virtual void OnStyleChanged(StyleEventArgs e)
	{
		if (m_event != null) 
		{
			m_event(this, e);
		}
		// The context is always told after the local handlers, even when none are registered.
		Context.OnStyleChanged(e);
	}
	
	/// <summary>
	/// Helper method to notify clients of attributed changed.  Client must set these values
	/// properly beforehand.
	/// </summary>
	/// <param name="attName">name of changed attribute</param>
	/// <param name="oldValue">oldValue</param>
	/// <param name="newValue">newValue</param>
	public virtual void NotifyChange(string attName, object oldValue, object newValue)
	{
		StyleEventArgs e = new StyleEventArgs(this, attName, oldValue, newValue);
		OnStyleChanged(e);
	}

	/// <summary>
	/// Gets the style's name
	/// </summary>
	/// <returns>The name of this Style</returns>
	public string GetName()
	{
		return Name;
	}
	
	/// <summary>
	/// Gets the style's parent.
	/// </summary>
	/// <returns>This style's immediate parent</returns>
	public Style GetParent()
	{
		return Parent; 
	}
	
	/// <summary>
	/// Allows parent to be switched with or without notification of the change.
	/// Notification should not be fired for just default initialization of styles,
	/// or style notification will be spammed.
	/// </summary>
	/// <param name="parent">parent style or null, parent to background style</param>
	/// <param name="notify">true to notify all style property change listeners</param>
	public void SetParent(Style parent, bool notify)
	{
		if (object.ReferenceEquals(parent, Parent))
			return;

		// The base style is stored as a null parent, since lookup already falls back to it when
		// Parent is null.
		if (object.ReferenceEquals(parent, Context.GetBaseStyle()))
			parent = null;

		object oldPValue = Parent;
		Parent = parent;
		if (notify) NotifyChange("Parent", oldPValue, Parent);
	}
	
	/// <summary>
	/// Sets the style's parent.  Note a style may not be in the list of children
	/// set by the parent.  Further, you will need to register a change handler in order to
	/// be notified of style changes from parents.
	/// </summary>
	/// <param name="parent">Sets the style's parent</param>
	public void SetParent(Style parent)
	{
		SetParent(parent, true);  // set default value to notify everybody
	}
	
	/// <summary>
	/// Gets the style's context ~stylesheet.
	/// </summary>
	/// <returns>The style's dictionary context this style is bound to.</returns>
	public StyleContext GetContext()
	{
		return Context;
	}

	/// <summary>
	/// Sets a style's attribute by a string.  This can be used to support things in XML
	/// by encoding only strings.
	/// </summary>
	/// <param name="name">String name of the attribute</param>
	/// <param name="attVal">New value of the attribute</param>
	public void SetAttribute(string name, object attVal)
	{	
		object oldAtt;
		// Only names present on the base style are valid attributes. The base value's type sets
		// the allowed type: the new value must be the same type or a subtype. A null attVal throws
		// NullReferenceException.
		object att = Context.GetBaseStyle().GetAttribute(name);
		if(att == null)
		{
			throw new ArgumentException((LocalizationManager.GetString("Invalid attribute name")));
		}
		if (!att.GetType().IsAssignableFrom(attVal.GetType()))
		{
			throw new ArgumentException((LocalizationManager.GetString("Incompatible attribute value for")) + " '" + name + "'");
		}
		oldAtt = Attributes[name];
		// The change is reported even when the new value equals the old one.
		Attributes[name] = attVal;
		this.NotifyChange(name, oldAtt, attVal);
	
		return;
	}
	
	/// <summary>
	/// Sets a style's attribute by the enum.
	/// </summary>
	/// <param name="sa">Enum for the attribute</param>
	/// <param name="attVal">New value for the attribute</param>
	public void SetAttribute(StyleAttributesEnum sa, object attVal)
	{
		SetAttribute(sa.ToString(), attVal);
	}
	
	/// <summary>
	/// Gets an attribute using the attribute name, will resolve inheritance.
	/// Returns null if unable to resolve.
	/// </summary>
	/// <param name="name">Get an attribute with a string name</param>
	/// <returns>The attribute value</returns>
	public object GetAttribute(string name)
	{
		// Lookup order is own table, then the parent chain, then base style. A stored null is
		// treated as unset.
		object att = Attributes[name];
		if (att != null)
			return att;
		if (Parent != null)
			return Parent.GetAttribute(name);

		return Context.GetBaseStyle().Attributes[name];
	}

	/// <summary>
	/// Gets an attribute using the Enum.
	/// Returns null if unable to resolve.
	/// </summary>
	/// <param name="sa">Enum of the attribute</param>
	/// <returns>The value of the attribute</returns>
	public object GetAttribute(StyleAttributesEnum sa)
	{
		return GetAttribute(sa.ToString());
	}

	/// <summary>
	/// Checks to see if a style HAS an attribute, regardless of whether the style can resolve it.
	/// </summary>
	/// <param name="name">Name of the attribute</param>
	/// <returns>True if has attribute, false if not</returns>
	public bool HasAttribute(string name)
	{
		return Attributes.Contains(name);
	}

	/// <summary>
	/// Checks to see if a style has an attribute, regardless of whether the style can resolve it.
	/// </summary>
	/// <param name="sa">Enum of attribute</param>
	/// <returns>True if has attribute, false if not</returns>
	public bool HasAttribute(StyleAttributesEnum sa)
	{
		return HasAttribute(sa.ToString());
	}

	/// <summary>
	/// Removes an attribute from the style using the string name of the attribute.
	/// </summary>
	public void RemoveAttribute(string name)
	{
		Attributes.Remove(name);
		// Notifies even if the name was not present.
		NotifyChange(name, null, null);
	}

	/// <summary>
	/// Removes an attribute from the style using the attribute enum.
	/// </summary>
	public void RemoveAttribute(StyleAttributesEnum sa)
	{
		RemoveAttribute(sa.ToString());
	}

	/// <summary>
	/// Clears all attributes from a style
	/// </summary>
	public void Clear()
	{
		Attributes.Clear();
		NotifyChange("clear", null, null);
	}

	/// <summary>
	/// Clears all attributes and notification from a style
	/// </summary>
	public void ClearQuietly()
	{
		Attributes.Clear();
	}

	/// <summary>
	/// Returns the values of the attributes that are set on this style itself.
	/// </summary>
	/// <returns>A collection of attribute values</returns>
	public ICollection GetAttributes()
	{
		return Attributes.Values;
	}
	
	/// <summary>
	/// Returns the number of attributes this style is using.
	/// </summary>
	/// <returns>The number of attributes</returns>
	public int HasAttributes()
	{
		return Attributes.Count;
	}

	/// <summary>
	/// Clone the style
	/// </summary>
	/// <returns>A new cloned style with the same attribute values as this style.</returns>
	public Style Clone()
	{
		// The clone gets an empty name and bypasses validation, so it is not registered in the
		// context.
		Style d = new Style(Context, Parent);
		d.Attributes = (Hashtable)Attributes.Clone();
		return d;
	}

	private Style(StyleContext ctx, Style parent)
	{
		// used internal only, no validation of args
		Context = ctx;
		Attributes = new Hashtable();
		Name = "";
		Parent = parent;
	}

	/// <summary>
	/// Clone the style, but applied the effective values instead of the specialized
	/// attribute values that are set on the style.
	/// </summary>
	/// <returns>a style with style attributes that apply in a heirarchy</returns>
	public Style DeepClone()
	{
		StyleContext sc = Context;
		// Effective values from the whole hierarchy are flattened in, so the copy has no parent
		// and does not track later parent changes.
		Style d = new Style(Context, null);
		// iterate over every effective style for content
		Hashtable ht = sc.GetBaseStyle().Attributes;
		foreach (string key in ht.Keys)
		{
			d.Attributes[key] = GetAttribute(key);
		}
		return d;
	}

	/// <summary>
	/// Take any special attributes in this style and apply them to another,
	/// the other style acts as a decorator for this style.
	/// </summary>
	/// <param name="s">The style to decorate.</param>
	public void ApplySpecializedAttributes(Style s)
	{
		if (Attributes.Count > 0)
		{
			foreach (object key in Attributes.Keys)
			{
				// Existing keys in s are overwritten; keys only in s are kept. No change
				// notification fires.
				s.Attributes[key] = Attributes[key];
			}
		}
	}

	internal int ScaleValue(int value)
	{
		return Context.DivideByTwo(value);
	}

	/// <summary>
	/// Renders a string with this style.
	/// </summary>
	public void Render(Graphics g, Rectangle r, string str)
	{
		Context.Render(this, g, r, str);
	}

	/// <summary>
	/// Renders an image with this style.
	/// </summary>
	public void Render(Graphics g, Rectangle r, Image img)
	{
		Context.Render(this, g, r, img);
	}

	/// <summary>
	/// Renders a string and an image with this style.
	/// </summary>
	public void Render(Graphics g, Rectangle r, string str, Image img)
	{
		Context.Render(this, g, r, str, img);
	}

	/// <summary>
	/// Renders the content only.
	/// </summary>
	public void RenderContent(Graphics g, Rectangle r, string str, Image img)
	{
		Context.RenderContent(this, g, r, str, img);
	}

	/// <summary>
	/// Renders the border only.
	/// </summary>
	public void RenderBorder(Graphics g, Rectangle r)
	{
		Context.RenderBorder(this, g, r);
	}

	/// <summary>
	/// Renders without the border.
	/// </summary>
	public void RenderNoBorder(Graphics g, Rectangle r, string str, Image img)
	{
		Context.RenderNoBorder(this, g, r, str, img);
	}

	/// <summary>
	/// Gets the width needed for a string and an image.
	/// </summary>
	public virtual int GetWidth(Graphics g, string str, Image img)
	{
		return Context.GetWidth(this, g, str, img);
	}

	/// <summary>
	/// Gets the width needed for a string.
	/// </summary>
	public virtual int GetWidth(Graphics g, string str)
	{
		return Context.GetWidth(this, g, str, (Image)null);
	}

	/// <summary>
	/// Gets the width needed for an image.
	/// </summary>
	public virtual int GetWidth(Graphics g, Image img)
	{
		return Context.GetWidth(this, g, (string)null, img);
	}

	/// <summary>
	/// Gets the width needed for a string and an image at a given height.
	/// </summary>
	public virtual int GetWidth(Graphics g, int height, string str, Image img)
	{
		return Context.GetWidth(this, g, height, str, img);
	}

	/// <summary>
	/// Gets the width needed for a string at a given height.
	/// </summary>
	public virtual int GetWidth(Graphics g, int height, string str)
	{
		return Context.GetWidth(this, g, height, str, (Image)null);
	}

	/// <summary>
	/// Gets the width needed for an image at a given height.
	/// </summary>
	public virtual int GetWidth(Graphics g, int height, Image img)
	{
		return Context.GetWidth(this, g, height, (string)null, img);
	}

	/// <summary>
	/// Gets the height needed for a string and an image at a given width.
	/// </summary>
	public virtual int GetHeight(Graphics g, int wid, string str, Image img)
	{
		return Context.GetHeight(this, g, wid, str, img);
	}

	/// <summary>
	/// Gets the height needed for a string at a given width.
	/// </summary>
	public virtual int GetHeight(Graphics g, int wid, string str)
	{
		return Context.GetHeight(this, g, wid, str, null);
	}

	/// <summary>
	/// Gets the height needed for an image at a given width.
	/// </summary>
	public virtual int GetHeight(Graphics g, int wid, Image img)
	{
		return Context.GetHeight(this, g, wid, null, img);
	}

	/// <summary>
	/// Gets the size needed for a string and an image.
	/// </summary>
	public virtual SizeF GetSize(Graphics g, SizeF sz, string str, Image img)
	{
		return Context.GetSize(this, g, sz, str, img);
	}

	/// <summary>
	/// Gets the size needed for a string.
	/// </summary>
	public virtual SizeF GetSize(Graphics g, SizeF sz, string str)
	{
		return Context.GetSize(this, g, sz, str, null);
	}

	/// <summary>
	/// Gets the size needed for an image.
	/// </summary>
	public virtual SizeF GetSize(Graphics g, SizeF sz, Image img)
	{
		return Context.GetSize(this, g, sz, null, img);
	}

	/// <summary>
	/// Gets the width of the content only.
	/// </summary>
	public virtual int GetContentWidth(Graphics g, string str, Image img)
	{
		return Context.GetContentWidth(this, g, str, img);
	}

	/// <summary>
	/// Gets the width of the content only at a given height.
	/// </summary>
	public virtual int GetContentWidth(Graphics g, int height, string str, Image img)
	{
		return Context.GetContentWidth(this, g, height, str, img);
	}

	/// <summary>
	/// Gets the height of the content only at a given width.
	/// </summary>
	public virtual int GetContentHeight(Graphics g, int wid, string str, Image img)
	{
		return Context.GetContentHeight(this, g, wid, str, img);
	}

	/// <summary>
	/// Gets the size of the content only.
	/// </summary>
	public virtual SizeF GetContentSize(Graphics g, SizeF sz, string str, Image img)
	{
		return Context.GetContentSize(this, g, sz, str, img);
	}
	
	/// <summary>
	/// Gets the RectangleF that bounds the contents after accounting for styles that occlude
	/// background, foreground, text, and images.
	/// </summary>
	/// <param name="r">The Rectangle to get innermost rectangle</param>
	/// <returns>The innermost RectangleF</returns>
	public virtual Rectangle GetInnermostRect(Rectangle r)
	{
		return Context.GetInnermostRect(this, r);
	}

	/// <summary>
	/// Gets the general alignment setting for a string, if it has right-to-left characters.
	/// </summary>
	/// <param name="str">An arbitrary string</param>
	/// <returns>AlignHorzEnum.Far if RCL dominate or Near if Left, or text is empty</returns>
	public virtual AlignHorzEnum GetGeneralAlignment(string str)
	{
		StringAlignment sa = Context.GetTextAlignment(str);
		// Only Far maps to Far; every other alignment, including an empty string, gives Near.
		if (sa == StringAlignment.Far) 
			return AlignHorzEnum.Far;
		return AlignHorzEnum.Near;
	}
	

	/// <summary>
	/// ToString override for debugging
	/// </summary>
	/// <returns>The style's name in braces</returns>
	public override string ToString()
	{
		return "{Style: " + GetName() + "}";
	}

	/// <summary>
	/// Writes the style and its own attributes to the console.
	/// </summary>
	public void Dump()
	{
		Console.WriteLine("Style: {0}", GetName());
		Style parent = GetParent();
		if (parent != null)
		{
			Console.WriteLine(" (inherits from {0})", parent.GetName());
		}
		foreach (string key in Attributes.Keys)
		{
			// Stored values are never null here, because SetAttribute rejects null values.
			Console.WriteLine(" {0} {1}", key, Attributes[key].ToString());
		}
	}
}
}
