/*
 * Pairs one TableView with its bound RowsetBase and a format set afterwards, on top of inherited
 * field mappings.
 */
namespace C1.Data
{
	using C1.Data.SchemaObjects;

	internal class TableViewBinding : FieldMappingCollection
	{
		protected TableView view;

		protected RowsetBase binding;

		/// <summary>
		/// Null until SetFormat runs; the constructor leaves it unset.
		/// </summary>
		protected ViewNodeCollection format;

		internal TableViewBinding(TableView view, RowsetBase binding)
		{
			this.view = view;
			this.binding = binding;
		}

		internal RowsetBase GetBinding(TableView view)
		{
			if (this.view != view)
			{
				return null;
			}
			return this.binding;
		}

		internal ViewNodeCollection GetFormat(TableView view)
		{
			// A mismatched view returns null, just like a matching view with no format yet.
			if (this.view != view)
			{
				return null;
			}
			return this.format;
		}

		internal void SetFormat(ViewNodeCollection format)
		{
			this.format = format;
		}

		internal TableView View
		{
			get
			{
				return this.view;
			}
		}

		internal RowsetBase Binding
		{
			get
			{
				return this.binding;
			}
		}
	}
}
