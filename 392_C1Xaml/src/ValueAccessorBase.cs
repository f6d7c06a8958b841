/*
 * Base for readers that pull a value out of an item by property path. GetValueAccessor picks the
 * reader from the path's shape, and ReadValue guards each read.
 */
using Windows.UI.Xaml;

namespace C1.Xaml
{
	internal abstract class ValueAccessorBase : DependencyObject
	{
		internal static ValueAccessorBase GetValueAccessor(string propertyName, MiscHelpers.BindingPathComplexity pathComplexity)
		{
			// An empty path reads the item itself; every other path, complex ones included, goes
			// to PropertyPathValueAccessor.
			switch (pathComplexity)
			{
				case MiscHelpers.BindingPathComplexity.Empty:
					return new EntireValueAccessor();
				case MiscHelpers.BindingPathComplexity.Complex:
					//not supported complex path - try to reflect
					return new PropertyPathValueAccessor(propertyName);
			}

			return new PropertyPathValueAccessor(propertyName);
		}

		public static ValueAccessorBase GetValueAccessor(string propertyName)
		{
			return GetValueAccessor(propertyName, MiscHelpers.GetBindingPathComplexity(propertyName));
		}

		/// <summary>
		/// Any exception from ReadValueImpl yields null, so a failed read and a null value look the
		/// same to the caller.
		/// </summary>
		public object ReadValue(object item)
		{
			try
			{
				return ReadValueImpl(item);
			}
			catch
			{
            }

			return null;
		}

		protected abstract object ReadValueImpl(object item);
	}
}
