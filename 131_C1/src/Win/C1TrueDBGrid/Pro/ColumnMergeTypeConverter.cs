using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Runtime;

#if (!WINFX)
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using Point=System.Drawing.Point;
#else
using System.Windows;
#endif

#if GRIDPRO
namespace C1.Win.C1TrueDBGrid.Pro
#else
namespace C1.Win.C1TrueDBGrid
#endif
{
	
	/// <summary>
	/// ColumnMergeTypeConverter retains backward-compatibility to Boolean values.
	/// Boolean(True) = ColumnMergeEnum.Free.
	/// </summary>
	public class ColumnMergeTypeConverter : EnumConverter 
	{
		/// <summary>
		/// Initializes a new instance of the ColumnMergeTypeConverter class.
		/// </summary>
		public ColumnMergeTypeConverter() : base(typeof(ColumnMergeEnum)) 
		{
		}

		/// <summary>
		/// Converts the given object to the converter's native type.
		/// </summary>
		/// <param name="ctx">An ITypeDescriptorContext that provides a format context. 
		///  You can use this object to get additional information about the environment 
		/// from which this converter is being invoked. This parameter or properties of 
		/// this parameter can be null.</param>
		/// <param name="ci">The CultureInfo object to specify the multiple language which is used. </param>
		/// <param name="obj">The String value of value to be converted. </param>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext ctx, CultureInfo ci, object obj) {
			if(obj is string) 
			{
				string v = ((string)obj);
				try 
				{
					if(System.Convert.ToBoolean(v)) return ColumnMergeEnum.Free;
				}
				catch{}
			}
			return base.ConvertFrom(ctx, ci, obj);
		}
	}
}
