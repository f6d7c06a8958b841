/*
 * Font tab of the icon picker: labelled with the localized Font string, reports C1FontIcon as type
 * name and supplies FontTabContent.
 */
namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class FontMenuItem : TabItem
    {
        internal FontMenuItem()
        {
            Name = Localization.DesignStrings.MiscStrings.Font;
        }

        public override string TypeName
        {
            get { return "C1FontIcon"; }
        }

        protected override TabContent InitilizeContent()
        {
            return new FontTabContent(this);
        }
    }
}
