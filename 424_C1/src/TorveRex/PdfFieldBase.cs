// Written for this build from its callers (PdfAcrofield and PdfAcrofieldCollection of 015_C1, the fields PdfTextBox,
// PdfCheckBox, PdfRadioButton, PdfComboBox and PdfListBox beside it): the bases of the form fields and the push button,
// which no C1.TorveRex part holds (the XAML library's versions in 260_C1 tell what they do). Only the called members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the base class of the form fields (AcroForm fields).
    /// </summary>
    public abstract class PdfFieldBase
    {
        internal PdfAcrofieldFlags _options = 0;
        internal string _fieldName = null;
        internal FieldBorderWidth _borderWidth = FieldBorderWidth.Thin;
        internal FieldBorderStyle _borderStyle;
        internal Color _borderColor = Color.Black;
        internal Color _backColor = Color.Transparent;
        internal Color _foreColor = Color.Black;
        internal Font _font;
        internal float _rotation = 0;
        internal string _toolTip = null;
        internal object _defaultValue = null;
        internal object _value = null;

        internal abstract PdfFieldType FieldType { get; }

        /// <summary>
        /// Gets or sets the name of the field (empty: a name is given when the document is written).
        /// </summary>
        public string Name
        {
            get { return _fieldName ?? string.Empty; }
            set { _fieldName = value; }
        }

        /// <summary>
        /// Gets or sets the value of the field (null: its default value).
        /// </summary>
        public object Value
        {
            get { return _value ?? DefaultValue; }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the default value of the field.
        /// </summary>
        public virtual object DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the width of the field's border.
        /// </summary>
        public FieldBorderWidth BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        /// <summary>
        /// Gets or sets the style of the field's border.
        /// </summary>
        public FieldBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        /// <summary>
        /// Gets or sets the color of the field's border (with no border width: the back color).
        /// </summary>
        public Color BorderColor
        {
            get { return _borderWidth == FieldBorderWidth.None ? _backColor : _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the back color of the field.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the field's text.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the font of the field's text.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Gets the rotation of the field, in degrees.
        /// </summary>
        public virtual float Rotation
        {
            get { return _rotation; }
        }

        /// <summary>
        /// Gets or sets the tool tip of the field.
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip ?? string.Empty; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Gets or sets the text of the field's value.
        /// </summary>
        public virtual string Text
        {
            get { return _value == null || this is PdfRadioCheckBase ? DefaultText : _value.ToString(); }
            set { _value = value; }
        }

        /// <summary>
        /// Gets or sets the text of the field's default value.
        /// </summary>
        public virtual string DefaultText
        {
            get { return _defaultValue == null || this is PdfRadioCheckBase ? string.Empty : _defaultValue.ToString(); }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Gets the alignment of the field's text: near, unless the field sets its own (PdfTextBox).
        /// </summary>
        public virtual StringAlignment Alignment
        {
            get { return StringAlignment.Near; }
            set { }
        }

        // a radio button drawn as a circle
        internal bool IsRadio
        {
            get { return this is PdfRadioButton && ((PdfRadioButton)this).CheckmarkType == CheckmarkType.Circle; }
        }
    }

    /// <summary>
    /// Specifies the base class of the combo box and the list box: a field choosing among items.
    /// </summary>
    public abstract class PdfComboListBase : PdfTextFieldBase
    {
        internal Color _selectedColor = Color.FromArgb(255, 50, 154, 255);
        internal List<string> _list = new List<string>();

        /// <summary>
        /// Gets the items; a value is an item's 1-based position.
        /// </summary>
        public List<string> Items
        {
            get { return _list; }
        }

        /// <summary>
        /// Gets the color of the selected item.
        /// </summary>
        public Color SelectedColor
        {
            get { return _selectedColor; }
        }

        /// <summary>
        /// Gets or sets the default value (none set: the first item, when there are items).
        /// </summary>
        public override object DefaultValue
        {
            get { return base.DefaultValue ?? (_list.Count > 0 ? (object)1 : null); }
            set { base.DefaultValue = value; }
        }

        /// <summary>
        /// Gets or sets the text of the selected item.
        /// </summary>
        public override string Text
        {
            get { return GetTextForValue(Value); }
            set { Value = GetValueForText(value); }
        }

        /// <summary>
        /// Gets or sets the text of the default item.
        /// </summary>
        public override string DefaultText
        {
            get { return GetTextForValue(DefaultValue); }
            set { DefaultValue = GetValueForText(value); }
        }

        // a position 1..Count gives its item, anything else its own text
        internal string GetTextForValue(object value)
        {
            if (value == null)
                return string.Empty;
            int val;
            if (int.TryParse(value.ToString(), out val) && val > 0 && val <= _list.Count)
                return _list[val - 1];
            return value.ToString();
        }

        // the 1-based position of the text (a number in range is taken as a position), else null
        internal object GetValueForText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            int val;
            if (int.TryParse(text, out val) && val > 0 && val <= _list.Count)
                return val;
            int idx = _list.IndexOf(text);
            return idx != -1 ? (object)(idx + 1) : null;
        }
    }

    /// <summary>
    /// A push button field, with its image and the actions its state changes start.
    /// </summary>
    public class PdfPushButton : PdfFieldBase
    {
        internal ButtonLayout _layout;
        internal ActionCollection _actions;
        internal int _imageIndex;
        internal PdfImage _img;
        internal Image _image;
        internal bool _active;

        /// <summary>
        /// Initializes a new push button (gray).
        /// </summary>
        public PdfPushButton()
        {
            BackColor = Color.FromArgb(255, 192, 192, 192);
            _actions = new ActionCollection();
            _options |= PdfAcrofieldFlags.PushButton;
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.PushButton; }
        }

        /// <summary>
        /// Gets or sets how the image and the text are laid out.
        /// </summary>
        public ButtonLayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Gets or sets the image of the button.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets whether the button is drawn active.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Gets the actions of the button, by state change.
        /// </summary>
        public ActionCollection Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// An action a state change of the button starts.
        /// </summary>
        public class Action
        {
            ButtonAction _actionType;
            string _cmd;

            /// <summary>
            /// Initializes an action of a type, with its command (menu name, URL, file, page number or field name).
            /// </summary>
            public Action(ButtonAction actionType, string cmd)
            {
                _actionType = actionType;
                _cmd = cmd;
            }

            // what the action does (155's PDF export bounds a GotoPage action's page by the pages written)
            public ButtonAction ActionType
            {
                get { return _actionType; }
            }

            // the page number (from 1) a GotoPage action goes to: its command
            public int PageNo
            {
                get { int page; int.TryParse(_cmd, out page); return page; }
                set { _cmd = value.ToString(); }
            }

            // the objects the action writes: the action, and the file specification of an OpenFile action
            internal int GetObjectCount(TorveRexDocumentBase doc)
            {
                return _actionType == ButtonAction.OpenFile ? 2 : 1;
            }

            // next: another action follows in the chain, at the next object
            internal void Write(TorveRexDocumentBase doc, PdfPushButton button, bool next)
            {
                int objNo = doc.BeginObj("Push button action (acrofield)");
                doc.BeginDict();
                switch (_actionType)
                {
                    case ButtonAction.CallMenu:
                        doc.AddDictEntry("N", "/" + _cmd);
                        doc.AddDictEntry("S", "/Named");
                        break;
                    case ButtonAction.OpenUrl:
                        doc.AddDictEntry("URI", _cmd, true);
                        doc.AddDictEntry("S", "/URI");
                        break;
                    case ButtonAction.OpenFile:
                        doc.AddDictEntry("F", doc.FmtReference(objNo + 1));
                        doc.AddDictEntry("S", "/Launch");
                        doc.AddDictEntry("NewWindow", "true");
                        break;
                    case ButtonAction.GotoPage:
                        int page;
                        int.TryParse(_cmd, out page);
                        // the pages are written after the fields: the document counts their objects ahead
                        doc.AddDictEntry("D", string.Format("[{0}/Fit]", doc.FmtReference(doc._firstPageID + Math.Max(0, page - 1))));
                        doc.AddDictEntry("S", "/GoTo");
                        break;
                    case ButtonAction.ClearFields:
                        if (!string.IsNullOrEmpty(_cmd))
                            doc.AddDictEntry("D", string.Format("[({0})]", _cmd));
                        doc.AddDictEntry("Flags", "1");
                        doc.AddDictEntry("S", "/ResetForm");
                        break;
                    case ButtonAction.ShowField:
                    case ButtonAction.HideField:
                        if (_actionType == ButtonAction.ShowField)
                            doc.AddDictEntry("H", "false");
                        doc.AddDictEntry("S", "/Hide");
                        doc.AddDictEntry("T", _cmd, true);
                        break;
                }
                if (next)
                    doc.AddDictEntry("Next", doc.FmtReference(objNo + GetObjectCount(doc)));
                doc.EndDict();
                doc.EndObj();
                if (_actionType == ButtonAction.OpenFile)
                {
                    doc.BeginObj("File name (acrofield)");
                    doc.BeginDict();
                    doc.AddDictEntry("F", _cmd.Replace('\\', '/'), true);
                    doc.AddDictEntry("Type", "/Filespec");
                    doc.EndDict();
                    doc.EndObj();
                }
            }
        }

        /// <summary>
        /// The actions of a push button by state change, enumerated in the order they are written.
        /// </summary>
        public class ActionCollection : IEnumerable
        {
            List<Action> _released = new List<Action>();
            List<Action> _pressed = new List<Action>();
            List<Action> _mouseEnter = new List<Action>();
            List<Action> _mouseLeave = new List<Action>();
            List<Action> _gotFocus = new List<Action>();
            List<Action> _lostFocus = new List<Action>();

            /// <summary>Gets the actions started when the button is released.</summary>
            public List<Action> Released { get { return _released; } }
            /// <summary>Gets the actions started when the button is pressed.</summary>
            public List<Action> Pressed { get { return _pressed; } }
            /// <summary>Gets the actions started when the mouse enters the button.</summary>
            public List<Action> MouseEnter { get { return _mouseEnter; } }
            /// <summary>Gets the actions started when the mouse leaves the button.</summary>
            public List<Action> MouseLeave { get { return _mouseLeave; } }
            /// <summary>Gets the actions started when the button gets the focus.</summary>
            public List<Action> GotFocus { get { return _gotFocus; } }
            /// <summary>Gets the actions started when the button loses the focus.</summary>
            public List<Action> LostFocus { get { return _lostFocus; } }

            // the actions run on the state change (155's PDF export adds an input control's actions by its user action)
            public List<Action> this[ButtonStateChange stateChange]
            {
                get
                {
                    switch (stateChange)
                    {
                        case ButtonStateChange.Pressed: return _pressed;
                        case ButtonStateChange.MouseEnter: return _mouseEnter;
                        case ButtonStateChange.MouseLeave: return _mouseLeave;
                        case ButtonStateChange.GotFocus: return _gotFocus;
                        case ButtonStateChange.LostFocus: return _lostFocus;
                        default: return _released;
                    }
                }
            }

            /// <summary>
            /// Enumerates the lists of actions: released, pressed, mouse enter, mouse leave, got focus, lost focus.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return new List<Action>[] { _released, _pressed, _mouseEnter, _mouseLeave, _gotFocus, _lostFocus }.GetEnumerator();
            }
        }
    }
}
