/*
 * Makes the property grid show only the FillStyle properties that apply to its current fill type,
 * sorted in a fixed order. Filtering happens only when a context is given and the requested
 * attributes contain a Browsable(true) attribute. In any other case, including a value that is not
 * a FillStyle, the base converter's result is returned.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class FillStyleConverter : C1.Win.DorviRoBase.dorviRoTypeConverter
	{
		/// <summary>
		/// Passed to PropertyDescriptorCollection.Sort, which puts the matching names first in this
		/// order and sorts the rest alphabetically.
		/// </summary>
		private static string[] PropertyOrder = new string[]{"FillType", "Color1", "Color2", "Alpha", "GradientStyle", "HatchStyle", "Image", "OutlineColor"," OutlineThickness"};

		/// <summary>
		/// The four lists below are matched by substring search with IndexOf, not split into words,
		/// so a property is kept if its name occurs anywhere in the string for the current fill
		/// type.
		/// </summary>
		private static string SolidColorProperties = "FillType Alpha Color1 OutlineColor OutlineThickness";

		private static string HatchProperties = "FillType Alpha Color1 Color2 HatchStyle OutlineColor OutlineThickness";

		private static string GradientProperties = "FillType Alpha Color1 Color2 GradientStyle OutlineColor OutlineThickness";

		private static string TextureProperties = "FillType Image OutlineColor OutlineThickness";

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (context != null && attributes != null)
			{
				bool flag = false;
				Attribute[] array = attributes;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] is BrowsableAttribute && ((BrowsableAttribute)array[i]).Browsable)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					FillStyle fillStyle = value as FillStyle;
					if (fillStyle != null)
					{
						PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
						foreach (PropertyDescriptor propertyDescriptor in properties)
						{
							// A fill type not handled by any case below adds nothing, so the grid
							// shows no child properties for it.
							switch (fillStyle.FillType)
							{
								case FillTypeEnum.Hatch:
									if (FillStyleConverter.HatchProperties.IndexOf(propertyDescriptor.Name) != -1)
									{
										propertyDescriptorCollection.Add(propertyDescriptor);
									}
									break;
								case FillTypeEnum.Gradient:
									if (FillStyleConverter.GradientProperties.IndexOf(propertyDescriptor.Name) != -1)
									{
										propertyDescriptorCollection.Add(propertyDescriptor);
									}
									break;
								case FillTypeEnum.Texture:
									if (FillStyleConverter.TextureProperties.IndexOf(propertyDescriptor.Name) != -1)
									{
										propertyDescriptorCollection.Add(propertyDescriptor);
									}
									break;
								case FillTypeEnum.SolidColor:
									if (FillStyleConverter.SolidColorProperties.IndexOf(propertyDescriptor.Name) != -1)
									{
										propertyDescriptorCollection.Add(propertyDescriptor);
									}
									break;
							}
						}
						return propertyDescriptorCollection.Sort(FillStyleConverter.PropertyOrder);
					}
				}
			}
			return base.GetProperties(context, value, attributes);
		}

		/// <summary>
		/// Always true, so the grid can expand a FillStyle into its filtered child properties.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
