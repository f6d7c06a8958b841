/*
 * View-facing model that wraps an EngineModel and raises events for the editor when things change.
 * It starts with a ScriptEngine and a ScriptLexer built on that engine. SetEngine swaps in another
 * pair and carries over the expression, item context and data source; ResetEngine goes back to a
 * fresh script pair. Setters raise PropertyChanged only when the value differs, and adding an
 * alias or a function raises its own event once the engine call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Engine.Lexer;

namespace C1.ExpressionEditor.Model
{
    internal class ExpressionEditorModel
    {
        private EngineModel _engine;

        #region ctor

        public ExpressionEditorModel()
        {
            var engine = new ScriptEngine();
            // The lexer gets the same engine instance, so both halves of the EngineModel work on
            // one engine.
            var lexer = new ScriptLexer(engine);
            _engine = new EngineModel(engine, lexer);
        }

        #endregion

        #region event handlers

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event EventHandler AliasAdded;

        protected void OnAliasAdded()
        {
            AliasAdded?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler EngineChanged;

        protected void OnEngineChanged(EventArgs e)
        {
            EngineChanged?.Invoke(this, e);
        }

        public event EventHandler FunctionAdded;

        protected void OnFunctionAdded()
        {
            FunctionAdded?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region properties

        public bool IsValid => _engine.IsValid;

        #endregion properties

        #region object model

        public string Expression
        {
            get { return _engine.Expression; }
            set
            {
                // Strings compare by value here, so assigning equal text raises no
                // PropertyChanged.
                if (_engine.Expression != value)
                {
                    _engine.Expression = value;
                    OnPropertyChanged(nameof(Expression));
                }
            }
        }

        public object ItemContext
        {
            get { return _engine.ItemContext; }
            set
            {
                // The values are typed as object, so this is a reference comparison: an equal but
                // distinct instance still counts as a change.
                if (_engine.ItemContext != value)
                {
                    _engine.ItemContext = value;
                    OnPropertyChanged(nameof(ItemContext));
                }
            }
        }

        public object DataSource
        {
            get { return _engine.DataSource; }
            set
            {
                // Reference comparison, as for ItemContext; assigning the same instance again is
                // ignored.
                if (_engine.DataSource != value)
                {
                    _engine.DataSource = value;
                    OnPropertyChanged(nameof(DataSource));
                }
            }
        }

        #endregion

        #region public

        public List<ExpressionItem> GetExpressionItems()
        {
            return _engine.GetExpressionItems();
        }

        public List<ErrorInfo> GetErrors()
        {
            return _engine.GetErrors();
        }

        public object Evaluate()
        {
            return _engine.Evaluate();
        }

        public bool TryEvaluate(out object result)
        {
            return _engine.TryEvaluate(out result);
        }

        public void AddAlias(string field, string alias)
        {
            _engine.AddAlias(field, alias);
            // Raised only after AddAlias returns, so if the engine throws, listeners are not
            // notified.
            OnAliasAdded();
        }

        public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            // Wraps the single item in a one-element list, so both overloads share one path and
            // raise one FunctionAdded event.
            List<ExpressionItem> items = new List<ExpressionItem>(1);
            items.Add(item);
            this.AddFunction(items, function, minArgsCount, maxArgsCount);
        }

        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _engine.AddFunction(items, function, minArgsCount, maxArgsCount);
            OnFunctionAdded();
        }

        public void  SetEngine(IEngine engine, IExpressionLexer lexer)
        {
            // The current values are read from the old engine before _engine is replaced, then
            // written into the new one. Aliases and functions added earlier are not copied here.
            var newEngine = new EngineModel(engine, lexer) 
            {
                Expression = this.Expression,
                ItemContext = this.ItemContext,
                DataSource = this.DataSource
            };
            _engine = newEngine;
            // Only EngineChanged is raised. No PropertyChanged fires for the copied values, since
            // they never pass through this model's setters.
            OnEngineChanged(EventArgs.Empty);
        }

        public void ResetEngine()
        {
            var engine = new ScriptEngine();
            var lexer = new ScriptLexer(engine);
            this.SetEngine(engine, lexer);
        }

        #endregion
    }
}
