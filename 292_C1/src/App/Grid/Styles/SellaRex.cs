/*
 * Represents one named style in a tree owned by a StyleCollection context. Attribute values live
 * in the Values table keyed by AttributeFlags, and the Flags bitmask records which ones this style
 * sets itself. GetAttribute looks in this style first, then up the parent chain, then in the
 * context's default style. Changing attribute values calls Context.Invalidate. The drawing and
 * measuring methods pass this style to the context.
 */
namespace App.Grid.Styles
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using C1.Win.C1TrueDBGrid.Styles;
	using App.Localization;
	
	//-------------------------------------------------------------------
	// SellaRex
	//
	// The SellaRex class maintains a visual style. It
	// can inherit values from a parent style and it holds the values
	// for one or more attributes. It acts as container for the real 
	// visual attributes.
	//

	internal class SellaRex
	{
		//
		// Construction
		//
		internal SellaRex()
		{
			// Builds its own fresh context and takes a unique name from it, with no parent.
			this.Context = new StyleCollection();
			Name = Context.GetUniqueName();
			this.Parent = null;
			Values = new System.Collections.Hashtable();
		}

		private SellaRex(StyleCollection context, SellaRex pstyle)
		{
			// Used only by Clone: the copy stays unnamed and is not added to the parent's
			// Children.
			this.Context = context;
			Name = null;
			this.Parent = pstyle;
			Values = new System.Collections.Hashtable();
		}

		internal SellaRex(StyleCollection context, string name, SellaRex pstyle)
		{
			if (context == null)
				throw new ArgumentException(LocalizedText.GetString("Invalid context"));
			// The name must be non-empty and not already known to the context, and a parent must
			// belong to the same context.
			if (name == null || name.Length == 0 || context.IsNameMapped(name))
				throw new ArgumentException(LocalizedText.GetString("Invalid name"));
			if (pstyle != null && pstyle.GetContext() != context)
				throw new ArgumentException(LocalizedText.GetString("Invalid parent style"));

			this.Context = context;
			this.Parent = pstyle;
			Values = new System.Collections.Hashtable();
			this.Name = name;

			if (pstyle != null)
			{
				// Children is keyed by the child style, with its name as the value.
				pstyle.Children.Add(this, this.Name);
			}
		}

		//
		// Properties
		//
		internal string GetName()
		{
			return Name;
		}

		internal bool ContainsName(string theme)
		{
			return Context.IsStyleInTheme(this, theme);
		}

		//
		// Gets the parent style object. This may be null, in 
		// which case this style is a root style.
		//
		internal SellaRex GetParent()
		{
			return Parent;
		}

		/// <summary>
		/// Gets the margins of the style object.
		/// </summary>
		internal Margins GetPadding()
		{
			// Read through GetAttribute, so the value may be inherited from a parent or from the
			// default style.
			return (Margins)this.GetAttribute(AttributeFlags.Padding);
		}

		/// <summary>
		/// Sets the margins of the style object.
		/// </summary>
		internal void SetPadding(Margins value)
		{
			this.margins = value;
			SetAttribute(AttributeFlags.Padding, value);
		}

		//
		// Sets the parent style object.
		//
		internal void SetParent(SellaRex parent, bool draw)
		{
			if (parent == this.Parent) 
				return;
			// The default style is stored as no parent, since GetAttribute falls back to the
			// default style anyway.
			if (parent == Context.GetDefaultStyle())
				parent = null;
			// remove ourselves from the parent style (if any)
			if (this.Parent != null && this.Parent.Children.Contains(this)) 
				this.Parent.Children.Remove(this);
			this.Parent = parent;
			// add ourselves to the parent style (if any)
			if (parent != null)
				parent.Children.Add(this, this.Name);
			if (draw) 
				Context.Invalidate(this);
		}

		internal void SetParent(SellaRex parent)
		{
			SetParent(parent, true);
		}

		//
		// Gets the style object's context.
		//
		internal StyleCollection GetContext()
		{
			return Context;
		}

		internal SellaRex Clone()
		{
			// The original becomes the clone's parent, so lookups the clone cannot answer go
			// through the original. The Values copy is shallow, and padding is written as a local
			// attribute.
			SellaRex cs = new SellaRex(Context, this);
			cs.Values = (System.Collections.Hashtable)Values.Clone();
			cs.Flags = Flags;
			cs.SetPadding(this.GetPadding());
			return cs;
		}

		//
		// Setting attributes
		//
		internal void SetAttribute(AttributeFlags flag, object obj)
		{
			Flags |= flag;

			// The default style defines each attribute's type, so its first value for a flag is
			// stored without a type check.
			if (Context.GetDefaultStyle() == this && !Values.Contains(flag))
			{
				Values.Add(flag, obj);
				Context.Invalidate(this);
				return;
			}

			object o = Context.GetDefaultStyle().GetAttribute(flag);
			// A new value must have the same runtime type as the default style's value or derive
			// from it; if the default has no value, any type is accepted.
			if (o != null && !o.GetType().IsAssignableFrom(obj.GetType()))
				throw new ArgumentException(LocalizedText.GetString("Incompatible attribute value for '") + flag.ToString() + "'");

			Values[flag] = obj;
			Context.Invalidate(this);
		}

		internal AttributeFlags GetFlags()
		{
			return Flags;
		}

		internal object GetAttribute(AttributeFlags flag)
		{
			// A set bit in Flags means the value is local, even if that value is null.
			if ((Flags & flag) != 0)
				return Values[flag];

			if (Parent != null)
				return Parent.GetAttribute(flag); // ask parent

			// A missing key gives null from the Hashtable.
			return Context.GetDefaultStyle().Values[flag]; // ask context
		}

		internal bool HasAttribute(AttributeFlags flag)
		{
			// Checks only the local table, not Flags and not inherited values.
			return Values.Contains(flag);
		}

		internal void ClearAttribute(AttributeFlags flag)
		{
			// Clearing both the bit and the entry makes lookups fall through to the parent again.
			Flags &= ~flag;

			Values.Remove(flag);
			Context.Invalidate(this);
		}

		internal void ResetAttributes()
		{
			Flags = 0;

			Values.Clear();
			Context.Invalidate(this);
		}

		internal System.Collections.ICollection GetAttributeKeys()
		{
			return Values.Keys;
		}

		internal void DrawContent(Graphics graphics, System.Drawing.Rectangle rectangle, string text)
		{
			// The background fills the full rectangle before the padding shrinks the area used for
			// text.
			if ((bool)GetAttribute(AttributeFlags.Opaque))
			{
				Brush bg = Context.GetBackgroundBrush(this, rectangle);
				graphics.FillRectangle(bg, rectangle);
			}

			Margins margins = this.GetPadding();
			rectangle = StyleCollection.ApplyMargins(rectangle,margins);
			
			Context.DrawTextOnly(this,graphics,rectangle,text);
		}

		internal void DrawText(Graphics graphics, System.Drawing.Rectangle rectangle, string text, DrawCellFlags flags)
		{
			Context.DrawCell(this, graphics, rectangle, text, flags);
		}

		internal void DrawImage(Graphics graphics, System.Drawing.Rectangle rectangle, Image image, DrawCellFlags flags)
		{
			Context.DrawCell(this, graphics, rectangle, image, flags);
		}

		internal virtual int Measure(Graphics graphics, string text, Image image)
		{
			return Context.MeasureDefault(this, graphics, text, image);
		}

		internal virtual System.Drawing.SizeF MeasureSize(Graphics graphics, string text, System.Drawing.SizeF size)
		{
			return Context.MeasureFloatText(this, graphics, size, text, null);
		}

		internal virtual int Measure(Graphics graphics, string text)
		{
			return Context.MeasureDefault(this, graphics, text, null);
		}

		internal virtual int Measure(Graphics graphics, Image image)
		{
			return Context.MeasureDefault(this, graphics, null, image);
		}

		internal virtual int Measure(Graphics graphics, int availableWidth, string text, Image image)
		{
			return Context.MeasureDefault(this, graphics, availableWidth, text, image);
		}

		internal virtual int Measure(Graphics graphics, int availableWidth, string text)
		{
			return Context.MeasureDefault(this, graphics, availableWidth, text, null);
		}

		internal virtual int Measure(Graphics graphics, int availableWidth, Image image)
		{
			return Context.MeasureDefault(this, graphics, availableWidth, null, image);
		}


		internal System.Drawing.Rectangle GetInnerBounds(System.Drawing.Rectangle rect)
		{
			return Context.GetCellRegion(this, rect);
		}

		internal System.Drawing.Rectangle GetInnerBoundsAligned(System.Drawing.Rectangle rect, bool vertical)
		{
			return Context.GetCellRegion(this, rect, vertical);
		}

		/// <summary>
		/// Returns a bounding box for the rendered content.
		/// </summary>
		/// <param name="graphics">Graphics object used for measuring</param>
		/// <param name="rect">The available client rectangle</param>
		internal System.Drawing.Rectangle GetContentBounds(Graphics graphics, System.Drawing.Rectangle rect)
		{
			return Context.MeasureExtent(this, graphics, rect);
		}

		//
		// Debug output routines
		//
		public override string ToString()
		{
			return "{Style: " + this.GetName() + "}";
		}
		
		internal void Dump()
		{
			// Lists only locally stored attributes, not inherited ones.
			Console.WriteLine("Style: {0}", this.GetName());
			SellaRex parent = this.GetParent();
			if (parent != null)
				Console.WriteLine(" (inherits from {0})", parent.GetName());
			System.Collections.ICollection c = this.GetAttributeKeys();
			foreach(object key in c)
				Console.WriteLine(" {0} {1}", key, Values[key].ToString());
		}

		/// <summary>
		/// Bitmask of the attributes set locally on this style.
		/// </summary>
		internal AttributeFlags Flags;
		internal StyleCollection Context;
		internal string Name;
		internal SellaRex Parent;
		private Margins margins = new Margins(0,0,0,0);
		internal System.Collections.Hashtable Values;
		/// <summary>
		/// Maps each child style to its name, kept in step by the constructor and SetParent.
		/// </summary>
		internal System.Collections.Hashtable Children = new System.Collections.Hashtable();
	}

}
