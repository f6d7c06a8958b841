/*
 * Edits a T[] property with the standard collection editor: the array is copied into a List<T>,
 * the base editor changes the list, and the result comes back as an array. Typed subclasses pick T
 * and may supply new item values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	/// <summary>
	/// Base implementation for typed array editor.
	/// </summary>
	/// <typeparam name="T">The type of elements of editing array.</typeparam>
	public class BaseArrayEditor<T> : CollectionEditor
	{
		#region ** constructors

		public BaseArrayEditor()
			: this(typeof(T[]))
		{
		}

		public BaseArrayEditor(Type type)
			: base(type)
		{
		}

		#endregion

		protected override Type CreateCollectionItemType()
		{
			return typeof(T);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is T[])
			{
				// The base editor works on this list copy, and ToArray builds a new array from the
				// edited list.
				List<T> arrayList = new List<T>(value as T[]);
				arrayList = base.EditValue(context, provider, arrayList) as List<T>;
				return arrayList.ToArray();
			}

			return base.EditValue(context, provider, value);
		}
	}
}
