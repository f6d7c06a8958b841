// Joined into C1.WPF.Extended from C1.WPF.PropertyGrid's copy (619_C1WPFPropertyGrid/src/C1PropertyGrid.cs): the grid's
// row and category container event data and the attributes that its PropertyAttribute reads (Browsable, Display,
// DisplayFormat, Editor, Minimum/MaximumValue, PropertyBinding), which no C1.WPF.Extended file holds; its namespace.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Event data passed to the handler of the <see cref="ExpanderRendered"/> event.
    /// </summary>
    public class CategoryContainerChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryContainerChangedEventArgs"/> class.
        /// </summary>
        /// <param name="categoryContainer">The <see cref="C1Expander"/> category container instance generated.</param>
        public CategoryContainerChangedEventArgs(C1Expander categoryContainer)
        {
            // Set once here; the private setter keeps the container fixed for all handlers.
            CategoryContainer = categoryContainer;
        }

        /// <summary>
        /// Gets the <see cref="C1Expander"/> category container instance generated.
        /// </summary>
        public C1Expander CategoryContainer { get; private set; }
    }

    /// <summary>
    /// Event data passed to the handler of the <see cref="PropertyBoxRendered"/>, <see cref="CategoryContainerRendered"/> event.
    /// </summary>
    public class PropertyBoxChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBoxChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyBox">The <see cref="PropertyBoxChangedEventArgs"/> property box instance generated.</param>
        public PropertyBoxChangedEventArgs(PropertyBox propertyBox)
        {
            this.PropertyBox = propertyBox;
        }

        /// <summary>
        /// Gets the <see cref="PropertyBox"/> instance.
        /// </summary>
        public PropertyBox PropertyBox { get; private set; }
    }

    /// <summary>
    /// Event data passed to the handler of the <see cref="ChangingPropertyBox"/> event.
    /// </summary>
    public class ChangingPropertyBoxEventArgs : PropertyBoxChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangingPropertyBoxEventArgs"/> class.
        /// </summary>
        /// <param name="property">Target <see cref="PropertyInfo"/> instance.</param>
        /// <param name="propertyBox">The <see cref="PropertyBox"/> instance generated.</param>
        public ChangingPropertyBoxEventArgs(PropertyInfo property, PropertyBox propertyBox)
            : base(propertyBox)
        {
            // Handlers may set Cancel; the PropertyInfo tells them which property the box is for.
            Property = property;
        }

        /// <summary>
        /// Gets the target <see cref="PropertyInfo"/> instance.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or Sets whether this event is canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// An attribute that is used to apply browsable metadata to a item.
    /// </summary>
    public class BrowsableAttribute : Attribute
    {
        /// <summary>
        /// Indicates whether the item is browsable, can be dispalyed in the <see cref="C1PropertyGrid"/>.
        /// </summary>
        public bool Browsable
        {
            // Only the constructor sets this, so the flag is fixed once the attribute is applied.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsableAttribute"/> class.
        /// </summary>
        /// <param name="isBrowsable">Indicates whether the item is browsable.</param>
        public BrowsableAttribute(bool isBrowsable)
        {
            Browsable = isBrowsable;
        }
    }

    /// <summary>
    /// An attribute that is used to specify the minimum value of a property.
    /// </summary>
    public class MinimumValueAttribute : Attribute
    {
        /// <summary>
        /// Gets the minimum value of a property.
        /// </summary>
        public double MinimumValue
        {
            // Stored as double so one attribute serves every numeric property type.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MinimumValueAttribute"/> class.
        /// </summary>
        /// <param name="minimumValue">minimum value.</param>
        public MinimumValueAttribute(double minimumValue)
        {
            MinimumValue = minimumValue;
        }
    }

    /// <summary>
    /// An attribute that is used to specify the maximum value of a property.
    /// </summary>
    public class MaximumValueAttribute : Attribute
    {
        /// <summary>
        /// Gets the maximum value of a property.
        /// </summary>
        public double MaximumValue
        {
            // Stored as double so one attribute serves every numeric property type.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaximumValueAttribute"/> class.
        /// </summary>
        /// <param name="maximumValue">maximum value.</param>
        public MaximumValueAttribute(double maximumValue)
        {
            MaximumValue = maximumValue;
        }
    }


    /// <summary>
    /// An attribute that is used to specify a type editor for a property.
    /// </summary>
    public class EditorAttribute : Attribute
    {
        /// <summary>
        /// Gets the Type of editor for editing the property.
        /// </summary>
        public Type Editor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the editor instance for editing the property.
        /// </summary>
        public ITypeEditorControl EditorInstance
        {
            get
            {
                // A type that cannot be created or is not an ITypeEditorControl yields null
                // instead of an exception.
                try
                {
                    // Each read makes a new editor instance.
                    return TypeEx.New<ITypeEditorControl>(Editor);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorAttribute"/> class.
        /// </summary>
        /// <param name="editor">Editor type.</param>
        public EditorAttribute(Type editor)
        {
            Editor = editor;
        }
    }

    /// <summary>
    /// An attribute that is used to bind a <see cref="Binding"/> instance to a property.
    /// </summary>
    [CLSCompliant(false)]
    public class PropertyBindingAttribute : Attribute
    {
        /// <summary>
        /// Getd the <see cref="Binding"/> instance
        /// which is used to binding for a property.
        /// </summary>
        public Binding PropertyBinding
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyBindingAttribute"/> class.
        /// </summary>
        /// <param name="binding"></param>
        public PropertyBindingAttribute(Binding binding)
        {
            PropertyBinding = binding;
        }
    }

    /// <summary>
    /// Specifies display metadata for a property: name, description, order, group and whether it is generated.
    /// </summary>
    public class DisplayAttribute : Attribute
    {
        private string _description;
        private string _name;
        /// <summary>
        /// Nullable so an unset order can be told apart from an explicit 0; GetOrder exposes that
        /// state.
        /// </summary>
        private int? _order;
        private string _groupName;
        /// <summary>
        /// True by default: a property with a DisplayAttribute is still generated unless this is
        /// cleared.
        /// </summary>
        private bool _autoGenerateField = true;

        /// <summary>
        /// Gets the description for the property
        /// </summary>
        /// <returns>The description of the property</returns>
        public string GetDescription()
        {
            return _description;
        }

        /// <summary>
        /// Gets the name for the property
        /// </summary>
        /// <returns>The name of the property</returns>
        public string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Gets the order for the property
        /// </summary>
        /// <returns>The order of the property</returns>
        public int? GetOrder()
        {
            // Returns null when Order was never set, unlike the Order getter, which throws.
            return _order;
        }

        /// <summary>
        /// Gets a value that indicates whether UI should be generated automatically in order to display the property.
        /// </summary>
        /// <returns>true is generation is allowed; otherwise, false.</returns>
        public bool GetAutoGenerateField()
        {
            return _autoGenerateField;
        }
        
        public string GetGroupName()
        {
            return _groupName;
        }

        /// <summary>
        /// Gets or sets a value to use for the description column
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;        
            }
        }

        /// <summary>
        /// Gets or sets a value to use for the name column
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value for UI to order the property. Note: The row order of CategoryGroup should be set by "RowOrderAttribute".
        /// </summary>
        public int Order
        {
            get
            {
                if (!_order.HasValue)
                {
                    // Reading Order before it is set throws; callers that may see an unset order
                    // use GetOrder.
                    throw new System.InvalidOperationException();
                }
                return _order.Value;
            }
            set
            {
                _order = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether UI should be generated automatically in order to display the property.
        /// </summary>
        public bool AutoGenerateField
        {
            get
            {
                return _autoGenerateField;
            }
            set
            {
                _autoGenerateField = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the group property.
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
            }
        }
    }

    /// <summary>
    /// Specifies how data fields are displayed and formatted by C1PropertyGrid.
    /// </summary>
    public class DisplayFormatAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets Specifies Specifies the .NET Framework format string for the element when it is bound.
        /// </summary>
        public string DataFormatString { get; set; }
    }
}
