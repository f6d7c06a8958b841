/*
 * Binds named expression columns to expression editors and keeps their results in step with an
 * owner's rows. Each stored editor stays subscribed to ExpressionChanged. Evaluation walks rows 0
 * to Count-1 of the owner's ItemsSource when it is an IList, sets each row's item as the editor's
 * DataSource and calls editor.Evaluate(row). Add binds an editor to the owner and evaluates it at
 * once. A valid expression change re-evaluates only the editor that raised it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml.ExpressionEditor
{
    public class ExpressionEditorCollection : IDisposable
    {
        public ExpressionEditorCollection(ISupportExpressions owner) { _owner = owner; }


        public void Dispose()
        {
            foreach (KeyValuePair<String, C1ExpressionEditor> pair in _editors)
            {
                pair.Value.ExpressionChanged -= OnExpressionChanged;
            }
        }

        public void Add(String columnName, C1ExpressionEditor editor)
        {
            // A name already present is ignored: the given editor is neither subscribed nor
            // stored.
            if (_editors.ContainsKey(columnName))
                return;

            if (_owner != null)
            {
                if (editor.SelectedObject != _owner)
                    editor.SelectedObject = _owner;
                if (editor.DataSource != _owner.ItemsSource)
                    editor.DataSource = _owner.ItemsSource;
            }

            editor.ExpressionChanged += OnExpressionChanged;
            _editors.Add(columnName, editor);

            // Runs the new editor over every row at once, so its results exist before any
            // expression change.
            Evaluate(columnName);
        }

        public Boolean Remove(String columnName)
        {
            if (_editors.ContainsKey(columnName))
            {
                Detach(columnName);
                return _editors.Remove(columnName);
            }
            return false;
        }

        public void Evaluate()
        {
            // RowCount is read once; rows are 0 to Count-1 of the owner's ItemsSource, or none
            // when it isn't an IList.
            for (int r = 0, count = RowCount; r < count; r++)
            {
                Evaluate(r);
            }
        }

        public void Evaluate(int row)
        {
            foreach (KeyValuePair<string, C1ExpressionEditor> pair in _editors)
            {
                Evaluate(row, pair.Value);
            }
        }

        public C1ExpressionEditor this[String name]
        {
            // Throws KeyNotFoundException for an unknown name, as Dictionary does; the setter,
            // unlike Add, neither binds the editor to the owner nor evaluates it.
            get { return _editors[name]; }
            // The setter moves the ExpressionChanged handler from the old editor to the new one.
            set { Detach(name); _editors[name] = value; value.ExpressionChanged += OnExpressionChanged; }
        }

        public bool RenameColumn(String oldName, String newName)
        {
            if (_editors.ContainsKey(oldName))
            {
                // The editor is taken before Remove unsubscribes it; Add then resubscribes,
                // rebinds and re-evaluates it under the new name.
                C1ExpressionEditor exp = _editors[oldName];
                if (Remove(oldName))
                {
                    Add(newName, exp);
                    return true;
                }
            }
            return false;
        }

        public string GetColumnName(C1ExpressionEditor editor)
        {
            foreach (KeyValuePair<string, C1ExpressionEditor> pair in _editors)
            {
                // Linear search; returns the first key whose editor Equals the argument, or null
                // when none does.
                if (pair.Value.Equals(editor))
                    return pair.Key;
            }
            return null;
        }

        public bool Contains(String name)
        {
            return _editors.ContainsKey(name);
        }

        private void Detach(String name)
        {
            foreach (KeyValuePair<string, C1ExpressionEditor> pair in _editors)
            {
                // Keys are unique, so at most one editor is unsubscribed.
                if (pair.Key.Equals(name))
                {
                    pair.Value.ExpressionChanged -= OnExpressionChanged;
                }
            }
        }

        private void Evaluate(String expressionColumnName)
        {
            if (_owner != null)
            {
                if (_editors.ContainsKey(expressionColumnName))
                {
                    C1ExpressionEditor editor = _editors[expressionColumnName];
                    for (int r = 0, count = RowCount; r < count; r++)
                    {
                        Evaluate(r, editor);
                    }
                }
            }
        }

        internal void Evaluate(int row, C1ExpressionEditor editor)
        {
            if (_owner != null)
            {
                // Each row's item becomes the editor's DataSource before evaluating, so after a
                // full pass the DataSource is left at the last non-null item; null items are
                // skipped.
                object item = GetItemContext(row);
                if (item != null)
                {
                    editor.DataSource = item;
                    editor.Evaluate(row);
                }
            }
        }

        private object GetItemContext(int row)
        {
            IEnumerable itemsSource = _owner.ItemsSource;

            // Only IList sources can be indexed by row; any other source yields null here and zero
            // rows from RowCount.
            if (itemsSource is IList)
            {
                return ((IList)itemsSource)[row];
            }

            return null;
        }

        private int RowCount
        {
            get
            {
                IEnumerable itemsSource = _owner.ItemsSource;

                if (itemsSource is IList)
                {
                    return ((IList)itemsSource).Count;
                }

                return 0;
            }
        }

        private void OnExpressionChanged(Object sender, EventArgs e)
        {
            if (_owner != null)
            {
                C1ExpressionEditor editor = (C1ExpressionEditor)sender;
                // An invalid expression leaves existing results untouched; a valid one is
                // re-evaluated for every row, for this editor only.
                if (editor.IsValid)
                {
                    for (int r = 0, count = RowCount; r < count; r++)
                    {
                        Evaluate(r, editor);
                    }
                }
            }
        }

        /// <summary>
        /// Supplies ItemsSource; when null, Add skips binding and the private and internal Evaluate
        /// overloads do nothing.
        /// </summary>
        private ISupportExpressions _owner;
        /// <summary>
        /// Column name to editor with the default ordinal comparer, so names are case-sensitive.
        /// </summary>
        private Dictionary<string, C1ExpressionEditor> _editors = new Dictionary<string, C1ExpressionEditor>();
    }
}
