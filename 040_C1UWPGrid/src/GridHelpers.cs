// Written for the build from their callers in this assembly: the helpers the grid calls on the UWP core's and
// .NET's types that C1.UWP.Core (039_C1UWPCore) does not hold — some after the Android core's (003_C1AndroidCore:
// ApproximateEquals, EqualsOrBothNanOrInfinity, SplitCamel) and the Android grid's written GridHelpers.CanAssign.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.UWP.Grid
{
    internal static class GridHelpers
    {
        /// <summary>Whether no brush was given (the UWP core's ColorEx.IsDefaultColor, as an extension).</summary>
        internal static bool IsDefaultColor(this Brush brush) => ColorEx.IsDefaultColor(brush);

        /// <summary>Equal within a millionth of the larger magnitude (or exactly equal).</summary>
        internal static bool ApproximateEquals(this double a, double b) => a == b || Math.Abs(a - b) <= 1e-6 * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));

        /// <summary>
        /// Adds a space where a lower-case letter is followed by an upper-case one ("unitPrice" gives "Unit Price").
        /// </summary>
        internal static string SplitCamel(this string s, bool capitalizeFirst = true)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(s))
            {
                bool lower = false;
                foreach (var c in s)
                {
                    var ch = c;
                    if (char.IsUpper(ch) && lower)
                        sb.Append(' ');
                    lower = char.IsLower(ch);
                    if (capitalizeFirst && sb.Length == 0)
                        ch = char.ToUpper(ch);
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        /// <summary>Whether a value can be assigned to the expression: a writable property or field.</summary>
        internal static bool CanAssign(this Expression expression)
        {
            if (expression is MemberExpression member)
            {
                if (member.Member is System.Reflection.PropertyInfo property)
                    return property.CanWrite && property.SetMethod != null && property.SetMethod.IsPublic;
                if (member.Member is System.Reflection.FieldInfo field)
                    return !field.IsInitOnly && !field.IsLiteral;
            }
            return false;
        }

        /// <summary>Whether the type is an integral number (a column of it is formatted "n0").</summary>
        internal static bool IsNumericIntegral(this Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Whether the type is a number with decimals (a column of it is formatted "n2").</summary>
        internal static bool IsNumericNonIntegral(this Type type)
        {
            var code = Type.GetTypeCode(type);
            return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal;
        }

        internal static void SetBorderThickness(this Control control, double thickness)
        {
            control.BorderThickness = new Thickness(thickness);
        }

        /// <summary>The element of type T under the pointer: the event's source or its nearest parent of that type.</summary>
        internal static T HitTest<T>(this GaldaZoEventArgs e) where T : FrameworkElement
        {
            var element = e.OriginalSource as FrameworkElement;
            return element?.GetParents(true).OfType<T>().FirstOrDefault();
        }

        /// <summary>Whether the pen's barrel button is held.</summary>
        internal static bool IsBarrelButtonDown(RoutedEventArgs e)
        {
            return e is PointerRoutedEventArgs pointer && pointer.GetCurrentPoint(null).Properties.IsBarrelButtonPressed;
        }

        /// <summary>Runs the storyboard; the task ends when it completes, or stops it when the token is cancelled.</summary>
        internal static Task ExecuteAsync(this Storyboard storyboard, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            EventHandler<object> completed = null;
            completed = (s, e) =>
            {
                storyboard.Completed -= completed;
                tcs.TrySetResult(true);
            };
            storyboard.Completed += completed;
            cancellationToken.Register(() =>
            {
                storyboard.Stop();
                storyboard.Completed -= completed;
                tcs.TrySetCanceled();
            });
            storyboard.Begin();
            return tcs.Task;
        }
    }

    /// <summary>Clamps a value between min and max; when min &gt; max, max wins if maxPriority is true (after the Android core's MathEx).</summary>
    internal static class MathEx
    {
        internal static int Between(int min, int max, int value, bool maxPriority = true)
            => maxPriority ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));

        internal static double Between(double min, double max, double value, bool maxPriority = true)
            => maxPriority ? Math.Min(max, Math.Max(min, value)) : Math.Max(min, Math.Min(max, value));
    }

    internal static class DoubleAnimationEx
    {
        /// <summary>An animation of the target's property from one value to another.</summary>
        internal static DoubleAnimation Create(DependencyObject target, string propertyPath, double from, double to, TimeSpan duration, EasingFunctionBase easing, bool enableDependentAnimation)
        {
            var animation = new DoubleAnimation
            {
                From = from,
                To = to,
                Duration = new Duration(duration),
                EasingFunction = easing,
                EnableDependentAnimation = enableDependentAnimation,
            };
            Storyboard.SetTarget(animation, target);
            Storyboard.SetTargetProperty(animation, propertyPath);
            return animation;
        }
    }

    /// <summary>
    /// The UWP core's DoubleEx with what the grid calls beside it (this grid's cached sizes compare with
    /// EqualsOrBothNanOrInfinity).
    /// </summary>
    internal static class DoubleEx
    {
        internal static bool IsFinite(double d) => C1.UWP.Core.DoubleEx.IsFinite(d);

        /// <summary>Equal, or both NaN, or the same infinity.</summary>
        internal static bool EqualsOrBothNanOrInfinity(double a, double b) => a.Equals(b);
    }

    /// <summary>C1.Core's ExpressionEx (023_C1CollectionView) under the name the grid calls it by.</summary>
    internal static class ExpressionEx
    {
        internal static Expression GetPropertyPathExpression(Expression expression, string propertyPath)
            => C1.Core.ExpressionEx.GetPropertyPathExpression(expression, propertyPath);
    }
}
