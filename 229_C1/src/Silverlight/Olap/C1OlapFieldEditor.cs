/*
 * Provides the dialog body for editing one OLAP field: its filter, number or date format, subtotal
 * function, weight field, caption and three display styles. The field is passed to the
 * constructor. Once the template parts are found, OnAfterApplyTemplate loads localized strings and
 * calls Initialize, which copies the field's settings into the controls, using a clone of the
 * filter so that edits stay local. OK closes the enclosing C1Window and writes every control back
 * to the field between BeginUpdate and EndUpdate on the field's engine. Cancel only closes the
 * window and leaves the field unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using C1.Olap;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Represents an item within a <see cref="C1OlapFieldEditor"/> control.
    /// </summary>
    [TemplatePart(Name = _RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = _FilterEditorElementName, Type = typeof(C1OlapFilterEditor))]
    [TemplatePart(Name = _FormatEditorElementName, Type = typeof(C1FormatEditor))]
    [TemplatePart(Name = _CmbWeightElementName, Type = typeof(ComboBox))]
    [TemplatePart(Name = _TabElementName, Type = typeof(TabControl))]
    [TemplatePart(Name = _TabFormatElementName, Type = typeof(TabItem))]
    [TemplatePart(Name = _TabFilterElementName, Type = typeof(TabItem))]
    [TemplatePart(Name = _ListSubtotalElementName, Type = typeof(ListBox))]
    [TemplatePart(Name = _BtnOkElementName, Type = typeof(Button))]
    [TemplatePart(Name = _BtnCancelElementName, Type = typeof(Button))]
    [TemplatePart(Name = _DisplayStyleEditorElementName, Type = typeof(C1FieldStyleEditor))]
    [TemplatePart(Name = _HighStyleEditorElementName, Type = typeof(C1ConditionalFieldStyleEditor))]
    [TemplatePart(Name = _LowStyleEditorElementName, Type = typeof(C1ConditionalFieldStyleEditor))]
    [TemplatePart(Name = _CaptionBoxElementName, Type = typeof(TextBox))]
    public class C1OlapFieldEditor : Control
    {
        /// <summary>
        /// Template part names. The template must provide all of them, or OnApplyTemplate collects
        /// errors and the editor is never filled.
        /// </summary>
        internal const string _RootElementName = "Root";
        internal const string _FilterEditorElementName = "FilterEditor";
        internal const string _FormatEditorElementName = "FormatEditor";
        internal const string _CmbWeightElementName = "CmbWeight";
        internal const string _TabElementName = "Tab";
        internal const string _TabFormatElementName = "TabFormat";
        internal const string _TabFilterElementName = "TabFilter";
        internal const string _ListSubtotalElementName = "ListSubtotal";
        internal const string _BtnOkElementName = "BtnOk";
        internal const string _BtnCancelElementName = "BtnCancel";
        internal const string _DisplayStyleEditorElementName = "DisplayStyleEditor";
        internal const string _HighStyleEditorElementName = "HighStyleEditor";
        internal const string _LowStyleEditorElementName = "LowStyleEditor";
        internal const string _CaptionBoxElementName = "CaptionBox";

        /// <summary>
        /// _field is the field being edited. _subtotals maps each displayed subtotal name to its
        /// Subtotal value, so the list can show text and OK can turn the selection back into the
        /// enum. The two strings are localized texts read from resources once the template is
        /// applied.
        /// </summary>
        private C1OlapField _field;
        private Dictionary<string, Subtotal> _subtotals = new Dictionary<string, Subtotal>();
        private string _txtSubtotals;
        private string _txtNone;

        internal Grid _elementRoot;
        internal C1OlapFilterEditor _elementFilterEditor;
        internal C1FormatEditor _elementFormatEditor;
        internal ComboBox _elementCmbWeight;
        internal TabControl _elementTab;
        internal TabItem _elementTabFormat;
        internal TabItem _elementTabFilter;
        internal ListBox _elementListSubtotal;
        internal Button _elementBtnOk;
        internal Button _elementBtnCancel;
        internal C1FieldStyleEditor _elementDisplayStyleEditor;
        internal C1ConditionalFieldStyleEditor _elementHighStyleEditor;
        internal C1ConditionalFieldStyleEditor _elementLowStyleEditor;
        internal TextBox _elementCaptionBox;

        /// <summary>
        /// Initialize runs here before any template exists, so its null check on the filter editor
        /// makes this call do nothing; the real fill comes from OnAfterApplyTemplate. With the
        /// parameterless constructor _field stays null, but Initialize needs it.
        /// </summary>
        public C1OlapFieldEditor(C1OlapField field)
            : this()
        {
            _field = field;
            Initialize();
        }

        private void OnAfterApplyTemplate()
        {
            // Both strings must be set before Initialize runs, because it splits _txtSubtotals and
            // uses _txtNone for the first weight entry.
            _txtSubtotals = C1.Silverlight.Olap.Resources.Resources.SubtotalFuncs;
            _txtNone = C1.Silverlight.Olap.Resources.Resources.None;
            _elementBtnOk.Click += new RoutedEventHandler(_btnOK_Click);
            _elementBtnCancel.Click += new RoutedEventHandler(_btnCancel_Click);
            // Weight items are KeyValuePair<string,string>. Key holds the field name, which
            // SelectedValue returns to the OK handler, and Value holds the caption that is shown.
            _elementCmbWeight.SelectedValuePath = "Key";
            _elementCmbWeight.DisplayMemberPath = "Value";
            Initialize();
        }

        private void Initialize()
        {
            // The filter editor serves as the sign that the template parts exist; without it,
            // nothing is touched.
            if (_elementFilterEditor != null)
            {
                // The editor works on a clone, so changes reach the field only when OK copies them
                // back, and Cancel discards them.
                _elementFilterEditor.Filter = _field.Filter.Clone();

                TypeCode code = Util.GetTypeCode(_field.Type);

                // Only numeric and DateTime fields keep the format tab. For any other type the tab
                // is removed from the tab control.
                if (Types.IsNumeric(_field.Type) || code == TypeCode.DateTime)
                {
                    _elementFormatEditor.TypeCode = code;
                    _elementFormatEditor.Format = _field.Format;
                }
                else
                {
                    _elementTab.Items.Remove(_elementTabFormat);
                }

                // build subtotals dictionary taking subtotal names from the resource strings.
                // this ensures the same order as corresponding Subtotal enum values.
                string[] names = _txtSubtotals.Split(new char[] { '|' });

                // Numeric fields get every Subtotal value. Names are picked by the enum's integer
                // value, so a value of 2 takes the third pipe-separated entry, trimmed. The
                // resource list needs at least one more entry than the highest enum value. A name
                // repeated in the list keeps the later enum value.
                if (Types.IsNumeric(_field.Type))
                {
                    foreach (Subtotal n in Util.GetEnumValues(typeof(Subtotal)))
                    {
                        string name = names[(int)n].Trim();
                        _subtotals[name] = n;
                    }
                }
                else
                {
                    // Non-numeric fields offer Count alone, still named through its position in
                    // the same resource list.
                    Subtotal n = Subtotal.Count;
                    string name = names[(int)n].Trim();
                    _subtotals[name] = n;
                }

                // The list is refilled on each call. The item whose enum equals the field's
                // current Subtotal becomes the selection; if none matches, nothing is selected.
                _elementListSubtotal.Items.Clear();
                foreach (var k in _subtotals.Keys)
                {
                    _elementListSubtotal.Items.Add(k);
                    if (_subtotals[k] == _field.Subtotal)
                        _elementListSubtotal.SelectedItem = k;
                }

                // None comes first and is selected by default. Only the engine's other numeric
                // fields follow. For example, when editing Sales with fields Sales, Region (text)
                // and Units (numeric), the list holds None and Units, and the current WeightField,
                // if among them, takes the selection.
                _elementCmbWeight.Items.Clear();
                _elementCmbWeight.Items.Add(new KeyValuePair<string, string>(_txtNone, _txtNone));
                _elementCmbWeight.SelectedIndex = 0;
                foreach (var fld in _field.OlapEngine.Fields)
                {
                    if (fld != _field && Types.IsNumeric(fld.Type))
                    {
                        _elementCmbWeight.Items.Add(new KeyValuePair<string, string>(fld.Name, fld.Caption));
                        if (_field.WeightField == fld)
                            _elementCmbWeight.SelectedIndex = _elementCmbWeight.Items.Count - 1;
                    }
                }

                // The box is filled from GetCaption. OK stores null when the text is empty or
                // equals Name.
                _elementCaptionBox.Text = _field.GetCaption();

                // Each style editor reads the matching style object of the field, and OK later
                // writes back into the same objects through ApplyValues.
                _elementDisplayStyleEditor.GetValues(_field.Style);
                _elementHighStyleEditor.GetValues(_field.StyleHigh);
                _elementLowStyleEditor.GetValues(_field.StyleLow);
            }
        }

        #region event handler
        /// <summary>
        /// Update Property on OK button click
        /// </summary>
        private void _btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The window is found by walking up from the clicked button, and it is closed before
            // the field is updated.
            C1Window window = Util.FindAncestorOrSelf<C1Window>(sender as FrameworkElement);
            window.Close();

            C1OlapEngine olap = _field.OlapEngine;
            // BeginUpdate and EndUpdate bracket all the assignments below, grouping them into one
            // update of the engine.
            olap.BeginUpdate();

            // Copy moves the edited clone's settings into the field's existing filter object
            // rather than replacing it.
            _field.Filter.Copy(_elementFilterEditor.Filter);
            _field.Format = _elementFormatEditor.Format;

            Subtotal subtotal;
            // TryGetValue keeps the old Subtotal when the selected text is not a known name.
            // SelectedItem must not be null here, since ToString is called on it.
            if (_subtotals.TryGetValue(_elementListSubtotal.SelectedItem.ToString(), out subtotal))
                _field.Subtotal = subtotal;

            // SelectedValue is a field name, or the None text for the first entry. A negative
            // index clears WeightField.
            int i = olap.Fields.IndexOf(_elementCmbWeight.SelectedValue.ToString());
            _field.WeightField = i > -1 ? olap.Fields[i] : null;

            string caption = _elementCaptionBox.Text;
            // An empty caption, or one equal to the field name, is stored as null. For example,
            // Name "Sales" with the box left as "Sales" gives Caption null, while "Total Sales" is
            // kept.
            _field.Caption = !string.IsNullOrEmpty(caption) && caption != _field.Name ? caption : null;

            _elementDisplayStyleEditor.ApplyValues(_field.Style);
            _elementHighStyleEditor.ApplyValues(_field.StyleHigh);
            _elementLowStyleEditor.ApplyValues(_field.StyleLow);

            olap.EndUpdate();
        }

        /// <summary>
        /// Close filter dialog on Cancel button click
        /// </summary>
        private void _btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the window, so the filter clone and all other edits in the controls are
            // dropped.
            C1Window window = Util.FindAncestorOrSelf<C1Window>(sender as FrameworkElement);
            window.Close();
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapFieldEditor"/> class.
        /// </summary>
        public C1OlapFieldEditor()
        {
            // Makes the framework look up this control's template from the default style keyed by
            // this type.
            this.DefaultStyleKey = typeof(C1OlapFieldEditor);
        }

        /// <summary>
        /// In implementing this method in a derived class, call base.OnApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Same validation as the options control: every part is looked up, errors are
            // collected together, and the editor is filled only when none are missing.
            string errors = string.Empty;

            base.OnApplyTemplate();
            _elementRoot = GetTemplateChild<Grid>(_RootElementName, true, ref errors);
            _elementFilterEditor = GetTemplateChild<C1OlapFilterEditor>(_FilterEditorElementName, true, ref errors);
            _elementFormatEditor = GetTemplateChild<C1FormatEditor>(_FormatEditorElementName, true, ref errors);
            _elementCmbWeight = GetTemplateChild<ComboBox>(_CmbWeightElementName, true, ref errors);
            _elementTab = GetTemplateChild<TabControl>(_TabElementName, true, ref errors);
            _elementTabFormat = GetTemplateChild<TabItem>(_TabFormatElementName, true, ref errors);
            _elementTabFilter = GetTemplateChild<TabItem>(_TabFilterElementName, true, ref errors);
            _elementListSubtotal = GetTemplateChild<ListBox>(_ListSubtotalElementName, true, ref errors);
            _elementBtnOk = GetTemplateChild<Button>(_BtnOkElementName, true, ref errors);
            _elementBtnCancel = GetTemplateChild<Button>(_BtnCancelElementName, true, ref errors);
            _elementDisplayStyleEditor = GetTemplateChild<C1FieldStyleEditor>(_DisplayStyleEditorElementName, true, ref errors);
            _elementHighStyleEditor = GetTemplateChild<C1ConditionalFieldStyleEditor>(_HighStyleEditorElementName, true, ref errors);
            _elementLowStyleEditor = GetTemplateChild<C1ConditionalFieldStyleEditor>(_LowStyleEditorElementName, true, ref errors);
            _elementCaptionBox = GetTemplateChild<TextBox>(_CaptionBoxElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                {
                    // Control template is not set.
                    // Microsoft Expression Blend always set the default template to inspect the control,
                    // and we cannot distinguish this case from a general case where a VS designer openning the control.
                    return;
                }

                // Outside a designer, a template lacking parts throws with the collected details.
                // In a designer, the editor simply stays empty.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapFieldEditor.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        #region Template Child Helper Methods
        /// <summary>
        /// Returns the Control part based on the specified name.
        /// </summary>
        /// <typeparam name="T">The type of the control to return.</typeparam>
        /// <param name="childName">The name of the child that should be returned.</param>
        /// <param name="required">If true, throw an exception if the child does not exist.</param>
        /// <param name="errors">Returns the error messages.</param>
        /// <returns>Template element found.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Looks up the named part and passes it to the verification helper. The as cast turns
            // a part of another type into null.
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Returns the resource based on the specified name.
        /// </summary>
        /// <typeparam name="T">The type of the control to return.</typeparam>
        /// <param name="root">Root element</param>
        /// <param name="resourceName">The name of the child that should be returned.</param>
        /// <param name="required">If true, throw an exception if the child does not exist.</param>
        /// <param name="errors">Returns the error messages.</param>
        /// <returns>Template element found.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Reads the key from root's Resources, with the same verification and null result on a
            // type mismatch.
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Storyboard shorthand for the resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        { return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors); }
        #endregion
    }
}
