namespace C1.Win.C1Win7Pack
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using C1.Win.C1Win7Pack.Localization;

    /// <summary>
    /// Represents a C1RadioButton class.
    /// </summary>
    public class C1RadioButton : System.ICloneable
    {
        private C1TaskDialog _owner;
        /// <summary>
        /// An ID of -1 means unassigned. AttachToDialog replaces any negative ID with one from the
        /// dialog.
        /// </summary>
        private int _id = -1;
        private string _name = string.Empty;
        private string _text = string.Empty;
        private bool _enabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadioButton"/> class.
        /// </summary>
        public C1RadioButton()
        {
        }

        /// <summary>
        /// Copies only text and enabled state. The clone starts with no owner, ID -1 and an empty
        /// name, so attaching it gets a new ID and, with command links, a new default name.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return new C1RadioButton()
            {
                _text = _text,
                _enabled = _enabled
            };
        }

        /// <summary>
        /// Gets a value indicating the <see cref="C1TaskDialog"/> that contains this instance.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TaskDialog Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the radio button.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(-1)]
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets a name for the radio button.
        /// </summary>
        /// <remarks>
        /// If <see cref="Name"/> property value is not specified and <see cref="C1TaskDialog.UseCommandLinks"/>
        /// property is set to <c>true</c>, the name is generated automatically.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("C1RadioButton.Name", "Name associated with the radio button.")]
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null becomes empty, so the Length checks in AttachToDialog never see null.
                _name = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the radio button.
        /// </summary>
        /// <remarks>
        /// If <see cref="Text"/> property value is not specified and <see cref="C1TaskDialog.UseCommandLinks"/>
        /// property is set to <c>true</c>, the text is generated automatically.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1RadioButton.Text", "Specifies the radio button text.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                // Update runs only on an actual change, and only when an owner is attached.
                if (_text != value)
                {
                    _text = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the radio button is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadioButton.Enabled", "Indicates whether the radio button is enabled.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    // The dialog is notified only while it is working. Otherwise only the field
                    // changes.
                    if ((_owner != null) && _owner.Working)
                        _owner.Do(MessageCode.Brisaren136, _id, (value) ? 1 : 0);
                }
            }
        }

        internal void AttachToDialog(C1TaskDialog source)
        {
            // Attaching to the same dialog again does nothing. Passing null detaches but keeps the
            // ID and name.
            if (_owner != source)
            {
                _owner = source;
                if (source != null)
                {
                    if (_id < 0)
                        _id = source.GetValidRadioId();
                    if ((_name.Length == 0) && source.UseCommandLinks)
                    {
                        // generate default name
                        int num = 0;
                        RadioButtonCollection list = source.RadioButtons;
                        CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;
                        CompareOptions options = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
                        string name;
                        bool found;
                        // Tries 1, 2, 3 and so on until the formatted name matches no name in the
                        // dialog's list. The comparison uses the current culture and ignores case,
                        // kana type and width. Example: if the names for 1 and 2 are taken, num
                        // ends at 3.
                        do
                        {
                            num++;
                            found = false;
                            name = string.Format(Const.RadioButtonName_Format, num);
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (compareInfo.Compare(name, list[i]._name, options) == 0)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        } while (found);
                        _name = name;

                        // generate default text
                        if (_text.Length == 0)
                            _text = string.Format(Const.RadioButtonText_Format, num);
                    }
                }
            }
        }

        private void Update()
        {
            if (_owner != null)
                _owner.Update();
        }
    }
}
