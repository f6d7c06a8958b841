using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using System.Runtime.Serialization.Json;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// Provides tile image layer sources from Virtual Earth(TM) web services.
	/// </summary>
	public abstract class VirtualEarthSource : QuadTreeTileSource
	{
        /// <summary>
        /// Stays null until metadata has been downloaded and parsed; while null, tiles come from
        /// the fixed UriFormat instead.
        /// </summary>
        ImageryMetadataResult _imageryMetadataResult;

        const string ResetImageryServiceUri = "https://dev.virtualearth.net/REST/v1/Imagery/Metadata/{0}?output=json&key={1}&c={2}";

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthSource"/> class.
		/// </summary>
		/// <param name="uriFormat">The URI format.</param>
		protected VirtualEarthSource(string uriFormat, string key)
            : this(uriFormat)
		{
            this.ApplicationId = key;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthSource"/> class.
        /// </summary>
        /// <param name="uriFormat">The URI format.</param>
        protected VirtualEarthSource(string uriFormat)
            : base(uriFormat, "0213", 1 << 27, 1 << 8)
        {
            this.Culture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Gets or sets the application id.
        /// </summary>
        /// <value>
        /// The application id.
        /// </value>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the type of the map.
        /// </summary>
        /// <value>
        /// The type of the map.
        /// </value>
        protected MapStyle MapStyle { get; set; }

		/// <summary>
		/// Initializes the image source.
		/// </summary>
		public override void Initialize()
		{
            if (!string.IsNullOrEmpty(this.ApplicationId))
            {
                this.InitializeImageryService();
            }
            else
            {
                this.RaiseInitializeCompleted();
            }
		}

        private void InitializeImageryService()
        {
            // Repeats the check in Initialize so the method stays correct if called from
            // elsewhere.
            if (string.IsNullOrEmpty(this.ApplicationId))
            {
                this.RaiseInitializeCompleted();
                return;
            }

            // MapStyle prints its enum name, for example "Road"; Culture.Name supplies the c
            // parameter, e.g. "en-US".
            var uri = string.Format(ResetImageryServiceUri, this.MapStyle, this.ApplicationId, this.Culture.Name);

            WebClient client = new WebClient();
            try
            {
                // The handler is attached before the download starts so a fast completion is not
                // missed.
                client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(ImageryService_GetImageryMetadataCompleted);
                client.DownloadStringAsync(new Uri(uri, UriKind.Absolute), null);
            }
            catch (Exception)
            {
                // Completion is still raised when starting the request throws, so the map is never
                // left waiting.
                this.RaiseInitializeCompleted();
            }
        }

        private void ImageryService_GetImageryMetadataCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // On an error or empty body the metadata stays null and tiles fall back to UriFormat,
            // but completion is raised either way.
            if (e.Error == null && !string.IsNullOrEmpty(e.Result))
            {
                try
                {
                    this.GetResetImageryMetadata(Encoding.UTF8.GetBytes(e.Result));
                }
                catch (Exception)
                {
                    this._imageryMetadataResult = null;
                }
            }

            this.RaiseInitializeCompleted();
        }

        private void GetResetImageryMetadata(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ResponseSummary));
                var response = serializer.ReadObject(stream) as ResponseSummary;
                // Takes only the first resource of the first resource set; an empty array or a
                // null response throws here.
                this._imageryMetadataResult = response.ResourceSets[0].Resources[0];
            }
        }
		/// <summary>
		/// Gets the tile layers.
		/// </summary>
		/// <param name="tileLevel">The tile level.</param>
		/// <param name="tilePositionX">The tile position X.</param>
		/// <param name="tilePositionY">The tile position Y.</param>
		/// <param name="tileImageLayerSources">The tile image layer sources.</param>
        protected override void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources)
        {
            if (this._imageryMetadataResult == null)
            {
                base.GetTileLayers(tileLevel, tilePositionX, tilePositionY, tileImageLayerSources);
            }
            else
            {
                // Same cut-off as the base class: levels up to 8 produce no tile.
                if (tileLevel <= 8)
                {
                    return;
                }

                var uri = this._imageryMetadataResult.ImageUrl;
                var quadKey = QuadTreeCodify(tileLevel - 8, tilePositionX, tilePositionY, QuadCode);

                // The subdomain is chosen by the key's last character, so neighbouring tiles
                // spread across servers; this assumes at least as many subdomains as QuadCode
                // characters, four.
                uri = uri.Replace("{subdomain}", this._imageryMetadataResult.ImageUrlSubdomains[QuadCode.IndexOf(quadKey[quadKey.Length - 1])]);
                uri = uri.Replace("{quadkey}", quadKey);
                uri = uri.Replace("{culture}", Culture.Name);
                uri = uri.Replace("{token}", this.ApplicationId);

                tileImageLayerSources.Add(new Uri(uri));
            }

            // Uses the application's own source address, or else the hosting page address, only
            // when absolute; with neither, links keep their scheme.
            Uri baseUri = Application.Current.Host != null && Application.Current.Host.Source != null && Application.Current.Host.Source.IsAbsoluteUri
                ? Application.Current.Host.Source
                : HtmlPage.IsEnabled && HtmlPage.Document.DocumentUri.IsAbsoluteUri ? HtmlPage.Document.DocumentUri : null;

            if (baseUri != null)
            {
                for (int i = 0; i < tileImageLayerSources.Count; i++) 
                {
                    Uri res = tileImageLayerSources[i] as Uri;
                    if (res != null && res.IsAbsoluteUri)
                    {
                        // Rewrites only the leading scheme, e.g. "http:" to "https:" under an
                        // https host, so tile requests match the page protocol.
                        tileImageLayerSources[i] = new Uri(Regex.Replace(res.ToString(), "^" + res.Scheme + ":", baseUri.Scheme + ":"));
                    }
                }
            }
        }
	}

	/// <summary>
	/// VirtualEarthRoadSource provides tile image layer sources 
	/// from Virtual Earth(TM) web services. When this source is selected the <see cref="C1Map"/> displays roads.
	/// </summary>
    public class VirtualEarthRoadSource : VirtualEarthSource
	{
		/// <summary>
		/// initialize UriFormat.
		/// </summary>
		public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/r{1}.png?g=1769";

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
		/// </summary>
        public VirtualEarthRoadSource()
            : base(VirtualEarthRoadSource.UriFormat)
		{
            this.MapStyle = MapStyle.Road;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
        public VirtualEarthRoadSource(string key)
            : base(VirtualEarthRoadSource.UriFormat, key)
        {
            // MapStyle names the imagery set in the metadata request.
            this.MapStyle = MapStyle.Road;
        }
    }

    /// <summary>
    /// VirtualEarthAerialSource provides tile image layer sources 
    /// from Virtual Earth(TM) web services. When this source is selected the <see cref="C1Map"/> displays 3 dimension map.
    /// </summary>
    public class VirtualEarthAerialSource : VirtualEarthSource
	{
		/// <summary>
		/// initialize UriFormat.
		/// </summary>
		public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/a{1}.png?g=1769";

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
		/// </summary>
        public VirtualEarthAerialSource()
            : base(VirtualEarthAerialSource.UriFormat)
		{
            this.MapStyle = MapStyle.Aerial;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
		/// </summary>
		/// <param name="key">The Virtual Earth key.</param>
        public VirtualEarthAerialSource(string key)
            : base(VirtualEarthAerialSource.UriFormat, key)
        {
            this.MapStyle = MapStyle.Aerial;
        }
    }

	/// <summary>
	/// VirtualEarthHybridSource provides tile image layer sources from Virtual Earth(TM) web services. When this source is selected, 
	/// the <see cref="C1Map"/> displays satellite imagery with road and popular place-names overlayed.
	/// </summary>
    public class VirtualEarthHybridSource : VirtualEarthSource
	{
		/// <summary>
		/// initialize UriFormat.
		/// </summary>
		public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/h{1}.png?g=1769";

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthHybridSource"/> class.
		/// </summary>
        public VirtualEarthHybridSource()
            : base(VirtualEarthHybridSource.UriFormat)
		{
            this.MapStyle = MapStyle.AerialWithLabels;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualEarthHybridSource"/> class.
		/// </summary>
		/// <param name="key">The Virtual Earth key.</param>
        public VirtualEarthHybridSource(string key)
            : base(VirtualEarthHybridSource.UriFormat, key)
		{
            this.MapStyle = MapStyle.AerialWithLabels;
		}
	}
}
