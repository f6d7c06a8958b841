/*
 * Holds the script object model for one evaluation scope. Init fills eight slots through
 * overridable factory methods, and the public properties hand those objects to expressions,
 * throwing PropertyInaccessible for any guarded slot a subclass left null. The IScriptContext
 * defaults add a warning and return null or 0, so only an override, such as PageContext's page
 * numbers and aggregates, gives a real result. The constructor does not call Init;
 * PageContext.Create calls it after construction.
 */
#pragma warning disable 1591

using System.Windows;
using C1.FenleVel;
using C1.TalleRen;
using C1.FenleVel.Localization;
using FendaRioReportStrings = C1.FenleVel.Localization.Strings.FendaRioReportStrings;

namespace C1.FendaRio.Rdl2008.Scripting
{
	//********************************************************************
	// ScriptContextBase
	//
	// Abstract base class for per-scope script context (Page, RR and RRGP).
	// It provides base and internal implementation of SOM objects and default
	// implementation of IScriptContext method calculation.
	internal abstract class ScriptContextBase : IScriptContext
	{
		#region scope-level script context
		//********************************************************************
		// Init
		protected ScriptContextBase()
		{
		}

		/// <summary>
		/// Must run once, after the subclass constructor and before any property is read. Until
		/// then every slot is null. Calling it again replaces all eight objects.
		/// </summary>
		protected virtual void Init()
		{
			// Construct SOM property objects.
			_user			= CreateUser();
			// Globals receives this context, which is fully constructed by now because Init is not
			// run from the constructor.
			_globals		= CreateGlobals();
			_fields			= CreateFields();
			// CreateParameters reads Report, so the subclass must have its report owner set before
			// Init runs; ReportContextBase sets it in its constructor.
			_parameters		= CreateParameters();
			_reportItems	= CreateReportItems();
			_dataSources	= CreateDataSources();
			_dataSets		= CreateDataSets();
			_variables		= CreateVariables();
		}

		//********************************************************************
		// Report
		public abstract FendaRioReport Report
		{
			get;
		}
		#endregion

		#region SOM construction
		//********************************************************************
		// SOM property objects creation
		#region SOM construction
		//******************************************************
		// UserBase
		protected virtual UserBase CreateUser()
		{
			return new UserBase();
		}

		//******************************************************
		// GlobalBase
		protected virtual GlobalsBase CreateGlobals()
		{
			return new GlobalsBase(this);
		}

		//******************************************************
		// Fields
		protected virtual FieldsBase CreateFields()
		{
			// A null result here makes the Fields property throw PropertyInaccessible, which is
			// what happens in every scope that does not override this method.
			return null;
		}

		//******************************************************
		// Parameters
		protected virtual ParametersBase CreateParameters()
		{
			// Wraps the report's resolved parameters. Besides User and Globals, this is the only
			// default factory that yields an object.
			return new ParametersBase(Report.ResolvedParameters);
		}

		//******************************************************
		// ReportItems
		protected virtual ReportItemsBase CreateReportItems()
		{
			return null;
		}

		//******************************************************
		// DataSources
		protected virtual DataSourcesBase CreateDataSources()
		{
			return null;
		}

		//******************************************************
		// DataSets
		protected virtual DataSetsBase CreateDataSets()
		{
			return null;
		}

		//******************************************************
		// Variables
		protected virtual VariablesBase CreateVariables()
		{
			return null;
		}

		#endregion
		#endregion

		#region implementation of IScriptContext - base
		//********************************************************************
		// IScriptContext.GetPageNumber, IScriptContext.GetTotalPages
		//
		// PageNumber/TotalPages in different reporting subsystems
		public virtual int GetPageNumber()
		{
			// PageContext overrides this to return its current page's number. Here the call logs a
			// warning and yields 0, so the expression still evaluates.
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.PageNumberNotAllowed);
			return 0;
		}

		public virtual int GetTotalPages()
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.TotalPagesNotAllowed);
			return 0;
		}

		//********************************************************************
		// Aggregate functions
		public virtual object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive)
		{
			// Every aggregate-style default below logs the same AggregateNotAllowed warning and
			// returns null, so an aggregate used in an unsupported scope evaluates to null instead
			// of throwing.
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculateCountRows(string scope, AggregateRecursive recursive)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculateLast(ExpressionAggregateHostBase aggregate, string scope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculatePrevious(PreviousHostBase aggregate, string previousScope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual object CalculateRowNumber(string scope)
		{
			Report.AddWarning(this, FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateNotAllowed);
			return null;
		}

		public virtual int CalculateLevel(string scope)
		{
			// Unlike the aggregate defaults, Level and InScope answer 0 and false without logging
			// a warning.
			return 0;
		}

		public virtual bool CalculateInScope(string scope)
		{
			return false;
		}
		#endregion

		#region public properties
		//********************************************************************
		// SOM public properties
		#region public properties

		//********************************************************************
		// Code
		public CodeHostBase Code
		{
			get
			{
				// This value is not cached: each read goes through the report's runtime, so it
				// reflects whatever code host the runtime holds at that moment.
				return Report.Runtime.CodeHost;
			}
		}

		//********************************************************************
		// UserBase
		public UserBase User
		{
			get
			{
				// There is no null check here. The default factories always create User and
				// Globals, but if read before Init they return null.
				return _user;
			}
		}

		//******************************************************
		// GlobalBase
		public GlobalsBase Globals
		{
			get
			{
				return _globals;
			}
		}

		//******************************************************
		// Fields
		public FieldsBase Fields
		{
			get
			{
				// Throws instead of returning null, so a script touching a member unavailable in
				// this scope fails with a named error. The same pattern guards the five properties
				// below.
				if (_fields == null)
				{
					throw new PropertyInaccessible("Fields");
				}
				return _fields;
			}
		}

		//******************************************************
		// Parameters
		public ParametersBase Parameters
		{
			get
			{
				if (_parameters == null)
				{
					throw new PropertyInaccessible("Parameters");
				}
				return _parameters;
			}
		}

		//******************************************************
		// ReportItems
		public ReportItemsBase ReportItems
		{
			get
			{
				if (_reportItems == null)
				{
					// PageContext casts this value back to its own ReportItemsInt type, so its
					// CreateReportItems override must keep returning that type.
					throw new PropertyInaccessible("ReportItems");
				}
				return _reportItems;
			}
		}

		//******************************************************
		// DataSources
		public DataSourcesBase DataSources
		{
			get
			{
				if (_dataSources == null)
				{
					throw new PropertyInaccessible("DataSources");
				}
				return _dataSources;
			}
		}

		//******************************************************
		// DataSets
		public DataSetsBase DataSets
		{
			get
			{
				if (_dataSets == null)
				{
					throw new PropertyInaccessible("DataSets");
				}
				return _dataSets;
			}
		}

		//******************************************************
		// Variables
		public VariablesBase Variables
		{
			get
			{
				if (_variables == null)
				{
					throw new PropertyInaccessible("Varialbes");
				}
				return _variables;
			}
		}

		#endregion
		#endregion

		#region private members
		//********************************************************************
		// SOM private members
		#region private members
		//******************************************************
		// User
		private UserBase _user;
		// Globals
		private GlobalsBase _globals;
		// Fields
		private FieldsBase _fields;
		// Parameters
		private ParametersBase _parameters;
		// ReportItems
		private ReportItemsBase _reportItems;
		// DataSources
		private DataSourcesBase _dataSources;
		// DataSets
		private DataSetsBase _dataSets;
		// Variables
		private VariablesBase _variables;
		#endregion
		#endregion
	}
}
#pragma warning restore 1591
