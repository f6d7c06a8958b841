using System.ComponentModel;
using System.Web.Mvc;
using System.Web.UI;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents a FlexSheetFilter which is used to perform the filtering behavior on FlexSheet.
    /// </summary>
    public class FlexSheetFilter
    {
        /// <summary>
        /// Internal; instances are created only through FlexSheet.Filter.
        /// </summary>
        internal FlexSheetFilter()
	    {
            this.Initialize();
	    }

        /// <summary>
        /// Both is the default filter type, and icons and sort buttons are shown, matching the
        /// [DefaultValue] attributes.
        /// </summary>
        void Initialize()
        {
            this.DefaultFilterType = FilterType.Both;
            this.ShowFilterIcons = true;
            this.ShowSortButtons = true;
        }

        ///<summary>
        ///Default FilterType for all columns. It can be overriden by setting FilterType on certain column.
        ///</summary>
        [DefaultValue(FilterType.Both)]
        public FilterType DefaultFilterType
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the client function called after a filter is applied.
        /// </summary>
        public string OnClientFilterApplied{get; set;}

        public string OnClientFilterChanged{get; set;}

        public string OnClientFilterChanging{get; set;}

        ///<summary>
        ///Sets whether the filter icons should be shown.
        ///</summary>
        [DefaultValue(true)]
        public bool ShowFilterIcons
        {
            get;
            set;
        }

        ///<summary>
        ///Determines whether the sort buttons should be shown or not.
        ///</summary>
        [DefaultValue(true)]
        public bool ShowSortButtons
        {
            get;
            set;
        }
    }
}
