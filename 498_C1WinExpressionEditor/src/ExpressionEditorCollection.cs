// The named expressions of a bound control (its expression columns), one expression editor each, all bound to the
// same data source and data member. No part holds the Windows Forms class; it is written from its callers: the tree
// view's model (150_C1WinTreeView, TreeModel: created by name from this assembly, then DataSource, DataMember,
// ItemContext, Update, Evaluate(name), Rename, Remove, Clear, ThemeChanged, all through reflection) and
// ExpressionEditorCollectionDesigner (DataSource, DataMember, ShowAboutBox); the UWP collection of 559_C1 keeps its
// editors by column name the same way. The tree views and grids also open the expression dialog through it
// (OpenExpressionEditorForm(name, caption, showApply, location), looked up by name: 150_C1WinTreeView, 451, 131).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;
using C1.Win.ExpressionEditor.Design;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// Holds named expressions over one data source and evaluates them for an item.
    /// </summary>
    [Designer(typeof(ExpressionEditorCollectionDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    public class ExpressionEditorCollection : Component
    {
        private readonly Dictionary<string, C1ExpressionEditor> _editors = new Dictionary<string, C1ExpressionEditor>();
        private object _dataSource;
        private string _dataMember = string.Empty;
        private object _itemContext;

        /// <summary>Initializes a new instance of the <see cref="ExpressionEditorCollection"/> class.</summary>
        public ExpressionEditorCollection()
            : this(true)
        {
        }

        /// <summary>Initializes the object with the runtime key for licensing.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExpressionEditorCollection(string runtimeKey)
            : this(false)
        {
            ProviderInfo.Validate(typeof(ExpressionEditorCollection), this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        internal ExpressionEditorCollection(bool validating)
        {
            if (validating)
            {
                ProviderInfo.Validate(typeof(ExpressionEditorCollection), this);
            }
        }

        /// <summary>Gets or sets the data source of every expression.</summary>
        [DefaultValue(null), AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                foreach (var editor in _editors.Values)
                    editor.DataSource = value;
            }
        }

        /// <summary>Gets or sets the data member of every expression.</summary>
        [DefaultValue("")]
        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                _dataMember = value ?? string.Empty;
                foreach (var editor in _editors.Values)
                    editor.DataMember = _dataMember;
            }
        }

        /// <summary>Gets or sets the item the expressions are evaluated for.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ItemContext
        {
            get { return _itemContext; }
            set
            {
                _itemContext = value;
                foreach (var editor in _editors.Values)
                    editor.ItemContext = value;
            }
        }

        /// <summary>Gets the names of the expressions.</summary>
        [Browsable(false)]
        public ICollection<string> Names => _editors.Keys;

        /// <summary>Gets the editor of the expression of that name.</summary>
        public C1ExpressionEditor this[string name] => _editors[name];

        /// <summary>Sets the expression of that name, adding it when there is none.</summary>
        public void Update(string name, string expression)
        {
            C1ExpressionEditor editor;
            if (!_editors.TryGetValue(name, out editor))
            {
                // the collection has passed the licence check (or was made by one that has)
                editor = new C1ExpressionEditor(false);
                editor.DataSource = _dataSource;
                editor.DataMember = _dataMember;
                editor.ItemContext = _itemContext;
                _editors.Add(name, editor);
            }
            editor.Expression = expression;
        }

        /// <summary>Evaluates the expression of that name for the item context; null when there is none or it fails.</summary>
        public object Evaluate(string name)
        {
            C1ExpressionEditor editor;
            object result;
            return _editors.TryGetValue(name, out editor) && editor.TryEvaluate(out result) ? result : null;
        }

        /// <summary>Gives an expression another name; false when there is none of the old name or the new one is taken.</summary>
        public bool Rename(string oldName, string newName)
        {
            C1ExpressionEditor editor;
            if (!_editors.TryGetValue(oldName, out editor) || _editors.ContainsKey(newName))
                return false;
            _editors.Remove(oldName);
            _editors.Add(newName, editor);
            return true;
        }

        /// <summary>Removes the expression of that name; false when there is none.</summary>
        public bool Remove(string name)
        {
            C1ExpressionEditor editor;
            if (!_editors.TryGetValue(name, out editor))
                return false;
            _editors.Remove(name);
            editor.Dispose();
            return true;
        }

        /// <summary>Removes every expression.</summary>
        public void Clear()
        {
            foreach (var editor in _editors.Values)
                editor.Dispose();
            _editors.Clear();
        }

        /// <summary>
        /// Opens the expression dialog on the expression of that name (an empty one when there is none) at
        /// <paramref name="location"/>; returns the edited expression, which the collection keeps, or null when the
        /// dialog is cancelled.
        /// </summary>
        public string OpenExpressionEditorForm(string name, string caption, bool showApplyButton, System.Drawing.Point location)
        {
            using (var form = CreateExpressionEditorForm(name, caption, showApplyButton, location))
            {
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return null;
                Update(name, form.Expression);
                return form.Expression;
            }
        }

        /// <summary>The dialog over this collection's data source, holding the expression of that name.</summary>
        internal ExpressionEditorForm CreateExpressionEditorForm(string name, string caption, bool showApplyButton, System.Drawing.Point location)
        {
            // the collection has passed the licence check (or was made by one that has)
            var form = new ExpressionEditorForm(false);
            form.Text = caption;
            form.ShowApplyButton = showApplyButton;
            form.OpenLocation = location;
            form.DataSource = _dataSource;
            form.DataMember = _dataMember;
            C1ExpressionEditor editor;
            form.Expression = _editors.TryGetValue(name, out editor) ? editor.Expression : null;
            form.ThemeChanged(_theme);
            return form;
        }

        private object _theme;

        /// <summary>Applies a theme to the editors (and to the dialog they open).</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            _theme = theme;
            foreach (var editor in _editors.Values)
                editor.ThemeChanged(theme);
        }

        /// <summary>Shows the about box.</summary>
        public void ShowAboutBox() { ProviderInfo.ShowAboutBox(this); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Clear();
            base.Dispose(disposing);
        }
    }
}
