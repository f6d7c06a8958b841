/*
 * Runs report expressions and scripts, passing failures to the report's error handler instead of
 * throwing. Names are resolved in a fixed order: recordset fields, report fields, sections, Page,
 * Pages, aggregate functions, Report, objects the application added, then the base engine. A
 * recordset column shadows a report field of the same name.
 */
#pragma warning disable 1591

using System;
using System.Globalization;
using System.Reflection;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen
{
	internal class ReportScript : ScriptEngine
	{
		internal const string STR_PAGESTAG = "{\b" + "Pages"+ "\b}";

		TalleRen _ownerReport;
		// objects the application added (TalleRen.AddScriptObject): they outlive the engine's Reset
		System.Collections.Hashtable _globals = new System.Collections.Hashtable();

		internal ReportScript(TalleRen r)
		{
			_ownerReport = r;
		}

		/// <summary>
		/// Empty input yields an empty string; a failure is reported and onError is returned.
		/// </summary>
		public object Evaluate(string expr, string onError)
		{
			if (expr == null || expr.Length == 0)
			{
				return string.Empty;
			}
			try
			{
				return base.Evaluate(expr);
			}
			catch (Exception ex)
			{
				string message = string.Format(CultureInfo.CurrentCulture, 
					"Expression '{0}': {1}", expr, ex.Message);
				ArgumentException newEx = new ArgumentException(message);
				_ownerReport.HandleError(newEx, false);
			}
			return onError;
		}

		public override object Evaluate(string expr)
		{
			// On failure, the expression text itself is returned.
			return Evaluate(expr, expr);

		}

		/// <summary>
		/// Errors are swallowed when fireOnError is false; otherwise a reflection wrapper is
		/// unwrapped so that the real cause is reported.
		/// </summary>
		public void Execute(string script, bool fireOnError)
		{
			if (script == null || script.Length == 0)
			{
				return;
			}
			try
			{
				base.Execute(script);
			}
			catch (Exception ex)
			{
				if (fireOnError)
				{
					if (ex is TargetInvocationException && ex.InnerException != null)
					{
						ex = ex.InnerException;
					}
					_ownerReport.HandleError(ex, false);
				}
			}
		}

		public override void Execute(string script)
		{
			Execute(script, true);
		}

		/// <summary>Adds an object that scripts see by name in every run of the report.</summary>
		internal void AddGlobalObject(string name, object value)
		{
			// Keys are lower-cased invariantly, so lookups ignore case and a later object under
			// the same name replaces the earlier one.
			_globals[name.ToLower(CultureInfo.InvariantCulture)] = value;
			AddScriptObject(name, value);
		}

		/// <summary>
		/// Aggregate names match case-insensitively, and each match yields a new aggregate object.
		/// </summary>
		static string[] agg = {
								  "avg", "count", "min", "max", "range", "stdev", "stdevp", "sum", "var", "varp"
							  };

		public override object GetObjectByName(string name)
		{
			// return the right object given its name
			if (_ownerReport == null)
			{
				return null;
			}
			// Assumes the report always has a data source; only its recordset may be missing.
			DataSource ds = _ownerReport.DataSourceValue;

			// else, try underlying recordset
			ITalleRenRecordset rs = ds.Recordset as ITalleRenRecordset;
			if (rs != null)
			{
				string[] rsNames = rs.GetFieldNames();
				for (int i = 0; i < rsNames.Length; i++)
				{
					if (C1.Win.TalleRen.Util.Misc.BracketEqual(name, rsNames[i]))
					{
						// fields from the recordset source
						return new ScriptObjectDBField(ds, i);
					}
				}
			}

			// then, try fields
			for (int i = 0; i < _ownerReport.FieldList.Count; i++)
			{
				Field f = (Field)_ownerReport.FieldList[i];
				if (C1.Win.TalleRen.Util.Misc.BracketEqual(name, f._name))
				{
					return f;
				}
			}

			// then, sections
			for (int i = 0; i < _ownerReport.SectionList.Count; i++)
			{
				Section s = (Section)_ownerReport.SectionList[i];
				if (C1.Win.TalleRen.Util.Misc.BracketEqual(name, s.name))
				{
					return s;
				}
			}

			// other special cases
			if (string.Compare(name, "Page", true, CultureInfo.CurrentCulture) == 0)
			{
				return new PageObjectField(_ownerReport);
			}
			if (string.Compare(name, "Pages", true, CultureInfo.CurrentCulture) == 0)
			{
				// return a pages tag to be resolved by the caller
				return STR_PAGESTAG;
			}
			// try the special aggregate functions
			for (int i = 0; i < agg.Length; i++)
			{
				if (string.Compare(name, agg[i], true, CultureInfo.CurrentCulture) == 0)
				{
					return new ScriptObjectAggregate(_ownerReport, agg[i]);
				}
			}
			if (string.Compare(name, "Report", true, CultureInfo.CurrentCulture) == 0)
			{
				return _ownerReport;
			}
			if (_globals.Contains(name.ToLower(CultureInfo.InvariantCulture)))
			{
				return _globals[name.ToLower(CultureInfo.InvariantCulture)];
			}

			// not found: pass to base object
			return base.GetObjectByName(name);
		}
	}
}
