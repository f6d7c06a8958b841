/*
 * Holds two WPF bindings and applies them to a hidden helper object. The helper is created by
 * reflection from a generic type closed over BindingsTargetType. Once the element is initialized,
 * SetupPropertyBridge builds the helper, reads its SourceProperty and TargetProperty
 * dependency-property fields, adds it as a logical child and binds both sides. Changing one
 * binding reapplies only that side, while changing the type tears the helper down and rebuilds it.
 * Before initialization the setters only store values, and OnInitialized applies them.
 */
namespace C1.WPF.Schedule
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Reflection;

	/// <summary>
	/// Provides universal way for providing synchronizable 2-way binding between scheduler's source and target collections and method similar to Single and Multiple bindings.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class BindingTargetsBridge : FrameworkElement
	{
		#region ** ctor
		private BindingBase _sourceBinding;
		private BindingBase _targetBinding;

		private Type _bindingsTargetType;

		private DependencyObject _propertyBridge;
		private DependencyProperty _pbSourceProperty;
		private DependencyProperty _pbTargetProperty;

		static BindingTargetsBridge()
		{
			// Collapsed and not hit-testable, so the element can sit in a layout without drawing
			// anything or taking input.
			VisibilityProperty.OverrideMetadata(typeof(BindingTargetsBridge),
				new FrameworkPropertyMetadata(Visibility.Collapsed));
			IsHitTestVisibleProperty.OverrideMetadata(typeof(BindingTargetsBridge),
				new FrameworkPropertyMetadata(false));
		}
		#endregion

		/// <summary>
		/// Gets or sets the binding to the source collection.
		/// </summary>
		public BindingBase SourceBinding
		{
			get { return _sourceBinding; }
			set
			{
				if (_sourceBinding != value)
				{
					_sourceBinding = value; 
					// Does nothing until a helper exists; the stored value is applied later when
					// SetupPropertyBridge runs.
					SetupBinding(true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the binding to the target collection.
		/// </summary>
		public BindingBase TargetBinding
		{
			get { return _targetBinding; }
			set	
			{
				if (_targetBinding != value)
				{
					_targetBinding = value; 
					SetupBinding(false);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets type of the element that will be source and target of the bindings.
		/// </summary>
		public Type BindingsTargetType
		{
			get { return _bindingsTargetType; }
			set
			{
				if (_bindingsTargetType != value)
				{
					_bindingsTargetType = value;
					SetupPropertyBridge();
				}
			}
		}

		#region ** implementation
		protected override void OnInitialized(System.EventArgs e)
		{
			base.OnInitialized(e);
			SetupPropertyBridge();
		}

		private DependencyObject PropertyBridgeUsed
		{
			get { return _propertyBridge; }
			set
			{
				_propertyBridge = value;
			}
		}

		/// <summary>
		/// Passing true binds SourceBinding to the helper's SourceProperty, and false binds
		/// TargetBinding to TargetProperty. A null binding clears that side's existing binding, and
		/// a missing property leaves that side untouched.
		/// </summary>
		private void SetupBinding(bool source)
		{
			if (PropertyBridgeUsed == null)
				return;

			var boundProperty = source ? SourceBinding : TargetBinding;
			var dp = source ? _pbSourceProperty : _pbTargetProperty;
			if (dp != null)
			{
				if (boundProperty != null)
					BindingOperations.SetBinding(PropertyBridgeUsed, dp, boundProperty);
				else
					BindingOperations.ClearBinding(PropertyBridgeUsed, dp);
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		private void SetupPropertyBridge()
		{
			if (!IsInitialized)
				return;

			// Clears the old helper's bindings and detaches it before replacing it, so it stops
			// pushing values.
			if (PropertyBridgeUsed != null)
			{
				if (_pbSourceProperty != null)
				{
					BindingOperations.ClearBinding(PropertyBridgeUsed, _pbSourceProperty);
					_pbSourceProperty = null;
				}
				if (_pbTargetProperty != null)
				{
					BindingOperations.ClearBinding(PropertyBridgeUsed, _pbTargetProperty);
					_pbTargetProperty = null;
				}
				RemoveLogicalChild(PropertyBridgeUsed);
				PropertyBridgeUsed = null;
			}

			if (BindingsTargetType != null)
			{
				var pbType = Type.GetType("C1.WPF.Schedule.PropertyBridge`1");
				var pbGenType = pbType.MakeGenericType(BindingsTargetType);

				PropertyBridgeUsed = (DependencyObject)Activator.CreateInstance(pbGenType);
				var pb = (ISupportInitialize)PropertyBridgeUsed;

				// Looked up as public static fields; if one is absent its property stays null and
				// SetupBinding skips that side.
				var pbFInfo = pbGenType.GetField("SourceProperty", BindingFlags.Static | BindingFlags.Public);
				if (pbFInfo != null)
					_pbSourceProperty = pbFInfo.GetValue(null) as DependencyProperty;

				pbFInfo = pbGenType.GetField("TargetProperty", BindingFlags.Static | BindingFlags.Public);
				if (pbFInfo != null)
					_pbTargetProperty = pbFInfo.GetValue(null) as DependencyProperty;

				pb.BeginInit();

				AddLogicalChild(PropertyBridgeUsed);

				// The finally block makes EndInit run even if applying a binding throws, so the
				// helper never stays inside BeginInit.
				try
				{
					SetupBinding(true);
					SetupBinding(false);
				}
				finally
				{
					pb.EndInit();
				}
			}
		}
		#endregion
	}
}
