using System;
using System.Collections;
using System.Drawing;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List.Styles
{
/// <summary>
/// Carries the attribute flag that changed; the field is writable, so handlers may replace it.
/// </summary>
internal class AttributeEventArgs: System.EventArgs {
	internal AttributeFlags Attribute;
	internal AttributeEventArgs(AttributeFlags e) {
		Attribute=e;
	}
}
internal class StyleEventArgs: System.EventArgs {
	internal readonly Style2 Style;
	internal StyleEventArgs(Style2 s) {
		Style = s;
	}
}

// Style is layout-agnostic - no dependencies on C1List
// Is a layout-independent portion of the Style
/// <summary>
/// A named set of attributes. Attributes that are not set on the style are
/// inherited from its parent or from the context's base style.
/// </summary>
internal class Style2 {
	internal StyleContext Context;
	internal string Name;
	internal Style2 Parent;
	internal Hashtable AttributeValues;
	internal AttributeFlags SetFlags = 0;
	
	/// <summary>
	/// Creates a style with its own fresh context and no parent, named by that context.
	/// </summary>
	internal Style2() {
		Context = new StyleContext();	// this style context
		Parent  = null;			// no inheritance
		AttributeValues = new Hashtable();
		Name = Context.GenerateUniqueStyleName();			// unique name
	}
	/// <summary>
	/// Leaves Name null; only Clone uses this constructor.
	/// </summary>
	private Style2(StyleContext context, Style2 parent) {
		Context = context;
		Parent = parent;
		AttributeValues = new Hashtable();
	}
	
	internal Style2(StyleContext context, string name, Style2 parent) {
		if (context == null) {
			throw new ArgumentException("Invalid context");
		}
		if (name == null || name.Length == 0) {
			throw new ArgumentException("Invalid name");
		}
		// A parent from another context is rejected, so lookups through the parent chain stay
		// within one context.
		if (parent != null && parent.Context2 != context) {
			throw new ArgumentException("Invalid parent style");
		}
		Context = context;
		Parent = parent;
		AttributeValues = new Hashtable();
		Name = name;
		
	}
	
	internal string Name2 {
		get {return Name;}
	}
	// string-based naming 
	internal bool MatchesName(string a) {
		return Context.RenameStyle(this, a);
	}
	/// <summary>
	/// Retrieves the style's immediate parent, or null if none exists.
	/// </summary>
	internal Style2 GetParent() {
		return Parent;
	}
	internal void SetParent(Style2 a, bool b) {
		if (a == Parent) {
			return;
		}
		// The base style is never stored as a parent; GetAttribute falls back to it anyway when
		// Parent is null.
		if (a == Context.GetBaseStyle()) { 
			a = null;
		}
		Parent = a;
		// Pass false to re-parent without raising a style-changed notification.
		if (b) {
			Context.NotifyStyleChanged(this);
		}
	}
	internal void SetParentAndNotify(Style2 a) {
		SetParent(a, true);
	}
	internal StyleContext Context2 {
		get { return Context; }
	}
	internal AttributeFlags Flags {
		get {return SetFlags;}
	}
	/// <summary>
	/// The clone's parent is this style's parent, and it is left without a name.
	/// The value table is copied shallowly, so mutable values such as borders stay shared.
	/// </summary>
	internal Style2 Clone() {
		Style2 r = new Style2(Context, Parent);
		r.AttributeValues = (Hashtable)(AttributeValues.Clone());
		r.SetFlags = SetFlags;
		return r;
	}
	/// <summary>
	/// Lookup order is: own value when its flag is set, then the parent chain, then the context's
	/// base style. Returns null when the base style has no value either.
	/// </summary>
	internal object GetAttribute(AttributeFlags a) {
		// Assumes 'a' is a single flag; a combined mask matches when any one of its bits is set,
		// while the table is keyed by the whole value.
		if ((SetFlags & a) != 0) {
			return AttributeValues[a];
		}
		if (Parent != null) { 
			return Parent.GetAttribute(a);
		}
		return Context.GetBaseStyle().AttributeValues[a];
	}
	internal void SetAttribute(AttributeFlags a, object b) {
		// The flag is set before the type check, so if that check throws, the flag stays set
		// without a stored value.
		SetFlags = SetFlags | a;
		// check if attribute and value are of compatible types
		if (Context.GetBaseStyle() == this 
			&& !AttributeValues.Contains(a)) {
			AttributeValues.Add(a, b);
			Context.NotifyStyleChanged(this);
			return;
		}
		object c = Context.GetBaseStyle().GetAttribute(a);
		// A value must be of the base value's type or a type derived from it. For example, any
		// border subclass passes when the base holds a BorderBase. A null 'b' is accepted.
		if (c != null && b != null
			&& !c.GetType().IsAssignableFrom(b.GetType())) 
		{
			throw new ArgumentException("Incompatible attribute value for '" + a.ToString() + "'");
		}
		AttributeValues[a] = b;
		Context.NotifyStyleChanged(this);
	}
	/// <summary>
	/// Checks only this style's own table, never inherited values.
	/// </summary>
	internal bool HasAttribute(AttributeFlags a) {
		return AttributeValues.Contains(a);
	}
	internal void RemoveAttribute(AttributeFlags a) {
		SetFlags = (AttributeFlags)( (int)SetFlags & ~(int)a);
		AttributeValues.Remove(a);
		Context.NotifyStyleChanged(this);
	}
	internal void ClearAttributes() {
		SetFlags = 0;
		AttributeValues.Clear();
		Context.NotifyStyleChanged(this);
	}
	/// <summary>
	/// Returns the collection of attribute keys used in a style. 
	/// </summary>
	internal ICollection GetAttributeKeys() {
		return AttributeValues.Keys;
	}
	/// <summary>
	/// Draws text onto the rectangle specified onto the provided graphics object.
	/// If the Opaque flag (background mode) is set then the background is
	/// filled first.
	/// </summary>
	internal void DrawContent(Graphics a, Rectangle b, string c) {
		// Throws when Opaque resolves to null or to a non-bool value anywhere along the lookup
		// chain.
		bool e = (bool)GetAttribute(AttributeFlags.Opaque);
		if (e) {
			// The brush is created on every call and never disposed here.
			Brush f = Context.CreateBackgroundBrush(this, b);
			a.FillRectangle(f, b);
		}
		Context.DrawCell(this, a, b, c);
	}
	/// <summary>
	/// Draws text onto the rectangle specified onto the provided graphics object.
	/// </summary>
	internal void DrawText(Graphics a, Rectangle b, string c) {
		DrawTextWithFlags(a, b, c, DrawCellFlags.All);
	}
	/// <summary>
	/// Draws an image onto the rectangle specified onto the provided graphics object.
	/// </summary>
	internal void DrawImage(Graphics a, Rectangle b, Image c) {
		DrawImageWithFlags(a, b, c, DrawCellFlags.All);
	}
	
	internal void DrawTextWithFlags(Graphics a, Rectangle b, string c, DrawCellFlags e) {
		Context.DrawCellWithFlags(this, a, b, c, e);
	}
	
	internal void DrawImageWithFlags(Graphics a, Rectangle b, Image c, DrawCellFlags e) {
		Context.DrawCellWithImage(this, a, b, c, e);
	}
	
	/// <summary>
	/// The virtual measuring methods all delegate to the context; a null text or image argument
	/// measures only the other part.
	/// </summary>
	internal virtual int MeasureContent(Graphics a, string b, Image c) {
		return Context.MeasureContentWidth(this, a, b, c);
	}
	internal virtual SizeF MeasureText(Graphics a, string b, SizeF c) {
		return Context.MeasureContentSize(this, a, c, b, null);
	}
	internal virtual int MeasureTextWidth(Graphics a, string b) {
		return Context.MeasureContentWidth(this, a, b, null);
	}
	internal virtual int MeasureImageWidth(Graphics a, Image b) {
		return Context.MeasureContentWidth(this, a, null, b);
	}
	internal virtual int MeasureCell(Graphics a, int b, string c, Image e) {
		return Context.MeasureContentHeight(this, a, b, c, e);
	}
	internal virtual int MeasureCellText(Graphics a, int b, string c) {
		return Context.MeasureContentHeight(this, a, b, c, null);
	}
	internal virtual int MeasureCellImage(Graphics a, int b, Image c) {
		return Context.MeasureContentHeight(this, a, b, null, c);
	}
	internal Rectangle GetClientRectangle(Rectangle a) {
		return (Rectangle)Context.GetCellContentRect(this, a);
	}
	internal Rectangle GetInnerRectangle(Rectangle a, bool b) {
		return (Rectangle)Context.InsetByMargins(this, a, b);
	}
	internal Rectangle GetTextRectangle(Graphics a, Rectangle b) {
		return Context.GetCellRect(this, a, b);
	}
	public override string ToString() {
		return "{Style: "+Name2+"}";
	}
	// debug method
	internal void WriteDebugInfo() {
		System.Console.WriteLine("Style: {0}", Name2);
		Style2 r = GetParent();
		if (r != null) {
			System.Console.WriteLine(" (inherits from {0})", r.Name2);
		}
		System.Console.WriteLine("Contains Attributes:");
		// Assumes no stored value is null, since ToString is called on each one.
		foreach (AttributeFlags a in GetAttributeKeys() ) {
			System.Console.WriteLine(" {0} {1}", a, AttributeValues[a].ToString());
		}
	
	}
}

}
