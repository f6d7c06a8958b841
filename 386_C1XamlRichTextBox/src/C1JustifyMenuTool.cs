/*
 * Justify toggle for paragraphs or a selected table. C1JustifyAction sends alignment reads and
 * writes to the table's TableAlignment when range.Table is selected, and to the range's
 * TextAlignment otherwise. The tool works out its target value from IsChecked and passes it
 * through that helper, and Update uses the same split to decide the checked state.
 */
using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.RichTextBox
{
    internal class C1JustifyAction
    {
        /// <summary>
        /// When the range's table is selected, value must be non-null, because value.Value throws
        /// on null; otherwise a null passes straight to TextAlignment.
        /// </summary>
        internal static void SetTextAlignment(C1TextRange range, C1TextAlignment? value)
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

        internal static C1TextAlignment? GetTextAlignment(C1TextRange range)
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

    public class C1JustifyMenuTool : C1ToggleMenuTool
    {
        private C1TextAlignment? _effectiveValue;

        public C1JustifyMenuTool()
        {
            DefaultStyleKey = typeof(C1JustifyMenuTool);
            IsAlignTool = true;
        }

        protected override void SetValue(C1TextRange range)
        {
            SetEffectiveValue();

            C1JustifyAction.SetTextAlignment(range, _effectiveValue);
        }

        protected override void SetEffectiveValue()
        {
            // Turning justify off falls back to Left rather than clearing the alignment.
            _effectiveValue = IsChecked ? C1TextAlignment.Left : C1TextAlignment.Justify;
        }

        public override void Update()
        {
            if (RichTextBox != null)
            {
                var table = RichTextBox.Selection.Table;
                if (table != null && table.IsSelected && IsAlignTool)
                {
                    // For a selected table, only the table's own alignment decides the state, and
                    // the edit ranges are ignored.
                    IsChecked = C1TextAlignment.Justify.Equals(RichTextBox.Selection.Table.TableAlignment);
                }
                else
                {
                    IsChecked = RichTextBox.EditRanges.All((r) => C1TextAlignment.Justify.Equals(r.TextAlignment));
                }
            }
        }
    }
}
