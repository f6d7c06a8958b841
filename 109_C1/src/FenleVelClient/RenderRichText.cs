/*
 * A render object that holds rich text as an RTF string, filled from the Rtf property, a file or a
 * stream, together with a DetectUrls flag. The raw field is serialized through the private
 * SerializeRtf property, which skips the wrapping that the public setter applies. Like
 * RenderTextBase, it sets the lowest bit of the base au value, reports SplitIfNeeded, supplies a
 * default width and refuses an auto width.
 */
using System; using System.Xml; 

namespace C1.FenleVelClient
{
		internal class RenderRichText : RenderObject
	{
		private string rtf;
		
		[System.Xml.Serialization.XmlAttribute( "DetectUrls" )]
		[System.ComponentModel.DefaultValue( false )]
		private bool detectUrls;
		
		public RenderRichText() : this( (C1PrintDocument)null )
		{
		}
		
		public RenderRichText( string rtf, Style style ) : this( (C1PrintDocument)null, rtf, style )
		{
		}
		
		public RenderRichText( string rtf ) : this( (C1PrintDocument)null, rtf )
		{
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderRichText( C1PrintDocument document ) : base( document )
		{
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderRichText( C1PrintDocument document, string rtf, Style style ) : this( document )
		{
			Rtf = rtf;
			if(  style != null  )
				Style.br( style );
		}
		
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public RenderRichText( C1PrintDocument document, string rtf ) : this( document, rtf, (Style)null )
		{
		}
		
		/// <summary>
		/// Reads and writes the field as it is, so a deserialized value is not wrapped again.
		/// </summary>
		[System.Xml.Serialization.XmlElement( "Rtf" )]
		private string SerializeRtf {
			get {
				return rtf;
			}
			set {
				rtf = value;
			}
		}
		
		protected override int au()
		{
			return base.au() | 1;
		}
		
		protected override SplitBehaviorEnum av()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}
		
		protected override Unit at()
		{
			return new Unit( (LengthBase)LengthRef.ho.o() );
		}
		
		/// <summary>
		/// The width is checked before the base p runs, so an auto width throws and the base never
		/// sees it.
		/// </summary>
		protected override void p( Unit width )
		{
			if(  width.IsAuto  )
				throw new Exception(  "MS RichEdit control doesn't give an ability to support AutoWidth."  );
			base.p( width );
		}
		
		/// <summary>
		/// Copies rtf and detectUrls directly, again without the setter's wrapping.
		/// </summary>
		public override void m( RenderObject source, bool A_1, bool A_2, bool A_3, bool A_4, bool A_5, bool A_6 )
		{
			RenderRichText other;
			
			base.m( source, A_1, A_2, A_3, A_4, A_5, A_6 );
			other = source as RenderRichText;
			if(  other != null  )
			{
				rtf = other.rtf;
				detectUrls = other.detectUrls;
			}
		}
		
		public void ao( string fileName )
		{
			ds( fileName, System.Windows.Forms.RichTextBoxStreamType.RichText );
		}
		
		/// <summary>
		/// Reads the whole file as text straight into rtf, so the Rtf setter's wrapping is not
		/// applied. FileMode.Open requires the file to already exist.
		/// </summary>
		public void ds( string fileName, System.Windows.Forms.RichTextBoxStreamType streamType )
		{
			using(  System.IO.FileStream stream = new System.IO.FileStream( fileName, System.IO.FileMode.Open  )  )
			{
				using(  System.IO.StreamReader reader = new System.IO.StreamReader( stream  )  )
					rtf = reader.ReadToEnd();
			}
		}
		
		public void dr( System.IO.Stream stream )
		{
			dt( stream, System.Windows.Forms.RichTextBoxStreamType.RichText );
		}
		
		/// <summary>
		/// Disposing the reader also closes the caller's stream.
		/// </summary>
		public void dt( System.IO.Stream stream, System.Windows.Forms.RichTextBoxStreamType streamType )
		{
			using(  System.IO.StreamReader reader = new System.IO.StreamReader( stream  )  )
				rtf = reader.ReadToEnd();
		}
		
				public bool HasRtf {
			get {
				return rtf != null && rtf.Length > 0;
			}
		}
		
				public string Rtf {
			get {
				if(  rtf != null  )
					return rtf;
				return string.Empty;
			}
			// Trailing characters at or below a space are skipped to find the last real character.
			// The value is kept only if it starts with {\rtf and that last character is }. For
			// example, "{\rtf1 hi}\r\n" is kept as given, while "hi" becomes "{\rtf1hi}".
			set {
				int last;
				
				last = 0;
				last = value.Length - 1;
				while(  last >= 0 && value[ last ] <= ' '  )
					last--;
				if(  !value.StartsWith(  "{\\rtf"  ) || last < 0 || value[ last ] != '}'  )
					value = "{\\rtf1" + value + "}";
				rtf = value;
			}
		}
		
				public bool DetectUrls {
			get {
				return detectUrls;
			}
			set {
				detectUrls = value;
			}
		}
	}
}
