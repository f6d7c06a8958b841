#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.FlexReport.ScriptEngine;
#endif
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal abstract class ReportScriptContextBase : ScriptEngineContext
    {
        public abstract BraneLia Report { get; }

        Dictionary<string, object> _cache = new Dictionary<string, object>();
        internal const string c_objReport = "report";
        internal const string c_objParameters = "parameters";

        DataScope _dataScope;

        bool _dependOnTwoPassIdentifiers = false;

        /// <summary>
        /// Returns true when any report in the parent chain has IgnoreScriptErrors off, so an error
        /// counts as fatal unless every enclosing report ignores script errors. With no report at
        /// all it returns false.
        /// </summary>
        bool GetFatal()
        {
            for (BraneLia report = Report; report != null; report = report.ParentReport)
            {
                if (!report.IgnoreScriptErrors)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolution order: the report itself, its parameters, a fresh aggregate instance, then
        /// the report's OnGetScriptObject hook. Returns null when nothing matches, which lets the
        /// caller fall back to parent reports.
        /// </summary>
        protected virtual object InternalGetObjectByName(string name)
        {
            if (ScriptEngine.CompareIdent(name, c_objReport) == 0)
            {
                return Report;
            }
            else if (ScriptEngine.CompareIdent(name, c_objParameters) == 0)
            {
                return Report.Parameters;
            }
            else
            {
                foreach (ScriptAggregateInfo info in ScriptAggregateInfo.Aggregates)
                {
                    if (ScriptEngine.CompareIdent(info.Name, name) == 0)
                    {
                        // Every lookup of an aggregate name creates a new instance bound to the
                        // engine's current context, not necessarily this one.
                        return info.CreateMethod((ReportScriptContextBase)ScriptEngine.Context);
                    }
                }
                object value = Report.DoOnGetScriptObject(name);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Scopes form a singly linked stack through Parent; each push must be matched by
        /// PopDataScope.
        /// </summary>
        public void PushDataScope(DataScope dataScope)
        {
            dataScope.Parent = _dataScope;
            _dataScope = dataScope;
        }

        public void PopDataScope()
        {
            // Detaching Parent before popping keeps the popped scope from holding on to the rest
            // of the chain. Popping with an empty stack throws.
            DataScope dataScope = _dataScope.Parent;
            _dataScope.Parent = null;
            _dataScope = dataScope;
        }

        /// <summary>
        /// Replaces the whole chain without relinking Parent; the caller restores it by passing the
        /// returned scope back.
        /// </summary>
        public DataScope SetDataScope(DataScope dataScope)
        {
            DataScope prevDataScope = _dataScope;
            _dataScope = dataScope;
            return prevDataScope;
        }

        /// <summary>
        /// Clearing the cache matters because cached objects such as aggregate instances are bound
        /// to a context and run.
        /// </summary>
        public virtual void Reset()
        {
            _cache.Clear();
            _dataScope = null;
        }

        public ExpressionInfo Parse(string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return null;
            }
            // The engine is shared, so the current context is saved here and restored in finally;
            // nested calls from parent or child reports then see their own context again.
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                // GetObjectByName sets this flag while the parse resolves names, so it must be
                // cleared right before parsing to reflect only this expression.
                _dependOnTwoPassIdentifiers = false;
                return new ExpressionInfo(ScriptEngine.ParseExpression(new Script(expression)), _dependOnTwoPassIdentifiers);
            }
            catch (Exception e)
            {
                // Errors from reflection-invoked members are unwrapped so the reported message
                // shows the real cause.
                if ((e is TargetInvocationException) && (e.InnerException != null))
                {
                    e = e.InnerException;
                }
                Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionParseExpression, expression, e.Message), e), GetFatal());
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
            // Reached only after a parse error has been reported; null also stands for an empty
            // expression.
            return null;
        }

        public bool PrepareForSecondPass(Expression expression, object firstPassData, ScriptEngine secondPassEngine, out string tagsString)
        {
            tagsString = null;
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                // The tag string is taken with EvaluateTags on and is best-effort: any failure
                // leaves tagsString null and the second-pass preparation still goes ahead.
                bool prevEvaluateTags = ScriptEngine.EvaluateTags;
                try {
                    ScriptEngine.EvaluateTags = true;
                    tagsString = ValueToString(expression.Evaluate());
                }
                catch { }
                finally
                {
                    ScriptEngine.EvaluateTags = prevEvaluateTags;
                }

                // Returns true only when this step succeeds; a failure here is reported through
                // DoOnError and yields false.
                expression.PrepareForSecondPass(firstPassData, secondPassEngine);
                return true;
            }
            catch (Exception e)
            {
                if ((e is TargetInvocationException) && (e.InnerException != null))
                {
                    e = e.InnerException;
                }
                Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, e.Message), e), GetFatal());
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
            return false;
        }

        public bool Evaluate(Expression expression, object onError, out object value)
        {
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                value = expression.Evaluate();
                return true;
            }
            catch (Exception e)
            {
                if ((e is TargetInvocationException) && (e.InnerException != null))
                {
                    e = e.InnerException;
                }
                Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionEvaluateExpression, expression.Text, e.Message), e), GetFatal());
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
            // On failure the caller-supplied fallback is returned, and false tells the caller it
            // is a fallback.
            value = onError;
            return false;
        }

        public bool Evaluate(Expression expression, bool defValue)
        {
            object value;
            // Returns defValue both when evaluation fails and when the result cannot be read as a
            // bool.
            if (!Evaluate(expression, defValue, out value))
            {
                return defValue;
            }
            bool boolValue;
            if (!TryAsBool(value, out boolValue))
            {
                return defValue;
            }
            return boolValue;
        }

        public bool Evaluate(string expression, object onError, out object value)
        {
            // An empty expression counts as a successful evaluation with a null value, not as an
            // error.
            if (string.IsNullOrEmpty(expression))
            {
                value = null;
                return true;
            }
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                value = ScriptEngine.Evaluate(expression);
                return true;
            }
            catch (Exception e)
            {
                if ((e is TargetInvocationException) && (e.InnerException != null))
                {
                    e = e.InnerException;
                }
                Report.DoOnError(new ArgumentException(string.Format(Strings.ScriptEngineExceptionExpression, expression, e.Message), e), GetFatal());
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
            value = onError;
            return false;
        }

        public Statement ParseStatement(Script script)
        {
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                return ScriptEngine.ParseStatement(script, false);
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
        }

        public void Execute(Script script, bool fireOnError)
        {
            if (string.IsNullOrEmpty(script.Expression))
            {
                return;
            }
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                ScriptEngine.Execute(script);
            }
            catch (Exception e)
            {
                // With fireOnError false, exceptions are swallowed silently.
                if (fireOnError)
                {
                    if ((e is TargetInvocationException) && (e.InnerException != null))
                    {
                        e = e.InnerException;
                    }
                    string message;
                    if (string.IsNullOrEmpty(script.ModuleName))
                    {
                        message = string.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, e.Message);
                    }
                    else
                    {
                        message = string.Format(Strings.ScriptEngineScriptFailedToExecute, script.ModuleName, e.Message);
                    }
                    Report.DoOnError(new ArgumentException(message, e), GetFatal());
                }
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
        }

        public void Execute(string script, string scriptName, bool fireOnError)
        {
            if (string.IsNullOrEmpty(script))
            {
                return;
            }
            ScriptEngineContext prevContext = ScriptEngine.Context;
            try
            {
                ScriptEngine.Context = this;
                ScriptEngine.Execute(script);
            }
            catch (Exception e)
            {
                if (fireOnError)
                {
                    if ((e is TargetInvocationException) && (e.InnerException != null))
                    {
                        e = e.InnerException;
                    }
                    string message;
                    if (string.IsNullOrEmpty(scriptName))
                    {
                        message = string.Format(Strings.ScriptEngineUnnamedScriptFailedToExecute, e.Message);
                    }
                    else
                    {
                        message = string.Format(Strings.ScriptEngineScriptFailedToExecute, scriptName, e.Message);
                    }
                    Report.DoOnError(new ArgumentException(message, e), GetFatal());
                }
            }
            finally
            {
                ScriptEngine.Context = prevContext;
            }
        }

        /// <summary>
        /// Fields of the current data scope win over everything else and are never cached, since
        /// the scope changes as data is traversed.
        /// </summary>
        public override object GetObjectByName(string name)
        {
            object value;
            if (_dataScope != null)
            {
                DataField field;
                if (_dataScope.DataHandler.Fields.m_FieldByName.TryGetValue(name, out field))
                {
                    return field;
                }
            }
            if (!_cache.TryGetValue(name, out value))
            {
                value = InternalGetObjectByName(name);
                if (value != null)
                {
                    // Only non-null results are cached, so unresolved names are looked up again
                    // every time.
                    _cache.Add(name, value);
                }
                else
                {
                    // Parent reports are asked only if they expose their script objects; values
                    // found there are not cached in this context.
                    for (BraneLia report = Report.ParentReport; report != null; report = report.ParentReport)
                    {
                        if (report.ExposeScriptObjects)
                        {
                            object parentValue = report.ScriptContext.GetObjectByName(name);
                            if (parentValue != null)
                            {
                                return parentValue;
                            }
                        }
                    }
                }
            }
            // Cached values also raise the flag, so an expression that uses a two-pass identifier
            // is marked on every parse, not just the first.
            if (value is ITwoPassIdentifier)
            {
                _dependOnTwoPassIdentifiers = true;
            }
            return value;
        }

        public DataScope DataScope { get { return _dataScope; } }

        public ScriptEngine ScriptEngine
        {
            get
            {
                return Report.ScriptEngine;
            }
        }

        public override CultureInfo Culture
        {
            get
            {
                return Report.ActualCulture;
            }
        }

        public override bool AddOperatorAsInTalleRen
        {
            get { return Report.BehaviorOptions.AddOperatorAsInTalleRen; }
        }

        public Dictionary<string, object> Cache
        {
            get { return _cache; }
        }

        public void ParseGlobalScripts()
        {
            // Global scripts are only parsed here; running them is left to the caller.
            ParseStatement(new Script(Report.GlobalScripts, "Report.GlobalScripts", true));
        }

    }
}
