// The expression editor panel's model pieces. No part holds them; they are written from their callers:
// ExpressionItemCategoriesCollection (the panel's Categories, BeginInit/EndInit, the view model's Categories[type],
// a category's SubCategories, SetModel) and ExpressionEditorViewModel (C1ExpressionEditor.ViewModel, which the panel
// view model reads item lists from, listens to and inserts item text through).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.ExpressionEditor.Engine;

namespace C1.Win.ExpressionEditor.Model
{
    /// <summary>The categories (and sub-categories) of expression items a panel shows.</summary>
    public class ExpressionItemCategoriesCollection : BindingList<ExpressionItemCategory>
    {
        private ExpressionEditorPanelViewModel _model;
        private bool _initializing;

        internal ExpressionItemCategoriesCollection(ExpressionEditorPanelViewModel model)
        {
            _model = model;
        }

        /// <summary>Gets or sets the category at <paramref name="index"/> (declared here so that an index is not read as a <see cref="CategoryType"/>).</summary>
        public new ExpressionItemCategory this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }

        /// <summary>Gets the first category of the given type, searching sub-categories too; null if there is none.</summary>
        public ExpressionItemCategory this[CategoryType type]
        {
            get
            {
                foreach (var c in this)
                {
                    if (c.Type == type)
                        return c;
                    var sub = c.SubCategories?[type];
                    if (sub != null)
                        return sub;
                }
                return null;
            }
        }

        internal void SetModel(ExpressionEditorPanelViewModel model)
        {
            _model = model;
            foreach (var c in this)
                c.SetModel(model);
        }

        /// <summary>Starts loading: list changes are not raised until <see cref="EndInit"/>.</summary>
        public void BeginInit()
        {
            _initializing = true;
            RaiseListChangedEvents = false;
        }

        /// <summary>Ends loading; at run time a category given no text gets its default one.</summary>
        public void EndInit(bool designMode)
        {
            if (!_initializing)
                return;
            _initializing = false;
            foreach (var c in this)
            {
                if (!designMode && c.Text == null)
                    c.ResetText();
                c.Initialized = true;
            }
            RaiseListChangedEvents = true;
            ResetBindings();
        }

        protected override void InsertItem(int index, ExpressionItemCategory item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            item.SetModel(_model);
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// The editor's side of the panel: the expression items of the editor's engine by kind (fields under their
    /// aliases), change notices when they change, and insertion of an item's text at the editor's caret.
    /// </summary>
    internal class ExpressionEditorViewModel : INotifyPropertyChanged
    {
        private static readonly string[] _itemLists =
            { "Fields", "ConvertFunctions", "MathFunctions", "TextFunctions", "LogicalFunctions", "DateTimeFunctions", "AgregateFunctions" };
        private readonly C1ExpressionEditor _editor;
        private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ExpressionEditorViewModel(C1ExpressionEditor editor)
        {
            _editor = editor;
            _editor.Model.PropertyChanged += (s, e) => { if (e.PropertyName == "DataSource" || e.PropertyName == "ItemContext") RaiseItemsChanged(); };
            _editor.Model.EngineChanged += (s, e) => RaiseItemsChanged();
            _editor.Model.FunctionAdded += (s, e) => RaiseItemsChanged();
            _editor.Model.AliasAdded += (s, e) => RaiseItemsChanged();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Notes that <paramref name="alias"/> stands for <paramref name="field"/> (the engine keeps the mapping).</summary>
        internal void NoteAlias(string field, string alias)
        {
            _aliases[field] = alias;
        }

        internal void RaiseItemsChanged()
        {
            foreach (var name in _itemLists)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private List<ExpressionItem> Items(ItemType type)
        {
            return _editor.GetExpressionItems().Where(i => i.ItemType == type).ToList();
        }

        public List<ExpressionItem> Fields => Items(ItemType.Field);

        /// <summary>The fields, each under its alias where it has one.</summary>
        public List<ExpressionItem> FieldsHonorAliases
        {
            get
            {
                return Fields.Select(f =>
                {
                    string alias;
                    return _aliases.TryGetValue(f.Name, out alias)
                        ? new ExpressionItem(alias, alias, f.Description, ItemType.Field)
                        : f;
                }).ToList();
            }
        }

        public List<ExpressionItem> Operators => Items(ItemType.Operator);
        public List<ExpressionItem> Constants => Items(ItemType.Constant);
        public List<ExpressionItem> AgregateFunctions => Items(ItemType.AggregateFuncs);
        public List<ExpressionItem> TextFunctions => Items(ItemType.TextFuncs);
        public List<ExpressionItem> DateTimeFunctions => Items(ItemType.DateTimeFuncs);
        public List<ExpressionItem> LogicalFunctions => Items(ItemType.LogicalFuncs);
        public List<ExpressionItem> MathFunctions => Items(ItemType.MathFuncs);
        public List<ExpressionItem> ConvertFunctions => Items(ItemType.ConvertFuncs);

        /// <summary>All functions, of every function kind.</summary>
        public List<ExpressionItem> Functions
        {
            get { return _editor.GetExpressionItems().Where(i => i.ItemType > ItemType.Operator).ToList(); }
        }

        /// <summary>Replaces the editor's selection with <paramref name="str"/> and leaves the caret after it.</summary>
        public void InsertStringToExpression(string str)
        {
            if (string.IsNullOrEmpty(str))
                return;
            int start = _editor.SelectionStart;
            string text = _editor.Text ?? "";
            int length = Math.Min(_editor.SelectionLength, text.Length - start);
            _editor.Expression = text.Substring(0, start) + str + text.Substring(start + length);
            _editor.Select(start + str.Length, 0);
        }
    }
}
