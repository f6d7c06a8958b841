using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight.Olap
{
	/// <summary>
	/// Represents margin and padding options of the page settings dialog.
	/// </summary>
	[TemplatePart(Name = TopMarginEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = LeftMarginEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = BottomMarginEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = RightMarginEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = TopPaddingEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = LeftPaddingEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = BottomPaddingEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = RightPaddingEditorElementName, Type = typeof(C1NumericBox))]
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	public class C1OlapMarginOptions : Control
	{
		#region Constants
		/// <summary>
		/// These strings must match the x:Name values of the parts in the control template.
		/// OnApplyTemplate marks all nine parts as required.
		/// </summary>
		internal const string RootElementName = "Root";
		internal const string TopMarginEditorElementName = "TopMarginEditor";
		internal const string LeftMarginEditorElementName = "LeftMarginEditor";
		internal const string BottomMarginEditorElementName = "BottomMarginEditor";
		internal const string RightMarginEditorElementName = "RightMarginEditor";
		internal const string TopPaddingEditorElementName = "TopPaddingEditor";
		internal const string LeftPaddingEditorElementName = "LeftPaddingEditor";
		internal const string BottomPaddingEditorElementName = "BottomPaddingEditor";
		internal const string RightPaddingEditorElementName = "RightPaddingEditor";
		#endregion Constants

		#region Static Members

		/// <summary>
		/// Identifies the TopMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty TopMarginProperty = DependencyProperty.Register("TopMargin", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the LeftMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftMarginProperty = DependencyProperty.Register("LeftMargin", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the BottomMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty BottomMarginProperty = DependencyProperty.Register("BottomMargin", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the RightMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty RightMarginProperty = DependencyProperty.Register("RightMargin", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the TopPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty TopPaddingProperty = DependencyProperty.Register("TopPadding", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the LeftPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftPaddingProperty = DependencyProperty.Register("LeftPadding", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the BottomPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty BottomPaddingProperty = DependencyProperty.Register("BottomPadding", typeof(double), typeof(C1OlapMarginOptions), null);

		/// <summary>
		/// Identifies the RightPadding dependency property.
		/// </summary>
		public static readonly DependencyProperty RightPaddingProperty = DependencyProperty.Register("RightPadding", typeof(double), typeof(C1OlapMarginOptions), null);
		#endregion

		#region Fields
		/// <summary>
		/// This panel only stores the parts it finds. No handlers are attached here, so the editors
		/// presumably exchange values with the properties through template bindings.
		/// </summary>
		internal Grid _elementRoot;
		internal C1NumericBox _elementTopMarginEditor;
		internal C1NumericBox _elementLeftMarginEditor;
		internal C1NumericBox _elementBottomMarginEditor;
		internal C1NumericBox _elementRightMarginEditor;
		internal C1NumericBox _elementTopPaddingEditor;
		internal C1NumericBox _elementLeftPaddingEditor;
		internal C1NumericBox _elementBottomPaddingEditor;
		internal C1NumericBox _elementRightPaddingEditor;
		#endregion Fields

		/// <summary>
		/// Gets or sets the value of the top margin of the document.
		/// </summary>
		public double TopMargin
		{
			get
			{
				return (double)GetValue(TopMarginProperty);
			}
			set
			{
				SetValue(TopMarginProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the left margin of the document.
		/// </summary>
		public double LeftMargin
		{
			get
			{
				return (double)GetValue(LeftMarginProperty);
			}
			set
			{
				SetValue(LeftMarginProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the bottom margin of the document.
		/// </summary>
		public double BottomMargin
		{
			get
			{
				return (double)GetValue(BottomMarginProperty);
			}
			set
			{
				SetValue(BottomMarginProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the right margin of the document.
		/// </summary>
		public double RightMargin
		{
			get
			{
				return (double)GetValue(RightMarginProperty);
			}
			set
			{
				SetValue(RightMarginProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the top padding of the document.
		/// </summary>
		public double TopPadding
		{
			get
			{
				return (double)GetValue(TopPaddingProperty);
			}
			set
			{
				SetValue(TopPaddingProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the left padding of the document.
		/// </summary>
		public double LeftPadding
		{
			get
			{
				return (double)GetValue(LeftPaddingProperty);
			}
			set
			{
				SetValue(LeftPaddingProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the bottom padding of the document.
		/// </summary>
		public double BottomPadding
		{
			get
			{
				return (double)GetValue(BottomPaddingProperty);
			}
			set
			{
				SetValue(BottomPaddingProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the right padding of the document.
		/// </summary>
		public double RightPadding
		{
			get
			{
				return (double)GetValue(RightPaddingProperty);
			}
			set
			{
				SetValue(RightPaddingProperty, value);
			}
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapMarginOptions"/> class.
		/// </summary>
		public C1OlapMarginOptions()
		{
			this.DefaultStyleKey = typeof(C1OlapMarginOptions);
		}
		#endregion Constructors

		#region Overrides
		/// <summary>
		/// When overridden in a derived class, is called just before <see cref="C1OlapMarginOptions"/> is displayed in the application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Errors from all nine lookups are gathered into one string, so a single exception
			// lists every part that is missing or has the wrong type.
			var errors = string.Empty;
			base.OnApplyTemplate();

			this._elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			this._elementTopMarginEditor = GetTemplateChild<C1NumericBox>(TopMarginEditorElementName, true, ref errors);
			this._elementLeftMarginEditor = GetTemplateChild<C1NumericBox>(LeftMarginEditorElementName, true, ref errors);
			this._elementBottomMarginEditor = GetTemplateChild<C1NumericBox>(BottomMarginEditorElementName, true, ref errors);
			this._elementRightMarginEditor = GetTemplateChild<C1NumericBox>(RightMarginEditorElementName, true, ref errors);
			this._elementTopPaddingEditor = GetTemplateChild<C1NumericBox>(TopPaddingEditorElementName, true, ref errors);
			this._elementLeftPaddingEditor = GetTemplateChild<C1NumericBox>(LeftPaddingEditorElementName, true, ref errors);
			this._elementBottomPaddingEditor = GetTemplateChild<C1NumericBox>(BottomPaddingEditorElementName, true, ref errors);
			this._elementRightPaddingEditor = GetTemplateChild<C1NumericBox>(RightPaddingEditorElementName, true, ref errors);

			// A null template returns quietly, and design mode suppresses the error so the
			// designer still renders. In every other case, a missing part aborts template
			// application with an exception.
			if (!string.IsNullOrEmpty(errors))
			{
				if (this.Template == null)
				{
					return;
				}
				else
				{
					if (PlatformIndependent.IsInDesignMode(this)) return;
					// The invariant culture keeps the message text the same in every locale.
					throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapMarginOptions.\nDetails: {0}", errors));
				}
			}
		}
		#endregion Overrides


		#region Object Model

		/// <summary>
		/// Returns the named part as T, or null. A required part that is absent or of the wrong
		/// type is appended to errors.
		/// </summary>
		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return (child as T);
		}

		/// <summary>
		/// Reads a resource from the root element's dictionary and checks it the same way as a
		/// template part.
		/// </summary>
		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var rso = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, rso, required, ref errors);
			return rso as T;
		}

		/// <summary>
		/// Overload that fixes the resource type to Storyboard.
		/// </summary>
		static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			var rso = GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
			return rso;
		}

		#endregion
	}
}
