using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using C1.WPF.Core;
using C1.Util.Licensing;
using System;

namespace C1.WPF.DataFilter
{
	/// <summary>
	/// Represents a control to edit CustomFilter in FilterEditor.
	/// </summary>
	[TemplatePart(Name = "Content", Type = typeof(ContentPresenter))]
	public class CustomFilterPresenter : Control, IComponent, IDisposable
	{
		#region Fields

		/// <summary>
		/// Template part "Content"; stays null when the template holds no ContentPresenter under
		/// that name.
		/// </summary>
		private ContentPresenter _elementContent;

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="Filter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FilterProperty;

		/// <summary>
		/// Identifies the <see cref="Content"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentProperty;

		/// <summary>
		/// Identifies the <see cref="ContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateProperty;

		/// <summary>
		/// Gets or sets the <see cref="CustomFilter"/> edited by this presenter.
		/// </summary>
		public CustomFilter Filter
		{
			get { return (CustomFilter)GetValue(FilterProperty); }
			set { SetValue(FilterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the content of the presenter.
		/// </summary>
		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template of the content.
		/// </summary>
		public DataTemplate ContentTemplate
		{
			get { return (DataTemplate)GetValue(ContentTemplateProperty); }
			set { SetValue(ContentTemplateProperty, value); }
		}

		#endregion

		#region Constructors

		static CustomFilterPresenter()
		{
			// Empty change callbacks: setting Filter, Content or ContentTemplate only stores the
			// value for the template to bind to, and no other code here reacts to it.
			FilterProperty = DependencyPropertyEx.Register<CustomFilterPresenter, CustomFilter>("Filter", null, null, (c, o, n) => { }, false);
			ContentProperty = DependencyPropertyEx.Register<CustomFilterPresenter, object>("Content", null, null, (c, o, n) => { }, false);
			ContentTemplateProperty = DependencyPropertyEx.Register<CustomFilterPresenter, DataTemplate>("ContentTemplate", null, null, (c, o, n) => { }, false);
			// The default style key selects the theme template for this type; without it no
			// template supplies the "Content" part.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomFilterPresenter), new FrameworkPropertyMetadata(typeof(CustomFilterPresenter)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomFilterPresenter"/> class.
		/// </summary>
		public CustomFilterPresenter()
		{
			// Each instance takes its theme from its own context; Dispose releases it and sets it
			// to null.
			Theme = ThemeEx.ForContext(this);
			LicenseHelper.Validate(typeof(CustomFilterPresenter), this);
		}

		#endregion

		#region Methods

		#region Initialization

		/// <summary>
		/// Called when the template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Call the base implementation.
			base.OnApplyTemplate();

			// Marks the template as applied; Dispose reads this flag.
			IsUIInitialized = true;

			// The part is only looked up here; nothing in this class reads it afterward.
			_elementContent = GetTemplateChild("Content") as ContentPresenter;
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether the UI of the <see cref="CustomFilterPresenter"/> is initialized.
		/// </summary>
		private bool IsUIInitialized
		{
			get;
			set;
		}
		#endregion

		#region Implements IComponent

		#region IComponent methods

		public bool IsDisposed { get; private set; }

		public ISite Site { get; set; }

		public event EventHandler Disposed;

		/// <summary>
		/// Releases the resources used by the <see cref="CustomFilterPresenter"/>.
		/// </summary>
		public void Dispose()
		{
			// Only the flag is reset; there are no subscriptions here to remove.
			if (IsUIInitialized)
			{
				IsUIInitialized = false;
			}
			Theme?.Dispose();
			Theme = null;
			// Raised after the theme is released, so Disposed handlers see Theme set to null.
			IsDisposed = true;
			Disposed?.Invoke(this, new EventArgs());
		}

		#endregion

		#region IComponent properties

		internal ThemeEx Theme { get; set; }

		#endregion

		#endregion
	}
}
