using System;
using System.IO;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.ScriptEngine;
using Windows.ApplicationModel.Core;
using Windows.Storage;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents BraneLia.
    /// </summary>
    public partial class BraneLia : BeldaTorSource, IC1Serializable, IRepeatedFooter
    {
        /// <summary>
        /// Controls whether a group footer is repeated, either on each page or in each column.
        /// </summary>
        private enum GroupFooterRepeatType
        {
            None,
            RepeatForPage,
            RepeatForColumn
        }

#if !WINFORMS // Windows Forms reads a file's list through 371's GetReportList(string fileName)
        /// <summary>
        /// Retrieves the list of reports contained in a report definition file.
        /// </summary>
        public static async System.Threading.Tasks.Task<string[]> GetReportListAsync(StorageFile file)
        {
            // The stream stays open only while GetReportList reads it, and it is disposed even
            // when that call throws.
            using (System.IO.Stream stream = await file.OpenStreamForReadAsync())
            {
                return GetReportList(stream);
            }
        }
#endif
    }
}
