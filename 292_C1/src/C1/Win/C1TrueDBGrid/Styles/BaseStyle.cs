// The grid's style base, which stands in no part: written from its callers (131's StyleContext, Style and
// GridBorders). A style holds only its own attribute values (m_Atts, flagged in m_mask) and resolves every other
// attribute through its parent, ending at its context's base style; it knows its children, so that a removed
// style can hand them to its own parent. The list's BaseStyle (103) works the same way under other names.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;

namespace C1.Win.C1TrueDBGrid.Styles
{
	internal class BaseStyle
	{
		internal StyleContext m_Context;
		internal string m_Name;
		internal BaseStyle m_Parent;
		/// <summary>This style's own values, keyed by AttributeFlags.</summary>
		internal Hashtable m_Atts = new Hashtable();
		/// <summary>The flags this style holds its own value for.</summary>
		internal AttributeFlags m_mask;
		/// <summary>The styles whose parent this style is (keys).</summary>
		internal Hashtable _childs = new Hashtable();

		/// <summary>A style alone in a context of its own (a <see cref="Style"/> made by its public constructor).</summary>
		internal BaseStyle()
		{
			m_Context = new StyleContext();
			m_Name = m_Context.CreateUniqueName();
		}

		internal BaseStyle(StyleContext context, string name, BaseStyle parent)
		{
			if (context == null)
				throw new ArgumentException("Invalid context");
			if (parent != null && parent.m_Context != context)
				throw new ArgumentException("Invalid parent style");
			m_Context = context;
			m_Name = name;
			SetParent(parent, false);
		}

		internal StyleContext GetContext()
		{
			return m_Context;
		}

		internal string GetName()
		{
			return m_Name;
		}

		internal bool SetName(string name)
		{
			return m_Context.RenameStyle(this, name);
		}

		internal BaseStyle GetParent()
		{
			return m_Parent;
		}

		internal void SetParent(BaseStyle parent)
		{
			SetParent(parent, true);
		}

		internal void SetParent(BaseStyle parent, bool notify)
		{
			if (parent == this)
				throw new ArgumentException("Invalid parent style");
			if (parent == m_Parent)
				return;
			if (m_Parent != null)
				m_Parent._childs.Remove(this);
			m_Parent = parent;
			if (parent != null)
				parent._childs[this] = null;
			if (notify)
				m_Context.NotifyChange(this);
		}

		internal AttributeFlags GetMask()
		{
			return m_mask;
		}

		/// <summary>A copy of this style's own values under the same parent, in no context's table.</summary>
		internal BaseStyle Clone()
		{
			BaseStyle o = (BaseStyle)MemberwiseClone();
			o.m_Atts = (Hashtable)m_Atts.Clone();
			o._childs = new Hashtable();
			o.m_Name = null;
			return o;
		}

		/// <summary>This style's value when it holds one, else its parent's, else the base style's.</summary>
		internal object GetAttribute(AttributeFlags flag)
		{
			for (BaseStyle s = this; s != null; s = s.m_Parent)
				if ((s.m_mask & flag) != 0 && s.m_Atts.ContainsKey(flag))
					return s.m_Atts[flag];
			return m_Context.GetBaseStyle().m_Atts[flag];
		}

		/// <summary>Sets this style's own value; it must be of the base style's value's type.</summary>
		internal void SetAttribute(AttributeFlags flag, object value)
		{
			BaseStyle bs = m_Context.GetBaseStyle();
			if (bs != this)
			{
				object template = bs.m_Atts[flag];
				if (template != null && (value == null || !template.GetType().IsAssignableFrom(value.GetType())))
					throw new ArgumentException("Incompatible attribute value for '" + flag.ToString() + "'");
			}
			m_Atts[flag] = value;
			m_mask |= flag;
			m_Context.NotifyChange(this);
		}

		internal bool HasAttribute(AttributeFlags flag)
		{
			return (m_mask & flag) != 0 && m_Atts.ContainsKey(flag);
		}

		internal void RemoveAttribute(AttributeFlags flag)
		{
			m_mask &= ~flag;
			m_Atts.Remove(flag);
			m_Context.NotifyChange(this);
		}

		/// <summary>Drops every own value: the style inherits all again.</summary>
		internal void Clear()
		{
			m_mask = 0;
			m_Atts.Clear();
			m_Context.NotifyChange(this);
		}

		internal ICollection GetAttributes()
		{
			return m_Atts.Keys;
		}

		internal Margins GetPadding()
		{
			Margins m = GetAttribute(AttributeFlags.Padding) as Margins;
			return m != null ? (Margins)m.Clone() : new Margins(0, 0, 0, 0);
		}

		internal void SetPadding(Margins value)
		{
			SetAttribute(AttributeFlags.Padding, value == null ? new Margins(0, 0, 0, 0) : (Margins)value.Clone());
		}

		internal void RenderNoBDR(Graphics g, Rectangle r, string str)
		{
			if ((bool)GetAttribute(AttributeFlags.Opaque))
			{
				Brush b = m_Context.GetBrush(this, r);
				SolidBrush sb = b as SolidBrush;
				if (sb != null && sb.Color.A != 0xff)
					g.FillRectangle(SystemBrushes.Window, r);
				g.FillRectangle(b, r);
			}
			m_Context.RenderNoBDR(this, g, r, str);
		}

		internal void Render(Graphics g, Rectangle r, string str, DrawCellFlags flags)
		{
			m_Context.Render(this, g, r, str, flags);
		}

		internal void Render(Graphics g, Rectangle r, Image img, DrawCellFlags flags)
		{
			m_Context.Render(this, g, r, img, flags);
		}

		internal int GetWidth(Graphics g, string str, Image img)
		{
			return m_Context.GetWidth(this, g, str, img);
		}

		internal int GetHeight(Graphics g, int wid, string str, Image img)
		{
			return m_Context.GetHeight(this, g, wid, str, img);
		}

		internal SizeF GetTextSize(Graphics g, string str, SizeF layout)
		{
			return m_Context.GetTextSize(this, g, layout, str, null);
		}

		internal Rectangle GetContentRectangle(Rectangle r)
		{
			return m_Context.GetContentRectangle(this, r);
		}

		internal Rectangle GetContentRectangle(Rectangle r, bool withPadding)
		{
			return m_Context.GetContentRectangle(this, r, withPadding);
		}

		public override string ToString()
		{
			return "{Style: " + m_Name + "}";
		}

		internal void Dump()
		{
			Console.WriteLine("Style: {0}", m_Name);
			if (m_Parent != null)
				Console.WriteLine(" (inherits from {0})", m_Parent.m_Name);
			foreach (object k in m_Atts.Keys)
				Console.WriteLine(" {0} {1}", k, m_Atts[k]);
		}
	}
}
