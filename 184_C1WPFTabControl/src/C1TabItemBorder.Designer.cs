using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.TabControl
{
	#region ** Control

	/// <summary>
	/// Represents a border inside a C1TabItem.
	/// </summary>
	[C1Control]
	[C1VisualState(Name = "Rectangle", GroupName = "Shape", Condition = "Shape == C1TabItemShape.Rectangle")]
	[C1VisualState(Name = "Rounded", GroupName = "Shape", Condition = "Shape == C1TabItemShape.Rounded")]
	[C1VisualState(Name = "Sloped", GroupName = "Shape", Condition = "Shape == C1TabItemShape.Sloped")]
	[C1VisualState(Name = "Ribbon", GroupName = "Shape", Condition = "Shape == C1TabItemShape.Ribbon")]
	[
	TemplateVisualState(Name = "Rectangle", GroupName = "ShapeStates"),
	TemplateVisualState(Name = "Rounded", GroupName = "ShapeStates"),
	TemplateVisualState(Name = "Sloped", GroupName = "ShapeStates"),
	TemplateVisualState(Name = "Ribbon", GroupName = "ShapeStates")
	]
	public class C1TabItemBorder : Core.C1ContentControl
	{
		[C1DependencyProperty]
		private C1TabItemShape _shape;

		/// <summary>
		/// Identifies the <see cref="Shape"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShapeProperty =
			Core.DependencyPropertyEx.Register<C1TabItemBorder, C1TabItemShape>("Shape", C1TabItemShape.Rectangle, null,
			(c, o, n) => c.OnShapeChanged(), null);

		static C1TabItemBorder()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabItemBorder), new FrameworkPropertyMetadata(typeof(C1TabItemBorder)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TabItemBorder"/> class.
		/// </summary>
		public C1TabItemBorder()
		{
			LicenseHelper.Validate(typeof(C1TabItemBorder), this);
		}

		/// <summary>
		/// Called once all the visual elements have been instantiated from template and added
		/// to the visual tree.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			IsUIInitialized = true;
			ChangeVisualStateShape(false);
			InitializeUI();
		}

		/// <summary>
		/// Clear all reference when <see cref="C1TabItemBorder"/> is disposed.
		/// </summary>
		/// <param name="disposing">Value indicates whether the method is called from given override</param>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing && IsUIInitialized)
				{
					IsUIInitialized = false;
				}
			}
			base.Dispose(disposing);
		}

		private bool IsUIInitialized { get; set; }

		// initializes the C1TabItemBorder
		private void InitializeUI()
		{
			// initialize visuals
			ChangeVisualStateShape(false);
		}

		/// <summary>
		/// Gets or sets the shape of tab.
		/// </summary>
		public C1TabItemShape Shape
		{
			get
			{
				return (C1TabItemShape)GetValue(ShapeProperty);
			}
			set
			{
				SetValue(ShapeProperty, value);
			}
		}

		private void OnShapeChanged()
		{
			ChangeVisualStateShape(true);
		}

		/// <summary>
		/// Change to the correct visual state(Shape) for the rectangle of the <see cref="C1TabItemBorder"/> control.
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateShape(bool useTransitions)
		{
			if (Shape == C1TabItemShape.Rectangle)
			{
				Core.VisualStateManagerEx.GoToState(this, "Rectangle", useTransitions);
			}
			else if (Shape == C1TabItemShape.Rounded)
			{
				Core.VisualStateManagerEx.GoToState(this, "Rounded", useTransitions);
			}
			else if (Shape == C1TabItemShape.Sloped)
			{
				Core.VisualStateManagerEx.GoToState(this, "Sloped", useTransitions);
			}
			else if (Shape == C1TabItemShape.Ribbon)
			{
				Core.VisualStateManagerEx.GoToState(this, "Ribbon", useTransitions);
			}
		}
	}
	#endregion
}
