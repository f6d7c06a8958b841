/*
 * Converts a StyleContext to and from one flat string so that styles can be stored as a string
 * property at design time. Blob collects a list frame's columns, splits, styles and layout for XML
 * serialization, and restores them. ContextWrapper writes each style as name{key:value;...} and
 * reads that text back, turning every value into text and back through TypeConverters with the
 * invariant culture. A Blob built with an owner frame reads live state from that frame, and Props
 * serializes it. A Blob built without an owner is filled by the serializer through its setters,
 * and Load then copies its fields into the owner frame.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.Win.C1List.Styles;
using C1.Win.C1List.Styles.Borders;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util.Xml.Serialization;

namespace C1.Win.C1List.Design {
	//
	// A wrapper class which makes a StyleContext object look like a string (in the design code).
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class ContextWrapper {
		/// <summary>
		/// Starts as a fresh empty context, which setting Data fills; the other constructor wraps
		/// an existing context so that reading Data reports its styles.
		/// </summary>
		internal StyleContext m_ctx = new StyleContext();

		internal ContextWrapper() {}

		internal ContextWrapper(StyleContext ctx) {
			m_ctx = ctx; }

		/// <summary>
		/// Setting this adds or updates styles in the current m_ctx; it does not clear styles the
		/// context already holds.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Data {
			get {
				return buildString(); }
			set {
				fromString(value); }
		}

		/// <summary>
		/// Writes a Border as "type,color,insets", each part through toString; a null or non-Border
		/// value gives an empty string, and createBorder reads the same layout back.
		/// </summary>
		internal string buildBorder(Object val) {
			Border border = val as Border;
			String s = "";
			if (border != null) {
				s += toString(border.BorderType);
				s += ("," + toString(border.GetColor()));
				s += ("," + toString(border.GetInsets())); }
			return s; }

		//
		// Convert a style to a string.
		internal string buildString(BaseStyle style) {
			// Writes one style as key:value; pairs in the attribute table's enumeration order.
			// Border values are nested through buildBorder. A SolidBrush is written as its Color,
			// because populateStyle parses a Color and wraps it back into a SolidBrush.
			String s = "";
			IDictionaryEnumerator e = style._atts.GetEnumerator();
			while (e.MoveNext()) {
				String key = toString(e.Key);
				Object val = e.Value;
				if ((AttributeFlags)e.Key == AttributeFlags.Border)
					val = buildBorder(val);
				else if (val.GetType().Equals(typeof(SolidBrush)))
					val = ((SolidBrush)val).Color;
				String value = toString(val);
				s += (key + ":" + value + ";"); }
			return s; }

		/// <summary>
		/// Splits the text that follows the border type into a color and the insets, sets color,
		/// and returns the insets text. Text starting with '[' takes the color from inside the
		/// brackets, and the insets start two characters after ']', past the comma. A string of
		/// length one or less leaves color Empty and is returned whole.
		/// </summary>
		private string createBorderColor(string val, out Color color) {
			color = Color.Empty;
			String s = String.Empty;
			if (val[0] == '[') {
				int ends = val.IndexOf(']');
				s = val.Substring(1, ends - 1);
				val = val.Substring(ends + 2); }
			else {
				// Scans from the end for the fourth comma, because the insets hold four numbers
				// (three commas) and the color text may hold commas of its own. For example, "10,
				// 20, 30,1,1,1,1" gives color "10, 20, 30" and insets "1,1,1,1"; the continue
				// keeps i on that comma.
				int i = val.Length - 1;
				if (i > 0) {
					int newLines = 0;
					Boolean bMatch = false;
					while (i >= 0 && !bMatch) {
						if (val[i] == ',') {
							newLines++;
							if (newLines == 4) {
								bMatch = true;
								continue; } }
						i--; }
					s = val.Substring(0, i);
					val = val.Substring(i + 1); } }
			if (s.Length > 0)
				color = (Color)fromString(s, typeof(Color));
			return val; }

		//
		// Convert a string to a border.
		internal Object createBorder(String str) {
			// Reads the border type from the text before the first comma and passes the rest to
			// createBorderColor. Only Flat, RaisedBevel and InsetBevel use the parsed color and
			// insets; the other types are built with their defaults. A type that no case matches
			// returns null.
			int brk = str.IndexOf(',');
			String tmp = str.Substring(0, brk);
			BorderTypeEnum borderType = (BorderTypeEnum)fromString(tmp, typeof(BorderTypeEnum));
			tmp = str.Substring(brk + 1);
			Color color = Color.Empty;
			tmp = createBorderColor(str.Substring(brk + 1), out color);
			Margins insets = (Margins)fromString(tmp, typeof(Margins));
			Border border = null;
			switch (borderType) {
			case BorderTypeEnum.None:
				border = new Border();
				break;
			case BorderTypeEnum.Flat:
				border = new BorderFlat(color, insets.Left, insets.Right, insets.Top, insets.Bottom);
				break;
			case BorderTypeEnum.Raised:
				border = new BorderRaised();
				break;
			case BorderTypeEnum.Inset:
				border = new BorderInset();
				break;
			case BorderTypeEnum.Groove:
				border = new BorderGroove();
				break;
			case BorderTypeEnum.Fillet:
				border = new BorderFillet();
				break;
			case BorderTypeEnum.RaisedBevel:
				border = new BorderRaisedBevel(color, insets.Left, insets.Right, insets.Top, insets.Bottom);
				break;
			case BorderTypeEnum.InsetBevel:
				border = new BorderInsetBevel(color, insets.Left, insets.Right, insets.Top, insets.Bottom);
				break; }
			return border; }

		//
		// Convert a string to a style, and store it into the context of this object.
		internal void populateStyle(String name, String body) {
			// The named style must already exist in m_ctx, so fromString calls AddStyle before
			// this. Each pass consumes one "key:value;" pair from the front of body. Keys with no
			// case here, or values whose converter returns null, leave obj null and are not
			// stored.
			BaseStyle style = m_ctx.GetStyle(name);
			while (body.Length > 0) {
				int brk = body.IndexOf(':');
				string tmp = body.Substring(0, brk);
				AttributeFlags key = (AttributeFlags)fromString(tmp, typeof(AttributeFlags));
				int brk2 = body.IndexOf(';');
				String val = body.Substring(brk + 1, brk2 - brk - 1);
				body = body.Substring(brk2 + 1);
				Object obj = null; 
				switch (key) {
				// The three color attributes are rewrapped as SolidBrush to match how buildString
				// unwrapped them.
				case AttributeFlags.BackColor:
					obj = new SolidBrush((Color)fromString(val, typeof(Color)));
					break;
				case AttributeFlags.ForeColor:
					obj = new SolidBrush((Color)fromString(val, typeof(Color)));
					break;
				case AttributeFlags.Opaque:
					obj = fromString(val, typeof(bool));
					break;
				case AttributeFlags.Font:
					obj = fromString(val, typeof(Font));
					break;
				case AttributeFlags.Trimming:
					obj = fromString(val, typeof(StringTrimming));
					break;
				case AttributeFlags.Wrap:
					obj = fromString(val, typeof(bool));
					break;
				case AttributeFlags.Margins:
					obj = fromString(val, typeof(Margins));
					break;
				case AttributeFlags.Padding:
					obj = fromString(val, typeof(Margins));
					break;
				case AttributeFlags.Border:
					obj = createBorder(val);
					break;
				case AttributeFlags.AlignHorz:
					obj = fromString(val, typeof(AlignHorzEnum));
					break;
				case AttributeFlags.AlignVert:
					obj = fromString(val, typeof(AlignVertEnum));
					break;
				case AttributeFlags.AlignImage:
					obj = fromString(val, typeof(AlignImageEnum));
					break;
				case AttributeFlags.Spacing:
					obj = fromString(val, typeof(int));
					break;
				case AttributeFlags.ForegroundImagePos:
					obj = fromString(val, typeof(ForeGroundPicturePositionEnum));
					break;
				case AttributeFlags.Locked:
					obj = fromString(val, typeof(bool));
					break;
				case AttributeFlags.BackColor2:
					obj = new SolidBrush((Color)fromString(val, typeof(Color)));
					break;
				case AttributeFlags.GammaCorrection:
					obj = fromString(val, typeof(bool));
					break;
				case AttributeFlags.GradientMode:
					obj = fromString(val, typeof(GradientModeEnum));
					break;
				case AttributeFlags.Alpha:
					obj = fromString(val, typeof(int));
					break; }
				if (obj != null)
					style.SetAttribute(key, obj); }
		}

		//
		// Convert the context object to a string.
		internal String buildString() {
			// Concatenates every style of the context as name{body} with no separator between
			// them; a style entry that is not a BaseStyle is written with an empty body.
			String s = "";
			IDictionaryEnumerator e = m_ctx._styles.GetEnumerator();
			while (e.MoveNext()) {
				String key = e.Key.ToString();
				BaseStyle bs = e.Value as BaseStyle;
				String val = String.Empty;
				if (bs != null)
					val = buildString(bs);
				s += (key + "{" + val + "}"); }
			return s; }

		//
		// Convert a string to a StyleContext, stored in this object.
		internal void fromString(String s) {
			// Handles one name{body} group per pass, using the first '{' and first '}' in the
			// remaining text, and stops when either is missing. For example, "Normal{a:1;}
			// Caption{}" takes two passes, and trailing text with no braces is ignored.
			for (; ; ) {
				int op = s.IndexOf('{');
				int cl = s.IndexOf('}');
				if (op < 0 || cl < 0)
					break;
				String name = s.Substring(0, op).Trim();
				String body = s.Substring(op + 1, cl - op - 1).Trim();
				m_ctx.AddStyle(name);
				populateStyle(name, body);
				s = s.Substring(cl + 1); }
		}

		//
		// Convert an object to a string using its type converter.
		internal String toString(Object o) {
			// The invariant culture makes the text the same on every machine culture, so
			// fromString parses it back; objects with no string converter fall back to ToString.
			TypeConverter tc = TypeDescriptor.GetConverter(o);
			if (tc != null && tc.CanConvertTo(null, typeof(String)))
				return (String)tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, o);
			return o.ToString(); }

		//
		// Convert a string to an object using the type's converter.
		internal Object fromString(String s, Type type) {
			// Returns null when the type has no converter from string; callers such as
			// populateStyle then skip the attribute.
			TypeConverter tc = TypeDescriptor.GetConverter(type);
			if (tc != null && tc.CanConvertFrom(null, typeof(String)))
				return tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			return null; }
	}

	//
	// This class encapsulates all the data which needs to be serialized at design-time.
	[Browsable(false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class Blob {
		/// <summary>
		/// Set only by the owner constructor; it decides whether each getter reads the live frame
		/// or this object's own fields.
		/// </summary>
		private ListBase.Frame m_owner;
		private int m_splitRowCount, m_splitColCount;
		private LayoutEnum m_layout;
		private int m_defRecSelWidth;
		private SplitCollection m_splits = new SplitCollection();
		private C1DataColumnCollection m_dataCol = new C1DataColumnCollection();
		private ContextWrapper m_context = new ContextWrapper();
		private GridStyleCollection m_namedStyles = new GridStyleCollection();
		/// <summary>
		/// Left empty here; Load copies it into the frame's m_serializedRect.
		/// </summary>
		private Rectangle m_clientRect = Rectangle.Empty;

		//
		// Watch out!  Serializer calls (and uses) the default ctor.
		// We provide it so that the serialized data collections can be populated by this Blob object
		// (rather than overwriting the existing data collections).
		public Blob() {}

		//
		// This ctor is used at serialization-time to copy properties of owner.  We
		// do this instead of directly serializing the owner directly, to avoid cycles - Blob
		// contains things which contain reference to owner.
		internal Blob(ListBase.Frame owner) {
			m_owner = owner; }
		
		//
		// These all mirror the changes to the frame, except they may populate the frame
		// rather than being directly populated.
		//
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(C1DataColumn))]
		public C1DataColumnCollection DataCols {
			// With an owner, returns the frame's own collection so that its content is written;
			// without one, returns the collection the serializer fills.
			get {
				if (m_owner != null)
					return m_owner.m_gridColumns;
				return m_dataCol; }
			set {
				m_dataCol = value; }
		}

		[TypeSerialization(TypeSerialization.FullName)]
		public ContextWrapper Styles {
			// With an owner, each read builds a new wrapper around the frame's current context, so
			// Data always reflects the current styles.
			get {
				if (m_owner != null)
					return new ContextWrapper(m_owner._styleContext);
				else
					return m_context; }  
			set {
				m_context = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(Split))]
		[TypeSerialization(TypeSerialization.Custom)]
		public SplitCollection Splits {
			get {
				if (m_owner != null)
					return m_owner.m_splits;
				return m_splits; }
			set {
				m_splits = value; }
		}

		[CollectionElementType(typeof(Style))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridStyleCollection NamedStyles {
			get {
				if (m_owner != null)
					return m_owner.m_namedStyles;
				return m_namedStyles; }
			set {
				m_namedStyles = value; }
		}

		/// <summary>
		/// Maps to the split collection's m_rowCount, while horzSplits maps to m_colCount; Load
		/// writes them back the same way.
		/// </summary>
		public int vertSplits {
			get {
				if (m_owner != null)
					return m_owner.m_splits.m_rowCount;
				return m_splitRowCount; }
			set {
				m_splitRowCount = value; }
		}

		public int horzSplits {
			get {
				if (m_owner != null)
					return m_owner.m_splits.m_colCount;
				return m_splitColCount; }
			set {
				m_splitColCount = value; }
		}

		/// <summary>
		/// Without an owner the getter returns None; the deserialized value is kept in m_layout and
		/// read only by Load.
		/// </summary>
		public LayoutEnum Layout {
			get {
				if (m_owner != null)
					return m_owner.m_layout;
				return LayoutEnum.None; }
			set {
				m_layout = value; }
		}

		/// <summary>
		/// Always writes the current system scrollbar width, which Load compares against the
		/// frame's width on reading.
		/// </summary>
		public int DefaultRecSelWidth {
			get {
				return SystemInformation.VerticalScrollBarWidth; }
			set {
				m_defRecSelWidth = value; }
		}

		//
		// Can only be called on the owner blob.
		internal void Load(String s) {
			// Needs an owner frame. It writes the string into a memory stream, rewinds it, and
			// deserializes an ownerless Blob whose fields are then moved into the frame.
			if (s == null || s.Length == 0)
				return;
			using (System.IO.MemoryStream stm = new System.IO.MemoryStream()) {
				System.IO.StreamWriter wtr = new System.IO.StreamWriter(stm);
				wtr.Write(s);
				wtr.Flush();
				stm.Seek(0, System.IO.SeekOrigin.Begin);
				Serializer sz = new Serializer();
				sz.NonPublic = true;
				Blob blb = (Blob)sz.Deserialize(stm, typeof(Blob));
				wtr.Close();
				stm.Close();
				//
				// Trash existing controls.
				foreach (ListBase.View v in m_owner.m_splits)
					v.Dispose();
				m_owner.Controls.Clear();
				//
				// Populate now brand-new controls with
				// new data.
				m_owner.m_serializedRect = blb.m_clientRect;
				m_owner._styleContext = blb.m_context.m_ctx;
				m_owner.m_splits = blb.m_splits;
				m_owner.m_splits.m_colCount = blb.m_splitColCount;
				m_owner.m_splits.m_rowCount = blb.m_splitRowCount;
				m_owner.m_namedStyles = blb.m_namedStyles;
				// Reconnects the new split collection to the frame, which deserialization does not
				// set.
				m_owner.m_splits.m_owner = m_owner; // splitcollection lost its _owner because new splits created on deserialize
				m_owner.m_layout = blb.m_layout;
				// A width equal to the saved default follows the current system width; for
				// example, saved 17, frame 17 and system 20 gives 20, while a custom width stays.
				if (m_owner.m_recSelWidth == blb.m_defRecSelWidth)
					m_owner.m_recSelWidth = SystemInformation.VerticalScrollBarWidth;
				// Keeps the frame's existing columns when none were deserialized.
				if (blb.m_dataCol != null)
					m_owner.m_gridColumns = blb.m_dataCol;
				if (m_owner._shouldAttach)
					m_owner.Attach(); } }

		//
		// Can only be called on the owner blob.
		internal String Props {
			// Serializes this owner Blob, whose getters pull live state from the frame, with
			// m_serializing set around the call. It then rewinds the stream and returns the XML as
			// text.
			get {
				using (System.IO.MemoryStream stm = new System.IO.MemoryStream()) {
					Serializer sz = new Serializer();
					m_owner.m_serializing = true;
					sz.NonPublic = true;
					System.Xml.XmlTextWriter wtr;
					sz.Serialize(stm, this, null, out wtr);
					m_owner.m_serializing = false;
					stm.Seek(0, System.IO.SeekOrigin.Begin);
					System.IO.StreamReader rdr = new System.IO.StreamReader(stm);
					String s = rdr.ReadToEnd();
					rdr.Close();
					wtr.Close();
					return s; } }
		}
	}
}
