using System;
using System.Runtime.Serialization.Json;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Wraper around the virtual earth map source.
    /// </summary>
    public class VirtualEarthAerialSource : VirtualEarthSource 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
        /// </summary>
        public VirtualEarthAerialSource()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthAerialSource"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public VirtualEarthAerialSource(string key)
            : base(key)
        { }

        ///<summary>
        /// Gets the maps style.
        ///</summary>
        protected override MapStyle MapStyle
        {
            get { return MapStyle.Aerial; }
        }

        /// <summary>
        /// Gets the uri format for this source.
        /// </summary>
        protected override string UriFormat
        {
            get
            {
                // base.UriFormat is null only when no ApplicationId is set. In that case this
                // fixed pattern supplies keyless aerial tile URLs, and GetTile fills in the
                // subdomain, quadkey and culture.
                return base.UriFormat ??
                    "http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/a{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
            }
        }
    }

    /// <summary>
    /// Wraper around the virtual earth map source.
    /// </summary>
    public class VirtualEarthRoadSource : VirtualEarthSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
        /// </summary>
        public VirtualEarthRoadSource()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthRoadSource"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public VirtualEarthRoadSource(string key)
            : base(key)
        { }
    
        ///<summary>
        /// Gets the maps style.
        ///</summary>
        protected override MapStyle MapStyle
        {
            get { return MapStyle.Road; }
        }

        /// <summary>
        /// Gets the uri format for this source.
        /// </summary>
        protected override string UriFormat
        {
            get
            {
                // base.UriFormat is null only when no ApplicationId is set. This keyless pattern
                // serves road tiles and differs from the aerial pattern only in the "r" prefix
                // before the quadkey.
                return base.UriFormat ??
                    "http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/r{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
            }
        }
    }

    /// <summary>
    /// Wraper around the Virtual earth map source.
    /// </summary>
    public class VirtualEarthHybridSource : VirtualEarthSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthHybridSource"/> class.
        /// </summary>
        public VirtualEarthHybridSource()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualEarthHybridSource"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public VirtualEarthHybridSource(string key)
            : base(key)
        { }

        ///<summary>
        /// Gets the maps style.
        ///</summary>
        protected override MapStyle MapStyle
        {
            get { return MapStyle.AerialWithLabels; }
        }

        /// <summary>
        /// Gets the uri format for this source.
        /// </summary>
        protected override string UriFormat
        {
            get
            {
                // base.UriFormat is null only when no ApplicationId is set. The "h" prefix selects
                // hybrid tiles in this keyless pattern.
                return base.UriFormat ??
                    "http://ecn.t{subdomain}.tiles.virtualearth.net/tiles/h{quadkey}.jpeg?g=2889&mkt={culture}&shading=hill";
            }
        }
    }
}
