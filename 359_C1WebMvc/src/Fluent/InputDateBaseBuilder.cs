using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Shared setters for date, date-time and date-range inputs, built on the non-generic
    /// DropDownBuilder.
    /// </summary>
    public abstract class InputDateBaseBuilder<TControl, TBuilder> : DropDownBuilder<TControl, TBuilder>
        where TControl : InputDateBase
        where TBuilder : InputDateBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputDateBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected InputDateBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Value"/> property value.
        /// </summary>
        public TBuilder Value(DateTime? value)
        {
            // Null clears the value; Min and Max below take non-nullable dates, so a bound cannot
            // be cleared through them.
            Object.Value = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Required"/> property value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public TBuilder Required(bool value)
        {
            // Hidden from IntelliSense and marked obsolete; it writes Required, which is a
            // separate property from IsRequired.
            Object.Required = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Min"/> property value.
        /// </summary>
        public TBuilder Min(DateTime value)
        {
            Object.Min = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Max"/> property value.
        /// </summary>
        public TBuilder Max(DateTime value)
        {
            Object.Max = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Format" /> property value.
        /// </summary>
        public TBuilder Format(string value)
        {
            Object.Format = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.Mask"/> property value.
        /// </summary>
        public TBuilder Mask(string value)
        {
            Object.Mask = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.OnClientValueChanged" /> property value.
        /// </summary>
        public TBuilder OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.ItemValidator" /> property value.
        /// </summary>
        public TBuilder ItemValidator(string value)
        {
            Object.ItemValidator = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.InputType" /> property value.
        /// </summary>
        public new TBuilder InputType(string value)
        {
            // The new modifier hides the base InputType rather than overriding it, so a call
            // through a DropDownBuilder reference runs the base method.
            Object.InputType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.ItemFormatter"/> property value.
        /// </summary>
        public TBuilder ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.IsRequired"/> property value.
        /// </summary>
        public override TBuilder IsRequired(bool value)
        {
            ((DropDown)Object).IsRequired = value;
            // The cast makes this set DropDown.IsRequired, so this override writes the same
            // property as the base method whatever InputDateBase declares.
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.SelectionMode"/> property value.
        /// </summary>
        public virtual TBuilder SelectionMode(DateSelectionMode value)
        {
            // Virtual so InputDateRangeBuilder can override it and return its own type.
            Object.SelectionMode = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.PredefinedRanges" /> property value.
        /// </summary>
        public TBuilder PredefinedRanges(string value)
        {
            Object.PredefinedRanges = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.OnClientInvalidInput"/> property value.
        /// </summary>
        public TBuilder OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.RepeatButtons" /> property value.
        /// </summary>
        public TBuilder RepeatButtons(bool value)
        {
            Object.RepeatButtons = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.ShowYearPicker" /> property value.
        /// </summary>
        public TBuilder ShowYearPicker(bool value)
        {
            Object.ShowYearPicker = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.RangeEnd" /> property value.
        /// </summary>
        public TBuilder RangeEnd(DateTime? value)
        {
            // Null clears the range end; it is stored apart from Value with no ordering check.
            Object.RangeEnd = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.RangeMin"/> property value.
        /// </summary>
        public TBuilder RangeMin(int value)
        {
            // RangeMin and RangeMax are stored independently; nothing here makes sure min does not
            // exceed max.
            Object.RangeMin = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.RangeMax"/> property value.
        /// </summary>
        public TBuilder RangeMax(int value)
        {
            Object.RangeMax = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.OnClientRangeEndChanged" /> property value.
        /// </summary>
        public TBuilder OnClientRangeEndChanged(string value)
        {
            Object.OnClientRangeEndChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.WeeksBefore" /> property value.
        /// </summary>
        public TBuilder WeeksBefore(int value)
        {
            Object.WeeksBefore = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.WeeksAfter" /> property value.
        /// </summary>
        public TBuilder WeeksAfter(int value)
        {
            Object.WeeksAfter = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.MonthCount"/> property value.
        /// </summary>
        public virtual TBuilder MonthCount(int value)
        {
            // Virtual so the range builder can replace it; no range check here.
            Object.MonthCount = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.AlwaysShowCalendar" /> property value.
        /// </summary>
        public TBuilder AlwaysShowCalendar(bool value)
        {
            Object.AlwaysShowCalendar = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.CloseOnSelection"/> property value.
        /// </summary>
        public TBuilder CloseOnSelection(bool value)
        {
            Object.CloseOnSelection = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="InputDateBase.ShowMonthPicker"/> property value.
        /// </summary>
        public TBuilder ShowMonthPicker(ShowMonthPicker value)
        {
            Object.ShowMonthPicker = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="InputDateBase.OnClientRangeChanged"/> property value.
        /// </summary>
        public TBuilder OnClientRangeChanged(string value)
        {
            Object.OnClientRangeChanged = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="InputDateBase.HandleWheel"/> property value.
        /// </summary>
        public TBuilder HandleWheel(bool value)
        {
            Object.HandleWheel = value;
            return this as TBuilder;
        }

    }
}
