using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Define set of properties for localization required by Control type
    /// </summary>
    static class ControlLocalizeRules
    {

        /// <summary>
        /// ControlLocalizeRule collectoin
        /// </summary>
        static ControlLocalizeRule[] Rules = new ControlLocalizeRule[]{
            // Control                          Property List
            new ControlLocalizeRule(typeof(ToolStripControlHost)),
            new ControlLocalizeRule(typeof(ToolStripSeparator)),
            new ControlLocalizeRule(typeof(ToolStripItem)       , "Text", "ToolTipText"),
            new ControlLocalizeRule(typeof(ColumnHeader)        , "Text"),
            new ControlLocalizeRule(typeof(NumericUpDown)       ),
            new ControlLocalizeRule(typeof(TextBox)             ),
            new ControlLocalizeRule(typeof(ComboBox)            ),
            new ControlLocalizeRule(typeof(DateTimePicker)      ),
            new ControlLocalizeRule(typeof(Control)             , "Text")
            };

        /// <summary>
        /// Get list of control properties required for localization, required by controlType
        /// </summary>
        /// <param name="controlType">Control type</param>
        /// <returns>Property list required for localization</returns>
        public static string[] GetLocalizedProperties(Type controlType, object endUserLocalizeOptions)
        {
            // Determine properties by EndUserLocalizeAttribute
            if (endUserLocalizeOptions != null)
            {
                // Return null if EndUserLocalize False
                if (Utils.GetExclude(endUserLocalizeOptions))
                {
                    // Null means the control is excluded from localization.
                    return null;
                }
                // Otherwice return properties
                return Utils.GetProperties(endUserLocalizeOptions);
            }

            // Determine properties according table
            List<string> result = new List<string>();
            foreach (ControlLocalizeRule rule in Rules)
            {
                // A rule matches the type itself and every type derived from it.
                if (rule.Type.IsAssignableFrom(controlType))
                {
		            // Add all strings to result
                    if (rule.Properties == null || rule.Properties.Length == 0)
                    {

                        // Return null if properties not defined
                        return null;
                    }
                    // Properties already present are not added twice, so the order is that of
                    // their first appearance.
                    foreach (string property in rule.Properties)
                    {
                        if (!result.Contains(property))
                        {
                            result.Add(property);
                        }
                    }
                }
            }

            // ? if property not found, return null
            if (result.Count == 0)
            {
                // Null, never an empty array, when no property applies.
                return null;
            }



            // return result
            return result.ToArray();
        }

    }

    /// <summary>
    /// Define set of properties for localization required by Control type for one support class
    /// </summary>
    class ControlLocalizeRule
    {
        /// <summary>
        /// Required control Type
        /// </summary>
        public Type Type;

        /// <summary>
        /// Required property list, or null for all properties
        /// </summary>
        public string[] Properties;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Control type</param>
        /// <param name="properties">Required property list, or null for all properties</param>
        public ControlLocalizeRule(Type type, params string[] properties)
        {
            Type = type;
            Properties = properties;
        }
    }

}
