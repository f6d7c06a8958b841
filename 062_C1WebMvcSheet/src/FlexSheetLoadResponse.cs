using System;
using System.IO;

using C1.JsonNet;
using C1.JsonNet.Converters;

using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Sheet;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents the response of <see cref="FlexSheet"/> load request.
    /// </summary>
    public class FlexSheetLoadResponse : OperationResult
    {
        String _filePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheetLoadResponse"/> class.
        /// </summary>
        public FlexSheetLoadResponse()
        {
            Initialize();
        }

        /// <summary>
        /// Only null is ignored here; an empty string reaches the FileStream constructor and
        /// throws. Setting the path opens the file at once. A "~" path is mapped to a physical path
        /// first.
        /// </summary>
        void _SetFilePath(String value)
        {
            if (value != null)
            {
                _filePath = value;
                String path = _filePath;
                if (path.StartsWith("~"))
                {
#if MVC5
                    path = System.Web.Hosting.HostingEnvironment.MapPath(path);
#else
                    path = Component.HostingEnvironment.MapPath(path);
#endif
                }
                // Replaces FileStream without disposing any earlier stream.
                FileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            }
        }

        String _GetFilePath()
        {
            return _filePath;
        }

        void Initialize()
        {
        }

        /// <summary>
        /// The path is not sent to the client; only the stream read from it is, under the "file"
        /// key.
        /// </summary>
        [C1Ignore]
        /// <summary>
        /// The JSON file path which is returned to client side.
        /// </summary>
        public string FilePath
        {
            get { return this._GetFilePath(); }
            set { this._SetFilePath(value); }
        }

        [Json("file")]
        [JsonConverter(typeof(StreamConverter))]
        /// <summary>
        /// The file stream of JSON format which represents the <see cref="Sheet.Workbook"/> object to client side.
        /// </summary>
        public Stream FileStream
        {
            get;
            set;
        }

        /// <summary>
        /// Serialized as "workbook", so a response can send a Workbook object instead of a file
        /// stream.
        /// </summary>
        [Json("workbook")]
        public Workbook Workbook
        {
            get;
            set;
        }
    }
}
