/*
 * Declares the contracts and option enums for the chart code: interfaces for pie, radar, sunburst,
 * tree map and waterfall charts, annotations, behaviors, force layouts and plotters, plus enums
 * that select chart types, palettes, label placement, gestures and line markers. There are no
 * method bodies here, so every behavior comes from the types that implement these interfaces.
 * IStyleProvider is the common base through which charts, pie labels and annotations read and
 * write styles by name. Several public interfaces are marked EditorBrowsable(Never), which hides
 * them from editor completion lists without changing their access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DorviRo.Plotters;
using C1.Android.Chart;
using C1.Android.Chart.Annotation;
using C1.Android.Chart.Interaction;
using C1.Android.Core;


namespace C1.Android.Chart
{
	internal interface IForce
	{
		void initialize (IList<Node> nodes);
		/// <summary>
		/// alpha defaults to 0 when a caller omits it, so force() and force(0) are the same call.
		/// </summary>
		void force (double alpha = 0d);
	}

	internal interface IHierachicalDataRender
	{
		/// <summary>
		/// itemsSource and item both default to null, so a caller may pass only the value and its
		/// index.
		/// </summary>
		void UpdateValue (object value, int index, object itemsSource = null, object item = null);
	}

	public interface IHistogramSeries
	{
		double BinWidth { get; set; }
	}

	/// <summary>
	/// Contains answers yes or no for a point, while Distance returns a number for the same point;
	/// Tag holds any object attached to the area.
	/// </summary>
	internal interface IHitArea
	{
		bool Contains (_Point pt);
		double Distance (_Point pt);
		object Tag { get; set; }
	}

	/// <summary>
	/// Both ends of a link are get-only nodes; index is the only member that can be reassigned.
	/// </summary>
	internal interface ILink
	{
		Node source { get; }
		Node target { get; }
		int index { get; set; }
	}

	/// <summary>
	/// Colors travel as object, so neither GetColor(i) nor GenerateBorderColor ties this contract
	/// to one color type.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IPalette
	{
		object GetColor (int i);
		object GenerateBorderColor (object color);
	}

	/// <summary>
	/// Every pie setting below has only a getter, so this interface lets callers read the chart's
	/// configuration but not change it.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IPieChart : IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		double[] GetValues ();
		string[] GetNames ();
		object GetItem (int i);
		string[] GetLegendLabels ();
		double StartAngle { get; }
		double InnerRadius { get; }
		ChartPositionType SelectedItemPosition { get; }
		double SelectedItemOffset { get; }
		double Offset { get; }
		bool Reversed { get; }
		IPieDataLabel DataLabel { get; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IPieDataLabel : IStyleProvider
	{
		string Content { get; set; }
		PieLabelPosition Position { get; set; }
		bool Border { get; set; }
		bool ConnectingLine { get; set; }
		int Offset { get; set; }
		PieLabelOverlapping Overlapping { get; set; }
	}

	/// <summary>
	/// StartAngle is the only setting here with a setter; Center, Radius, Reversed and IsPolar are
	/// read-only.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IRadarChart : IChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		_Point Center { get; }
		_Point Convert (_Point pt);
		double ConvertAngle (double val);
		double Radius { get; }
		double StartAngle { get; set; }
		bool Reversed { get; }
		bool IsPolar { get; }
	}

	internal interface IPoint
	{
		double x { get; set; }
		double y { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IStyleProvider
	{
		/// <summary>
		/// name defaults to default(string), which is null, so GetStyle() with no argument passes
		/// null.
		/// </summary>
		_Style GetStyle (string name = default(string));
		void SetStyle (_Style style, string name);
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface ISupportCustomRenderEngine
	{
		void Attach (ICustomRenderEngine engine);
		void Render (IRenderEngine engine, int w, int h);
		void Detach ();
	}

	/// <summary>
	/// Extends IPieChart, so a sunburst exposes every pie member and adds access to a SunburstItem
	/// by index.
	/// </summary>
	[EditorBrowsable (EditorBrowsableState.Never)]
	internal interface ISunburst : IPieChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		SunburstItem GetSunburstItem (int i);
	}

	public enum MeasureOption
	{
		X,
		Y,
		XY,
	}

	public enum MovingAverageType
	{
		Simple,
		Weighted,
		Exponential,
		Triangular,
	}

	public enum Orientation
	{
		Auto,
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// Standard has value 0 and is therefore the default of an unset Palette field; Custom comes
	/// last with value 18.
	/// </summary>
	public enum Palette
	{
		Standard,
		Cocoa,
		Coral,
		Dark,
		Highcontrast,
		Light,
		Material,
		Midnight,
		Minimal,
		Modern,
		Organic,
		Slate,
		Zen,
		Cyborg,
		Superhero,
		Flatly,
		Darkly,
		Cerulean,
		Custom,
	}

	public enum PieLabelOverlapping
	{
		Default,
		Trim,
		Hide,
	}

	public enum PieLabelPosition
	{
		None,
		Inside,
		Center,
		Outside,
		Radial,
		Circular,
	}

	public enum RadarChartType
	{
		Line,
		Scatter,
		LineSymbols,
		Area,
	}

	public enum RenderMode
	{
		Default,
		Direct2D,
	}
}

namespace C1.Android.Chart.Annotation
{
	public enum AnnotationAttachment
	{
		DataIndex,
		DataCoordinate,
		Relative,
		Absolute,
	}

	/// <summary>
	/// Center is 0 and the others are distinct bits (Top 1, Bottom 2, Left 4, Right 8), so values
	/// can be OR-ed, for example Top | Left is 5, and each part tested with a mask, even though the
	/// enum has no Flags attribute.
	/// </summary>
	public enum AnnotationPosition
	{
		Center,
		Top,
		Bottom,
		Left = 4,
		Right = 8,
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IAnnotationBase : IStyleProvider
	{
		AnnotationAttachment Attachment { get; set; }
		AnnotationPosition Position { get; set; }
		_Point Location { get; set; }
		int PointIndex { get; set; }
		int SeriesIndex { get; set; }
		string TooltipText { get; set; }
		_Size GetSize ();
		bool IsVisible { get; set; }
		bool IsEnabled { get; set; }
	}

	/// <summary>
	/// Being internal, this interface lets the assembly get and set an annotation's AnnotationLayer
	/// without exposing that member on the public IAnnotationBase.
	/// </summary>
	internal interface IAnnotationBase2
	{
		AnnotationLayer AnnotationLayer { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IAnnotationLayer
	{
		ObservableCollection<IAnnotationBase> Annotations { get; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface ICircle : IShape, IAnnotationBase, IStyleProvider
	{
		double Radius { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IEllipse : IShape, IAnnotationBase, IStyleProvider
	{
		double Width { get; set; }
		double Height { get; set; }
	}

	public interface IImage : IAnnotationBase, IStyleProvider
	{
		object SourceImage { get; set; }
		double Width { get; set; }
		double Height { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface ILine : IShape, IAnnotationBase, IStyleProvider
	{
		_Point Start { get; set; }
		_Point End { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IPolygon : IShape, IAnnotationBase, IStyleProvider
	{
		/// <summary>
		/// Points has no setter, so callers change the vertices through the returned list instead
		/// of assigning a new one.
		/// </summary>
		List<_Point> Points { get; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IRectangle : IShape, IAnnotationBase, IStyleProvider
	{
		double Width { get; set; }
		double Height { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IShape : IAnnotationBase, IStyleProvider
	{
		string Content { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface ISquare : IShape, IAnnotationBase, IStyleProvider
	{
		double Length { get; set; }
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IText : IAnnotationBase, IStyleProvider
	{
		string Content { get; set; }
	}
}

namespace C1.Android.Chart.Interaction
{
	internal enum DragElement
	{
		None,
		Content,
		Lines,
	}

	public enum GestureMode
	{
		None,
		X,
		Y,
		XY,
	}

	public interface IBehavior
	{
		IChartBase Chart { get; set; }
		void OnAttach ();
		void OnDetach ();
	}

	/// <summary>
	/// Values are explicit and out of declaration order: Right is 0, so
	/// default(LineMarkerAlignment) is Right rather than Auto; Left is 1, Auto 2, Bottom 4 and Top
	/// 6.
	/// </summary>
	public enum LineMarkerAlignment
	{
		Auto = 2,
		Bottom = 4,
		Left = 1,
		Right = 0,
		Top = 6,
	}

	public enum LineMarkerInteraction
	{
		None,
		Move,
		Drag,
	}

	public enum LineMarkerLines
	{
		None,
		Vertical,
		Horizontal,
		Both,
	}
}

namespace C1.Android.Chart
{
	public enum TreeMapType
	{
		Squarified,
		Horizontal,
		Vertical,
	}
}

namespace C1.Android.Chart
{
	public interface ITreeMap : IChartBase, IStyleProvider, IPalette, IBrushConverter
	{
		string Binding { get; }
		string BindingName { get; }
		string ChildItemsPath { get; }
		TreeMapType ChartType { get; }
		string[] GetLegendLabels ();
		int MaxDepth { get; }
		IEnumerable Items { get; }
		object SelectedItem { get; }
		IChartDataLabel DataLabel { get; }
		/// <summary>
		/// text is passed by ref, so an implementation can replace the label string held in the
		/// caller's variable.
		/// </summary>
		bool OnLabelRendering (IRenderEngine engine, ref string text, object item, _Point pt);
		void OnLabelRendered (IRenderEngine engine, string text, object item, _Point pt);
		/// <summary>
		/// OnNodeRendering and OnNodeRendered take identical parameters, so both calls can describe
		/// the same node rectangle, depth and title flag.
		/// </summary>
		void OnNodeRendering (IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
		void OnNodeRendered (IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle);
	}

	[EditorBrowsable (EditorBrowsableState.Never)]
	public interface IWaterfall : IStyleProvider, IChartSeries
	{
		bool ConnectorLines { get; set; }
		object IntermediateTotalLabels { get; set; }
		IList<int> IntermediateTotalPositions { get; set; }
		bool RelativeData { get; set; }
		bool ShowIntermediateTotal { get; set; }
		bool ShowTotal { get; set; }
		/// <summary>
		/// Start is a nullable double, so null is a state distinct from 0.
		/// </summary>
		double? Start { get; set; }
		string StartLabel { get; set; }
		string TotalLabel { get; set; }
		double[] GetYValues ();
		bool IsIntermediateTotal (int index);
		void UpdateXItems (List<object> items);
		int GetLegendItemsCount ();
		string GetLegendItemName (int index);
		_Style GetLegendStyles (int index);
	}
}

namespace DorviRo.Plotters
{
	internal interface IPlotter
	{
		IChart Chart { get; }
		/// <summary>
		/// HitTester has a setter, so the hit tester can be assigned from outside the plotter;
		/// AdjustLimits takes a plot rectangle and returns a _Rect.
		/// </summary>
		HitTester HitTester { get; set; }
		void Clear ();
		_Rect AdjustLimits (_Rect plotRect);
		void PlotSeries (IRenderEngine engine, IChartSeries series);
	}

	/// <summary>
	/// Each member is a single bit, so styles combine with OR: Symbols | Lines is 3, Lines | Step
	/// is 18, and None (0) means no bit is set.
	/// </summary>
	[Flags]
	internal enum PlotterFlags
	{
		None = 0,
		Symbols = 1 << 0,
		Lines = 1 << 1,
		Splines = 1 << 2,
		Candle = 1 << 3,
		Step = 1 << 4,
	}
}
