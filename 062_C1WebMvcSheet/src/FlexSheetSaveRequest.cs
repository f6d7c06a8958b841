using System.IO;

using C1.JsonNet;
using C1.JsonNet.Converters;

using SerializationC1IgnoreAttribute = C1.Web.Mvc.Serialization.C1IgnoreAttribute;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents the request of saving <see cref="FlexSheet"/> content.
    /// </summary>
    public class FlexSheetSaveRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheetSaveRequest"/> class.
        /// </summary>
        public FlexSheetSaveRequest()
        { 
        }

        void Initialize()
        {
        }

        /// <summary>
        /// The workbook content posted by the client for saving.
        /// </summary>
        public Workbook Workbook
        {
            get;
            set;
        }

        /// <summary>
        /// Extra data sent along with the save request.
        /// </summary>
        public object ExtraData
        {
            get;
            set;
        }

        Stream _fileStream;

        /// <summary>
        /// Internal, so only this assembly can attach the stream. A null value keeps the previous
        /// stream.
        /// </summary>
        internal void SetFileStream(Stream value)
        {
            if (value != null)
            {
                _fileStream = value;
            }
        }

        /// <summary>
        /// Gets the Stream instance associate to FlexSheetRequest instance.
        /// </summary>
        /// <returns></returns>
        public Stream GetFileStream()
        {
            return _fileStream;
        }
    }
}
