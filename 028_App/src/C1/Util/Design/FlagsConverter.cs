/*
 * Enum converter for property-grid editing of flags enums, driven by an optional table whose rows
 * hold an enum value in column 0 and an ExpressionKind in column 1. Rows of the default kind or
 * Second allow per-member sub-properties, and rows of the default kind or Third put a value in the
 * dropdown list. Sub-properties are the FlagPropertyDescriptor set kept by a FlagsPropertyInfo,
 * which the edited instance hands out through IComparerLocator. The table is applied to that set
 * on first use, and the dropdown list is built once and cached.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Util.Design
{
	internal class FlagsConverter : EnumConverter
	{
		private object[,] _valueInfo;
		private StandardValuesCollection _standardValues;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FlagsConverter(Type type) : base(type)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FlagsConverter(Type type, object[,] valueInfo) : base(type)
		{
			_valueInfo = valueInfo;
		}

		#region Utility Function.

		/// <summary>
		/// control が所有しているプロパティからプロパティを操作するためのキーを作成します。
		/// </summary>
		static internal string CalcHashKey(object instance, PropertyDescriptor pd)
		{
			// Joins the instance's hash code in invariant digits with the property name, so a hash
			// of 42 and the name Style give "42Style".
			return instance.GetHashCode().ToString(CultureInfo.InvariantCulture) + pd.Name;
		}

		/// <summary>
		/// コントロールのプロパティの変更／チェックを行うためのインタフェースインスタンスを作成します。
		/// </summary>
		static internal IValueComparer NewUpdateValidator(IComparerLocator instance, string propertyName)
		{
			// Searches only properties that match a FlagsAttribute filter. A name that is not
			// found throws instead of returning null.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(
				instance, 
				new Attribute[] {new FlagsAttribute()},
				false).Find(propertyName, false);
			if (pd != null)
			{
				return new FlagsPropertyInfo(instance, pd);
			}
			else 
			{
				throw new Exception(String.Format(CultureInfo.InvariantCulture, "Property {0} is not found in the control.", propertyName));
			}
		}
		#endregion // Utility Function.

		#region Override parent functions.

		/// <summary>
		/// プロパティを公開しているかを取得します。
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			if (context != null) 
			{
				// Without a table every member is shown, so sub-properties are supported. With a
				// table, one row of the default kind or Second is enough.
				if (_valueInfo == null) return true;
				for (int i = _valueInfo.GetLength(0) - 1; i >= 0; i--)
				{
					ExpressionKind inspector = (ExpressionKind) _valueInfo[i, 1];
					if ((inspector == default(ExpressionKind)) ||
						(inspector == ExpressionKind.Second)) return true;
				}
			}
			return false;
		}
			
		/// <summary>
		/// 公開するプロパティを取得します。
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context, object value, Attribute[] attributes) 
		{
			if (context != null) 
			{
				object instance = context.Instance;
				// A null instance or a multi-selection (an object[] instance) gets no
				// sub-properties.
				if (instance != null && !(instance is object[])) 
				{
					PropertyDescriptor pd = context.PropertyDescriptor;
					if (pd.Attributes.Contains(attributes)) 
					{
						IComparerLocator locator = instance as IComparerLocator;
						if (locator != null) 
						{
							FlagsPropertyInfo inspector = locator.GetComparer(pd.Name) as FlagsPropertyInfo;
							if (inspector != null) 
							{
								// The table is applied and the descriptors reordered only once per
								// FlagsPropertyInfo; later calls return the stored collection.
								if (! inspector.Initialized) 
								{
									if (_valueInfo != null) 
									{
										inspector.ValueInfo = _valueInfo;
										inspector.RebuildProperties();
									}
									inspector.Initialized = true;
								}
								return inspector.Properties;
							}
						}
					}
				}
			}
			return PropertyDescriptorCollection.Empty;
		}
		
		/// <summary>
		/// 標準値(リスト)プロパティを公開しているか取得します。
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if (context != null && _valueInfo != null)
			{
				for (int i = _valueInfo.GetLength(0) - 1; i >= 0; i--)
				{
					ExpressionKind inspector = (ExpressionKind) _valueInfo[i, 1];
					if ((inspector == default(ExpressionKind)) ||
						(inspector == ExpressionKind.Third)) return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// 標準値(リスト)プロパティを強制するか取得します。
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			// Typed values outside the list are still accepted.
			return false;
		}
		
		/// <summary>
		/// 標準値(リスト)プロパティを取得します。
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Built on the first call and cached in this converter, so later calls return the same
			// list whichever context they pass.
			if (_standardValues == null && context != null && _valueInfo != null)
			{
				Type type = context.PropertyDescriptor.PropertyType;
				Array enumValues = System.Enum.GetValues(type);				
				int count = enumValues.Length;
				ArrayList array = new ArrayList(count);
				int[] indexes = new int[count];
				int valueInfoGLength = _valueInfo.GetLength(0);

				for (int i = 0; i < count; i++)
				{
					object value = enumValues.GetValue(i);
					for (int j = 0; j < valueInfoGLength; j++)
					{
						// Only the first table row matching an enum value counts. If that row's
						// kind is neither default nor Third, the value is skipped, as is any value
						// with no row.
						if (value.Equals(_valueInfo[j, 0]))
						{
							ExpressionKind inspector = (ExpressionKind) _valueInfo[j, 1];
							if ((inspector != default(ExpressionKind)) &&
								(inspector != ExpressionKind.Third)) break;
							// indexes records each kept value's table row, so the list can follow
							// table order instead of enum order.
							indexes[array.Count] = j;
							array.Add(value);
							break;
						}
					}
				}
				
				valueInfoGLength = array.Count;
				// Gap sort by table row: the gap shrinks by one and the sort ends with adjacent
				// passes until nothing swaps. Example: enum values A and C, kept from rows 1 and
				// 0, start as A, C and end as C, A.
				for (int size = valueInfoGLength >> 1; size > 0; size--)
				{				
					bool swapped = false;
					for (int i = 0, j = size; j < valueInfoGLength; i++, j++)
					{
						if (indexes[i] > indexes[j])
						{
							swapped = true;
							object t = array[i];
							int t2 = indexes[i];
							array[i] = array[j];
							indexes[i] = indexes[j];
							array[j] = t;
							indexes[j] = t2;
						}
					}
					// The adjacent pass is repeated until nothing moves.
					if (size == 1 && swapped)
						size++;
				}
				_standardValues = new StandardValuesCollection(array);
			}
			return _standardValues;
		}

		#endregion // Override parent functions.
	}
}
