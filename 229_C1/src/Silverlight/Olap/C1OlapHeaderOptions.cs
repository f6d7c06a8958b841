/*
 * A templated control for the header and footer part of a page settings dialog. It keeps three
 * header strings, three footer strings and two separator flags (both default to true) in
 * dependency properties. OnApplyTemplate resolves the named template parts and gathers lookup
 * problems into one error string. Only when every part resolves does it subscribe to the focus and
 * menu events. Each of the six text boxes records itself as the active box when it gains focus,
 * and a later click on the presets menu appends a field token to that box, so focus has to come
 * before the click for anything to be inserted.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight.Olap
{
	/// <summary>
	/// Represents header and footer options of the page settings dialog.
	/// </summary>
	[TemplatePart(Name = HeaderLeftElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = HeaderCenterElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = HeaderRightElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = FooterLeftElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = FooterCenterElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = FooterRightElementName, Type = typeof(TextBox))]
	[TemplatePart(Name = HeaderSeparatorElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = FooterSeparatorElementName, Type = typeof(CheckBox))]
	[TemplatePart(Name = PresetsMenuElementName, Type = typeof(C1Menu))]
	[TemplatePart(Name = PageNumberElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = PageCountElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CurrentDateElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CurrentTimeElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = TitleElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	public class C1OlapHeaderOptions : Control
	{
		#region Constants
		/// <summary>
		/// These names must match the x:Name values in the control template; the TemplatePart
		/// attributes on the class and the lookups in OnApplyTemplate both use them.
		/// </summary>
		internal const string RootElementName = "Root";
		internal const string HeaderLeftElementName = "HeaderLeft";
		internal const string HeaderCenterElementName = "HeaderCenter";
		internal const string HeaderRightElementName = "HeaderRight";
		internal const string FooterLeftElementName = "FooterLeft";
		internal const string FooterCenterElementName = "FooterCenter";
		internal const string FooterRightElementName = "FooterRight";
		internal const string HeaderSeparatorElementName = "HeaderSeparator";
		internal const string FooterSeparatorElementName = "FooterSeparator";
		internal const string PresetsMenuElementName = "PresetsMenu";
		internal const string PageNumberElementName = "PageNumber";
		internal const string PageCountElementName = "PageCount";
		internal const string CurrentDateElementName = "CurrentDate";
		internal const string CurrentTimeElementName = "CurrentTime";
		internal const string TitleElementName = "Title";
		#endregion Constants

		#region Static Members

		/// <summary>
		/// Identifies the HeaderLeft dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderLeftProperty = DependencyProperty.Register("HeaderLeft", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the HeaderCenter dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderCenterProperty = DependencyProperty.Register("HeaderCenter", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the HeaderRight dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderRightProperty = DependencyProperty.Register("HeaderRight", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the FooterLeft dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterLeftProperty = DependencyProperty.Register("FooterLeft", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the FooterCenter dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterCenterProperty = DependencyProperty.Register("FooterCenter", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the FooterRight dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterRightProperty = DependencyProperty.Register("FooterRight", typeof(string), typeof(C1OlapHeaderOptions), null);

		/// <summary>
		/// Identifies the ShowHeaderSeparator dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowHeaderSeparatorProperty = DependencyProperty.Register("ShowHeaderSeparator", typeof(bool), typeof(C1OlapHeaderOptions), new PropertyMetadata(true));

		/// <summary>
		/// Identifies the ShowFooterSeparator dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowFooterSeparatorProperty = DependencyProperty.Register("ShowFooterSeparator", typeof(bool), typeof(C1OlapHeaderOptions), new PropertyMetadata(true));
		#endregion

		#region Fields
		/// <summary>
		/// Holds the last of the six header and footer text boxes that gained focus. It is null
		/// until one does, and nothing clears it afterwards, so it still points at that box while
		/// focus is on the presets menu.
		/// </summary>
		private TextBox _activeTextBox;

		/// <summary>
		/// Template parts assigned in OnApplyTemplate. They can stay null when the template is
		/// missing or a part cannot be resolved and the method returns early.
		/// </summary>
		internal Grid _elementRoot;
		internal TextBox _elementHeaderLeft;
		internal TextBox _elementHeaderCenter;
		internal TextBox _elementHeaderRight;
		internal TextBox _elementFooterLeft;
		internal TextBox _elementFooterCenter;
		internal TextBox _elementFooterRight;
		internal CheckBox _elementHeaderSeparator;
		internal CheckBox _elementFooterSeparator;
		internal C1Menu _elementPresetsMenu;
		internal C1MenuItem _elementPageNumber;
		internal C1MenuItem _elementPageCount;
		internal C1MenuItem _elementCurrentDate;
		internal C1MenuItem _elementCurrentTime;
		internal C1MenuItem _elementTitle;
		#endregion Fields

		/// <summary>
		/// Runs only after every part has resolved, which is why the handlers are attached without
		/// null checks. Only the six text boxes take part in focus tracking; the separator check
		/// boxes do not.
		/// </summary>
		void OnAfterApplyTemplate()
		{
			this._elementHeaderLeft.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			this._elementHeaderCenter.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			this._elementHeaderRight.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			this._elementFooterLeft.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			this._elementFooterCenter.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			this._elementFooterRight.GotFocus += new RoutedEventHandler(this._element_GotFocus);
			// One handler on the whole menu serves all preset items; it tells them apart through
			// the event source.
			this._elementPresetsMenu.ItemClick += new EventHandler<SourcedEventArgs>(this._elementPresetsMenu_ItemClick);
		}

		/// <summary>
		/// Adds the token for the clicked preset to the active box. For example, if HeaderLeft was
		/// focused and holds "Page ", clicking the PageNumber item makes its text "Page
		/// &amp;[Page]".
		/// </summary>
		void _elementPresetsMenu_ItemClick(object sender, SourcedEventArgs e)
		{
			// With no box focused yet, a click is ignored.
			if(this._activeTextBox != null)
			{
				// A source that is not a C1MenuItem becomes null, matches no branch, and leaves
				// itemText empty.
				C1MenuItem presetItem = e.Source as C1MenuItem;
				string itemText = string.Empty;
				if(presetItem == this._elementPageCount)
				{
					itemText = "&[PageCount]";
				}
				else if(presetItem == this._elementPageNumber)
				{
					itemText = "&[Page]";
				}
				else if(presetItem == this._elementCurrentDate)
				{
					itemText = "&[Date]";
				}
				else if(presetItem == this._elementCurrentTime)
				{
					itemText = "&[Time]";
				}
				else if(presetItem == this._elementTitle)
				{
					itemText = "&[ViewTitle]";
				}
				// The token is appended at the end of the text, not at the caret. An item that
				// matches none of the five branches appends an empty string, so the text is
				// unchanged.
				this._activeTextBox.Text += itemText;
			}
		}

		void _element_GotFocus(object sender, RoutedEventArgs e)
		{
			// Only the six template text boxes subscribe to this handler, so the sender is always
			// one of them.
			this._activeTextBox = sender as TextBox;
		}

		/// <summary>
		/// Gets or sets the content of the header's left alignment element.
		/// </summary>
		public string HeaderLeft
		{
			get
			{
				// No default value is registered for the string properties, so this returns null
				// until a value is set.
				return (string)GetValue(HeaderLeftProperty);
			}
			set
			{
				SetValue(HeaderLeftProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content of the header's center element.
		/// </summary>
		public string HeaderCenter
		{
			get
			{
				return (string)GetValue(HeaderCenterProperty);
			}
			set
			{
				SetValue(HeaderCenterProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content of the header's right alignment element.
		/// </summary>
		public string HeaderRight
		{
			get
			{
				return (string)GetValue(HeaderRightProperty);
			}
			set
			{
				SetValue(HeaderRightProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content of the footer's left alignment element.
		/// </summary>
		public string FooterLeft
		{
			get
			{
				return (string)GetValue(FooterLeftProperty);
			}
			set
			{
				SetValue(FooterLeftProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content of the footer's center element.
		/// </summary>
		public string FooterCenter
		{
			get
			{
				return (string)GetValue(FooterCenterProperty);
			}
			set
			{
				SetValue(FooterCenterProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the content of the footer's right alignment element.
		/// </summary>
		public string FooterRight
		{
			get
			{
				return (string)GetValue(FooterRightProperty);
			}
			set
			{
				SetValue(FooterRightProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show a line separating the header and the content of the page.
		/// </summary>
		public bool ShowHeaderSeparator
		{
			get
			{
				// Registered with a default of true, so the separator is shown unless it is turned
				// off.
				return (bool)GetValue(ShowHeaderSeparatorProperty);
			}
			set
			{
				SetValue(ShowHeaderSeparatorProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show a line separating the footer and the content of the page.
		/// </summary>
		public bool ShowFooterSeparator
		{
			get
			{
				return (bool)GetValue(ShowFooterSeparatorProperty);
			}
			set
			{
				SetValue(ShowFooterSeparatorProperty, value);
			}
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapHeaderOptions"/> class.
		/// </summary>
		public C1OlapHeaderOptions()
		{
			// Tells the framework to find the default style, and with it the template, keyed by
			// this type.
			this.DefaultStyleKey = typeof(C1OlapHeaderOptions);
		}
		#endregion Constructors

		#region Overrides
		/// <summary>
		/// When overridden in a derived class, is called just before <see cref="C1OlapHeaderOptions"/> is displayed in the application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Every lookup below adds its problem to this string by ref, so all missing parts are
			// reported together instead of only the first.
			var errors = string.Empty;
			base.OnApplyTemplate();

			// Every part is marked required. A missing part, or one of the wrong type, yields null
			// here and is recorded in errors.
			this._elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			this._elementHeaderLeft = GetTemplateChild<TextBox>(HeaderLeftElementName, true, ref errors);
			this._elementHeaderCenter = GetTemplateChild<TextBox>(HeaderCenterElementName, true, ref errors);
			this._elementHeaderRight = GetTemplateChild<TextBox>(HeaderRightElementName, true, ref errors);
			this._elementFooterLeft = GetTemplateChild<TextBox>(FooterLeftElementName, true, ref errors);
			this._elementFooterCenter = GetTemplateChild<TextBox>(FooterCenterElementName, true, ref errors);
			this._elementFooterRight = GetTemplateChild<TextBox>(FooterRightElementName, true, ref errors);
			this._elementHeaderSeparator = GetTemplateChild<CheckBox>(HeaderSeparatorElementName, true, ref errors);
			this._elementFooterSeparator = GetTemplateChild<CheckBox>(FooterSeparatorElementName, true, ref errors);
			this._elementPresetsMenu = GetTemplateChild<C1Menu>(PresetsMenuElementName, true, ref errors);
			this._elementPageNumber = GetTemplateChild<C1MenuItem>(PageNumberElementName, true, ref errors);
			this._elementPageCount = GetTemplateChild<C1MenuItem>(PageCountElementName, true, ref errors);
			this._elementCurrentDate = GetTemplateChild<C1MenuItem>(CurrentDateElementName, true, ref errors);
			this._elementCurrentTime = GetTemplateChild<C1MenuItem>(CurrentTimeElementName, true, ref errors);
			this._elementTitle = GetTemplateChild<C1MenuItem>(TitleElementName, true, ref errors);

			// With errors, there are three outcomes: a silent return when there is no template, a
			// silent return in design mode, or an exception. In each case OnAfterApplyTemplate is
			// skipped.
			if (!string.IsNullOrEmpty(errors))
			{
				// With no template applied at all, the missing parts are expected, so the method
				// returns without throwing and without wiring events.
				if (this.Template == null)
				{
					return;
				}
				else
				{
					// In the designer a broken template does not throw, so the design surface can
					// still show the control.
					if (PlatformIndependent.IsInDesignMode(this)) return;
					// Invariant culture keeps the message format independent of the user's locale;
					// the details list every failed lookup.
					throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapHeaderOptions.\nDetails: {0}", errors));
				}
			}
			// Reached only when errors is empty, so every field used by the event wiring is
			// non-null.
			this.OnAfterApplyTemplate();
		}
		#endregion Overrides


		#region Object Model

		/// <summary>
		/// Typed wrapper over the framework's GetTemplateChild. It passes the expected type, the
		/// kind label, the name, the found object and the required flag to VerifyTemplateChild,
		/// which can add to errors. The as-cast returns null for a child of the wrong type.
		/// </summary>
		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return (child as T);
		}

		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			// Looks the key up in the given element's own Resources dictionary.
			var rso = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, rso, required, ref errors);
			// An object stored under the key but not of type T also comes back as null.
			return rso as T;
		}

		static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			// Storyboard-typed shortcut over the generic resource lookup, with the same null and
			// error behaviour.
			var rso = GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
			return rso;
		}

		#endregion
	}
}
