using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.WPF;
using C1.WPF.Core;
using C1.Util.Licensing;


namespace C1.WPF.DataFilter
{
	/// <summary>
	/// The ConditionButtonsControl control provides a set of radio buttons for switching the current condition
	/// level between AND and OR.
	/// </summary>
	// ** TemplatePart attributes
	[TemplatePart(Name = _TemplateKey.CheckBoxAndControl, Type = typeof(RadioButton))]
	[TemplatePart(Name = _TemplateKey.CheckBoxOrControl, Type = typeof(RadioButton))]
	// ** T4TemplatePart attributes
	[C1.CodeGeneration.C1ControlAttribute]
	[C1.CodeGeneration.C1TemplatePartAttribute(Name = _TemplateKey.CheckBoxAndControl, Type = typeof(RadioButton))]
	[C1.CodeGeneration.C1TemplatePartAttribute(Name = _TemplateKey.CheckBoxOrControl, Type = typeof(RadioButton))]
	public partial class ConditionButtonsControl: C1.WPF.Core.C1View
	{
		// ** fields
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		private bool? _isAndChecked;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		private bool? _isOrChecked;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		private bool? _isAndEnabled;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		private bool? _isOrEnabled;

		// ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionButtonsControl"/> class.
		/// </summary>
		public ConditionButtonsControl()
		{
			LicenseHelper.Validate(typeof(ConditionButtonsControl), this);
		}

		// ** static properties
		public static readonly DependencyProperty IsAndCheckedProperty =
			DependencyPropertyEx.Register<ConditionButtonsControl, bool?>(nameof(IsAndChecked), null, null, (c, o, n) => { }, null, false);

		public static readonly DependencyProperty IsOrCheckedProperty =
			DependencyPropertyEx.Register<ConditionButtonsControl, bool?>(nameof(IsOrChecked), null, null, (c, o, n) => { }, null, false);

		public static readonly DependencyProperty IsAndEnabledProperty =
			DependencyPropertyEx.Register<ConditionButtonsControl, bool?>(nameof(IsAndEnabled), null, null, (c, o, n) => { }, null, false);

		public static readonly DependencyProperty IsOrEnabledProperty =
			DependencyPropertyEx.Register<ConditionButtonsControl, bool?>(nameof(IsOrEnabled), null, null, (c, o, n) => { }, null, false);

		static ConditionButtonsControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionButtonsControl), new FrameworkPropertyMetadata(typeof(ConditionButtonsControl)));
		}

		//-----------> Template Methods <---------- 

		/// <summary>
		/// Called when the template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (IsUIInitialized)
				FinalizeUI();
			base.OnApplyTemplate();
			IsUIInitialized = true;

			// load instance members from the template control
			_elementAnd = GetTemplateChild(_TemplateKey.CheckBoxAndControl) as RadioButton;
			_elementOr = GetTemplateChild(_TemplateKey.CheckBoxOrControl) as RadioButton;

			// initialize UI with the template items
			InitializeUI();
		}

		//-----------> Dispose of Managed Resources <---------- 

		/// <summary>
		/// Releases the resources consumed by the <see cref="ConditionButtonsControl"/> object.
		/// </summary>
		/// <param name="disposing">True if this object is disposing.</param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						FinalizeUI();
						IsUIInitialized = false;
					}

					//Dispose of Instance Resources
					_elementAnd = null;
					_elementOr = null;
				}
			}

			// Invoking the base class Dispose method.
			base.Dispose(disposing);
		}

		private static class _TemplateKey
		{
			public const string CheckBoxAndControl = "And";
			public const string CheckBoxOrControl = "Or";
		}

		//-----------> Dependency Properties <---------- 


		/// <summary>
		/// Gets or sets the value of the IsAndChecked dependency property.
		/// </summary>
		/// <remarks>
		/// Represents the "And" condition level.
		/// </remarks>
		public bool? IsAndChecked
		{
			get { return (bool?)GetValue(IsAndCheckedProperty); }
			set { SetValue(IsAndCheckedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of the IsOrChecked dependency property.
		/// </summary>
		/// <remarks>
		/// Represents the "Or" condition level.
		/// </remarks>
		public bool? IsOrChecked
		{
			get { return (bool?)GetValue(IsOrCheckedProperty); }
			set { SetValue(IsOrCheckedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of the IsAndEnabled dependency property.
		/// </summary>
		/// <remarks>
		/// Represents the "And" Enabled state.
		/// </remarks>
		public bool? IsAndEnabled
		{
			get { return (bool?)GetValue(IsAndEnabledProperty); }
			set { SetValue(IsAndEnabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of the IsOrEnabled dependency property.
		/// </summary>
		/// <remarks>
		/// Represents the "OR" Enabled state.
		/// </remarks>
		public bool? IsOrEnabled
		{
			get { return (bool?)GetValue(IsOrEnabledProperty); }
			set { SetValue(IsOrEnabledProperty, value); }
		}

	}
}
