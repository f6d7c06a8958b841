using System.ComponentModel;
using System.Drawing;

namespace C1.Win.SuperTooltip
{
    /// <summary>
    /// Represents the method that handles the LinkClicked event of the super label and tooltip.
    /// As 271_C1's copy of C1SuperLabelBase declares it.
    /// </summary>
    public delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);

    /// <summary>
    /// Represents the method that handles the Popup event of the tooltip. Written from its caller (C1SuperTooltipBase).
    /// </summary>
    public delegate void PopupEventHandler(object sender, PopupEventArgs e);

    /// <summary>
    /// An image of an ImageCollection, named by its key so that html text can show it (img src="key").
    /// Written from its callers (ImageCollection).
    /// </summary>
    public class ImageEntry
    {
        public ImageEntry()
        {
        }

        public ImageEntry(string key, Image image)
        {
            Key = key;
            Image = image;
        }

        [DefaultValue(null)]
        public string Key { get; set; }

        [DefaultValue(null)]
        public Image Image { get; set; }

        public override string ToString()
        {
            return Key ?? string.Empty;
        }
    }

    /// <summary>
    /// Under what conditions the tooltip stays visible when the mouse leaves the control.
    /// Written from its callers (C1SuperTooltipBase).
    /// </summary>
    public enum StaysOpenMode
    {
        Never,
        Hovered,
        HoldControl,
        HoldAlt,
        HoldShift,
        Always
    }
}
