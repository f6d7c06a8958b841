/*
 * Combines a value filter and a condition filter into one column filter, where each part can be
 * switched on or off. A value passes only if every enabled part accepts it, and a disabled part
 * counts as passing. Turning a part off resets it, so its old criteria do not come back when it is
 * turned on again. The XML form stores both enabled flags and the definition of at most one part,
 * which ReadXmlDefinition picks by the ActiveFilter attribute or by the first child element name.
 */
using System;
using System.Linq;
using System.Xml;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Implements the <see cref="IC1ColumnFilter2"/> interface.
    /// </summary>
    public class ColumnFilter : IC1ColumnFilter2
    {
        ValueFilter _valueFilter = new ValueFilter();
        ConditionFilter _conditionFilter = new ConditionFilter();
        bool _valueFilterEnabled = true;
        bool _conditionFilterEnabled = true;

        /// <summary>
        /// Gets <see cref="ValueFilter"/> object.
        /// </summary>
        public ValueFilter ValueFilter
        {
            get
            {
                return _valueFilter;
            }
            internal set
            {
                _valueFilter = value;
            }
        }
        /// <summary>
        /// Gets <see cref="ConditionFilter"/> object.
        /// </summary>
        public ConditionFilter ConditionFilter
        {
            get
            {
                return _conditionFilter;
            }
            internal set
            {
                _conditionFilter = value;
            }
        }
        /// <summary>
        /// Determinates if <see cref="ValueFilter"/> is enabled.
        /// </summary>
        public bool ValueFilterEnabled
        {
            get
            {
                return _valueFilterEnabled;
            }
            set
            {
                if (_valueFilterEnabled == value)
                {
                    return;
                }
                _valueFilterEnabled = value;
                if (!_valueFilterEnabled)
                {
                    _valueFilter.Reset();
                }
            }
        }
        /// <summary>
        /// Determinates if <see cref="ConditionFilter"/> is enabled.
        /// </summary>
        public bool ConditionFilterEnabled
        {
            get
            {
                return _conditionFilterEnabled;
            }
            set
            {
                if (_conditionFilterEnabled == value)
                {
                    return;
                }
                _conditionFilterEnabled = value;
                if (!_conditionFilterEnabled)
                {
                    _conditionFilter.Reset();
                }
            }
        }

        /// <inheritdoc/>
        public virtual bool IsActive
        {
            get
            {
                // A disabled part never makes the filter active, even if it still held criteria.
                return ((ValueFilterEnabled && _valueFilter.IsActive) || (ConditionFilterEnabled && _conditionFilter.IsActive));
            }
        }

        /// <inheritdoc/>
        public virtual void Reset()
        {
            // Parts that are turned off are skipped, since they were already reset when they were
            // disabled.
            if (ValueFilterEnabled)
            {
                _valueFilter.Reset();
            }
            if (ConditionFilterEnabled)
            {
                _conditionFilter.Reset();
            }
        }
        /// <inheritdoc/>
        public virtual bool Apply(object value)
        {
            // For example, with only the condition part enabled, the result is just the condition
            // filter's Apply, and the value filter is never called.
            return (!ValueFilterEnabled || (ValueFilterEnabled && _valueFilter.Apply(value)))
                        &&
                    (!ConditionFilterEnabled || (ConditionFilterEnabled && _conditionFilter.Apply(value)))
                ;
        }
        /// <inheritdoc/>
        public virtual IC1ColumnFilterEditor GetEditor()
        {
            return new ColumnFilterEditor();
        }

        /// <summary>
        /// Writes the XML definition of this filter using the specified <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> to use.</param>
        public virtual void WriteXmlDefinition(System.Xml.XmlWriter xw)
        {
            xw.WriteAttributeString("ValueFilterEnabled", ValueFilterEnabled.ToString());
            xw.WriteAttributeString("ConditionFilterEnabled", ConditionFilterEnabled.ToString());
            // The condition filter wins when both parts are active, so the value filter's criteria
            // are not written in that case.
            if (ConditionFilter.IsActive)
            {
                xw.WriteAttributeString("ActiveFilter", ConditionFilter.GetType().Name);
                ConditionFilter.WriteXmlDefinition(xw);
            }
            else if (ValueFilter.IsActive)
            {
                xw.WriteAttributeString("ActiveFilter", ValueFilter.GetType().Name);
                ValueFilter.WriteXmlDefinition(xw);
            }
        }
        /// <summary>
        /// Initializes this filter with an XML defitnition from the specified <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> to use.</param>
        public virtual void ReadXmlDefinition(System.Xml.XmlReader xr)
        {
            // DataType is read from the current element and passed to the part filter, so the part
            // can turn its stored strings back into typed values. An unknown or missing type gives
            // null.
            xr.MoveToContent();
            var typeName = xr.GetAttribute("DataType");
            var dataType = typeName != null ? Type.GetType(typeName) : null;
            bool enabled;
            // TryParse leaves a flag unchanged when the attribute is missing or not a boolean. The
            // flags are applied before the part definitions, so a reset caused by disabling cannot
            // wipe a definition that is read afterwards.
            if (bool.TryParse(xr.GetAttribute("ValueFilterEnabled"), out enabled))
            {
                ValueFilterEnabled = enabled;
            }
            if (bool.TryParse(xr.GetAttribute("ConditionFilterEnabled"), out enabled))
            {
                ConditionFilterEnabled = enabled;
            }
            string activeFilter = xr.GetAttribute("ActiveFilter");
            // Without an ActiveFilter attribute, the name of the first child element decides the
            // part, and the reader is left on that element for the part to read.
            if (activeFilter == null)
            {
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        activeFilter = xr.Name;
                        break;
                    }
                }
            }
            // The names are compared against the class names that WriteXmlDefinition writes. When
            // neither name matches, both parts keep their current state.
            if (activeFilter == typeof(ConditionFilter).Name)
            {
                ConditionFilter.ReadXmlDefinition(xr, dataType);
            }
            else if (activeFilter == typeof(ValueFilter).Name)
            {
                ValueFilter.ReadXmlDefinition(xr, dataType);
            }
        }
    }
}
