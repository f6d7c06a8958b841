/*
 * Carries a list control's layout through a text round trip. With an owner Frame attached, every
 * property getter reads the owner's live data, so the Props getter serializes the current splits,
 * columns, named styles, style context and split counts into an XML string. Load goes the other
 * way: it deserializes the string into a fresh ownerless Blob, whose setters only fill private
 * fields. It then copies those fields onto the owner, after disposing the owner's old split views.
 */
using System.ComponentModel;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util.Xml.Serialization;
using System.Xml;
using System.Drawing;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.Win.C1List.Design
{
	[Browsable(false)]
	internal class Blob
	{
		/// <summary>
		/// Null in a Blob built by the deserializer through the parameterless constructor. Load and
		/// Props both need it set.
		/// </summary>
		private Frame m_owner;
		private SplitCollection m_splits = new SplitCollection();
		private C1DataColumnCollection  m_dataCol = new C1DataColumnCollection();
		private ContextWrapper m_context = new ContextWrapper();
		private int m_splitRowCount = 0;
		private int m_splitColCount = 0;
		private GridStyleCollection m_namedStyles = new GridStyleCollection();
		private LayoutEnum m_layout = LayoutEnum.None;
		private int m_defRecSelWidth = 0;
		private Rectangle m_clientRect = Rectangle.Empty;

        private C1.Win.C1List.Style _pageFooterStyle = null;
        private C1.Win.C1List.Style _pageHeaderStyle = null;

		public Blob(){}

		internal Blob(Frame owner)
		{
			m_owner = owner;
		}

		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DataColumn))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1DataColumnCollection DataCols
		{
			get
			{
				if (m_owner != null)
					return m_owner.DataColumns;

				return m_dataCol;
			}
			set
			{
				m_dataCol = value;
			}
		}

		[TypeSerialization(TypeSerialization.FullName)]
		public ContextWrapper Styles
		{
			get
			{
				// A new wrapper is made on each read around the owner's context, so serializing it
				// writes the context's styles as text through ContextWrapper.Data.
				if (m_owner != null)
					return new ContextWrapper(m_owner.StyleContext) ;

				return m_context;
			}
			set
			{
				m_context = value;
			}
		}

		[TypeSerialization(TypeSerialization.Custom)]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(Split))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SplitCollection Splits
		{
			get
			{
				if (m_owner != null)
					return m_owner.Splits;

				return m_splits;
			}
			set
			{
				m_splits = value;
			}
		}

		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(Style))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridStyleCollection NamedStyles
		{
			get
			{
				if (m_owner != null)
					return m_owner.NamedStyles;

				return m_namedStyles;
			}
			set
			{
				m_namedStyles = value;
			}
		}

		public int vertSplits
		{
			get
			{
				if (m_owner != null)
					return m_owner.Splits.Rows;

				return m_splitRowCount;
			}
			set
			{
				m_splitRowCount = value;
			}
		}

		public int horzSplits
		{
			get
			{
				if (m_owner != null)
					return m_owner.Splits.Cols;

				return m_splitColCount;
			}
			set
			{
				m_splitColCount = value;
			}
		}

		public LayoutEnum Layout
		{
			get
			{
				if (m_owner != null)
					return m_owner.LayoutMode;

				// Without an owner the getter reports None even after a setter call. Load reads
				// m_layout directly, so a loaded value is still applied.
				return LayoutEnum.None;
			}
			set
			{
				m_layout = value;
			}
		}

		public int DefaultRecSelWidth
		{
			get
			{
				// The getter always reports the current system scroll bar width, so that is what
				// gets serialized. Load compares the owner's width with the stored value to decide
				// whether to reset it.
				return SystemInformation.VerticalScrollBarWidth;
			}
			set
			{
				m_defRecSelWidth = value;
			}
		}

		internal void Load(string s)
		{
			// Requires an owner. A null or empty string leaves the owner unchanged.
			if (s == null || s.Length == 0)
				return;

			MemoryStream stream = new MemoryStream();
			StreamWriter  sw = new StreamWriter(stream);
			sw.Write(s);
			sw.Flush();

			// The writer is flushed and the stream rewound so the deserializer reads the whole
			// text from its start.
			stream.Seek(0, System.IO.SeekOrigin.Begin);

			Serializer ser = new Serializer();
            ser.NonPublic = true;
			Blob b = (Blob)ser.Deserialize(stream, typeof(Blob));

			sw.Close();
			stream.Close();

			// The old split views are disposed and the owner's child controls cleared before the
			// deserialized splits take their place.
			foreach (ListBase.View v in m_owner.Splits)
			{
				v.Dispose();
			}

			m_owner.Controls.Clear();

			m_owner.ClientRect = b.m_clientRect;
			m_owner.StyleContext = b.m_context.m_ctx;
			m_owner.Splits = b.m_splits;
			// Column and row counts are applied after the collection is assigned, so they land on
			// the new collection.
			m_owner.Splits.Cols = b.m_splitColCount;
			m_owner.Splits.Rows = b.m_splitRowCount;
			m_owner.NamedStyles = b.m_namedStyles;
			m_owner.NamedStyleList.Owner = m_owner;
			m_owner.LayoutMode = b.m_layout;

			// if property has not been set explicitly, set to default value
			if (m_owner.RecSelWidth == b.m_defRecSelWidth)
				m_owner.RecSelWidth = SystemInformation.VerticalScrollBarWidth;

			// If the text held no columns, the owner keeps its current ones.
			if (b.m_dataCol != null)
				m_owner.DataColumns = b.m_dataCol;

			if (m_owner._DataMode)
				m_owner.ReRead();
		}

		internal string Props
		{
			get
			{
				MemoryStream stream = new MemoryStream();
			
				Serializer ser = new Serializer();
				// The flag is raised only around the Serialize call.
				m_owner.m_serializing = true;
                ser.NonPublic = true;
				XmlTextWriter wr;
				ser.Serialize(stream, this, null, out wr);
				m_owner.m_serializing = false;

				stream.Seek(0, System.IO.SeekOrigin.Begin);

				StreamReader sr = new StreamReader(stream);

				string str = sr.ReadToEnd();
				sr.Close();
				wr.Close();
				
				return str;
			}
		}
	}
}
