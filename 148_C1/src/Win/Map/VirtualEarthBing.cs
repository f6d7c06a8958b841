/*
 * These data contracts mirror the JSON that the Bing Maps REST imagery metadata call returns.
 * ResponseSummary is the root, its ResourceSets hold Resources arrays, and each resource is an
 * ImageryMetadataResult. VirtualEarthSource keeps only the first resource of the first set, then
 * uses its image URL, subdomains and tile size to build tile requests. Each DataMember name gives
 * the JSON key for its property.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.Win.Map
{
	#region BingImageryServices
	[DataContract(Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1", Name = "ImageryMetadata")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageryMetadataResult
	{
		/// <summary>
		/// VirtualEarthSource fills this URL's {subdomain}, {quadkey}, {culture} and {token}
		/// placeholders in GetTile.
		/// </summary>
		[DataMember(Name = "imageUrl")]
		public string ImageUrl { get; set; }
		/// <summary>
		/// Picked from by an index derived from the tile's level and position, in place of the
		/// built-in list "0" to "7" once metadata has arrived.
		/// </summary>
		[DataMember(Name = "imageUrlSubdomains")]
		public string[] ImageUrlSubdomains { get; set; }
		/// <summary>
		/// Used as the tile width and height, with 256 as the fallback when no metadata has been
		/// loaded.
		/// </summary>
		[DataMember(Name = "imageWidth")]
		public int ImageWidth { get; set; }
		[DataMember(Name = "imageHeight")]
		public int ImageHeight { get; set; }
		[DataMember(Name = "vintageStart")]
		public string VintageStart { get; set; }
		[DataMember(Name = "vintageEnd")]
		public string VintageEnd { get; set; }
		[DataMember(Name = "zoomMin")]
		public int ZoomMin { get; set; }
		[DataMember(Name = "zoomMax")]
		public int ZoomMax { get; set; }
	}
	[DataContract]
	[KnownType(typeof(ImageryMetadataResult))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageryMetadataResponse
	{
		/// <summary>
		/// With EmitDefaultValue false, a null Resources array or a zero EstimatedTotal is left out
		/// when serializing.
		/// </summary>
		[DataMember(Name = "resources", EmitDefaultValue = false)]
		public ImageryMetadataResult[] Resources { get; set; }
		[DataMember(Name = "estimatedTotal", EmitDefaultValue = false)]
		public long EstimatedTotal { get; set; }
	}
	[DataContract]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResponseSummary
	{
		[DataMember(Name = "authenticationResultCode")]
		public string AuthenticationResultCode { get; set; }
		[DataMember(Name = "brandLogoUri")]
		public string BrandLogoUri { get; set; }
		[DataMember(Name = "copyright")]
		public string CopyRight { get; set; }
		/// <summary>
		/// Only element 0 is read, and only when it and its Resources are non-null and non-empty.
		/// </summary>
		[DataMember(Name = "resourceSets")]
		public ImageryMetadataResponse[] ResourceSets { get; set; }
		[DataMember(Name = "statusCode")]
		public int StatusCode { get; set; }
		[DataMember(Name = "statusDescription")]
		public string StatusDescription { get; set; }
		[DataMember(Name = "traceId")]
		public string TraceId { get; set; }
	}
	#endregion
}
