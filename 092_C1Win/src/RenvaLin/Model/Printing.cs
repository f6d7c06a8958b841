// The Gantt view's printing information and the cell a print pass draws, written from their callers
// (RenvaLin.ObjectModel.cs, C1.Win.RenvaLin.FieldsAndConstructor.cs, RenvaLin.PublicMethods.cs, PrintLayout.cs, GanttGridBase.PrintCell,
// GanttChartGrid's owner-draw code, PredecessorLinkRouter.DrawPrintedRowLinks); no part declares them. The page
// printer (RenvaLin/Printing/GanttPrinter.cs) needs the print document library's PrintSurface, AlignValues and
// ImagePlacement, which stand in no part, so this PrintInfo finds that library absent: printing is reported
// disabled (the print button stays disabled) and Print/Preview do nothing, as the scheduler's PrintInfo (501).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.BrateTra;

namespace C1.Win.RenvaLin.Printing
{
	/// <summary>Holds the information used in printing the Gantt view.</summary>
	public class PrintInfo
	{
		readonly RenvaLin _view;
		bool _printBorders = true;
		bool _printAllGridColumns = true;
		int _numberOfFirstColumns = 1;
		DateTime _startDate = DateTime.Today;
		DateTime _endDate = DateTime.Today.AddDays(14);

		internal PrintInfo(RenvaLin view)
		{
			_view = view;
		}

		/// <summary>Occurs before the view is printed; setting Cancel stops it.</summary>
		public event CancelEventHandler BeforePrint;

		/// <summary>Occurs before the print preview is shown; setting Cancel stops it.</summary>
		public event CancelEventHandler BeforePrintPreview;

		/// <summary>Gets whether the view can be printed: printing is enabled and the print document library is
		/// loaded (it is absent here).</summary>
		[Browsable(false)]
		public bool IsPrintingEnabled
		{
			get { return _view.EnablePrinting && PrintLibraryLoaded; }
		}

		internal static bool PrintLibraryLoaded
		{
			get { return false; }
		}

		/// <summary>Gets or sets whether cell borders are printed.</summary>
		[DefaultValue(true)]
		public bool PrintBorders
		{
			get { return _printBorders; }
			set { _printBorders = value; }
		}

		/// <summary>Gets or sets whether every grid column is printed, or only the first NumberOfFirstColumns.</summary>
		[DefaultValue(true)]
		public bool PrintAllGridColumns
		{
			get { return _printAllGridColumns; }
			set { _printAllGridColumns = value; }
		}

		/// <summary>Gets or sets how many grid columns are printed when PrintAllGridColumns is false.</summary>
		[DefaultValue(1)]
		public int NumberOfFirstColumns
		{
			get { return _numberOfFirstColumns; }
			set { _numberOfFirstColumns = Math.Max(1, value); }
		}

		/// <summary>Gets or sets the first date of the printed chart.</summary>
		public DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}

		/// <summary>Gets or sets the last date of the printed chart.</summary>
		public DateTime EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}

		// The page's header, footer and legend texts, fonts and colours, repeated columns, scaling and fitting, as the
		// print style form (Printing/PrintStyleOptionsForm.cs) edits them and the page printer reads them.
		string _headerLeft = string.Empty, _headerCenter = string.Empty, _headerRight = string.Empty;
		string _footerLeft = string.Empty, _footerCenter = "[Page number]", _footerRight = string.Empty;
		string _legendLeft = string.Empty, _legendCenter = string.Empty, _legendRight = string.Empty;
		Font _headerFont, _footerFont, _legendFont, _legendLabelFont;
		Color _headerColor = Color.Black, _footerColor = Color.Black, _legendColor = Color.Black, _legendLabelColor = Color.Black;
		int _numberOfRepeatColumns;
		double _scale = 1.0;
		float _legendTextAreaWidth = 2f;

		/// <summary>The Gantt view this information prints.</summary>
		internal RenvaLin Owner { get { return _view; } }

		/// <summary>Texts at the left, centre and right of the page header ("[Page number]", "[Page count]",
		/// "[Date]" and "[Time]" stand for their values).</summary>
		[DefaultValue("")]
		public string HeaderLeft { get { return _headerLeft; } set { _headerLeft = value ?? string.Empty; } }
		/// <summary>The header's centre text.</summary>
		[DefaultValue("")]
		public string HeaderCenter { get { return _headerCenter; } set { _headerCenter = value ?? string.Empty; } }
		/// <summary>The header's right text.</summary>
		[DefaultValue("")]
		public string HeaderRight { get { return _headerRight; } set { _headerRight = value ?? string.Empty; } }
		/// <summary>The footer's left text.</summary>
		[DefaultValue("")]
		public string FooterLeft { get { return _footerLeft; } set { _footerLeft = value ?? string.Empty; } }
		/// <summary>The footer's centre text (the page number unless set).</summary>
		[DefaultValue("[Page number]")]
		public string FooterCenter { get { return _footerCenter; } set { _footerCenter = value ?? string.Empty; } }
		/// <summary>The footer's right text.</summary>
		[DefaultValue("")]
		public string FooterRight { get { return _footerRight; } set { _footerRight = value ?? string.Empty; } }
		/// <summary>The legend's left text.</summary>
		[DefaultValue("")]
		public string LegendLeft { get { return _legendLeft; } set { _legendLeft = value ?? string.Empty; } }
		/// <summary>The legend's centre text.</summary>
		[DefaultValue("")]
		public string LegendCenter { get { return _legendCenter; } set { _legendCenter = value ?? string.Empty; } }
		/// <summary>The legend's right text.</summary>
		[DefaultValue("")]
		public string LegendRight { get { return _legendRight; } set { _legendRight = value ?? string.Empty; } }

		/// <summary>The header's font (the view's dialog font unless set).</summary>
		public Font HeaderFont { get { return _headerFont ?? _view.CreateDefaultFont(); } set { _headerFont = value; } }
		/// <summary>The footer's font.</summary>
		public Font FooterFont { get { return _footerFont ?? _view.CreateDefaultFont(); } set { _footerFont = value; } }
		/// <summary>The legend's font.</summary>
		public Font LegendFont { get { return _legendFont ?? _view.CreateDefaultFont(); } set { _legendFont = value; } }
		/// <summary>The font of the legend's bar labels.</summary>
		public Font LegendLabelFont { get { return _legendLabelFont ?? _view.CreateDefaultFont(); } set { _legendLabelFont = value; } }
		/// <summary>The header's text colour.</summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color HeaderColor { get { return _headerColor; } set { _headerColor = value; } }
		/// <summary>The footer's text colour.</summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color FooterColor { get { return _footerColor; } set { _footerColor = value; } }
		/// <summary>The legend's text colour.</summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color LegendColor { get { return _legendColor; } set { _legendColor = value; } }
		/// <summary>The legend's label colour.</summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color LegendLabelColor { get { return _legendLabelColor; } set { _legendLabelColor = value; } }

		// a font is saved only once set
		bool ShouldSerializeHeaderFont() { return _headerFont != null; }
		bool ShouldSerializeFooterFont() { return _footerFont != null; }
		bool ShouldSerializeLegendFont() { return _legendFont != null; }
		bool ShouldSerializeLegendLabelFont() { return _legendLabelFont != null; }

		/// <summary>How many first grid columns are repeated on every page (0: none).</summary>
		[DefaultValue(0)]
		public int NumberOfRepeatColumns
		{
			get { return _numberOfRepeatColumns; }
			set { _numberOfRepeatColumns = Math.Max(0, value); }
		}

		/// <summary>The print scale, from 0.1 to 5 (1: normal size).</summary>
		[DefaultValue(1.0)]
		public double Scale
		{
			get { return _scale; }
			set
			{
				if (double.IsNaN(value) || value < 0.1 || value > 5)
					throw new ArgumentOutOfRangeException("value", value, "The scale is from 0.1 to 5.");
				_scale = value;
			}
		}

		/// <summary>The width of the legend's text area, in inches.</summary>
		[DefaultValue(2f)]
		public float LegendTextAreaWidth
		{
			get { return _legendTextAreaWidth; }
			set { _legendTextAreaWidth = Math.Max(0f, value); }
		}

		/// <summary>Whether the chart is fitted to the page's width (the scale is then not applied).</summary>
		[DefaultValue(false)]
		public bool FitHorizontally { get; set; }

		/// <summary>Whether the chart is fitted to the page's height (the scale is then not applied).</summary>
		[DefaultValue(false)]
		public bool FitVertically { get; set; }

		/// <summary>Prints the view (nothing without the print document library).</summary>
		public void Print()
		{
			if (!IsPrintingEnabled)
				return;
			CancelEventArgs e = new CancelEventArgs();
			if (BeforePrint != null)
				BeforePrint(this, e);
		}

		/// <summary>Shows the print preview (nothing without the print document library).</summary>
		public void Preview()
		{
			if (!IsPrintingEnabled)
				return;
			CancelEventArgs e = new CancelEventArgs();
			if (BeforePrintPreview != null)
				BeforePrintPreview(this, e);
		}
	}

	/// <summary>Shows PrintInfo expanded in the property grid.</summary>
	internal class PrintInfoConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is PrintInfo)
				return string.Empty;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>A cell drawn for printing: the owner-draw arguments with the page's date span and the page's graphics.</summary>
	public class PrintCell : OwnerDrawCellEventArgs
	{
		readonly DateTime _start;
		readonly DateTime _end;
		Graphics _printGraphics;

		internal PrintCell(BrateTraBase view, Graphics g, int row, int col, SellaRex style, Rectangle rc, string text, Image image, DateTime start, DateTime end)
			: base(view, g, row, col, style, rc, text, image)
		{
			_start = start;
			_end = end;
		}

		/// <summary>The first date the printed page shows.</summary>
		public DateTime Start { get { return _start; } }

		/// <summary>The last date the printed page shows.</summary>
		public DateTime End { get { return _end; } }

		/// <summary>The page's graphics, or null when the cell is drawn into its metafile only.</summary>
		public Graphics PrintGraphics { get { return _printGraphics; } }

		internal void SetGraphics(Graphics graphics)
		{
			_printGraphics = graphics;
		}

		internal DateTime GetStartDate()
		{
			return _start;
		}

		/// <summary>The page the cell is printed on (its graphics), or null.</summary>
		internal Graphics GetPage()
		{
			return _printGraphics;
		}

		/// <summary>Draws the cell's default background and border (the parts the flags name) into the cell's graphics.</summary>
		internal void HookBackColor(DrawCellFlags flags)
		{
			if (Measuring || Bounds.Width == 0 || Bounds.Height == 0)
				return;
			((GanttGridBase)_view).DrawGanttCell(Graphics, Row, Col, StyleDisplay, Bounds, Text, Image, flags);
		}
	}

	/// <summary>Keeps the metafiles that owner-drawn cells were printed into, under a key the print pass reads back.</summary>
	internal class PrintMetafileHelper
	{
		static readonly PrintMetafileHelper _instance = new PrintMetafileHelper();
		readonly List<Metafile> _metafiles = new List<Metafile>();

		internal static PrintMetafileHelper GetInstance()
		{
			return _instance;
		}

		/// <summary>Stores a metafile and returns its key.</summary>
		internal object AddMetafile(Metafile metafile)
		{
			_metafiles.Add(metafile);
			return _metafiles.Count - 1;
		}

		/// <summary>The metafile stored under a key.</summary>
		internal Metafile GetMetafile(object key)
		{
			return _metafiles[(int)key];
		}

		/// <summary>Disposes the stored metafiles once a print pass is over.</summary>
		internal void Clear()
		{
			foreach (Metafile m in _metafiles)
				m.Dispose();
			_metafiles.Clear();
		}
	}
}

namespace C1.Win.RenvaLin.Printing
{
	using System.Windows.Forms;

	/// <summary>A button that picks a font (and its colour) in the font dialog, written from its callers (the field
	/// style and print style forms).</summary>
	internal class FontPicker : Button
	{
		Font _value;
		Color _color = Color.Black;

		public FontPicker()
		{
			ShowColor = false;
			ShowEffects = true;
		}

		/// <summary>Whether the dialog offers the colour.</summary>
		[DefaultValue(false)]
		public bool ShowColor { get; set; }

		/// <summary>Whether the dialog offers strikeout, underline and colour.</summary>
		[DefaultValue(true)]
		public bool ShowEffects { get; set; }

		/// <summary>The font picked.</summary>
		[Browsable(false)]
		public Font Value
		{
			get { return _value; }
			set
			{
				if (!object.Equals(_value, value))
				{
					_value = value;
					if (ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>The colour picked.</summary>
		[Browsable(false)]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					if (ColorChanged != null)
						ColorChanged(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler ValueChanged;
		public event EventHandler ColorChanged;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (FontDialog dialog = new FontDialog())
			{
				dialog.ShowColor = ShowColor;
				dialog.ShowEffects = ShowEffects;
				if (_value != null)
					dialog.Font = _value;
				dialog.Color = _color;
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					Value = dialog.Font;
					if (ShowColor)
						Color = dialog.Color;
				}
			}
		}
	}
}
