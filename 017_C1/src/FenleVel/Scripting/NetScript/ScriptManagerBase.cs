using System;
using C1.FenleVel.DataBinding;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.CodeDom;
using C1.FenleVel.DataBinding.AggregateFunctions;
using Microsoft.VisualBasic;
using Strings = C1.FenleVel.Localization.Strings; // the engine's texts (Microsoft.VisualBasic has a Strings module)

namespace C1.FenleVel.Scripting.NetScript
{
    /// <summary>
    /// This class should never be used in user code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ScriptManagerBase<TContext>
        where TContext:IScriptContext
    {
        private const string c_Namespace = "C1.FenleVel.Scripting.Temp";
        private const string c_ClassName = "Script";

        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract System.Type GetScriptObjectType();
        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract void BuildScriptObject(CodeTypeDeclaration ctd, string script);

        /// <summary>
        /// Resolves an assembly reference to a path the compiler can open. The order is rooted
        /// path, then a file next to this assembly, then an already loaded assembly whose simple
        /// name matches, then a partial-name load. If every step fails, the name is returned
        /// unchanged and the compiler reports the error.
        /// </summary>
        private static string GetFullAssemblyPath(string assemblyFileName)
        {
            // If we receive a rooted full path to the assembly, return it.
            if (Path.IsPathRooted(assemblyFileName))
            {
                return assemblyFileName;
            }
            // Check if the assembly lies next to this assembly.
            string tdfsAssemblyPath = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                assemblyFileName
                );
            if (System.IO.File.Exists(tdfsAssemblyPath))
            {
                return tdfsAssemblyPath;
            }
            // Lastly, look among the loaded assemblies, then load by partial name.
            tdfsAssemblyPath = System.IO.Path.GetFileNameWithoutExtension(Path.GetFileName(assemblyFileName));
            foreach (Assembly assm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // This is a case-insensitive comparison, so loaded assemblies match regardless of
                // the casing used in the document.
                if (string.Compare(assm.GetName().Name, tdfsAssemblyPath, true) != 0)
                {
                    continue;
                }
                return assm.Location;
            }
            try
            {
                // If the load throws or returns null, the catch falls back to the name as given.
                Assembly assemblyFromPartialName = Assembly.LoadWithPartialName(tdfsAssemblyPath);
                return assemblyFromPartialName.Location;
            }
            catch
            {
                return assemblyFileName;
            }
        }

        /// <summary>
        /// Create CodeProvider object based on specified document.
        /// </summary>
        /// <param name="context">Script context whose document defines the script language.</param>
        /// <returns>Object instance compatible to <see cref="CodeDomProvider"/> type
        /// or null if document does not use scripting.</returns>
        protected static CodeDomProvider CreateCodeProvider(TContext context)
        {
            // Any language other than VB or C# yields null, and the caller must not compile with
            // it.
            switch (context.Document.ScriptingOptions.Language)
            {
                case ScriptLanguageEnum.VB:
                    return new VBCodeProvider();
                case ScriptLanguageEnum.CSharp:
                    return new Microsoft.CSharp.CSharpCodeProvider();

            }
            return null;
        }

        /// <summary>
        /// This is a cache of compiled script objects, shared across documents. An entry is reused
        /// only when both the script text and the scripting options match. Access goes through the
        /// lock on Objects.
        /// </summary>
        private List<ScriptObjectBase> _objects = new List<ScriptObjectBase>();

        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual ScriptObjectBase FindScriptObject(TContext context, string script)
        {
            ScriptingOptions so = context.Document.ScriptingOptions;
            foreach (ScriptObjectBase s in Objects)
            {
                if (s.Script == script &&
                    CompareScriptingOptions(s, so))
                {
                    return s;
                }
            }
            return null;
        }


        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual ScriptObjectBase CreateScriptObject(TContext context, string script, out string errorMessage)
        {
            ScriptingOptions so = context.Document.ScriptingOptions;
            // Create a CodeCompileUnit object
            CodeCompileUnit compileUnit = new CodeCompileUnit();

            // Let it know we reference this assembly
            compileUnit.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);

            // Reference the external assemblies as well
            foreach (string externalAssembly in so.ExternalAssemblies)
            {
                compileUnit.ReferencedAssemblies.Add(GetFullAssemblyPath(externalAssembly));
            }

            // The compile unit needs a namespace declaration
            CodeNamespace codeNamespace = new CodeNamespace(c_Namespace);
            compileUnit.Namespaces.Add(codeNamespace);

            // As well as the required import statements
            foreach (string import in so.Namespaces)
            {
                codeNamespace.Imports.Add(new CodeNamespaceImport(import));
            }

            // The namespace declaration needs a type declaration
            CodeTypeDeclaration class1 = new CodeTypeDeclaration(c_ClassName);
            class1.Attributes = MemberAttributes.Public;
            class1.IsClass = true;
            // The generated type must derive from ScriptObjectBase, or the cast after compilation
            // throws.
            class1.BaseTypes.Add(GetScriptObjectType());
            codeNamespace.Types.Add(class1);

            // The derived class adds the members that carry the script. It must not rename the
            // class or move the namespace, because the type is looked up by the fixed full name
            // after compiling.
            BuildScriptObject(class1, script);

            CompilerParameters cp = new CompilerParameters();

            // The assembly is kept in memory only, with no file on disk. Each distinct script
            // therefore loads a new assembly that stays for the life of the AppDomain, which is
            // one reason results are cached.
            cp.GenerateInMemory = true;

            // Generate a class library instead of 
            // an executable.
            cp.GenerateExecutable = false;

            // Don't set a main entry point,
            // since this is a class library.

            // Set whether to include debug information
            cp.IncludeDebugInformation = false;

            // Create the code provider.
            CodeDomProvider cdp = CreateCodeProvider(context);

            // Compile
            CompilerResults cr = cdp.CompileAssemblyFromDom(cp, compileUnit);

            // Check for compilation errors
            if (cr.Errors.HasErrors)
            {
                // Concatenate the errors, not the warnings, with a new line.
                StringBuilder sbErr = new StringBuilder();
                foreach (CompilerError err in cr.Errors)
                {
                    if (err.IsWarning)
                        continue;
                    if (sbErr.Length > 0)
                        sbErr.Append("\r\n");  //newline
                    sbErr.Append(err.ErrorText);
                }

                errorMessage = sbErr.ToString();
                return null;
            }

            // Create the compiled assembly instance.
            ScriptObjectBase s = (ScriptObjectBase)Activator.CreateInstance(cr.CompiledAssembly.GetType(c_Namespace + "." + c_ClassName));
            s.Script = script;
            // Options that would not be serialized are stored as null, not as an empty array.
            // CompareScriptingOptions relies on this: a null array matches only options that also
            // would not serialize.
            if (so.ShouldSerializeNamespaces())
            {
                s.Namespaces = Utils.StringCollectionToArray(so.Namespaces);
            }
            else
            {
                s.Namespaces = null;
            }
            if (so.ShouldSerializeExternalAssemblies())
            {
                s.ExternalAssemblies = Utils.StringCollectionToArray(so.ExternalAssemblies);
            }
            else
            {
                s.ExternalAssemblies = null;
            }
            errorMessage = null;
            return s;
        }

        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ScriptObjectBase GetScriptObject(TContext context, string script, out string errorMessage)
        {
            errorMessage = null;
            ScriptObjectBase so;
            lock (Objects)
            {
                so = FindScriptObject(context, script);

                if (so != null)
                {
                    return so;
                }
            }
            // A failed compile is not cached, so the same faulty script is compiled again on every
            // call.
            so = CreateScriptObject(context, script, out errorMessage);
            if (so == null)
            {
                return null;
            }
            lock (Objects)
            {
                Objects.Add(so);
            }
            return so;
        }

        /// <summary>
        /// This method should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected static bool CompareScriptingOptions(ScriptObjectBase so, ScriptingOptions scriptingOptions)
        {
            return
                ((so.Namespaces == null && !scriptingOptions.ShouldSerializeNamespaces()) || Utils.CompareStringCollectionAndArray(scriptingOptions.Namespaces, so.Namespaces)) &&
                ((so.ExternalAssemblies == null && !scriptingOptions.ShouldSerializeExternalAssemblies()) || Utils.CompareStringCollectionAndArray(scriptingOptions.ExternalAssemblies, so.ExternalAssemblies));
        }

        /// <summary>
        /// This field should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected List<ScriptObjectBase> Objects
        {
            get { return _objects; }
        }

        /// <summary>
        /// This class should never be used in user code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract class ScriptObjectBase : IDataBindingOwner
        {
            internal TContext Context;
            internal string Script;
            internal string[] Namespaces;
            internal string[] ExternalAssemblies;
            /// <summary>
            /// This is a flag set that starts as NotInitialized. Page and UsageInfo OR their bits
            /// in as they are read, and the caller decides what to reset.
            /// </summary>
            internal DependenciesEnum Dependencies = DependenciesEnum.NotInitialized;

            /// <summary>
            /// Constructor.
            /// </summary>
            public ScriptObjectBase()
            {
                this._globals = new GlobalsCollection(this);
                this._user = new UserCollection(this);
            }

            /// <summary>
            /// Binds the data set through a temporary C1DataBinding owned by this script object.
            /// IDataBindingOwner.GetParentDataBinding returns null for it, so the handler has no
            /// parent chain.
            /// </summary>
            private IDataHandler CreateDataSetDataHandler(DataSet dataSet)
            {
                C1DataBinding temp = new C1DataBinding(this);
                temp.DataSource = dataSet;
                return temp.DataHandler;
            }

            /// <summary>
            /// Finds the data to aggregate over. An empty scope means the active binding. Without
            /// an active binding, the only data set is used, and with zero or several data sets a
            /// warning is added. A named scope first searches the active binding and its parents by
            /// name, ignoring case, and then the data sets by name. It returns null with a warning
            /// when nothing matches.
            /// </summary>
            private IDataHandler GetDataHandler(string scope)
            {
                if (string.IsNullOrEmpty(scope))
                {
                    C1DataBinding db1 = Context.GetActiveDataBinding();
                    if (db1 != null)
                    {
                        return db1.DataHandler;
                    }
                    if (this.Context.Document.DataSchema.DataSets.Count != 1)
                    {
                        Context.Document.AddWarning(GenerateErrorEnum.DataBinding, Context as IDocumentLocation, 
                            Strings.Aggregate.Errors.AggregateWithUnknownScope);
                        return null;
                    }
                    return CreateDataSetDataHandler(this.Context.Document.DataSchema.DataSets[0]);
                }

                C1DataBinding db = Context.GetActiveDataBinding();
                while (db != null && string.Compare(db.Name, scope, true) != 0)
                {
                    db = db.Parent;
                }
                if (db != null)
                {
                    return db.DataHandler;
                }

                DataSet ds = Context.Document.DataSchema.DataSets[scope];
                if (ds == null)
                {
                    Context.Document.AddWarning(GenerateErrorEnum.DataBinding, Context as IDocumentLocation,
                            Strings.Aggregate.Errors.AggregateWithUnknownScope);
                    return null;
                }
                return CreateDataSetDataHandler(ds);
            }

            /// <summary>
            /// Evaluates one expression against a row's context. A failed evaluation adds a warning
            /// and yields null, which the aggregate then treats like any other null value.
            /// </summary>
            private object CalculateExpression(IScriptContext context, string expression)
            {
                object value;
                DependenciesEnum dependencies;
                if (Context.Document.ScriptEngine.Calculate(expression, context, out value, out dependencies))
                {
                    return value;
                }
                Context.Document.AddWarning(GenerateErrorEnum.DataBinding, Context as IDocumentLocation, 
                    string.Format(Strings.Aggregate.Errors.InvalidAggregateExpression, expression));
                return null;
            }

            /// <summary>
            /// True for an ungrouped binding that is not owned by this script object. Such a
            /// binding is aggregated over only its current row, without enumerating. Handlers made
            /// by CreateDataSetDataHandler are owned by this object, so they are always enumerated.
            /// </summary>
            private bool IsOneRowGroupDataHandler(IDataHandler dataHandler)
            {
                return dataHandler.Owner.Grouping.Expressions.Count <= 0 && !object.ReferenceEquals(dataHandler.Owner.Owner, this);
            }

            /// <summary>
            /// Feeds the expression's value for each row or group of the scope into func and
            /// returns its result. When the scope cannot be found, the result is 0. The handler's
            /// position is always restored afterwards: a handler that was already enumerating goes
            /// back to its saved position, and one that was not has its enumeration ended. Without
            /// this, evaluating an aggregate would move the report's current row. The recursive
            /// argument is not read here.
            /// </summary>
            private object CalculateAggregate(string expression, string scope, AggregateCalculateModeEnum recursive, AggFuncBase func, bool ignoreNullValues)
            {
                IDataHandler dataHandler = this.GetDataHandler(scope);
                if (dataHandler == null)
                {
                    return 0;
                }

                // This is a single-row case. The aggregate sees exactly one value, so for example
                // Count gives 1 or 0 and Sum gives that value.
                if (IsOneRowGroupDataHandler(dataHandler))
                {
                    func.Reset();
                    object value = this.CalculateExpression(dataHandler.Owner, expression);
                    func.Iterate(value, ignoreNullValues);
                    return func.GetValue();
                }

                DataHandlerPosition initPosition;
                // An enumeration in progress must be saved and rewound to the start. Starting a
                // new enumeration is only valid when none is running.
                if (dataHandler.DataEnumerationStarted)
                {
                    initPosition = dataHandler.GetPosition();
                    // With grouping defined, the loop walks groups, not rows, so each group
                    // contributes one value.
                    if (dataHandler.Owner.Grouping.Defined)
                    {
                        dataHandler.GroupFirst();
                    }
                    else
                    {
                        dataHandler.First();
                    }
                }
                else
                {
                    initPosition = null;
                    dataHandler.BeginDataEnumeration();
                }

                try
                {
                    func.Reset();
                    // The rewind or BeginDataEnumeration leaves the handler before the first item,
                    // so MoveNext must be called before reading the first value.
                    while (dataHandler.Owner.Grouping.Defined ? dataHandler.GroupMoveNext() : dataHandler.MoveNext())
                    {
                        object value = this.CalculateExpression(dataHandler.Owner, expression);
                        func.Iterate(value, ignoreNullValues);
                    }
                    return func.GetValue();
                }
                finally
                {
                    // A null initPosition marks an enumeration that this method started itself, so
                    // it ends it and does not restore a position.
                    if (initPosition != null)
                    {
                        dataHandler.SetPosition(initPosition);
                    }
                    else
                    {
                        dataHandler.EndDataEnumeration();
                    }
                }
            }

            #region Script constants

            /// <summary>
            /// This field should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected const AggregateCalculateModeEnum Recursive = AggregateCalculateModeEnum.Recursive;

            /// <summary>
            /// This field should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected const AggregateCalculateModeEnum Simple = AggregateCalculateModeEnum.Simple;
            #endregion

            #region Script script properties

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected C1PrintDocument Document
            {
                get
                {
                    return Context.Document;
                }
            }

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected TagCollection Tags
            {
                get { return Document.Tags; }
            }

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected C1Page Page
            {
                get
                {
                    // The flag is set before the null check. A script that fails for lack of a
                    // page is still recorded as depending on the page, so it can be re-evaluated
                    // once pages exist.
                    Dependencies |= DependenciesEnum.DependsOnPage;
                    var page = Context.Page;
                    if (page == null)
                    {
                        throw new ScriptEngineBase.PageNotAvailableException();
                    }
                    return page;
                }
            }

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected UsageInfo UsageInfo
            {
                // The dependency is recorded even when the exception follows. Usage info is only
                // readable after generation has finished.
                get { Dependencies |= DependenciesEnum.DependsOnUsageInfo;
                if (Context.Document.IsGenerating)
                {
                    throw new ScriptEngineBase.UsageInfoNotAvailableException();
                }
                return Context.Document.UsageInfo; }
            }
            #endregion

            #region Script script collections

            /// <summary>
            /// This class should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected abstract class ScriptCollection
            {
                /// <summary>
                /// This is the script object the indexer passes to GetValue. Values are read on
                /// each access and never stored.
                /// </summary>
                ScriptObjectBase _owner;

                /// <summary>
                /// Constructor.
                /// </summary>
                /// <param name="owner">Owner object</param>
                public ScriptCollection(ScriptObjectBase owner)
                {
                    _owner = owner;
                }

                /// <summary>
                /// This method should never be used in user code.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected virtual object GetValue(ScriptObjectBase owner, string name)
                {
                    return null;
                }

                /// <summary>
                /// This indexer should never be used in user code.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                public object this[string name]
                {
                    get { return GetValue(this._owner, name); }
                }
            }

            /// <summary>
            /// This class should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected class GlobalsCollection : ScriptCollection
            {
                /// <summary>
                /// Constructor.
                /// </summary>
                /// <param name="owner">Owner object</param>
                public GlobalsCollection(ScriptObjectBase owner)
                    :
                    base(owner)
                { }

                /// <summary>
                /// This method should never be used in user code.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected override object GetValue(ScriptObjectBase owner, string name)
                {
                    // Names are matched case-sensitively. PageNumber and TotalPages throw while no
                    // page is available, and ExecutionTime throws during generation, through the
                    // owner's properties.
                    switch (name)
                    {
                        case "PageNumber":
                            return owner.Page.PageNo;
                        case "TotalPages":
                            return owner.Page.PageCount;
                        case "ExecutionTime":
                            return owner.UsageInfo.GeneratedDateTime;
                        case "ReportServerUrl":
                            return string.Empty;
                        case "ReportFolder":
                            return string.Empty;
                        case "ReportName":
                            return string.Empty;

                    }
                    return base.GetValue(owner, name);
                }
            }
            private GlobalsCollection _globals;

            /// <summary>
            /// This class should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected class UserCollection : ScriptCollection
            {
                /// <summary>
                /// Constructor.
                /// </summary>
                /// <param name="owner">Owner object</param>
                public UserCollection(ScriptObjectBase owner)
                    :
                    base(owner)
                {
                }
                /// <summary>
                /// This method should never be used in user code.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected override object GetValue(ScriptObjectBase owner, string name)
                {
                    switch (name)
                    {
                        case "UserID":
                            return Environment.UserDomainName + '\\' + Environment.UserName;
                        case "Language":
                            return System.Globalization.CultureInfo.CurrentCulture.ToString();
                    }
                    return base.GetValue(owner, name);
                }
            }
            private UserCollection _user;

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected GlobalsCollection Globals
            {
                get { return _globals; }
            }

            /// <summary>
            /// This property should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected UserCollection User
            {
                get { return _user; }
            }
            #endregion

            #region aggregate functions

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Sum(string expression)
            {
                // All aggregate overloads default to an empty scope and Simple mode. Simple and
                // Recursive are passed through, but CalculateAggregate does not read the mode.
                return Sum(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Sum(string expression, string scope)
            {
                return Sum(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Sum(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                // A null result, for example when no value is counted, is converted by AsNumber. A
                // missing scope gives 0.
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggSum(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Avg(string expression)
            {
                return Avg(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Avg(string expression, string scope)
            {
                return Avg(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Avg(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggAverage(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Max(string expression)
            {
                return Max(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Max(string expression, string scope)
            {
                return Max(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Max(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggMax(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Min(string expression)
            {
                return Min(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Min(string expression, string scope)
            {
                return Min(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Min(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggMin(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Count(string expression)
            {
                return Count(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Count(string expression, string scope)
            {
                return Count(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Count(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggCount(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountDistinct(string expression)
            {
                return CountDistinct(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountDistinct(string expression, string scope)
            {
                return CountDistinct(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountDistinct(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggCountDistinct(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountRows(string expression)
            {
                return CountRows(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountRows(string expression, string scope)
            {
                return CountRows(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double CountRows(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                // CountRows passes false for ignoreNullValues, so rows whose expression is null
                // still count. Count passes true and skips them.
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggCount(), false));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDev(string expression)
            {
                return StDev(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDev(string expression, string scope)
            {
                return StDev(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDev(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggStDev(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDevP(string expression)
            {
                return StDevP(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDevP(string expression, string scope)
            {
                return StDevP(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double StDevP(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggStDevP(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Var(string expression)
            {
                return Var(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Var(string expression, string scope)
            {
                return Var(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double Var(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggVar(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double VarP(string expression)
            {
                return VarP(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double VarP(string expression, string scope)
            {
                return VarP(expression, scope, AggregateCalculateModeEnum.Simple);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected double VarP(string expression, string scope, AggregateCalculateModeEnum calculateMode)
            {
                return Utils.AsNumber(CalculateAggregate(expression, scope, calculateMode, new AggVarP(), true));
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object First(string expression)
            {
                return First(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object First(string expression, string scope)
            {
                return CalculateAggregate(expression, scope, AggregateCalculateModeEnum.Simple, new AggFirst(), true);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object Last(string expression)
            {
                return Last(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object Last(string expression, string scope)
            {
                return CalculateAggregate(expression, scope, AggregateCalculateModeEnum.Simple, new AggLast(), true);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object Previous(string expression)
            {
                return Previous(expression, null);
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object Previous(string expression, string previousScope)
            {
                Context.Document.AddWarning(GenerateErrorEnum.DataBinding, Context as IDocumentLocation, 
                    "Aggregate function Previous() is not implemented.");
                return null;
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object RunningValue(string expression, AggregateFuncEnum func, string scope)
            {
                Context.Document.AddWarning(GenerateErrorEnum.DataBinding, Context as IDocumentLocation, 
                    "Aggregate function RunningValue() is not implemented.");
                return null;
            }

            /// <summary>
            /// Rewinds every handler and moves each one, outermost first, onto its first row. Index
            /// 0 is the innermost binding and the last index is the outermost. It returns false
            /// when any level has no row at all, given the outer rows.
            /// </summary>
            private bool First(List<IDataHandler> dataHandlers)
            {
                for (int i = dataHandlers.Count - 1; i >= 0; i--)
                {
                    dataHandlers[i].First();
                }
                for (int i = dataHandlers.Count - 1; i >= 0; i--)
                {
                    if (!MoveNext(dataHandlers, i))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Advances level i like an odometer digit. When level i runs out, the next outer level
            /// is advanced and level i is rewound and advanced again. This repeats while level i is
            /// empty for that outer row. It returns false once the outermost level runs out. For
            /// example, with outer rows A and B of 3 inner rows each, the order is A1, A2, A3, B1,
            /// B2, B3.
            /// </summary>
            private bool MoveNext(List<IDataHandler> dataHandlers, int i)
            {
                while (true)
                {
                    if (dataHandlers[i].MoveNext())
                    {
                        return true;
                    }
                    if (i >= dataHandlers.Count - 1)
                    {
                        return false;
                    }
                    if (!MoveNext(dataHandlers, i + 1))
                    {
                        return false;
                    }
                    dataHandlers[i].First();
                }
            }

            /// <summary>
            /// This is true only when every level is at exactly the position saved on entry.
            /// positions[i] belongs to dataHandlers[i].
            /// </summary>
            private bool CheckPosition(List<IDataHandler> dataHandlers, List<DataHandlerPosition> positions)
            {
                for (int i = 0; i < dataHandlers.Count; i++)
                {
                    if (!dataHandlers[i].GetPosition().Equals(positions[i]))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected object RowNumber(string scope)
            {
                C1DataBinding db = Context.GetActiveDataBinding();
                if (db == null)
                {
                    return null;
                }

                List<IDataHandler> dataHandlers = new List<IDataHandler>();

                // An empty scope, or the active binding's own name compared case-sensitively here,
                // always yields 1 without enumerating.
                if (string.IsNullOrEmpty(scope) || string.Compare(db.Name, scope) == 0)
                {
                    return 1;
                }

                // A data set name takes in the whole chain up to the root binding. Any other name
                // takes the bindings below the named one, not including it, and null comes back
                // when no parent has that name.
                if (Document.DataSchema.DataSets.IndexByName(scope) != -1)
                {
                    while (db != null)
                    {
                        dataHandlers.Add(db.DataHandler);
                        db = db.Parent;
                    }
                }
                else
                {
                    do
                    {
                        dataHandlers.Add(db.DataHandler);
                        db = db.Parent;
                    }
                    while (db != null && string.Compare(db.Name, scope, true) != 0);

                    if (db == null)
                    {
                        return null;
                    }
                }

                // Positions are saved before First moves the handlers. They serve both as the
                // target row and for the restore in finally.
                List<DataHandlerPosition> positions = new List<DataHandlerPosition>();
                foreach (IDataHandler dataHandler in dataHandlers)
                {
                    positions.Add(dataHandler.GetPosition());
                }

                try
                {
                    if (!First(dataHandlers))
                    {
                        return null;
                    }
                    int rowNumber = 1;
                    // In the example above, a current position of B1 returns 4.
                    do
                    {
                        if (CheckPosition(dataHandlers, positions))
                        {
                            return rowNumber;
                        }
                        rowNumber++;
                    }
                    while (MoveNext(dataHandlers, 0));
                    return null;
                }
                finally
                {
                    // Positions are restored outermost first, so each inner handler is set after
                    // its parent is back on its own row.
                    for (int i = dataHandlers.Count - 1; i >= 0; i--)
                    {
                        dataHandlers[i].SetPosition(positions[i]);
                    }
                }
            }

            #endregion

            #region IDataBinding Members

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            C1PrintDocument IDataBindingOwner.GetDocument()
            {
                return Context.Document;
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            C1DataBinding IDataBindingOwner.GetParentDataBinding(C1DataBinding child)
            {
                // Returning null leaves bindings created by this object, for data-set scopes,
                // without a parent. Their enumeration is then independent of the report's current
                // rows.
                return null;
            }

            /// <summary>
            /// This method should never be used in user code.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            IDocumentLocation IDataBindingOwner.GetDocumentLocation()
            {
                return Context as IDocumentLocation;
            }

            #endregion

        }
    }
}
