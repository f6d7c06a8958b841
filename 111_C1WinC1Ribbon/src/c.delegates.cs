/*
 * Declares ten public delegate types that follow the .NET handler shape: the sender as object,
 * then a dedicated event-arguments type. A field or event of any of these types stays null until a
 * handler is attached, so it must be null-checked or invoked with ?. before raising.
 */
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Win.C1Ribbon;
using System.ComponentModel.Design;
using System.Drawing.Imaging;

namespace C1.Win.C1Ribbon
{
    public delegate void RibbonEventHandler(object sender, RibbonEventArgs e);
    public delegate void GalleryEventHandler(object sender, GalleryEventArgs e);
    public delegate void ShouldDrawFontEventHandler(object sender, ShouldDrawFontEventArgs e);
    /// <summary>
    /// These two names match the System.Windows.Forms delegates of the same names. Inside this
    /// namespace they win over the using directive, but code that imports both namespaces must
    /// qualify them.
    /// </summary>
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
    public delegate void MeasureItemEventHandler(object sender, MeasureItemEventArgs e);
    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);
    public delegate void PrepareNumberFormatEventHandler(object sender, PrepareNumberFormatEventArgs e);
    public delegate void PrepareDateTimeFormatEventHandler(object sender, PrepareDateTimeFormatEventArgs e);
    public delegate void ToolTipLinkClickedEventHandler(object sender, ToolTipLinkClickedEventArgs e);
    public delegate void QatItemsChangedEventHandler(object sender, QatItemsChangedEventArgs e);
}
