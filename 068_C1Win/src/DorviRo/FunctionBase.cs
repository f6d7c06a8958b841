// Written from its callers (ParametricFunction and FunctionsCollection in cs.cs, the legend, the chart data's
// ranges), in no part: the base of the functions a chart group plots beside its data (y = f(x) and x = f(t),
// y = f(t)), with the function y = f(x) itself (YFunction) and the arguments of the event that computes a value in
// code. A function's value comes, in this order, from a custom ISimpleFunction object, from its code compiled by
// FunctionCompiler, or from the Calculate event.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Arguments of the event that computes a function's value for a parameter.
	/// </summary>
	public class CalculateFunctionEventArgs : EventArgs
	{
		private double value;
		private double result = double.NaN;

		internal CalculateFunctionEventArgs(double value)
		{
			this.value = value;
		}

		/// <summary>The parameter (x, or t for a parametric function).</summary>
		public double Value
		{
			get { return value; }
		}

		/// <summary>The function's value for the parameter, set by the handler.</summary>
		public double Result
		{
			get { return result; }
			set { result = value; }
		}
	}

	/// <summary>
	/// The base of the functions plotted in a chart group.
	/// </summary>
	public abstract class FunctionBase : ILabeled, iNotifyChanges
	{
		internal object CompiledFunction;
		internal ISimpleFunction UserFunction;

		internal bool m_visible = true;
		internal string m_text = "";
		internal bool m_overData = true;
		internal int m_npoints = 0;
		internal PlotLinesMethodEnum m_method = PlotLinesMethodEnum.Lines;
		internal bool m_legendEntry = true;
		internal FunctionCodeTypeEnum m_codeType = FunctionCodeTypeEnum.Formula;
		internal FunctionCodeLanguageEnum m_codeLang = FunctionCodeLanguageEnum.CSharp;
		internal ChartLineStyle m_lstyle;

		internal double MinValue = double.NaN;
		internal double MaxValue = double.NaN;
		internal bool AutoMinEnabled = true;
		internal bool AutoMaxEnabled = true;

		private FunctionsCollection functions;
		private ArrayList errors = new ArrayList();

		protected FunctionBase()
		{
			m_lstyle = new ChartLineStyle(this);
		}

		internal FunctionsCollection Functions
		{
			get { return functions; }
			set { functions = value; }
		}

		/// <summary>Gets or sets the text of the function's legend entry.</summary>
		public string Label
		{
			get { return m_text; }
			set
			{
				m_text = value == null ? "" : value;
				NotifyChanges();
			}
		}

		/// <summary>Gets or sets whether the function is drawn.</summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; NotifyChanges(); }
		}

		/// <summary>Gets or sets whether the function is drawn over the data (else under it).</summary>
		[DefaultValue(true)]
		public bool PlotOverData
		{
			get { return m_overData; }
			set { m_overData = value; NotifyChanges(); }
		}

		/// <summary>Gets or sets whether the function has an entry in the legend.</summary>
		[DefaultValue(true)]
		public bool LegendEntry
		{
			get { return m_legendEntry; }
			set { m_legendEntry = value; NotifyChanges(); }
		}

		/// <summary>Gets or sets the number of points the function is sampled at (0: the default).</summary>
		[DefaultValue(0)]
		public int PlotNumPoints
		{
			get { return m_npoints; }
			set { m_npoints = Math.Max(0, value); NotifyChanges(); }
		}

		/// <summary>Gets or sets whether the samples are joined by lines or by a spline.</summary>
		public PlotLinesMethodEnum PlotMethod
		{
			get { return m_method; }
			set { m_method = value; NotifyChanges(); }
		}

		/// <summary>Gets or sets the language of the function's code.</summary>
		public FunctionCodeLanguageEnum CodeLanguage
		{
			get { return m_codeLang; }
			set { m_codeLang = value; Recompile(); NotifyChanges(); }
		}

		/// <summary>Gets or sets whether the code is a formula, a method body or a whole unit.</summary>
		public FunctionCodeTypeEnum CodeType
		{
			get { return m_codeType; }
			set { m_codeType = value; Recompile(); NotifyChanges(); }
		}

		/// <summary>Gets the line style the function is drawn with.</summary>
		public ChartLineStyle LineStyle
		{
			get { return m_lstyle; }
		}

		/// <summary>Gets whether the function's code compiled.</summary>
		public virtual bool CodeValid
		{
			get { return CompiledFunction != null; }
		}

		/// <summary>Gets the errors of the last compilation.</summary>
		public string[] CodeErrors
		{
			get { return (string[])errors.ToArray(typeof(string)); }
		}

		/// <summary>Gets or sets the lowest parameter value plotted.</summary>
		public virtual double Min
		{
			get { return MinValue; }
			set
			{
				MinValue = value;
				AutoMinEnabled = false;
				NotifyChanges();
			}
		}

		/// <summary>Gets or sets the highest parameter value plotted.</summary>
		public virtual double Max
		{
			get { return MaxValue; }
			set
			{
				MaxValue = value;
				AutoMaxEnabled = false;
				NotifyChanges();
			}
		}

		public virtual void NotifyChanges()
		{
			if (functions != null)
				functions.NotifyOwnerChanged();
		}

		/// <summary>Compiles the code of the function again (after its language or type changed).</summary>
		protected internal virtual void Recompile()
		{
		}

		/// <summary>
		/// The object compiled from the code text with the given parameter name, or null when the text is empty or
		/// does not compile (the errors are kept in CodeErrors, each prefixed with name).
		/// </summary>
		protected internal object CreateFunction(string text, string parameter, string name)
		{
			errors.Clear();
			if (text == null || text.Trim().Length == 0)
				return null;
			FunctionCompiler compiler = new FunctionCompiler();
			return compiler.CreateFunctionInstance(m_codeLang, m_codeType, text, parameter, errors, name, false);
		}

		/// <summary>
		/// The value at t: from the custom object, else the compiled code, else the event; NaN when none gives one
		/// or it fails.
		/// </summary>
		protected internal double CalcFunction(double t, ISimpleFunction custom, object compiled,
			CalculateFunctionEventHandler handler)
		{
			try
			{
				if (custom != null)
					return custom.Calculate(t);
				ISimpleFunction f = compiled as ISimpleFunction;
				if (f != null)
					return f.Calculate(t);
				if (compiled != null)
					return Convert.ToDouble(compiled.GetType().GetMethod("Calculate").Invoke(compiled, new object[] { t }));
				if (handler != null)
				{
					CalculateFunctionEventArgs e = new CalculateFunctionEventArgs(t);
					handler(this, e);
					return e.Result;
				}
			}
			catch (Exception)
			{
			}
			return double.NaN;
		}

		/// <summary>The number of samples: the function's own count if set, else the default, at least minimum.</summary>
		protected internal int ResolvePointCount(int minimum, int defaultCount)
		{
			int n = m_npoints > 0 ? m_npoints : defaultCount;
			return Math.Max(minimum, n);
		}

		/// <summary>Whether a value cannot be plotted: not a number, infinite, or the chart data's hole.</summary>
		protected internal bool IsInHole(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return true;
			ChartData data = functions == null ? null : functions.ChartData;
			return data != null && data.IsHole(value);
		}

		/// <summary>The point of the plot area that shows the data point (x, y).</summary>
		protected internal PointF ConvertPoint(double x, double y)
		{
			float px = float.NaN, py = float.NaN;
			ChartGroup group = Group;
			if (group == null || !group.DataCoordToCoord(x, y, ref px, ref py))
				return new PointF(float.NaN, float.NaN);
			return new PointF(px, py);
		}

		internal ChartGroup Group
		{
			get
			{
				ChartData data = functions == null ? null : functions.ChartData;
				return data == null ? null : data._group;
			}
		}

		internal static string[] TextToLines(string text)
		{
			if (text == null || text.Length == 0)
				return new string[0];
			return text.Replace("\r\n", "\n").Split('\n');
		}

		internal static string LinesToText(string[] lines)
		{
			return lines == null ? "" : string.Join("\r\n", lines);
		}

		/// <summary>The samples of the function, in plot-area pixels when screen, else in data units.</summary>
		protected abstract PointF[] GetPoints(bool screen);

		/// <summary>The samples of the function in data units.</summary>
		internal abstract PointD[] GetPointsD(bool screen);

		/// <summary>Draws the function's samples joined by lines (or a spline), broken at holes.</summary>
		internal void Draw(Graphics g)
		{
			if (!m_visible)
				return;
			PointF[] pts = GetPoints(true);
			if (pts == null || pts.Length < 2)
				return;
			using (Pen pen = m_lstyle._createPen())
			{
				if (pen == null)
					return;
				ArrayList run = new ArrayList();
				for (int i = 0; i <= pts.Length; i++)
				{
					bool gap = i == pts.Length || float.IsNaN(pts[i].X) || float.IsNaN(pts[i].Y);
					if (!gap)
					{
						run.Add(pts[i]);
						continue;
					}
					if (run.Count > 1)
					{
						PointF[] seg = (PointF[])run.ToArray(typeof(PointF));
						if (m_method == PlotLinesMethodEnum.Splines && seg.Length > 2)
							g.DrawCurve(pen, seg);
						else
							g.DrawLines(pen, seg);
					}
					run.Clear();
				}
			}
		}

		/// <summary>Widens the bounds to hold the function's samples.</summary>
		internal void GetDataBounds(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
		{
			FoldBounds(false, ref xmin, ref ymin, ref xmax, ref ymax);
		}

		/// <summary>Widens the bounds to hold the function's samples that are above zero (for log axes).</summary>
		internal void GetPositiveDataBounds(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
		{
			FoldBounds(true, ref xmin, ref ymin, ref xmax, ref ymax);
		}

		private void FoldBounds(bool positive, ref double xmin, ref double ymin, ref double xmax, ref double ymax)
		{
			if (!m_visible)
				return;
			PointD[] pts = GetPointsD(false);
			if (pts == null)
				return;
			foreach (PointD p in pts)
			{
				if (IsInHole(p.X) || IsInHole(p.Y))
					continue;
				if (!positive || p.X > 0)
				{
					if (double.IsNaN(xmin) || p.X < xmin) xmin = p.X;
					if (double.IsNaN(xmax) || p.X > xmax) xmax = p.X;
				}
				if (!positive || p.Y > 0)
				{
					if (double.IsNaN(ymin) || p.Y < ymin) ymin = p.Y;
					if (double.IsNaN(ymax) || p.Y > ymax) ymax = p.Y;
				}
			}
		}

		/// <summary>The range x is sampled over: Min..Max, or the X axis' range where they are automatic.</summary>
		internal void GetSampleRange(out double min, out double max)
		{
			min = MinValue;
			max = MaxValue;
			ChartGroup group = Group;
			if (group != null && group._chart != null && (AutoMinEnabled || AutoMaxEnabled || double.IsNaN(min) || double.IsNaN(max)))
			{
				ChartAxis axis = group._chart._chartarea.GetAxisX();
				if (AutoMinEnabled || double.IsNaN(min)) min = axis.Minimum();
				if (AutoMaxEnabled || double.IsNaN(max)) max = axis.Maximum();
			}
			if (double.IsNaN(min)) min = 0;
			if (double.IsNaN(max)) max = 1;
		}
	}

	/// <summary>
	/// A function y = f(x) plotted over the X axis' range (or over Min..Max).
	/// </summary>
	public class YFunction : FunctionBase, ICloneable
	{
		private static int pointCount = 100;
		private string code = "";
		private CalculateFunctionEventHandler calcInternal;

		/// <summary>Gets or sets the function's code (with the parameter x).</summary>
		[Browsable(false)]
		public string CodeText
		{
			get { return code; }
			set
			{
				if (value == null) value = "";
				if (value != code)
				{
					code = value;
					CompiledFunction = CreateFunction(code, "x", "Y: ");
					NotifyChanges();
				}
			}
		}

		/// <summary>Gets or sets the function's code as lines.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] CodeLines
		{
			get { return TextToLines(CodeText); }
			set { CodeText = LinesToText(value); }
		}

		/// <summary>Gets or sets an object that computes the function.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISimpleFunction CustomFunction
		{
			get { return UserFunction; }
			set { UserFunction = value; NotifyChanges(); }
		}

		/// <summary>Occurs when the function's value is needed and neither code nor a custom object gives it.</summary>
		public event CalculateFunctionEventHandler Calculate
		{
			add { calcInternal = (CalculateFunctionEventHandler)Delegate.Combine(calcInternal, value); }
			remove { calcInternal = (CalculateFunctionEventHandler)Delegate.Remove(calcInternal, value); }
		}

		/// <summary>The function's value at x.</summary>
		public double GetY(double x)
		{
			return CalcFunction(x, UserFunction, CompiledFunction, calcInternal);
		}

		object ICloneable.Clone()
		{
			YFunction f = (YFunction)MemberwiseClone();
			f.Functions = null;
			f.calcInternal = null;
			f.m_lstyle = (ChartLineStyle)((ICloneable)m_lstyle).Clone();
			f.m_lstyle.SetChangeListener(f);
			f.CompiledFunction = f.CreateFunction(code, "x", "Y: ");
			return f;
		}

		private bool HasSource
		{
			get { return UserFunction != null || CompiledFunction != null || calcInternal != null; }
		}

		protected override PointF[] GetPoints(bool screen)
		{
			PointD[] pd = GetPointsD(screen);
			if (pd == null)
				return null;
			PointF[] pts = new PointF[pd.Length];
			for (int i = 0; i < pd.Length; i++)
			{
				if (double.IsNaN(pd[i].X) || double.IsNaN(pd[i].Y))
					pts[i] = new PointF(float.NaN, float.NaN);
				else if (screen)
					pts[i] = ConvertPoint(pd[i].X, pd[i].Y);
				else
					pts[i] = new PointF((float)pd[i].X, (float)pd[i].Y);
			}
			return pts;
		}

		internal override PointD[] GetPointsD(bool screen)
		{
			if (!HasSource)
				return null;
			double min, max;
			GetSampleRange(out min, out max);
			int count = ResolvePointCount(2, pointCount);
			double step = (max - min) / (count - 1);
			if (!(step > 0))
				return null;
			PointD[] pts = new PointD[count];
			for (int i = 0; i < count; i++)
			{
				double x = min + i * step;
				double y = GetY(x);
				if (IsInHole(y))
					pts[i] = new PointD(double.NaN, double.NaN);
				else
					pts[i] = new PointD(x, y);
			}
			return pts;
		}

		protected internal override void Recompile()
		{
			CompiledFunction = CreateFunction(code, "x", "Y: ");
		}
	}
}
