using System.ComponentModel;
using System.Web.UI.WebControls;
using C1.Web.Mvc.Serialization;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    public class AutoComplete<T> : AutoCompleteBase<T>, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoComplete{T}"/> class.
        /// </summary>
        public AutoComplete() 
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        internal object[] Values { get; set; }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
