using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Maps the "c1-calculated-field" element to a CalculatedField added to the "CalculatedFields"
    /// collection.
    /// </summary>
    [HtmlTargetElement("c1-calculated-field")]
    public class CalculatedFieldTagHelper : SettingTagHelper<CalculatedField>
    {
        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        public string Name
        {
            get
            {
                // Uses a literal key "Name" rather than nameof; it must match the property name on
                // CalculatedField.
                return InnerHelper.GetPropertyValue<string>("Name");
            }
            set
            {
                InnerHelper.SetPropertyValue("Name", value);
            }
        }

        /// <summary>
        /// Gets or sets formula to apply to the other columns.
        /// </summary>
        public string Expression
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("Expression");
            }
            set
            {
                InnerHelper.SetPropertyValue("Expression", value);
            }
        }

        /// <summary>
        /// Name of appropriate FlexChart collection.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        private string _collectionName = "CalculatedFields";
    }
}
