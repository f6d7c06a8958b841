/*
 * Saves and loads an object's designer-visible properties through a tree of dictionaries. Persist
 * writes a child dictionary for each value that is itself an ISettingsPersister and recurses into
 * it. Other values are stored as invariant strings from their type converters. Restore walks the
 * same shape, recursing into child dictionaries and converting strings back before applying them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;


namespace C1.MellaTro.Settings
{
	internal class SettingsPersister : ISettingsPersister
	{
		public void Persist(Dictionary<string, object> destination)
		{
			// A null destination writes nothing. Dictionary.Add throws on a key already present,
			// so the destination must not already hold these property names.
			if (destination != null)
				foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, new Attribute[] { DesignerSerializationVisibilityAttribute.Visible }))
				{
					object value = pd.GetValue(this);
					ISettingsPersister settings = value as ISettingsPersister;

					if (settings != null)
					{
						Dictionary<string, object> childDict = new Dictionary<string, object>();

						destination.Add(pd.Name, childDict);
						settings.Persist(childDict);
					}
					else if (value != null)
					{
						// persist read-only attribute only if value implements IRestore
						if (!pd.IsReadOnly || value is IRestore)
						{
							TypeConverter converter = pd.Converter;

							if (converter.CanConvertTo(typeof(string)))
							{
								// A value is stored only if its converter can also read it back,
								// unless it implements IRestore and is refilled in place.
								if (converter.CanConvertFrom(typeof(string)) || value is IRestore)
									destination.Add(pd.Name, converter.ConvertToInvariantString(value));
							}
						}
					}
				}
		}

		public void Restore(Dictionary<string, object> source)
		{
			if (source != null)
			{
				PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(this, new Attribute[] { DesignerSerializationVisibilityAttribute.Visible });

				// Keys with no matching visible property are ignored.
				foreach (string name in source.Keys)
				{
					PropertyDescriptor pd = coll[name];

					if (pd != null)
					{
						object propVal = pd.GetValue(this);
						ISettingsPersister settings = propVal as ISettingsPersister;

						if (settings != null)
						{
							Dictionary<string, object> settingsVal = source[name] as Dictionary<string, object>;

							if (settingsVal != null)
								settings.Restore(settingsVal);
						}
						else
						{
							string strVal = source[name] as string;

							if (strVal != null)
							{
								TypeConverter converter = pd.Converter;

								if (converter.CanConvertFrom(typeof(string)))
								{
									// If the converter rejects the string or the setter fails, the
									// property is left unchanged and restoring goes on with the
									// next key.
									try
									{
										object val = converter.ConvertFromString(strVal);

										if (!pd.IsReadOnly)
											pd.SetValue(this, val);
										// in other case value should implement IRestore
										else if (propVal is IRestore)
											((IRestore)propVal).Restore(val);
									}
									catch
									{ }
								}
							}
						}
					}
				}
			}
		}
	}
}
