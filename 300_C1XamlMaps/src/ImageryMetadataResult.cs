namespace C1.Xaml.Maps
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// ImageryMetadataResult
    /// </summary>
    [DataContract(Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1", Name = "ImageryMetadata")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageryMetadataResult
    {
        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        [DataMember(Name = "imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the image URL subdomains.
        /// </summary>
        [DataMember(Name = "imageUrlSubdomains")]
        public string[] ImageUrlSubdomains { get; set; }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        [DataMember(Name = "imageWidth")]
        public int ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        [DataMember(Name = "imageHeight")]
        public int ImageHeight { get; set; }

        /// <summary>
        /// Gets or sets the vintage start.
        /// </summary>
        [DataMember(Name = "vintageStart")]
        public string VintageStart { get; set; }

        /// <summary>
        /// Gets or sets the vintage end.
        /// </summary>
        [DataMember(Name = "vintageEnd")]
        public string VintageEnd { get; set; }

        /// <summary>
        /// Gets or sets the zoom min.
        /// </summary>
        [DataMember(Name = "zoomMin")]
        public int ZoomMin { get; set; }

        /// <summary>
        /// Gets or sets the zoom max.
        /// </summary>
        [DataMember(Name = "zoomMax")]
        public int ZoomMax { get; set; }
    }

    /// <summary>
    /// ImageryMetadataResponse
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImageryMetadataResult))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageryMetadataResponse
    {
        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        [DataMember(Name = "resources", EmitDefaultValue = false)]
        public ImageryMetadataResult[] Resources { get; set; }

        /// <summary>
        /// Gets or sets the estimated total.
        /// </summary>
        [DataMember(Name = "estimatedTotal", EmitDefaultValue = false)]
        public long EstimatedTotal { get; set; }
    }

    /// <summary>
    /// ResponseSummary
    /// </summary>
    [DataContract]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ResponseSummary
    {
        /// <summary>
        /// Gets or sets the authentication result code.
        /// </summary>
        [DataMember(Name = "authenticationResultCode")]
        public string AuthenticationResultCode { get; set; }

        /// <summary>
        /// Gets or sets the brand logo URI.
        /// </summary>
        [DataMember(Name = "brandLogoUri")]
        public string BrandLogoUri { get; set; }

        /// <summary>
        /// Gets or sets the copy right.
        /// </summary>
        [DataMember(Name = "copyright")]
        public string CopyRight { get; set; }

        /// <summary>
        /// Gets or sets the resource sets.
        /// </summary>
        [DataMember(Name = "resourceSets")]
        public ImageryMetadataResponse[] ResourceSets { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        [DataMember(Name = "statusCode")]
        public int StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the status description.
        /// </summary>
        [DataMember(Name = "statusDescription")]
        public string StatusDescription { get; set; }

        /// <summary>
        /// Gets or sets the trace id.
        /// </summary>
        [DataMember(Name = "traceId")]
        public string TraceId { get; set; }
    }
}
