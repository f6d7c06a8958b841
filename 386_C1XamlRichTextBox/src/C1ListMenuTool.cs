/*
 * List toggles. Update compares each edit range's shared marker style against the tool's
 * MarkerStyle to set IsChecked. SetValue then either removes the lists or turns the range into a
 * list of that style. C1NumberingMenuTool is this tool fixed to Decimal markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal class C1ListToolHelper
    {
        internal static void SetValue(C1TextRange range, TextMarkerStyle? value)
        {
            if (!value.HasValue)
            {
                range.UndoList();
            }
            else
            {
                range.MakeList(value.Value);
            }
        }

        /// <summary>
        /// This returns the one marker style shared by every list in the range, or null when there
        /// are no lists or their styles differ. For example, two Decimal lists give Decimal, while
        /// a Decimal list beside any other style gives null.
        /// </summary>
        internal static TextMarkerStyle? GetValue(C1TextRange range)
        {
            List<C1List> lists = range.Lists.ToList();
            TextMarkerStyle? listStyle = lists.Any() ? lists.First().MarkerStyle : (TextMarkerStyle?)null;
            foreach (var list in lists)
            {
                if (listStyle != list.MarkerStyle)
                {
                    return null;
                }
            }

            return listStyle;
        }

    }

    public class C1ListMenuTool : C1ToggleMenuTool
    {
        private TextMarkerStyle? _effectiveValue;
        /// <summary>
        /// Until it is set, this holds the enum's default value; the numbering subclass sets it to
        /// Decimal.
        /// </summary>
        public TextMarkerStyle MarkerStyle { get; set; }

        private TextMarkerStyle? GetValue(C1TextRange range)
        {
            return C1ListToolHelper.GetValue(range);
        }

        protected override void SetValue(C1TextRange range)
        {
            SetEffectiveValue();
            if (!_effectiveValue.HasValue)
            {
                range.UndoList();
            }
            else
            {
                range.MakeList(_effectiveValue.Value);
            }
        }

        protected override void SetEffectiveValue()
        {
            // Checked means the range already has this style, so null makes SetValue undo the
            // list; unchecked applies MarkerStyle.
            _effectiveValue = IsChecked ? (TextMarkerStyle?)null : MarkerStyle;
        }


        public override void Update()
        {
            if (RichTextBox != null)
            {
                IsChecked = RichTextBox.EditRanges.All((r) => MarkerStyle.Equals(GetValue(r)));
            }
        }
    }


    public class C1NumberingMenuTool : C1ListMenuTool
    {
        public C1NumberingMenuTool()
        {
            DefaultStyleKey = typeof(C1NumberingMenuTool);
            MarkerStyle = TextMarkerStyle.Decimal;
        }
    }
}
