using System;
using System.Collections.Generic;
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

        /// <summary>Gets or sets the label's text.</summary>
        public override string Text
        {
            get { return XInputLabel.Text; }
            set
            {
                if (XInputLabel.Text != value)
                {
                    XInputLabel.Text = value ?? string.Empty;
                    XInputElement.SetDirty();
                    RaiseTextChanged();
                }
            }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("label");
            SaveCommonProperties(writer, ExcludedProperties.None);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Represents a text box in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public partial class InputTextBox : InputComponent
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

        /// <summary>Gets or sets the text in the box.</summary>
        public override string Text
        {
            get { return XInputTextBox.TextBoxControl.Text; }
            set
            {
                if (XInputTextBox.TextBoxControl.Text != value)
                {
                    XInputTextBox.SetTextInternal(value ?? string.Empty);
                    RaiseTextChanged();
                }
            }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("textBox");
            SaveCommonProperties(writer, ExcludedProperties.None);
            writer.WriteEndElement();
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

        /// <summary>Occurs when the image changes.</summary>
        public event EventHandler ImageChanged;

        internal void RaiseImageChanged()
        {
            if (!IsDisposed && ImageChanged != null)
                ImageChanged(this, EventArgs.Empty);
        }

        /// <summary>Occurs when the image alignment changes.</summary>
        public event EventHandler ImageAlignChanged;

        internal void RaiseImageAlignChanged()
        {
            if (!IsDisposed && ImageAlignChanged != null)
                ImageAlignChanged(this, EventArgs.Empty);
        }

        /// <summary>Occurs when the image scaling changes.</summary>
        public event EventHandler ImageScalingChanged;

        internal void RaiseImageScalingChanged()
        {
            if (!IsDisposed && ImageScalingChanged != null)
                ImageScalingChanged(this, EventArgs.Empty);
        }

        /// <summary>Gets or sets the image shown.</summary>
        [DefaultValue(null)]
        public Image Image
        {
            get { return XInputImage.Image; }
            set { XInputImage.Image = value; }
        }

        /// <summary>Gets or sets the alignment of the image.</summary>
        [DefaultValue(InputImageAlignment.TopLeft)]
        public InputImageAlignment ImageAlign
        {
            get { return XInputImage.ImageAlign; }
            set { XInputImage.ImageAlign = value; }
        }

        /// <summary>Gets or sets how the image is scaled.</summary>
        [DefaultValue(InputImageScaling.Scale)]
        public InputImageScaling ImageScaling
        {
            get { return XInputImage.ImageScaling; }
            set { XInputImage.ImageScaling = value; }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            ImageAlign = XmlUtil.Read(node, "imageAlign", InputImageAlignment.TopLeft);
            ImageScaling = XmlUtil.Read(node, "imageScaling", InputImageScaling.Scale);
            Image = XmlUtil.ReadImage(node, "image");
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("image");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "imageAlign", ImageAlign, InputImageAlignment.TopLeft);
            XmlUtil.Write(writer, "imageScaling", ImageScaling, InputImageScaling.Scale);
            XmlUtil.WriteImage(writer, "image", Image);
            writer.WriteEndElement();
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

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("separator");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            writer.WriteEndElement();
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

        /// <summary>Occurs when the value changes.</summary>
        public event EventHandler ValueChanged;

        internal void RaiseValueChanged()
        {
            if (!IsDisposed && ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>Gets or sets the value, in Minimum..Maximum.</summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return XInputProgressBar.Value; }
            set { XInputProgressBar.Value = value; }
        }

        /// <summary>Gets or sets the lowest value.</summary>
        [DefaultValue(0)]
        public int Minimum
        {
            get { return XInputProgressBar.Minimum; }
            set { XInputProgressBar.Minimum = value; }
        }

        /// <summary>Gets or sets the highest value.</summary>
        [DefaultValue(100)]
        public int Maximum
        {
            get { return XInputProgressBar.Maximum; }
            set { XInputProgressBar.Maximum = value; }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Minimum = XmlUtil.Read(node, "minimum", 0);
            Maximum = XmlUtil.Read(node, "maximum", 100);
            Value = XmlUtil.Read(node, "value", 0);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("progressBar");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "minimum", Minimum, 0);
            XmlUtil.Write(writer, "maximum", Maximum, 100);
            XmlUtil.Write(writer, "value", Value, 0);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Represents a radio button in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public partial class InputRadioButton : InputComponent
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

        /// <summary>Occurs when the button is checked or unchecked.</summary>
        public event EventHandler CheckedChanged;

        internal void RaiseCheckedChanged()
        {
            if (!IsDisposed && CheckedChanged != null)
                CheckedChanged(this, EventArgs.Empty);
        }

        private List<InputRadioButton> _buttons;
        private int _buttonIndex;

        /// <summary>Finds the radio buttons of the item's group: the radio buttons among its owner's items with its
        /// GroupName, in their order (a lone button is its own group).</summary>
        internal void UpdateGroup()
        {
            _buttons = new List<InputRadioButton>();
            InputComponentCollection siblings = Owner != null ? Owner.GetComponents() : null;
            if (siblings != null)
            {
                foreach (InputComponent c in siblings)
                {
                    InputRadioButton rb = c as InputRadioButton;
                    if (rb != null && IsSameGroup(rb))
                        _buttons.Add(rb);
                }
            }
            if (!_buttons.Contains(this))
                _buttons.Add(this);
            _buttonIndex = _buttons.IndexOf(this);
        }

        /// <summary>The item's place in its group (after UpdateGroup).</summary>
        internal int ButtonIndex
        {
            get { return _buttonIndex; }
        }

        /// <summary>The buttons of the item's group (after UpdateGroup).</summary>
        internal List<InputRadioButton> Buttons
        {
            get { return _buttons; }
        }

        /// <summary>Occurs when the checked button of the item's group changes.</summary>
        public event EventHandler SelectedIndexChanged;

        internal void RaiseSelectedIndexChanged()
        {
            if (!IsDisposed && SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>Gets or sets whether the button is checked; checking it unchecks the others of its group.</summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return XInputRadioButton.Checked; }
            set { XInputRadioButton.Checked = value; }
        }

        /// <summary>Gets or sets the button's text.</summary>
        public override string Text
        {
            get { return XInputRadioButton.Text; }
            set
            {
                if (XInputRadioButton.Text != value)
                {
                    XInputRadioButton.Text = value ?? string.Empty;
                    XInputElement.SetDirty();
                    RaiseTextChanged();
                }
            }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
            GroupName = XmlUtil.Read(node, "groupName", string.Empty);
            Checked = XmlUtil.Read(node, "checked", false);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("radioButton");
            SaveCommonProperties(writer, ExcludedProperties.None);
            XmlUtil.Write(writer, "groupName", GroupName ?? string.Empty, string.Empty);
            XmlUtil.Write(writer, "checked", Checked, false);
            writer.WriteEndElement();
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

        /// <summary>Occurs when the thumb is moved by the mouse or the keyboard.</summary>
        public event EventHandler Scroll;

        internal void RaiseScroll()
        {
            if (!IsDisposed && Scroll != null)
                Scroll(this, EventArgs.Empty);
        }

        /// <summary>Occurs when the value changes.</summary>
        public event EventHandler ValueChanged;

        internal void RaiseValueChanged()
        {
            if (!IsDisposed && ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>Gets or sets the value, in Minimum..Maximum.</summary>
        [DefaultValue(0)]
        public int Value
        {
            get { return XInputTrackBar.Value; }
            set { XInputTrackBar.Value = value; }
        }

        /// <summary>Gets or sets the lowest value.</summary>
        [DefaultValue(0)]
        public int Minimum
        {
            get { return XInputTrackBar.Minimum; }
            set { XInputTrackBar.Minimum = value; }
        }

        /// <summary>Gets or sets the highest value.</summary>
        [DefaultValue(10)]
        public int Maximum
        {
            get { return XInputTrackBar.Maximum; }
            set { XInputTrackBar.Maximum = value; }
        }

        /// <summary>Gets or sets every how many values a tick is drawn; 0 draws none.</summary>
        [DefaultValue(5)]
        public int TickFrequency
        {
            get { return XInputTrackBar.TickFrequency; }
            set { XInputTrackBar.TickFrequency = value; }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Minimum = XmlUtil.Read(node, "minimum", 0);
            Maximum = XmlUtil.Read(node, "maximum", 10);
            Value = XmlUtil.Read(node, "value", 0);
            TickFrequency = XmlUtil.Read(node, "tickFrequency", 5);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("trackBar");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "minimum", Minimum, 0);
            XmlUtil.Write(writer, "maximum", Maximum, 10);
            XmlUtil.Write(writer, "value", Value, 0);
            XmlUtil.Write(writer, "tickFrequency", TickFrequency, 5);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Represents a drop-down menu of items in an input panel.
    /// </summary>
    [ToolboxItem(false)]
    public partial class InputMenu : InputDropDown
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

        private InputComponentCollection _items;

        /// <summary>Gets the menu's items.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputComponentCollection Items
        {
            get { return _items; }
        }

        internal override void CreateCollection()
        {
            _items = new InputComponentCollection(this);
        }

        internal override void ClearCollection()
        {
            if (_items != null)
                _items.Clear();
        }

        internal override InputComponentCollection GetComponents()
        {
            return _items;
        }

        /// <summary>Gets or sets the menu's text.</summary>
        public override string Text
        {
            get { return XInputMenu.Text; }
            set
            {
                if (XInputMenu.Text != value)
                {
                    XInputMenu.Text = value ?? string.Empty;
                    RaiseTextChanged();
                }
            }
        }

        // the menu and the split button load and save their settings and items alike
        internal override void Load(System.Xml.XmlNode node)
        {
            _items.Clear(true);
            LoadCommonProperties(node, ExcludedProperties.None);
            NoHideOnItemClick = XmlUtil.Read(node, "noHideOnItemClick", false);
            GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);
            MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 0);
            foreach (System.Xml.XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == System.Xml.XmlNodeType.Element)
                {
                    var component = InputComponent.Create(childNode, null);
                    _items.Add(component);
                    component.Load(childNode);
                }
            }
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(this is InputSplitButton ? "splitButton" : "menu");
            SaveCommonProperties(writer, ExcludedProperties.None);
            XmlUtil.Write(writer, "noHideOnItemClick", NoHideOnItemClick, false);
            XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, false);
            XmlUtil.Write(writer, "maxDropDownItems", MaxDropDownItems, 0);
            foreach (InputComponent component in _items)
                component.Save(writer);
            writer.WriteEndElement();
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

        /// <summary>Gets or sets the Windows Forms control the item hosts.</summary>
        [DefaultValue(null)]
        public Control Control
        {
            get { return XInputControlHost.Control; }
            set { XInputControlHost.Control = value; }
        }

        /// <summary>Called before the hosted control is released, so a subclass unhooks its handlers from it.</summary>
        protected virtual void OnUnsubscribeControlEvents(Control control)
        {
        }

        internal void RaiseOnUnsubscribeControlEvents(Control control)
        {
            OnUnsubscribeControlEvents(control);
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

        /// <summary>
        /// Initializes a new instance of the <see cref="InputOption"/> class with its text.
        /// </summary>
        public InputOption(string text)
        {
            Text = text;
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

        private string _text = string.Empty;

        /// <summary>Gets or sets the option's text.</summary>
        public override string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                XInputElement.SetDirty();
            }
        }

        internal override void Load(System.Xml.XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
        }

        internal override void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("option");
            SaveCommonProperties(writer, ExcludedProperties.None);
            writer.WriteEndElement();
        }
    }
}
