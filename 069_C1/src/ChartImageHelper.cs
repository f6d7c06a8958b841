/*
 * Design-time helpers for a chart control, all static. They list data-source member names and
 * standard values through TypeDescriptor and BindingContext, paint grayscale images and gradient
 * brushes, and draw legend swatches. They also report which axis labels and fill rules fit each
 * chart type, place drop-down forms on screen, and move designer images between ImageLists, PNG
 * files and embedded resources. The helpers stand alone except for a few calls between them:
 * DrawLegendSymbol uses IsFilledGroup, CreateLegendBitmap uses DrawLegendSymbol, and Is3DCapable
 * uses HasBarLikeAxes. Two small ITypeDescriptorContext classes supply the context objects that
 * type converters and UI editors expect outside a live designer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.DorviRo;

internal class ChartImageHelper
{
	#region Common

	// Get names of DataSource properties
	static public string[] GetDataSourceMemberNames (Control control)
	{
		ArrayList arr = new ArrayList();

		if (control != null)
		{
			// The property is found by name through TypeDescriptor, so any control exposing a
			// DataSource property works without a shared base type.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties (control);
			PropertyDescriptor prop = props["DataSource"];
			if (prop != null)
			{
				object dataSource = prop.GetValue (control);

				if (dataSource != null)
				{
					// An empty data member asks the BindingContext for the manager of the list
					// itself; its item properties are the top-level member names.
					CurrencyManager cm = (CurrencyManager)control.BindingContext[dataSource, string.Empty];
					if (cm != null)
					{
						try
						{
							PropertyDescriptorCollection cmProps = cm.GetItemProperties ();
							foreach (PropertyDescriptor cmProp in cmProps)
							{
								// Each top-level property either expands into one Parent.Child
								// name per child property, so a property Orders with child Qty
								// yields Orders.Qty, or, when the child lookup or cast throws, is
								// added under its bare name.
								try
								{		
									CurrencyManager childCm = (CurrencyManager)control.BindingContext[dataSource, cmProp.DisplayName];
									PropertyDescriptorCollection childProps = childCm.GetItemProperties ();
									foreach (PropertyDescriptor childProp in childProps)
										arr.Add (cmProp.DisplayName + "." + childProp.DisplayName);
								} 
								catch
								{
									arr.Add (cmProp.DisplayName);
								}
							}
						}
						catch
						{
							// A failure while enumerating the top level discards everything
							// gathered, so callers get either the full list or null.
							arr.Clear();
						}
					}
				}
			}
		}
		// An empty result is reported as null rather than as a zero-length array.
		if (arr.Count > 0)
			return (string[])arr.ToArray (typeof (string));
		return null;
	}

	// Get standard values of the DataSource property
	static public object[] GetDataSourceStandardValues (Control control, ITypeDescriptorContext context)
	{
		ArrayList arr = new ArrayList();

		if (control != null)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties (control);
			PropertyDescriptor prop = props["DataSource"];
			if (prop != null)
			{
				// The DataSource property's own TypeConverter decides which values are offered;
				// the context is passed through unchanged, so a FormEditorContext or
				// DesignerTypeContext from this file can be supplied.
				System.Collections.ICollection vals = prop.Converter.GetStandardValues (context);
				if (vals != null)
					arr.AddRange (vals);
			}
		}
		if (arr.Count > 0)
			return (object[])arr.ToArray(typeof (object));
		return null;
	}

	// disabled opaque
	static ImageAttributes imgAttr = null;
	static public void DrawGrayscaleImage (Graphics gr, Image img, int x, int y)
	{
		// The attributes are built on first use and then shared by every later call, so all
		// grayscale drawing uses the same matrix and color key.
		if (imgAttr == null)
		{
			imgAttr = new ImageAttributes();
			// Each of the three color output channels receives 0.3 of the source red, 0.59 of the
			// green and 0.11 of the blue, so all three carry the same value and the pixel turns
			// gray while alpha passes through.
			ColorMatrix cm = new ColorMatrix (new float[][]
											{
												new float[] {0.3f, 0.3f, 0.3f, 0, 0},
												new float[] {0.59f, 0.59f, 0.59f, 0, 0},
												new float[] {0.11f, 0.11f, 0.11f, 0, 0},
												new float[] {0, 0, 0, 1, 0, 0},
												new float[] {0, 0, 0, 0, 1, 0},
												new float[] {0, 0, 0, 0, 0, 1}
											});
			imgAttr.SetColorMatrix (cm);
			// Pure white is keyed out as transparent on top of the gray conversion.
			imgAttr.SetColorKey (Color.White, Color.White); // for ImageList
		}
		
		// The image is drawn at its own pixel size with its top-left corner at x, y; no scaling
		// takes place.
		gr.DrawImage (img, new Rectangle (x, y, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttr);
	}

	// gradient support
	static public Brush CreateGradientBrush (Color clr1, Color clr2, Rectangle rc, GradientStyleEnum grad)
	{
		Point p1 = Point.Empty;
		Point p2 = Point.Empty;
		int xc, yc;
		PathGradientBrush pgb = null;
		
		// Empty colors, or a rectangle one pixel or less in either direction, yield null, so
		// callers must check for a missing brush; otherwise the caller owns and disposes the
		// returned brush.
		if (clr1.IsEmpty || clr2.IsEmpty || rc.Width <= 1 || rc.Height <= 1)
			return null;
		// Linear styles only set the two end points and break out to the LinearGradientBrush after
		// the switch; the path-based styles build and return their brush directly, and unknown
		// styles return null.
		switch (grad)
		{	
			case GradientStyleEnum.Horizontal:
				p1.X = rc.Left;
				p1.Y = rc.Top;
				p2.X = rc.Right;
				p2.Y = rc.Top;
				break;
			case GradientStyleEnum.Vertical:
				p1.X = rc.Left;
				p1.Y = rc.Top;
				p2.X = rc.Left;
				p2.Y = rc.Bottom;
				break;
			// Diagonal runs from bottom-left to top-right, DiagonalBack from top-left to
			// bottom-right.
			case GradientStyleEnum.Diagonal:
				p1.X = rc.Left;
				p1.Y = rc.Bottom;
				p2.X = rc.Right;
				p2.Y = rc.Top;
				break;
			case GradientStyleEnum.DiagonalBack:
				p1.X = rc.Left;
				p1.Y = rc.Top;
				p2.X = rc.Right;
				p2.Y = rc.Bottom;
				break;

			case GradientStyleEnum.Radial:
			{
				xc = (rc.Left + rc.Right) / 2;
				yc = (rc.Top + rc.Bottom) / 2;

				GraphicsPath gp = new GraphicsPath();
				double ratio;
				double dh;
				double dw;
				int a1;
				int b1;
				
				// The ellipse is enlarged beyond the rectangle so it encloses the corners: for 200
				// by 100, ratio is 4, dh 10000 and dw 2500, giving a1 = 141 + 1 = 142 and b1 = 70
				// + 1 = 71, an ellipse 284 by 142 that still contains the corner offset (100, 50)
				// from the center.
				ratio = (double)rc.Width / (double)rc.Height;
				ratio *= ratio;
				dh = rc.Width / 2;
				dh *= dh;
				dw = rc.Height / 2;
				dw *= dw;
				a1 = (int)Math.Sqrt (dh + ratio * dw) + 1;
				b1 = (int)Math.Sqrt (dh / ratio + dw) + 1;
				gp.AddEllipse (xc - a1, yc - b1, a1 * 2, b1 * 2);
				// The single surround color covers the whole ellipse outline, with clr1 at the
				// rectangle's center.
				pgb = new PathGradientBrush(gp);
				pgb.CenterPoint = new PointF(xc, yc);
				pgb.CenterColor = clr1;
				pgb.SurroundColors = new Color[] {clr2};
				return pgb;
			}
			case GradientStyleEnum.FromCenter:
			{
				// Create path
				Point[] triPts = new Point[4];
				triPts[0] = new Point(rc.Left, rc.Top);
				triPts[1] = new Point(rc.Left, rc.Bottom);
				triPts[2] = new Point(rc.Right, rc.Bottom);
				triPts[3] = new Point(rc.Right, rc.Top);

				pgb = new PathGradientBrush(triPts);
				// All four corners take clr2 and the midpoint takes clr1, so color fades from the
				// center toward every edge.
				pgb.CenterPoint = new PointF((rc.Left + rc.Right)/2, (rc.Top + rc.Bottom)/2);
				pgb.CenterColor = clr1;
				pgb.SurroundColors = new Color[] {clr2, clr2, clr2 , clr2 };
				return pgb;
			}
			case GradientStyleEnum.VerticalCenter:
			{
				yc = (rc.Top + rc.Bottom)/2;
				
				// Create path
				Point[] triPts = new Point[6];
				triPts[0] = new Point(rc.Left, rc.Top);
				triPts[1] = new Point(rc.Left, yc);
				triPts[2] = new Point(rc.Left, rc.Bottom);
				triPts[3] = new Point(rc.Right, rc.Bottom);
				triPts[4] = new Point(rc.Right, yc);
				triPts[5] = new Point(rc.Right, rc.Top);

				pgb = new PathGradientBrush(triPts);
				pgb.CenterColor = clr1;
				// The extra points at mid-height on the left and right edges carry clr1, so the
				// start color forms a horizontal band through the middle and fades to clr2 at the
				// corners.
				pgb.SurroundColors = new Color[] {clr2, clr1, clr2, clr2, clr1, clr2 };
				return pgb;
			}
			case GradientStyleEnum.HorizontalCenter:
			{
				xc = (rc.Left + rc.Right)/2;
				
				// Create path
				Point[] triPts = new Point[6];
				triPts[0] = new Point(rc.Left, rc.Top);
				triPts[1] = new Point(rc.Left, rc.Bottom);
				triPts[2] = new Point(xc, rc.Bottom);
				triPts[3] = new Point(rc.Right, rc.Bottom);
				triPts[4] = new Point(rc.Right, rc.Top);
				triPts[5] = new Point(xc, rc.Top);

				pgb = new PathGradientBrush(triPts);
				pgb.CenterColor = clr1;
				// Here the extra points sit at the middle of the bottom and top edges, so clr1
				// forms a vertical band through the center.
				pgb.SurroundColors = new Color[] {clr2, clr2, clr1, clr2, clr2, clr1 };
				return pgb;
			}

			case GradientStyleEnum.DiagonalCenter:
			{
				// Create path
				Point[] triPts = new Point[4];
				triPts[0] = new Point(rc.Left, rc.Top);
				triPts[1] = new Point(rc.Left, rc.Bottom);
				triPts[2] = new Point(rc.Right, rc.Bottom);
				triPts[3] = new Point(rc.Right, rc.Top);

				pgb = new PathGradientBrush(triPts);
				pgb.CenterColor = clr1;
				// Colors follow the point order: top-left and bottom-right take clr1, bottom-left
				// and top-right take clr2.
				pgb.SurroundColors = new Color[] {clr1, clr2, clr1, clr2 };
				return pgb;
			}

			case GradientStyleEnum.DiagonalBackCenter:
			{
				// Create path
				Point[] triPts = new Point[4];
				triPts[0] = new Point(rc.Left, rc.Top);
				triPts[1] = new Point(rc.Left, rc.Bottom);
				triPts[2] = new Point(rc.Right, rc.Bottom);
				triPts[3] = new Point(rc.Right, rc.Top);

				pgb = new PathGradientBrush(triPts);
				pgb.CenterColor = clr1;
				// The opposite pairing: bottom-left and top-right take clr1, the other two corners
				// clr2.
				pgb.SurroundColors = new Color[] {clr2, clr1, clr2, clr1 };
				return pgb;
			}

			default:
				return null;
		}

		LinearGradientBrush br = new LinearGradientBrush (p1, p2, clr1, clr2);
		return br;
	}

	static public bool IsFilledGroup (ChartGroup grpx)
	{
		// XY plots count as filled only when the group uses 3D and the plot area has 3D active,
		// and radar only when its Filled flag is set; every unlisted type returns false.
		bool visible = false;
		switch (grpx.ChartType)
		{
			case Chart2DTypeEnum.XYPlot:
				if (grpx.Use3D && grpx._chart._chartarea.GetPlotArea().Is3DActive())
					visible = true;
				break;

			case Chart2DTypeEnum.Pie:
			case Chart2DTypeEnum.Bar:
			case Chart2DTypeEnum.Area:
			case Chart2DTypeEnum.HiLo:
			case Chart2DTypeEnum.HiLoOpenClose:
			case Chart2DTypeEnum.Candle:
			case Chart2DTypeEnum.Gantt:
				visible = true;
				break;

			case Chart2DTypeEnum.Radar:
				if (grpx.Radar.Filled)
					visible = true;
				break;
		}
		return visible;
	}

	static public void DrawLegendSymbol (Graphics g, Rectangle rc, ChartDataSeries cds, 
		ChartGroup grpx, Color outline, Color backColor)
	{
		// Filled groups get a color swatch; other groups get a line sample with symbols.
		if (IsFilledGroup (grpx))
		{
			SolidBrush fillBrush = new SolidBrush (cds.LineStyle.Color);

			// The swatch shrinks by a fifth on each side: a 50 by 20 cell becomes a 30 by 12
			// rectangle offset by 10, 4.
			rc.Inflate (-rc.Width /5, -rc.Height / 5);
			g.FillRectangle (fillBrush, rc);
			fillBrush.Dispose();
    
			Pen pen = new Pen (outline);
			g.DrawRectangle (pen, rc);
			pen.Dispose();
		}
		else
		{
			// the line
			if (cds.LineStyle.Pattern != LinePatternEnum.None)
			{
				Pen pen = new Pen (cds.LineStyle.Color, cds.LineStyle.Thickness);
				// The pattern is cast straight to DashStyle, so the two enums must keep matching
				// numeric values.
				pen.DashStyle = (DashStyle)cds.LineStyle.Pattern;
				g.DrawLine (pen, rc.X, rc.Y + rc.Height / 2, rc.X + rc.Width, rc.Y + rc.Height / 2);
				pen.Dispose();
			}

			// the symbol
			if (cds.SymbolStyle.Shape != SymbolShapeEnum.None)
			{
				SymbolRenderer symbol = new SymbolRenderer ((C1.Win.DorviRoBase.SymbolShapeEnum)cds.SymbolStyle.Shape, 
					cds.SymbolStyle.Color, 
					cds.SymbolStyle.Size);
				if (!cds.SymbolStyle.OutlineColor.IsEmpty)
				{
					symbol.BorderColor(cds.SymbolStyle.OutlineColor);
					symbol.BorderWidth(cds.SymbolStyle.OutlineWidth);
				}
				// Size is capped at 12 and border width at 2 so a large plot symbol still fits the
				// small legend cell.
				if (symbol.Size() > 12) symbol.Size(12);
				if (symbol.BorderWidth() > 2) symbol.BorderWidth(2);

				// we draw two symbols instead of only one
				symbol.Render (g, new PointF (rc.X + rc.Width/3, rc.Y + rc.Height / 2));
				symbol.Render (g, new PointF (rc.X + 2 * rc.Width/3, rc.Y + rc.Height / 2));

				// Resources are released only after both renders, and the symbol is not used
				// afterwards.
				symbol.ReleaseResources();
			}
		}		
	}

	static public Bitmap CreateLegendBitmap (Size size, ChartDataSeries cds, 
		ChartGroup grpx, Color outline, Color backColor)
	{
		// The caller owns and disposes the returned bitmap; the Graphics is disposed here once
		// drawing ends.
		Bitmap bmp = new Bitmap (size.Width, size.Height);
		Graphics g = Graphics.FromImage (bmp);
		g.Clear (backColor);

		// the legend
		DrawLegendSymbol (g, new Rectangle (Point.Empty, size), 
			cds, grpx, outline, backColor);
		g.Dispose();
		return bmp;
	}

	static public bool HasAxisLabels (Chart2DTypeEnum ct)
	{
		// Pie, bubble and the high-low family return false; every other type, unknown ones
		// included, returns true.
		switch (ct)
		{
			case Chart2DTypeEnum.Pie:
			case Chart2DTypeEnum.Bubble:
			case Chart2DTypeEnum.HiLo:
			case Chart2DTypeEnum.HiLoOpenClose:
			case Chart2DTypeEnum.Candle:
				return false;

			default:
				return true;
		}
	}

	static public bool HasBarLikeAxes (Chart2DTypeEnum ct)
	{
		// Only these four types qualify; Is3DCapable combines this list with the group's Use3D
		// flag.
		switch (ct)
		{
			case Chart2DTypeEnum.XYPlot:
			case Chart2DTypeEnum.Pie:
			case Chart2DTypeEnum.Bar:
			case Chart2DTypeEnum.Area:
				return true;

			default:
				return false;
		}
	}

	static public bool Is3DCapable (ChartGroup cg)
	{
		return (cg.Use3D && HasBarLikeAxes (cg.ChartType));
	}

	/// <summary>
	/// These arrays are shared by every caller of GetAxisLabels, so callers must not change their
	/// entries.
	/// </summary>
	static private string[] s_valueLabels1 = new string[] {"X", "Y", "Y1 (Size)"};
	static private string[] s_valueLabels2 = new string[] {"X", "Y (High)", "Y1 (Low)"};
	static private string[] s_valueLabels3 = new string[] {"X", "Y (High)", "Y1 (Low)", "Y2 (Open)", "Y3 (Close)"};
	static private string[] s_valueLabels4 = new string[] {"X (Item)", "Y (Radius)"};
	static private string[] s_valueLabels5 = new string[] {"X (Angle)", "Y (Radius)"};
	static private string[] s_valueLabels  = new string[] {"X", "Y"};
	static private string[] s_valueLabels6 = new string[] {"X", "Y (Start)", "Y1 (Finish)"};

	static public string[] GetAxisLabels (Chart2DTypeEnum ct)
	{
		// Each type maps to the names of the values its points carry; unlisted types fall back to
		// plain X and Y.
		switch (ct)
		{
			case Chart2DTypeEnum.Bubble:
				return s_valueLabels1;

			case Chart2DTypeEnum.HiLo:
				return s_valueLabels2;

			case Chart2DTypeEnum.HiLoOpenClose:
			case Chart2DTypeEnum.Candle:
				return s_valueLabels3;

			case Chart2DTypeEnum.Radar:
				return s_valueLabels4;

			case Chart2DTypeEnum.Polar:
				return s_valueLabels5;

			case Chart2DTypeEnum.Gantt:
				return s_valueLabels6;

			default:
				return s_valueLabels;
		}
	}
	#endregion

	#region Forms
	static public void PositionFormBelowControl (Control ctl, Form frm)
	{
		// A null control leaves the form where it is.
		if (ctl != null)
		{
			// The form starts at the control's bottom-left in screen coordinates, is pushed inside
			// the working area horizontally, and flips above the control if it overflows the
			// bottom: a control at screen y 700, height 20, with a 300-high form and working area
			// ending at 900 gives 720 first, then 700 - 300 = 400.
			frm.Location = ctl.PointToScreen (new Point (0, ctl.Height));

			Rectangle rc = Screen.GetWorkingArea (ctl);
			if (frm.Location.X < rc.Left)
				frm.Location = new Point (rc.Left, frm.Location.Y);
			if (frm.Location.X + frm.Size.Width > rc.Right)
				frm.Location = new Point (rc.Right - frm.Size.Width, frm.Location.Y);
			if (frm.Location.Y + frm.Size.Height > rc.Bottom)
			{
				Point pt = ctl.PointToScreen (new Point (0, 0));
				frm.Location = new Point (frm.Location.X, pt.Y - frm.Size.Height);
			}
		}
	}
	
	/// <summary>
	/// Expects minVal no greater than maxVal; the lower bound is checked first.
	/// </summary>
	static public int ClampValue (int val, int minVal, int maxVal)
	{
		if (val < minVal)
			return minVal;
		if (val > maxVal)
			return maxVal;
		return val;
	}

	#endregion

	#region Designer images
	static public void SaveImageListAsPng (ImageList il, string baseName)
	{
		// save the images
		for (int i = 0; i < il.Images.Count; i++)
		{
			// Files are named baseName-0.png, baseName-1.png and so on, the same numbering
			// LoadEmbeddedImages uses for resource names.
			string path = string.Format ("{0}-{1}.png", baseName, i);
			il.Images[i].Save (path, System.Drawing.Imaging.ImageFormat.Png);
		} 
	}

	static public Image[] LoadEmbeddedImages (System.Reflection.Assembly asm, string baseName, int count)
	{
		try
		{
			// Any failure, such as a missing resource leaving the stream null, returns null for
			// the whole set rather than a partial array.
			Image[] images = new Image[count];
			
			// import the embedded images
			string c1GridAssemblyName = "C1.Win.DorviRo";
			// Resources are looked up as "C1.Win.DorviRo.Designer2.Images.<baseName>-<i>.png" for
			// i from 0 to count-1.
			string baseResourceName = c1GridAssemblyName + ".Designer2.Images." + baseName + "-";
			for (int i = 0; i < count; i++)
			{
				// Resources are read from asm, but the name prefix is fixed and not taken from
				// asm.
				System.IO.Stream s = asm.GetManifestResourceStream (baseResourceName + i.ToString() + ".png");
				images[i] = new Bitmap (s);
				s.Close();
			}
			return images;
		}
		catch
		{
			return null;
		}
	}

	static public void SetImageListImages (ImageList il, Image[] images)
	{
		// A null array, as LoadEmbeddedImages returns on failure, leaves the list untouched.
		if (images == null)
			return;
		il.Images.Clear();
		// Old images are cleared and the depth is set before the new images are added.
		il.ColorDepth = ColorDepth.Depth24Bit;
		for (int i = 0; i < images.Length; i++)
			il.Images.Add (images[i]);
	}
	#endregion
}

#region class FormEditorContext

/// <summary>
/// Lets a UI type editor run outside the designer: it hands itself out as the editor service, shows
/// dialogs owned by the given parent form, and answers the type-descriptor members with null or
/// approval.
/// </summary>
internal class FormEditorContext : IWindowsFormsEditorService, ITypeDescriptorContext
{
	Form parentForm;
	
	public FormEditorContext(Form parentForm)
	{
		this.parentForm = parentForm;
	}

	#region IWindowsFormsEditorService Members

	public object GetService(Type serviceType)
	{
		// Only the editor service is provided; any other request returns null.
		if (serviceType == typeof(IWindowsFormsEditorService)) return this;
		return null;
	}

	public DialogResult ShowDialog(Form dlg)
	{
		return dlg.ShowDialog(parentForm);
	}

	/// <summary>
	/// Drop-down requests return at once with nothing shown, so only modal dialogs take effect
	/// through this context.
	/// </summary>
	public void CloseDropDown()
	{
	}

	public void DropDownControl(Control control)
	{
	}

	#endregion


	#region ITypeDescriptorContext Members
	System.ComponentModel.IContainer System.ComponentModel.ITypeDescriptorContext.Container
	{
		get {return null;}
	}

	object System.ComponentModel.ITypeDescriptorContext.Instance
	{
		get {return null;}
	}

	System.ComponentModel.PropertyDescriptor System.ComponentModel.ITypeDescriptorContext.PropertyDescriptor
	{
		get {return null;}
	}
	#endregion


	#region ITypeDescriptorContext Methods

	public void OnComponentChanged()
	{
	}

	/// <summary>
	/// Returning true lets every pending change proceed.
	/// </summary>
	public bool OnComponentChanging()
	{
		return true;
	}

	#endregion
	

}

#endregion

#region class DesignerTypeContext

/// <summary>
/// Wraps either a service provider or a component, whichever constructor was used; the other field
/// stays null.
/// </summary>
internal class DesignerTypeContext : ITypeDescriptorContext
{
	System.ComponentModel.IComponent owner;
	System.IServiceProvider parent;

	#region Constructors
	public DesignerTypeContext (System.IServiceProvider parent)
	{ 
		this.parent = parent;
	}

	public DesignerTypeContext (System.ComponentModel.IComponent owner)
	{ 
		this.owner = owner;
	}
	#endregion

	#region ITypeDescriptorContext interface

	System.ComponentModel.IContainer System.ComponentModel.ITypeDescriptorContext.Container
	{
		// An owner given here must be sited, since its Site is read without a check.
		get { return owner != null ? owner.Site.Container : null; }
	}

	object System.ComponentModel.ITypeDescriptorContext.Instance
	{
		get { return null; }
	}

	System.ComponentModel.PropertyDescriptor System.ComponentModel.ITypeDescriptorContext.PropertyDescriptor
	{
		get { return null; }
	}

	#endregion

	#region IServiceProvider Members

	public object GetService(Type serviceType)
	{
		// When built from an owner there is no parent, so every service request returns null.
		return parent != null ? parent.GetService(serviceType) : null;
	}


	public void OnComponentChanged()
	{
	}

	public bool OnComponentChanging()
	{
		return true;
	}

	#endregion
}

#endregion
