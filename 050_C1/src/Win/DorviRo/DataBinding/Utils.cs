/*
 * Helpers for design-time data-binding UI. GetFieldNames walks a control's data source through its
 * BindingContext and collects the names of simple-typed fields, going one level into child lists
 * as "Parent.Child". GetDataSources asks the DataSource property's type converter for its standard
 * values. PlaceForm drops a popup form below its owner control and keeps it on the owner's screen.
 * Both list methods return null, not an empty array, when they find nothing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Reflection;

namespace C1.Win.DorviRo.DataBinding
{
	internal class Utils
	{
		/// <summary>
		/// A non-null ds overrides the control's own DataSource value. Only properties of eight
		/// types are listed: float, double, DateTime, short, int, long, string and decimal.
		/// </summary>
		public static string[] GetFieldNames(Control control, object ds)
		{
			ArrayList al = new ArrayList();
			
			if (control != null) 
			{
				PropertyDescriptor dataSource = TypeDescriptor.GetProperties(control)["DataSource"];
				if (dataSource != null) 
				{
					object o = ds != null ? ds : dataSource.GetValue(control);
					if (o != null)
					{
						CurrencyManager dsManager = (CurrencyManager)control.BindingContext[o, ""];
						if (dsManager != null)
						{
							try
							{
								PropertyDescriptorCollection properties = dsManager.GetItemProperties();
								foreach (PropertyDescriptor prop in properties)
								{
									try
									{
										
										// A simple-typed property is listed by its display name
										// and is not descended into.
										if (prop.PropertyType == typeof(float) ||
											prop.PropertyType == typeof(double) ||
											prop.PropertyType == typeof(DateTime) ||
											prop.PropertyType == typeof(short) ||
											prop.PropertyType == typeof(int) ||
											prop.PropertyType == typeof(long) ||
											prop.PropertyType == typeof(string) ||
											prop.PropertyType == typeof(decimal))
										{
											al.Add(prop.DisplayName);
											continue;
										}


										// Any other property is tried as a navigation path to a
										// child list. For example, a child list "Orders" with a
										// decimal field "Total" yields "Orders.Total".
										CurrencyManager cmSub = (CurrencyManager)control.BindingContext[o, prop.DisplayName];
										PropertyDescriptorCollection subProperties = cmSub.GetItemProperties();

										foreach(PropertyDescriptor property in subProperties)
										{
											if (property.PropertyType == typeof(float) ||
												property.PropertyType == typeof(double) ||
												property.PropertyType == typeof(DateTime) ||
												property.PropertyType == typeof(short) ||
												property.PropertyType == typeof(int) ||
												property.PropertyType == typeof(long) ||
												property.PropertyType == typeof(string) ||
												property.PropertyType == typeof(decimal))
											{
												al.Add(prop.DisplayName + "." + property.DisplayName);
											}
										}
									}
									catch
									{									
										// If opening the child manager fails, the property is
										// added only when its type is simple, so it is usually
										// skipped.
										if (prop.PropertyType == typeof(float) ||
											prop.PropertyType == typeof(double) ||
											prop.PropertyType == typeof(DateTime) ||
											prop.PropertyType == typeof(short) ||
											prop.PropertyType == typeof(int) ||
											prop.PropertyType == typeof(long) ||
											prop.PropertyType == typeof(string) ||
											prop.PropertyType == typeof(decimal))
										{
											al.Add(prop.DisplayName);
										}
									}
								}
							}
							catch
							{
								// Any failure while reading the top-level properties discards the
								// partial results, so the caller receives null.
								al.Clear();
							}
						}
					}
				}
			}

			if (al.Count > 0)
			{
				return (string[])al.ToArray(typeof(string));
			}

			return null;
		}

		public static object[] GetDataSources(Control control, ITypeDescriptorContext context)
		{
			ArrayList al = new ArrayList();

			if (control != null) 
			{
				PropertyDescriptor dataSource = TypeDescriptor.GetProperties(control)["DataSource"];
				if (dataSource != null) 
				{
					// GetStandardValues on a plain TypeConverter returns null when the converter
					// offers no list, which the check below handles.
					ICollection ds = dataSource.Converter.GetStandardValues(context);
					if (ds != null)
					{
						al.AddRange(ds);
					}
				}
			}
			if (al.Count > 0)
			{
				return (object[])al.ToArray(typeof(object));
			}
			return null;
		}

		public static void PlaceForm(Control owner, Form form)
		{
			// A null owner leaves the form where it is.
			if (owner != null)
			{
				// The starting point is the owner's bottom-left corner in screen coordinates.
				form.Location = owner.PointToScreen(new Point(0, owner.Height));
				Rectangle rcScreen = Screen.GetWorkingArea(owner);
				if (form.Location.X < rcScreen.Left)
				{
					form.Location = new Point(rcScreen.Left, form.Location.Y);
				}
				// The right-edge check runs after the left-edge one. A form wider than the working
				// area therefore ends flush with the right edge. For example, with Right 1920,
				// width 300 and X 1800, X becomes 1620.
				if (form.Location.X + form.Size.Width > rcScreen.Right)
				{
					form.Location = new Point(rcScreen.Right - form.Size.Width, form.Location.Y);
				}
				// If the form would overflow the bottom, it flips above the owner: Y becomes the
				// owner's top minus the form height. The top edge is not checked afterwards.
				if (form.Location.Y + form.Size.Height > rcScreen.Bottom)
				{
					Point pt = owner.PointToScreen(new Point(0, 0));
					form.Location = new Point(form.Location.X, pt.Y - form.Size.Height);
				}
			}
		}
	}
}
