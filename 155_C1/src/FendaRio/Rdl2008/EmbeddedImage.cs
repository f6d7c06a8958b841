/*
 * Serialized embedded image: MIME type plus image bytes stored as a base64 string, decoded on
 * demand into a drawing image.
 */
namespace C1.FendaRio.Rdl2008
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class EmbeddedImage : C1.FenleVel.NamedCollectionItem
	{
        [System.Xml.Serialization.XmlElement("MIMEType")]
		string _MIMEType;

        [System.Xml.Serialization.XmlElement("ImageData")]
		string _imageData;

		public EmbeddedImage()
		{

		}
		#region Import/Export

		/// <summary>
		/// Returns null both for empty data and for data that is not valid base64 or not a readable
		/// image, since every exception is swallowed.
		/// </summary>
		internal System.Drawing.Image GetImage()
		{
			if (string.IsNullOrEmpty(_imageData))
			{
				return null;
			}

			try
			{
				return System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(_imageData)));
			}
			catch
			{
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Copies both fields only when the source is also an EmbeddedImage; any other source
		/// leaves this item unchanged.
		/// </summary>
		public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
		{
			EmbeddedImage ei = source as EmbeddedImage;
			if (ei != null)
			{
				_MIMEType = ei._MIMEType;
				_imageData = ei._imageData;
			}
		}

		public string MIMEType
		{
			get
			{
				return _MIMEType;
			}
			set
			{
				_MIMEType = value;
			}
		}

		public string ImageData
		{
			get
			{
				return _imageData;
			}
			set
			{
				_imageData = value;
			}
		}
	}

}
