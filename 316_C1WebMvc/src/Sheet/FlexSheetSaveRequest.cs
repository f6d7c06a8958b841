using System.Linq;
using System.Web;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines the request of saving a workbook, with extra data.
    /// </summary>
    public class FlexSheetSaveRequest
    {
        /// <summary>
        /// Empty and never called; the constructor does not invoke it.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets an instance of the <see cref="Workbook"/>.
        /// </summary>
        [C1Ignore]
        public Workbook Workbook
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an instance of an object containing extra data that passing from ActionUrl.
        /// </summary>
        [C1Ignore]
        public object ExtraData
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="FlexSheetSaveRequest"/> class.
        /// </summary>
        public FlexSheetSaveRequest()
        {
        }
    }
}
