/*
 * Keeps a fixed set of named visual-effect styles for one chart field: a "Default" style and six
 * others, each created with the Default style passed to it. Any change to the style collection is
 * reported as a change of the Styles property. Copying and serialization match styles by name. The
 * collection is written only when at least one style differs from its default.
 */
using System.ComponentModel;
using System.Linq;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies the combination of the visual effects applied to the chart elements.
	/// </summary>
	public class ChartVisualEffects : ChartObject
	{
		private const string c_Styles  = "Styles";	

		private ChartVisualEffectsStylesCollection _styles;
		private readonly ChartField _chart;

		internal ChartVisualEffects(ChartField chart)
		{
			_chart = chart;
			Init();
		}

		private void Init()
		{
			_styles = new ChartVisualEffectsStylesCollection(this);

			// Default is built first so that it exists when it is handed to each of the other six
			// styles.
			var defStyle = new ChartVisualEffectsStyle("Default", null);
			_styles.Add(defStyle);
			var names = new[] { "Group0", "Group1", "Header", "Header.Text", "Footer", "Footer.Text" };
			foreach (var name in names)
				_styles.Add(new ChartVisualEffectsStyle(name, defStyle));

			// The handler is attached only after the seven initial adds, so building the
			// collection raises no Styles property change.
			_styles.CollectionChanged += (s, e) => OnPropertyChanged(c_Styles);
		}

		internal ChartField Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// Returns the <see cref="ChartVisualEffectsStyle"/> by index.
		/// </summary>
		public ChartVisualEffectsStyle this[int index]
		{
            get { return _styles[index]; }
		}

		/// <summary>
		/// Returns the <see cref="ChartVisualEffectsStyle"/> by name.
		/// </summary>
		public ChartVisualEffectsStyle this[string name]
		{
			get { return _styles[name]; }
		}

        /// <summary>
        /// Gets the collections of the visual effect styles. Each <see cref="C1.Win.FlexReport.Chart.ChartVisualEffectsStyle"/> object describes one visual effect for all the chart elements. 
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartVisualEffects.Styles", "The collection of VisualEffectsStyle objects.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartVisualEffectsStylesCollection Styles
		{
			get { return _styles; }
		}

		private bool ShouldSerializeStyles()
		{
			// One non-default style is enough for the whole collection to be written and for
			// IsDefault to return false.
			return _styles.Any(style => !style.IsDefault);
		}

		#region ** overrides

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			var src = source as ChartVisualEffects;
			if (src == null)
				return;

			// Styles are matched by Name, and a source style with no same-named style here is
			// skipped, so the set of seven styles never grows or shrinks.
			foreach (var srcStyle in src._styles)
			{
				var destStyle = _styles[srcStyle.Name];
				if (destStyle != null)
					destStyle.AssignFrom(srcStyle);
			}
		}

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault && !ShouldSerializeStyles();
			}
		}
	
		#endregion

		#region ** serialization	

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartVisualEffects>
		{
			public PropsTable()
			{
				RegisterProp(c_Styles
					, (w, o) => { if (o.ShouldSerializeStyles()) w.WriteCollection(c_Styles, o._styles); }
					, (r, o) => { r.ReadCollection(o._styles); });
			}
		}

		#endregion
	}
}
