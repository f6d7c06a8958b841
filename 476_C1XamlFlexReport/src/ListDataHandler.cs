#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;

	/// <summary>
	/// A DataHandler which is based on a IList and on a DataSource.
	/// </summary>
	internal class ListDataHandler : ListBasedDataHandler
	{
		// The list which provides the actual data.
		private IList _list;

		// A list of all properties with getter from the type of the first lists element.
		private PropertyInfo[] _properties;

		/// <summary>
		/// Creates a new instance of the ListDataHandler class.
		/// </summary>
		/// <param name="dataSource">The DataSource object to which this data handler belongs.</param>
		/// <param name="list">The list to use.</param>
		public ListDataHandler(DataSource dataSource, IList list)
			: base(dataSource)
		{
			this._list = list;
			// Fields are taken from the first element's runtime type only; later elements of
			// another type may lack these properties.
			this._properties = GetProperties(list);

			if (this._properties == null || this._properties.Length == 0)
			{
				// An empty list, a null first element or a type without readable public properties
				// gives a handler with no fields.
				m_Fields = new DataFieldCollection(new DataField[0]);
			}
			else
			{
#if WINFORMS
				List<C1.Win.FlexReport.DataField> fields = new List<C1.Win.FlexReport.DataField>();
#else
				List<C1.Xaml.FlexReport.DataField> fields = new List<C1.Xaml.FlexReport.DataField>();
#endif

				for (int i = 0; i < this._properties.Length; i++)
				{
					fields.Add(new DataField(this, i));
				}

				m_Fields = new DataFieldCollection(fields);
			}
		}

		/// <summary>
		/// Gets the list of properties (with getter) from the specified first element of the list.
		/// </summary>
		/// <param name="list">List to get the properties from.</param>
		/// <returns>List of properties (with getter).</returns>
		internal static PropertyInfo[] GetProperties(IList list)
		{
			// Utils.IsNull decides what counts as a missing first element.
#if WINFORMS
			if (list.Count <= 0 || C1.Win.BeldaTor.Utils.IsNull(list[0]))
#else
			if (list.Count <= 0 || C1.Xaml.Document.Utils.IsNull(list[0]))
#endif
			{
				return null;
			}

			PropertyInfo[] allProperties = list[0].GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

			if (allProperties == null || allProperties.Length == 0)
			{
				return null;
			}

			List<PropertyInfo> selectedProperties = new List<PropertyInfo>();

			for (int i = 0; i < allProperties.Length; i++)
			{
				// Write-only properties are skipped because a field must be readable; indexed
				// properties are skipped because they cannot be read without index arguments.
				if (allProperties[i].CanRead && allProperties[i].GetIndexParameters().Length == 0)
				{
					selectedProperties.Add(allProperties[i]);
				}
			}

			if (selectedProperties.Count > 0)
			{
				return selectedProperties.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Gets the underlying list.
		/// </summary>
		public IList List
		{
			get
			{
				return this._list;
			}
		}

		/// <summary>
		/// Returns the number of records.
		/// </summary>
		public override int Count
		{
			get
			{
				return this._list.Count;
			}
		}

		/// <summary>
		/// Represents a list field.
		/// </summary>
		private class DataField : ListBasedDataHandler.DataField
		{
			/// <summary>
			/// The property providing the field value.
			/// </summary>
			public PropertyInfo PropertyInfo;

			/// <summary>
			/// Creates a new instance of the type DataField.
			/// </summary>
			/// <param name="dataHandler">DataHandler that contains the field.</param>
			/// <param name="index">Index of the property within the data handler's properties.</param>
			public DataField(ListDataHandler dataHandler, int index)
				: base(dataHandler)
			{
				this.PropertyInfo = dataHandler._properties[index];
			}

			/// <summary>
			/// Gets the data handler.
			/// </summary>
			public ListDataHandler DataHandler
			{
				get
				{
					return (ListDataHandler)base.DataHandler;
				}
			}

			/// <summary>
			/// Gets the name of the field.
			/// </summary>
			public override string Name
			{
				get
				{
					return this.PropertyInfo.Name;
				}
			}

			/// <summary>
			/// Gets the type of the field.
			/// </summary>
			public override Type Type
			{
				get
				{
					return this.PropertyInfo.PropertyType;
				}
			}

			/// <summary>
			/// Gets the value of the field.
			/// </summary>
			public override object Value
			{
				get
				{
					// Position comes from the base class; outside 0..Count-1 there is no record,
					// so null is returned.
					if (this.DataHandler.Position < 0 || this.DataHandler.Position >= this.DataHandler.Count)
					{
						return null;
					}

					object record = this.DataHandler._list[this.DataHandler.Position];

					// A null element yields null for every field rather than failing in GetValue.
					if (record == null)
					{
						return null;
					}

					// Passing null for the index arguments means indexed properties are not
					// supported.
					return this.PropertyInfo.GetValue(record, null);
				} //Value
			}
		}
	}
}
