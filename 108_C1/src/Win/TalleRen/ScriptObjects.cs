// Written from their callers (no part declares them under C1.Win.TalleRen): the objects ReportScript hands to
// report expressions (a data column of the current record, the page number, the aggregate functions), the
// SQL parameter substitution DataSource.cs applies to its record source and filter, the report that
// ReportSerializer creates for a subreport field, and the device context RenderTarget records its
// compressed pages through. The script engine reads an object's "Value" property, or calls its "Value"
// method with the expression arguments written after its name.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using C1.Win.TalleRen.Util.ScriptEngine;

namespace C1.Win.TalleRen
{
	/// <summary>A column of the report's data: its value in the current record.</summary>
	internal class ScriptObjectDBField
	{
		readonly DataSource _ds;
		readonly int _index;

		internal ScriptObjectDBField(DataSource ds, int index)
		{
			_ds = ds;
			_index = index;
		}

		public object Value
		{
			get
			{
				if (_ds.EOF())
					return null;
				object v = _ds.GetFieldValue(_index);
				return v is DBNull ? null : v;
			}
		}
	}

	/// <summary>The "Page" variable: the number of the page being rendered (scripts may set it).</summary>
	internal class PageObjectField
	{
		readonly TalleRen _report;

		internal PageObjectField(TalleRen report)
		{
			_report = report;
		}

		public int Value
		{
			get { return _report.Page; }
			set { _report.Page = value; }
		}
	}

	/// <summary>
	/// An aggregate function of report expressions (Sum, Count, Avg, Min, Max, Range, StDev, StDevP, Var,
	/// VarP): its argument evaluated over the records of the innermost group being printed (in its header,
	/// details and footer), or over all records in the report's header and footer. Null values are skipped.
	/// </summary>
	internal class ScriptObjectAggregate
	{
		readonly TalleRen _report;
		readonly string _function;

		internal ScriptObjectAggregate(TalleRen report, string function)
		{
			_report = report;
			_function = function.ToLower(CultureInfo.InvariantCulture);
		}

		// the innermost group being printed, if any: its header, details and footer aggregate over its records
		Group CurrentGroup()
		{
			ArrayList groups = _report.GetRootLayout().aSections;
			for (int i = groups.Count - 1; i >= 0; i--)
				if (((SectionInfo)groups[i]).TheSection.report == _report)
					return ((SectionInfo)groups[i]).TheSection;
			return null;
		}

		public object Value(Expression argument)
		{
			DataSource ds = _report.DataSourceValue;
			ArrayList values = new ArrayList();
			int bookmark = ds.GetBookmark();
			Group g = CurrentGroup();
			try
			{
				if (g != null && g.lastValues.Count > 0)
					ds.SetBookmark(g.startBookmark);
				else
					ds.MoveFirst();
				while (!ds.EOF())
				{
					if (g != null && g.lastValues.Count > 0 && !g.InGroup())
						break;
					object v = argument.Evaluate();
					if (v != null && !(v is DBNull))
						values.Add(v);
					ds.MoveNext();
				}
			}
			finally
			{
				ds.SetBookmark(bookmark);
			}
			return Aggregate(values);
		}

		object Aggregate(ArrayList values)
		{
			if (_function == "count")
				return values.Count;
			if (values.Count == 0)
				return null;
			if (_function == "min" || _function == "max")
			{
				object best = values[0];
				foreach (object v in values)
				{
					int c = Comparer.Default.Compare(v, best);
					if (_function == "min" ? c < 0 : c > 0)
						best = v;
				}
				return best;
			}
			double sum = 0, min = double.MaxValue, max = double.MinValue;
			foreach (object v in values)
			{
				double d = Convert.ToDouble(v, CultureInfo.CurrentCulture);
				sum += d;
				min = Math.Min(min, d);
				max = Math.Max(max, d);
			}
			int n = values.Count;
			double avg = sum / n;
			double sq = 0;
			foreach (object v in values)
			{
				double d = Convert.ToDouble(v, CultureInfo.CurrentCulture) - avg;
				sq += d * d;
			}
			switch (_function)
			{
				case "sum": return sum;
				case "avg": return avg;
				case "range": return max - min;
				case "var": return n > 1 ? sq / (n - 1) : (object)null;
				case "varp": return sq / n;
				case "stdev": return n > 1 ? Math.Sqrt(sq / (n - 1)) : (object)null;
				case "stdevp": return Math.Sqrt(sq / n);
			}
			throw new ArgumentException("Unknown aggregate: " + _function);
		}
	}

	/// <summary>
	/// Applies the parameters a record source or filter declares ("PARAMETERS [name] Type = default, ...;
	/// SELECT ..."): each [name] of the statement is replaced by its default value, quoted as its type asks.
	/// Text without a PARAMETERS clause is returned as it is.
	/// </summary>
	internal class DataSourceParameterProcessor
	{
		static readonly Regex _rxParms = new Regex(@"^\s*PARAMETERS\s+(?<parms>[^;]*);(?<body>.*)$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex _rxParm = new Regex(@"^\s*(?<name>\[[^\]]+\]|\S+)\s+(?<type>\w+)(\s*=\s*(?<value>.*))?$",
			RegexOptions.Singleline);

		readonly string _sql;

		internal DataSourceParameterProcessor(string sql)
		{
			_sql = sql;
		}

		internal string GetSql(TalleRen report, bool reportMode)
		{
			Match m = _rxParms.Match(_sql);
			if (!m.Success)
				return _sql;
			string body = m.Groups["body"].Value;
			foreach (string part in m.Groups["parms"].Value.Split(','))
			{
				Match p = _rxParm.Match(part);
				if (!p.Success)
					return null;
				Parm parm = new Parm(p.Groups["name"].Value + "\t" + p.Groups["type"].Value + "\t" + p.Groups["value"].Value.Trim());
				string value = parm._value == null ? string.Empty : parm._value.Trim();
				if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
					value = value.Substring(1, value.Length - 2);
				string literal;
				if (parm._type == typeof(string))
					literal = "'" + value.Replace("'", "''") + "'";
				else if (parm._type == typeof(DateTime))
					literal = "#" + value + "#";
				else
					literal = value.Length == 0 ? "NULL" : value;
				body = Regex.Replace(body, @"\[" + Regex.Escape(parm._name) + @"\]", literal.Replace("$", "$$"), RegexOptions.IgnoreCase);
			}
			return body.Trim();
		}
	}

	/// <summary>A report created for a subreport field while a report definition is read.</summary>
	internal class EmbeddedReport : TalleRen
	{
	}

	/// <summary>
	/// The reference device context page metafiles are recorded against (RenderTarget's compressed pages, the
	/// metafile export through Layout.ReferenceDC): the default printer's when asked for and one is installed,
	/// else the screen's.
	/// </summary>
	internal class DeviceContext : IDisposable
	{
		readonly bool _usePrinter;
		Bitmap _bmp;
		Graphics _g;

		internal DeviceContext() : this(false)
		{
		}

		internal DeviceContext(bool usePrinter)
		{
			_usePrinter = usePrinter;
		}

		/// <summary>Makes the context, if it is not made yet.</summary>
		internal void CreateDC()
		{
			if (_g != null)
				return;
			if (_usePrinter)
			{
				try
				{
					System.Drawing.Printing.PrinterSettings ps = new System.Drawing.Printing.PrinterSettings();
					if (ps.IsValid)
						_g = ps.CreateMeasurementGraphics();
				}
				catch (System.Drawing.Printing.InvalidPrinterException)
				{
				}
			}
			if (_g == null)
			{
				_bmp = new Bitmap(1, 1);
				_g = Graphics.FromImage(_bmp);
			}
		}

		/// <summary>The context's graphics (made when first asked for).</summary>
		internal Graphics Graphics
		{
			get
			{
				CreateDC();
				return _g;
			}
		}

		/// <summary>A metafile of the given frame recorded into the stream.</summary>
		internal System.Drawing.Imaging.Metafile GetHenhmetafile(Stream stream, Size size, MetafileFrameUnit unit, EmfType type)
		{
			CreateDC();
			IntPtr hdc = _g.GetHdc();
			try
			{
				return new System.Drawing.Imaging.Metafile(stream, hdc, new Rectangle(Point.Empty, size), unit, type);
			}
			finally
			{
				_g.ReleaseHdc(hdc);
			}
		}

		public void Dispose()
		{
			if (_g != null)
				_g.Dispose();
			if (_bmp != null)
				_bmp.Dispose();
			_g = null;
			_bmp = null;
		}
	}
}
