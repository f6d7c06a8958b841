/*
 * Keeps a list of editable fields for an items-bound input control. The fields are generated from
 * the selected model properties, with primary-key properties marked read-only.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    public class Inputs : ItemsBoundControl<object>
    {
        private bool _autoGenerateFields;

        #region Object Model.
        public override void InitControl()
        {
            base.InitControl();

            Fields = new List<Field>();
            // _autoGenerateFields starts false, so this assignment triggers the first ResetFields.
            AutoGenerateFields = true;
        }

        public bool AutoGenerateFields
        {
            get { return _autoGenerateFields; }
            set
            {
                // Only a change from false to true regenerates. Setting false keeps the current
                // Fields, and setting true again does nothing.
                if (_autoGenerateFields != value)
                {
                    _autoGenerateFields = value;

                    // From disable to enable, fields will be generated.
                    if (value)
                    {
                        ResetFields();
                    }
                }
            }
        }

        public List<Field> Fields { get; private set; }
        #endregion

        private void ResetFields()
        {
            Fields = new List<Field>();

            if (SelectedModelProperties == null)
            {
                return;
            }

            // With no primary keys, no field is read-only. Each selected property gives one field,
            // in the same order, bound by its name.
            IDictionary<string, string> keyFields = PrimaryKeys ?? new Dictionary<string, string>();

            foreach (var property in SelectedModelProperties)
            {
                var field = new Field
                {
                    Binding = property.Name,
                    IsReadOnly = keyFields.ContainsKey(property.Name)
                };

                Fields.Add(field);
            }
        }

        protected override void OnSelectedDbContextTypeChanged(EventArgs args)
        {
            base.OnSelectedDbContextTypeChanged(args);
            // AutoGenerateFields regenerates only if it was false, so ResetFields is called again
            // to rebuild the fields for the new type in every case.
            AutoGenerateFields = true;
            ResetFields();
        }

        protected override void OnSelectedModelTypeChanged(EventArgs args)
        {
            base.OnSelectedModelTypeChanged(args);
            AutoGenerateFields = true;
            ResetFields();
        }
    }
}
