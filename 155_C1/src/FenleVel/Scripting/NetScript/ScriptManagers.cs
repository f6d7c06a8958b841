// In no part: the script managers 155's NetScriptEngine dispatches an expression or a script to by the kind of its
// context (RenderObjectExpression ... UserCellGroupExpression, DocumentScript, RenderObjectScript,
// RenderFragmentScript), written from their callers over 017's ScriptManagerBase<TContext> (the compiling and caching
// of a script object derived from the manager's script object type, its aggregates, Globals, User, Page, Tags). An
// expression becomes the generated object's GetExpressionValue, a script its ExecuteScript; the context is set
// on the cached object for one evaluation (under its lock). A context whose page, data binding or usage information
// is not there yet leaves the value uncalculated with its dependencies (the caller tries again later); a script
// that does not compile or throws is recorded once as wrong (NetScriptEngine.AddWrongScript: a warning of the
// document) and not run again. 015's ScriptExpressionBase family is the older VB-only recovery of these.
using System;
using System.CodeDom;
using System.ComponentModel;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Scripting.NetScript
{
    /// <summary>The expressions over one kind of context: the expression text is the value the generated object gives.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ExpressionManagerBase<TContext> : ScriptManagerBase<TContext>
        where TContext : IScriptContext
    {
        /// <summary>The base of a generated expression object.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ExpressionObjectBase : ScriptObjectBase
        {
            /// <summary>The expression; the generated class overrides it.</summary>
            protected abstract object GetExpressionValue();

            internal object Evaluate()
            {
                return GetExpressionValue();
            }
        }

        protected override void BuildScriptObject(CodeTypeDeclaration ctd, string script)
        {
            CodeMemberMethod method = new CodeMemberMethod();
            method.Name = "GetExpressionValue";
            method.ReturnType = new CodeTypeReference(typeof(object));
            method.Attributes = MemberAttributes.Family | MemberAttributes.Override;
            method.Statements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(script)));
            ctd.Members.Add(method);
        }

        /// <summary>
        /// Calculates the expression in the context. False when it does not compile or throws (recorded as a
        /// wrong script) or when what it reads is not available yet (the dependencies say what).
        /// </summary>
        internal bool Calculate(NetScriptEngine engine, string text, TContext context, out object value, out DependenciesEnum dependencies)
        {
            value = null;
            dependencies = DependenciesEnum.None;
            string error;
            ExpressionObjectBase so = (ExpressionObjectBase)GetScriptObject(context, text, out error);
            if (so == null)
            {
                engine.AddWrongScript(text, context, error);
                return false;
            }
            lock (so)
            {
                so.Context = context;
                so.Dependencies = DependenciesEnum.None;
                try
                {
                    value = so.Evaluate();
                    return true;
                }
                catch (Exception ex)
                {
                    if (!ScriptRun.IsNotAvailable(ex))
                        engine.AddWrongScript(text, context, ScriptRun.Message(ex));
                    return false;
                }
                finally
                {
                    dependencies = so.Dependencies;
                    so.Context = default(TContext);
                }
            }
        }
    }

    /// <summary>The scripts run over one kind of context: the script text is the body of the generated object's ExecuteScript.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ScriptRunnerBase<TContext> : ScriptManagerBase<TContext>
        where TContext : IScriptContext
    {
        /// <summary>The base of a generated script object.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptRunObjectBase : ScriptObjectBase
        {
            /// <summary>The script; the generated class overrides it.</summary>
            protected abstract void ExecuteScript();

            internal void Run()
            {
                ExecuteScript();
            }
        }

        protected override void BuildScriptObject(CodeTypeDeclaration ctd, string script)
        {
            CodeMemberMethod method = new CodeMemberMethod();
            method.Name = "ExecuteScript";
            method.Attributes = MemberAttributes.Family | MemberAttributes.Override;
            method.Statements.Add(new CodeSnippetStatement(script));
            ctd.Members.Add(method);
        }

        /// <summary>Runs the script in the context; one that does not compile or throws is recorded as wrong.</summary>
        internal void Execute(NetScriptEngine engine, string script, TContext context)
        {
            string error;
            ScriptRunObjectBase so = (ScriptRunObjectBase)GetScriptObject(context, script, out error);
            if (so == null)
            {
                engine.AddWrongScript(script, context, error);
                return;
            }
            lock (so)
            {
                so.Context = context;
                so.Dependencies = DependenciesEnum.None;
                try
                {
                    so.Run();
                }
                catch (Exception ex)
                {
                    if (!ScriptRun.IsNotAvailable(ex))
                        engine.AddWrongScript(script, context, ScriptRun.Message(ex));
                }
                finally
                {
                    so.Context = default(TContext);
                }
            }
        }
    }

    internal static class ScriptRun
    {
        /// <summary>What a script read is not there yet: the page (before paging), the binding's data, the
        /// usage information (while generating).</summary>
        internal static bool IsNotAvailable(Exception ex)
        {
            return ex is ScriptEngineBase.PageNotAvailableException
                || ex is ScriptEngineBase.DataBindingNotAvailableException
                || ex is ScriptEngineBase.UsageInfoNotAvailableException;
        }

        /// <summary>The message of what the script threw (a reflection call's inner exception).</summary>
        internal static string Message(Exception ex)
        {
            while (ex.InnerException != null && ex is System.Reflection.TargetInvocationException)
                ex = ex.InnerException;
            return ex.Message;
        }

        /// <summary>The binding a script reads; its absence is reported as not available (the script depends on it).</summary>
        internal static C1DataBinding Binding(C1DataBinding binding)
        {
            if (binding == null)
                throw new ScriptEngineBase.DataBindingNotAvailableException();
            return binding;
        }
    }

    /// <summary>Expressions over a render object: RenderObject, its DataBinding, Fields and RowNumber.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderObjectExpression : ExpressionManagerBase<RenderObject>
    {
        internal static readonly RenderObjectExpression Instance = new RenderObjectExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
            protected RenderObject RenderObject { get { return Context; } }

            protected C1DataBinding DataBinding
            {
                get
                {
                    Dependencies |= DependenciesEnum.DependsOnDataBinding;
                    return ScriptRun.Binding(Context.FindDataBinding());
                }
            }

            protected FieldCollection Fields { get { return DataBinding.Fields; } }

            protected int RowNumber { get { return DataBinding.RowNumber; } }
        }
    }

    /// <summary>Expressions over a fragment: RenderFragment, its RenderObject, DataBinding, Fields and RowNumber.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFragmentExpression : ExpressionManagerBase<RenderFragment>
    {
        internal static readonly RenderFragmentExpression Instance = new RenderFragmentExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
            protected RenderFragment RenderFragment { get { return Context; } }

            protected RenderObject RenderObject { get { return Context.RenderObject; } }

            protected C1DataBinding DataBinding
            {
                get
                {
                    Dependencies |= DependenciesEnum.DependsOnDataBinding;
                    return ScriptRun.Binding(Context.GetActiveDataBinding());
                }
            }

            protected FieldCollection Fields { get { return DataBinding.Fields; } }

            protected int RowNumber { get { return DataBinding.RowNumber; } }
        }
    }

    /// <summary>Expressions over a data binding (its filter, grouping and sorting): DataBinding, Fields, RowNumber.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataBindingExpression : ExpressionManagerBase<C1DataBinding>
    {
        internal static readonly DataBindingExpression Instance = new DataBindingExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
            protected C1DataBinding DataBinding
            {
                get
                {
                    Dependencies |= DependenciesEnum.DependsOnDataBinding;
                    return Context;
                }
            }

            protected FieldCollection Fields { get { return DataBinding.Fields; } }

            protected int RowNumber { get { return DataBinding.RowNumber; } }
        }
    }

    /// <summary>Expressions over a data set's row (a calculated field): Fields reads the row's values by name.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataSetFieldExpression : ExpressionManagerBase<IDBDataHandler>
    {
        internal static readonly DataSetFieldExpression Instance = new DataSetFieldExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
            private FieldValues _fields;

            protected DataSet DataSet { get { return Context.DataSet; } }

            protected FieldValues Fields
            {
                get
                {
                    Dependencies |= DependenciesEnum.DependsOnDataBinding;
                    if (_fields == null)
                        _fields = new FieldValues(this);
                    return _fields;
                }
            }

            /// <summary>The current row's values by field name.</summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public class FieldValues
            {
                private readonly ScriptObject _owner;

                internal FieldValues(ScriptObject owner)
                {
                    _owner = owner;
                }

                public object this[string name]
                {
                    get { return _owner.Context.GetFieldValue(name); }
                }
            }
        }
    }

    /// <summary>Expressions over the document itself (its tags, page and aggregates through the base).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DocumentExpression : ExpressionManagerBase<C1PrintDocument>
    {
        internal static readonly DocumentExpression Instance = new DocumentExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
        }
    }

    /// <summary>Expressions over a user cell group of a table: UserCellGroup.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UserCellGroupExpression : ExpressionManagerBase<UserCellGroup>
    {
        internal static readonly UserCellGroupExpression Instance = new UserCellGroupExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ExpressionObjectBase
        {
            protected UserCellGroup UserCellGroup { get { return Context; } }
        }
    }

    /// <summary>Scripts over the document (its start and end scripts).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DocumentScript : ScriptRunnerBase<C1PrintDocument>
    {
        internal static readonly DocumentScript Instance = new DocumentScript();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ScriptRunObjectBase
        {
        }
    }

    /// <summary>Scripts over a render object (its format scripts): RenderObject.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderObjectScript : ScriptRunnerBase<RenderObject>
    {
        internal static readonly RenderObjectScript Instance = new RenderObjectScript();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ScriptRunObjectBase
        {
            protected RenderObject RenderObject { get { return Context; } }
        }
    }

    /// <summary>Scripts over a fragment (its print scripts): RenderFragment and its RenderObject.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFragmentScript : ScriptRunnerBase<RenderFragment>
    {
        internal static readonly RenderFragmentScript Instance = new RenderFragmentScript();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : ScriptRunObjectBase
        {
            protected RenderFragment RenderFragment { get { return Context; } }

            protected RenderObject RenderObject { get { return Context.RenderObject; } }
        }
    }
}

namespace C1.FenleVel.Scripting.NetScript
{
    /// <summary>
    /// The script context of a table's part (a row or column, a cell, a group of rows or columns), which is no
    /// script context of its own: the table's document, no page (a script reading it waits for the page), the
    /// part's data binding (a group's) or else the table's.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class TablePartContext : IScriptContext
    {
        private readonly RenderTable _table;
        private readonly C1DataBinding _dataBinding;

        internal TablePartContext(object part, RenderTable table, C1DataBinding dataBinding)
        {
            Part = part;
            _table = table;
            _dataBinding = dataBinding;
        }

        /// <summary>The row, column, cell or group.</summary>
        public object Part { get; private set; }

        public RenderTable Table { get { return _table; } }

        public C1PrintDocument Document { get { return _table.Document; } }

        public C1Page Page { get { return null; } }

        public C1DataBinding GetActiveDataBinding()
        {
            return _dataBinding ?? _table.FindDataBinding();
        }

        public C1Hyperlink Hyperlink { get { return null; } }

        public C1LinkTarget LinkTarget { get { return null; } }
    }

    /// <summary>Expressions over a table's part: the part (TableVector, TableCell or TableVectorGroup), Table,
    /// DataBinding, Fields and RowNumber.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class TablePartExpression<TPart> : ExpressionManagerBase<TablePartContext>
        where TPart : class
    {
        internal bool Calculate(NetScriptEngine engine, string text, TPart part, out object value, out DependenciesEnum dependencies)
        {
            return Calculate(engine, text, CreateContext(part), out value, out dependencies);
        }

        internal abstract TablePartContext CreateContext(TPart part);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class TablePartObject : ExpressionObjectBase
        {
            protected TPart Part { get { return (TPart)Context.Part; } }

            protected RenderTable Table { get { return Context.Table; } }

            protected C1DataBinding DataBinding
            {
                get
                {
                    Dependencies |= DependenciesEnum.DependsOnDataBinding;
                    return ScriptRun.Binding(Context.GetActiveDataBinding());
                }
            }

            protected FieldCollection Fields { get { return DataBinding.Fields; } }

            protected int RowNumber { get { return DataBinding.RowNumber; } }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TableVectorExpression : TablePartExpression<TableVector>
    {
        internal static readonly TableVectorExpression Instance = new TableVectorExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        internal override TablePartContext CreateContext(TableVector part)
        {
            return new TablePartContext(part, part.Table, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : TablePartObject
        {
            protected TableVector TableVector { get { return Part; } }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TableCellExpression : TablePartExpression<TableCell>
    {
        internal static readonly TableCellExpression Instance = new TableCellExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        internal override TablePartContext CreateContext(TableCell part)
        {
            return new TablePartContext(part, part.Table, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : TablePartObject
        {
            protected TableCell TableCell { get { return Part; } }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TableVectorGroupExpression : TablePartExpression<TableVectorGroup>
    {
        internal static readonly TableVectorGroupExpression Instance = new TableVectorGroupExpression();

        protected override Type GetScriptObjectType()
        {
            return typeof(ScriptObject);
        }

        internal override TablePartContext CreateContext(TableVectorGroup part)
        {
            return new TablePartContext(part, part.Table, part.DataBindingDefined ? part.DataBinding : null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObject : TablePartObject
        {
            protected TableVectorGroup TableVectorGroup { get { return Part; } }
        }
    }
}
