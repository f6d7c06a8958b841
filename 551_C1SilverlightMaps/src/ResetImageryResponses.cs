using System.Runtime.Serialization;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Imagery metadata results
    /// </summary>
    [DataContract(Name = "ImageryMetadata", Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1")]
    public class ImageryMetadataResult
    {
        /// <summary>
        /// Gets or sets the imagery URL.
        /// </summary>
        /// <value>
        /// The imagery URL.
        /// </value>
        [DataMember(Name="imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the imagery URL subdomains.
        /// </summary>
        /// <value>
        /// The imagery URL subdomains.
        /// </value>
        [DataMember(Name="imageUrlSubdomains")]
        public string[] ImageUrlSubdomains { get; set; }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        /// <value>
        /// The width of the image.
        /// </value>
        [DataMember(Name="imageWidth")]
        public int ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        /// <value>
        /// The height of the image.
        /// </value>
        [DataMember(Name="imageHeight")]
        public int ImageHeight { get; set; }

        /// <summary>
        /// Gets or sets the vintage start.
        /// </summary>
        /// <value>
        /// The vintage start.
        /// </value>
        [DataMember(Name="vintageStart")]
        public string VintageStart { get; set; }

        /// <summary>
        /// Gets or sets the vintage end.
        /// </summary>
        /// <value>
        /// The vintage end.
        /// </value>
        [DataMember(Name="vintageEnd")]
        public string VintageEnd { get; set; }

        /// <summary>
        /// Gets or sets the minimum zoom value.
        /// </summary>
        /// <value>
        /// The minimum zoom value.
        /// </value>
        [DataMember(Name="zoomMin")]
        public int ZoomMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum zoom value.
        /// </summary>
        /// <value>
        /// The maximum zoom value.
        /// </value>
        [DataMember(Name="zoomMax")]
        public int ZoomMax { get; set; }
    }

    /// <summary>
    /// Imagery metadata responses
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImageryMetadataResult))]
    public class ImageryMetadataResponse
    {
        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>
        /// The resources.
        /// </value>
        [DataMember(Name="resources", EmitDefaultValue=false)]
        public ImageryMetadataResult[] Resources { get; set; }

        /// <summary>
        /// Gets or sets the estimated total value.
        /// </summary>
        /// <value>
        /// The estimated total value.
        /// </value>
        [DataMember(Name="estimatedTotal", EmitDefaultValue=false)]
        public long EstimatedTotal { get; set; }
    }

    /// <summary>
    /// Response summaries
    /// </summary>
    [DataContract]
    public class ResponseSummary
    {
        /// <summary>
        /// Gets or sets the authentication result code.
        /// </summary>
        /// <value>
        /// The authentication result code.
        /// </value>
        [DataMember(Name="authenticationResultCode")]
        public string AuthenticationResultCode { get; set; }

        /// <summary>
        /// Gets or sets the brand logo URI.
        /// </summary>
        /// <value>
        /// The brand logo URI.
        /// </value>
        [DataMember(Name="brandLogoUri")]
        public string BrandLogoUri { get; set; }

        /// <summary>
        /// Gets or sets the copy right.
        /// </summary>
        /// <value>
        /// The copy right.
        /// </value>
        [DataMember(Name="copyright")]
        public string CopyRight { get; set; }

        /// <summary>
        /// Gets or sets the resource sets.
        /// </summary>
        /// <value>
        /// The resource sets.
        /// </value>
        [DataMember(Name="resourceSets")]
        public ImageryMetadataResponse[] ResourceSets { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        [DataMember(Name="statusCode")]
        public int StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the status description.
        /// </summary>
        /// <value>
        /// The status description.
        /// </value>
        [DataMember(Name="statusDescription")]
        public string StatusDescription { get; set; }

        /// <summary>
        /// Gets or sets the trace id.
        /// </summary>
        /// <value>
        /// The trace id.
        /// </value>
        [DataMember(Name="traceId")]
        public string TraceId { get; set; }        
    }
}
