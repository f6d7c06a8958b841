using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using C1.FlexMap;

using
#region JSonSerializer
#if winrt
 C1.Runtime.Serialization
#else
 System.Runtime.Serialization.Json
#endif
#endregion
;

namespace C1.Win.Map
{
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public abstract class VirtualEarthSource : NotifyObject, ITileSource
	{
		#region Constants
		// http://msdn.microsoft.com/en-us/library/ff701716.aspx

		// The output format to use for returning data. Specify one of the following options:
		// json - JavaScript Object Notation (JSON)
		// xml - Native Extensible Markup Language (XML)
		// jsonp - Call from a web page by using the JSON with padding (JSONP) format
		// ex:http://dev.virtualearth.net/REST/v1/Imagery/Metadata/{imagerySet}?output={outputType}&key={BingMapsKey}

		private const string RestImageryServiceUri = "https://dev.virtualearth.net/REST/v1/Imagery/Metadata/{0}?output=json&key={1}&c={2}";
		private const string DefCulture = "en-US";

		#endregion

		#region Fields
		private string _appId;
		// Metadata response
		private ImageryMetadataResult _imageryMetadataResult;
		#endregion

		#region Interface implementation
		int ITileSource.TileWidth
		{
			get
			{
				return _imageryMetadataResult != null ? _imageryMetadataResult.ImageWidth : 256;
			}
		}
		int ITileSource.TileHeight
		{
			get
			{
				return _imageryMetadataResult != null ? _imageryMetadataResult.ImageHeight : 256;
			}
		}
		void ITileSource.GetTile(int level, int x, int y, out string uri, out object image)
		{
			image = null;
			uri = null;
			if (string.IsNullOrEmpty(UriFormat))
				return;

			var subdomains = _imageryMetadataResult != null ?
				_imageryMetadataResult.ImageUrlSubdomains :
				_subdomains;
			int idx = Math.Abs((y * 2 ^ level + x) % subdomains.Length);
			var subdomain = subdomains[idx];
			uri = UriFormat.
				Replace("{subdomain}", subdomain).
				Replace("{quadkey}", GetQuadkey(level, x, y)).
				Replace("{culture}", Culture).
				Replace("{token}", ApplicationId);
		}
		#endregion

		#region Ctor
		private readonly string[] _subdomains = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };

		protected VirtualEarthSource(string key)
		{
			ApplicationId = key;
			Initialize();
		}
		protected VirtualEarthSource()
		{
			Initialize();
		}
		#endregion

		#region Properties
		public string ApplicationId
		{
			get
			{
				return _appId;
			}
			set
			{
				// Reload the Informations 
				if (_appId != value)
				{
					_appId = value;
					_imageryMetadataResult = null;
					Initialize();
				}
			}
		}

		[C1Category("Misc")]
		[C1Description("VirtualEarthSource.Culture", "Gets or sets the culture for this tile source.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefCulture)]
		public string Culture
		{
			get { return _culture; }
			set
			{
				if (_culture == value)
					return;
				_culture = value;
				NotifyChanges();
			}
		}
		private string _culture = DefCulture;
		#endregion

		#region UriFormat

		//http://ecn.t2.tiles.virtualearth.net/tiles/a1002021101210332.jpeg?g=1488
		//http://ecn.t2.tiles.virtualearth.net/tiles/r1002021101210332.jpeg?g=1488

		protected virtual string UriFormat
		{
			get
			{
				return
					string.IsNullOrEmpty(ApplicationId) ?
						null :
						(_imageryMetadataResult != null ?
							_imageryMetadataResult.ImageUrl :
							"");
			}
		}
		#endregion

		#region MapStyle
		protected abstract MapStyle MapStyle { get; }
		#endregion

		#region Methods
		internal void Initialize()
		{
			if (!string.IsNullOrEmpty(ApplicationId))
			{
				// Initialize Imagery Service
				// http://msdn.microsoft.com/en-us/library/ff701716.aspx
				InitializeImageryService();
			}
		}

		#region InitializeImageryService
		private void InitializeImageryService()
		{
			if (string.IsNullOrEmpty(ApplicationId))
			{
				NotifyChanges();
				return;
			}

			// http://dev.virtualearth.net/REST/v1/Imagery/Metadata/{imagerySet}?output={outputType}&key={BingMapsKey}
			var restUri = string.Format(RestImageryServiceUri,
				this.MapStyle, ApplicationId, Culture);
			var wc = new WebClient();
			try
			{
				wc.DownloadStringCompleted += ImageryService_GetImageryMetadataCompleted;
				wc.DownloadStringAsync(new Uri(restUri, UriKind.Absolute), null);
			}
			catch
			{
				NotifyChanges();
			}
		}
		private void ImageryService_GetImageryMetadataCompleted(object sender, DownloadStringCompletedEventArgs e)
		{
			if (e.Error == null)
			{
				if (!string.IsNullOrEmpty(e.Result))
				{
					GetResetImageryMetadata(Encoding.UTF8.GetBytes(e.Result));
				}
			}
			NotifyChanges();
		}
		private void GetResetImageryMetadata(byte[] buffer)
		{
			using (var stream = new MemoryStream(buffer))
			{
				DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(ResponseSummary));
				var rs = js.ReadObject(stream) as ResponseSummary;
				if (rs != null && rs.ResourceSets != null && rs.ResourceSets.Any() && rs.ResourceSets[0] != null &&
					rs.ResourceSets[0].Resources != null && rs.ResourceSets[0].Resources.Any())
					_imageryMetadataResult = rs.ResourceSets[0].Resources[0];
			}
		}
		#endregion

		#region GetQuadkey
		private string GetQuadkey(int zoom, int x, int y)
		{
			string result = "";
			// http://msdn.microsoft.com/en-us/library/bb259689.aspx
			for (int i = zoom - 1; i >= 0; i--)
				result += ((((y >> i) & 1) << 1) + ((x >> i) & 1));
			
			return result;
		}
		#endregion
		#endregion
	}

	public class VirtualEarthAerialSource : VirtualEarthSource
	{
		public VirtualEarthAerialSource() : base() { }
		public VirtualEarthAerialSource(string key) : base(key) { }

		protected override MapStyle MapStyle
		{
			get { return MapStyle.Aerial; }
		}
		protected override string UriFormat
		{
			get
			{
				return
					base.UriFormat ??
					"http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
			}
		}
	}
	public class VirtualEarthRoadSource : VirtualEarthSource
	{
		public VirtualEarthRoadSource() : base() { }
		public VirtualEarthRoadSource(string key) : base(key) { }

		protected override MapStyle MapStyle
		{
			get { return MapStyle.Road; }
		}
		protected override string UriFormat
		{
			get
			{
				return
					base.UriFormat ??
					"http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
			}
		}

	}
	public class VirtualEarthHybridSource : VirtualEarthSource
	{
		public VirtualEarthHybridSource() : base() { }
		public VirtualEarthHybridSource(string key) : base(key) { }

		protected override MapStyle MapStyle
		{
			get { return MapStyle.AerialWithLabels; }
		}
		protected override string UriFormat
		{
			get
			{
				return
					base.UriFormat ??
					"http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/h{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
			}
		}
	}
}
