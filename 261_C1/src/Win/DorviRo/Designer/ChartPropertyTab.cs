/*
 * Adds a property grid tab for DorviRo components that shows the properties of one chart element
 * at a time: header, footer, plot area, chart area or an axis. GetProperties puts a synthetic
 * SelectedElement entry first, then wraps each property of the selected element so reads and
 * writes go to that element rather than the chart. A Style property is flattened into its
 * sub-properties, which target the Title or Area style. Changing SelectedElement calls a Refresh
 * method, found by reflection, on the context from the last GetProperties call, so the list
 * rebuilds. TabPropertyAttribute on a property sets its category and can hide it.
 */
using System;
using System.Collections;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.DorviRo;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Defines a special PropertyTab to handle the full Chart component properties.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class ChartPropertyTab : PropertyTab
	{
		#region Sub-classes
		public enum ChartElement
		{
			Header, Footer, PlotArea, ChartArea, AxisX, AxisY, AxisY2
		}
		#endregion

		#region UndocumentedPropertyDescriptors
		/// <summary>
		/// Exposes the tab's element choice as an editable enum property. RefreshProperties.All
		/// makes the grid requery the properties after a change.
		/// </summary>
		private class SelectedElementDescriptor : PropertyDescriptor
		{
			private ChartPropertyTab tab;
			public SelectedElementDescriptor(ChartPropertyTab tab)
				: base("SelectedElement", new Attribute[] {CategoryAttribute.Default, RefreshPropertiesAttribute.All})
			{
				this.tab = tab;
			}

			#region PropertyDescriptor overrides
			public override Type PropertyType
			{
				get {return typeof(ChartElement);}
			}
			public override Type ComponentType
			{
				get {return tab.SelectedObject.GetType();}
			}
			public override bool IsReadOnly
			{
				get {return false;}
			}

			public override object GetValue(object component)
			{
				return tab.SelectedElement;
			}
			public override void SetValue(object component, object value)
			{
				tab.SelectedElement = (ChartElement)value;
			}

			public override void ResetValue(object component)
			{
			}
			public override bool CanResetValue(object component)
			{
				return false;
			}
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

			public override string Category
			{
				// The leading space sorts this category ahead of letter-named categories when the
				// grid orders them alphabetically.
				get {return " Focus";}
			}
			#endregion
		}

		/// <summary>
		/// Read-only expandable view of the chosen element. Only the four title and area elements
		/// are mapped; the axis elements yield null.
		/// </summary>
		private class SelectedObjectDescriptor : PropertyDescriptor
		{
			ChartPropertyTab tab;
			public SelectedObjectDescriptor(ChartPropertyTab tab)
				: base("SelectedObject", new Attribute[] { CategoryAttribute.Default, RefreshPropertiesAttribute.All })
			{
				this.tab = tab;
			}

			public override Type PropertyType
			{
				get { return typeof(object); }
			}
			public override TypeConverter Converter
			{
				get { return new ExpandableObjectConverter(); }
			}

			public override Type ComponentType
			{
				get { return typeof(DorviRo); }
			}
			public override bool IsReadOnly
			{
				get { return true; }
			}

			public override object GetValue(object component)
			{
				// Assumes the first selected component is a DorviRo.
				DorviRo chart = (DorviRo)tab.Components[0];
				switch (tab.SelectedElement)
				{
					case ChartElement.Header:	return chart.Header;
					case ChartElement.Footer:	return chart.Footer;
					case ChartElement.PlotArea:	return chart.ChartArea.PlotArea;
					case ChartElement.ChartArea:	return chart.ChartArea;
                  default: return null;
				}
			}
			public override void SetValue(object component, object value)
			{
			}

			public override void ResetValue(object component)
			{
			}
			public override bool CanResetValue(object component)
			{
				return false;
			}
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
		#endregion

		#region WrapperPropertyDescriptors
		private class WrappedPropertyDescriptor : PropertyDescriptor
		{
			protected ChartPropertyTab owner;
			protected PropertyDescriptor property;
			protected string category;

			/// <summary>
			/// Takes the inner property's display name and forwards type, converter, attributes and
			/// read-only state to it.
			/// </summary>
			public WrappedPropertyDescriptor(ChartPropertyTab owner, PropertyDescriptor property, string category)
				: base(property.DisplayName, new Attribute[] { RefreshPropertiesAttribute.All })
			{
				this.owner = owner;
				this.property = property;
				this.category = category;
			}

			#region PropertyDescriptor overrides
			public override AttributeCollection Attributes
			{
				get { return property.Attributes; }
			}

			public override Type PropertyType
			{
				get { return property.PropertyType; }
			}
			public override TypeConverter Converter
			{
				get { return property.Converter; }
			}

			public override Type ComponentType
			{
				get { return typeof(DorviRo); }
			}
			public override bool IsReadOnly
			{
				get { return property.IsReadOnly; }
			}

			public override object GetValue(object component)
			{
				return property.GetValue(GetTargetObject());
			}
			public override void SetValue(object component, object value)
			{
				property.SetValue(GetTargetObject(), value);
			}

			public override void ResetValue(object component)
			{
				property.ResetValue(GetTargetObject());
			}
			public override bool CanResetValue(object component)
			{
				return property.CanResetValue(GetTargetObject());
			}
			public override bool ShouldSerializeValue(object component)
			{
				return property.ShouldSerializeValue(GetTargetObject());
			}

			/// <summary>
			/// Looks up the element again on every call, so values always follow the current
			/// SelectedElement.
			/// </summary>
			protected virtual object GetTargetObject()
			{
				return owner.SelectedObject;
			}

			public override string Category
			{ get { return category; } }
			#endregion
		}

		/// <summary>
		/// Redirects reads and writes to the Style object of a Title or Area and files the property
		/// under "Style". Other elements use the element itself.
		/// </summary>
		private class StylePropertyDescriptor : WrappedPropertyDescriptor
		{
			protected override object GetTargetObject()
			{
				object o = owner.SelectedObject;
				if (o is Title)
					return ((Title)o).Style;
				else if (o is Area)
					return ((Area)o).Style;
				else
					return base.GetTargetObject();
			}
			public StylePropertyDescriptor(ChartPropertyTab owner, PropertyDescriptor property) 
				: base(owner, property, "Style") {}
		}
		#endregion

		#region ctor
		public ChartPropertyTab() 
		{
		}
		#endregion

		#region PropertyDescriptor overrides
		public override System.Drawing.Bitmap Bitmap
		{
			get
			{
				return new System.Drawing.Bitmap(
					System.Reflection.Assembly.GetExecutingAssembly()
					.GetManifestResourceStream("C1.Win.DorviRo.ChartPropertyTab.bmp")
					);
			}
		}
		public override string TabName
		{
			get { return "Chart Tab"; }
		}

		public override bool CanExtend(object o)
		{
			return o is DorviRo;
		}

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(object component)
		{
			return GetProperties(null, component, null);
		}
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(object component, Attribute[] attrs)
		{
			return GetProperties(null, component, attrs);
		}
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attrs)
		{
			DorviRo chart = component as DorviRo;
			// The context is kept as the refresh target for SelectedElement. It is null when one
			// of the shorter overloads is called.
			designerHost = context;

			// Components other than DorviRo get their normal property list from their converter or
			// TypeDescriptor.
			if (chart == null)
			{
				// Get the properties from the converter
				TypeConverter tc = TypeDescriptor.GetConverter(component);
				if (tc != null)
					return tc.GetProperties(context, component, attrs);
				else
					return TypeDescriptor.GetProperties(component, attrs);
			}

			ArrayList cpdcs = new ArrayList();

			cpdcs.Add(new SelectedElementDescriptor(this));

			// SelectedObject casts Components[0] to DorviRo, so the first selected component must
			// be a chart.
			foreach (PropertyDescriptor innerPd in TypeDescriptor.GetProperties(SelectedObject, attrs))
			{
				if (innerPd.Name == "Style")
				{
					// Title.Style and Area.Style
					foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(innerPd.GetValue(SelectedObject), attrs))
					{
						cpdcs.Add(new StylePropertyDescriptor(this, pd));
					}
				}
				else
				{
					// Wrap properties of the actual Chart object.
					TabPropertyAttribute browserAttr = (TabPropertyAttribute)
						innerPd.Attributes[typeof(TabPropertyAttribute)];
					// Properties without the attribute go under "Misc" and are shown; an attribute
					// with ShowInTab false drops the property from the tab.
					string category = (browserAttr != null) ? browserAttr.GetCategory() : "Misc";
					if (browserAttr == null || browserAttr.GetShowInTab())
						cpdcs.Add(new WrappedPropertyDescriptor(this, innerPd, category));
				}
			}
			return new PropertyDescriptorCollection(
				(PropertyDescriptor[])cpdcs.ToArray(typeof(PropertyDescriptor)));
		}
		#endregion

		#region Element selection
		/// <summary>
		/// The field defaults to Header, the enum's first value. A refresh happens only when the
		/// value actually changes and a context is known.
		/// </summary>
		private ChartElement SelectedElement
		{
			get { return selectedElement; }
			set
			{
				if (selectedElement != value)
				{
					selectedElement = value;
					if (designerHost != null)
					{
						System.Reflection.MethodInfo m =
							designerHost.GetType().GetMethod("Refresh");
						if (m != null)
							m.Invoke(designerHost, null);
					}
				}
			}
		}
		public object SelectedObject
		{
			get
			{
				DorviRo chart = (DorviRo)Components[0];
				switch (SelectedElement)
				{
					case ChartElement.Header:	return chart.Header;
					case ChartElement.Footer:	return chart.Footer;
					case ChartElement.PlotArea:	return chart.ChartArea.PlotArea;
					case ChartElement.ChartArea:	return chart.ChartArea;
					case ChartElement.AxisX:		return chart.ChartArea.AxisX;
					case ChartElement.AxisY:		return chart.ChartArea.AxisY;
					case ChartElement.AxisY2:	return chart.ChartArea.AxisY2;
					default: return null;
				}
			}
		}
		#endregion

		#region Fields
		private object designerHost;
		private ChartElement selectedElement;
		#endregion
	}

	/// <summary>
	/// The category constructor leaves the property visible, and the bool constructor keeps the
	/// "Misc" category.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	internal class TabPropertyAttribute : Attribute
	{
		private bool flags = true;
		private string cat = "Misc";

		public TabPropertyAttribute(string category)
		{ cat = category; }
		public TabPropertyAttribute(bool flags)
		{ this.flags = flags; }

		#region Accessors
		public bool GetShowInTab()
		{
			return flags;
		}
		public void SetShowInTab(bool value)
		{
			flags = value;
		}

		public string GetCategory()
		{
			return cat;
		}
		public void SetCategory(string value)
		{
			cat = value;
		}
		#endregion
	}
}
