using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.MisaVia.Printing
{
    /// <summary>
    /// Represents information about <see cref="PrintTag"/>.
    /// </summary>
    public class TagInfo
    {
        private object _value;
        private string _value2;
        private string _name;
        private bool _showInDialog;
        private System.Type _type;
        private object _tag;
        private TagInputParams _inputParams;

        /// <summary>
        /// Reads the tag's members by reflection through the runtime type in
        /// PrintDocumentWrapper._typeTag. A member is copied only if that type exposes it. If the
        /// type or the tag is null, the instance keeps default fields and InputParams stays null.
        /// </summary>
        internal TagInfo(object tag)
        {
            var tagType = PrintDocumentWrapper._typeTag;
            if (tagType == null || tag == null) return;
            _tag = tag;

            PropertyInfo prop = tagType.GetProperty("Name");
            if (prop != null) _name = prop.GetValue(tag, null).ToString();
            prop = tagType.GetProperty("Description");
            if (prop != null) _value2 = (string)prop.GetValue(tag, null);
            prop = tagType.GetProperty("ShowInDialog");
            if (prop != null) _showInDialog = (bool)prop.GetValue(tag, null);
            prop = tagType.GetProperty("Type");
            if (prop != null) _type = prop.GetValue(tag, null) as System.Type;
            prop = tagType.GetProperty("Value");
            if (prop != null) _value = prop.GetValue(tag, null);
            // Read runs last because, when the tag has no params object, it picks the default
            // params kind from Type, which must already be set here. The early return above also
            // guarantees Read sees a non-null tag type.
            this.Read();
        }

        // reads input params to InputParams property
        void Read()
        {
            System.Type tagType = PrintDocumentWrapper._typeTag;
            PropertyInfo prop = tagType.GetProperty("InputParams");
            if (prop != null)
            {
                object inputParamsObj = prop.GetValue(_tag, null);

                if (inputParamsObj != null)
                {
                    // Dispatch is on the simple name of the runtime params type. An unlisted name
                    // leaves _inputParams null, and then IsShowLabel is not read either. Each case
                    // reads members through its own cached type and unboxes them as int.
                    switch (inputParamsObj.GetType().Name)
                    {
                        case "TagStringInputParams":
                            _inputParams = new TagStringInputParams();
                            prop = PrintDocumentWrapper._typeTagStringInputParams.GetProperty("MaxLength");
                            if (prop != null) ((TagStringInputParams)_inputParams).MaxLength = (int)prop.GetValue(inputParamsObj, null);
                            break;

                        case "TagDateTimeInputParams":
                            _inputParams = new TagDateTimeInputParams();
                            prop = PrintDocumentWrapper._typeTagDateTimeInputParams.GetProperty("Format");
                            if (prop != null) ((TagDateTimeInputParams)_inputParams).Format = (int)prop.GetValue(inputParamsObj, null);
                            break;

                        case "TagListInputParams":
                            _inputParams = new TagListInputParams();
                            System.Type typeParams = PrintDocumentWrapper._typeTagListInputParams;
                            prop = typeParams.GetProperty("Type");
                            if (prop != null) ((TagListInputParams)_inputParams).Type = (int)prop.GetValue(inputParamsObj, null);
                            prop = typeParams.GetProperty("Items");
                            if (prop != null)
                            {
                                // Items are copied only when the collection is a CollectionBase;
                                // otherwise Items stays empty. Each item's Value is added in
                                // collection order.
                                var col = prop.GetValue(inputParamsObj, null) as System.Collections.CollectionBase;
                                if (col != null)
                                {
                                    var valProp = PrintDocumentWrapper._typeTagListInputItem.GetProperty("Value");
                                    foreach (var item in col)
                                    {
                                        ((TagListInputParams)_inputParams).Items.Add(valProp.GetValue(item, null));
                                    }
                                }
                            }
                            break;

                        case "TagBoolInputParams":
                            _inputParams = new TagBoolInputParams();
                            break;
                        case "TagNumericInputParams":
                            _inputParams = new TagNumericInputParams();
                            System.Type numberParam = PrintDocumentWrapper._typeNumericInputParams;
                            prop = numberParam.GetProperty("Minimum");
                            if (prop != null) ((TagNumericInputParams)_inputParams).Minimum = (int)prop.GetValue(inputParamsObj, null);
                            prop = numberParam.GetProperty("Maximum");
                            if (prop != null) ((TagNumericInputParams)_inputParams).Maximum = (int)prop.GetValue(inputParamsObj, null);
                            prop = numberParam.GetProperty("Increment");
                            if (prop != null) ((TagNumericInputParams)_inputParams).Increment = (int)prop.GetValue(inputParamsObj, null);
                            break;
                    }
                    // IsShowLabel is obtained by invoking a method on the base params type, not
                    // from a property, and only when one of the known params kinds was built.
                    if (_inputParams != null)
                    {
                        MethodInfo method = PrintDocumentWrapper._typeBaseTagInputParams.GetMethod("IsShowLabel");
                        if (method != null) _inputParams.IsShowLabel = (bool)method.Invoke(inputParamsObj, null);
                    }
                }
                else
                {
                    // The tag carries no params object, so default params are chosen from the
                    // tag's value type. Any type other than string, bool, DateTime or int leaves
                    // InputParams null.
                    if (Type == typeof(string)) _inputParams = new TagStringInputParams();
                    else if (Type == typeof(bool)) _inputParams = new TagBoolInputParams();
                    else if (Type == typeof(DateTime)) _inputParams = new TagDateTimeInputParams();
                    else if (Type == typeof(int)) _inputParams = new TagNumericInputParams();
                }
            }
        }

        // sets new TagInfo to current
        internal void CopyFrom(TagInfo other)
        {
            // After switching to the other tag object, assigning Value pushes this instance's
            // cached value into that tag. Name, description, type and params stay those of this
            // instance.
            _tag = other._tag;
            this.Value = Value;
        }

        #region public properties
        /// <summary>
        /// Gets or sets value of current tag.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                // The value is written to the underlying tag first, then cached. The getter
                // returns only the cached value and never re-reads the tag. If the tag type has no
                // Value property, only the cache changes.
                PropertyInfo prop = PrintDocumentWrapper._typeTag.GetProperty("Value");
                if (prop != null) prop.SetValue(_tag, value, null);
                _value = value;
            }
        }

        /// <summary>
        /// Gets value indicating whether current tag must shows in input dialog.
        /// </summary>
        public bool ShowInDialog
        {
            get
            {
                return _showInDialog;
            }
        }

        /// <summary>
        /// Gets value with name of current tag.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets the description of current tag.
        /// </summary>
        public string Description
        {
            get { return _value2; }
            set { _value2 = value; }
        }

        /// <summary>
        /// Gets value with type of current tag.
        /// </summary>
        [Browsable(false)]
        public System.Type Type
        {
            get {return _type; }
        }

        /// <summary>
        /// Gets value with <see cref="TagInputParams"/>.
        /// </summary>
        [Browsable(false)]
        public TagInputParams InputParams
        {
            get { return _inputParams; }
        }
        #endregion
    }

    #region TagInputParams classes

    /// <summary>
    /// Base class for tag parameters.
    /// </summary>
    /// <remarks>Contains properties that describes user interface of filling tag in standard tag input dialog.</remarks>
    public abstract class TagInputParams
    {
        private bool _isShowLabel;

        /// <summary>
        /// Gets or sets value indicating whether this tag added to tags list in standard tag input dialog.
        /// </summary>
        public bool IsShowLabel
        {
            get
            {
                return _isShowLabel;
            }
            set
            {
                _isShowLabel = value;
            }
        }

    }

    /// <summary>
    /// Describes parameters of string tag in standard tag input dialog.
    /// </summary>
    public class TagStringInputParams : TagInputParams
    {
        /// <summary>
        /// Used when the tag's params expose no MaxLength.
        /// </summary>
        internal const int DefaultMaxLength = 32767;
        private int _maxLength = DefaultMaxLength;

        /// <summary>
        /// Initializes a new instance of <see cref="TagStringInputParams"/> class.
        /// </summary>
        public TagStringInputParams() : base() {
        }

        /// <summary>
        /// Gets or sets value with the max length of string.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                _maxLength = value;
            }
        }
    }

    /// <summary>
    /// Describes parameters of datetime tag in standard tag input dialog.
    /// </summary>
    public class TagDateTimeInputParams : TagInputParams
    {
        /// <summary>
        /// Format is an int passed through from the tag's params; 1 applies only when it is not
        /// read.
        /// </summary>
        internal const int DefaultFormat = 1;
        private int _format = DefaultFormat;

        /// <summary>
        /// Initializes a new instance of <see cref="TagDateTimeInputParams"/> class.
        /// </summary>
        public TagDateTimeInputParams()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the format of datetime.
        /// </summary>
        public int Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }
    }

    /// <summary>
    /// Describes parameters of list tag in standard tag input dialog.
    /// </summary>
    public class TagListInputParams : TagInputParams
    {
        /// <summary>
        /// Type is an int passed through from the tag's params; 1 applies only when it is not read.
        /// </summary>
        internal const int DefaultType = 1;
        private int _type = DefaultType;
        /// <summary>
        /// Created once and only ever filled; the getter hands out this same instance, so callers
        /// add to it directly.
        /// </summary>
        private List<object> _items = new List<object>();

        /// <summary>
        /// Initializes a new instance of <see cref="TagListInputParams"/> class.
        /// </summary>
        public TagListInputParams()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the type of element in list.
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Gets list of items.
        /// </summary>
        public List<object> Items
        {
            get
            {
                return _items;
            }
        }
    }

    /// <summary>
    /// Describes parameters of bool tag in standard tag input dialog.
    /// </summary>
    public class TagBoolInputParams : TagInputParams
    {
        /// <summary>
        /// Initializes a new instance of <see cref="TagBoolInputParams"/> class.
        /// </summary>
        public TagBoolInputParams() : base() {
        }
    }

    /// <summary>
    /// Describes parameters of number tag in standard tag input dialog.
    /// </summary>
    public class TagNumericInputParams : TagInputParams
    {
        /// <summary>
        /// The defaults span the whole int range, so without Minimum and Maximum from the tag any
        /// int is accepted. Nothing here keeps Minimum &lt;= Maximum or Increment positive.
        /// </summary>
        internal const int DefaultMinimum = int.MinValue;
        internal const int DefaultMaximum = int.MaxValue;
        internal const int DefaultIncrement = 1;

        private int _minimum = DefaultMinimum;
        private int _maximum = DefaultMaximum;
        private int _increment = DefaultIncrement;

        /// <summary>
        /// Initializes a new instance of <see cref="TagNumericInputParams"/> class.
        /// </summary>
        public TagNumericInputParams()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets minimal valid value.
        /// </summary>
        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets maximal valid value.
        /// </summary>
        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets step.
        /// </summary>
        /// <remarks>The increment determines how much the value increases or decreases each time the user clicks one of the arrows on the spin button.</remarks>
        public int Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                _increment = value;
            }
        }
    }
    #endregion
}
