using System;
using GrapeCity.Documents.Common.Localization;

namespace GrapeCity.Documents.Text
{
    // Written from its callers (Type1Font's charstring interpreter and the glyph renderer): the outline commands a
    // glyph program is turned into, in font units, and the operand stack the charstring operators take their
    // arguments from.

    /// <summary>
    /// One outline command; X and Y are its end point.
    /// </summary>
    internal abstract class CffCommand
    {
        protected CffCommand(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>
    /// Starts a new contour at (X, Y).
    /// </summary>
    internal class CffMoveTo : CffCommand
    {
        public CffMoveTo(float x, float y) : base(x, y) { }
    }

    /// <summary>
    /// A straight line to (X, Y).
    /// </summary>
    internal class CffLineTo : CffCommand
    {
        public CffLineTo(float x, float y) : base(x, y) { }
    }

    /// <summary>
    /// A cubic Bézier curve with control points (X1, Y1), (X2, Y2) to (X, Y).
    /// </summary>
    internal class CffCurveTo : CffCommand
    {
        public CffCurveTo(float x1, float y1, float x2, float y2, float x, float y) : base(x, y)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public float X1 { get; set; }

        public float Y1 { get; set; }

        public float X2 { get; set; }

        public float Y2 { get; set; }
    }

    /// <summary>
    /// A number on the charstring operand stack.
    /// </summary>
    internal abstract class CffOperand
    {
        public abstract float Value { get; }
    }

    internal class CffIntOperand : CffOperand
    {
        public CffIntOperand(int value)
        {
            IntValue = value;
        }

        public int IntValue { get; }

        public override float Value => IntValue;
    }

    internal class CffFloatOperand : CffOperand
    {
        readonly float _value;

        public CffFloatOperand(float value)
        {
            _value = value;
        }

        public override float Value => _value;
    }

    /// <summary>
    /// The operand stack of a charstring, bounded by the format's maximum depth.
    /// </summary>
    internal class CffStack
    {
        readonly CffOperand[] _items;
        int _count;

        public CffStack(int capacity)
        {
            _items = new CffOperand[capacity];
        }

        public int Count => _count;

        public void Push(CffOperand operand)
        {
            if (_count >= _items.Length)
                Err.CffStackOverflow();
            _items[_count++] = operand;
        }

        public CffOperand Pop()
        {
            if (_count == 0)
                Err.CffStackIsEmpty();
            var operand = _items[--_count];
            _items[_count] = null;
            return operand;
        }

        public float PopFloat() => Pop().Value;

        public int PopInt()
        {
            var operand = Pop();
            return operand is CffIntOperand i ? i.IntValue : (int)operand.Value;
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _count);
            _count = 0;
        }
    }
}
