// The expression editor control. No part holds it; it is written from its callers: ExpressionEditorForm (the
// validating constructor, Expression, DataSource, DataMember, ResetEngine, ThemeChanged), ExpressionEditorDataSource
// (BindingContext, Model), C1ExpressionEditorPanel (ViewModel) and C1ExpressionEditorDesigner (DataSource,
// DataMember, UnderlineErrors, SyntaxHighlighting, ShowAboutBox). The text the user types is the expression of the
// engine model; errors the engine finds are underlined.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using C1.Util.Licensing;
using C1.Win.ExpressionEditor.Design;
using C1.Win.ExpressionEditor.Model;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// Represents a control that edits an expression and evaluates it over a data source.
    /// </summary>
    [Designer(typeof(C1ExpressionEditorDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1ExpressionEditor : RichTextBox
    {
        private readonly ExpressionEditorModel _model = new ExpressionEditorModel();
        private readonly ExpressionEditorDataSource _dataSource;
        private bool _underlineErrors = true;
        private bool _syntaxHighlighting = true;
        private bool _updating;

        /// <summary>Initializes a new instance of the <see cref="C1ExpressionEditor"/> class.</summary>
        public C1ExpressionEditor()
            : this(true)
        {
        }

        /// <summary>Initializes the object with the runtime key for licensing.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1ExpressionEditor(string runtimeKey)
            : this(false)
        {
            ProviderInfo.Validate(typeof(C1ExpressionEditor), this, Assembly.GetCallingAssembly(), runtimeKey);
        }

        internal C1ExpressionEditor(bool validating)
        {
            if (validating)
            {
                ProviderInfo.Validate(typeof(C1ExpressionEditor), this);
            }
            Multiline = true;
            _dataSource = new ExpressionEditorDataSource(this);
            _model.PropertyChanged += (s, e) => OnModelChanged();
        }

        internal ExpressionEditorModel Model => _model;

        private ExpressionEditorViewModel _viewModel;

        /// <summary>The items and insertion point the expression editor panel works with.</summary>
        internal ExpressionEditorViewModel ViewModel => _viewModel ?? (_viewModel = new ExpressionEditorViewModel(this));

        /// <summary>Gets or sets the expression.</summary>
        [DefaultValue(null)]
        public string Expression
        {
            get { return _model.Expression; }
            set
            {
                _model.Expression = value;
                if (Text != (value ?? string.Empty))
                    Text = value ?? string.Empty;
            }
        }

        /// <summary>Gets or sets the data source the expression is evaluated over.</summary>
        [DefaultValue(null), AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource.DataSource; }
            set { _dataSource.DataSource = value; }
        }

        /// <summary>Gets or sets the list of the data source the expression is evaluated over.</summary>
        [DefaultValue("")]
        public string DataMember
        {
            get { return _dataSource.DataMember; }
            set { _dataSource.DataMember = value; }
        }

        /// <summary>Gets or sets the object the fields of the expression are read from.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ItemContext
        {
            get { return _model.ItemContext; }
            set { _model.ItemContext = value; }
        }

        /// <summary>Gets whether the expression is valid.</summary>
        [Browsable(false)]
        public bool IsValid => _model.IsValid;

        /// <summary>Gets or sets whether errors in the expression are underlined.</summary>
        [DefaultValue(true)]
        public bool UnderlineErrors
        {
            get { return _underlineErrors; }
            set { _underlineErrors = value; Highlight(); }
        }

        /// <summary>Gets or sets whether field names and text literals are shown in their own colours.</summary>
        [DefaultValue(true)]
        public bool SyntaxHighlighting
        {
            get { return _syntaxHighlighting; }
            set { _syntaxHighlighting = value; Highlight(); }
        }

        /// <summary>Gets the errors found in the expression.</summary>
        public List<ErrorInfo> GetErrors() { return _model.GetErrors(); }

        /// <summary>Evaluates the expression.</summary>
        public object Evaluate() { return _model.Evaluate(); }

        /// <summary>Evaluates the expression; returns false when it can't be.</summary>
        public bool TryEvaluate(out object result) { return _model.TryEvaluate(out result); }

        /// <summary>Gets the items (fields, operators, constants, functions) an expression may use.</summary>
        public List<ExpressionItem> GetExpressionItems() { return _model.GetExpressionItems(); }

        /// <summary>Lets an alias stand for a field in expressions.</summary>
        public void AddAlias(string field, string alias)
        {
            ViewModel.NoteAlias(field, alias);
            _model.AddAlias(field, alias);
        }

        /// <summary>Adds a function that expressions may call.</summary>
        public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _model.AddFunction(item, function, minArgsCount, maxArgsCount);
        }

        /// <summary>Sets the engine and lexer that parse and evaluate the expression.</summary>
        public void SetEngine(IEngine engine, IExpressionLexer lexer) { _model.SetEngine(engine, lexer); }

        /// <summary>Restores the default engine.</summary>
        public void ResetEngine() { _model.ResetEngine(); }

        /// <summary>Reloads the data of the data source.</summary>
        public void RefreshData() { _dataSource.RefreshData(); }

        /// <summary>Shows the about box.</summary>
        public void ShowAboutBox() { ProviderInfo.ShowAboutBox(this); }

        /// <summary>Applies a theme; the editor keeps the colours of its text box.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_updating)
                _model.Expression = Text;
            base.OnTextChanged(e);
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            if (_dataSource.DataSource != null)
                _dataSource.RefreshData();
        }

        private void OnModelChanged()
        {
            Highlight();
        }

        /// <summary>Colours field names and text literals and underlines the errors of the expression.</summary>
        private void Highlight()
        {
            if (_updating || !IsHandleCreated)
                return;
            _updating = true;
            int start = SelectionStart, length = SelectionLength;
            try
            {
                SelectAll();
                SelectionColor = ForeColor;
                SelectionFont = Font;
                string text = Text;
                if (_syntaxHighlighting)
                {
                    for (int i = 0; i < text.Length; i++)
                    {
                        char close = text[i] == '[' ? ']' : text[i] == '"' ? '"' : '\0';
                        if (close == '\0') continue;
                        int end = text.IndexOf(close, i + 1);
                        if (end < 0) break;
                        Select(i, end - i + 1);
                        SelectionColor = close == ']' ? Color.Blue : Color.Brown;
                        i = end;
                    }
                }
                if (_underlineErrors)
                {
                    foreach (var error in _model.GetErrors())
                    {
                        Select(error.Position, Math.Max(1, error.Length));
                        SelectionFont = new Font(Font, FontStyle.Underline);
                        SelectionColor = Color.Red;
                    }
                }
            }
            finally
            {
                Select(start, length);
                _updating = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _dataSource.Dispose();
            base.Dispose(disposing);
        }
    }
}
