/*
 * Models drawing shapes placed on a sheet, and reads a stream of length-prefixed binary records.
 * GraphicShape holds the geometry and line settings all shapes share, and converts them to and
 * from a key/value property dictionary. GenericShape keeps a property set verbatim. ImageShape
 * adds a picture, a placement, relative anchor values and per-edge crop amounts. ShapeCollection
 * holds one sheet's shapes, finds them by Id and sets each added shape's OwnerSheet. BiffReader
 * keeps the current record's body in a buffer that its Read methods consume, and follows into the
 * next record when a string runs past the end of one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

namespace C1.ZenraFen
{
	internal abstract class GraphicShape : ICloneable
	{
		/// <summary>
		/// Set by ShapeCollection.Insert and cleared by Clone; Book resolves the workbook through
		/// it.
		/// </summary>
		internal Sheet OwnerSheet;
		internal int ShapeId;
		internal int zOrder;
		internal int LayerLevel;
		private Point startPoint;
		private Point endPoint;
		private object tag;
		private float rotation;
		private string text;
		private FillFormat fill;
		private float lineWidth;
		private Color lineColor;
		private LineDashStyle lineStyle;
		private ArrowHeadStyle arrowStyle;
		private string url;
		private BiffRecord effects;

		internal abstract ShapeType ShapeType { get; }
		internal abstract AnchorType AnchorType { get; }
		internal abstract bool IsClientTextbox { get; }

		public abstract bool IsEmpty { get; }

		object ICloneable.Clone()
		{
			return Clone();
		}

		internal GraphicShape() {
			// Black is the default line colour. WriteProperties omits the colour key while the
			// colour stays black.
			lineColor = Color.Black;
			ShapeId = -1;
		}

		internal GraphicShape(Sheet sheet) : this() {
			OwnerSheet = sheet;
		}

		public int Id {
			get {
				return ShapeId;
			}
		}

		public int ZOrder {
			get {
				return zOrder;
			}
		}

		public int Layer {
			get {
				return LayerLevel;
			}
		}

		public Sheet Sheet {
			get {
				return OwnerSheet;
			}
		}

		public Workbook Book {
			get {
				if (OwnerSheet == null) {
					return null;
				}
				return OwnerSheet.Workbook;
			}
		}

		/// <summary>
		/// Normalises the two corner points, so their order does not matter: start (10,20) and end
		/// (4,5) give X 4, Y 5, width 6 and height 15.
		/// </summary>
		public Rectangle Bounds {
			get {
				Point location = new Point(Math.Min(startPoint.X, endPoint.X), Math.Min(startPoint.Y, endPoint.Y));
				int height = Math.Abs(startPoint.Y - endPoint.Y);
				int width = Math.Abs(startPoint.X - endPoint.X);
				return new Rectangle(location.X, location.Y, width, height);
			}
		}

		public float Rotation {
			get {
				return rotation;
			}
			set {
				rotation = value;
			}
		}

		public float LineWidth {
			get {
				return lineWidth;
			}
			set {
				lineWidth = value;
			}
		}

		public Color LineColor {
			get {
				return lineColor;
			}
			set {
				lineColor = value;
			}
		}

		public LineDashStyle LineStyle {
			get {
				return lineStyle;
			}
			set {
				lineStyle = value;
			}
		}

		public ArrowHeadStyle ArrowStyle {
			get {
				return arrowStyle;
			}
			set {
				arrowStyle = value;
			}
		}

		/// <summary>
		/// Never returns null; unset text reads as an empty string.
		/// </summary>
		public string Text {
			get {
				if (text == null) {
					return string.Empty;
				}
				return text;
			}
			set {
				text = value;
			}
		}

		internal object Tag {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}

		internal Point StartPoint {
			get {
				return startPoint;
			}
			set {
				startPoint = value;
			}
		}

		internal Point EndPoint {
			get {
				return endPoint;
			}
			set {
				endPoint = value;
			}
		}

		internal string Url {
			get {
				if (url == null) {
					return "";
				}
				return url;
			}
			set {
				url = value;
			}
		}

		internal FillFormat Fill {
			get {
				return fill;
			}
			set {
				fill = value;
			}
		}

		internal BiffRecord Effects {
			get {
				return effects;
			}
			set {
				effects = value;
			}
		}

		/// <summary>
		/// MemberwiseClone is shallow. Reference fields such as fill, effects, tag, a
		/// GenericShape's property tables or an ImageShape's picture stay shared with the original.
		/// Clearing OwnerSheet lets the copy pass ShapeCollection.Insert's membership check and be
		/// adopted by another sheet, as CloneFor does.
		/// </summary>
		public virtual GraphicShape Clone() {
			GraphicShape obj = (GraphicShape)this.MemberwiseClone();
			obj.OwnerSheet = null;
			return obj;
		}

		/// <summary>
		/// Each value must be a boxed int, or the cast throws. Masking with 0x3FFF drops the top
		/// two bits of the key, so a key with either bit set is handled like the plain id. Unlisted
		/// keys are ignored, and a field keeps its previous value when its key is absent.
		/// </summary>
		protected internal virtual void ReadProperties(IDictionary dictionary) {
			int value;
			foreach (ushort key in dictionary.Keys) {
				value = (int)dictionary[key];
				switch (key & 0x3FFF) {
				case 4:
					// Stored as a count of 65536ths: 98304 reads back as 1.5.
					rotation = (float)value / 65536f;
					break;
				case 448:
					lineColor = SellaRex.ColorFromIndex(value & 0xFFFF);
					break;
				case 459:
					// Divided by 635: a stored 1270 gives a width of 2.
					lineWidth = (float)value / 635f;
					break;
				case 461:
					lineStyle = (LineDashStyle)value;
					break;
				case 462:
					arrowStyle = (ArrowHeadStyle)value;
					break;
				case 460:
					break;
				}
			}
		}

		/// <summary>
		/// Adds only non-default values. dictionary.Add throws if the caller's dictionary already
		/// holds one of these keys. Line style and arrow head are written only when the width is
		/// positive.
		/// </summary>
		protected internal virtual void WriteProperties(IDictionary dictionary) {
			if (rotation != 0f)
                {
                dictionary.Add((ushort)4, (int)Math.Round(rotation * 65536f, 0));
			}
			if (lineColor != Color.Black) {
				int red = SellaRex.ColorToIndex(lineColor);
                // The colour index is ORed with a constant above the low 16 bits, which
                // ReadProperties strips again with & 0xFFFF.
                dictionary.Add((ushort)448, red | 134217728);
			}
			if (lineWidth > 0f) {
                dictionary.Add((ushort)459, (int)Math.Round(lineWidth * 635f, 0));
			}
			if (lineWidth > 0f && lineStyle != 0) {
                dictionary.Add((ushort)461, (int)lineStyle);
			}
			if (lineWidth > 0f) {
                dictionary.Add((ushort)462, (int)arrowStyle);
			}
		}
	}

	/// <summary>
	/// Stores a shape's property set as received and writes it back unchanged, without decoding it
	/// into the base-class fields.
	/// </summary>
	internal class GenericShape : GraphicShape
	{
		private Hashtable properties;
		private AnchorType anchorType;
		private ShapeType shapeType;
		private Hashtable extraProperties;
		private byte[] rawData;

		internal override ShapeType ShapeType {
			get {
				return shapeType;
			}
		}

		internal override AnchorType AnchorType {
			get {
				return anchorType;
			}
		}

		public override bool IsEmpty {
			get {
				// Empty until ReadProperties stores at least one key; ShapeCollection.Insert drops
				// empty shapes.
				return properties.Count == 0;
			}
		}

		internal Hashtable RawProperties {
			get {
                return properties;
			}
		}

		/// <summary>
		/// Only combo boxes, check boxes and text boxes count; the type stays LINE until
		/// SetShapeType changes it.
		/// </summary>
		internal override bool IsClientTextbox {
			get {
			    ShapeType currentType = ShapeType;
			    switch (currentType)
			    {
			        case ShapeType.COMBOBOX:
			        case ShapeType.CHECKBOX:
			        case ShapeType.TEXT_BOX:
			            return true;
			        default:
			            return false;
			    }
			}
		}

		internal byte[] RawData {
			get {
				return rawData;
			}
			set {
				rawData = value;
			}
		}

        internal Hashtable ExtraProperties
        {
            get	{
				return extraProperties;
			}
		}

		internal void SetShapeType(ShapeType name) {
            shapeType = name;
		}

		internal void SetAnchorType(AnchorType name) {
            anchorType = name;
		}

		internal GenericShape() : this((Sheet)null) {
		}

		internal GenericShape(Sheet sheet) : base(sheet) {
            anchorType = AnchorType.TWO_CELL;
            properties = new Hashtable();
            extraProperties = new Hashtable();
            shapeType = ShapeType.LINE;
		}

		/// <summary>
		/// Replaces rather than merges, clearing earlier keys first. Base ReadProperties is not
		/// called, so Rotation, LineColor and the other base fields keep their current values.
		/// </summary>
		protected internal override void ReadProperties(IDictionary dictionary) {
            properties.Clear();
            foreach (ushort key in dictionary.Keys) {
                properties.Add(key, dictionary[key]);
			}
		}

		/// <summary>
		/// Writes the stored pairs unchanged; a key already in the target dictionary makes Add
		/// throw.
		/// </summary>
		protected internal override void WriteProperties(IDictionary dictionary) {
            foreach (ushort key in properties.Keys) {
				dictionary.Add(key, properties[key]);
			}
		}
	}

	internal class ImageShape : GraphicShape
	{
		internal Image Picture;

		private ImagePlacement placement;

		private float relativeX;

		private float relativeY;

		private float leftCrop;

		private float topCrop;

		private float rightCrop;

		private float bottomCrop;

		/// <summary>
		/// A width or height of -1 makes the main constructor use the image's own size from
		/// GetImageSize.
		/// </summary>
		public ImageShape(Image img, int x, int y) : this(null, img, x, y, -1, -1)
		{
		}

		public ImageShape(Image img, int x, int y, int width, int height) : this(null, img, x, y, width, height)
		{
		}

		public ImageShape(Image img, Rectangle rc) : this(null, img, rc.X, rc.Y, rc.Width, rc.Height)
		{
		}

		public ImageShape(Image img) : this(null, img, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Fits the image into a cell. The cell width is first cut to 85% with rounding, so 100
		/// becomes 85. CELL stretches the image to the cell, SCALE keeps the aspect ratio using the
		/// smaller ratio, and NONE keeps the natural size.
		/// </summary>
		public ImageShape(Image img, Size cellSize, System.Drawing.ContentAlignment align, ImageScaling scale) : this(null, img, 0, 0, -1, -1)
		{
		    SizeF imgSize = new SizeF(GetImageSize(img));
			cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5f);
			switch (scale)
			{
				case ImageScaling.NONE:
					break;
				case ImageScaling.CELL:
					imgSize = new SizeF(cellSize);
					break;
				case ImageScaling.SCALE:
				{
					// A cell of 85 by 40 and an image of 170 by 40 give min(0.5, 1) = 0.5, so the
					// image becomes 85 by 20.
					float factor = Math.Min((float)cellSize.Width / imgSize.Width, (float)cellSize.Height / imgSize.Height);
					imgSize.Width = imgSize.Width * factor;
					imgSize.Height = imgSize.Height * factor;
					break;
				}
			}
			RectangleF rectangleF = new RectangleF(Point.Empty, imgSize);
			// The vertical offset comes first, then the horizontal one; Top alignments keep a zero
			// offset. With the 85 by 20 image above, a Middle alignment moves it down (40 - 20) /
			// 2 = 10.
			switch (align)
			{
				case System.Drawing.ContentAlignment.MiddleLeft:
				case System.Drawing.ContentAlignment.MiddleCenter:
				case System.Drawing.ContentAlignment.MiddleRight:
					rectangleF.Offset(0f, (float)(cellSize.Height - imgSize.Height) / 2f);
					break;
				case System.Drawing.ContentAlignment.BottomLeft:
				case System.Drawing.ContentAlignment.BottomCenter:
				case System.Drawing.ContentAlignment.BottomRight:
					rectangleF.Offset(0f, cellSize.Height - imgSize.Height);
					break;
			}
			switch (align)
			{
				case System.Drawing.ContentAlignment.TopCenter:
				case System.Drawing.ContentAlignment.MiddleCenter:
				case System.Drawing.ContentAlignment.BottomCenter:
					rectangleF.Offset((cellSize.Width - imgSize.Width) / 2f, 0f);
					break;
				case System.Drawing.ContentAlignment.TopRight:
				case System.Drawing.ContentAlignment.MiddleRight:
				case System.Drawing.ContentAlignment.BottomRight:
					rectangleF.Offset(cellSize.Width - imgSize.Width, 0f);
					break;
			}
			// Only unscaled images can overhang the cell. Each overhang is clipped and stored as a
			// crop. A 100 by 60 image centred in an 85 by 40 cell starts at (-7.5, -10): top and
			// left crops become 10 and 7.5, then the right and bottom overhangs add crops of 7.5
			// and 10, leaving 85 by 40.
			if (scale == ImageScaling.NONE)
			{
				if (rectangleF.Y < 0f)
				{
				    TopCrop = 0f - rectangleF.Y;
					rectangleF.Height += rectangleF.Y;
					rectangleF.Y = 0f;
				}
				if (rectangleF.X < 0f)
				{
				    LeftCrop = 0f - rectangleF.X;
					rectangleF.Width += rectangleF.X;
					rectangleF.X = 0f;
				}
				if (rectangleF.Right > (float)cellSize.Width)
				{
				    RightCrop = rectangleF.Right - (float)cellSize.Width;
					rectangleF.Width = (float)cellSize.Width - rectangleF.X;
				}
				if (rectangleF.Bottom > (float)cellSize.Height)
				{
				    BottomCrop = rectangleF.Bottom - (float)cellSize.Height;
					rectangleF.Height = (float)cellSize.Height - rectangleF.Y;
				}
			}
			// Both corners come from the rounded rectangle, so the stored bounds are whole units.
			StartPoint = Rectangle.Round(rectangleF).Location;
			EndPoint = new Point(Rectangle.Round(rectangleF).Right, Rectangle.Round(rectangleF).Bottom);
		}

		public ImageShape(Sheet sheet, Image img, int x, int y, int width, int height) : this(sheet, img)
		{
			// Negative sizes are replaced by the image's own size only when an image is given.
			if ((img != null) && ((width < 0) || (height < 0)))
			{
				Size size = GetImageSize(img);
				if (width < 0)
				{
					width = size.Width;
				}
				if (height < 0)
				{
					height = size.Height;
				}
			}
			StartPoint = new Point(x, y);
			EndPoint = new Point(x + width, y + height);
		}

		/// <summary>
		/// The relative anchors default to 0.5, which is the value WriteProperties leaves out.
		/// </summary>
		internal ImageShape(Sheet sheet, Image img) : base(sheet)
		{
			relativeX = 0.5f;
			relativeY = 0.5f;
			Picture = img;
		}

		public override bool IsEmpty
		{
			get
			{
				return Picture == null;
			}
		}

		public Image Image
		{
			get
			{
				return Picture;
			}
		}

		public ImagePlacement Placement
		{
			get
			{
				return placement;
			}
			set
			{
				placement = value;
			}
		}

		public float RelativeX
		{
			get
			{
				return relativeX;
			}
			set
			{
				relativeX = value;
			}
		}

		public float RelativeY
		{
			get
			{
				return relativeY;
			}
			set
			{
				relativeY = value;
			}
		}

		public float LeftCrop
		{
			get
			{
				return leftCrop;
			}
			set
			{
				leftCrop = value;
			}
		}

		public float RightCrop
		{
			get
			{
				return rightCrop;
			}
			set
			{
				rightCrop = value;
			}
		}

		public float TopCrop
		{
			get
			{
				return topCrop;
			}
			set
			{
				topCrop = value;
			}
		}

		public float BottomCrop
		{
			get
			{
				return bottomCrop;
			}
			set
			{
				bottomCrop = value;
			}
		}

		internal override ShapeType ShapeType
		{
			get
			{
				return ShapeType.EMF;
			}
		}

		internal override AnchorType AnchorType
		{
			get
			{
				return AnchorType.ONE_CELL;
			}
		}

		internal override bool IsClientTextbox
		{
            get { return false; }
		}

		/// <summary>
		/// Decodes the base line and rotation keys first, then the image keys from the same
		/// dictionary.
		/// </summary>
		protected internal override void ReadProperties(IDictionary dictionary) {
			base.ReadProperties(dictionary);
            
            int value;
			foreach (ushort key in dictionary.Keys) {
				value = (int)dictionary[key];
				switch (key & 0x3FFF) {
				case 256:
                    // Crop values are divided by 16.16, and WriteProperties multiplies by the same
                    // factor with rounding: a crop of 10 is written as 162 and reads back as about
                    // 10.02.
                    topCrop = (float)value / 16.16f;
					break;
				case 257:
                    bottomCrop = (float)value / 16.16f;
					break;
				case 258:
                    leftCrop = (float)value / 16.16f;
					break;
				case 259:
                    rightCrop = (float)value / 16.16f;
					break;
				case 260:
                    // The value is a 1-based index into Book.bdd; 0 or an index past the end
                    // leaves Picture unchanged. Book must be non-null here, so the shape needs an
                    // owner sheet.
                    if (value > 0 && value <= Book.bdd.Count) {
                        Picture = (Image)Book.bdd[value - 1];
                    }
					break;
				case 264:
					// Key 264 goes through DecodeScale. Key 265 stores the offset from 0.5 in
					// 65536ths, so 16384 gives 0.75.
					relativeY = DecodeScale(value);
					break;
				case 265:
					relativeX = 0.5f + (float)value / 65536f;
					break;
				case 319:
					// Only the low byte matters: 4 means CROP, 6 means ADJUST, and anything else
					// means NONE.
					int placementBits = value & 0xFF;
					switch (placementBits) {
					case 4:
                        placement = ImagePlacement.CROP;
						break;
					case 6:
                        placement = ImagePlacement.ADJUST;
						break;
					default:
                        placement = ImagePlacement.NONE;
						break;
					}
					break;
				case 261:
					break;
				case 262:
					break;
				case 263:
					break;
				}
			}
		}

		protected internal override void WriteProperties(IDictionary dictionary) {
            // Unlike the other image keys, this key is always written; it goes through Book, so
            // the shape needs an owner sheet.
            dictionary.Add((ushort)260, 1 + Book.bdd.IndexOf(Picture));
            if (topCrop > 0f)
                {
                dictionary.Add((ushort)256, (int)Math.Round(topCrop * 16.16f, 0));
			}
			if (bottomCrop > 0f) {
                dictionary.Add((ushort)257, (int)Math.Round(bottomCrop * 16.16f, 0));
			}
			if (leftCrop > 0f) {
                dictionary.Add((ushort)258, (int)Math.Round(leftCrop * 16.16f, 0));
			}
			if (rightCrop > 0f) {
                dictionary.Add((ushort)259, (int)Math.Round(rightCrop * 16.16f, 0));
			}
			if (relativeY != 0.5f) {
                dictionary.Add((ushort)264, EncodeScale(relativeY));
			}
			if (relativeX != 0.5f) {
                dictionary.Add((ushort)265, (int)Math.Round((relativeX - 0.5f) * 65536f, 0));
			}
			// The low byte carries the same codes that ReadProperties checks, ORed onto a fixed
			// constant.
			if (placement != 0) {
				int value = 393216;
				if (placement == ImagePlacement.CROP) {
					value |= 4;
				} else if (placement == ImagePlacement.ADJUST) {
					value |= 6;
				}
                dictionary.Add((ushort)319, value);
			}
			// Base keys are added last; none of them match the image keys, so the Add calls do not
			// collide.
			base.WriteProperties(dictionary);
		}

		/// <summary>
		/// Converts pixels to 1440 units per inch using the image's resolution, with a zero
		/// resolution treated as 96 dpi. For example, 96 pixels at 96 dpi give 1440, and at 192 dpi
		/// give 720.
		/// </summary>
		internal static Size GetImageSize(Image image) {
			float dpiX = image.HorizontalResolution;
			float dpiY = image.VerticalResolution;
			if (dpiX == 0f) {
				dpiX = 96f;
			}
			if (dpiY == 0f) {
				dpiY = 96f;
			}
			int width = (int)Math.Round((double)((float)image.Width * 1440f / dpiX));
			int height = (int)Math.Round((double)((float)image.Height * 1440f / dpiY));
			return new Size(width, height);
		}

		/// <summary>
		/// Maps the stored 65536ths onto a scale centred on 0.5. 65536 gives 0.5, and 32768 is
		/// halved to 0.25. Above 65536 the result is 0.5 plus the scale divided by 131072.
		/// </summary>
		internal static float DecodeScale(int encoded) {
			float scale = (float)encoded / 65536f;
			if (scale == 1f) {
				scale = 0.5f;
			} else if (scale > 1f) {
				scale = 0.5f + scale / 131072f;
			} else if (scale < 1f) {
				scale /= 2f;
			}
			return scale;
		}

		/// <summary>
		/// EncodeScale(0.5) gives 65536 and EncodeScale(0.25) gives 32768, matching DecodeScale for
		/// values up to 0.5.
		/// </summary>
		internal static int EncodeScale(float value) {
			float scale = value;
			if (scale == 0.5f) {
				scale = 1f;
			} else if (scale > 0.5f) {
				scale = (scale - 0.5f) * 131072f;
			} else if (scale < 0.5f) {
				scale *= 2f;
			}
			return (int)Math.Round((double)(scale * 65536f));
		}
	}

	/// <summary>
	/// Ordered list of one sheet's shapes. Lookup and removal go by Id through a linear scan that
	/// returns the first match.
	/// </summary>
	internal class ShapeCollection : CollectionBase
	{
        private readonly Sheet ownerSheet;

		public GraphicShape this[int index] {
			get {
				return (GraphicShape)base.List[index];
			}
		}

		public Sheet Sheet {
			get {
                return ownerSheet;
			}
		}

		public bool ContainsShape(GraphicShape obj) {
			return ContainsId(obj.Id);
		}

		public bool ContainsId(int id) {
			return !(IndexOfId(id) == -1);
		}

		public int IndexOfShape(GraphicShape obj) {
			return IndexOfId(obj.Id);
		}

		public int IndexOfId(int id) {
			for (int i = 0; i < base.Count; i++) {
                if (this[i].Id == id)
                    {
					return i;
				}
			}
			return -1;
		}

		public bool RemoveShape(GraphicShape shape) {
			return RemoveId(shape.Id);
		}

		public bool RemoveId(int id) {
			int index = IndexOfId(id);
			if (index < 0) {
				return false;
			}
			base.RemoveAt(index);
			return true;
		}

		public GraphicShape Add(GraphicShape shape) {
			return Insert(base.Count, shape);
		}

		public virtual GraphicShape Insert(int index, GraphicShape shape) {
			// An empty shape returns null and nothing is added.
			if (shape.IsEmpty) {
				return null;
			}
			// The duplicate check applies only to shapes that already have a sheet, and compares
			// by Id against this collection.
			if (shape.Sheet != null && ContainsShape(shape)) {
				string message = "Graphic canvas shape is already a member of this sheet.";
				throw new ArgumentException(message);
			}
            // Takes ownership by pointing the shape at this collection's sheet.
            shape.OwnerSheet = ownerSheet;
			base.List.Insert(index, shape);
			return shape;
		}

		/// <summary>
		/// Adds a clone of each shape. The clone's cleared OwnerSheet lets Insert accept it and set
		/// the new sheet, and empty shapes are skipped as in Insert.
		/// </summary>
		internal ShapeCollection CloneFor(Sheet sheet) {
			ShapeCollection copy = new ShapeCollection(sheet);
			foreach (GraphicShape item in this) {
				copy.Add(item.Clone());
			}
			return copy;
		}

		internal ShapeCollection(Sheet sheet) {
            ownerSheet = sheet;
		}
	}

	internal class BiffReader
	{
        internal Stream Stream;

        internal BinaryReader Reader;

        internal BinaryReader recordReader;

        /// <summary>
        /// Reads a 2-byte type and a 2-byte length, then the body into recordBuffer, which grows
        /// only when too small and is otherwise reused. The body is wrapped in a MemoryStream of
        /// exactly recordLength bytes, so every Read method stays inside the current record. A
        /// length of zero or less leaves recordReader null.
        /// </summary>
        internal void ReadRecordHeader()
		{
            recordType = (ushort)Reader.ReadInt16();
            recordLength = Reader.ReadInt16();
            recordReader = null;
            if (recordLength > 0)
            {
                if (this.recordBuffer == null || this.recordBuffer.Length < recordLength)
                {
                    this.recordBuffer = new byte[recordLength];
                }
                this.Stream.Read(this.recordBuffer, 0, recordLength);
                MemoryStream stream = new MemoryStream(this.recordBuffer, 0, (int)this.recordLength);
                this.recordReader = new BinaryReader(stream);
			}
		}

		internal byte[] GetRecordBytes()
		{
			// Copies only the current record's bytes. recordBuffer may be longer and hold
			// leftovers from a larger earlier record.
			byte[] array = new byte[this.recordLength];
			Array.Copy(this.recordBuffer, array, array.Length);
			return array;
		}

		/// <summary>
		/// Reads the next type from the underlying stream and seeks back, leaving the current
		/// record untouched. The stream must support seeking.
		/// </summary>
		internal RecordType PeekRecordType()
		{
			long position = this.Reader.BaseStream.Position;
			RecordType result = (RecordType)((ushort)this.Reader.ReadInt16());
			this.Reader.BaseStream.Position = position;
			return result;
		}

        private static Encoding ansiEncoding;
		internal RecordType RecordType
		{
			get
			{
				return (RecordType)this.recordType;
			}
		}

		internal short RecordLength
		{
			get
			{
				return this.recordLength;
			}
		}

		/// <summary>
		/// An offset within the current record body, not within the whole stream.
		/// </summary>
		internal long Position
		{
			get
			{
				return this.recordReader.BaseStream.Position;
			}
			set
			{
				this.recordReader.BaseStream.Position = value;
			}
		}

		internal byte ReadByte()
		{
			return this.recordReader.ReadByte();
		}

		internal byte[] ReadBytes(int byteCount)
		{
			return this.recordReader.ReadBytes(byteCount);
		}

		internal short ReadInt16()
		{
			return this.recordReader.ReadInt16();
		}

		internal int ReadInt32()
		{
			return this.recordReader.ReadInt32();
		}

		internal ushort ReadUInt16()
		{
			return this.recordReader.ReadUInt16();
		}

		internal uint ReadUInt32()
		{
			return this.recordReader.ReadUInt32();
		}

		internal double ReadDouble()
		{
			return this.recordReader.ReadDouble();
		}

		internal double ReadRk()
		{
			return BiffReader.DecodeRk(this.ReadInt32());
		}

		internal string ReadByteString()
		{
			return this.ReadString(false, -1);
		}

		internal string ReadUnicodeString(bool unicode)
		{
			return this.ReadString(true, -1);
		}

		internal string ReadFixedString(int len)
		{
			return this.ReadString(false, len);
		}

		internal ushort ReadWord()
		{
			return this.recordReader.ReadUInt16();
		}

		/// <summary>
		/// Reads a string that may continue into the next record. If fewer bytes remain than the
		/// length field plus the option byte (2 with a byte length, 3 with a 16-bit length), it
		/// moves to the next record first. A negative charCount means the length is read here;
		/// otherwise the given count is used.
		/// </summary>
		private string ReadString(bool shortLength, int charCount)
		{
			if (this.recordReader == null)
			{
				return string.Empty;
			}
			int remaining = (int)this.recordLength - (int)this.Position;
			int headerSize = shortLength ? 2 : 3;
			while (remaining < headerSize)
			{
				this.ReadRecordHeader();
				remaining = (int)this.recordLength - (int)this.Position;
			}
			if (charCount < 0)
			{
				charCount = (shortLength ? ((int)this.ReadByte()) : ((int)this.ReadInt16()));
			}
			// Option bit 0 selects two bytes per character, bit 2 adds a 32-bit extension size and
			// bit 3 adds a 16-bit run count. Both trailing blocks are skipped after the text.
			byte options = this.ReadByte();
			bool isUnicode = (options & 1) > 0;
			bool hasExtString = (options & 4) > 0;
			bool hasRichText = (options & 8) > 0;
			int runCount = hasRichText ? ((int)this.ReadInt16()) : 0;
			int extSize = hasExtString ? this.ReadInt32() : 0;
			int bytesRead = 0;
			int expectedBytes = isUnicode ? (2 * charCount) : charCount;
			string text = this.ReadEncodedString(isUnicode, charCount, out bytesRead);
			// The characters ran past this record, so the next record supplies the rest, starting
			// with its own option byte. For example, 10 Unicode characters with 12 bytes left read
			// 6, and the recursive call reads the other 4.
			if (bytesRead < expectedBytes)
			{
				this.ReadRecordHeader();
				text += this.ReadString(shortLength, charCount - text.Length);
			}
			if (runCount > 0 || extSize > 0)
			{
				// Each run takes 4 bytes. When the trailing block crosses the record end, its
				// remainder is skipped in the next record.
				expectedBytes = 4 * runCount + extSize;
				remaining = (int)this.recordLength - (int)this.Position;
				if (expectedBytes > remaining)
				{
					this.recordReader.ReadBytes(remaining);
					this.ReadRecordHeader();
					expectedBytes -= remaining;
				}
				this.recordReader.ReadBytes(expectedBytes);
			}
			return text;
		}

		private string ReadEncodedString(bool useUnicodeEncoding, int stringByteLen, out int byteCount)
		{
			byte[] bytes = this.recordReader.ReadBytes(useUnicodeEncoding ? (2 * stringByteLen) : stringByteLen);
			byteCount = bytes.Length;
			if (!useUnicodeEncoding)
			{
				return ansiEncoding.GetString(bytes);
			}
			return Encoding.Unicode.GetString(bytes);
		}

		internal string ReadStringBytes(bool useUnicodeEncoding, int stringByteLen)
		{
			int byteCount = 0;
			return this.ReadEncodedString(useUnicodeEncoding, stringByteLen, out byteCount);
		}

		static BiffReader()
		{
			// Code page 1252 may be missing on some runtimes, in which case the platform default
			// encoding is used.
			try
			{
                ansiEncoding = Encoding.GetEncoding(1252);
			}
			catch
			{
                ansiEncoding = Encoding.Default;
			}
		}

		internal BiffReader(Stream stream)
		{
            Stream = stream;
            Reader = new BinaryReader(stream);
		}

		/// <summary>
		/// Treats the whole stream as one record of the given type. The length comes from
		/// stream.Length, and the body is read straight from the stream instead of a buffer.
		/// </summary>
		internal BiffReader(Stream stream, RecordType code)
		{
            Stream = stream;
            Reader = new BinaryReader(stream);
            recordType = (ushort)code;
			this.recordLength = (short)stream.Length;
			this.recordReader = null;
			if (this.recordLength > 0)
			{
                recordReader = new BinaryReader(stream);
			}
		}

		/// <summary>
		/// If bit 1 is set, the value is the integer rk &gt;&gt; 2, so 406 gives 101. Otherwise rk,
		/// with its two low bits cleared, becomes the high 32 bits of a double whose low 32 bits
		/// are zero, because the little-endian writer puts the zero word first. If bit 0 is set,
		/// the result is then divided by 100, so 407 gives 1.01.
		/// </summary>
		internal static double DecodeRk(int rk)
		{
			double result = 0.0;
			if ((rk & 2) != 0)
			{
				result = (double)(rk >> 2);
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream();
				BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				binaryWriter.Write(0);
				binaryWriter.Write(rk & -4);
				memoryStream.Position = 0L;
				BinaryReader binaryReader = new BinaryReader(memoryStream);
				result = binaryReader.ReadDouble();
			}
			if ((rk & 1) != 0)
			{
				result /= 100.0;
			}
			return result;
		}

		internal byte[] recordBuffer;

		internal ushort recordType;

		internal short recordLength;
	}
}
