/*
 * Left-align toggle built like the justify tool. C1LeftAlignAction writes alignment to a selected
 * table's TableAlignment or to the range's TextAlignment, and Update reads from the same source to
 * set IsChecked.
 */
using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1LeftAlignAction
    {
        /// <summary>
        /// For a selected table value.Value is read, so null is not accepted there; other ranges
        /// take null as it is.
        /// </summary>
        internal static void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                range.Table.TableAlignment = value.Value;
            }
            else
            {
                range.TextAlignment = value;
            }
        }

        internal static C1TextAlignment? GetValue(C1TextRange range)
        {
            if (range.Table != null && range.Table.IsSelected)
            {
                return range.Table.TableAlignment;
            }
            else
            {
                return range.TextAlignment;
            }
        }
    }

    public class C1LeftAlignMenuTool : C1ToggleMenuTool
    {
        private C1TextAlignment? _effectiveValue;

        public C1LeftAlignMenuTool()
        {
            DefaultStyleKey = typeof(C1LeftAlignMenuTool);
            IsAlignTool = true;
        }

        protected override void SetValue(C1TextRange range)
        {
            SetEffectiveValue();

            C1LeftAlignAction.SetValue(range, _effectiveValue);
        }

        protected override void SetEffectiveValue()
        {
            // Unchecking the tool applies Center, not Left; checking it applies Left.
            _effectiveValue = IsChecked ? C1TextAlignment.Center : C1TextAlignment.Left;
        }

        public override void Update()
        {
            if (RichTextBox != null)
            {
                var table = RichTextBox.Selection.Table;
                if (table != null && table.IsSelected && IsAlignTool)
                {
                    IsChecked = C1TextAlignment.Left.Equals(RichTextBox.Selection.Table.TableAlignment);
                }
                else
                {
                    // A range whose TextAlignment is null or any value other than Left leaves the
                    // tool unchecked; with no edit ranges, All returns true, so the tool shows
                    // checked.
                    IsChecked = RichTextBox.EditRanges.All((r) => C1TextAlignment.Left.Equals(r.TextAlignment));
                }
            }
        }
    }
}
