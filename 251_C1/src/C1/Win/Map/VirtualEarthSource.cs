/*
 * Supplies tile addresses from an online imagery service by implementing ITileSource. Setting
 * ApplicationId, directly or through the keyed constructor, drops any cached metadata and starts
 * an asynchronous metadata request. The JSON reply becomes an ImageryMetadataResult, which then
 * supplies tile size, subdomains and the URL template. GetTile fills that template for each tile
 * with a subdomain, a quadkey built from level, x and y, the Culture and the key. Until metadata
 * arrives, tiles are 256 pixels and UriFormat is empty, and the shown subclasses use a built-in
 * template when no key is set.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Net.Http;
using C1.FlexMap;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Base class for virtual earth map source.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class VirtualEarthSource : NotifyObject, ITileSource
    {
        private const string IMAGEMETADATAURI = "https://dev.virtualearth.net/REST/v1/Imagery/Metadata/{0}?output=json&key={1}&c={2}";
        private const string DEFAULTCULTURE = "en-US";

        /// <summary>
        /// Fallback subdomain list that GetTile uses until metadata has been received.
        /// </summary>
        private readonly string[] _subdomainRef = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
        private string _appId;
        private ImageryMetadataResult _imageData;
        private string _culture = DEFAULTCULTURE;

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthSource"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        protected VirtualEarthSource(string key) 
        {
            this.ApplicationId = key;
            this.RequestMetadata();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthSource"/> class.
        /// </summary>
        protected VirtualEarthSource()
        {
            this.RequestMetadata();
        }
        #endregion

        #region ITileSource
        int ITileSource.TileWidth
        {
            // 256 pixels while there is no metadata; afterwards, the size reported by the service.
            get { return (this._imageData == null ? 256 : this._imageData.ImageWidth); }
        }

        int ITileSource.TileHeight
        {
            get { return (this._imageData == null ? 256 : this._imageData.ImageHeight); }
        }

        void ITileSource.GetTile(int level, int x, int y, out string uri, out object stream)
        {
            stream = null;
            uri = null;

            // No URI is produced when the template is null or empty. The base returns empty while
            // a keyed source waits for metadata, and null without a key, which the shown
            // subclasses replace with their own template.
            if (string.IsNullOrEmpty(this.UriFormat))
                return;

            string[] domains = _imageData != null ? _imageData.ImageUrlSubdomains : _subdomainRef;
            // C# binds * and + tighter than ^, so this computes (y*2) XOR (level + x). For y=3,
            // level=2, x=1 this gives 6 XOR 3 = 5, and 5 % 8 = 5 selects the sixth fallback
            // subdomain; Math.Abs keeps a negative remainder from becoming an index.
            int dindex = Math.Abs((y * 2 ^ level + x) % domains.Length);
            string domain = domains[dindex];
            uri = this.UriFormat
                .Replace("{subdomain}", domain)
                .Replace("{quadkey}", this.GetQuadKey(level, x, y))
                .Replace("{culture}", this.Culture)
                .Replace("{token}", this.ApplicationId);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Requests the image metadata when an application id is set.
        /// </summary>
        internal void RequestMetadata()
        {
            if (!string.IsNullOrEmpty(this.ApplicationId))
            {
                this.FetchMetadata();
            }
        }

        /// <summary>
        /// Asynchronously Get the image metada from virtual earth.
        /// </summary>
        private async void FetchMetadata()
        {
            try
            {
                if (String.IsNullOrEmpty(ApplicationId))
                {
                    NotifyChanges();
                    return;
                }

                // The map style, key and current culture are formatted into the metadata request;
                // a later Culture change does not repeat this request.
                string url = string.Format(IMAGEMETADATAURI, this.MapStyle, ApplicationId, Culture);

                using (var httpClient = new HttpClient())
                {
                    try
                    {
                        string metadata = await httpClient.GetStringAsync(new Uri(url));
                        if (!string.IsNullOrEmpty(metadata))
                        {
                            this.ExtractMetadata(Encoding.UTF8.GetBytes(metadata));
                        }
                    }
                    finally
                    {
                        // Runs whether the download and parse succeed or fail, so listeners are
                        // told to redraw either way. Any exception then reaches the empty outer
                        // catch, since an async void method has no caller to receive it.
                        NotifyChanges();                        
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Extracts the metadata from the response.
        /// </summary>
        /// <param name="data">The data.</param>
        private void ExtractMetadata(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ResponseSummary));
                ResponseSummary rs = serializer.ReadObject(ms) as ResponseSummary;
                // Only the first resource of the first resource set is kept. A reply that does not
                // deserialize to ResponseSummary, or has empty sets, throws here and the exception
                // is swallowed by FetchMetadata.
                this._imageData = rs.ResourceSets[0].Resources[0];
            }
        }

        private string GetQuadKey(int level, int x, int y)
        {
            string tileID = "";
            // Emits one digit per level, from the most significant bit down, each digit being 2 ×
            // the y bit + the x bit. For level 3, x=5 (101) and y=3 (011), the digits are 1, 2 and
            // 3, giving "123"; level 0 or below gives an empty string.
            for (int i = level - 1; i >= 0; i--)
                tileID += (((((y >> i) & 1) << 1) + ((x >> i) & 1))).ToString();		// binary to quadtree
            return tileID;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the culture for this tile source.
        /// </summary>
        [
        C1Description("VirtualEarthSource.Culture", "Gets or sets the culture for this tile source."),
        C1Category("Misc"),
        DefaultValue(DEFAULTCULTURE),
        NotifyParentProperty(true)
        ]
        public string Culture
        {
            get
            {
                return this._culture;
            }
            set
            {
                if (this._culture == value)
                {
                    return;
                }
                // Only notifies: the next GetTile calls pick up the new culture, and no new
                // metadata is fetched.
                this._culture = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the api key used to authenticate with the Virtual earth service.
        /// </summary>
        /// <value>
        /// The application ID.
        /// </value>
        public string ApplicationId
        {
            get { return this._appId; }
            set
            {
                if (this._appId != value)
                {
                    this._appId = value;
                    // Dropping the old metadata makes tile size fall back to 256 and UriFormat
                    // empty until metadata for the new key arrives. This setter reports no change
                    // itself; FetchMetadata notifies when it finishes, and a null or empty key
                    // starts no request.
                    this._imageData = null;
                    this.RequestMetadata();
                }
            }
        }

        ///<summary>
        /// Gets the maps style.
        ///</summary>
        protected abstract MapStyle MapStyle { get; }

        /// <summary>
        /// Gets the uri format for this source.
        /// </summary>
        protected virtual string UriFormat
        {
            // Null without a key, empty while metadata is pending, and otherwise the URL template
            // returned by the service.
            get { return (!string.IsNullOrEmpty(this.ApplicationId) ? (_imageData == null ? "" : this._imageData.ImageUrl) : null); }
        }
        #endregion
    }
}
