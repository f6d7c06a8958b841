using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="InputTime{T}"/> control using a fluent interface.
    /// </summary>
    /// <typeparam name="T">Type of item in the InputTime control.</typeparam>
    public class InputTimeBuilder<T> : ComboBoxBaseBuilder<T, InputTime<T>, InputTimeBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputTimeBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public InputTimeBuilder(InputTime<T> component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Value"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The initial value expressed as a DateTime object.</para>
        /// </param>
        public InputTimeBuilder<T> Value(DateTime? value)
        {
            // InputTime derives from the combo box builder, not from FormInputBaseBuilder, so Name
            // is declared again further down.
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Min"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A DateTime object that specifies the minimum time that can be selected.</para>
        /// </param>
        public InputTimeBuilder<T> Min(DateTime value)
        {
            // Min and Max take a plain DateTime and are not compared with each other or with Value
            // here.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Max"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A DateTime object that specifies the maximum time that can be selected.</para>
        /// </param>
        public InputTimeBuilder<T> Max(DateTime value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Format"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies how to display the value in this control.</para>
        /// </param>
        public InputTimeBuilder<T> Format(string value)
        {
            Object.Format = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Mask"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies the regular masked expression to use in this control.</para>
        /// </param>
        public InputTimeBuilder<T> Mask(string value)
        {
            Object.Mask = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.OnClientValueChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies the name of a JavaScript function that the control calls when value changed.</para>
        /// </param>
        public InputTimeBuilder<T> OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Step"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> An interval, in minutes, between time drop down item entries.</para>
        /// </param>
        public InputTimeBuilder<T> Step(int value)
        {
            // Step(5) binds here as an exact int match. Step(5.0), or any double variable, binds
            // to the obsolete double overload below, which truncates.
            Object.Step = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.InputType"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies the input type.</para>
        /// </param>
        public InputTimeBuilder<T> InputType(string value)
        {
            Object.InputType = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.OnClientInvalidInput"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies the name of a JavaScript function that the control calls when an invalid character
        ///   is entered in the editable part of the control.</para>
        /// </param>
        public InputTimeBuilder<T> OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputTime{T}.Name"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A string value that represents the name of this control.</para>
        /// </param>
        public InputTimeBuilder<T> Name(string value)
        {
            // Declared here because this builder's base chain does not include
            // FormInputBaseBuilder.
            Object.Name = value;
            return this;
        }

        /// <exclude />
        [Obsolete("Use Step(int value) instead.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public InputTimeBuilder<T> Step(TimeSpan value)
        {
            // The int cast truncates TotalMinutes toward zero: 90 seconds (1.5 minutes) becomes 1,
            // and 30 seconds becomes 0. Outside the int range, the unchecked cast gives an
            // unspecified result.
            return this.Step((int)value.TotalMinutes);
        }

        /// <exclude />
        [Obsolete("Use Step(int value) instead.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public InputTimeBuilder<T> Step(double value)
        {
            // The cast truncates toward zero, so 2.9 becomes 2 and -1.5 becomes -1. NaN or
            // out-of-range values give an unspecified int.
            return this.Step((int)value);
        }
    }
}
