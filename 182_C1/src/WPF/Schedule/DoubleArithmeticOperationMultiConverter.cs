using System;
using System.Linq;
using C1.WPF.Schedule;
using System.Windows.Data;
using System.Windows;

namespace C1.WPF.Schedule
{
    //----------------------------------------------------------
    #region ** DoubleArithmeticOperationMultiConverter

    /// <summary>
    /// Concrete multivalue converter class that performs specified arithmetic operation with the double values.
    /// </summary>
    public class DoubleArithmeticOperationMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="DoubleArithmeticOperationMultiConverter"/> object.
        /// </summary>
        public static readonly DoubleArithmeticOperationMultiConverter Default = new DoubleArithmeticOperationMultiConverter();

        #region IMultiValueConverter Members

        /// <summary>
        /// Converts an array of source values to a value for the binding target. 
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used. A return value of <see cref="T:System.Windows.DependencyProperty"/>.UnsetValue indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else it will use the default value. A return value of <see cref="T:System.Windows.Data.Binding"/>.DoNothing indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null parameter means Add, so a MultiBinding with no ConverterParameter sums its
            // values.
            ArithmeticOperationEnum operation =
                parameter == null ? ArithmeticOperationEnum.Add : (ArithmeticOperationEnum)SelectedEnumMemberConverterBase.ConvertParam(typeof(ArithmeticOperationEnum), parameter);
            double res = 0;
            // Fewer than two values, or an unresolved first or second binding, yields 0 rather
            // than UnsetValue, so the target shows 0 while the sources are still resolving.
            if (values == null || values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return res;
            }
            object o = values[0];
            // TryConvertToType returns null on success; a value it cannot convert counts as 0 here
            // and below.
            if (DataValueUtils.TryConvertToType(ref o, typeof(double), culture) == null)
            {
                res = (double)o;
            }
            else res = 0;
            // Operands are applied left to right. For example, Subtract with 10, 3 and 2 gives (10
            // - 3) - 2 = 5.
            for (int i = 1; i < values.Length; i++)
            {
                o = values[i];
                double secondOperand;
                if (DataValueUtils.TryConvertToType(ref o, typeof(double), culture) == null)
                {
                    secondOperand = (double)o;
                }
                else secondOperand = 0;
                // Double arithmetic never throws: dividing by a 0 operand gives infinity or NaN,
                // and a modulus by 0 gives NaN. An operation with no case here leaves the result
                // unchanged.
                switch (operation)
                {
                    case ArithmeticOperationEnum.Add:
                        res += secondOperand;
                        break;
                    case ArithmeticOperationEnum.Divide:
                        res /= secondOperand;
                        break;
                    case ArithmeticOperationEnum.Modulus:
                        res %= secondOperand;
                        break;
                    case ArithmeticOperationEnum.Multiply:
                        res *= secondOperand;
                        break;
                    case ArithmeticOperationEnum.Subtract:
                        res -= secondOperand;
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Converts a value back to an array of values. 
        /// </summary>
        /// <param name="value">A value that <see cref="T:System.Windows.Data.MultiBinding"/> produces.</param>
        /// <param name="targetTypes">The types to which to convert the values.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An array of values that have been converted back from the target value.</returns>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One slot per target type, each set to DoNothing, so edits on the target never reach
            // any source.
            object[] res = new object[targetTypes.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = Binding.DoNothing;
            }
            return res;
        }
	#endregion
	}
	#endregion
}
