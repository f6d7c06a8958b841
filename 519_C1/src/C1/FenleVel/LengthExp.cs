#region using

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using Strings = C1.FenleVel.Localization.Strings;

#endregion

namespace C1.FenleVel
{
    /// <summary>
    /// Describes a length expression.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LengthExp : LengthBase
    {
        /// <summary>
        /// The order here matters: Compiler.GetOperation returns the first Ident match, so OpSub
        /// and OpAdd must stay ahead of OpUnMinus and OpUnPlus. Otherwise a binary "-" or "+" would
        /// resolve to the unary operation. Compiler's static constructor also builds its operator
        /// character sets from these arrays.
        /// </summary>
        static LengthExp()
        {
            _operations = new Operation[] { OpAdd.Instance, OpSub.Instance, OpMul.Instance, OpDiv.Instance, OpPercent.Instance, OpUnMinus.Instance, OpUnPlus.Instance };
            _unaryOperations = new Operation[] { OpUnMinus.Instance, OpUnPlus.Instance };
            _functions = new FunctionAlg[] { MinFunction.Instance, MaxFunction.Instance };
        }

        internal LengthExp()
        {
        }

        /// <summary>
        /// Constructs a new LengthExp.
        /// </summary>
        public LengthExp(params object[] elements)
        {
            // The array is stored as given, in postfix order as Compile produces it: operands
            // first, then the Operation or OpFunction that consumes them. The caller's array is
            // shared rather than copied.
            _elements = elements;
        }

        /// <summary>
        /// Checks, whether the elements is equal to current elements of this LengthExp.
        /// </summary>
        /// <param name="elements">The elements to check.</param>
        /// <returns>Is elements is equal to current elements of this LengthExp.</returns>
        public bool Equals(object[] elements)
        {
            // The comparison is element by element and order sensitive. A null argument array, or
            // a null element in this instance, throws.
            if (_elements.Length != elements.Length)
                return false;

            for (int i = 0; i < _elements.Length; i++)
            {
                if (!_elements[i].Equals(elements[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True if any element is the string "auto" in any letter case, or is a LengthBase or Unit
        /// that reports IsAuto.
        /// </summary>
        internal override bool DependsOnAuto
        {
            get
            {
                foreach (object el in _elements)
                {
                    string s = el as string;
                    if (String.Compare(s, "auto", true) == 0)
                        return true;

                    LengthBase lb = el as LengthBase;
                    if (lb != null && lb.IsAuto)
                        return true;

                    if (el is Unit)
                    {
                        if (((Unit)el).IsAuto)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True if any element is a string that IsLengthRef accepts, or is already a LengthRef
        /// object.
        /// </summary>
        internal bool ContainsReference
        {
            get
            {
                foreach (object el in _elements)
                {
                    string s = el as string;
                    LengthRef.UnitRefElem[] res = null;
                    DimensionEnum unit = DimensionEnum.Default;
                    if (LengthBase.ParseLengthRef(s, false, ref res, ref unit))
                        return true;

                    if (el is LengthRef)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to. </param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false. </returns>
        public override bool Equals(object obj)
        {
            // A non-LengthExp object falls back to the base comparison. Two expressions are equal
            // only when their postfix element arrays match element by element.
            LengthExp lengthExp = obj as LengthExp;
            if (lengthExp == null)
                return base.Equals(obj);

            return Equals(lengthExp._elements);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code. </returns>
        public override int GetHashCode()
        {
            // XOR makes the hash independent of element order. That still agrees with Equals,
            // because equal arrays always XOR to the same value. An empty expression hashes to 0.
            int result = 0;
            foreach (object obj in _elements)
                result ^= obj.GetHashCode();

            return result;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent String representation.
        /// </summary>
        /// <returns>String representation of the value of this instance. </returns>
        public override string ToString()
        {
            if (_elements == null || _elements.Length == 0)
                return string.Empty;

            return Compiler.Decompile(_elements);
        }

        /// <summary>
        /// Gets the elements of the length expression.
        /// </summary>
        public object[] Elements
        {
            get { return _elements; }
        }

        #region Standard functions and operations

        /// <summary>
        /// Gets the array of all operations.
        /// </summary>
        public static LengthExp.Operation[] Operations
        {
            get { return _operations; }
        }

        /// <summary>
        /// Gets the array of all unary operations.
        /// </summary>
        public static LengthExp.Operation[] UnaryOperations
        {
            get { return _unaryOperations; }
        }

        /// <summary>
        /// Gets the array of all functions.
        /// </summary>
        public static LengthExp.FunctionAlg[] Functions
        {
            get { return _functions; }
        }

        /// <summary>
        /// Gets a real "+" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpAdd Add
        {
            get { return OpAdd.Instance; }
        }

        /// <summary>
        /// Gets a real "-" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpSub Sub
        {
            get { return OpSub.Instance; }
        }

        /// <summary>
        /// Gets a real "*" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpMul Mul
        {
            get { return OpMul.Instance; }
        }

        /// <summary>
        /// Gets a real "/" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpDiv Div
        {
            get { return OpDiv.Instance; }
        }

        /// <summary>
        /// Gets a real "%" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpPercent Percent
        {
            get { return OpPercent.Instance; }
        }

        /// <summary>
        /// Gets a real unary "-" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpUnMinus UnMinus
        {
            get { return OpUnMinus.Instance; }
        }

        /// <summary>
        /// Gets a real unary "+" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpUnPlus UnPlus
        {
            get { return OpUnPlus.Instance; }
        }

        /// <summary>
        /// Gets a "(" ")" operator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpBracket Bracket
        {
            get { return OpBracket.Instance; }
        }

        /// <summary>
        /// Gets an empty operator argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static OpEmptyArg EmptyArg
        {
            get { return OpEmptyArg.Instance; }
        }

        /// <summary>
        /// Gets a "Max" function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MaxFunction Max
        {
            get { return MaxFunction.Instance; }
        }

        /// <summary>
        /// Gets a "Min" function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MinFunction Min
        {
            get { return MinFunction.Instance; }
        }

        #endregion

        #region FunctionAlgs

        /// <summary>
        /// The base class for function descriptors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class FunctionAlg
        {
            /// <summary>
            /// Implements this function.
            /// </summary>
            /// <param name="args">The arguments of the function</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>The result of the function.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public abstract object Do(object[] args, IExecuteContext context, object callbackData);

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public abstract string Ident
            {
                get;
            }
        }

        /// <summary>
        /// Implementation of the "Max" function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class MaxFunction : FunctionAlg
        {
            private MaxFunction()
            {
            }

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "Max"; }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            private bool GetMax(object[] args, out double max)
            {
                // Starting from double.MinValue means a call with no arguments returns
                // double.MinValue. Any non-numeric argument sends the whole call to the Coord
                // comparison.
                max = double.MinValue;
                for (int i = 0; i < args.Length; i++)
                {
                    if (Utils.IsNumericValue(args[i]))
                        max = Math.Max(max, Utils.ToDoubleValue(args[i]));
                    else return false;
                }

                return true;
            }

            /// <summary>
            /// Implements this function.
            /// </summary>
            /// <param name="args">The arguments of the function</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>The result of the function.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object[] args, IExecuteContext context, object callbackData)
            {
                double d;
                if (GetMax(args, out d))
                    return d;

                // This is reached only when some argument is not a plain number. In a Coord
                // dimension, arguments are compared by Value alone. Otherwise, the comparison
                // orders by page index, then column index within the same page, then Value.
                bool coord = (context.GetDim(callbackData) & RefDim.Coord) != 0;

                Coord max = null;
                for (int i = 0; i < args.Length; i++)
                {
                    Coord coordArg;
                    // Numeric arguments are converted through the context so they compare on the
                    // same footing as Coords. An argument that is neither a number nor a Coord,
                    // such as OpEmptyArg, becomes null here and throws when compared.
                    if (Utils.IsNumericValue(args[i]))
                        coordArg = context.NumberToCoord(Utils.ToDoubleValue(args[i]), callbackData);
                    else coordArg = args[i] as Coord;

                    if (max == null)
                        max = coordArg;
                    else if (coord)
                    {
                        if (coordArg.Value > max.Value)
                            max = coordArg;
                    }
                    else if (coordArg.PageArea != null && max.PageArea != null)
                    {
                        if (coordArg.PageArea.Page.Index > max.PageArea.Page.Index)
                            max = coordArg;
                        else if (coordArg.PageArea.Page.Index == max.PageArea.Page.Index)
                        {
                            PageColumn columnArg = coordArg.PageArea as PageColumn;
                            PageColumn columnMax = max.PageArea as PageColumn;
                            if (columnArg != null && columnMax != null)
                            {
                                if (columnArg.Index > columnMax.Index)
                                    max = coordArg;
                                else if (columnArg.Index == columnMax.Index && coordArg.Value > max.Value)
                                    max = coordArg;
                            }
                            else if (coordArg.Value > max.Value)
                                max = coordArg;
                        }
                    }
                        // page-relative coordinates
                    else if (coordArg.PageArea != null && max.PageArea == null)
                        max = coordArg;
                    else if (coordArg.PageArea == null && max.PageArea != null)
                    {
                        // keep page-relative max
                    }
                    else
                    {
                        if (coordArg.Value > max.Value)
                            max = coordArg;
                    }
                }

                return max;
            }

            internal static readonly MaxFunction Instance = new MaxFunction();
        }

        /// <summary>
        /// Implementation of the "Min" function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class MinFunction : FunctionAlg
        {
            private MinFunction()
            {
            }

            /// <summary>
            /// Gets the name of the function.
            /// </summary>
            public override string Ident
            {
                get { return "Min"; }
            }

            private bool GetMin(object[] args, out double min)
            {
                // Starting from double.MaxValue means a call with no arguments returns
                // double.MaxValue. Any non-numeric argument sends the whole call to the Coord
                // comparison.
                min = double.MaxValue;
                for (int i = 0; i < args.Length; i++)
                {
                    if (Utils.IsNumericValue(args[i]))
                        min = Math.Min(min, Utils.ToDoubleValue(args[i]));
                    else return false;
                }

                return true;
            }

            /// <summary>
            /// Implements this function.
            /// </summary>
            /// <param name="args">The arguments of the function</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>The result of the function.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object[] args, IExecuteContext context, object callbackData)
            {
                double d;
                if (GetMin(args, out d))
                    return d;

                // The ordering mirrors Max: in a Coord dimension the comparison is by Value only;
                // otherwise it goes earlier page, then earlier column on the same page, then
                // smaller Value.
                bool coord = (context.GetDim(callbackData) & RefDim.Coord) != 0;

                Coord min = null;
                for (int i = 0; i < args.Length; i++)
                {
                    Coord coordArg;
                    if (Utils.IsNumericValue(args[i]))
                        coordArg = context.NumberToCoord(Utils.ToDoubleValue(args[i]), callbackData);
                    else coordArg = args[i] as Coord;

                    if (min == null)
                        min = coordArg;
                    else if (coord)
                    {
                        if (coordArg.Value < min.Value)
                            min = coordArg;
                    }
                    else if (coordArg.PageArea != null && min.PageArea != null)
                    {
                        if (coordArg.PageArea.Page.Index < min.PageArea.Page.Index)
                            min = coordArg;
                        else if (coordArg.PageArea.Page.Index == min.PageArea.Page.Index)
                        {
                            PageColumn columnArg = coordArg.PageArea as PageColumn;
                            PageColumn columnMin = min.PageArea as PageColumn;
                            if (columnArg != null && columnMin != null)
                            {
                                if (columnArg.Index < columnMin.Index)
                                    min = coordArg;
                                else if (columnArg.Index == columnMin.Index && coordArg.Value < min.Value)
                                    min = coordArg;
                            }
                            else if (coordArg.Value < min.Value)
                                min = coordArg;
                        }
                    }
                        // page-relative coordinates
                    else if (coordArg.PageArea != null && min.PageArea == null)
                        min = coordArg;
                    else if (coordArg.PageArea == null && min.PageArea != null)
                    {
                        // keep page-relative min
                    }
                    else
                    {
                        if (coordArg.Value < min.Value)
                            min = coordArg;
                    }
                }

                return min;
            }

            internal static readonly MinFunction Instance = new MinFunction();
        }

        #endregion

        #region Operations

        /// <summary>
        /// The base class for operation descriptors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class Operation : Compiler.IPrioritized
        {
            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string ToString()
            {
                return Ident;
            }

            /// <summary>
            /// Gets operands count for this operation. 
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual int OperandCount
            {
                get { return 2; }
            }

            /// <summary>
            /// Does an unary operation.
            /// </summary>
            /// <param name="op1">The operand.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual object Do(object op1)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Does an operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public abstract string Ident
            {
                get;
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public abstract int Priority
            {
                get;
            }
        }

        #region Binary operations

        /// <summary>
        /// Implementation of a "+" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpAdd : Operation
        {
            private OpAdd()
            {
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "+"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                // "+" and "-" share priority 4, below "*" and "/" (5), percent (7) and unary signs
                // (8). So "a - b * c" computes b * c first.
                get { return 4; }
            }

            /// <summary>
            /// Does the operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                // Two numbers give a number. If either side is a Coord, numbers are first
                // converted through NumberToCoord and the result is a Coord. The result keeps the
                // left operand's page area, or the right one's if the left has none. Anything else
                // returns null, which Execute reports as an operand type error.
                if (Utils.IsNumericValue(op1) && Utils.IsNumericValue(op2))
                    return Utils.ToDoubleValue(op1) + Utils.ToDoubleValue(op2);

                if (Utils.IsNumericValue(op1))
                    op1 = context.NumberToCoord(Utils.ToDoubleValue(op1), callbackData);
                if (Utils.IsNumericValue(op2))
                    op2 = context.NumberToCoord(Utils.ToDoubleValue(op2), callbackData);

                Coord l1 = op1 as Coord;
                Coord l2 = op2 as Coord;

                if (l1 != null && l2 != null)
                    return new Coord(l1.PageArea == null ? l2.PageArea : l1.PageArea, l1.Value + l2.Value);

                return null;
            }

            internal static readonly OpAdd Instance = new OpAdd();
        }

        /// <summary>
        /// Implementation of a "-" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpSub : Operation
        {
            private OpSub()
            {
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "-"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                get { return 4; }
            }

            /// <summary>
            /// Does the operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                // Follows the same rules as "+". Example: Coord(area, 500) minus 120 gives
                // Coord(area, 380).
                if (Utils.IsNumericValue(op1) && Utils.IsNumericValue(op2))
                    return Utils.ToDoubleValue(op1) - Utils.ToDoubleValue(op2);

                if (Utils.IsNumericValue(op1))
                    op1 = context.NumberToCoord(Utils.ToDoubleValue(op1), callbackData);
                if (Utils.IsNumericValue(op2))
                    op2 = context.NumberToCoord(Utils.ToDoubleValue(op2), callbackData);

                Coord l1 = op1 as Coord;
                Coord l2 = op2 as Coord;

                if (l1 != null && l2 != null)
                    return new Coord(l1.PageArea == null ? l2.PageArea : l1.PageArea, l1.Value - l2.Value);

                return null;
            }

            internal static readonly OpSub Instance = new OpSub();
        }

        /// <summary>
        /// Implementation of a "*" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpMul : Operation
        {
            private OpMul()
            {
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "*"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                get { return 5; }
            }

            /// <summary>
            /// Does the operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                // Only number * number and Coord * number are accepted. "2 * x", where x is a
                // Coord, has its number converted to a Coord and then fails, because the right
                // operand must be numeric.
                if (Utils.IsNumericValue(op1) && Utils.IsNumericValue(op2))
                    return Utils.ToDoubleValue(op1)*Utils.ToDoubleValue(op2);

                if (Utils.IsNumericValue(op1))
                    op1 = context.NumberToCoord(Utils.ToDoubleValue(op1), callbackData);

                Coord l1 = op1 as Coord;

                if (l1 != null && Utils.IsNumericValue(op2))
                    return new Coord(l1.PageArea, l1.Value*Utils.ToDoubleValue(op2));

                return null;
            }

            internal static readonly OpMul Instance = new OpMul();
        }

        /// <summary>
        /// Implementation of a "/" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpDiv : Operation
        {
            private OpDiv()
            {
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "/"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                get { return 5; }
            }

            /// <summary>
            /// Does the operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                // Only number / number and Coord / number are accepted; a Coord divisor returns
                // null. Division by zero is not checked, so doubles give infinity or NaN.
                if (Utils.IsNumericValue(op1) && Utils.IsNumericValue(op2))
                    return Utils.ToDoubleValue(op1)/Utils.ToDoubleValue(op2);

                if (Utils.IsNumericValue(op1))
                    op1 = context.NumberToCoord(Utils.ToDoubleValue(op1), callbackData);

                Coord l1 = op1 as Coord;

                if (l1 != null && Utils.IsNumericValue(op2))
                    return new Coord(l1.PageArea, l1.Value/Utils.ToDoubleValue(op2));

                return null;
            }

            internal static readonly OpDiv Instance = new OpDiv();
        }

        /// <summary>
        /// Implementation of a "%" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpPercent : Operation
        {
            private OpPercent()
            {
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "%"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                // Percent binds tighter than "*" and "/" and looser than a unary sign. Hence "50%
                // * 2" takes the percent first.
                get { return 7; }
            }

            /// <summary>
            /// Does the operation.
            /// </summary>
            /// <param name="op1">The first operand.</param>
            /// <param name="op2">The second operand.</param>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="callbackData">A oject which was passed into the Execute() method of Compiler.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1, object op2, IExecuteContext context, object callbackData)
            {
                // The left operand is the percentage and must be numeric. Example: 25 % 200 gives
                // 50, and 25 % Coord(area, 200) gives Coord(area, 50).
                if (!Utils.IsNumericValue(op1))
                    return null;

                if (Utils.IsNumericValue(op2))
                    return Utils.ToDoubleValue(op2)*Utils.ToDoubleValue(op1)/100;

                // An empty argument, as in "Max(50%, a)", takes the context's default percent
                // base.
                if (op2 is OpEmptyArg)
                    op2 = context.GetDefaultPercentCoord(callbackData);

                Coord l2 = op2 as Coord;
                if (l2 != null)
                    return new Coord(l2.PageArea, l2.Value*Utils.ToDoubleValue(op1)/100);

                return null;
            }

            internal static readonly OpPercent Instance = new OpPercent();
        }


        #endregion

        #region Unary operations

        /// <summary>
        /// Implementation of an unary "-" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpUnMinus : Operation
        {
            private OpUnMinus()
            {
            }

            /// <summary>
            /// Gets operands count for this operation.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int OperandCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "-"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                // Unary signs bind tightest of all operations, so "-a * b" negates a before
                // multiplying.
                get { return 8; }
            }

            /// <summary>
            /// Does an unary operation.
            /// </summary>
            /// <param name="op1">The operand.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1)
            {
                // A Coord keeps its page area and only its Value changes sign. A number stays a
                // number.
                Coord l1 = op1 as Coord;
                if (l1 != null)
                    return new Coord(l1.PageArea, -l1.Value);

                if (Utils.IsNumericValue(op1))
                    return -Utils.ToDoubleValue(op1);

                return null;
            }

            internal static readonly OpUnMinus Instance = new OpUnMinus();
        }

        /// <summary>
        /// Implementation of an unary "+" operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpUnPlus : Operation
        {
            private OpUnPlus()
            {
            }

            /// <summary>
            /// Gets operands count for this operation.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int OperandCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Gets the operation name.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override string Ident
            {
                get { return "+"; }
            }

            /// <summary>
            /// Gets the operation priority.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override int Priority
            {
                get { return 8; }
            }

            /// <summary>
            /// Does an unary operation.
            /// </summary>
            /// <param name="op1">The operand.</param>
            /// <returns>An operation result.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object Do(object op1)
            {
                // The operand is returned unchanged, but only when it is a Coord or a number;
                // anything else is an operand type error.
                if (op1 is Coord || Utils.IsNumericValue(op1))
                    return op1;

                return null;
            }

            internal static readonly OpUnPlus Instance = new OpUnPlus();
        }

        #endregion

        /// <summary>
        /// Function with arguments count
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpFunction
        {
            internal OpFunction()
            {
            }

            /// <summary>
            /// operandCount is the final argument count worked out by Compile, including any
            /// OpEmptyArg slots.
            /// </summary>
            internal OpFunction(FunctionAlg func, int operandCount)
            {
                _function = func;
                _operandCount = operandCount;
            }

            /// <summary>
            /// Gets the function.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public FunctionAlg FunctionAlg
            {
                get { return _function; }
            }

            /// <summary>
            /// Gets the operand count.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int OperandCount
            {
                get { return _operandCount; }
            }

            private FunctionAlg _function;
            private int _operandCount;
        }

        /// <summary>
        /// Implements a "(" ")" operator, which determines the operands borders for some functions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpBracket
        {
            private OpBracket()
            {
            }

            internal static readonly OpBracket Instance = new OpBracket();
        }

        /// <summary>
        /// Implements a "empty value" operator, which determines empty arguments in a functions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class OpEmptyArg
        {
            private OpEmptyArg()
            {
            }

            internal static readonly OpEmptyArg Instance = new OpEmptyArg();
        }

        #endregion

        #region Compiler class

        /// <summary>
        /// Represents a compiler for length expressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Compiler
        {
            internal const char OpenParenChar = '(';
            internal const char CloseParenChar = ')';
            internal const char MinusChar = '-';
            internal const char PlusChar = '+';
            internal const char SpaceChar = ' ';
            internal const char CommaChar = ',';

            internal interface IPrioritized
            {
                int Priority
                {
                    get;
                }
            }

            /// <summary>
            /// Priority 0 is the lowest. No operator ever pops an open bracket, so operators inside
            /// brackets stay grouped, and comma handling stops at it.
            /// </summary>
            internal class OpenParenToken : IPrioritized
            {
                private OpenParenToken()
                {
                }

                public int Priority
                {
                    get { return 0; }
                }

                public static OpenParenToken Instance2
                {
                    get { return _instance; }
                }

                private static OpenParenToken _instance = new OpenParenToken();
            }

            /// <summary>
            /// Priority 1 makes a closing bracket pop every operator above the matching open
            /// bracket, because all real operations and functions rank higher. The bracket itself
            /// is never pushed.
            /// </summary>
            internal class CloseParenToken : IPrioritized
            {
                private CloseParenToken()
                {
                }

                public int Priority
                {
                    get { return 1; }
                }

                public static CloseParenToken Instance3
                {
                    get { return _instance; }
                }

                private static CloseParenToken _instance = new CloseParenToken();
            }

            /// <summary>
            /// int.MaxValue keeps a function on the stack only until its bracket group closes. The
            /// next operator or closing bracket then moves it to the output after its arguments.
            /// ArgCount counts finished arguments, and ArgPending marks that the current argument
            /// already holds an element.
            /// </summary>
            internal class FunctionToken : IPrioritized
            {
                public FunctionAlg Function;
                public int ArgCount = 0;
                public bool ArgPending = false;

                public FunctionToken(FunctionAlg func)
                {
                    Function = func;
                }

                public int Priority
                {
                    get { return int.MaxValue; }
                }
            }

            /// <summary>
            /// The operator stack for the shunting-yard pass in Compile. It also tracks the
            /// innermost FunctionToken still on the stack, so commas and closing brackets can
            /// update that function's argument count.
            /// </summary>
            internal class TokenStack : CollectionBase
            {
                public void Push(IPrioritized op)
                {
                    List.Add(op);
                    if (op is FunctionToken)
                        _currentFunction = (FunctionToken) op;
                }

                /// <summary>
                /// This removes the top item and then returns the item now on top, not the removed
                /// one. The pop loops in AddOperation and Compile depend on this: they add the
                /// current top to output, call Pop, and continue with the next item below. An empty
                /// stack gives null.
                /// </summary>
                public IPrioritized Pop()
                {
                    if (Count == 0)
                        return null;

                    RemoveAt(Count - 1);
                    IPrioritized result = Top;

                    int i;
                    // After removal, the scan runs downward to find the nearest remaining
                    // FunctionToken. That token becomes CurrentFunction again, or null if none is
                    // left.
                    for (i = Count - 1; i >= 0 && !(this[i] is FunctionToken); i--)
                        ;

                    if (i < 0)
                        _currentFunction = null;
                    else _currentFunction = (FunctionToken) this[i];

                    return result;
                }

                public IPrioritized this[int index]
                {
                    get { return (IPrioritized) List[index]; }
                }

                public FunctionToken CurrentFunction
                {
                    get { return _currentFunction; }
                }

                public IPrioritized Top
                {
                    get
                    {
                        if (Count > 0)
                            return (IPrioritized) InnerList[Count - 1];
                        return null;
                    }
                }

                private FunctionToken _currentFunction;
            }

            static Compiler()
            {
                _operationChars = string.Empty;
                _unaryOperationChars = string.Empty;

                foreach (Operation op in _operations)
                {
                    string s = op.Ident;
                    for (int i = 0; i < s.Length; i++)
                    {
                        char ch = s[i];
                        if (_operationChars.IndexOf(ch) == -1)
                            _operationChars += ch.ToString();
                    }
                }

                foreach (Operation op in _unaryOperations)
                {
                    string s = op.Ident;
                    for (int i = 0; i < s.Length; i++)
                    {
                        char ch = s[i];
                        if (_unaryOperationChars.IndexOf(ch) == -1)
                            _unaryOperationChars += ch.ToString();
                    }
                }

                _numberChars = "0123456789.";
            }

            private static IPrioritized GetOperation(Operation[] opers, string s)
            {
                foreach (Operation op in opers)
                {
                    // Names are matched ignoring case, and the first match in array order wins.
                    if (String.Compare(s, op.Ident, true) == 0)
                        return op;
                }
                return null;
            }

            private static IPrioritized GetOperation(Operation[] opers, char c)
            {
                foreach (Operation op in opers)
                {
                    // Only single-character Idents match this overload. It is used for sign
                    // lookup.
                    if (op.Ident.Length == 1 && op.Ident[0] == c)
                        return op;
                }
                return null;
            }

            private static FunctionAlg GetFunction(string s)
            {
                foreach (FunctionAlg fun in _functions)
                {
                    if (String.Compare(s, fun.Ident, true) == 0)
                        return fun;
                }
                return null;
            }

            /// <summary>
            /// This is the core shunting-yard step. Before op is pushed, every stacked item whose
            /// priority is at least op's priority is moved to the output. Because the comparison is
            /// &gt;=, operators of equal priority are left-associative: "a - b - c" yields a b - c
            /// -. An open bracket (priority 0) is pushed without popping anything.
            /// </summary>
            private static bool AddOperation(ArrayList output, TokenStack stack, IPrioritized op, ref string errorMessage)
            {
                IPrioritized top = stack.Top;

                if (top != null && op.Priority != 0 && op.Priority <= top.Priority)
                {
                    for (; top != null && top.Priority >= op.Priority; top = stack.Pop())
                        output.Add(top);
                }

                // A closing bracket is never pushed. It removes its open bracket and then settles
                // what that bracket group meant.
                if (op != CloseParenToken.Instance3)
                    stack.Push(op);
                else
                {
                    // A closing bracket on an empty stack has no open bracket to match, for
                    // example "a)".
                    if (top == null)
                    {
                        errorMessage = Strings.LengthExpCompiler.Errors.InvalidBrackets;
                        return false;
                    }

                    // This removes the open bracket. The value returned is whatever now lies
                    // beneath it.
                    top = stack.Pop();

                    if (top != null)
                    {
                        // add an empty argument
                        FunctionToken func = top as FunctionToken;
                        if (func == null)
                            output.Add(OpBracket.Instance);
                        else if (func.ArgPending)
                            func.ArgCount++;
                        else if (func.ArgCount > 0)
                        {
                            output.Add(OpEmptyArg.Instance);
                            func.ArgCount++;
                        }
                    }
                    else output.Add(OpBracket.Instance);
                }

                return true;
            }

            /// <summary>
            /// Checks the correctness of the expression.
            /// </summary>
            /// <param name="elements">Elements of the expression.</param>
            /// <returns>Can the expression be executed correctly.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static bool CheckCompiledExpression(object[] elements)
            {
                // This simulates the evaluation stack depth without evaluating anything. Each
                // plain element adds one. A unary operation needs one and leaves the depth
                // unchanged. A binary operation needs two and leaves one. A function with n
                // arguments needs n and leaves one. OpBracket is neutral. Example: 1 2 + 3 * goes
                // through depths 1, 2, 1, 2, 1. The final depth is not checked here; Execute
                // requires exactly one value at the end.
                int operandCount = 0;
                foreach (object el in elements)
                {
                    Operation op = el as Operation;
                    if (op != null)
                    {
                        if (op.OperandCount == 1)
                        {
                            if (operandCount < 1)
                                return false;
                        }
                        else
                        {
                            if (operandCount < 2)
                                return false;
                            operandCount--;
                        }
                    }
                    else
                    {
                        OpFunction func = el as OpFunction;
                        if (func != null)
                        {
                            if (operandCount < func.OperandCount)
                                return false;
                            // n operands are replaced by one result, so the net change is -(n -
                            // 1). A zero-argument function therefore raises the depth by one.
                            operandCount -= (func.OperandCount - 1);
                        }
                        else if (el == OpBracket.Instance)
                            // do nothing
                            ;
                        else ++operandCount;
                    }
                }

                return true;
            }

            /// <summary>
            /// Compiles the given string expression.
            /// </summary>
            /// <param name="s">String to compile.</param>
            /// <param name="elements">Out: CompiledExpression.</param>
            /// <param name="errorMessage">Out: error message, if compilation is not successfull.</param>
            /// <returns>Can the string be compiled.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static bool Compile(string s, out object[] elements, out string errorMessage)
            {
                // The parse is a single left-to-right scan using the shunting-yard method.
                // Operands go straight to output, and operators wait on the stack until a lower or
                // equal priority item arrives, which orders them by priority: "1 + 2 * 3" becomes
                // 1 2 3 * +.
                errorMessage = null;
                elements = null;

                TokenStack stack = new TokenStack();
                ArrayList output = new ArrayList();

                IPrioritized op;
                for (int i = 0; i < s.Length;)
                {
                    if (s[i] == ',')
                    {
                        // A comma is valid only inside a function's brackets. The error message
                        // reports the character position.
                        if (stack.CurrentFunction == null)
                        {
                            errorMessage = String.Format(Strings.LengthExpCompiler.Errors.ParameterWithoutFunction, i);
                            return false;
                        }

                        // add missed arg
                        if (!stack.CurrentFunction.ArgPending)
                            output.Add(OpEmptyArg.Instance);

                        // add operations till "("
                        op = stack.Top;
                        // This moves every operator of the finished argument to output, stopping
                        // at the function's open bracket, which stays on the stack. Afterwards the
                        // next argument starts empty.
                        while (op != null && op != OpenParenToken.Instance2)
                        {
                            output.Add(op);
                            op = stack.Pop();
                        }
                        if (op == null)
                        {
                            errorMessage = String.Format(Strings.LengthExpCompiler.Errors.ParameterWithoutFunction, i);
                            return false;
                        }
                        stack.CurrentFunction.ArgPending = false;
                        stack.CurrentFunction.ArgCount++;
                        i++;
                    }
                    else if (s[i] == '(')
                    {
                        // The open bracket is routed through AddOperation. Its priority of 0 means
                        // it never pops anything.
                        if (!AddOperation(output, stack, OpenParenToken.Instance2, ref errorMessage))
                            return false;
                        i++;
                    }
                    else if (s[i] == ')')
                    {
                        if (!AddOperation(output, stack, CloseParenToken.Instance3, ref errorMessage))
                            return false;
                        i++;
                    }
                    else if (_operationChars.IndexOf(s[i]) != -1)
                    {
                        IPrioritized tmp;

                        // collect all operation chars
                        int start = i;
                        // Adjacent operator characters are taken as one run, so "*-" in "a*-b"
                        // arrives here as a single string and is split further down.
                        for (; i < s.Length && _operationChars.IndexOf(s[i]) != -1; i++)
                            ;

                        string opStr = s.Substring(start, i - start);

                        // a single sign: could be an unary
                        if (opStr.Length == 1 && _unaryOperationChars.IndexOf(opStr[0]) != -1)
                        {
                            // This looks back past whitespace to the previous significant
                            // character. A sign counts as unary at the start of the input, or
                            // after a comma, an open bracket or another operator character.
                            // Examples: "-a", "Max(-a,b)", "a - -b". After an operand, as in "a -
                            // b", it is binary.
                            int j = start - 1;
                            for (; j >= 0 && s[j] <= ' '; j--)
                                ;
                            if (j < 0 || s[j] == ',' || s[j] == '(' || _operationChars.IndexOf(s[j]) != -1)
                            {
                                tmp = GetOperation(_unaryOperations, opStr[0]);
                                if (tmp == null)
                                {
                                    errorMessage = String.Format(Strings.LengthExpCompiler.Errors.UnknownUnaryOperation, s[j], j);
                                    return false;
                                }

                                if (!AddOperation(output, stack, tmp, ref errorMessage))
                                    return false;

                                // i already points past the sign, so the loop continues without
                                // the binary lookup.
                                continue;
                            }
                        }

                        tmp = GetOperation(_operations, opStr);
                        if (tmp != null)
                        {
                            // A percent with nothing after it, or followed by a close bracket,
                            // gets the identifier "parent" emitted before it. At run time Execute
                            // resolves that identifier through TranslateIdent. For example, "50%"
                            // compiles to 50 parent %.
                            if ((tmp is OpPercent))
                            {
                                for (; i < s.Length && s[i] <= ' '; i++)
                                    ;
                                if (i >= s.Length || s[i] == ')')
                                    output.Add("parent");
                            }

                            if (!AddOperation(output, stack, tmp, ref errorMessage))
                                return false;
                        }
                        else
                        {
                            // An operator run that is not a known operation is read as a binary
                            // operation followed by a unary sign. "*-" becomes "*" and unary "-".
                            // Any other run, such as "+*" or "---", is reported as unknown.
                            IPrioritized tmp2 = GetOperation(_operations, opStr.Substring(0, opStr.Length - 1));
                            tmp = GetOperation(_unaryOperations, opStr[opStr.Length - 1]);
                            if (tmp2 == null || tmp == null)
                            {
                                errorMessage = String.Format(Strings.LengthExpCompiler.Errors.UnknownOperation, opStr, start);
                                return false;
                            }

                            if (!AddOperation(output, stack, tmp2, ref errorMessage))
                                return false;

                            if (!AddOperation(output, stack, tmp, ref errorMessage))
                                return false;
                        }
                    }
                    else if (s[i] <= ' ')
                        i++;
                    else
                    {
                        // Any operand or identifier inside a function's brackets marks the current
                        // argument as present. This is how the later comma or closing bracket
                        // knows not to add OpEmptyArg.
                        if (stack.CurrentFunction != null)
                            // have some element in the function
                            stack.CurrentFunction.ArgPending = true;

                        int start = i;

                        // collect characters
                        for (; i < s.Length && s[i] > ' ' && s[i] != ',' && s[i] != '(' && s[i] != ')' && _operationChars.IndexOf(s[i]) == -1; i++)
                            ;

                        string str = s.Substring(start, i - start);

                        for (; i < s.Length && s[i] <= ' '; i++)
                            ;

                        // A name followed by "(" (whitespace allowed between) is a function call.
                        // Lookup ignores case, so "max(" matches Max.
                        if (i < s.Length && s[i] == '(')
                        {
                            FunctionAlg fun = GetFunction(str);
                            if (fun == null)
                            {
                                errorMessage = String.Format(Strings.LengthExpCompiler.Errors.UnknownFunction, str, start);
                                return false;
                            }

                            if (!AddOperation(output, stack, new FunctionToken(fun), ref errorMessage))
                                return false;
                        }
                        else
                        {
                            int num;
                            // The integer form is tried first, so "2" is stored as int and "2.5"
                            // as double. Anything that is not a number, such as "parent", stays a
                            // string and is resolved as an identifier in Execute.
                            if (Utils.TryParseInt(str, out num))
                                output.Add(num);
                            else
                            {
                                double d;
                                if (Utils.TryParseDouble(str, out d))
                                    output.Add(d);
                                else output.Add(str);
                            }
                        }
                    }
                }

                // free the stack
                op = stack.Top;
                // Operators still on the stack are flushed to output. A leftover open bracket
                // means a "(" was never closed. In that case Compile returns false with
                // errorMessage still null.
                while (op != null)
                {
                    if (op == OpenParenToken.Instance2)
                        return false;
                    output.Add(op);
                    op = stack.Pop();
                }

                // return the compiled expression
                elements = output.ToArray();
                for (int i = 0; i < elements.Length; i++)
                {
                    FunctionToken func = elements[i] as FunctionToken;
                    if (func != null)
                        elements[i] = new OpFunction(func.Function, func.ArgCount);
                }

                if (!CheckCompiledExpression(elements))
                {
                    errorMessage = Strings.LengthExpCompiler.Errors.InvalidExpression;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Decompiles the elements array generated by Compile.
            /// </summary>
            /// <param name="elements">The elements to decompile.</param>
            /// <returns>The decompiled string.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static string Decompile(object[] elements)
            {
                // The postfix array is rebuilt into infix text. A binary operation prints as "a op
                // b" with spaces, and a unary one as "op a" with no space. Parentheses come back
                // only where OpBracket was recorded. Example: {1, 2, Add, OpBracket, 3, Mul} gives
                // "(1 + 2) * 3".
                Stack stack = new Stack();

                foreach (object el in elements)
                {
                    Operation oper = el as Operation;
                    if (oper != null)
                    {
                        if (oper.OperandCount == 1)
                            stack.Push(String.Format(Utils.FloatFormatInfo, "{0}{1}", oper.Ident, stack.Pop()));
                        else
                        {
                            object operand2 = stack.Pop();
                            object operand1 = stack.Pop();

                            stack.Push(String.Format(Utils.FloatFormatInfo, "{0} {1} {2}", operand1, oper.Ident, operand2));
                        }
                    }
                    else
                    {
                        OpFunction func = el as OpFunction;
                        if (func != null)
                        {
                            StringBuilder sb = new StringBuilder();

                            // Arguments are popped last-first and each is inserted at the front,
                            // which restores call order. The trailing comma is then dropped, so
                            // Max with arguments a and b prints "Max(a,b)".
                            for (int i = 0; i < func.OperandCount; i++)
                            {
                                sb.Insert(0, ',');
                                sb.Insert(0, String.Format(Utils.FloatFormatInfo, "{0}", stack.Pop()));
                            }

                            if (sb.Length > 0)
                                sb.Remove(sb.Length - 1, 1);

                            stack.Push(func.FunctionAlg.Ident + "(" + sb.ToString() + ")");
                        }
                        else if (el == OpBracket.Instance)
                        {
                            stack.Push("(" + String.Format(Utils.FloatFormatInfo, "{0}", stack.Pop()) + ")");
                        }
                        else stack.Push(el);
                    }
                }

                // Exactly one value is expected to remain. Numbers are formatted with
                // Utils.FloatFormatInfo so that the text reads back through Compile.
                return String.Format(Utils.FloatFormatInfo, "{0}", stack.Pop());
            }

            /// <summary>
            /// Gets the characters used in unary operations.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static string UnaryOperatorChars
            {
                get { return _unaryOperationChars; }
            }

            /// <summary>
            /// Gets the characters used in operations.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static string OperatorChars
            {
                get { return _operationChars; }
            }

            /// <summary>
            /// Gets the characters used in numbers.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static string NumberChars
            {
                get { return _numberChars; }
            }

            /// <summary>
            /// Executes compiled expression.
            /// </summary>
            /// <param name="context">The context to resolve references.</param>
            /// <param name="elements">The compiled elements.</param>
            /// <param name="callbackData">The callback data into the functions.</param>
            /// <param name="pageArea">The pageArea of the result.</param>
            /// <param name="value">The Y position of the result.</param>
            /// <param name="errorMessage">The error message if execution fails.</param>
            /// <returns>If execution was successful.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static bool Execute(IExecuteContext context, object[] elements, object callbackData, out PageAreaBase pageArea, out double value, out string errorMessage)
            {
                errorMessage = null;

                pageArea = null;
                value = 0;

                Stack stack = new Stack();

                // The postfix array is evaluated on a value stack. Values are raw numbers, Coord
                // objects, OpEmptyArg, or whatever TranslateIdent returns. Any operation or
                // function that returns null ends execution with an error message instead of
                // pushing a value.
                foreach (object el in elements)
                {
                    // Brackets matter only for printing. Evaluation order is already fixed by the
                    // postfix sequence.
                    if (el is OpBracket)
                        continue;

                    Operation op = el as Operation;
                    if (op != null)
                    {
                        if (op.OperandCount > stack.Count)
                        {
                            errorMessage = String.Format(Strings.LengthExpCompiler.Errors.InvalidNumberOfOperationOperands,
                                                            op, stack.Count, op.OperandCount);
                            return false;
                        }

                        object res;
                        if (op.OperandCount == 1)
                        {
                            object operand1 = stack.Pop();
                            res = op.Do(operand1);
                            if (res == null)
                            {
                                errorMessage = String.Format(Strings.LengthExpCompiler.Errors.InvalidUnaryOperationOperandType,
                                                                op, operand1.ToString(), operand1.GetType().ToString());
                                return false;
                            }
                        }
                        else
                        {
                            // Postfix order puts the right operand on top, so it is popped first.
                            // This matters for "-", "/" and "%".
                            object operand2 = stack.Pop();
                            object operand1 = stack.Pop();

                            res = op.Do(operand1, operand2, context, callbackData);
                            if (res == null)
                            {
                                errorMessage = String.Format(Strings.LengthExpCompiler.Errors.InvalidOperationOperandType,
                                                                op, operand1.ToString(), operand1.GetType().ToString(),
                                                                operand2.ToString(), operand2.GetType().ToString());
                                return false;
                            }
                        }

                        stack.Push(res);
                    }
                    else
                    {
                        OpFunction func = el as OpFunction;
                        if (func != null)
                        {
                            // Arguments are popped into the array from the end, so args[0] is the
                            // first argument as written. Unlike operations, the stack depth is not
                            // checked here first; CheckCompiledExpression in Compile guarantees
                            // it.
                            object[] funcArgs = new object[func.OperandCount];
                            for (int i = funcArgs.Length - 1; i >= 0; i--)
                                funcArgs[i] = stack.Pop();

                            object res = func.FunctionAlg.Do(funcArgs, context, callbackData);
                            if (res == null)
                            {
                                errorMessage = String.Format(Strings.LengthExpCompiler.Errors.ErrorInFunction,
                                                                func.FunctionAlg.Ident, func.OperandCount);
                                return false;
                            }

                            stack.Push(res);
                        }
                        else
                        {
                            // a ref
                            string ident = el as string;
                            if (ident != null)
                            {
                                // Identifiers such as "parent" need a context. With a null
                                // context, every identifier is reported as invalid instead of
                                // throwing.
                                object lengthValue = context == null ? null : context.TranslateIdent(ident, callbackData);
                                if (lengthValue == null)
                                {
                                    errorMessage = String.Format(Strings.LengthExpCompiler.Errors.InvalidIdent, ident);
                                    return false;
                                }

                                stack.Push(lengthValue);
                            }
                            else if (Utils.IsNumericValue(el))
                                stack.Push(el);
                            else if (el is OpEmptyArg)
                                stack.Push(el);
                            else
                            {
                                LengthBase length;
                                // A Unit is translated through its AsUnit length. Any other
                                // LengthBase goes to the context directly.
                                if (el is Unit)
                                    length = ((Unit) el).AsUnit;
                                else length = el as LengthBase;

                                if (length != null)
                                {
                                    object lengthValue = context.TranslateLength(length, callbackData);
                                    if (lengthValue == null)
                                    {
                                        errorMessage = String.Format(Strings.LengthExpCompiler.Errors.InvalidLength, length.ToString());
                                        return false;
                                    }
                                    stack.Push(lengthValue);
                                }
                                else
                                {
                                    errorMessage = String.Format(Strings.LengthExpCompiler.Errors.UnknownObjectInExpression, el.GetType().Name);
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Success requires exactly one value left. A bare number is placed via
                // NumberToCoord, so a constant expression such as "10" still yields a page area
                // and position.
                if (stack.Count == 1)
                {
                    object result = stack.Pop();
                    Coord length = result as Coord;

                    if (length != null)
                    {
                        pageArea = length.PageArea;
                        value = length.Value;
                        return true;
                    }
                    if (Utils.IsNumericValue(result))
                    {
                        length = context.NumberToCoord(Utils.ToDoubleValue(result), callbackData);
                        pageArea = length.PageArea;
                        value = length.Value;
                        return true;
                    }
                }

                errorMessage = Strings.LengthExpCompiler.Errors.InvalidExpression;
                return false;
            }

            private static string _unaryOperationChars;
            private static string _operationChars;
            private static string _numberChars;
        }

        #endregion

        /// <summary>
        /// Contains predefined lengthExpressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Predefined
        {
            /// <summary>
            /// Gets length expression for align parent to right.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp RightAlign
            {
                get { return _right; }
            }

            /// <summary>
            /// Gets length expression for align parent to bottom.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp BottomAlign
            {
                get { return _bottom; }
            }

            /// <summary>
            /// Gets length expression for align parent to horz center.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp HorzCenterAlign
            {
                get { return _horzCenterAlign; }
            }

            /// <summary>
            /// Gets length expression for align parent to vert center.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp VertCenterAlign
            {
                get { return _vertCenterAlign; }
            }

            /// <summary>
            /// Gets length expression for horz center in parent.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp HorzCenter
            {
                get { return _horzCenter; }
            }

            /// <summary>
            /// Gets length expression for vert center in parent.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp VertCenter
            {
                get { return _vertCenter; }
            }

            /// <summary>
            /// Gets the array of length expressions.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public static LengthExp[] Values
            {
                get { return _values; }
            }

            /// <summary>
            /// Stored in postfix form: ParentRight - SelfWidth places the element's left edge so
            /// its right edge meets the parent's right edge.
            /// </summary>
            private static LengthExp _right = new LengthExp(
                LengthRef.Predefined.ParentRight,
                LengthRef.Predefined.SelfWidth,
                Sub
                );
            private static LengthExp _bottom = new LengthExp(
                LengthRef.Predefined.ParentBottom,
                LengthRef.Predefined.SelfHeight,
                Sub
                );
            /// <summary>
            /// This computes (ParentWidth - SelfWidth) / 2. Example: a parent 600 wide and an
            /// element 200 wide give an offset of 200.
            /// </summary>
            private static LengthExp _horzCenterAlign = new LengthExp(
                LengthRef.Predefined.ParentWidth,
                LengthRef.Predefined.SelfWidth,
                Sub,
                2,
                Div
                );
            private static LengthExp _vertCenterAlign = new LengthExp(
                LengthRef.Predefined.ParentHeight,
                LengthRef.Predefined.SelfHeight,
                Sub,
                2,
                Div
                );
            /// <summary>
            /// Half the element's own height. Example: a height of 80 gives 40.
            /// </summary>
            private static LengthExp _vertCenter = new LengthExp(
                LengthRef.Predefined.SelfHeight,
                2,
                Div
                );
            private static LengthExp _horzCenter = new LengthExp(
                LengthRef.Predefined.SelfWidth,
                2,
                Div
                );
            /// <summary>
            /// These refer to the same instances that the properties return, so changing an element
            /// array through Elements affects both.
            /// </summary>
            private static LengthExp[] _values = new LengthExp[] {_right, _bottom, _horzCenterAlign, _vertCenterAlign, _vertCenter, _horzCenter};
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Coord
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public PageAreaBase PageArea;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public double Value;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Coord(PageAreaBase pageArea, double value)
            {
                PageArea = pageArea;
                Value = value;
            }
        }

        #region IExecuteContext

        /// <summary>
        /// The context for execution of length expressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public interface IExecuteContext
        {
            /// <summary>
            /// Translates ident to an appropriate object (foe example, "left" ident to LengthRef).
            /// </summary>
            /// <param name="ident">The ident to translate.</param>
            /// <param name="callbackData">The callback data for Compiler.Execute method.</param>
            /// <returns>Translated object.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            object TranslateIdent(string ident, object callbackData);

            /// <summary>
            /// Translates LengthBase to an appropriate object (foe example, ParentRelText" to Coord).
            /// </summary>
            /// <param name="length">The length to translate.</param>
            /// <param name="callbackData">The callback data for Compiler.Execute method.</param>
            /// <returns>Translated object.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            object TranslateLength(LengthBase length, object callbackData);

            /// <summary>
            /// Gets the context's dimension.
            /// </summary>
            /// <param name="callbackData">The callback data for Compiler.Execute method.</param>
            /// <returns>The context's dimension.</returns>
            RefDim GetDim(object callbackData);

            /// <summary>
            /// Converts number to the Coord.
            /// </summary>
            /// <param name="number">The number to convert.</param>
            /// <param name="callbackData">The callback data for Compiler.Execute method.</param>
            /// <returns>The converted Coord.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Coord NumberToCoord(double number, object callbackData);

            /// <summary>
            /// Gets the default percent offset.
            /// </summary>
            /// <param name="callbackData">The callback data for Compiler.Execute method.</param>
            /// <returns>The default percent offset.</returns>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Coord GetDefaultPercentCoord(object callbackData);
        }

        #endregion

        private static Operation[] _operations;
        private static Operation[] _unaryOperations;
        private static FunctionAlg[] _functions;
        private object[] _elements;
    }
}
