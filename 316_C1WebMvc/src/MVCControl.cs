using System;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Setting information of an MVC control.
    /// </summary>
    public class MVCControl
    {
        /// <summary>
        /// Holds the constructor argument of a Name("...") style call.
        /// </summary>
        internal string ControlValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="codeType">Code type of the control block.</param>
        public MVCControl(BlockCodeType codeType = BlockCodeType.CSharp)
        {
            Properties = new Dictionary<string, MVCProperty>();
            CodeType = codeType;
        }
        /// <summary>
        /// Gets or sets start position of this control block in  HTML File.
        /// </summary>
        public int StartIndex { get; set; }

        /// <summary>
        /// End position of this control block in  HTML File.
        /// </summary>
        public int EndIndex { get; set; }

        /// <summary>
        /// Control name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the model type of this MVC control.
        /// </summary>
        public string ModelType { get; set; }

        /// <summary>
        /// Gets the property setting information of this MVC control.
        /// </summary>
        public Dictionary<string, MVCProperty> Properties { get; set; }

        /// <summary>
        /// Gets or sets the parsed binding expression of this MVC control.
        /// </summary>
        public MVCProperty Binding { get; set; }

        /// <summary>
        /// Gets code type of mvc model code.
        /// </summary>
        public BlockCodeType CodeType { get; private set; }

        /// <summary>
        /// Rendered content of this control block.
        /// </summary>
        internal string RenderedText { get; set; }

    }

    /// <summary>
    /// Setting information of an MVC property.
    /// </summary>
    public class MVCProperty
    {
        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">Property value.</param>
        /// <param name="renderedText">Rendered text content.</param>
        public MVCProperty(string name, object value, string renderedText)
        {
            Name = name;
            Value = value;
            RenderedText = renderedText;
        }

        /// <summary>
        /// Property name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Property rendered value.
        /// </summary>
        public string RenderedText { get; set; }

        /// <summary>
        /// Property value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Is this property ignored?
        /// </summary>
        public bool IsIgnored { get; set; }

        /// <summary>
        /// Is this property need to show a text editor.
        /// </summary>
        public bool NeedTextEditor { get; set; }

        /// <summary>
        /// Adjust rendered text content when value type is changed by UI.
        /// </summary>
        /// <param name="newValue">Property value.</param>
        public void AdjustRenderedText(object newValue)
        {
            // Every occurrence of the old value's text in RenderedText is replaced, not just the
            // argument. Value and newValue must be non-null.
            var renderedText = RenderedText;
            var newRenderedText = renderedText.Replace(Value.ToString(), newValue.ToString());
            Value = newValue;
            RenderedText = newRenderedText;
        }
    }
    /// <summary>
    /// Represents a group of mvc control.
    /// </summary>
    public class MVCControlCollection
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MVCControlCollection()
        {
            Items = new List<MVCControl>();
        }
        /// <summary>
        /// Gets or sets collection variable name.
        /// </summary>
        public string VarialbeName { get; set; }
        /// <summary>
        /// Members of mvc controls.
        /// </summary>
        public List<MVCControl> Items { get; set; }
    }
}
