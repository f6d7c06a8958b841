/*
 * Fluent configuration for an InputTime control bound to items of type T. Setters write one
 * control property each and return the builder. The two obsolete Step overloads convert their
 * argument to whole minutes or a whole number and forward it to Step(int), so all three paths end
 * in the same Object.Step assignment.
 */
using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    public class InputTimeBuilder<T> : ComboBoxBaseBuilder<T, InputTime<T>, InputTimeBuilder<T>>
    {
        public InputTimeBuilder<T> Name(string value)
        {
            Object.Name = value;
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use Step(int value) instead.")]
        public InputTimeBuilder<T> Step(TimeSpan value)
        {
            // TotalMinutes is cast to int, which truncates toward zero: a TimeSpan of 90 seconds
            // gives 1.5 minutes and stores a step of 1, and anything under a minute stores 0.
            return Step((int)value.TotalMinutes);
        }

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use Step(int value) instead.")]
        public InputTimeBuilder<T> Step(double value)
        {
            // The cast truncates toward zero, for example 2.9 becomes 2 and -2.9 becomes -2.
            return Step((int)value);
        }

        public InputTimeBuilder(InputTime<T> component) : base(component) { }

        /// <summary>
        /// Passing null stores null, so the control is left without a value.
        /// </summary>
        public InputTimeBuilder<T> Value(DateTime? value)
        {
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// Min and Max are stored separately; nothing here checks that Min is not after Max.
        /// </summary>
        public InputTimeBuilder<T> Min(DateTime value)
        {
            Object.Min = value;
            return this;
        }

        public InputTimeBuilder<T> Max(DateTime value)
        {
            Object.Max = value;
            return this;
        }

        public InputTimeBuilder<T> Format(string value)
        {
            Object.Format = value;
            return this;
        }

        public InputTimeBuilder<T> Mask(string value)
        {
            Object.Mask = value;
            return this;
        }

        public InputTimeBuilder<T> OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this;
        }

        public InputTimeBuilder<T> Step(int value)
        {
            Object.Step = value;
            return this;
        }

        public InputTimeBuilder<T> InputType(string value)
        {
            Object.InputType = value;
            return this;
        }

        public InputTimeBuilder<T> OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this;
        }

    }
}
