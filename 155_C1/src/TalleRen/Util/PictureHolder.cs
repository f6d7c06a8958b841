/*
 * Wraps a picture that comes from one of three sources: a data-field name, a URL or network path,
 * or an image decoded from a file, byte array, stream or existing Image. The constructor sorts its
 * argument into one of these and loads the image at once when it can. Load later sets the image
 * from a string, byte array or Image while leaving the field name and URL as they are. File names
 * without a colon are resolved against a shared default path that SetDefaultPath sets, and a
 * shared flag stops further URL attempts after a name-resolution failure until SetDefaultPath
 * clears it. Load errors are swallowed and reported as bool results.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Resources;
using C1.FenleVel;

namespace C1.TalleRen.Util
{
    /// <summary>
    /// Encapsulates a <see cref="Image"/> that can be bound to a database field.
    /// </summary>
    public class PictureHolder
	{
		#region Fields
        /// <summary>
        /// A non-null value makes IsBound true and takes precedence over the URL and image in
        /// ToString; the constructor sets it for strings that start with "[" or contain no dot.
        /// </summary>
        internal string          _fieldName; // field with picture name
        /// <summary>
        /// Set only by the constructor, and only after its URL load succeeded; Load never changes
        /// it.
        /// </summary>
        private string          _url;       // picture loaded from URL
		internal System.Drawing.Image _image;     // picture (if not bound to data field)

        /// <summary>
        /// Serializes reads and writes of s_path between LoadFromFile, GetDefaultPath and
        /// SetDefaultPath.
        /// </summary>
        private static readonly object s_lock = new object();
        /// <summary>
        /// Shared by every instance: one name-resolution failure in LoadFromUrl makes all later URL
        /// loads return false at once, until SetDefaultPath resets it.
        /// </summary>
        private static bool s_disconnected = false; // if true, disable internet/network locations for images
        /// <summary>
        /// Either null, an empty string, or a directory that ends in "/" and uses forward slashes;
        /// it is prepended to file names that have no colon.
        /// </summary>
        private static string s_path = null;
        #endregion

        #region Construction
        /// <summary>
        /// The checks run in a fixed order: null gives an empty holder, an Image is stored as is, a
        /// non-empty string is sorted as field name, URL or file, and another holder is copied. An
        /// empty string matches none of these and falls through to the ArgumentException, as does
        /// any other type.
        /// </summary>
        internal PictureHolder(object value)
        {
	        if (value == null) 
	        {
		        return;
	        }
   	        _image = value as System.Drawing.Image;
	        if (_image != null)
	        {
		        return;
	        }
	        string s = value as string;
	        if (s != null && s.Length > 0)
	        {
                // For example "[Photo]" and "Photo" become field names, while "logo.bmp" and
                // "C:\pics\a.bmp" go on to be loaded.
                if (s.StartsWith("[") || s.IndexOf(".") < 0)
		        {
			        // use as field name
			        _fieldName = s;
			        return;
		        }
                // A string containing "//" or "\\" is tried as a URL first; if that fails, or URL
                // loading is disabled, it falls through to the file load below.
                if (s.IndexOf("//") > -1 || s.IndexOf(@"\\") > -1)
                {
                    // see if we can load picture from the URL
                    if (LoadFromUrl(s))
                    {
                        _url = s;
                        return;
                    }
                }
                // load picture from file
                LoadFromFile(s);
                return;
	        }
	        // Copies the three references, so both holders share the same Image object.
	        PictureHolder holder = value as PictureHolder;
	        if (holder != null)
	        {
                _fieldName = holder._fieldName;
                _image = holder._image;
                _url = holder._url;
		        return;
	        }
	        throw new ArgumentException(FenleVel.Localization.Strings.TalleRenStrings.InvalidPictureHolderParameter);
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Gets a value indicating whether the underlying picture is bound to a database field.
        /// </summary>
        public bool IsBound
        {
	        get { return _fieldName != null; }
        }
        /// <summary>
        /// Gets a value indicating whether the underlying picture was loaded from URL.
        /// </summary>
        public bool IsUrl
        {
            get { return _url != null; }
        }
        /// <summary>
        /// Gets a value indicating that the object is empty.
        /// </summary>
        public bool IsEmpty
        {
	        // True for holders built from null and for holders whose file or URL load failed.
	        get { return _fieldName == null && _image == null && _url == null; }
        }
        /// <summary>
        /// Gets the field name that is used as picture source.
        /// </summary>
        public string FieldName
        {
	        get { return _fieldName; }
        }
        /// <summary>
        /// Gets the picture for this object.
        /// </summary>
        public System.Drawing.Image Image
        {
	        get { return _image; }
        }

        /// <summary>
        /// Gets the value of Url this object was loaded from.
        /// </summary>
        public string Url
        {
            get { return _url; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns string representation of this object.
        /// </summary>
        public override string ToString()
        {
	        // Precedence is field name, then URL, then a localized word for a plain image, then a
	        // localized word for an empty holder.
	        if (_fieldName != null)
	        {
		        return _fieldName;
	        }
            if (_url != null)
            {
                return _url;
            }
	        if (_image != null)
	        {
		        return C1.FenleVel.Localization.Strings.TalleRenStrings.Picture;
	        }
	        return C1.FenleVel.Localization.Strings.TalleRenStrings.None;
        }
        #endregion

        #region Implicit cast operators

        /// <summary>
        /// Implicitly casts the <see cref="PictureHolder"/> to an image.
        /// </summary>
        /// <param name="picHolder">The picture holder to cast to an image.</param>
        /// <returns>The underlying image.</returns>
        public static implicit operator System.Drawing.Image(PictureHolder picHolder)
        {
            // The holder must not be null; bound or empty holders convert to a null image.
            return picHolder.Image;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Clears the image first so that any failure leaves it null, and turns every exception
        /// into false. Strings of 260 characters or more skip path handling, match neither byte[]
        /// nor Image, and so return false.
        /// </summary>
        internal bool Load(object picData)
        {
            _image = null;
	        try
	        {
                string s;
                if ((s = picData as string) != null && s.Length < 260)
		        {
                    if (s.IndexOf("//") > -1 || s.IndexOf(@"\\") > -1)
                    {
                        if (LoadFromUrl(s))
                        {
                            return true;
                        }
                    }
                    return LoadFromFile((String)picData);
		        }
		        byte[] b = picData as byte[];
		        if (b != null)
		        {
			        return LoadFromByteArray(b);
		        }
		        System.Drawing.Image picImg = picData as System.Drawing.Image;
		        if (picImg != null)
		        {
			        _image = picImg;
			        return true;
		        }
	        }
	        catch
	        {
	        }
            return false;
        }

        /// <summary>
        /// Returns false without any network call once s_disconnected is set. It returns true only
        /// when the response stream decodes into an image, because LoadFromStream throws on
        /// undecodable data and the catch below turns that into false.
        /// </summary>
        bool LoadFromUrl(string url)
        {
            if (s_disconnected)
            {
                return false;
            }
            try
            {
                
                WebRequest req = WebRequest.Create(url);
                using (WebResponse res = req.GetResponse())
                {
                    using (Stream stream = res.GetResponseStream())
                    {
                        LoadFromStream(stream);
                        stream.Close();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Only a name-resolution failure disables later URL loads; timeouts, HTTP errors
                // and bad image data just return false for this call.
                if (e is WebException && ((WebException)e).Status == WebExceptionStatus.NameResolutionFailure)
                {
                    // no internet/network connection => do not bother
                    s_disconnected = true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns false for a missing file or any load error. On success _image holds the picture,
        /// and .cur files become a bitmap the size of the cursor.
        /// </summary>
        bool LoadFromFile(string fileName)
        {
			bool success = false;
	        lock (s_lock)
	        {
		        // Example: with s_path "C:/Reports/", "logo.png" becomes "C:/Reports/logo.png",
		        // while "C:\x.png" stays as it is because of its colon.
		        if (fileName.IndexOf(":") < 0 && s_path != null) fileName = s_path + fileName;
	        }
            if (!File.Exists(fileName)) return false;
            
            // special case for .CUR files
            if (Path.GetExtension(fileName).ToLower().Equals(".cur"))
            {
                try
                {
                    // Cursor files are loaded through the Cursor class and drawn onto a new bitmap
                    // of the cursor's size, so _image is an ordinary Bitmap.
                    Cursor cur = new Cursor(fileName);
                    Rectangle rect = new Rectangle(new Point(0, 0), cur.Size);
                    _image = new Bitmap(cur.Size.Width, cur.Size.Height);
                    Graphics g = Graphics.FromImage(_image);
                    cur.Draw(g, rect);
                    cur.Dispose();
                    success = true;
                }
                catch
                {
                    success = false;
                }   
            }
            else
            {
                try
                {
                    // LoadFromStream copies the bytes into a memory stream first; an image made
                    // from a stream keeps reading from it, so the copy lets the image outlive this
                    // file stream after the using block closes it.
                    using (FileStream s = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        LoadFromStream(s);
                        success = true;
                    }
                }
                catch
                {
                    success = false;
                }            
            }

            return success;
        }

        /// <summary>
        /// A 16 KB read buffer shared by all instances; LoadFromStream locks on it so two loads on
        /// different threads don't overwrite each other's chunks.
        /// </summary>
        private static byte[] s_buf = new byte[16384];

        /// <summary>
        /// Reads the whole source stream in buffer-sized chunks into a memory stream and decodes
        /// that. The memory stream is left open for the image that depends on it, and a decode
        /// error propagates to the caller with _image left null.
        /// </summary>
        private void LoadFromStream(Stream s)
        {
            _image = null;
            MemoryStream ms = new MemoryStream();
            lock (s_buf)
            {
                for (; ; )
                {
                    int count = s.Read(s_buf, 0, s_buf.Length);
                    if (count == 0) break;
                    ms.Write(s_buf, 0, count);
                }
            }
            ms.Flush();
            // Writing left the position at the end; without rewinding, the decoder would find no
            // data.
            ms.Position = 0;
            _image = System.Drawing.Image.FromStream(ms);
        }

        /// <summary>
        /// When the first two bytes match a fixed header and the array has at least 80 bytes,
        /// decoding starts at a marker found by scanning from offset 78. Otherwise decoding starts
        /// at 0. Example: a marker at index 100 gives a stream over bytes 100 through Length-1.
        /// </summary>
        private bool LoadFromByteArray(byte[] picData)
        {
            _image = null;
	        if (picData == null) return false;
            int       offset = 0;
            if (picData[0] == 21 && picData[1] == 28 && picData.Length >= 80)
            {
                offset = 78;
                // The loop stops at Length-2 so that offset+1 stays inside the array while it
                // scans.
                for (; offset < picData.Length - 1; offset++)
                {
                    if (picData[offset] == 66 && picData[offset + 1] == 77) break;
                }
                // If the scan found no marker, decoding starts at the fixed offset 135 instead.
                if (picData[offset] != 66 || picData[offset + 1] != 77) offset = 135;
            }
            try
            {
                MemoryStream  ms = new MemoryStream(picData, offset, picData.Length - offset);
                _image = System.Drawing.Image.FromStream(ms);
            }
            catch
            {
            }
            // True only when a decode succeeded, since decode errors are swallowed and _image was
            // cleared at the start.
            return _image != null;
        }
        #endregion

		/// <summary>
		/// Gets the default path that is currently used for opening picture
		/// files.
		/// </summary>
		/// <returns>A string representing default path to the files.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static string GetDefaultPath()
		{
			// Returns the stored form, forward slashes and a trailing "/", or null if no path was
			// set.
			lock (s_lock)
			{
				return s_path;
			}
		}

        /// <summary>
        /// Takes a file name and keeps only its directory. It also re-enables URL loading that an
        /// earlier name-resolution failure turned off.
        /// </summary>
        internal static void SetDefaultPath(string fileName)
        {
            lock (s_lock)
            {
                s_path = Path.GetDirectoryName(fileName);
                // Example: "C:\Reports\sales.xml" gives "C:\Reports", then "C:\Reports/", then
                // "C:/Reports/". A bare "sales.xml" gives an empty string, which gets no slash and
                // so adds no prefix.
                if (!string.IsNullOrEmpty(s_path)) s_path += "/";
                if (s_path != null) s_path = s_path.Replace("\\", "/");
                s_disconnected = false;
            }
        }

        /// <summary>
        /// Picks the file extension used when a picture is written out as a separate file; null for
        /// a null image.
        /// </summary>
        internal static string GetExtension(System.Drawing.Image img)
        {
            if (img == null) return null;

            // Fallback for any raw format not listed below.
            string ext = "pic";
            ImageFormat fmt = img.RawFormat;

            // Memory bitmaps, EMF and WMF are all given "png", as is PNG itself.
            if (fmt.Equals(ImageFormat.Bmp))          ext = "bmp";
            else if (fmt.Equals(ImageFormat.MemoryBmp))    ext = "png";
            else if (fmt.Equals(ImageFormat.Gif))          ext = "gif";
            else if (fmt.Equals(ImageFormat.Icon))         ext = "ico";
            else if (fmt.Equals(ImageFormat.Jpeg))         ext = "jpg";
            else if (fmt.Equals(ImageFormat.Png))          ext = "png";
            else if (fmt.Equals(ImageFormat.Tiff))         ext = "tiff";
            else if (fmt.Equals(ImageFormat.Emf))          ext = "png";
            else if (fmt.Equals(ImageFormat.Wmf))          ext = "png";

            return ext;
        }
    }
}
