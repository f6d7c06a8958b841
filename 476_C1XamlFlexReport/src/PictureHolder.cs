#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Threading.Tasks;
#if WINFORMS
    using C1.Win.BeldaTor;
    using C1.Win.BeldaTor.Serialization;
    // on Windows Forms a report's base folder is a path
    using StorageFolder = System.String;
    // and a picture is a GDI+ image (Image.FromStream reads it)
    using C1ImageHelper = System.Drawing.Image;
#else
    using C1.Xaml.Document;
    using C1.Xaml.Document.Serialization;
    using Windows.Graphics.Imaging;
    using Windows.Storage;
    using Windows.UI.Xaml.Media.Imaging;
#endif

    /// <summary>
    /// Internal object. Represents a picture that could be static, returned by script expression
    /// or url to be loaded at the run-time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PictureHolder : IC1Serializable
    {
        private PictureHolderType _type;
        private string _strValue;
        private C1ImageHelper _image;
        private string _imageName;

        private const string c_propImage = "Image";
        private const string c_propUrl = "Url";
        private const string c_propFile = "File";
        private const string c_propExpression = "Expression";
        private const string c_propSource = "Source";

        internal PictureHolder()
        {
        }

        private struct WriteData
        {
            public byte[] Pixels;
            public Guid EncoderId;
            public int Width;
            public int Height;
        }

#if !WINFORMS // a WinRT bitmap (Windows Forms hands in an Image)
        private static C1ImageHelper WriteWriteableBitmapToImage(WriteableBitmap wb, Guid encoderId)
        {
            // Copies the bitmap's raw pixels out first, so the task below never reads the
            // WriteableBitmap itself.
            byte[] pixels;
            using (var rs = wb.PixelBuffer.AsStream())
            {
                pixels = new byte[rs.Length];
                rs.Read(pixels, 0, pixels.Length);
            }

            var task = new Task<C1ImageHelper>(data =>
            {
                var info = (WriteData)data;
                MemoryStream outs = null;
                try
                {
                    outs = new MemoryStream();
                    var encoder = BitmapEncoder.CreateAsync(info.EncoderId, outs.AsRandomAccessStream()).WaitResult();
                    // Pixels are taken as premultiplied BGRA at 96 DPI with the bitmap's pixel
                    // size; if the buffer length does not match width*height*4, the encoder throws
                    // and the catch returns null.
                    encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied,
                        (uint) info.Width, (uint) info.Height, 96.0, 96.0,
                        info.Pixels);
                    encoder.FlushAsync().AsTask().Wait();
                    return C1ImageHelper.FromStream(outs);
                }
                catch
                {
                    // On failure the stream is disposed here; on success it is handed to
                    // C1ImageHelper.FromStream and stays open.
                    if (outs != null)
                        outs.Dispose();
                    return null;
                }
            }, new WriteData {Pixels = pixels, EncoderId = encoderId, Width = wb.PixelWidth, Height = wb.PixelHeight});
            task.Start();
            task.Wait();
            return task.Result;
        }
#endif


        /// <summary>
        /// An Empty holder writes nothing to a saved layout, so a missing property reads back as
        /// Empty.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return (_type != PictureHolderType.Empty);
        }

        /// <summary>
        /// Compares against the raw value a caller would assign: a C1ImageHelper by reference for
        /// images, null for Empty, and the source text for every string-based kind.
        /// </summary>
        internal bool IsSameAs(object value)
        {
            if (value as PictureHolder == this)
                return true;

            switch (_type)
            {
                case PictureHolderType.Image:
                    var c1i = value as C1ImageHelper;
                    return (_image == c1i);

                case PictureHolderType.Empty:
                    return value == null;

                case PictureHolderType.Expression:
                case PictureHolderType.File:
                case PictureHolderType.Url:
                case PictureHolderType.UnparsedString:
                    if (!(value is string))
                        return false;
                    return ((string)value == _strValue);

                default:
                    return false;
            }
        }


        /// <summary>
        /// This method should be called after each render to clear internally cached image name
        /// </summary>
        internal void AfterRender()
        {
            _imageName = null;
        }

        /// <summary>
        /// Only unparsed strings and expressions lose their cached image, because their result can
        /// change between renders; File, Url and Image keep what was loaded.
        /// </summary>
        internal void ResetValue()
        {
            if (_type == PictureHolderType.UnparsedString || _type == PictureHolderType.Expression)
            {
                _image = null;
                _imageName = null;
            }
        }

        /// <summary>
        ///  Should be called before report page is rendered, since image value could depend on other properties or data.
        /// </summary>
        internal void CalculateValue(BraneLia report, Dictionary dictionary)
        {
            if (_type == PictureHolderType.Empty)
                return;

            // An unparsed string is resolved once, at first render: if it opens as a file or URL,
            // the holder becomes that kind for good; otherwise it is treated as an expression from
            // then on.
            if (_type == PictureHolderType.UnparsedString)
            {
                using (var rnp = ResourceNameParser.Open(_strValue, BraneLia.GetActualBasePath(report)))
                {
                    if (rnp != null)
                    {
                        _type = (rnp is FileNameParser) ? PictureHolderType.File : PictureHolderType.Url;
                        _imageName = null;
                        _image = LoadFromStream(rnp.Stream);
                    }
                    else
                        _type = PictureHolderType.Expression;
                }
            }

            if (_type != PictureHolderType.Expression)
            {
                // Registers a static image in the document dictionary only once per render; the
                // name is the dictionary count before adding, e.g. "3" when three images exist.
                // AfterRender clears the name, so the next render registers it again.
                if (Image != null && string.IsNullOrEmpty(_imageName) && dictionary != null)
                {
                    _imageName = dictionary.Count.ToString();
                    dictionary.Add(new DictionaryImage(_imageName, new C1Image(Image)));
                }

                return;
            }

            // Expression results are never cached across calls; they are always evaluated anew.
            _image = null;
            _imageName = null;

            object evalRes;
            if (report.ScriptContext.Evaluate(_strValue, null, out evalRes))
            {
                var s = evalRes as string;
                var b = evalRes as byte[];

                // A string result is tried first as a file or URL and only then as base64 text; a
                // failed base64 decode is ignored and leaves b as null.
                if (!string.IsNullOrEmpty(s))
                {
                    using (var rnp = ResourceNameParser.Open(s, BraneLia.GetActualBasePath(report)))
                    {
                        if (rnp != null)
                        {
                            _image = LoadFromStream(rnp.Stream);
                            return;
                        }
                    }

                    try
                    {
                        b = Convert.FromBase64String(s);
                    }
                    catch
                    {
                    }
                }

                // A byte[] result, or decoded base64, is loaded here; if nothing loads, _image
                // stays null and the field shows no picture.
                if (b != null)
                    _image = LoadFromByteArray(b);
            }
        }

        internal string StrValue
        {
            get { return _strValue; }
        }

        internal string ImageName
        {
            get { return _imageName; }
        }

        /// <summary>
        /// Copies the source into an existing destination in place and leaves its cached image name
        /// as it was; a null source sets the reference to null.
        /// </summary>
        internal static void Assign(ref PictureHolder dst, PictureHolder src)
        {
            if (dst == null)
            {
                if (src != null)
                    dst = new PictureHolder() { _image = src._image, _type = src._type, _strValue = src._strValue };
            }
            else
            {
                if (src == null)
                    dst = null;
                else
                {
                    dst._image = src._image;
                    dst._type = src._type;
                    dst._strValue = src._strValue;
                }
            }
        }

        /// <summary>
        /// Two nulls are equal; a null with a non-null value is not.
        /// </summary>
        internal static bool IsSameAs(PictureHolder pictureHolder, object v2)
        {
            if (pictureHolder == null && v2 == null)
                return true;
            if (pictureHolder != null && v2 != null)
                return pictureHolder.IsSameAs(v2);
            return false;
        }

        /// <summary>
        /// Copies the source into memory first so the image does not depend on the parser's stream,
        /// which is disposed after this call.
        /// </summary>
        internal static C1ImageHelper LoadFromStream(Stream s)
        {
            var imgStrm = new MemoryStream();
            Utils.CopyStream(s, imgStrm);
            imgStrm.Seek(0, SeekOrigin.Begin);
            try
            {
                return C1ImageHelper.FromStream(imgStrm);
            }
            catch
            {
                imgStrm.Dispose();
                return null;
            }
        }

        internal static C1ImageHelper LoadFromByteArray(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            var offs = 0;
            // Data that begins with 0x15 0x1C and is at least 80 bytes long has a header that is
            // skipped: the scan from offset 78 looks for the bytes 0x42 0x4D, and if they are not
            // found, decoding starts at offset 135.
            if (data[0] == 0x15 && data[1] == 0x1C
                && data.Length >= 80)
            {
                offs = 78;
                for (; offs < data.Length - 1; offs++)
                {
                    const char c1 = (char)0x42;
                    const char c2 = (char)0x4D;
                    if (data[offs] == c1 && data[offs + 1] == c2)
                        break;
                }
                if (!(data[offs] == 0x42 && data[offs + 1] == 0x4D))
                    offs = 135;
            }
            // The image is built from the bytes after the offset; if they do not decode, null is
            // returned instead of throwing.
            var imgStrm = new MemoryStream(data, offs, data.Length - offs);
            try
            {
                return C1ImageHelper.FromStream(imgStrm);
            }
            catch
            {
                imgStrm.Dispose();
                return null;
            }
        }

        public override string ToString()
        {
            if (_type == PictureHolderType.Image)
            {
                if (_image == null)
                    return Strings.GetNoneInBrackets();
                return Strings.GetPictureInBrackets();
            }
            return _strValue;
        }

        internal C1ImageHelper Image
        {
            get
            {
                return _image;
            }
        }

        /// <summary>
        /// Type of image assigned
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PictureHolderType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Returnes a new instance of the PictureHolder filled in from the specified parameter.
        /// </summary>
        /// <param name="value">Image or expression</param>
        /// <param name="basePath">Base path to resolve relative paths.</param>
        /// <returns>New PictureHolder instance.</returns>
        public static PictureHolder FromObject(object value, StorageFolder basePath)
        {
            if (value == null)
                return new PictureHolder();

            var i = value as C1ImageHelper;
            if (i != null)
                return new PictureHolder() { _image = i, _type = PictureHolderType.Image };

#if !WINFORMS
            var wb = value as WriteableBitmap;
            if (wb != null)
            {
                var imghlp = WriteWriteableBitmapToImage(wb, BitmapEncoder.PngEncoderId);
                return imghlp == null ? new PictureHolder() :
                    new PictureHolder() {_image = imghlp, _type = PictureHolderType.Image};
            }
#endif

            var str = value as string;
            if (!string.IsNullOrEmpty(str))
            {
                var p_str = str.Trim();
                // A leading '=' marks an explicit expression and is removed, so "=x" is stored as
                // "x".
                if (p_str[0] == '=')
                    return new PictureHolder() { _strValue = p_str.Substring(1), _type = PictureHolderType.Expression };

                // Text in brackets, or text with no dot that cannot be a file name with an
                // extension, is taken as an expression without trying the file system or the web.
                if (p_str.StartsWith("[") || p_str.IndexOf(".") < 0)
                    return new PictureHolder() { _strValue = p_str, _type = PictureHolderType.Expression };

                // A name that does not open now is kept as an unparsed string and tried again in
                // CalculateValue with the report's base path.
                var rnp = ResourceNameParser.Open(str, basePath);
                if (rnp != null)
                {
                    using (rnp)
                        return new PictureHolder() { _image = LoadFromStream(rnp.Stream), _type = (rnp is FileNameParser) ? PictureHolderType.File : PictureHolderType.Url, _strValue = p_str };
                }

                return new PictureHolder() {_strValue = str, _type = PictureHolderType.UnparsedString};
            }

            var bs = value as byte[];
            if (bs != null)
            {
                var img = LoadFromByteArray(bs);
                // Bytes that do not decode fall through and end in the ArgumentException below.
                if (img != null)
                    return new PictureHolder() {_image = img, _type = PictureHolderType.Image};
            }

            var ph = value as PictureHolder;
            if (ph != null)
                return new PictureHolder() { _image = ph._image, _strValue = ph._strValue, _type = ph._type };

            // Any other value type is rejected.
            throw new ArgumentException(Strings.InvalidPictureHolderParameter);
        }

        /// <summary>
        /// Returnes a new instance of the PictureHolder filled in from the specified expression.
        /// </summary>
        public static PictureHolder FromExpression(string expression)
        {
            return new PictureHolder { _strValue = expression, _type = PictureHolderType.Expression };
        }

        /// <summary>
        /// Returnes a new instance of the PictureHolder filled in from the specified file.
        /// </summary>
        /// <param name="fileName">Relative or absolute file name of a picture.</param>
        /// <param name="basePath">Base path to resolve relative paths.</param>
        public static PictureHolder FromFile(string fileName, StorageFolder basePath)
        {
            // A file that cannot be opened still keeps its name, so the reference is saved and can
            // load later.
            using (var fnp = FileNameParser.Open(fileName, basePath))
            {
                if (fnp == null)
                    return new PictureHolder {_image = null, _strValue = fileName, _type = PictureHolderType.File};
                return new PictureHolder {_image = LoadFromStream(fnp.Stream), _strValue = fileName, _type = PictureHolderType.File};
            }
        }

        /// <summary>
        /// Returnes a new instance of the PictureHolder filled in from the specified url.
        /// </summary>
        /// <param name="url">Url of a picture.</param>
        public static PictureHolder FromUrl(string url)
        {
            using (var unp = UrlParser.Open(url))
            {
                if (unp == null)
                    return new PictureHolder { _image = null, _strValue = url, _type = PictureHolderType.Url };
                return new PictureHolder { _image = LoadFromStream(unp.Stream), _strValue = url, _type = PictureHolderType.Url };
            }
        }


        void IC1Serializable.Serialize(C1WriterBase writer)
        {
#if WINFORMS
            var rs = (C1.Win.FlexReport.Serialization.TalleRenSerializer) writer.Serializer;
#else
            var rs = (C1.Xaml.FlexReport.Serialization.TalleRenSerializer) writer.Serializer;
#endif
            // Images given directly are always embedded. File, URL and unparsed sources are
            // embedded only when the serializer's EmbedImages is set and they have loaded;
            // otherwise only their text is written.
            if (_image != null && (_type == PictureHolderType.Image ||
                ((_type == PictureHolderType.File || _type == PictureHolderType.Url || _type == PictureHolderType.UnparsedString) && rs.EmbedImages)))
            {
                writer.WriteImage(c_propImage, _image);
            }
            else
            {
                if (_type == PictureHolderType.UnparsedString)
                    writer.WriteString(c_propSource, _strValue);
                else if (_type == PictureHolderType.Expression)
                    writer.WriteString(c_propExpression, _strValue);
                else if (_type == PictureHolderType.File)
                    writer.WriteString(c_propFile, _strValue);
                else if (_type == PictureHolderType.Url)
                    writer.WriteString(c_propUrl, _strValue);
            }
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // With no property, the holder is reset to Empty, matching ShouldSerialize writing
            // nothing for Empty.
            if (!reader.ReadProp())
            {
                _type = PictureHolderType.Empty;
                _strValue = null;
                _image = null;
                return;
            }

            var propName = reader.PropName;

            if (propName == c_propExpression)
            {
                _type = PictureHolderType.Expression;
                _strValue = reader.ReadString();
                _image = null;
            }
            else if (propName == c_propSource)
            {
                _type = PictureHolderType.UnparsedString;
                _strValue = reader.ReadString();
                _image = null;
            }
            else if (propName == c_propFile)
            {
                _type = PictureHolderType.File;
                _strValue = reader.ReadString();
                // File and URL references load their picture at once while the layout is read,
                // with relative paths resolved against the serializer's base path.
                var fnp = FileNameParser.Open(_strValue, reader.Serializer.BasePath);
                if (fnp == null)
                    _image = null;
                else
                {
                    using (fnp)
                        _image = LoadFromStream(fnp.Stream);
                }
            }
            else if (propName == c_propUrl)
            {
                _type = PictureHolderType.Url;
                _strValue = reader.ReadString();
                var unp = UrlParser.Open(_strValue);
                if (unp == null)
                    _image = null;
                else
                {
                    using (unp)
                        _image = LoadFromStream(unp.Stream);
                }
            }
            else if (propName == c_propImage)
            {
                _type = PictureHolderType.Image;
                _image = reader.ReadImage();
            }
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    }
}
