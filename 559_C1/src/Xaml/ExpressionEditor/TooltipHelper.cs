/*
 * Builds tooltip content for the expression editor: an error's message as plain text, or a wrapped
 * TextBlock describing an expression item. The argument-aware overload writes a function signature
 * with the current argument in bold, then that argument's description; the other overload shows a
 * definition and description. Every piece goes in through AddTextToTextBlock as a Run, and a
 * TextBlock with no inlines is returned as null.
 */
using System.Collections.Generic;
using C1.ExpressionEditor.Engine;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.ExpressionEditor
{
    internal static class ToolTipHelper
    {
        internal static string GetErrorToolTip(ErrorInfo error)
        {
            return error.Message;
        }

        internal static TextBlock GetFuncDescriptionToolTip(ExpressionItem item, int argNum)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.TextWrapping =TextWrapping.Wrap;

            AddTextToTextBlock(textBlock, item.Name + "(");

            List<Argument> args = item.Arguments;
            int last = args.Count;
            for (int i = 0; i < last; ++i)
            {
                // argNum is zero-based, so argNum 1 for Sum(a, b) bolds "b"; an out-of-range value
                // bolds nothing.
                if (argNum == i)
                {
                    Bold bold = new Bold();

                    bold.Inlines.Add(new Run { Text = args[i].Name });
                    textBlock.Inlines.Add(bold);
                }
                else
                {
                    AddTextToTextBlock(textBlock, args[i].Name);
                }

                if (i != last - 1) AddTextToTextBlock(textBlock, ", ");
            }

            if (item.IsMultiArguments)
                AddTextToTextBlock(textBlock, "..." + args[last - 1].Name + "N");

            AddTextToTextBlock(textBlock, ")");

            // The description line is added only when argNum indexes an existing argument, so a
            // negative or too-large value yields just the signature.
            if (args.Count > argNum && argNum >= 0)
            {
                textBlock.Inlines.Add(new LineBreak());
                AddTextToTextBlock(textBlock, args[argNum].Description);
            }

            if (textBlock.Inlines.Count > 0)
                return textBlock;
            return null;
        }

        internal static TextBlock GetFuncDescriptionToolTip(ExpressionItem item)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.TextWrapping = TextWrapping.Wrap;
            if (item.ItemType == ItemType.Field)
            {
                // Fields use Description and fall back to Definition only when Description is
                // null; an empty Description is still used.
                AddTextToTextBlock(textBlock, item.Description ?? item.Definition);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.Definition))
                {
                    AddTextToTextBlock(textBlock, item.Definition);
                }

                if (!string.IsNullOrEmpty(item.Description))
                {
                    // The line break is inserted only when a definition was written before the
                    // description.
                    if (textBlock.Inlines.Count > 0)
                        textBlock.Inlines.Add(new LineBreak());
                    AddTextToTextBlock(textBlock, item.Description);
                }
            }

            if (textBlock.Inlines.Count > 0)
                return textBlock;
            return null;
        }

        private static void AddTextToTextBlock(TextBlock tb, string s)
        {
            InlineCollection ic = tb.Inlines;
            ic.Add(new Run { Text = s});
        }
    }
}
