namespace C1.Win.TalleRen.Util.Styles
{
    using System.Collections;
    using System.Drawing;

    /// <summary>
    /// The style context's constructor, which no part holds for this generation of the class: written from its
    /// callers (the parameterless constructor, the report's DefaultStyles) and the older context's constructor:
    /// a copy of the string format with its tab stops, a style table that ignores case, the root style and
    /// its defaults.
    /// </summary>
    internal partial class StyleContext
    {
        internal StyleContext(StringFormat format)
        {
            this.stringFormat = new StringFormat(format);
            this.stringFormat.SetTabStops(0, new float[] { 150, 150, 150, 150, 150, 150, 150, 150 });
            this.styles = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);
            this.DefaultStyle = new Style(this, "Base", null);
            this.InitDefaultStyle();
        }
    }
}
