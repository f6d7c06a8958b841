using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.GaldaZoPanel
{
    // The input panel's event arguments and handlers, written from the events that raise them (GaldaZoPanel,
    // InputComponent, InputDataNavigator, InputDatePicker): each carries what its raiser passes and what the
    // raiser reads back after the handlers ran.

    /// <summary>Provides data for the ContextMenuShowing event.</summary>
    public class ContextMenuShowingEventArgs : HandledEventArgs
    {
        /// <summary>Initializes a new instance for the point (in panel coordinates) where the menu would show.</summary>
        public ContextMenuShowingEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>Gets the x-coordinate of the point where the menu would show.</summary>
        public int X { get; private set; }

        /// <summary>Gets the y-coordinate of the point where the menu would show.</summary>
        public int Y { get; private set; }
    }

    /// <summary>Represents the method that handles the ContextMenuShowing event.</summary>
    public delegate void ContextMenuShowingEventHandler(object sender, ContextMenuShowingEventArgs e);

    /// <summary>Provides data for the ControlHostFromXmlNode event: a handler creates the control host that an
    /// unknown XML element names.</summary>
    public class ControlHostFromXmlNodeEventArgs : EventArgs
    {
        private readonly XmlNode _node;

        /// <summary>Initializes a new instance for the node being loaded.</summary>
        public ControlHostFromXmlNodeEventArgs(XmlNode node)
        {
            _node = node;
        }

        /// <summary>Gets the XML node being loaded.</summary>
        public XmlNode Node
        {
            get { return _node; }
        }

        /// <summary>Gets the name of the XML node being loaded.</summary>
        public string NodeName
        {
            get { return _node.Name; }
        }

        /// <summary>Gets or sets the control host created for the node; null leaves the node unknown.</summary>
        public InputControlHost ControlHost { get; set; }
    }

    /// <summary>Provides data for the ItemDeserialized event.</summary>
    public class ItemDeserializedEventArgs : EventArgs
    {
        private readonly InputComponent _item;

        /// <summary>Initializes a new instance for the item just loaded.</summary>
        public ItemDeserializedEventArgs(InputComponent item)
        {
            _item = item;
        }

        /// <summary>Gets the item just loaded.</summary>
        public InputComponent Item
        {
            get { return _item; }
        }
    }

    /// <summary>Provides data for the ToolTipLinkClicked event.</summary>
    public class ToolTipLinkClickedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance with the mouse button, the link's address and its target.</summary>
        public ToolTipLinkClickedEventArgs(MouseButtons button, string hRef, string target)
        {
            Button = button;
            HRef = hRef;
            Target = target;
        }

        /// <summary>Gets the mouse button that clicked the link.</summary>
        public MouseButtons Button { get; private set; }

        /// <summary>Gets the link's address.</summary>
        public string HRef { get; private set; }

        /// <summary>Gets the link's target.</summary>
        public string Target { get; private set; }
    }

    /// <summary>Represents the method that handles the ToolTipLinkClicked event.</summary>
    public delegate void ToolTipLinkClickedEventHandler(object sender, ToolTipLinkClickedEventArgs e);

    /// <summary>Provides data for the PrepareDateFormat event: handlers may change the format being built.</summary>
    public class PrepareDateTimeFormatEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance with the format being built.</summary>
        public PrepareDateTimeFormatEventArgs(DateTimeFormatInfo format)
        {
            Format = format;
        }

        /// <summary>Gets the format being built.</summary>
        public DateTimeFormatInfo Format { get; private set; }
    }

    /// <summary>Represents the method that handles the PrepareDateFormat event.</summary>
    public delegate void PrepareDateTimeFormatEventHandler(object sender, PrepareDateTimeFormatEventArgs e);

    /// <summary>Provides data for the navigator's BeforeButtonClick and ButtonClick events; a handler that sets
    /// Handled in BeforeButtonClick suppresses the button's built-in action.</summary>
    public class InputNavigatorClickEventArgs : HandledEventArgs
    {
        /// <summary>Initializes a new instance for the clicked button.</summary>
        public InputNavigatorClickEventArgs(InputNavigatorButton button)
        {
            Button = button;
        }

        /// <summary>Gets the clicked button.</summary>
        public InputNavigatorButton Button { get; private set; }
    }

    /// <summary>Represents the method that handles the navigator's click events.</summary>
    public delegate void InputNavigatorClickEventHandler(object sender, InputNavigatorClickEventArgs e);

    /// <summary>Provides data for the navigator's Error event; an exception no handler marks Handled is thrown
    /// again.</summary>
    public class InputNavigatorErrorEventArgs : HandledEventArgs
    {
        /// <summary>Initializes a new instance for the button whose action failed and the exception.</summary>
        public InputNavigatorErrorEventArgs(InputNavigatorButton button, Exception exception)
        {
            Button = button;
            Exception = exception;
        }

        /// <summary>Gets the button whose action failed.</summary>
        public InputNavigatorButton Button { get; private set; }

        /// <summary>Gets the exception the action threw.</summary>
        public Exception Exception { get; private set; }
    }

    /// <summary>Represents the method that handles the navigator's Error event.</summary>
    public delegate void InputNavigatorErrorEventHandler(object sender, InputNavigatorErrorEventArgs e);

    /// <summary>Provides data for the navigator's Editing event.</summary>
    public class InputNavigatorEditingEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance for the row being edited.</summary>
        public InputNavigatorEditingEventArgs(int rowIndex)
        {
            RowIndex = rowIndex;
        }

        /// <summary>Gets the index of the row being edited.</summary>
        public int RowIndex { get; private set; }
    }

    /// <summary>Represents the method that handles the navigator's Editing event.</summary>
    public delegate void InputNavigatorEditingEventHandler(object sender, InputNavigatorEditingEventArgs e);

    /// <summary>Provides data for the html label's LinkClicked event.</summary>
    public class LinkClickedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance with the mouse button, the point clicked, the link's address and its
        /// target.</summary>
        public LinkClickedEventArgs(MouseButtons button, System.Drawing.Point location, string hRef, string target)
        {
            Button = button;
            Location = location;
            HRef = hRef;
            Target = target;
        }

        /// <summary>Gets the mouse button that clicked the link.</summary>
        public MouseButtons Button { get; private set; }

        /// <summary>Gets the point clicked, in the panel's coordinates.</summary>
        public System.Drawing.Point Location { get; private set; }

        /// <summary>Gets the link's address.</summary>
        public string HRef { get; private set; }

        /// <summary>Gets the link's target.</summary>
        public string Target { get; private set; }
    }

    /// <summary>Represents the method that handles the html label's LinkClicked event.</summary>
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);
}
