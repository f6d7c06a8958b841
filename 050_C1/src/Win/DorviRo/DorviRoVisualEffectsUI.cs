using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.VisualEffects;



namespace C1.Win.DorviRo
{
	/// <summary>
	/// SmartPainterForm - dialog with smart painter ctrl.
	/// </summary>
	internal class SmartPainterForm : Form, IDisposable
	{
		private DorviRo _chart;
		private ITypeDescriptorContext _context;
		private SmartPainterEngine _spe;
		private string _saved;
		
		private SmartPainterEditorCtrl ctrl;

		public SmartPainterForm( SmartPainterEngine sp,
			ITypeDescriptorContext context) : this(sp, context, null)
		{
		}

		public SmartPainterForm(SmartPainterEngine sp,
			DorviRo chart) : this(sp, null, chart)
		{}

		public SmartPainterForm(SmartPainterEngine sp,
			DorviRo chart,
			ref Rectangle rect) : this(sp, null, chart)
		{
			// An empty rectangle keeps the default position. Otherwise only its location is used.
			if (!rect.IsEmpty)
			{
				Location = rect.Location;
			}
		}

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Separator line 36 pixels above the bottom edge, just above the button row.
			GraphicsPath gp = GraphicsUtils.CreateRoundPath(
				new Rectangle(1, ClientSize.Height - 36, ClientSize.Width - 4, 2), 2f);
			e.Graphics.DrawPath(SystemPens.ControlDark, gp);
			gp.Dispose();
		}

		public SmartPainterForm(SmartPainterEngine sp,
			ITypeDescriptorContext context, DorviRo chart)
		{
			Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);

			_context = context;
			_chart = chart;
			_spe = sp;

			ctrl = new SmartPainterEditorCtrl();
			ctrl.SmartPainterEngine = sp;
			Controls.Add(ctrl);

			// Leaves a 38 pixel strip under the editor for the separator and buttons. OnPaint and
			// the button positions are measured from the bottom of this strip.
			ClientSize = new Size(ctrl.Size.Width, ctrl.Height + 38);
			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Text = C1.Util.Localization.C1Localizer.GetString("Visual Effects");

			if (_chart != null)
			{
				Form pf = _chart.FindForm();
				if (pf != null)
				{
					// Opens the dialog at the chart's top-right corner in screen coordinates, then
					// lets AdjustFormPosition move it if needed. This only happens when the chart
					// sits on a form.
					Point pt = pf.PointToScreen(new Point(_chart.Right, _chart.Top));
					DesktopLocation = pt;
					StartPosition = FormStartPosition.Manual;
					C1.Win.DorviRo.Designer.Utils.AdjustFormPosition(_chart, this);
				}
				ctrl.SampleColors = GetSampleColorsFromChart(_chart);
			}

			SmartPainter sm = ctrl.SmartPainter;
			if (sm != null)
			{
				sm.FilterProperties += new FilterPropertiesEventHandler(sp_FilterProperties);
			}

			if (_spe != null)
			{
				_spe.Changed += new EventHandler(sp_Changed);
			}

			ctrl.SampleInfo += new SampleInfoEventHandler(sp_SampleInfo);
			ctrl.ElementInfo += new EventHandler(sp_ElementInfo);

			// The form sees key presses before its child controls do. This lets OnKeyDown catch
			// Escape even when the editor control has focus.
			KeyPreview = true;

			if (_chart != null && !_chart.m_isWeb)
			{
				// This counter stays raised for as long as the dialog is open. OnClosed lowers it
				// under the same condition, so the increment and decrement must stay paired.
				_chart.changing_dt++;
			}

			Button btnOk = new Button();
			// The buttons are 22 pixels tall and start 27 pixels above the bottom, which leaves a
			// 5 pixel margin. The fixed x positions step by 80 pixels: a 70 pixel button plus a 10
			// pixel gap.
			btnOk.Location = new Point(191, ClientSize.Height - 27);
			btnOk.Size = new Size(70, 22);
			btnOk.Text = "OK";
			btnOk.DialogResult = DialogResult.OK;
			Controls.Add(btnOk);

			Button btnCancel = new Button();
			btnCancel.Location = new Point(271, ClientSize.Height - 27);
			btnCancel.Size = new Size(70, 22);
			btnCancel.Text = C1.Util.Localization.C1Localizer.GetString("Cancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(btnCancel);

			Button btnReset = new Button();
			btnReset.Location = new Point(351, ClientSize.Height - 27);
			btnReset.Size = new Size(70, 22);
			btnReset.Text = C1.Util.Localization.C1Localizer.GetString("Reset");
			btnReset.Click +=new EventHandler(btnReset_Click);
			Controls.Add(btnReset);
			
			AcceptButton = btnOk;
			ShowInTaskbar = false;

			// Snapshot of every setting, taken once all handlers are attached. OnClosed reloads it
			// when the dialog is cancelled, so any change made while the dialog is open is undone.
			_saved = sm != null ? sm.SaveToString() : null;
		}

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Closed"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			if (_chart != null && !_chart.m_isWeb)
			{
				// Mirrors the increment in the constructor. The guard must match exactly or the
				// counter drifts.
				_chart.changing_dt--;
			}
			// The Escape key and the window close box also end up here with DialogResult Cancel,
			// because closing a modal form without a result reports Cancel. Both paths therefore
			// restore the snapshot.
			if (DialogResult == DialogResult.Cancel && _saved != null)
			{
				// Reload first, then notify. NotifyChanges raises Changed, and sp_Changed then
				// repaints the chart and tells the designer that the restored values are current.
				_spe.LoadAllFromString(_saved);
				_spe.NotifyChanges();
			}
		}

		/// <summary>
		/// Explicit interface implementation. It detaches the event handlers before the normal form
		/// disposal runs.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (_chart != null)
			{
				VisualEffects vis = _chart.VisualEffects;
				if (vis != null)
				{
					vis.FilterProperties -=
						new FilterPropertiesEventHandler(
						sp_FilterProperties);
				}
			}
			if (_spe != null)
			{
				_spe.Changed -= new EventHandler(sp_Changed);
			}
			Dispose();
		}

		/// <summary>
		/// Runs on every engine change. It repaints the live chart and, when the dialog runs under
		/// a designer context, reports the component as changed.
		/// </summary>
		private void sp_Changed(object sender, EventArgs e)
		{
			if (_chart != null)
			{
				_chart.Invalidate();
			}
			if (_context != null)
			{
				_context.OnComponentChanged();
			}
		}

		private void sp_FilterProperties(object sender, FilterPropertiesEventArgs e)
		{
			System.Collections.ArrayList list = 
				new System.Collections.ArrayList();

			SmartPainter sp = sender as SmartPainter;
			// When a preset element is selected, GroupElements is always hidden. Rounding is also
			// hidden when the element is text.
			if (sp != null && sp.PresetName != null)
			{
				list.Add("GroupElements");
				if (sp.PresetName.EndsWith(".Text") || sp.IsText)
				{
					list.Add("Rounding");
				}
			}
			else if (_chart != null)
			{
				// With no preset selected, a property is hidden only when no chart group uses a
				// type it affects. For example, Rounding stays visible if any group is a Bar or
				// Gantt chart.
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Pie))
				{
					list.Add("GroupElements");
				}
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Bar) &&
				   !_chart.ChartGroups._hasType(Chart2DTypeEnum.Gantt))
				{
					list.Add("Rounding");
				}
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Candle) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.HiLo) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.HiLoOpenClose) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Polar) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Radar) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Step) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.XYPlot))
				{
					list.Add("Scalable");
					list.Add("ScaleEffect");
				}
			}
			// Names listed here are hidden from the property editor. If the list is empty, every
			// property stays visible.
			e.Unused = (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns one colour per series across all groups, with earlier groups first. For example,
		/// groups holding 3 and 2 series give 5 colours, and indices 0 to 2 come from the first
		/// group.
		/// </summary>
		private Color[] GetSampleColorsFromChart(DorviRo chart)
		{
			// The first pass only counts series so the array can be sized exactly. The second pass
			// fills it in the same order. An empty chart yields an empty array.
			int len = 0;
			foreach (ChartGroup cg in chart.ChartGroups.ChartGroupsCollection)
			{
				len += cg.ChartData.SeriesList.Count;
			}
			Color[] colors = new Color[len];
			int i = 0;
			foreach (ChartGroup cg in chart.ChartGroups.ChartGroupsCollection)
			{
				ChartDataSeriesCollection dsc = cg.ChartData.SeriesList;
				int count = dsc.Count;
				for (int j = 0; j < count; ++j)
				{
					ChartDataSeries ds = dsc[j];
					// Symbol-based chart types take the series symbol colour, and all other types
					// take the primary fill colour.
					switch (cg.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.Step:
						  colors[i++] = ds.SymbolStyle.Color;
						  break;
						default:
						  colors[i++] = ds.FillStyle.Color1;
						  break;
					}
				}
			}
			return colors;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		private void sp_ElementInfo(object sender, EventArgs e)
		{
			// The element name arrives as the event sender. A null or empty name falls back to the
			// plain title.
			string elemName = sender as string;
			if (elemName != null && elemName.Length > 0)
			{
				Text = string.Format(C1.Util.Localization.C1Localizer.GetString("Visual Effects") + " - {0}", elemName);
			}
			else
			{
				Text = C1.Util.Localization.C1Localizer.GetString("Visual Effects");
			}
		}

		/// <summary>
		/// Preview colours and fonts come from the chart's own header and footer. Preset names not
		/// handled here keep whatever values the event already carries.
		/// </summary>
		private void sp_SampleInfo(object sender, SampleInfoEventArgs e)
		{
			if (_chart == null)
			{
				return;
			}
			string str = e.PresetName;
			if (str == "Header")
			{
				e.Color = _chart.Header.Style.BackColor;
			}
			else if (str == "Header.Text")
			{
				e.Color = _chart.Header.Style.ForeColor;
				e.Font = _chart.Header.Style.Font;
			}
			else if (str == "Footer")
			{
				e.Color = _chart.Footer.Style.BackColor;
			}
			else if (str == "Footer.Text")
			{
				e.Color = _chart.Footer.Style.ForeColor;
				e.Font = _chart.Footer.Style.Font;
			}
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// The reset runs only after the user confirms the warning.
			if (MessageBox.Show(this, C1.Util.Localization.C1Localizer.GetString("Current settings will be lost. Continue?"), C1.Util.Localization.C1Localizer.GetString("Warning"),
				MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
			{
				if (_spe != null)
				{
					_spe.Reset();
					_spe.NotifyChanges();
					// Reread makes the editor control show the reset values.
					ctrl.Reread();
				}
			}
		}
	}


	/// <summary>
	/// Container for settings of the DorviRo's VisualEffects engine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Always)]
	[Browsable(true)]
	public class VisualEffects : SmartPainter
	{
		private VisualEffectsStyleCollection _styles;
		internal DorviRo _chart;

		/// <summary>
		/// A fixed set of styles. Each name is both the lookup key for the string indexer and the
		/// element key passed to GetProperty and SetProperty.
		/// </summary>
		private void InitStyles()
		{
			_styles = new VisualEffectsStyleCollection(this);
			_styles.Add(new VisualEffectsStyle(this, "Default"));
			_styles.Add(new VisualEffectsStyle(this, "Group0"));
			_styles.Add(new VisualEffectsStyle(this, "Group1"));
			_styles.Add(new VisualEffectsStyle(this, "Header"));
			_styles.Add(new VisualEffectsStyle(this, "Header.Text"));
			_styles.Add(new VisualEffectsStyle(this, "Footer"));
			_styles.Add(new VisualEffectsStyle(this, "Footer.Text"));
		}

		internal VisualEffects(SmartPainterEngine spe, DorviRo chart)
			: base(spe)
		{
			_chart = chart;
			InitStyles();
		}

		/// <summary>
		/// Gets style by the specified index.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets style by the specified index.")]
		public VisualEffectsStyle this[int i]
		{
			get { return _styles[i]; }
		}

		/// <summary>
		/// Gets style by the specified name.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets style by the specified name.")]
		public VisualEffectsStyle this[string name]
		{
			get { return _styles[name]; }
		}

		/// <summary>
		/// Gets the collection of the VisualEffectsStyle.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets the collection of the VisualEffectsStyle.")]
		public VisualEffectsStyleCollection Styles
		{
			get { return _styles; }
		}
	}

	/// <summary>
	/// Maintains a collection of the VisualEffectsStyle objects.
	/// </summary>
	[Editor(typeof(VisualEffectsStyleCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class VisualEffectsStyleCollection 
		: System.Collections.ReadOnlyCollectionBase
	{
		internal VisualEffects _owner;

		internal VisualEffectsStyleCollection(VisualEffects owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Internal, so callers outside the assembly cannot add to the collection and it stays
		/// read-only for them.
		/// </summary>
		internal int Add(VisualEffectsStyle style)
		{
			return InnerList.Add(style);
		}

        /// <summary>
        /// Gets style by the specified index.
        /// </summary>
        [C1.Util.Localization.C1Description("Gets style by the specified index.")]
		public VisualEffectsStyle this[int i]
		{
			get { return (VisualEffectsStyle)InnerList[i]; }
		}

        /// <summary>
        /// Gets style by the specified name.
        /// </summary>
        [C1.Util.Localization.C1Description("Gets style by the specified name.")]
		public VisualEffectsStyle this[string name]
		{
			get
			{
				foreach (VisualEffectsStyle vs in InnerList)
				{
					if (vs.Name == name) return vs;
				}
				// Names are matched exactly and are case-sensitive. An unknown name throws instead
				// of returning null.
				throw new ArgumentException();
			}
		}
	}

	/// <summary>
	/// Container for properties of element.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class VisualEffectsStyle
	{
		private SmartPainter _sp;
		private string _name;
		
		private ShadowStyle _shadow;
		private LightStyle _light;
		private EdgeStyle _edge;
		private ColorOptions _colors;

		/// <summary>
		/// Every sub-style holds this style and reads and writes through its painter and name. None
		/// of them stores values of its own.
		/// </summary>
		internal VisualEffectsStyle(SmartPainter sp, string name)
		{
			_sp = sp;
			_name = name;
			_shadow = new ShadowStyle(this);
			_light = new LightStyle(this);
			_edge = new EdgeStyle(this);
			_colors = new ColorOptions(this);
		}

		/// <summary>
		/// Gets style name.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets style name.")]
		public string Name 
		{
			get { return _name; }
		}

		/// <summary>
		/// Enables effects.
		/// </summary>
		[C1.Util.Localization.C1Description("Enables effects.")]
		[C1.Util.Localization.C1Category("Appearance")]
		public bool Enabled
		{
			// Flags are stored as floats. Any nonzero value reads as true, and setting writes 1 or
			// 0.
			get { return _sp.GetProperty(_name, "Enabled") != 0; }
			set	{ _sp.SetProperty(_name, "Enabled", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the size of 
		/// elements depends on control size. 
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets a value indicating whether the size of elements depends on control size.")]
		public bool Scalable
		{
			get { return _sp.GetProperty(_name, "Scalable") != 0; }
			set { _sp.SetProperty(_name, "Scalable", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets a scale factor which is used to scale elements 
		/// when <see cref="Scalable"/> property is true.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets a scale factor which is used to scale elements when Scalable property is true.")]
		public float ScaleEffect
		{
			get { return _sp.GetProperty(_name, "ScaleEffect"); }
			set
			{
				// Out-of-range input is clamped, not rejected. For example, 1.5 is stored as 1 and
				// -0.2 as 0.
				if (value < 0) value = 0;
				else if (value > 1) value = 1;
				_sp.SetProperty(_name, "ScaleEffect", value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the graphic elements 
		/// can be grouped when rendering.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets a value indicating whether the graphic elements can be grouped when rendering.")]
		public bool GroupElements
		{
			get { return _sp.GetProperty(_name, "GroupElements") != 0; }
			set { _sp.SetProperty(_name, "GroupElements", value ? 1 : 0); }
		}

		/// <summary>
		/// Gets or sets the angle which is used during rendering.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the angle which is used during rendering.")]
		[C1.Util.Localization.C1Category("Appearance")]
		public float Angle
		{
			get { return _sp.GetProperty(_name, "Angle"); }
			set
			{
				// Clamped to the range -180 to 180, so 270 is stored as 180.
				if (value < -180) value = -180;
				else if (value > 180) value = 180;
				_sp.SetProperty(_name, "Angle", value);
			}
		}

		/// <summary>
		/// Gets the shadow settings for the style.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets the shadow settings for the style.")]
		[C1.Util.Localization.C1Category("Styles")]
		public ShadowStyle Shadow
		{
			get { return _shadow; }
		}
		
		/// <summary>
		/// Gets the light settings for the style.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets the light settings for the style.")]
		[C1.Util.Localization.C1Category("Styles")]
		public LightStyle Light
		{
			get { return _light; }
		}

		/// <summary>
		/// Gets the edge settings for the style
		/// </summary>
		[C1.Util.Localization.C1Description("Gets the edge settings for the style.")]
		[C1.Util.Localization.C1Category("Styles")]
		public EdgeStyle Edge
		{
			get { return _edge; }
		}

		/// <summary>
		/// Gets color options for the style.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets color options for the style.")]
		[C1.Util.Localization.C1Category("Styles")]
		public ColorOptions Colors
		{
			get { return _colors; }
		}

		/// <summary>
		/// Container for properties of element's shadow.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class ShadowStyle
		{
			private VisualEffectsStyle _style;

			internal ShadowStyle(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the shadow offset.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the shadow offset.")]
			public float Offset
			{
				get { return _style._sp.GetProperty(_style._name, "Offset"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 5) value = 5;
					_style._sp.SetProperty(_style._name, "Offset", value);
				}
			}

			/// <summary>
			/// Gets or sets the shadow transparency.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the shadow transparency.")]
			public int Transparency
			{
				// The stored float is truncated toward zero on read, so 12.9 reads as 12.
				get { return (int)_style._sp.GetProperty(_style._name, "Transparency"); }
				set
				{
					// Clamped to the 0 to 255 byte range.
					if (value < 0) value = 0;
					else if (value > 255) value = 255;
					_style._sp.SetProperty(_style._name, "Transparency", value);
				}
			}

			/// <summary>
			/// Gets or sets a value indicating whether the shadow has soft shape.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets a value indicating whether the shadow has soft shape.")]
			public bool Soft
			{
				get { return _style._sp.GetProperty(_style._name, "Soft") != 0; }
				set { _style._sp.SetProperty(_style._name, "Soft", value ? 1 : 0); }
			}
		}

		/// <summary>
		/// Container for properties of light effect.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class LightStyle
		{
			private VisualEffectsStyle _style;

			internal LightStyle(VisualEffectsStyle style)
			{
				_style = style;
			}
			
			/// <summary>
			/// Gets or sets the light intensity.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the light intensity.")]
			public float Intensity
			{
				get { return _style._sp.GetProperty(_style._name, "Intensity"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 1) value = 1;
					_style._sp.SetProperty(_style._name, "Intensity", value);
				}
			}

			/// <summary>
			/// Gets or sets the light shape.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the light shape.")]
			public LightShapeEnum Shape
			{
				// The enum is stored as its integer value in float form, and the getter casts it
				// back. A stored value that is not defined in the enum is still returned without a
				// check.
				get { return (LightShapeEnum)(int)_style._sp.GetProperty(_style._name, "Shape"); }
				set { _style._sp.SetProperty(_style._name, "Shape", (float)(int)value); }
			}

			/// <summary>
			/// Gets or sets the light scale. When scale is less then one the light
			/// pattern is repeated through the element.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the light scale. When scale is less than one the light pattern is repeated through the element.")]
			public float Scale
			{
				get { return _style._sp.GetProperty(_style._name, "Scale"); }
				set
				{
					// The lower bound is 0.1 rather than 0, so a scale of zero is never stored.
					if (value < 0.1f) value = 0.1f;
					else if (value > 1) value = 1;
					_style._sp.SetProperty(_style._name, "Scale", value);
				}
			}

			/// <summary>
			/// Gets or sets the position of light focus.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the position of light focus.")]
			public float Focus
			{
				get { return _style._sp.GetProperty(_style._name, "Focus"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 1) value = 1;
					_style._sp.SetProperty(_style._name, "Focus", value);
				}
			}

			/// <summary>
			/// Gets or sets the light shift.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the light shift.")]
			public float Shift
			{
				get { return _style._sp.GetProperty(_style._name, "Shift"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 1) value = 1;
					_style._sp.SetProperty(_style._name, "Shift", value);
				}
			}

			/// <summary>
			/// Gets or sets the size of light spot.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the size of light spot.")]
			public float Size
			{
				get { return _style._sp.GetProperty(_style._name, "Size"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 1) value = 1;
					_style._sp.SetProperty(_style._name, "Size", value);
				}
			}

			/// <summary>
			/// Gets or sets the type of light gradient.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the type of light gradient.")]
			public LightGradientEnum Gradient
			{
				get { return (LightGradientEnum)(int)_style._sp.GetProperty(_style._name, "Gradient"); }
				set { _style._sp.SetProperty(_style._name, "Gradient", (float)(int)value); }
			}
		}

		/// <summary>
		/// Container for properties of element's edge.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class EdgeStyle
		{
			private VisualEffectsStyle _style;

			internal EdgeStyle(VisualEffectsStyle style)
			{
				_style = style;
			}
			
			/// <summary>
			/// Gets or sets the width of element edge. When <see cref="VisualEffectsStyle.Scalable"/> property is true
			/// it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Width
			{
				get { return _style._sp.GetProperty(_style._name, "Width"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 2) value = 2;
					_style._sp.SetProperty(_style._name, "Width", value);
				}
			}

			/// <summary>
			/// Gets or sets the radius rounding for rectangular elements. When <see cref="VisualEffectsStyle.Scalable"/> property is true
			/// it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Rounding
			{
				get { return _style._sp.GetProperty(_style._name, "Rounding"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 5) value = 5;
					_style._sp.SetProperty(_style._name, "Rounding", value);
				}
			}
		}

		/// <summary>
		/// Container for color options of the element.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public class ColorOptions
		{
			private VisualEffectsStyle _style;

			internal ColorOptions(VisualEffectsStyle style)
			{
				_style = style;
			}

			/// <summary>
			/// Gets or sets the brightness adjustment from -100 to 100.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the brightness adjustment from -100 to 100.")]
			public int Brightness
			{
				get { return (int)_style._sp.GetProperty(_style._name, "Brightness"); }
				set
				{
					// Clamped to the range -100 to 100. For example, 150 becomes 100.
					if (value < -100) value = -100;
					else if (value > 100) value = 100;
					_style._sp.SetProperty(_style._name, "Brightness", value);
				}
			}

			/// <summary>
			/// Gets or sets the saturation adjustment from -100 to 100.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the saturation adjustment from -100 to 100.")]
			public int Saturation
			{
				get { return (int)_style._sp.GetProperty(_style._name, "Saturation"); }
				set
				{
					if (value < -100) value = -100;
					else if (value > 100) value = 100;
					_style._sp.SetProperty(_style._name, "Saturation", value);
				}
			}

			/// <summary>
			/// Gets or sets the color hue shift from 0 to 359.
			/// </summary>
			[C1.Util.Localization.C1Description("Gets or sets the color hue shift from 0 to 359.")]
			public int HueShift
			{
				get { return (int)_style._sp.GetProperty(_style._name, "HueShift"); }
				set
				{
					if (value < 0) value = 0;
					else if (value > 359) value = 359;
					_style._sp.SetProperty(_style._name, "HueShift", value);
				}
			}
		}
	}
}
