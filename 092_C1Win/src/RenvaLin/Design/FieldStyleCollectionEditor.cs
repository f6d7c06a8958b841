/*
 * Designer collection editor for FieldStyle items, supplying the item type, new instances and list
 * labels to the base editor.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.RenvaLin.Design
{
    internal class FieldStyleCollectionEditor : BaseCollectionEditor
    {
        public FieldStyleCollectionEditor(Type type) : base(type) { }

        #region overrides
        protected override Type CreateCollectionItemType()
        {
            return typeof(FieldStyle);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(FieldStyle) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new FieldStyle();
        }

		/// <summary>
		/// Built-in fields are labelled by their enum name. A CustomField is labelled by its
		/// FieldName instead, and null falls back to the base text.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if(value != null)
			{
				FieldStyle fieldStyle = value as FieldStyle;
				if (fieldStyle.Field != StyleField.CustomField)
					return fieldStyle.Field.ToString();
				else
					return fieldStyle.FieldName;
			}

			return base.GetDisplayText (value);
		}

		#endregion

    }
}
