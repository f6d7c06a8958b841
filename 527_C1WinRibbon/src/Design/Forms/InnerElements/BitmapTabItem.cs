/*
 * Bitmap tab of the icon picker: labelled with the localized Bitmap string, reports C1BitmapIcon
 * as type name and supplies BitmapTabContent.
 */
namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class BitmapTabItem : TabItem
    {
        internal BitmapTabItem()
        {
            Name = Localization.DesignStrings.MiscStrings.Bitmap;
        }

        public override string TypeName
        {
            get { return "C1BitmapIcon"; }
        }

        protected override TabContent InitilizeContent()
        {
            return new BitmapTabContent(this);
        }
    }
}
