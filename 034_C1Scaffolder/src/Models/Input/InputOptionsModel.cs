/*
 * Holds the options for the Input template: the controller name and a list of fields, one for each
 * model property. When the db context or model type changes, or when auto-generation is switched
 * on, the field list is rebuilt from the selected model properties. In the rebuilt list, primary
 * key properties are read-only, and each field gets this model as its binding info. The options
 * dialog shows a general page and a fields page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNet.Scaffolding;
using Res = C1.Scaffolder.Localization.Resources;

namespace C1.Scaffolder.Models.Input
{
    /// <summary>
    /// The options for the Input art template.
    /// </summary>
    internal class InputOptionsModel : DataBoundOptionsModel
    {
        private bool _autoGenerateFields;

        public InputOptionsModel(CodeGenerationContext context) : base(context)
        {
            ControllerName = GetDefaultControllerName("InputController");
            Fields = new List<Field>();
            // The backing field starts false, so this assignment runs ResetFields once, after
            // Fields already exists.
            AutoGenerateFields = true;
        }

        private void ResetFields()
        {
            // The list is replaced rather than cleared, so anything holding the old list keeps the
            // old fields until it rebinds.
            Fields = new List<Field>();
            if (SelectedModelProperties == null)
            {
                return;
            }

            IDictionary<string, string> primaryKeys = new Dictionary<string, string>();
            // If reading PrimaryKeys throws, the empty dictionary remains and no field is marked
            // read-only, instead of the rebuild failing.
            try
            {
                primaryKeys = PrimaryKeys;
            }
            catch { }

            foreach (var property in SelectedModelProperties)
            {
                Field field = new Field
                {
                    Binding = property.Name,
                    IsReadOnly = primaryKeys.ContainsKey(property.Name)
                };

                // Passing this model also gives the field's DataMap its own wrapped binding info.
                field.SetBindingInfo(this);
                Fields.Add(field);
            }
        }

        protected override void OnSelectedDbContextTypeChanged(EventArgs args)
        {
            base.OnSelectedDbContextTypeChanged(args);
            // If auto-generation was off, the setter already rebuilds and the next call rebuilds
            // again; if it was on, only the explicit call refreshes the fields.
            AutoGenerateFields = true;
            ResetFields();
        }

        protected override void OnSelectedModelTypeChanged(EventArgs args)
        {
            base.OnSelectedModelTypeChanged(args);
            // Same rebuild as for a db context change.
            AutoGenerateFields = true;
            ResetFields();
        }

        protected override OptionsCategory[] CreateCategoryPages()
        {
            var categories = new List<OptionsCategory>
            {
                new OptionsCategory(Res.InputOptionsTab_General, Path.Combine("Input", "General.xaml")),
                new OptionsCategory(Res.InputOptionsTab_Fields, Path.Combine("Input", "Fields.xaml"))
            };
            UpdateCategoryPagesEnabled(categories);
            return categories.ToArray();
        }

        #region input options

        /// <summary>
        /// Gets or sets a value indicating whether generate fields for model properties.
        /// </summary>
        /// <value><c>true</c> if auto-generate; otherwise, <c>false</c>.</value>
        public bool AutoGenerateFields
        {
            get { return _autoGenerateFields; }
            set
            {
                // Only a change from false to true rebuilds; turning it off keeps the current
                // fields.
                if (_autoGenerateFields != value)
                {
                    _autoGenerateFields = value;
                    if (value)
                    {
                        ResetFields();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="Field"/> used to bind and edit a model's properties.
        /// </summary>
        public List<Field> Fields { get; private set; }
        
        /// <summary>
        /// Gets the display name of the control.
        /// </summary>
        [DisableAutoGenerateParameters]
        public override string ControlName
        {
            get { return Res.InputModelName; }
        }
        #endregion input options

        ///<returns>IsValid</returns>
        protected override bool GetIsValid()
        {
            // Valid only with a non-empty controller name and a bound model.
            return !string.IsNullOrEmpty(ControllerName) && IsBound;
        }
    }
}
