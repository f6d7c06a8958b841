/*
 * Design-time helpers for a chart control. They list the scalar fields a control's DataSource
 * exposes and the values its DataSource converter offers. They also sort chart group types
 * (filled, has axes, bar or area, which data labels apply), draw legend swatches into bitmaps,
 * keep popup forms inside the screen working area, draw rounded rectangles, and copy label, header
 * and footer images to and from one array. Two small ITypeDescriptorContext classes let type
 * converters and editors run outside a property grid. ChartImageResources loads images from
 * embedded resources on first access, using LoadEmbeddedImages, and keeps them in static fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.DorviRo;
using Microsoft.Win32;
using System.Windows.Forms.Design.Behavior;
using System.Security.Permissions;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo.Designer
{
	// Helper methods and classes
	class ChartDesignerUtilities
	{
		// Enumerate scalar properties of bound to data source control
		static public string[] GetDataBoundColumnNames(Control source)
		{
			// Each top-level property of the bound list is first tried as a child list. If that
			// works, its scalar properties are added as "Parent.Child", so a DataSet table Orders
			// with a double Price gives "Orders.Price". If it throws, the property itself is added
			// when its type is scalar.
			ArrayList columns = new ArrayList();
			if(source != null)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(source);
				PropertyDescriptor dataSourceProp = props["DataSource"];
				if(dataSourceProp != null)
				{
					object dataSource = dataSourceProp.GetValue(source);
					if(dataSource != null)
					{
						// An empty data member gives the manager for the data source itself. If
						// that is not a CurrencyManager, the result is null and no columns are
						// collected.
						CurrencyManager mgr = source.BindingContext[dataSource,""] as CurrencyManager;
						if(mgr != null)
						{
							try
							{
								PropertyDescriptorCollection items1 = mgr.GetItemProperties();
								foreach(PropertyDescriptor pd1 in items1)
								{
									try
									{
										// The cast throws when the path does not lead to a list
										// manager, and the catch below then treats pd1 as a plain
										// column.
										CurrencyManager member = (CurrencyManager)source.BindingContext[dataSource, pd1.DisplayName];
										PropertyDescriptorCollection items2 = member.GetItemProperties();
										foreach(PropertyDescriptor pd2 in items2)
										{
											// The type match is exact, so only these eight types
											// count. A bool, byte or int? property is skipped.
											if(pd2.PropertyType == typeof(float) ||
												pd2.PropertyType == typeof(double) ||
												pd2.PropertyType == typeof(DateTime) ||
												pd2.PropertyType == typeof(short) ||
												pd2.PropertyType == typeof(int) ||
												pd2.PropertyType == typeof(long) ||
												pd2.PropertyType == typeof(string) ||
												pd2.PropertyType == typeof(decimal))
											{
												columns.Add(pd1.DisplayName + "." + pd2.DisplayName);
											}
										}
									}
									catch
									{
										if(pd1.PropertyType == typeof(float) ||
											pd1.PropertyType == typeof(double) ||
											pd1.PropertyType == typeof(DateTime) ||
											pd1.PropertyType == typeof(short) ||
											pd1.PropertyType == typeof(int) ||
											pd1.PropertyType == typeof(long) ||
											pd1.PropertyType == typeof(string) ||
											pd1.PropertyType == typeof(decimal)
											)
											columns.Add(pd1.DisplayName);
									}
								}
							}
							catch
							{
								// Any failure while walking the top level throws away everything
								// collected so far, so the caller gets null rather than a partial
								// list.
								columns.Clear();
							}
						}
					}
				}
			}

			// Callers get null, never an empty array, when nothing was found.
			if(columns.Count > 0)
				return (string[])columns.ToArray(typeof(string));
			return null;
		}

		// Return standard values of the DataSource property
		static public object[] GetDataSourceStandardValues(Control source, ITypeDescriptorContext context)
		{
			ArrayList tables = new ArrayList();
			if(source != null)
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(source);
				PropertyDescriptor dataSourceProp = props["DataSource"];
				if(dataSourceProp != null)
				{
					// The choices come from the DataSource property's own type converter,
					// evaluated with the caller's context. Null is returned when the property is
					// missing or the converter offers nothing.
					ICollection dataSource = dataSourceProp.Converter.GetStandardValues(context);
					if(dataSource != null)
					{
						tables.AddRange(dataSource);
					}
				}
			}
			if(tables.Count > 0)
				return (object[])tables.ToArray(typeof(object));
			return null;
		}

		/// <summary>
		/// Returns true when a group's legend sample should be a filled box. Radar counts only when
		/// Filled is set, and XYPlot only when Use3D is on and the plot area view is 3D. Polar,
		/// Bubble and any other type give false.
		/// </summary>
		static public bool IsFilledChartGroup(ChartGroup group)
		{
			bool is3d = false;
			switch(group.ChartType)
			{
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
				case Chart2DTypeEnum.Gantt:
					is3d = true;
					break;
				case Chart2DTypeEnum.Radar:
					if(group.Radar.Filled)
						is3d = true;
					break;
				case Chart2DTypeEnum.XYPlot:
					if(group.Use3D && group._chart._chartarea.GetPlotArea().view3D.Is3D)
						is3d = true;
					break;
			}
			return is3d;
		}

		static public void DrawLegendSample(Graphics g, Rectangle rect, ChartDataSeries series, ChartGroup group, Color seriesColor, Color bkColor)
		{
			// Filled groups draw a box shrunk by a fifth of the width and height on each side. A
			// 30x15 rect is inflated by -6,-3, giving an 18x9 box at offset (6,3), which is filled
			// with the series brush and framed in seriesColor.
			if(IsFilledChartGroup(group))
			{
				// Fill it
				Brush fb = series.FillStyle.GetBrush(rect);
				rect.Inflate(-rect.Width / 5, -rect.Height / 5);
				g.FillRectangle(fb, rect);
				// Frame it
				Pen fp = new Pen(seriesColor);
				g.DrawRectangle(fp, rect);
				fp.Dispose();
				return;
			}

			if(series.LineStyle.Pattern != LinePatternEnum.None)
			{
				// draw line segment
				Pen lp = new Pen(series.LineStyle.Color, (float)series.LineStyle.Thickness);
				// The numeric value of the line pattern is used directly as a GDI+ DashStyle, so
				// both enums must share the same numbering.
				lp.DashStyle = (DashStyle)series.LineStyle.Pattern;
				g.DrawLine(lp, rect.X, rect.Y + rect.Height/2, rect.X + rect.Width, rect.Y + rect.Height/2);
				lp.Dispose();
			}
			// A shape value of 0 means the series has no symbol.
			if((int)series.SymbolStyle.Shape != 0)
			{
				global::SymbolRenderer symbol = new global::SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)series.SymbolStyle.Shape,
					series.SymbolStyle.Color, series.SymbolStyle.Size);
				if(!series.SymbolStyle.OutlineColor.IsEmpty)
				{
					symbol.BorderColor(series.SymbolStyle.OutlineColor);
					symbol.BorderWidth(series.SymbolStyle.OutlineWidth);
				}
				// we are small
				if(symbol.Size() > 12)
					symbol.Size(12);
				// Size is capped at 12 and border width at 2 so the symbol fits the small swatch.
				// A size-20 symbol is drawn at 12.
				if(symbol.BorderWidth() > 2)
					symbol.BorderWidth(2);

				// Two symbols sit on the middle line at one third and two thirds of the width.
				// With rect.X 0 and width 30 they are centred at x 10 and 20.
				symbol.Render(g, new PointF(rect.X + rect.Width/3, rect.Y + rect.Height/2));
				symbol.Render(g, new PointF(rect.X + rect.Width * 2/3, rect.Y + rect.Height/2));
				symbol.ReleaseResources();
			}
		}

		static public Bitmap CreateLegendBitmap(System.Drawing.Size size, ChartDataSeries series, ChartGroup group, Color seriesColor, Color bkColor)
		{
			// The caller owns the returned bitmap and must dispose it. The Graphics used to draw
			// into it is released here.
			Bitmap image = new Bitmap(size.Width, size.Height);
			Graphics g = Graphics.FromImage(image);
			g.Clear(bkColor);
			DrawLegendSample(g, new Rectangle(Point.Empty, size), series, group, seriesColor, bkColor);
			g.Dispose();
			return image;
		}

		static public bool HasAxes(Chart2DTypeEnum groupType)
		{
			// Any type not listed, including future enum values, falls through to default and
			// counts as having axes.
			switch(groupType)
			{
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
				case Chart2DTypeEnum.Gantt:
					return false;
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Area:
				default:
					return true;
			}
		}

		static public bool IsBarOrAreaType(Chart2DTypeEnum groupType)
		{
			// Returns true for XYPlot, Pie, Bar, Area and Gantt. Is3DFilledType below also
			// requires Use3D on the group.
			switch(groupType)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.Gantt:
					return true;
			}
			return false;
		}

		static public bool Is3DFilledType(ChartGroup group)
		{
			return group.Use3D && IsBarOrAreaType(group.ChartType);
		}

		/// <summary>
		/// Each array names the data arrays in order X, Y, Y1 and so on. The Size, High, Low, Open,
		/// Close, Item, Radius and Angle entries are replaced with localized text the first time
		/// GetAxisLabels runs. The Gantt and Unknown arrays keep these literals.
		/// </summary>
		static string[] XYDataLabels = new string[3] { "X", "Y", "Y1 (Size)" } ;
		static string[] HiLoDataLabels = new string[3] { "X", "Y (High)", "Y1 (Low)" } ;
		static string[] HiLoOpenCloseDataLabels = new string[5] { "X", "Y (High)", "Y1 (Low)",  "Y2 (Open)", "Y3 (Close)"} ;
		static string[] RadarDataLabels = new string[2] { "X (Item)", "Y (Radius)" };
		static string[] PolarDataLabels = new string[2] { "X (Angle)", "Y (Radius)" };
		static string[] UnknownDataLabels = new string[2] { "X", "Y" } ;
		static string[] GanttDataLabels = new string[3] {"X", "Y (Start)", "Y1 (Finish)"} ;
		static bool _axesLabelsUpdated = false;

		static public string[] GetAxisLabels(Chart2DTypeEnum groupType)
		{
			// Localization runs once per process, guarded by the static flag. The returned arrays
			// are the shared static instances, so a caller that writes into one changes the labels
			// for every later call.
			if(!_axesLabelsUpdated)
			{
				XYDataLabels[2] = string.Format("Y1 ({0})", C1.Util.Localization.LocalizationManager.GetString("Size"));
				HiLoDataLabels[1] = string.Format("Y ({0})", C1.Util.Localization.LocalizationManager.GetString("High"));
				HiLoDataLabels[2] = string.Format("Y1 ({0})", C1.Util.Localization.LocalizationManager.GetString("Low"));
				// HiLoOpenClose and Polar reuse the already-localized High, Low and Radius strings
				// instead of looking them up again.
				HiLoOpenCloseDataLabels[1] = HiLoDataLabels[1];
				HiLoOpenCloseDataLabels[2] = HiLoDataLabels[2];
				HiLoOpenCloseDataLabels[3] = string.Format("Y2 ({0})", C1.Util.Localization.LocalizationManager.GetString("Open"));
				HiLoOpenCloseDataLabels[4] = string.Format("Y3 ({0})", C1.Util.Localization.LocalizationManager.GetString("Close"));
				RadarDataLabels[0] = string.Format("X ({0})", C1.Util.Localization.LocalizationManager.GetString("Item"));
				RadarDataLabels[1] = string.Format("Y ({0})", C1.Util.Localization.LocalizationManager.GetString("Radius"));
				PolarDataLabels[0] = string.Format("X ({0})", C1.Util.Localization.LocalizationManager.GetString("Angle"));
				PolarDataLabels[1] = RadarDataLabels[1];
				_axesLabelsUpdated = true;
			}

			// Bubble uses the XY labels, where Y1 is the size, and Candle shares the open/close
			// labels. Types such as XYPlot, Bar and Area fall to the plain X and Y labels.
			switch(groupType)
			{
				case Chart2DTypeEnum.Bubble: 
					return XYDataLabels;
				case Chart2DTypeEnum.HiLo: 
					return HiLoDataLabels;
				case Chart2DTypeEnum.HiLoOpenClose: 
				case Chart2DTypeEnum.Candle: 
					return HiLoOpenCloseDataLabels;
				case Chart2DTypeEnum.Radar: 
					return RadarDataLabels;
				case Chart2DTypeEnum.Polar:
					return PolarDataLabels;
				case Chart2DTypeEnum.Gantt: 
					return GanttDataLabels;
				default:
					return UnknownDataLabels;
			}
		}

		// Form tries to stay in screen
		static public void PositionFormBelowControl(Control ctl, Form frm)
		{
			// The form is first placed at the control's bottom-left corner in screen coordinates,
			// then moved back inside the left and right edges. If it would overflow the bottom, it
			// is flipped above the control. For a control at y 700 that is 20 high, a form 300
			// high and a bottom edge of 900: 720 + 300 > 900, so y becomes 400. The top edge is
			// not checked after the flip.
			if(ctl != null)
			{
				frm.Location = ctl.PointToScreen(new Point(0, ctl.Height));

			    Rectangle scrRect = Screen.GetWorkingArea(ctl);
			    if(frm.Location.X < scrRect.Left)
				    frm.Location = new Point(scrRect.Left, frm.Location.Y);
			    if(frm.Location.X + frm.Size.Width > scrRect.Right)
				    frm.Location = new Point(scrRect.Right - frm.Size.Width, frm.Location.Y);
			    if(frm.Location.Y + frm.Size.Height > scrRect.Bottom)
			    {
				    Point pt = ctl.PointToScreen(new Point(0, 0));
				    frm.Location = new Point(frm.Location.X, pt.Y - frm.Size.Height);
			    }
			}
		}

		// Form tries to stay in screen
		static public void KeepFormInWorkingArea(Control ctl, Form frm)
		{
			// Right and bottom are checked after left and top, so a form larger than the working
			// area ends up flush with the right or bottom edge. With an 800-wide area at 0 and a
			// 1000-wide form, x becomes -200.
			Rectangle scrRect = Screen.GetWorkingArea(ctl);
			if(frm.Location.X < scrRect.Left)
				frm.Location = new Point(scrRect.Left, frm.Location.Y);
			if(frm.Location.X + frm.Size.Width > scrRect.Right)
				frm.Location = new Point(scrRect.Right - frm.Size.Width, frm.Location.Y);
			if(frm.Location.Y < scrRect.Top)
				frm.Location = new Point(frm.Location.X, scrRect.Top);
			if(frm.Location.Y + frm.Size.Height > scrRect.Bottom)
				frm.Location = new Point(frm.Location.X, scrRect.Bottom - frm.Size.Height);
		}

		static public int Clamp(int value, int min, int max)
		{
			// If min is greater than max, a value below min returns min even though min is above
			// max.
			if(value < min)
				return min;
			if(value > max)
				return max;
			return value;
		}

		// Save ImageList as series of image files
		static public void SaveImagesToFiles(ImageList imgList, string imgName)
		{
			for(int i = 0; i < imgList.Images.Count; i++)
			{
				// Paths are relative to the current directory. An imgName of "Tree" writes
				// Tree-0.png, Tree-1.png and so on, one file per image in list order.
				string file = string.Format("{0}-{1}.png", imgName, i);
				imgList.Images[i].Save(file, ImageFormat.Png);
			}
		}

		static public Image[] LoadEmbeddedImages(System.Reflection.Assembly designerAssembly, string baseName, int count)
		{
			try
			{
				// Resources must be named "C1.Win.DorviRo.Designer2.Images.<baseName>-<i>.png" for
				// i from 0 to count-1.
				System.Drawing.Image[] images = new System.Drawing.Image[count];
                // The resource prefix is fixed here rather than taken from designerAssembly's
                // name, so the assembly passed in must embed its images under that namespace.
                string assemblyName = "C1.Win.DorviRo";
                string imgResName = assemblyName + ".Designer2.Images." + baseName + "-";
				for(int i = 0; i < count; i++)
				{
					Stream imageStream = designerAssembly.GetManifestResourceStream(imgResName + i + ".png");
					// A single missing image makes the whole set null. A partial array is never
					// returned, and any exception also yields null.
					if(imageStream == null)
						return null;
					images[i] = new Bitmap(imageStream);
					imageStream.Close();
				}
				return images;
			}
			catch
			{
				return null;
			}
		}

		// Fill ImageList with the given images
		static public void FillImageList(ImageList imgList, System.Drawing.Image[] images)
		{
			// A null array leaves the list untouched. Otherwise the old images are cleared and the
			// colour depth is set before the new ones are added in array order.
			if(images == null)
				return;
			imgList.Images.Clear();
			imgList.ColorDepth = ColorDepth.Depth24Bit;
			for(int i = 0; i < images.Length; i++)
			{
				imgList.Images.Add(images[i]);
			}
		}

		/// <summary>
		/// Draw a round angled rectangle with borders of a specified Pen and/or fill using an Brush
		/// </summary>
		/// <param name="graphics">An object of type Graphics as specified in System.Drawing</param>
		/// <param name="brush">An object of type Brush as specified in System.Drawing</param>
		/// <param name="pen">An object of type Pen as specified in System.Drawing</param>
		/// <param name="Rect">An object of type RectangleF as specified in System.Drawing</param>
		/// <param name="rad">The radii of the rounded corners</param> 
		static public void DrawRoundedRectangle(Graphics graphics, Brush brush, Pen pen,  RectangleF Rect, int rad)
		{
			// The path runs clockwise from the top-left corner. Each corner is a quarter arc in a
			// square of side 2*rad, joined by straight edges. For Rect (0,0,100,50) and rad 10,
			// the first arc sits in (0,0,20,20) from 180 degrees and the top edge runs from x 10
			// to 90.
			GraphicsPath Path = new GraphicsPath();
			int radx = rad * 2;
			Path.AddArc(Rect.Left, Rect.Top, radx, radx, 180, 90);
			Path.AddLine(Rect.Left + rad, Rect.Top, Rect.Right - rad, Rect.Top);
			Path.AddArc(Rect.Right - radx, Rect.Top,radx, radx, 270, 90);
			Path.AddLine(Rect.Right, Rect.Top + rad, Rect.Right, Rect.Bottom - rad);
			Path.AddArc(Rect.Right - radx, Rect.Bottom - radx, radx, radx, 0, 90);
			Path.AddLine(Rect.Right - rad, Rect.Bottom, Rect.Left + rad, Rect.Bottom);
			Path.AddArc(Rect.Left, Rect.Bottom - radx, radx, radx, 90, 90);
			Path.AddLine(Rect.Left, Rect.Bottom - rad, Rect.Left, Rect.Top + rad);
			// Anti-aliasing is switched on only for this drawing, and the caller's smoothing mode
			// is restored afterwards. Either brush or pen may be null to skip the fill or the
			// outline.
			SmoothingMode sms = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (brush != null)
				graphics.FillPath(brush, Path);
			if (pen != null)
				graphics.DrawPath(pen, Path);
			graphics.SmoothingMode = sms;
			Path.Dispose();
		}

		static public Image[] GetChartImages(DorviRo chart)
		{
			ChartLabels labels = chart.ChartLabels;
			int count = labels.Count;
			// The array layout is chart labels at 0..count-1, then the header image at count and
			// the footer image at count+1. SetChartImages expects exactly this layout.
			Image[] images = new Image[count + 2];
			for(int i=0; i<count; i++)
				images[i] = labels[i].Image;
			images[count] = chart.Header.Image;
			images[count+1] = chart.Footer.Image;
			return images;
		}

		static public void SetChartImages(DorviRo chart, Image[] images)
		{
			if(images != null)
			{
				ChartLabels labels = chart.ChartLabels;
				int count = labels.Count;
				// If the label count has changed since the array was built, the lengths differ and
				// nothing is assigned. Each image is set only when its reference differs, so
				// unchanged images do not trigger their setters.
				if(images.Length == count + 2)
				{
					for(int i=0; i<count; i++)
					{
						if(labels[i].Image != images[i])
							labels[i].Image = images[i];
					}
					if(chart.Header.Image != images[count])
						chart.Header.Image = images[count];
					if(chart.Footer.Image != images[count + 1])
						chart.Footer.Image = images[count + 1];
				}
			}
		}
	}

	// Fake type converter context
	class DropDownEditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		/// <summary>
		/// Serves as both the type descriptor context and the editor service, so a UITypeEditor can
		/// be invoked from an ordinary form. Modal dialogs are owned by this form. The drop-down
		/// methods do nothing, so drop-down style editors show no control. Container, Instance and
		/// PropertyDescriptor are always null.
		/// </summary>
		private Form _ownerForm;

		public DropDownEditorContext(Form form)
		{
			_ownerForm = form;
		}

		public object GetService(Type serviceType)
		{
			// Only the editor service is offered, and it is this object. Any other service request
			// gets null.
			if(serviceType == typeof(IWindowsFormsEditorService))
				return this;
			return null;
		}

		public DialogResult ShowDialog(Form dlg)
		{
			return dlg.ShowDialog(_ownerForm);
		}

		public void CloseDropDown()
		{
		}

		public void DropDownControl(Control control)
		{
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				return null;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return null;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return null;
			}
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			// Always reports that the change may proceed.
			return true;
		}
	}

	// Fake type converter context
	class DesignerTypeDescriptorContext : ITypeDescriptorContext
	{
		/// <summary>
		/// Each constructor fills exactly one of these fields. The service-provider form answers
		/// GetService but has no Container. The component form supplies Container through the
		/// component's Site, so that component must be sited. Otherwise it has no services.
		/// </summary>
		private IServiceProvider _designer = null;
		private IComponent _component = null;

		public DesignerTypeDescriptorContext(IServiceProvider designer)
		{
			_designer = designer;
		}

		public DesignerTypeDescriptorContext(IComponent component)
		{
			_component = component;
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				if(_component != null)
					return _component.Site.Container;
				return null;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return null;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return null;
			}
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		public object GetService(Type serviceType)
		{
			if(_designer != null)
				return _designer.GetService(serviceType);

			return null;
		}
	};

	class ChartImageResources
	{
		/// <summary>
		/// Resolved on first use to the assembly containing this code, which holds the embedded
		/// designer images.
		/// </summary>
		static private Assembly _assembly;
		static private Assembly DesignerAssembly
		{
			get
			{
				if(_assembly == null)
					_assembly = Assembly.GetExecutingAssembly();
				return _assembly;
			}
		}

		/// <summary>
		/// Every image set below follows the same pattern: the first access loads a fixed count of
		/// frames, and the result is kept for later calls. When LoadEmbeddedImages returns null,
		/// for example because the count exceeds the embedded frames, the field stays null and the
		/// next access tries again.
		/// </summary>
		static private System.Drawing.Image[] _ChartTree;
		static public System.Drawing.Image[] TreeImages
		{
			get
			{
				if(_ChartTree == null)
					_ChartTree = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Tree", 15);
				return _ChartTree;
			}
		}

		static private System.Drawing.Image[] _ChartTypes;
		static public System.Drawing.Image[] ChartTypeImages
		{
			get
			{
				if(_ChartTypes == null)
					_ChartTypes = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "ChartTypes", 14);
				return _ChartTypes;
			}
		}

		#region Various Images

		static private Image[] _Line;
		static public Image[] LineImages
		{
			get
			{
				if(_Line == null)
					_Line = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Line", 6);
				return _Line;
			}
		}

		static private Image[] _XY;
		static public Image[] XYImages
		{
			get
			{
				if(_XY == null)
					_XY = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "XY", 7);
				return _XY;
			}
		}

		static private Image[] _Bar;
		static public Image[] BarImages
		{
			get
			{
				if(_Bar == null)
					_Bar = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Bar", 6);
				return _Bar;
			}
		}

		static private Image[] _Area;
		static public Image[] AreaImages
		{
			get
			{
				if(_Area == null)
					_Area = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Area", 6);
				return _Area;
			}
		}

		static private Image[] _Stock;
		static public Image[] StockImages
		{
			get
			{
				if(_Stock == null)
					_Stock = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Stock", 3);
				return _Stock;
			}
		}

		static private Image[] _Pie;
		static public Image[] PieImages
		{
			get
			{
				if(_Pie == null)
					_Pie = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Pie", 4);
				return _Pie;
			}
		}

		static private Image[] _Polar;
		static public Image[] PolarImages
		{
			get
			{
				if(_Polar == null)
					_Polar = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Polar", 6);
				return _Polar;
			}
		}
		static private Image[] _Gantt;
		static public Image[] GanttImages
		{
			get
			{
				if(_Gantt == null)
					_Gantt = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Gantt", 2);
				return _Gantt;
			}
		}

		static private Image[] _Step;
		static public Image[] StepImages
		{
			get
			{
				if(_Step == null)
					_Step = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Step", 3);
				return _Step;
			}
		}

		static private Image[] _Col;
		static public Image[] ColumnImages
		{
			get
			{
				if(_Col == null)
					_Col = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Col", 6);
				return _Col;
			}
		}

		static private Image[] _Doughnut;
		static public Image[] DoughnutImages
		{
			get
			{
				if(_Doughnut == null)
					_Doughnut = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Doughnut", 4);
				return _Doughnut;
			}
		}
		static private Image[] _Cyl;
		static public Image[] CylinderImages
		{
			get
			{
				if(_Cyl == null)
					_Cyl = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Cyl", 6);
				return _Cyl;
			}
		}
		static private Image[] _Con;
		static public Image[] ConeImages
		{
			get
			{
				if(_Con == null)
					_Con = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Con", 6);
				return _Con;
			}
		}

		static private Image[] _Pyr;
		static public Image[] PyramidImages
		{
			get
			{
				if(_Pyr == null)
					_Pyr = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "Pyr", 6);
				return _Pyr;
			}
		}

		static private Image[] _ToolbarStrip;
		static public Image[] ToolbarImages
		{
			get
			{
				if(_ToolbarStrip == null)
				{
					ImageList img = new ImageList();
					// The toolbar images come from one horizontal strip. ImageList.AddStrip cuts
					// it into frames of the list's ImageSize, so the strip's width must be a
					// multiple of the frame width.
					Stream imageStream = DesignerAssembly.GetManifestResourceStream("C1.Win.DorviRo.Designer2.Images.toolbar.png");
					Image img1 = new Bitmap(imageStream);
					Image bmp = new Bitmap(img1);
					imageStream.Close();

					img.ColorDepth = ColorDepth.Depth32Bit;
					// The top-left pixel of the strip is treated as the transparent colour for
					// every frame.
					img.TransparentColor = ((Bitmap)bmp).GetPixel(0,0);
					if(bmp != null)
					{
						img.Images.AddStrip(bmp);
						// The frames are copied out of the temporary ImageList into a plain array
						// so callers get Image objects rather than the list.
						_ToolbarStrip = new Image[img.Images.Count];
						for(int i=0; i<_ToolbarStrip.Length; i++)
							_ToolbarStrip[i] = img.Images[i];
					}
				}
			return _ToolbarStrip;
			}
		}

		static private Image[] _ToolbarButton;
		static public Image[] ToolbarButtonImages
		{
			get
			{
				if(_ToolbarButton == null)
					_ToolbarButton = ChartDesignerUtilities.LoadEmbeddedImages(DesignerAssembly, "ToolbarButton", 2);
				return _ToolbarButton;
			}
		}	
		#endregion
	}
}
