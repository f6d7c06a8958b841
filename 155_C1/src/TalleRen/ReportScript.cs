/*
 * Evaluates expressions and runs scripts for one report, resolving names through a caller-supplied
 * context, the report's recordset fields, fields, sections and groups, built-in page and aggregate
 * objects, and then parent reports, before falling back to the base engine. Evaluate and Execute
 * swap in the given context and restore the previous one in finally, so nested calls each see
 * their own context. Exceptions are not rethrown; they are reported through the owning report's
 * error event. The small classes at the end are the objects that name lookup returns: page number,
 * group page counts, database field values and aggregates that scan the data source.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using C1.FenleVel;
using C1.TalleRen.Util;
using C1.TalleRen.Util.ScriptEngine;

namespace C1.TalleRen
{
	internal class ReportScript : ScriptEngine
	{
		/// <summary>
		/// Returned for the name "Pages" and registered in the layout's overlay replacements with
		/// "?" as its value.
		/// </summary>
		internal const string STR_PAGESTAG = "#\u0008Pages\u0008#";

		private TalleRen _ownerReport;
		private IReportScriptContext _context;

		internal ReportScript(TalleRen r)
		{
			_ownerReport = r;
		}

		//For expression engine
		public object Evaluate(string expr, string onError, IReportScriptContext context)
		{
			// An empty or null expression yields an empty string without reaching the engine.
			if (expr == null || expr.Length == 0) return string.Empty;
		
			IReportScriptContext originalContext = this._context;
			this._context = context;
		
			try
			{
				return base.Evaluate(expr);
			}
			catch (Exception e)
			{
				// The error is fatal if any report from this one up through its parents does not
				// ignore script errors; a child that ignores errors under a parent that does not
				// still gives a fatal error.
				bool fatal = false;
				for (TalleRen report = _ownerReport; report != null; report = report.ParentReport)
				{
					if (!report.IgnoreScriptErrors)
					{
						fatal = true;
						break;
					}
				}
				// The original exception is replaced by an ArgumentException whose message
				// includes the expression text.
				e = new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Expression '{0}': {1}", expr, e.Message));
				_ownerReport.FireReportError(e, fatal);
			}
			finally
			{
				this._context	= originalContext;
			}
		
			// Reached only after an exception; the single-argument overload passes the expression
			// itself, so a failing expression evaluates to its own text.
			return onError;
		}

		public override bool CacheUserObjects
		{
			get 
			{
				// While a context is set, user objects are not cached, and IgnoreCachedObject
				// reports every name the context defines.
				if(this._context != null) 
					return false; //Don't cache user objects if ReportScriptContext is set.

				return base.CacheUserObjects;
			}
		}

		public override bool IgnoreCachedObject(string name)
		{
			if(this._context != null) 
				return _context.IsNameDefined(name);

			return base.IgnoreCachedObject(name);
		}

		public object Evaluate( string expr, string onError)
		{
			return Evaluate(expr, onError, null);
		}

		public override object Evaluate( string expr)
		{
			return Evaluate(expr, expr);
		}

		//For script engine
		public void Execute(Script script, bool fireOnError, IReportScriptContext context)
		{
			if (script.Expression == null || script.Expression.Length == 0) return;

			IReportScriptContext originalContext = this._context;
			this._context = context;

			try
			{
				base.Execute(script);
			}
			catch(Exception e)
			{
				if (fireOnError)
				{
					// Unwraps reflection invocation errors so the reported exception is the one
					// thrown by the invoked code.
					if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
					// Unlike Evaluate, fatality here depends only on this report's setting, not on
					// its parents.
					_ownerReport.FireReportError(e, !_ownerReport.IgnoreScriptErrors);
				}
			}
			finally
			{
				this._context = originalContext;
			}
		}

		public void Execute(string expression, bool fireOnError)
		{
			Execute(new Script(expression), fireOnError, null);
		}

		public void Execute(Script script, bool fireOnError)
		{
			Execute(script, fireOnError, null);
		}

		public override void Execute(Script script)
		{
			Execute(script, true);
		}

		/// <summary>
		/// Aggregate names recognised by GetObjectByName, compared case-insensitively.
		/// </summary>
		static string[] agg = new string[] {"avg", "count", "countdistinct", "min", "max", "range", "stdev", "stdevp", "sum", "var", "varp"};

		/// <summary>
		/// The first match wins in this order, so a recordset field named "Sum" hides the sum
		/// aggregate, and a report field hides a section of the same name.
		/// </summary>
		public override object GetObjectByName(string name)
		{
			if(_context != null && _context.IsNameDefined(name)) 
			{
				object obj = _context.GetObjectByName(name);
				// A context name that resolves to null falls through to the remaining lookups.
				if (obj != null) return obj;
			}
			
			if (_ownerReport == null) 
				return null;

			DataSource ds = _ownerReport._dataSource;
		
			ITalleRenRecordset rs = ds.Recordset as ITalleRenRecordset;
			if (rs != null)
			{
				string[] names = rs.GetFieldNames();
				for (int i = 0; i < names.Length; ++i) 
				{
					// Returns a wrapper holding only the field index, so each read of its Value
					// gives the field on the record current at that time.
					if (Misc.BracketEqual(name, names[i])) return new ScriptObjectDBField(ds, i);
				}
			}
		
			foreach (Field field in _ownerReport._fields)
			{
				if (Misc.BracketEqual(name, field.Name)) return field;
			}
		
			foreach (Section s in _ownerReport._sections)
			{
				if (Misc.BracketEqual(name, s.Name)) return s;
			}
		
			foreach (Group g in _ownerReport._groups)
			{
				if (Misc.BracketEqual(name, g.Name)) return g;
			}

			if (string.Compare(name, "Page", true) == 0)
			{
				return new ScriptObjectPageField(_ownerReport);
			}

			if (string.Compare(name, "Pages", true) == 0)
			{
				string tag = STR_PAGESTAG;
				_ownerReport.GetLayout()._overlayReplacements[tag] = "?";
				return tag;
			}

			if (string.Compare(name, "GroupPage", true) == 0)
			{
				return new ScriptObjectGroupPageField(_ownerReport, false);
			}

			if (string.Compare(name, "GroupPages", true) == 0)
			{
				return new ScriptObjectGroupPageField(_ownerReport, true);
			}
		
			for (int i = 0; i < agg.Length; ++i)
			{
				if (string.Compare(name, agg[i], true) == 0) return new ScriptObjectAggregate(_ownerReport, agg[i]);
			}

			if (string.Compare(name, "Report", true) == 0)
			{
				return _ownerReport;
			}

			// A parent that does not expose its objects is skipped, but its own ancestors are
			// still searched.
			for (TalleRen report = _ownerReport.ParentReport; report != null; report = report.ParentReport)
			{
				if (report.ExposeScriptObjects)
				{
					object obj = report._script.GetObjectByName(name);
					if (obj != null) return obj;
				}
			}

			return base.GetObjectByName(name);
		}

		public TalleRen OwnerReport
		{
			get { return _ownerReport; }
		}
	}

	[System.Reflection.Obfuscation(ApplyToMembers=true, Exclude=true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ScriptObjectPageField
	{
		internal TalleRen _ownerReport;

		internal ScriptObjectPageField(TalleRen report)
		{
			_ownerReport = report;
		}

		public object Value
		{
			get
			{
				return _ownerReport.Page;
			}
			set
			{
				// The value is converted to a number and truncated; for example 3.7 sets page 3.
				int page = (int)(double)C1.TalleRen.Util.ScriptEngine.ScriptEngine.CastNumber(value);
				_ownerReport.Page = page;
			}
		}
	}

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ScriptObjectGroupPageField
	{
		internal TalleRen _ownerReport;
		internal bool _count;

		internal ScriptObjectGroupPageField(TalleRen report, bool count)
		{
			_ownerReport = report;
			_count = count;
		}

		/// <summary>
		/// The argument may evaluate to a Group, a group name string or a numeric group index.
		/// </summary>
		public object Value(Expression expr)
		{
			object obj = expr.Evaluate();
			Group group = obj as Group;
			if (group == null && obj is string) group = _ownerReport.Groups[(string)obj];
			if (group == null && obj is double) group = _ownerReport.Groups[(int)(double)obj];
			
			if (_count)
			{
				string tag = _ownerReport.GetHashCode().ToString("x");
				// The placeholder combines the pages tag, the group index, the index of the
				// group's last page count and the report's hash in hex; for group 2 with three
				// page counts it ends in "2,2" followed by the tag.
				string repstring = "#\u0008Pages\u0008#" + string.Format("\u0008{0},{1}\u0008#_" + tag, group._index, group._pageCounts.Count - 1);

				// Assign placeholders to layouts
				_ownerReport.GetLayout()._overlayReplacements[repstring] = "?";
				// A subreport registers the placeholder in both the layout from GetLayout and its
				// own Layout.
				if (_ownerReport.IsSubreport())
					_ownerReport.Layout._overlayReplacements[repstring] = "?";

				return repstring;
			}
			else
			{
				// The last recorded page count, or 1 if none has been recorded yet.
				ArrayList a = group._pageCounts;
				if (a.Count > 0)
					return a[a.Count - 1];
				return 1;
			}
		}
	}

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ScriptObjectDBField
	{
		internal DataSource _ds;
		internal int _fieldIndex;

		internal ScriptObjectDBField(DataSource ds, int fieldIndex)
		{
			_ds = ds;
			_fieldIndex = fieldIndex;
		}

		public object Value
		{
			get { return _ds.GetFieldValue(_fieldIndex); }
		}
	}

	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ScriptObjectAggregate
	{
		internal TalleRen _ownerReport;
		internal string _agg;

		internal ScriptObjectAggregate(TalleRen report, string agg)
		{
			_ownerReport = report;
			_agg = agg;
		}

		public object Value(Expression expr)
		{
			return EvaluateAggregate(_agg, expr, null);
		}

		public object Value(Expression expr, Expression domain)
		{
			return EvaluateAggregate(_agg, expr, domain);
		}

		/// <summary>
		/// The scope is the repeated group footer's group if one is being rendered, otherwise the
		/// innermost render group; a group from another report is dropped, and then every record
		/// from the first is scanned.
		/// </summary>
		internal object EvaluateAggregate(string agg, Expression expr, Expression domain)
		{
			// Check current group
			DataSource ds = (_ownerReport != null) ? _ownerReport._dataSource : null;
			if (ds == null) return null;
			Layout layout = (_ownerReport != null) ? _ownerReport.GetLayout() : null;
			Group group = null;
			RenderGroup rg = null;
			ArrayList rgarray = (layout != null) ? layout._renderGroup : null;
			// Use RepeatedGroupFooter's Group and RenderGroup if flow is there.
			if (layout._renderedRepeatedGroupFooter == null)
			{
				if (rgarray != null && rgarray.Count > 0) rg = (RenderGroup)rgarray[rgarray.Count - 1];
				if (rg != null) group = rg._group;
			}
			else
			{
				group = layout._renderedRepeatedGroupFooter.RenderGroup._group;
				rg = layout._renderedRepeatedGroupFooter.RenderGroup;
			}
			if (group != null && group._ownerReport != _ownerReport)
			{
				group = null;
				rg = null;
			}

			// Preserve the primary data source
            int dsBookmark = ds.GetBookmark();
			if (group != null)
			{
				ds.SetBookmark(rg._bkmk);
			}
			else
			{
				ds.MoveFirst();
			}
	
			object val = null;
			double count = 0d, sum = 0d, sum2 = 0d, min = 0d, max = 0d;
			DateTime maxDate = new DateTime();
			DateTime minDate = new DateTime();
			string minString = null;
			string maxString = null;
			// "count" counts non-null values, or every row when the expression evaluates to "*".
			bool nonnull = (agg == "count");
			bool isWildCarded = false; // use flag to decide if '*' is in expression.
			if (nonnull)
			{
				object v = expr.Evaluate();
				isWildCarded = (v != null && v.ToString() == "*");
			}

			Hashtable distinct = (agg == "countdistinct") ? new Hashtable() : null;
			bool numeric = false;
			bool isDate = false;
			while (!ds.EOF())
			{
				bool add = true;
				if (domain != null)
				{
					// A domain expression that evaluates to a nonzero value includes the row.
					add = ((int)domain.Evaluate() != 0);
				}
				if (add)
				{
					foreach (Field f in _ownerReport.Fields)
					{
						// Detail fields are marked dirty so they are evaluated against the row now
						// current; the same is done after the bookmark is restored.
						if (f.Section == SectionTypeEnum.Detail) f._isDirty = true;
					}
					val = expr.Evaluate();
					if (distinct != null && val != null)
					{
						distinct[val] = val;
					}
					if (nonnull)
					{
						if (isWildCarded || (val != null && val != DBNull.Value)) count++;
					}
					else if (val is System.DateTime)
					{
						// The first date seeds both minimum and maximum.
						if (!isDate || maxDate.CompareTo(val) < 0) maxDate = (DateTime)val;
						if (!isDate || minDate.CompareTo(val) > 0) minDate = (DateTime)val;
						isDate = true;
						++count;
					}
					else if (val != null && val != DBNull.Value)
					{
						// Values that do not convert to a double are compared as strings for min
						// and max and still add to count.
						object oval = ScriptEngine.CastNumber(val);
						if (oval is double)
						{
							double dval = (double)oval;
							sum += dval;
							sum2 += dval * dval;
							if (!numeric || dval > max) max = dval;
							if (!numeric || dval < min) min = dval;
							numeric = true;
							++count;
						}
						else
						{
							string sval = val.ToString();
							if (maxString == null || maxString.CompareTo(sval) < 0) maxString = sval;
							if (minString == null || minString.CompareTo(sval) > 0) minString = sval;
							++count;
						}
					}
				}
				ds.MoveNext();
				if (ds.EOF()) break;
				// Within a group the scan ends at the first group break for the render group.
				if (group != null)	if (layout.IsGroupBreak(rg)) break;
			}
			ds.SetBookmark(dsBookmark);
			foreach (Field f in _ownerReport.Fields)
			{
				if (f.Section == SectionTypeEnum.Detail) f._isDirty = true;
			}
			if (agg == "count") return count;
			if (agg == "countdistinct") return distinct.Count;
			// A number is returned if any numeric value was seen or nothing was counted (giving
			// 0); otherwise the date or string extreme.
			if (agg == "min") return numeric || count == 0 ? (object)min : (isDate ? (object)minDate : (object)minString);
			if (agg == "max") return numeric || count == 0 ? (object)max : (isDate ? (object)maxDate : (object)maxString);
			// With n values, var is (sum2 - sum*sum/n)/n and varp divides by n-1; for values 2 and
			// 4, sum is 6, sum2 is 20, so var is 1, varp is 2, stdev is 1 and stdevp is about
			// 1.414.
			if (numeric || count == 0)
			{
				if (agg == "range") return max - min;
				if (agg == "sum") return sum;
				if (agg == "avg") return count > 0 ? sum / count : 0;
				if (agg == "var") return count > 0 ? (sum2 - sum * sum / count) / count : 0;
				if (agg == "varp") return count > 0 ? (sum2 - sum * sum / count) / (count - 1) : 0;
				if (agg == "stdev") return count > 0 ? Math.Sqrt((sum2 - sum * sum / count) / count) : 0;
				if (agg == "stdevp") return count > 0 ? Math.Sqrt((sum2 - sum * sum / count) / (count - 1)) : 0;
			}
	
			// For statistical aggregates over non-numeric values, the last evaluated value is
			// returned.
			return val;
		}
	}
}
