/*
 * Edits an img element: width, height, src and alt. ParseSourceNode reads these attributes. On the
 * first parse where either dimension is missing, it opens the image file to fill each missing
 * dimension with the file's pixel size. BuildXml writes all four back, passing src through
 * TryGetLocalPath and asking for removal of any size whose Use flag is off.
 */
using System;
using System.Drawing;
using System.IO;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Tag attributes specific to the img tag.
	/// </summary>
	public class XHTMLImageItem : XHTMLItemBase
	{
		#region Instance Data

		private SizeType _widthType;
		private int _widthValue;
		private SizeType _heightType;
		private int _heightValue;
		private bool _useWidth;
		private bool _useHeight;
		private string _source = string.Empty;		
		private string _alternate = string.Empty;
		/// <summary>
		/// Set once the file lookup has been tried, so later parses never reopen the file; it stays
		/// false while both sizes are given.
		/// </summary>
		private bool _loaded;
		#endregion

		internal XHTMLImageItem(NormeRel editor)
			: base(editor)
		{ }

		public SizeType WidthType
		{
			get { return _widthType; }
			set { _widthType = value; }
		}

		public SizeType HeightType
		{
			get { return _heightType; }
			set { _heightType = value; }
		}

		public int WidthValue
		{
			get { return _widthValue; }
			set { _widthValue = value; }
		}

		public int HeightValue
		{
			get { return _heightValue; }
			set { _heightValue = value; }
		}

		/// <summary>
		/// If set to false, created Image tag will not have WIDTH attribute.
		/// </summary>
		public bool UseWidth
		{
			get { return _useWidth; }
			set { _useWidth = value; }
		}

		/// <summary>
		/// If set to false, created Image tag will not have HEIGHT attribute.
		/// </summary>       
		public bool UseHeight
		{
			get { return _useHeight; }
			set { _useHeight = value; }
		}

		/// <summary>
		/// This value will be set to the SRC attribute.
		/// </summary>
		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}

		/// <summary>
		/// This value will be set to the ALT attribute.
		/// </summary>
		public string Alternate
		{
			get { return _alternate; }
			set { _alternate = value; }
		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLImageItem imageItem = (XHTMLImageItem)item;
			return
				this.Alternate == imageItem.Alternate
				&& this.Source == imageItem.Source
				&& this.UseWidth == imageItem.UseWidth
				&& (!this.UseWidth || (this.WidthType == imageItem.WidthType && this.WidthValue == imageItem.WidthValue))
				&& this.UseHeight == imageItem.UseHeight
				&& (!this.UseHeight || (this.HeightType == imageItem.HeightType && this.HeightValue == imageItem.HeightValue));
		}

		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			System.Xml.XmlAttributeCollection attributes = _sourceNode.Attributes;
			ReadSizeAttribute(attributes, "width", ref _useWidth, ref _widthType, ref _widthValue);
			ReadSizeAttribute(attributes, "height", ref _useHeight, ref _heightType, ref _heightValue);
			_source = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attributes, "src", string.Empty);
			_alternate = C1.Win.Xhtml.XmlNodeHelper.ReadStringAttribute(attributes, "alt", "");

			if (!_loaded)
			{
				// For example, with width="50%" and no height, the file is opened to obtain a
				// height.
				if (!_useWidth || !_useHeight) // no need to call SetDefaultImageSize if both size are defined.
				{
					_loaded = true;
					SetDefaultImageSize();
				}

			}
			
			// Applied after the file lookup, so sizes taken from the file pass through the same
			// minimum of 0.
			CheckMinValue(ref _widthValue, 0);
			CheckMinValue(ref _heightValue, 0);

		}

		protected override void BuildXml()
		{
			base.BuildXml();
			WriteAttribute("width", String.Format("{0:d}{1:s}", _widthValue, (WidthType == SizeType.Percent ? "%" : "")), !_useWidth);
			WriteAttribute("height", String.Format("{0:d}{1:s}", _heightValue, (HeightType == SizeType.Percent ? "%" : "")), !_useHeight);
			string src = TryGetLocalPath(_source);
			// Falls back to the raw source when no local path is returned.
			WriteAttribute("src", src == null ? _source : src, false);
			// alt is written on every build, even when empty.
			WriteAttribute("alt", _alternate, false);
		}

		protected override void SetCustomSelection(C1TextRange range)
		{
			if (range != null)
			{
				try
				{
					range.MoveTo(_sourceNode);
					// Moves the caret to just after the image; any failure is ignored.
					range.Start.MoveTo(range.End);
					range.Select();
				}
				catch (Exception)
				{
				}
			}
		}

		protected override System.Xml.XmlNode GetNodeTemplate()
		{
            System.Xml.XmlDocument doc = _editor.Document;
            string nameSpace = doc.DocumentElement == null ? null : doc.DocumentElement.NamespaceURI;
            return doc.CreateElement("img", nameSpace); 
		}

		/// <summary>
		/// Loads the local image file and sets the default size
		/// </summary>
		private void SetDefaultImageSize()
		{
			string oldDir = Directory.GetCurrentDirectory();
			if (DocumentName != null)
				Directory.SetCurrentDirectory(Path.GetDirectoryName(DocumentName));
			try
			{
				string path = Internal.IO.GetLocalPath(_source);
				// A missing file leaves the sizes as parsed.
				if (File.Exists(path))
				{
					try
					{
						using (System.Drawing.Image tempImage = System.Drawing.Image.FromFile(path))
						{

							// Only a missing dimension takes the file's value. For example, a
							// 640x480 file with width="50%" keeps width at 50 Percent and sets
							// height to 480 Pixel.
							if (!_useWidth)
							{
								_widthValue = tempImage.Width;
								_widthType = SizeType.Pixel;
							}

							if (!_useHeight)
							{
								_heightValue = tempImage.Height;
								_heightType = SizeType.Pixel;
							}
						}
						return;
					}
					catch
					{					
						return;						

					}
				}				
			}
			finally
			{
				if (DocumentName != null)
					Directory.SetCurrentDirectory(oldDir);
			}
		}
	}
}
