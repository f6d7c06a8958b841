/*
 * An image URL editor for the designer whose URL builder allows only non-absolute URLs.
 */
using System.Web.UI.Design;

namespace C1.Web.MiviToBase
{
    class BackImageUrlEditor : ImageUrlEditor
    {
        protected override UrlBuilderOptions Options
        {
            get
            {
                return UrlBuilderOptions.NoAbsolute;
            }
        }

    }
}
