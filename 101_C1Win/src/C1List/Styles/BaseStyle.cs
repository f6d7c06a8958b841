/*
 * Holds a named set of drawing attributes that resolve through a parent chain to a shared base
 * style, and hands all measuring and rendering to a StyleContext. Each style keeps its own values
 * in a hashtable keyed by AttributeFlags, plus a bit mask marking which of them it sets locally.
 * Lookups walk up the parents and end at the context's base style. Setting, removing or clearing
 * attributes reports to the context through NotifyChange, and the validating constructor requires
 * the parent to share the style's context.
 */
namespace C1.Win.C1List.Styles
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1List;
	
	internal class BaseStyle
	{
		internal StyleContext m_Context;
		internal string m_Name;
		internal BaseStyle m_Parent;
		internal Hashtable m_Atts;
		/// <summary>
		/// Bits of the attributes set on this style itself; GetAttribute reads m_Atts only when the
		/// requested bit is present here.
		/// </summary>
		internal AttributeFlags m_mask = 0;

		// the constructor to create a new style
		// this one creatres a new context and the new style...
		internal BaseStyle()
		{
			// A fresh context is created, so the style starts alone in its own context and takes
			// its name from it.
			m_Context = new StyleContext();
			m_Parent = null;
			m_Atts = new Hashtable();
			m_Name = m_Context.CreateUniqueName();
		}
		
		/// <summary>
		/// Used by Clone: builds an unnamed style whose parent is the given style, skipping the
		/// checks of the public constructor.
		/// </summary>
		private BaseStyle(StyleContext context, BaseStyle parent)
		{
			m_Context = context;
			m_Parent = parent;
			m_Atts = new Hashtable();
		}
		
		internal BaseStyle( StyleContext context, string name, BaseStyle parent )
		{
			if( context == null ) 
				throw new ArgumentException( "Invalid context" );

			// Names must be non-empty and not already used in the context.
			if( name == null || name.Length == 0 || context.HasStyle( name ) ) 
				throw new ArgumentException( "Invalid name" );

			if( parent != null && parent.GetContext() != context ) 
				throw new ArgumentException( "Invalid parent style" );

			m_Context = context;
			m_Parent = parent;
			m_Atts = new Hashtable();
			m_Name = name;
		}

		internal string GetName()
		{
			return m_Name;
		}

		internal bool SetName( string name )
		{
			return m_Context.RenameStyle( this, name );
		}

		internal BaseStyle GetParent()
		{
			return m_Parent;
		}

		internal void SetParent( BaseStyle parent, bool notify )
		{
			if (parent == m_Parent) return;
			// The context's base style is stored as null; GetAttribute falls back to the base
			// style when there is no parent, so lookups resolve the same either way.
			if( parent == m_Context.GetBaseStyle() ) parent = null;
			m_Parent = parent;
			if( notify ) 
				m_Context.NotifyChange( this );
		}

		internal void SetParent( BaseStyle parent )
		{
			SetParent( parent, true );
		}

		internal StyleContext GetContext()
		{
			return m_Context;
		}

		// create a clone with the same context
		internal BaseStyle Clone()
		{
			// The clone inherits from this style and copies the mask and table; Hashtable.Clone
			// copies references, not the attribute objects, and the clone gets no name.
			BaseStyle s = new BaseStyle( m_Context, this );
			s.m_Atts = (Hashtable) m_Atts.Clone();
			s.m_mask = m_mask;
  			return s;
		}

		internal void SetAttribute( AttributeFlags a, object attVal )
		{
			m_mask |= a;

			// Only the base style may add an attribute it does not yet hold without a type check.
			if( m_Context.GetBaseStyle() == this && !m_Atts.Contains( a ) )
			{
				m_Atts.Add( a, attVal );
				m_Context.NotifyChange( this );
			}
			else
			{
				// Otherwise the new value's type must be the type of the base style's current
				// value or derive from it. For example, if the base holds a SolidBrush, a string
				// throws. When the base has no value, any type is accepted.
				object o = m_Context.GetBaseStyle().GetAttribute( a );
				if( o != null && !o.GetType().IsAssignableFrom( attVal.GetType() ) )
					throw new ArgumentException( "Incompatible attribute value for '" + a.ToString() + "'" );
				m_Atts[a] = attVal;
				m_Context.NotifyChange( this );
			}
		}

		internal AttributeFlags GetMask()
		{
			return m_mask;
		}

		internal object GetAttribute( AttributeFlags a )
		{
			// Order is the local value when the mask bit is set, then the parent chain, then the
			// base style's table, which may give null. For example, A without BackColor whose
			// parent B sets it returns B's value.
			if( ( m_mask & a ) != 0 ) return m_Atts[a];
			else if( m_Parent != null ) return m_Parent.GetAttribute( a );
			else return m_Context.GetBaseStyle().m_Atts[a];
		}

		internal bool HasAttribute( AttributeFlags a )
		{
			// Checks only this style's own table, not inherited values.
			return m_Atts.Contains( a );
		}
		internal void RemoveAttribute( AttributeFlags a )
		{
			// Clearing the bit lets later lookups inherit from the parent again.
			m_mask &= ~a;
			m_Atts.Remove( a );
			m_Context.NotifyChange( this );
		}

		internal void Clear()
		{
			m_mask = 0;
			m_Atts.Clear();
			m_Context.NotifyChange( this );
		}

		internal ICollection GetAttributes()
		{
			return m_Atts.Keys;
		}

		internal void RenderNoBDR( Graphics g, Rectangle r, string str )
		{
			// Opaque must resolve to a bool and BackColor to a Brush or the casts throw; styles
			// that are not opaque skip the fill.
			if( (bool) GetAttribute( AttributeFlags.Opaque ) ) 
			{
				Brush b = (Brush) GetAttribute( AttributeFlags.BackColor );
				g.FillRectangle( b, r );
			}
			m_Context.RenderNoBDR( this, g, r, str );
			
		}
		// call the context to render rectangle bounds
		internal void Render( Graphics g, Rectangle r, string str )
		{
			m_Context.Render( this, g, r, str );
		}

		// call the context to render rectangle bounds
		internal void Render( Graphics g, Rectangle r, Image img )
		{
			m_Context.Render( this, g, r, img );
		}

		// get the width in pixels of the markup string
		internal virtual int GetWidth( Graphics g, string str, Image img )
		{
			// Measuring overloads pass null for the absent string or image, leaving the context to
			// measure just the other.
			return m_Context.GetWidth( this, g, str, img );
		}

		internal virtual SizeF GetTextSize( Graphics g, string str, SizeF layout )
		{
			return m_Context.GetTextSize( this, g, layout, str, null );
		}

		internal virtual int GetWidth( Graphics g, string str )
		{
			return m_Context.GetWidth( this, g, str, null );
		}

		internal virtual int GetWidth( Graphics g, Image img )
		{
			return m_Context.GetWidth( this, g, null, img );
		}

		// get the height in pixels of the markup string given the width
		internal virtual int GetHeight( Graphics g, int wid, string str, Image img )
		{
			return m_Context.GetHeight( this, g, wid, str, img );
		}

		internal virtual int GetHeight( Graphics g, int wid, string str )
		{
			return m_Context.GetHeight( this, g, wid, str, null );
		}

		internal virtual int GetHeight( Graphics g, int wid, Image img )
		{
			return m_Context.GetHeight( this, g, wid, null, img );
		}

		// get the rectangle of the client area of input rectangle r where
		// r includes margins/borders
		internal Rectangle GetContentRectangle( Rectangle r )
		{
			return m_Context.GetContentRectangle( this, r );
		}

		// get the rectangle of the client area of input rectangle r where
		// r includes margins/borders
		internal Rectangle GetContentRectangle( Graphics g, Rectangle r )
		{
			return m_Context.GetContentRectangle( this, g, r );
		}

		public override string ToString()
		{
			return "{Style: " + GetName() + "}" ;
		}
		/// <summary>
		/// Prints the name, the parent's name and only the locally stored attributes to the
		/// console; inherited values are not listed.
		/// </summary>
		internal void Dump()
		{
			System.Console.WriteLine( "Style: {0}", GetName() );

			BaseStyle parent = GetParent();
			if( parent != null )
				System.Console.WriteLine( " (inherits from {0})", parent.GetName() );
			
			foreach( object att in GetAttributes() )
				System.Console.WriteLine( " {0} {1}", att, m_Atts[att] );
		}
	}

}
