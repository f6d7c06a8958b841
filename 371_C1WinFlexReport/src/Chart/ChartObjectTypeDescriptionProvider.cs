/*
 * Base for type description providers attached to a chart component. Subclasses wrap the
 * component's existing descriptor and can use the stored chart field, component and settings
 * object.
 */
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// TypeDescriptionProvider for chart objects.
	/// </summary>
	internal abstract class ChartObjectTypeDescriptionProvider : TypeDescriptionProvider
	{
		private readonly ChartField _chartField;
		private readonly object _component;
		private readonly object _wrapSettings;

		protected abstract ICustomTypeDescriptor GetTypeDescriptor(ICustomTypeDescriptor parent, object instance);

		/// <summary>
		/// Chaining to the component's current provider makes the base calls return the descriptor
		/// that was in effect before this one.
		/// </summary>
		protected ChartObjectTypeDescriptionProvider(ChartField chartField, object component, object wrapSettings)
			: base(TypeDescriptor.GetProvider(component))
		{
			_chartField = chartField;
			_component = component;
			_wrapSettings = wrapSettings;
		}

		protected ChartField ChartField
		{
			get
			{
				return _chartField;
			}
		}

		protected object Component
		{
			get
			{
				return _component;
			}
		}

		protected object WrapSettings
		{
			get
			{
				return _wrapSettings;
			}
		}

		/// <summary>
		/// A null instance (a type-level query) gets the parent descriptor unwrapped; only instance
		/// queries reach the abstract overload.
		/// </summary>
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			ICustomTypeDescriptor r = base.GetTypeDescriptor(objectType, instance);
			if (instance != null)
				return GetTypeDescriptor(r, instance);
			return r;
		}
	}
}
