using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.GaldaZoPanel
{
    // The panel's components that no part holds, written from their callers: each wraps its element (the
    // XInput* class of the same name, which calls back the members below), is created by InputComponent's
    // factory from its XML name and reports its type to the collection editor.

    /// <summary>
    /// Represents a text label in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputLabel : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputLabel"/> class.
        /// </summary>
        public InputLabel()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputLabel(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputLabel;
        }

        internal XInputLabel XInputLabel
        {
            get { return (XInputLabel)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a text box in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputTextBox : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputTextBox"/> class.
        /// </summary>
        public InputTextBox()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputTextBox(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTextBox;
        }

        internal XInputTextBox XInputTextBox
        {
            get { return (XInputTextBox)XInputElement; }
        }
    }

    /// <summary>
    /// Represents an image in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputImage : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputImage"/> class.
        /// </summary>
        public InputImage()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputImage(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputImage;
        }

        internal XInputImage XInputImage
        {
            get { return (XInputImage)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a separator line in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputSeparator : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputSeparator"/> class.
        /// </summary>
        public InputSeparator()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputSeparator(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputSeparator;
        }

        internal XInputSeparator XInputSeparator
        {
            get { return (XInputSeparator)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a progress bar in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputProgressBar : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputProgressBar"/> class.
        /// </summary>
        public InputProgressBar()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputProgressBar(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputProgressBar;
        }

        internal XInputProgressBar XInputProgressBar
        {
            get { return (XInputProgressBar)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a radio button in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputRadioButton : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputRadioButton"/> class.
        /// </summary>
        public InputRadioButton()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputRadioButton(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputRadioButton;
        }

        internal XInputRadioButton XInputRadioButton
        {
            get { return (XInputRadioButton)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a track bar in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputTrackBar : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputTrackBar"/> class.
        /// </summary>
        public InputTrackBar()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputTrackBar(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTrackBar;
        }

        internal XInputTrackBar XInputTrackBar
        {
            get { return (XInputTrackBar)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a drop-down menu of items in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputMenu : InputDropDown
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMenu"/> class.
        /// </summary>
        public InputMenu()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputMenu(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputMenu;
        }

        internal XInputMenu XInputMenu
        {
            get { return (XInputMenu)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a button with a drop-down menu in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputSplitButton : InputMenu
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputSplitButton"/> class.
        /// </summary>
        public InputSplitButton()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputSplitButton(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputSplitButton;
        }

        internal XInputSplitButton XInputSplitButton
        {
            get { return (XInputSplitButton)XInputElement; }
        }
    }

    /// <summary>
    /// Represents a hosted Windows Forms control in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputControlHost : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputControlHost"/> class.
        /// </summary>
        public InputControlHost()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputControlHost(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputControlHost;
        }

        internal XInputControlHost XInputControlHost
        {
            get { return (XInputControlHost)XInputElement; }
        }
    }

    /// <summary>
    /// Represents an option of a combo box in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public class InputOption : InputComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputOption"/> class.
        /// </summary>
        public InputOption()
        {
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputOption(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputOption;
        }

        internal XInputOption XInputOption
        {
            get { return (XInputOption)XInputElement; }
        }
    }
}
