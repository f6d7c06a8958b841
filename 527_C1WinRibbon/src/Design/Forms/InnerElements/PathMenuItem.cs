/*
 * Path tab of the icon picker: labelled with the localized Path string, reports C1PathIcon as type
 * name and supplies PathTabContent.
 */
namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class PathMenuItem : TabItem
    {
        internal PathMenuItem()
        {
            Name = Localization.DesignStrings.MiscStrings.Path;
        }

        public override string TypeName
        {
            get { return "C1PathIcon"; }
        }

        protected override TabContent InitilizeContent()
        {
            return new PathTabContent(this);
        }
    }
}
