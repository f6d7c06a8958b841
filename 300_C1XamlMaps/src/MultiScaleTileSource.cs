namespace C1.Xaml.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// MultiScaleTileSource. 
    /// </summary>
    public abstract class MultiScaleTileSource
    {
        /// <summary>
        /// Get tile layers.
        /// </summary>
        /// <param name="tileLevel">tile level</param>
        /// <param name="tilePositionX">tile position x</param>
        /// <param name="tilePositionY">tile position y</param>
        /// <param name="tileImageLayerSources">tile image layer sources</param>
        protected abstract void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="imageWidth">image width</param>
        /// <param name="imageHeight">image height</param>
        /// <param name="tileWidth">tile width</param>
        /// <param name="tileHeight">tile height</param>
        /// <param name="tileOverlap">tile overlap</param>
        internal MultiScaleTileSource(int imageWidth, int imageHeight, int tileWidth, int tileHeight, int tileOverlap)
        {
        }
    }

    /// <summary>
    /// C1MultiScaleTileSource
    /// </summary>
    public abstract class C1MultiScaleTileSource : MultiScaleTileSource
    {
        /// <summary>
        /// InitializeCompleted event is fired after initialization completed.
        /// </summary>
        public event EventHandler InitializeCompleted;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="imageWidth">image width</param>
        /// <param name="imageHeight">image height</param>
        /// <param name="tileWidth">tile width</param>
        /// <param name="tileHeight">tile height</param>
        /// <param name="tileOverlap">tile overlap</param>
        protected C1MultiScaleTileSource(int imageWidth, int imageHeight, int tileWidth, int tileHeight, int tileOverlap)
            : base(imageWidth, imageHeight, tileWidth, tileHeight, tileOverlap)
        {
            // Only the tile size is kept here.
            this.TileHeight = tileHeight;
            this.TileWidth = tileWidth;
        }

        /// <summary>
        /// Gets tile width
        /// </summary>
        public int TileWidth { get; private set; }

        /// <summary>
        /// Gets tile height.
        /// </summary>
        public int TileHeight { get; private set; }

        /// <summary>
        ///  Gets or sets the CurrentCulture.
        /// </summary>
        internal CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets uri.
        /// </summary>
        /// <param name="level">level</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>uri</returns>
        internal Uri InternalGetTileLayers(int level, int x, int y)
        {
            // Only the first source added is returned. The result is null when none is added or
            // when the first is not a Uri.
            IList<object> tileImageLayerSources = new List<object>();
            this.GetTileLayers(level, x, y, tileImageLayerSources);

            return tileImageLayerSources.FirstOrDefault() as Uri;
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        public virtual void Initialize()
        {
            this.RaiseInitializeCompleted();
        }

        /// <summary>
        /// Raise <see cref="InitializeCompleted"/> event.
        /// </summary>
        protected void RaiseInitializeCompleted()
        {
            // With no handlers attached, raising does nothing.
            if (this.InitializeCompleted != null)
            {
                this.InitializeCompleted(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// QuadTreeTileSource
    /// </summary>
    public abstract class QuadTreeTileSource : C1MultiScaleTileSource
    {
        /// <summary>
        /// In this composite format, {0} receives the position of the quadkey's last digit in
        /// QuadCode and {1} receives the quadkey.
        /// </summary>
        private string UriFormat { get; set; }

        /// <summary>
        /// Gets Quadkey.
        /// </summary>
        protected string QuadCode { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uriFormat">uri format</param>
        /// <param name="code">quadkey</param>
        /// <param name="size">size</param>
        /// <param name="tileSize">tile size</param>
        protected QuadTreeTileSource(string uriFormat, string code, int size, int tileSize)
            : base(size, size, tileSize, tileSize, 0)
        {
            this.UriFormat = uriFormat;
            this.QuadCode = code;
        }

        /// <summary>
        /// Get tile layers.
        /// </summary>
        /// <param name="tileLevel">tile level</param>
        /// <param name="tilePositionX">tile position x</param>
        /// <param name="tilePositionY">tile position y</param>
        /// <param name="tileImageLayerSources">tile image layer sources</param>
        protected override void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources)
        {
            // Levels of 8 or below add no tile, so InternalGetTileLayers returns null for them.
            // The guard also ensures the quadkey has at least one digit for the last-character
            // lookup.
            if (tileLevel <= 8)
            {
                return;
            }

            string quadKey = (string)QuadTreeCodify(tileLevel - 8, tilePositionX, tilePositionY, this.QuadCode);
            tileImageLayerSources.Add(new Uri(string.Format(CultureInfo.InvariantCulture, this.UriFormat, this.QuadCode.IndexOf(quadKey[quadKey.Length - 1]), quadKey)));
        }

        /// <summary>
        /// Code transition.
        /// </summary>
        /// <param name="level">level</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="cod">quadkey</param>
        /// <returns>quadkey</returns>
        internal static string QuadTreeCodify(int level, int x, int y, string cod)
        {
            string quadKey = string.Empty;

            // Each step takes one bit of x and one of y, highest first, forming an index from 0 to
            // 3 into cod (the x bit counts 2, the y bit counts 1). Example: level 2, x 1, y 0 with
            // cod "0213" gives indices 0 then 2, so the key is "01". A level of 0 or less gives an
            // empty key.
            for (int i = level; i > 0; i--)
            {
                quadKey += cod[(((x >> (i - 1)) << 1) & 2) | ((y >> (i - 1)) & 1)].ToString();
            }
            return quadKey;
        }
    }

    /// <summary>
    /// VirtualEarthSource
    /// </summary>
    public abstract class VirtualEarthSource : QuadTreeTileSource
    {
        /// <summary>
        /// Placeholders: {0} is the map style, {1} the key and {2} the culture name.
        /// </summary>
        private const string ResetImageryServiceUri = "https://dev.virtualearth.net/REST/v1/Imagery/Metadata/{0}?output=json&key={1}&c={2}";
        /// <summary>
        /// Stays null until metadata is fetched and parsed. While it is null, tiles come from the
        /// fixed UriFormat.
        /// </summary>
        private ImageryMetadataResult _imageryMetadataResult;

        /// <summary>
        /// VirtualEarthSource
        /// </summary>
        /// <param name="uriFormat">uri format</param>
        /// <param name="key">key</param>
        protected VirtualEarthSource(string uriFormat, string key)
            : this(uriFormat)
        {
            this.ApplicationId = key;
        }

        /// <summary>
        /// VirtualEarthSource
        /// </summary>
        /// <param name="uriFormat">uri format</param>
        protected VirtualEarthSource(string uriFormat)
            : base(uriFormat, "0213", 134217728, 256)
        {
            this.Culture = new CultureInfo("en-US");
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the map style.
        /// </summary>
        /// <value>The map style.</value>
        protected MapStyle MapStyle { get; set; }

        /// <summary>
        /// Initialize.
        /// </summary>
        public override void Initialize()
        {
            // Without a key no request is made, and tiles use the fixed format.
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
            if (string.IsNullOrEmpty(this.ApplicationId))
            {
                this.RaiseInitializeCompleted();
                return;
            }

            string requestUrl = string.Format(ResetImageryServiceUri, this.MapStyle, this.ApplicationId, Culture.Name);

            var httpClient = new Windows.Web.Http.HttpClient();

            try
            {
                var task = httpClient.GetBufferAsync(new Uri(requestUrl, UriKind.Absolute)).AsTask();

                // Wait blocks the calling thread until the request finishes. A failed request
                // throws here and is caught below.
                task.Wait();

                if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                {
                    var buffer = task.Result;

                    if (buffer != null)
                    {
                        byte[] bytes = new byte[buffer.Length];

                        Windows.Storage.Streams.DataReader.FromBuffer(buffer).ReadBytes(bytes);

                        this.GetResetImageryMetadata(bytes);
                    }
                }

                // InitializeCompleted is raised on success, when no buffer arrives, and on any
                // exception.
                this.RaiseInitializeCompleted();
            }
            catch (Exception)
            {
                this.RaiseInitializeCompleted();
            }
        }

        private void GetResetImageryMetadata(byte[] buffer)
        {
            using (var stream = new System.IO.MemoryStream(buffer))
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ResponseSummary));
                var value = serializer.ReadObject(stream) as ResponseSummary;

                // Only the first resource of the first resource set is used. A null response or
                // empty arrays throw before the assignment, which leaves the field unassigned.
                this._imageryMetadataResult = value.ResourceSets[0].Resources[0];
            }
        }

        /// <summary>
        /// Get tile layers.
        /// </summary>
        /// <param name="tileLevel">tile level</param>
        /// <param name="tilePositionX">tile position x</param>
        /// <param name="tilePositionY">tile position y</param>
        /// <param name="tileImageLayerSources">tile image layer sources</param>
        protected override void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources)
        {
            if (_imageryMetadataResult == null)
            {
                base.GetTileLayers(tileLevel, tilePositionX, tilePositionY, tileImageLayerSources);
                return;
            }

            // Same level rule as the base: no tile at level 8 or below.
            if (tileLevel <= 8)
            {
                return;
            }

            // https://msdn.microsoft.com/en-us/library/ff701716.aspx
            string url = _imageryMetadataResult.ImageUrl;
            string quadKey = (string)QuadTreeCodify(tileLevel - 8, tilePositionX, tilePositionY, QuadCode);
            // The subdomain is chosen by the position (0–3) of the quadkey's last digit in
            // QuadCode, indexing the service's list directly.
            url = url.Replace("{subdomain}", _imageryMetadataResult.ImageUrlSubdomains[QuadCode.IndexOf(quadKey[quadKey.Length - 1])]);
            url = url.Replace("{quadkey}", quadKey);
            url = url.Replace("{culture}", Culture.Name);
            // The {token} placeholder receives the access key.
            url = url.Replace("{token}", ApplicationId);
            tileImageLayerSources.Add(new Uri(url));
        }
    }

    /// <summary>
    /// VirtualEarthRoadSource
    /// </summary>
    public class VirtualEarthRoadSource : VirtualEarthSource
    {
        /// <summary>
        /// UriFormat
        /// </summary>
        public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/r{1}.png?g=1769";

        /// <summary>
        /// Constructor
        /// </summary>
        public VirtualEarthRoadSource()
            : base(UriFormat)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">key</param>
        public VirtualEarthRoadSource(string key)
            : base(UriFormat, key)
        {
            // MapStyle names the imagery requested from the metadata service.
            this.MapStyle = MapStyle.Road;
        }
    }

    /// <summary>
    /// VirtualEarthAerialSource
    /// </summary>
    public class VirtualEarthAerialSource : VirtualEarthSource
    {
        /// <summary>
        /// UriFormat
        /// </summary>
        public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/a{1}.png?g=1769";

        /// <summary>
        /// Constructor
        /// </summary>
        public VirtualEarthAerialSource()
            : base(UriFormat)
        {
            this.MapStyle = MapStyle.Aerial;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">key</param>
        public VirtualEarthAerialSource(string key)
            : base(UriFormat, key)
        {
            // Selects aerial imagery for the metadata request.
            this.MapStyle = MapStyle.Aerial;
        }
    }

    /// <summary>
    /// VirtualEarthHybridSource
    /// </summary>
    public class VirtualEarthHybridSource : VirtualEarthSource
    {
        /// <summary>
        /// UriFormat
        /// </summary>
        public static string UriFormat = "http://ecn.t{0}.tiles.virtualearth.net/tiles/h{1}.png?g=1769";

        /// <summary>
        /// Constructor
        /// </summary>
        public VirtualEarthHybridSource()
            : base(UriFormat)
        {
            this.MapStyle = MapStyle.AerialWithLabels;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">key</param>
        public VirtualEarthHybridSource(string key)
            : base(UriFormat, key)
        {
            // Selects aerial imagery with labels for the metadata request.
            this.MapStyle = MapStyle.AerialWithLabels;
        }
    }
}
