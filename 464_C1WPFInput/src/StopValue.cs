// Written from its callers (171's C1StopsSlider and StopCollection, 157's gradient brush editor): one stop of a
// stops slider, a position that converts to and from double and compares by value.
using System;

namespace C1.WPF.Input
{
    /// <summary>A stop's position on a <see cref="C1StopsSlider"/>.</summary>
    public sealed class StopValue : IComparable<StopValue>, IEquatable<StopValue>
    {
        public StopValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static implicit operator StopValue(double value) => new StopValue(value);

        public static explicit operator double(StopValue stop) => stop.Value;

        public int CompareTo(StopValue other) => other == null ? 1 : Value.CompareTo(other.Value);

        public bool Equals(StopValue other) => other != null && Value.Equals(other.Value);

        public override bool Equals(object obj) => Equals(obj as StopValue);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value.ToString();
    }
}
