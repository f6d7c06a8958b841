namespace C1.Blazor.Input
{
    /// <summary>
    /// A step of TextBoxStepType.Any renders as "any"; a number step renders its value.
    /// </summary>
    public struct TextBoxStep
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxStep" /> struct with <see cref="TextBoxStepType" /> and <see cref="Value" />.
        /// </summary>
        /// <param name="type">The type of the step.</param>
        /// <param name="value">The value for the step.</param>
        public TextBoxStep(TextBoxStepType type, double value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Step where user can input any value.
        /// </summary>
        public static TextBoxStep Any { get; } = new TextBoxStep(TextBoxStepType.Any, 1);

        /// <summary>
        /// Gets a type of this step.
        /// </summary>
        public TextBoxStepType Type { get; private set; }

        /// <summary>
        /// Gets a value for this step.
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Converts a <c><see cref="TextBoxStep" /> = <see cref="double" /></c>.
        /// </summary>
        /// <param name="value">The double value.</param>
        public static implicit operator TextBoxStep(double value) => new TextBoxStep(TextBoxStepType.Number, value);

        /// <inheritdoc />
        public override string ToString()
        {
            if (Type == TextBoxStepType.Any)
            {
                return "any";
            }
            // Formatted with the invariant culture, so a fractional step renders with a period
            // separator.
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
