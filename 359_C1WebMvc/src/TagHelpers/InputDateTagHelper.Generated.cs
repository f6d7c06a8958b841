/*
 * Razor tag helpers for the date input controls. InputDateTagHelper adds nothing of its own, while
 * the abstract base maps each tag attribute onto the same-named property of the wrapped control
 * held in TObject, so every getter reads the control and every setter writes it. When a For model
 * expression is bound, ProcessAttributes runs after the inherited attribute processing and
 * replaces the control's Value with the model's DateTime, and it clears IsRequired for models of
 * type DateTime?. SelectionMode and MonthCount are virtual so that a derived helper can redirect
 * them.
 */
using System;
using System.ComponentModel;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputDate"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-date")]
    public partial class InputDateTagHelper : InputDateBaseTagHelper<InputDate>
    {
    }

    /// <summary>
    /// Declares the <see cref="InputDateBase"/> TagHelper.
    /// </summary>
    public abstract partial class InputDateBaseTagHelper<TControl> : DropDownTagHelper<TControl>
        where TControl : InputDateBase
    {

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Value(Nullable{DateTime})"/>
        public DateTime? Value
        {
            // Value is nullable, so an unset or cleared date passes through as null; when For is
            // bound, ProcessAttributes overwrites whatever this setter stored.
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to allow no values.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            // This writes TObject.Required, a separate property from the one IsRequired writes;
            // ProcessAttributes only ever changes IsRequired.
            get { return TObject.Required; }
            set { TObject.Required = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Min(Nullable{DateTime})"/>
        public DateTime Min
        {
            // Unlike Value, Min is a non-nullable DateTime, so this helper can only store a date
            // here, never null.
            get { return TObject.Min; }
            set { TObject.Min = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Max(Nullable{DateTime})"/>
        public DateTime Max
        {
            // Max is also non-nullable, so this helper can't clear the upper bound through this
            // attribute.
            get { return TObject.Max; }
            set { TObject.Max = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Format(string)"/>
        public string Format
        {
            get { return TObject.Format; }
            set { TObject.Format = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.Mask(string)"/>
        public string Mask
        {
            get { return TObject.Mask; }
            set { TObject.Mask = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when the value is changed.</para>
        /// </summary>
        public string ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.ItemValidator(string)"/>
        public string ItemValidator
        {
            get { return TObject.ItemValidator; }
            set { TObject.ItemValidator = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.InputType(string)"/>
        public string InputType
        {
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.ItemFormatter(string)"/>
        public string ItemFormatter
        {
            get { return TObject.ItemFormatter; }
            set { TObject.ItemFormatter = value; }
        }

        /// <inheritdoc cref="Required"/>
        public override bool IsRequired
        {
            // Because this override writes TObject.IsRequired, the assignment in ProcessAttributes
            // goes through it and changes the control's setting.
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.SelectionMode(DateSelectionMode)"/>
        public virtual DateSelectionMode SelectionMode
        {
            // Virtual so a derived helper can redirect it; the range helper overrides it with its
            // own accessors.
            get { return TObject.SelectionMode; }
            set { TObject.SelectionMode = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.PredefinedRanges(string)"/>
        public string PredefinedRanges
        {
            get { return TObject.PredefinedRanges; }
            set { TObject.PredefinedRanges = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when user entered an invalid text.</para>
        /// </summary>
        public string InvalidInput
        {
            get { return TObject.OnClientInvalidInput; }
            set { TObject.OnClientInvalidInput = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.RepeatButtons(bool)"/>
        public bool RepeatButtons
        {
            get { return TObject.RepeatButtons; }
            set { TObject.RepeatButtons = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating that the year picker select box will be present in the input.</para>
        /// </summary>
        public bool ShowYearPicker
        {
            get { return TObject.ShowYearPicker; }
            set { TObject.ShowYearPicker = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.RangeEnd(Nullable{DateTime})"/>
        public DateTime? RangeEnd
        {
            // RangeEnd is nullable like Value; ProcessAttributes sets only Value, so a bound model
            // never touches RangeEnd.
            get { return TObject.RangeEnd; }
            set { TObject.RangeEnd = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.RangeMin(int)"/>
        public int RangeMin
        {
            get { return TObject.RangeMin; }
            set { TObject.RangeMin = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.RangeMax(int)"/>
        public int RangeMax
        {
            get { return TObject.RangeMax; }
            set { TObject.RangeMax = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.OnClientRangeEndChanged(string)"/>
        public string RangeEndChanged
        {
            get { return TObject.OnClientRangeEndChanged; }
            set { TObject.OnClientRangeEndChanged = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.WeeksBefore(int)"/>
        public int WeeksBefore
        {
            get { return TObject.WeeksBefore; }
            set { TObject.WeeksBefore = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.WeeksAfter(int)"/>
        public int WeeksAfter
        {
            get { return TObject.WeeksAfter; }
            set { TObject.WeeksAfter = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.MonthCount(int)"/>
        public virtual int MonthCount
        {
            // Virtual for the same reason as SelectionMode, and likewise overridden by the range
            // helper.
            get { return TObject.MonthCount; }
            set { TObject.MonthCount = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.AlwaysShowCalendar(bool)"/>
        public bool AlwaysShowCalendar
        {
            get { return TObject.AlwaysShowCalendar; }
            set { TObject.AlwaysShowCalendar = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.CloseOnSelection(bool)"/>
        public bool CloseOnSelection
        {
            get { return TObject.CloseOnSelection; }
            set { TObject.CloseOnSelection = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.ShowMonthPicker(ShowMonthPicker)"/>
        public ShowMonthPicker ShowMonthPicker
        {
            get { return TObject.ShowMonthPicker; }
            set { TObject.ShowMonthPicker = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.OnClientRangeChanged(string)"/>
        public string RangeChanged
        {
            get { return TObject.OnClientRangeChanged; }
            set { TObject.OnClientRangeChanged = value; }
        }

        /// <inheritdoc cref="GaldaZoDateBaseBuilder{TComponent,TBuilder}.HandleWheel(bool)"/>
        public bool HandleWheel
        {
            get { return TObject.HandleWheel; }
            set { TObject.HandleWheel = value; }
        }

        /// <inheritdoc />
        protected override void ProcessAttributes(TagHelperContext context, object parent)
        {
            // Inherited attribute handling runs first, so the model-driven assignments below take
            // precedence over what it sets.
            base.ProcessAttributes(context, parent);

            // Without a For expression, the control keeps whatever Value and IsRequired it already
            // holds.
            if (For == null) return;
            DateTime? model = null;
            // Only an actual DateTime is copied; a null model or a value of any other type, such
            // as a string, leaves model null, so Value is cleared.
            if (For.Model is DateTime time)
            {
                model = time;
            }

            // Nullable DateTime will treat null as valid
            if (For.Metadata.ModelType == typeof(DateTime?))
            {
                // This overwrites whatever IsRequired held at this point, so a DateTime? model
                // always ends up not required; for a plain DateTime model the setting is left as
                // it was.
                IsRequired = false;
            }

            // The assignment is unconditional once For is set, so a non-DateTime model replaces
            // any attribute-supplied Value with null.
            TObject.Value = model;
        }
    }
}
