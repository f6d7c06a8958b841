/*
 * Data contract types that a DataContract serializer can fill from a response whose root carries
 * status fields and nested resource sets, each listing imagery metadata entries. Data flows from
 * ResponseSummary through ResourceSets (ImageryMetadataResponse) to Resources
 * (ImageryMetadataResult). Each DataMember Name gives the exact key that is read or written, so
 * renaming a property leaves the wire format alone but editing a Name string changes it.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.Win.Map
{
	[DataContract(Namespace = "http://schemas.microsoft.com/search/local/ws/rest/v1", Name = "ImageryMetadata")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageryMetadataResult
	{
		[DataMember(Name = "imageUrl")]
		public string ImageUrl { get; set; }

		[DataMember(Name = "imageUrlSubdomains")]
		public string[] ImageUrlSubdomains { get; set; }

		[DataMember(Name = "imageWidth")]
		public int ImageWidth { get; set; }

		[DataMember(Name = "imageHeight")]
		public int ImageHeight { get; set; }

		/// <summary>
		/// The vintage bounds are kept as plain strings, so no date parsing happens while
		/// deserializing.
		/// </summary>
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
		/// With EmitDefaultValue false, a null array or a zero total is left out when serializing;
		/// on reading, an absent key leaves the property at its default.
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

		[DataMember(Name = "resourceSets")]
		public ImageryMetadataResponse[] ResourceSets { get; set; }

		[DataMember(Name = "statusCode")]
		public int StatusCode { get; set; }

		[DataMember(Name = "statusDescription")]
		public string StatusDescription { get; set; }

		[DataMember(Name = "traceId")]
		public string TraceId { get; set; }
	}
}
