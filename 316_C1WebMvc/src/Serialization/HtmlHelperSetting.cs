/*
 * View settings for HtmlHelper output that add the pass-through client event resolver.
 */
namespace C1.Web.Mvc.Serialization
{

    internal class HtmlHelperSetting : ViewSetting
    {
        public HtmlHelperSetting()
        {
            Resolvers.Add(new HtmlHelperClientEventResolver());
        }
    }
}
