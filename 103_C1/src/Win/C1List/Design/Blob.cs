/*
 * Carries a frame's design-time layout (splits, columns, styles, named styles, split counts,
 * layout and record-selector width) to and from an XML string. Built around an owner frame, the
 * getters read the frame's live state, so Props writes out what the frame currently holds. An
 * ownerless instance only stores what its setters receive. Load deserializes such an ownerless
 * copy and moves its fields into the owner, then attaches the frame when it asks for that.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Blob allows us to serialize the design time
	/// properties.
	/// </summary>
	[Browsable(false)]
	internal class Blob
	{
		/// <summary>
		/// Null for the copy produced by deserialization; the getters that depend on it choose
		/// between the frame's state and the local fields.
		/// </summary>
		private Frame										m_owner;
		private int											m_splitRowCount;
		private int											m_splitColCount;
		private LayoutEnum									m_layout;
		private int											m_defRecSelWidth;

		private Style _pageFooterStyle;
		private Style _pageHeaderStyle;

		private SplitCollection								m_splits = new SplitCollection();
		private C1DataColumnCollection						m_dataCol = new C1DataColumnCollection();
		private ContextWrapper								m_context = new ContextWrapper();
		private GridStyleCollection							m_namedStyles = new GridStyleCollection();
		private Rectangle									m_clientRect = Rectangle.Empty;

		public Blob()
		{
		}
		
		internal Blob(Frame owner)
		{
			m_owner = owner;
		}

		// design-time properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DataColumn))]
		public C1DataColumnCollection DataCols
		{
			get
			{
				if (m_owner != null)
					return m_owner.m_gridColumns;
				else
					return m_dataCol;
			}
			set{m_dataCol = value;}
		}

		[TypeSerialization(TypeSerialization.FullName)]		
		public ContextWrapper Styles
		{
			// A new wrapper around the frame's style context is returned on each read.
			get
			{
				if (m_owner != null)
					return new ContextWrapper(m_owner._styleContext);
				else
					return m_context;			
			}
			set{m_context = value;}
		}

		[TypeSerialization(TypeSerialization.Custom)]
		[CollectionElementType(typeof(Split))]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitCollection Splits
		{
			get
			{	
				if (m_owner != null)
					return m_owner.m_splits;
				else
					return m_splits;
			}
			set{m_splits = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]			
		[CollectionElementType(typeof(Style))]
		public GridStyleCollection NamedStyles
		{
			get
			{
				if (m_owner != null)
					return m_owner.m_namedStyles;
				else
					return m_namedStyles;
			}
			set{ m_namedStyles = value; }
		}

		public int vertSplits
		{
			get
			{
				if (m_owner != null)
					return m_owner.m_splits.m_rowCount;
				else
					return m_splitRowCount;
			}
			set{m_splitRowCount = value;}
		}

		public int horzSplits
		{
			get
			{
				if (m_owner != null)
					return m_owner.m_splits.m_colCount;
				else
					return m_splitColCount;
			}
			set{m_splitColCount = value;}
		}

		/// <summary>
		/// With no owner this reports None rather than the stored m_layout; Load reads the field
		/// directly instead.
		/// </summary>
		public LayoutEnum Layout
		{
			get
			{
				if (m_owner != null)
					return m_owner.m_layout;
				else
					return LayoutEnum.None;
			}
			set{m_layout = value;}
		}

		public int DefaultRecSelWidth
		{
			// Reports the system scroll bar width at the moment of serialization, so the saved
			// value is the default that was in effect when the layout was written.
			get
			{
				return SystemInformation.VerticalScrollBarWidth;
			}
			set{m_defRecSelWidth = value;}
		}

		/*
		 * Member methods
		 */

		internal void Load(string s)
		{
			// Null or empty input leaves the frame unchanged; otherwise m_owner must be set,
			// because it is used without a check.
			if (s == null || s.Length == 0)
				return;

			MemoryStream inputstream = new MemoryStream();
			StreamWriter sw = new StreamWriter(inputstream);
			
			sw.Write(s);
			sw.Flush();
			inputstream.Seek(0, SeekOrigin.Begin);
			Serializer ser = new Serializer();
			ser.NonPublic = true;
			Blob b = (Blob)ser.Deserialize(inputstream, typeof(Blob));
			sw.Close();
			inputstream.Close();

			// The old views are disposed and the child controls cleared before the split
			// collection is replaced, because afterwards nothing here refers to them.
			foreach (View view in m_owner.m_splits)
				view.Dispose();
			m_owner.Controls.Clear();			
			m_owner.m_serializedRect = b.m_clientRect;
			m_owner._styleContext = b.m_context.m_ctx;
			m_owner.m_splits = b.m_splits;
			m_owner.m_splits.m_colCount = b.m_splitColCount;
			m_owner.m_splits.m_rowCount = b.m_splitRowCount;
			m_owner.m_namedStyles = b.m_namedStyles;
			// The owner link is set again on the split collection after the swap, so it points at
			// this frame.
			m_owner.m_splits.m_owner = m_owner;
			m_owner.m_layout = b.m_layout;

			// default record selector width might change (for example Vista OS)
			if (m_owner.m_recSelWidth == b.m_defRecSelWidth)
			{
				// For example, a layout saved with a default of 17 and loaded where the scroll bar
				// is 20 wide turns a width of 17 into 20, while any other width is kept.
				m_owner.m_recSelWidth = SystemInformation.VerticalScrollBarWidth; 
			}
			
			// Columns are replaced only when the deserialized blob holds a collection.
			if (b.m_dataCol != null)
				m_owner.m_gridColumns = b.m_dataCol;

			if (m_owner._shouldAttach)
				m_owner.Attach();
		}

		/// <summary>
		/// Serializes this Blob into an XML string through its getters, which read the owner frame,
		/// so an owner is required.
		/// </summary>
		internal string Props
		{
			get
			{
				MemoryStream outputstream = new MemoryStream();
				Serializer ser = new Serializer();
				// The owner's m_serializing flag is raised only around the Serialize call.
				m_owner.m_serializing = true;
				ser.NonPublic = true;
				XmlTextWriter writer; 
				ser.Serialize(outputstream, this, null, out writer);
				m_owner.m_serializing = false;
				// The stream is rewound so that the reader starts at the first written byte.
				outputstream.Seek(0, SeekOrigin.Begin);
				StreamReader sr = new StreamReader(outputstream);
				string st = sr.ReadToEnd();
				sr.Close();
				writer.Close();
				return st;
			}
		}
	}
}
