/*
 * Thin adapter that joins an IEngine and an IExpressionLexer behind one object. Data source,
 * expression, item context, culture, validation, errors, evaluation and aliases pass straight to
 * the engine. The list of offered items and the registration of new functions go to the lexer. It
 * keeps no state beyond the two references, so two models built on the same pair see the same
 * values.
 */
using System;
using System.Collections.Generic;

namespace C1.ExpressionEditor.Engine
{
    internal class EngineModel
    {
        private IEngine _engine;
        private IExpressionLexer _expressionLexer;

        #region ctor

        public EngineModel(IEngine engine, IExpressionLexer expressionLexer)
        {
            _engine = engine;
            _expressionLexer = expressionLexer;
        }

        #endregion

        #region properties

        public bool IsValid => _engine.IsValid;

        #endregion

        #region object model

        public object DataSource
        {
            get { return _engine.DataSource; }
            set { _engine.DataSource = value; }
        }

        public string Expression
        {
            get { return _engine.Expression; }
            set { _engine.Expression = value; }
        }

        public object ItemContext
        {
            get { return _engine.ItemContext; }
            set { _engine.ItemContext = value; }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return _engine.CultureInfo; }
            set { _engine.CultureInfo = value; }
        }
        #endregion

        #region public

        public List<ExpressionItem> GetExpressionItems()
        {
            return _expressionLexer.GetExpressionItems();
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
        }

        /// <summary>
        /// Registration goes to the lexer, not the engine. minArgsCount and maxArgsCount are passed
        /// on unchanged, and no check between them is made here.
        /// </summary>
        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _expressionLexer.AddFunction(items, function, minArgsCount, maxArgsCount);
        }

        #endregion
    }
}
