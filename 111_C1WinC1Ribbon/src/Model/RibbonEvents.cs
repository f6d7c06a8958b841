// Written from their callers (no part holds them): the event data that 111's c.delegates.cs names for its handlers
// (RibbonEventArgs carries what 268's C1FlexViewer reads from a ribbon or status bar event: the item and the kind of
// event, RibbonEventType of c.enums.cs), and the configuration tool bar that 268's C1FlexViewer.Designer.cs gives
// its ribbon (527's newer ribbon holds another, over its element layer: read as the spec).
using System;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Provides data for the <see cref="C1Ribbon.RibbonEvent"/> and <see cref="C1StatusBar.RibbonEvent"/> events:
    /// the item the event happened to and what happened.
    /// </summary>
    public class RibbonEventArgs : EventArgs
    {
        readonly RibbonItem _item;
        readonly RibbonEventType _eventType;

        /// <summary>Creates the data of an event of an item.</summary>
        public RibbonEventArgs(RibbonItem item, RibbonEventType eventType)
        {
            _item = item;
            _eventType = eventType;
        }

        /// <summary>Gets the item the event happened to.</summary>
        public RibbonItem Item
        {
            get { return _item; }
        }

        /// <summary>Gets what happened to the item.</summary>
        public RibbonEventType EventType
        {
            get { return _eventType; }
        }
    }

    /// <summary>Provides data for a gallery's events: the index of the gallery item concerned.</summary>
    public class GalleryEventArgs : EventArgs
    {
        /// <summary>Creates the data for the gallery item at an index.</summary>
        public GalleryEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>Gets the index of the gallery item.</summary>
        public int Index { get; private set; }
    }

    /// <summary>Provides data for a font combo box asking whether to list a font.</summary>
    public class ShouldDrawFontEventArgs : EventArgs
    {
        /// <summary>Creates the question for a font family's name; the answer starts as yes.</summary>
        public ShouldDrawFontEventArgs(string fontName)
        {
            FontName = fontName;
            ShouldDraw = true;
        }

        /// <summary>Gets the font family's name.</summary>
        public string FontName { get; private set; }

        /// <summary>Gets or sets whether the font is listed.</summary>
        public bool ShouldDraw { get; set; }
    }

    /// <summary>Provides data for a spin button's click: the direction of the step (1 up, -1 down).</summary>
    public class SpinButtonClickEventArgs : EventArgs
    {
        /// <summary>Creates the data for a step in a direction.</summary>
        public SpinButtonClickEventArgs(int direction)
        {
            Direction = direction;
        }

        /// <summary>Gets the direction of the step.</summary>
        public int Direction { get; private set; }

        /// <summary>Gets or sets whether a handler did the step itself.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Provides data for choosing a numeric box's custom format (<see cref="RibbonNumberFormat.Custom"/>).</summary>
    public class PrepareNumberFormatEventArgs : EventArgs
    {
        /// <summary>Creates the data for a format kind.</summary>
        public PrepareNumberFormatEventArgs(RibbonNumberFormat numberFormat)
        {
            NumberFormat = numberFormat;
        }

        /// <summary>Gets the kind of format asked for.</summary>
        public RibbonNumberFormat NumberFormat { get; private set; }

        /// <summary>Gets or sets the format string a handler chooses.</summary>
        public string CustomFormat { get; set; }
    }

    /// <summary>Provides data for choosing a date or time picker's custom format.</summary>
    public class PrepareDateTimeFormatEventArgs : EventArgs
    {
        /// <summary>Creates the data for a date format kind.</summary>
        public PrepareDateTimeFormatEventArgs(RibbonDateFormat dateFormat)
        {
            DateFormat = dateFormat;
        }

        /// <summary>Gets the kind of date format asked for.</summary>
        public RibbonDateFormat DateFormat { get; private set; }

        /// <summary>Gets or sets the format string a handler chooses.</summary>
        public string CustomFormat { get; set; }
    }

    /// <summary>Provides data for a click on a link in a tooltip.</summary>
    public class ToolTipLinkClickedEventArgs : EventArgs
    {
        /// <summary>Creates the data of a click with a mouse button on a link.</summary>
        public ToolTipLinkClickedEventArgs(MouseButtons button, string hRef, string target)
        {
            Button = button;
            HRef = hRef;
            Target = target;
        }

        /// <summary>Gets the mouse button clicked.</summary>
        public MouseButtons Button { get; private set; }

        /// <summary>Gets the link's reference.</summary>
        public string HRef { get; private set; }

        /// <summary>Gets the link's target.</summary>
        public string Target { get; private set; }
    }

    /// <summary>Provides data for a change of the quick access toolbar's items.</summary>
    public class QatItemsChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data of a change of an item.</summary>
        public QatItemsChangedEventArgs(QatItemAction action, RibbonItem item)
        {
            Action = action;
            Item = item;
        }

        /// <summary>Gets what changed.</summary>
        public QatItemAction Action { get; private set; }

        /// <summary>Gets the item added or removed (null for a reset).</summary>
        public RibbonItem Item { get; private set; }
    }

    /// <summary>
    /// The ribbon's configuration tool bar: the commands shown right of the tab headers that set the ribbon up
    /// (the ribbon's <see cref="C1Ribbon.ConfigToolBarHolder"/>).
    /// </summary>
    public class RibbonConfigToolBar : RibbonItemContainer
    {
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("configToolBar");
            base.Save(writer);
            writer.WriteEndElement();
        }
    }
}
