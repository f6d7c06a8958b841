/*
 * Lets a user edit two operator/parameter conditions and an AND/OR switch on a C1OlapFilter,
 * writing each change straight into the filter. OnApplyTemplate finds every named template part
 * and only then calls OnAfterApplyTemplate, which caches the operator labels and the text box
 * background, wires the handlers and calls Initialize to load the filter into the controls.
 * Setting the Filter property also runs Initialize, but that does nothing until the template is
 * applied and a filter is set. The operator combo items are built in enum order, so a combo's
 * SelectedIndex is cast straight back to a ConditionOperator. OK and Cancel only set the
 * DialogResult of the enclosing C1Window.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Olap;

namespace C1.Silverlight.Olap
{
	#region Custom Filter Editor
	/// <summary>
	/// A control that allows users to create custom filter conditions 
	/// for a <see cref="C1OlapFilter"/> object.
	/// </summary>
    [TemplatePart(Name = CustomFilterEditor.BtnOkElementName, Type = typeof(Button))]
    [TemplatePart(Name = CustomFilterEditor.BtnCancelElementName, Type = typeof(Button))]
    [TemplatePart(Name = CustomFilterEditor.RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = CustomFilterEditor.BtnAndElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = CustomFilterEditor.BtnOrElementName, Type = typeof(RadioButton))]
    [TemplatePart(Name = CustomFilterEditor.CmbOption1ElementName, Type = typeof(ComboBox))]
    [TemplatePart(Name = CustomFilterEditor.CmbOption2ElementName, Type = typeof(ComboBox))]
    [TemplatePart(Name = CustomFilterEditor.TxtParam1ElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = CustomFilterEditor.TxtParam2ElementName, Type = typeof(TextBox))]
	public class CustomFilterEditor : Control
	{
		// --------------------------------------------------------------------
		// ** constants 
        internal const string RootElementName = "Root";
        internal const string BtnAndElementName = "BtnAnd";
        internal const string BtnOrElementName = "BtnOr";
        internal const string CmbOption1ElementName = "CmbOption1";
        internal const string CmbOption2ElementName = "CmbOption2";
        internal const string TxtParam1ElementName = "TxtParam1";
        internal const string TxtParam2ElementName = "TxtParam2";
        internal const string BtnOkElementName = "BtnOk";
        internal const string BtnCancelElementName = "BtnCancel";

		// --------------------------------------------------------------------
		// ** fields

		private string _txtConditions;
		/// <summary>
		/// Background of the first parameter box when the template was applied; it is restored
		/// after a valid entry replaces the error brush.
		/// </summary>
		private Brush _tbBack;

        internal Grid _elementRoot;
        internal RadioButton _elementBtnAnd;
        internal RadioButton _elementBtnOr;
        internal ComboBox _elementCmbOption1;
        internal ComboBox _elementCmbOption2;
        internal TextBox _elementTxtParam1;
        internal TextBox _elementTxtParam2;
        internal Button _elementBtnOk;
        internal Button _elementBtnCancel;

		// --------------------------------------------------------------------
		// ** ctor

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomFilterEditor"/>.
        /// </summary>
        public CustomFilterEditor()
        {
            // Makes the control take its template from the default style keyed on this type, which
            // must define every part named above.
            DefaultStyleKey = typeof(CustomFilterEditor);
        }

		// --------------------------------------------------------------------
		// ** object model

		/// <summary>
		/// Gets or sets the <see cref="C1OlapFilter"/> being edited by this control.
		/// </summary>
		public C1OlapFilter Filter
		{
			// Can be null; every handler that reads Filter checks it first, except the AND/OR, OK
			// and Cancel handlers.
			get { return (C1OlapFilter)GetValue(FilterProperty); }
			set { SetValue(FilterProperty, value); }
		}
		/// <summary>Identifies the <see cref="Filter"/> dependency property.</summary>
		public static readonly DependencyProperty FilterProperty = 
			DependencyProperty.Register("Filter", typeof(C1OlapFilter), typeof(CustomFilterEditor),
			new PropertyMetadata(new PropertyChangedCallback(OnFilterPropertyChanged)));

		// --------------------------------------------------------------------
		// ** template

        /// <summary>
        /// Retrieves the template parts when a new template is applied to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Each lookup appends a message to errors when a required part is missing or has the
            // wrong type, so one exception can report every bad part at once.
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
            _elementBtnAnd = GetTemplateChild<RadioButton>(BtnAndElementName, true, ref errors);
            _elementBtnOr = GetTemplateChild<RadioButton>(BtnOrElementName, true, ref errors);
            _elementCmbOption1 = GetTemplateChild<ComboBox>(CmbOption1ElementName, true, ref errors);
            _elementCmbOption2 = GetTemplateChild<ComboBox>(CmbOption2ElementName, true, ref errors);
            _elementTxtParam1 = GetTemplateChild<TextBox>(TxtParam1ElementName, true, ref errors);
            _elementTxtParam2 = GetTemplateChild<TextBox>(TxtParam2ElementName, true, ref errors);
            _elementBtnOk = GetTemplateChild<Button>(BtnOkElementName, true, ref errors);
            _elementBtnCancel = GetTemplateChild<Button>(BtnCancelElementName, true, ref errors);
            if (!string.IsNullOrEmpty(errors))
            {
                // With no template, or in a designer, missing parts are tolerated silently, but
                // the handlers are then never wired.
                if (Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to CustomFilterEditor.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Reached only when every part was found, so OnAfterApplyTemplate can use all the
                // element fields without null checks.
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Casting with "as" yields null on a type mismatch; VerifyTemplateChild records that
            // case in errors.
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        private void OnAfterApplyTemplate()
        {
            // cache template elements (this assumes OnApplyTemplate did it already)
            _txtConditions = C1.Silverlight.Olap.Resources.Resources.Conditions;
            // Captured before any validation can set the error brush, so it holds the template's
            // own background.
            _tbBack = _elementTxtParam1.Background;

            // wire up template events
            _elementBtnOk.Click += new RoutedEventHandler(_btnOK_Click);
            _elementBtnCancel.Click += new RoutedEventHandler(_btnCancel_Click);

            _elementCmbOption1.SelectionChanged += new SelectionChangedEventHandler(_cmbOp_SelectionChanged);
            _elementCmbOption2.SelectionChanged += new SelectionChangedEventHandler(_cmbOp_SelectionChanged);
            _elementTxtParam1.LostFocus += new RoutedEventHandler(_txtParm_LostFocus);
            _elementTxtParam2.LostFocus += new RoutedEventHandler(_txtParm_LostFocus);

            _elementBtnAnd.Click += new RoutedEventHandler(_btnAnd_Click);
            // Both radio buttons share one handler, which reads only the AND button's state.
            _elementBtnOr.Click += new RoutedEventHandler(_btnAnd_Click);

            Initialize();
        }

        // initializes filter
        private void Initialize()
        {
            // _elementBtnAnd is the sign that the template has been applied; without it and a
            // Filter there is nothing to fill in.
            if (_elementBtnAnd != null && Filter != null)
            {
                // Exactly one of the two radio buttons is checked, mirroring the filter's
                // AndConditions flag.
                _elementBtnAnd.IsChecked = Filter.AndConditions;
                _elementBtnOr.IsChecked = !Filter.AndConditions;
                InitializeCondition(Filter.Condition1, _elementCmbOption1, _elementTxtParam1);
                InitializeCondition(Filter.Condition2, _elementCmbOption2, _elementTxtParam2);

                _elementCmbOption1.SelectionChanged += new SelectionChangedEventHandler(_cmbOp_SelectionChanged);
                _elementCmbOption2.SelectionChanged += new SelectionChangedEventHandler(_cmbOp_SelectionChanged);
                _elementTxtParam1.LostFocus += new RoutedEventHandler(_txtParm_LostFocus);
                _elementTxtParam2.LostFocus += new RoutedEventHandler(_txtParm_LostFocus);
            }
        }

        // initialize a single condition
        private void InitializeCondition(FilterCondition cond, ComboBox cmb, TextBox tb)
        {
            // initialize combobox items from _txtConditions (resources)
            cmb.Items.Clear();
            // The resource string holds one label per operator separated by '|', indexed by the
            // operator's integer value; a string with fewer entries than the enum would throw
            // here.
            var options = _txtConditions.Split('|');
            foreach (ConditionOperator o in Util.GetEnumValues(typeof(ConditionOperator)))
            {
                // The label for each operator is looked up by its integer value, while items are
                // added in enumeration order; the selection handler casts SelectedIndex back to an
                // operator.
                var text = options[(int)o].Trim();
                cmb.Items.Add(text);
                if (o == cond.Operator)
                {
                    // Selecting the item just added picks the filter's current operator; if no
                    // operator matches, the combo is left with no selection after the Clear.
                    cmb.SelectedIndex = cmb.Items.Count - 1;
                }
            }

            // initialize parameter
            tb.Text = cond.Parameter == null ? string.Empty : cond.Parameter.ToString();
        }

		// ------------------------------------------------------------------------
		// ** event handlers

        // selection changes in the operator combos
        void _cmbOp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes while the control is disabled, before the template is applied, or
            // with no filter.
            if (IsEnabled && _elementBtnAnd != null && Filter != null)
            {
                var cmb = sender as ComboBox;
                // Relies on items matching enum order; an empty selection (SelectedIndex -1, as
                // after a Clear) is ignored so the filter keeps its operator.
                if (cmb.SelectedIndex < 0)
                {
                    return;
                }
                // Example: choosing the third item sets the operator whose integer value is 2.
                var op = (ConditionOperator)cmb.SelectedIndex;
                if (cmb == _elementCmbOption1)
                {
                    Filter.Condition1.Operator = op;
                    // The parameter box is enabled only when an operator other than None is
                    // chosen.
                    _elementTxtParam1.IsEnabled = (op != ConditionOperator.None);
                }
                else if (cmb == _elementCmbOption2)
                {
                    Filter.Condition2.Operator = op;
                    _elementTxtParam2.IsEnabled = (op != ConditionOperator.None);
                }
            }
        }

        // validate filter value
        void _txtParm_LostFocus(object sender, RoutedEventArgs e)
        {
            // validate value
            var tb = sender as TextBox;
            try
            {
                // Text is converted to the type code of the filtered field using the current UI
                // culture; for an integer field, "abc" throws and lands in the catch. Empty text
                // gives a null parameter.
                var value = (tb.Text.Length > 0) ? Convert.ChangeType(tb.Text, Util.GetTypeCode(Filter.Field.Type), CultureInfo.CurrentUICulture) : null;
                if (tb == _elementTxtParam1)
                {
                    // The filter is written only after a successful conversion, so bad text leaves
                    // the previous parameter in place.
                    Filter.Condition1.Parameter = value;
                    if (value == null)
                    {
                        // Clearing the text resets the operator combo to its first item, which the
                        // selection handler maps to the operator with integer value 0.
                        _elementCmbOption1.SelectedIndex = 0;
                    }
                }
                else 
                    if (tb == _elementTxtParam2)
                {
                    Filter.Condition2.Parameter = value;
                    if (value == null)
                    {
                        _elementCmbOption2.SelectedIndex = 0;
                    }
                }
                // Success clears any earlier error tooltip and background.
                ToolTipService.SetToolTip(tb, string.Empty);
                tb.Background = _tbBack;
            }
            catch (Exception x)
            {
                ToolTipService.SetToolTip(tb, x.Message);
                // Focus goes back to the bad box, with the conversion message as its tooltip and
                // the error brush as its background.
                tb.Focus();
                tb.Background = Util.ErrorBrush;
            }
        }

        // AND/OR radio buttons
        void _btnAnd_Click(object sender, RoutedEventArgs e)
        {
            // Both radio buttons route here; reading the AND button alone is enough because the
            // pair are mutually exclusive.
            Filter.AndConditions = _elementBtnAnd.IsChecked.Value;
        }

        // OK button
        void _btnOK_Click(object sender, RoutedEventArgs e)
        {
            // hide containing C1Window
            C1Window window = Util.FindAncestorOrSelf<C1Window>(this);
            // Setting DialogResult on the enclosing window is how the OK result reaches the code
            // that opened it; the filter was already updated as the user edited.
            window.DialogResult = MessageBoxResult.OK;
        }
        // Cancel button
        void _btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // hide containing C1Window
            C1Window window = Util.FindAncestorOrSelf<C1Window>(this);
            // Changes made while editing have already been written to the filter; this only
            // reports Cancel to the window.
            window.DialogResult = MessageBoxResult.Cancel;
        }

        // OnFilterChanged event
        void OnFilterChanged(C1OlapFilter oldValue)
        {
            // Reloads every control from the new filter; the old value plays no part in this.
            Initialize();
        }

        /// <summary>
        /// Static callback required by the dependency property system; it forwards to the instance
        /// so Initialize can run.
        /// </summary>
        static void OnFilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // get host
            var ctl = d as CustomFilterEditor;
            var oldVal = (C1OlapFilter)e.OldValue;

            // and notify
            ctl.OnFilterChanged(oldVal);
        }
    
    }
	#endregion
}
