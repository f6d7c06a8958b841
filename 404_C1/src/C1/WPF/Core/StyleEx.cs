using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class StyleEx
    {
        // Returns a value indicating whether the current style contains the specified dependency property.
        internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
        {
            // Only Setter entries count; other SetterBase kinds are ignored. A null style throws
            // here.
            foreach (var setter in style.Setters.OfType<Setter>())
            {
                if (setter.Property == dependencyProperty)
                {
                    return true;
                }
            }

            return false;
        }

        // Gets the value of the setter for the specified dependency property.
        internal static object GetValue(this Style style, DependencyProperty dependencyProperty)
        {
            if (style != null)
            {
                // Scans from the last setter so that, with duplicates, the one WPF applies last
                // wins; a null style yields null.
                foreach (var setter in style.Setters.Reverse().OfType<Setter>())
                {
                    if (setter.Property == dependencyProperty)
                    {
                        return setter.Value;
                    }
                }
            }

            return null;
        }

        // Adds a new setter with the specified value to this style or replaces the value in existing setter.
        internal static void AddSetter(this Style style, DependencyProperty dependencyProperty, object value, bool replaceExisting = true)
        {
            style.AddSetter(new Setter(dependencyProperty, value), replaceExisting);
        }

        // Adds an existing setter to this style after removing existing setters with the same property.
        internal static void AddSetter(this Style style, SetterBase setter, bool replaceExisting = true)
        {
            // Only Setter instances are de-duplicated; other SetterBase kinds are always appended.
            if (replaceExisting && setter is Setter setterNew)
            {
                // remove any existing setters for the same property
                foreach (var existingSetter in style.Setters.OfType<Setter>().ToList())
                {
                    if (existingSetter.Property == setterNew.Property)
                        style.Setters.Remove(existingSetter);
                }
            }

            style.Setters.Add(setter);
        }

        // Merges another style with this style.
        internal static Style Merge(this Style style, Style withStyle)
        {
            if (withStyle == null)
            {
                return style;
            }

            // extend target type
            if (style.TargetType.IsAssignableFrom(withStyle.TargetType))
            {
                style.TargetType = withStyle.TargetType;
            }

            // process "basedon" style
            if (withStyle.BasedOn != null)
            {
                // Recursion walks the whole BasedOn chain before the own setters, so those later
                // replace any setter for the same property.
                Merge(style, withStyle.BasedOn); // do not pass replaceSetter here because basedon style should have least priority
            }

            // apply setters and triggers
            foreach (SetterBase setter in withStyle.Setters)
            {
                style.AddSetter(setter, true);
            }

            foreach (TriggerBase trigger in withStyle.Triggers)
            {
                // Triggers are appended without de-duplication, and the same trigger objects end
                // up shared by both styles.
                style.Triggers.Add(trigger);
            }

            foreach (var key in withStyle.Resources.Keys)
            {
                // A resource key already present in this style is overwritten by the merged
                // style's value.
                style.Resources[key] = withStyle.Resources[key];
            }

            return style;
        }

        // Gets the background color of the style
        // Returns null if not specified or the color is invalid.
        internal static Brush GetBackground(this Style style)
        {
            // A setter value that is not a Brush counts as missing and falls through; a null style
            // yields null.
            return (style.GetValue(Control.BackgroundProperty) as Brush)
                ?? (style.GetValue(Panel.BackgroundProperty) as Brush);
        }

        // Gets the fore color of the style
        // Returns null if not specified or the color is invalid.
        internal static Brush GetForeground(this Style style)
        {
            return style.GetValue(Control.ForegroundProperty) as Brush;
        }
    }
}
