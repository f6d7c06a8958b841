/*
 * Shows function or field descriptions in tooltips for an expression editor. Hovering a word looks
 * it up in the model's expression items and shows its description at the pointer. Leaving a word,
 * any key press and each change of Enabled hide the tooltip, and certain keys reopen it at the
 * selection for the editor's search string. The item list is fetched in the constructor and again
 * only when UpdateItems is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Text;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.ExpressionEditor
{
    internal class IntelliDescription : BaseIntelliModule
    {
        private readonly ExpressionEditorModel _model;
        private IEnumerable<ExpressionItem> _items;

        public IntelliDescription(IExpressionTextEditor editor, ExpressionEditorModel model) : base(editor)
        {
            _model = model;

            // The base starts Enabled, so events are attached here to match that state.
            AttachEvents();
            UpdateItems();
        }

        public void UpdateItems()
        {
            // Cached; every lookup uses this snapshot until the next call.
            _items = _model.GetExpressionItems();
        }

        private void Editor_WordMouseLeave(object sender, PointerRoutedEventArgs e)
        {
            Editor.HideDescriptionToolTip();
        }

        private void Editor_WordMouseEnter(object sender, WordLocationEventArgs e)
        {
            Editor.HideDescriptionToolTip();

            ExpressionItem function = GetFunction(e.Word, e.Start);
            if (function != null)
            {
                Editor.ShowDescriptionToolTip(function, e.MouseLocation.X, e.MouseLocation.Y);
            }
        }

        private void Editor_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            Editor.HideDescriptionToolTip();
            // Shift+9 or key code 188 reopens the description for the current search string,
            // looked up from position 0.
            if ((e.Key == VirtualKey.Number9 && KeyboardUtil.Shift) || (int)e.Key == 188)
            {
                ShowDescription(Editor.SearchString, 0);
            }
        }

        private void ShowDescription(String text, int index)
        {
            Editor.HideDescriptionToolTip();

            ExpressionItem function = GetFunction(text, index);
            if (function != null)
            {
                // Commas from index to the end of the text are counted, and that count
                // selects the argument to highlight.
                var start = text.Substring(index).Count(x => x == ',');

                // The tooltip is placed at the top-left of the current selection's rectangle in
                // client coordinates.
                Rect rect;
                int hit; // Character hit
                Editor.Selection.GetRect(PointOptions.ClientCoordinates, out rect, out hit);
                Editor.ShowDescriptionToolTip(function, rect.X, rect.Y, start);
            }
        }

        private ExpressionItem GetFunction(string word, int pos)
        {
            // Function items are matched first, by name, ignoring case under the current culture.
            IEnumerable<ExpressionItem> items = _items.Where(x => (x.ItemType & ItemType.Functions) != 0 && x.Name.Equals(word, StringComparison.CurrentCultureIgnoreCase));

            // For several overloads, the text from the first '(' at or after pos (or an empty
            // string when there is none) goes to TextHelper.GetArgsCount, and the overload with
            // that many arguments wins, else the first one.
            if (items.Count() > 1) //Overload
            {
                int rp = Editor.Text.IndexOf('(', pos);
                string str = string.Empty;
                if (rp != -1)
                    str = Editor.Text.Substring(rp);

                int argsCount = TextHelper.GetArgsCount(str);
                ExpressionItem exp = items.FirstOrDefault(x => x.Arguments.Count == argsCount);

                return exp ?? items.FirstOrDefault();
            }

            // A bracketed word is looked up as a field: for "[Price]" the bracket is dropped to
            // "Price]", ']' is at 5, giving "Price"; with no closing bracket the rest of the word
            // is used.
            if (word.StartsWith("["))
            {
                string fieldName = word.Substring(1);
                int pos1 = fieldName.IndexOf(']');
                if (pos1 > 0)
                {
                    fieldName = fieldName.Substring(0, pos1);
                }

                items = _items.Where(x => (x.ItemType & ItemType.Field) != 0 && x.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase));
            }

            // Null when nothing matches.
            return items.FirstOrDefault();
        }

        protected override void AttachEvents()
        {
            Editor.WordMouseEnter += Editor_WordMouseEnter;
            Editor.WordMouseLeave += Editor_WordMouseLeave;
            Editor.KeyPressed += Editor_KeyDown;
        }

        protected override void DetachEvents()
        {
            Editor.WordMouseEnter -= Editor_WordMouseEnter;
            Editor.WordMouseLeave -= Editor_WordMouseLeave;
            Editor.KeyPressed -= Editor_KeyDown;
        }

        protected override void EnabledChanged()
        {
            // Hides any open tooltip before events change, so none stays visible after disabling.
            Editor.HideDescriptionToolTip();
            base.EnabledChanged();
        }
    }
}
