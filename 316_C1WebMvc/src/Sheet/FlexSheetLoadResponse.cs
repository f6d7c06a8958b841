using C1.Web.Mvc.Serialization;
using System.IO;
using C1.JsonNet;


namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The model of response after Ajax.
    /// </summary>
    public class FlexSheetLoadResponse:OperationResult
    {
        /// <summary>
        /// The setter ignores null, so once a path is set it cannot be cleared back to null. An
        /// empty string is still accepted.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheetLoadResponse"/> class.
        /// </summary>
        public FlexSheetLoadResponse():base()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        private void _SetFilePath(string value)
        {
            if (value != null)
            {
                _filePath = value;
            }
        }

        private string _GetFilePath()
        {
            return _filePath;
        }

        /// <summary>
        /// Gets the response file path.
        /// </summary>
        [C1Ignore]
        public string FilePath
        {
            get { return _GetFilePath(); }
            set { _SetFilePath(value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Stream"/> object of the response.
        /// </summary>
        [C1Ignore]
        [Json("file")]        
        public Stream FileStream { get; set; }


        /// <summary>
        /// Gets or sets the <see cref="Workbook"/> object of the response.
        /// </summary>
        [C1Ignore]
        [Json("workbook")]
        public Workbook Workbook { get; set; }
    }
}
