/*
 * A render object that carries a chart as the chart's own serialized bytes and turns them into an
 * image on demand. SetChartData saves a chart into _chartData. BuildChartImage loads those bytes
 * into a new chart, sizes it, saves an image in the document's EMF mode, and caches that image
 * together with its stream, keyed by pixel width and height. The bytes travel through the native
 * writer and reader under c_pidChartData, and through XML as a Base64 attribute. The fragment
 * class converts its draw rectangle to pixels, asks for the image and draws it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;


namespace C1.FendaRio.Rdl2008
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderRdlChart : RenderObject, System.IDisposable
	{
		/// <summary>
		/// Null or empty both mean no chart, and HasChartData tests for both.
		/// </summary>
		private byte[] _chartData;
		/// <summary>
		/// The image and the stream it was read from are kept and disposed together, because
		/// Image.FromStream needs its stream to stay open for as long as the image is used.
		/// </summary>
		private System.Drawing.Image _cachedImage;
		private MemoryStream _cachedImageStream;
		/// <summary>
		/// Width and height of the cached image form the cache key checked in BuildChartImage.
		/// </summary>
		private int _cachedImageWidth;
		private int _cachedImageHeight;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		private const int c_pidChartData = 1001;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRdlChart()
			: this(null, null)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRdlChart(C1PrintDocument document)
			: this(document, null)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRdlChart(C1PrintDocument document, System.Windows.Forms.DataVisualization.Charting.Chart chart)
			: base(document)
		{
			// A null chart leaves no chart data, so the default constructors produce an empty
			// object.
			SetChartData(chart);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		~RenderRdlChart()
		{
			// Frees the cached image and stream if Dispose was never called.
			DisposeCachedImage();
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// NS_DeserializeProp reads the array back when it meets this same id, and passes every
			// other id to the base.
			writer.WriteByteArrayProp(c_pidChartData, _chartData);
		}
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidChartData:
					// Only the bytes are restored. Any cached image is not cleared here.
					_chartData = reader.ReadByteArray();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeChartData()
		{
			return HasChartData;
		}
		[XmlAttribute("ChartData")]
		private string SerializeChartData
		{
			// Convert.ToBase64String throws on a null array, so the getter works only while
			// HasChartData holds, which is the condition ShouldSerializeChartData returns.
			get { return System.Convert.ToBase64String(_chartData); }
			set { _chartData = System.Convert.FromBase64String(value); }
		}

		private void DisposeCachedImage()
		{
			// Each field is nulled after disposal, so calling this twice does no harm and the
			// cache check sees it as empty.
			if (_cachedImage != null)
			{
				_cachedImage.Dispose();
				_cachedImage = null;
			}
			if (_cachedImageStream != null)
			{
				_cachedImageStream.Dispose();
				_cachedImageStream = null;
			}
		}

		protected override RenderObject CreateSame()
		{
			// Creates an empty chart object on the same document. The chart bytes are copied by
			// AssignFrom, not here.
			return new RenderRdlChart(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Unit GetDefaultHeight()
		{
			// An empty Unit means no default height is given.
			return Unit.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Unit GetDefaultWidth()
		{
			return Unit.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment fragment = new RenderRdlChartFragment(this);
			// Children are processed into the same fragment that draws the chart.
			BuildMainFragmentProcessChildren(fragment);
			return fragment;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Dispose()
		{
			// Frees only the cache. The chart bytes stay, so a later BuildChartImage call can
			// rebuild the image.
			DisposeCachedImage();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderRdlChart data = source as RenderRdlChart;
			if (data != null)
			{
				// Clones the array so the two objects never share one buffer. The cache is not
				// copied; the target builds its own image on first request.
				_chartData = data._chartData == null ? null : (byte[])data._chartData.Clone();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetChartData(System.Windows.Forms.DataVisualization.Charting.Chart chart)
		{
			if (chart == null)
			{
				_chartData = null;
			}
			else
			{
				using (MemoryStream ms = new MemoryStream())
				{
					// Writes the chart's definition into the stream, and ToArray then takes a
					// separate copy of the bytes.
					chart.Serializer.Save(ms);
					_chartData = ms.ToArray();
				}
			}
			// Any cached image was built from the old data, so it is dropped.
			DisposeCachedImage();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Image BuildChartImage(int width, int height)
		{
			if (!HasChartData) return null;
			// Example: two requests at 400x300 return the same Image instance, while a request at
			// 401x300 rebuilds it. Callers must not dispose the returned image, because it stays
			// cached.
			if (_cachedImage != null
				&& _cachedImageHeight == height && _cachedImageWidth == width)
				return _cachedImage;

			// The old image and stream are released before a new pair is made.
			DisposeCachedImage();

			System.Windows.Forms.DataVisualization.Charting.Chart chart = null;
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					try
					{
						// Copies the bytes into a fresh stream and rewinds it, so Load reads from
						// the start.
						ms.Write(_chartData, 0, _chartData.Length);
						ms.Seek(0, SeekOrigin.Begin);

						chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
						chart.Serializer.Load(ms);

						// Lays the chart out at the exact requested pixel size.
						chart.SetBounds(0, 0, width, height);

						_cachedImageStream = new MemoryStream();
						// The image format is chosen from the document's EmfType.
						chart.SaveImage(_cachedImageStream, Chart.EmfTypeToChartImageFormat(Document.EmfType));
						// Rewinds so FromStream reads the image from its first byte.
						_cachedImageStream.Seek(0, SeekOrigin.Begin);

						_cachedImage = System.Drawing.Image.FromStream(_cachedImageStream);
						_cachedImageWidth = width;
						_cachedImageHeight = height;
                        return _cachedImage;
					}
					catch
					{
						// Any failure drops the partly built cache and yields null; the fragment
						// then draws nothing.
						DisposeCachedImage();
						return null;
					}
				}
			}
			finally
			{
				// The temporary chart is disposed on every path, while the image lives on through
				// its own stream.
				if (chart != null) chart.Dispose();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasChartData
		{
			get { return _chartData != null && _chartData.Length > 0; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] ChartData
		{
			// Returns the internal array itself, so changes made through it alter this object's
			// data.
			get { return _chartData; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderRdlChartFragment : RenderFragment
	{
		internal RenderRdlChartFragment() { }
		internal RenderRdlChartFragment(RenderObject ro) : base(ro) { }

		protected override RenderFragment CreateSame()
		{
			return new RenderRdlChartFragment(RenderObject);
		}

		protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
		{
			// BeginHyperlink is always set, and ContentIsEmpty is added when there are no chart
			// bytes.
			DrawingFlagsEnum ret = DrawingFlagsEnum.BeginHyperlink;
			if (!RenderObject.HasChartData)
				ret |= DrawingFlagsEnum.ContentIsEmpty;
			return ret;
		}

		protected override void InternalDraw(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle drawRect, bool renderInputControls, bool renderChildren)
		{
			// Passes the drawRect width, the target's DpiX and the screen DPI to ConvertUnits,
			// then rounds. The result is the pixel size the image is built and cached at.
			int width = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits(drawRect.Width, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, graphics.DpiX, GraphicsUtils.ScreenDpiX));
			int height = C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits(drawRect.Height, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, graphics.DpiY, GraphicsUtils.ScreenDpiY));

			// Repeated draws at the same computed size reuse the cached image.
			System.Drawing.Image img = RenderObject.BuildChartImage(width, height);

			if (img != null)
				ImageUtils.Draw(this, img, graphics, clipRect, drawRect, Document != null && Document.EmfType == EmfType.EmfOnly);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public new RenderRdlChart RenderObject
		{
			// Holds because the constructors used in the shown code pass a RenderRdlChart.
			get { return (RenderRdlChart) base.RenderObject; }
		}
	}
}
