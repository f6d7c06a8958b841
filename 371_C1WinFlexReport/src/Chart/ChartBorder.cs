using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.BeldaTor;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using C1.Win.Interop;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies the border that surrounds the chart element.
	/// </summary>
	public class ChartBorder : ChartPropertyBagObject
	{
		private const string c_BorderStyle = "BorderStyle";
		private const string c_Color = "Color";
		private const string c_Rounding = "Rounding";
		private const string c_Thickness = "Thickness";
		private const ChartBorderStyle c_DefBorderStyle = ChartBorderStyle.None;
		
		private static readonly Color c_DefColor = C1Colors.Transparent;
		private const double c_DefThickness = 15d;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private ChartBorder _baseBorder;
		private readonly ChartRounding _rounding = new ChartRounding();

		/// <summary>
		/// Creates a new instance of the <see cref="ChartBorder"/> object.
		/// </summary>
		public ChartBorder()
		{
			Init();
		}

		/// <summary>
		/// Links this border to a base border for inheritance; the rounding is rebased too so its
		/// corners fall back to the base border's corners. Passing null detaches both.
		/// </summary>
		internal void SetBaseBorder(ChartBorder border)
		{
			_baseBorder = border;
			_rounding.SetBaseRouding(border == null ? null : border.Rounding);
		}

		private void Init()
		{
			// Relays rounding edits as a change of this border's Rounding property, so listeners
			// see one property change whether a border value or a corner radius was edited.
			_rounding.PropertyChanged += OnRoundingChanged;
		}

		// rounding changed
		private void OnRoundingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged(c_Rounding);
		}
        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBorder.BorderStyle", "The border style.")]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBorderStyle BorderStyle
		{
			// An unset value falls back to the base border's value, and only without a base to
			// None; with a base, ShouldSerializeBorderStyle stays false because the value is
			// inherited, not set locally.
			get { return (ChartBorderStyle)GetProperty(c_BorderStyle, _baseBorder == null ? ChartBorderStyle.None : _baseBorder.BorderStyle); }
			set { SetProperty(c_BorderStyle, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="BorderStyle"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeBorderStyle()
		{
			// True only for a locally set value, even one equal to the default, so an explicit
			// None is still written and overrides an inherited style.
			return HasProperty(c_BorderStyle); 
		}

		/// <summary>
		/// Sets the <see cref="BorderStyle"/> property to default value.
		/// </summary>
		public void ResetBorderStyle()
		{
			RemoveProperty(c_BorderStyle);  
		}
			/// <summary>
		/// Gets or sets the border color.
		/// </summary>
        [C1Description(typeof(AttrStrings), "ChartBorder.Color", "The border color.")]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color Color
		{
			// The default colour is transparent, so a border with no local or inherited colour
			// draws nothing visible.
			get { return (Color)GetProperty(c_Color, _baseBorder == null ? c_DefColor : _baseBorder.Color); }
			set { SetProperty(c_Color, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="Color"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeColor()
		{
			return HasProperty(c_Color); 
		}

		/// <summary>
		/// Sets the <see cref="Color"/> property to default value.
		/// </summary>
		public void ResetColor()
		{
			RemoveProperty(c_Color);  
		}

        /// <summary>
        /// Gets or sets the border corners rounding.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartBorder.Rounding", "Border corners rounding settings.")]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartRounding Rounding
		{
			get { return _rounding; }
		}

		/// <summary>
		/// Indicates whether the <see cref="Rounding"/> property is not equal to the default object.
		/// </summary>
		public bool ShouldSerializeRounding()
		{
			// Rounding is always present and read-only, so it is written only when some corner or
			// All holds a local value.
			return !_rounding.IsDefault;
		}

		/// <summary>
		/// Sets the <see cref="Rounding"/> property to default object.
		/// </summary>
		public void ResetRounding()
		{
			_rounding.ResetProperties();
			// Raised here because ResetProperties on the rounding may not fire PropertyChanged for
			// each removed value.
			OnPropertyChanged(c_Rounding);
		}

        /// <summary>
        /// Gets or sets the border thickness, in twips.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Appearance")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description(typeof(AttrStrings), "ChartBorder.Thickness", "The thickness of the border, in twips.")]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
        public double Thickness
		{
			// The fallback is 15 twips, one pixel at 96 DPI (1440 twips per inch / 96 = 15).
			get { return (double)GetProperty(c_Thickness, _baseBorder == null ? c_DefThickness : _baseBorder.Thickness); }
			set { SetProperty(c_Thickness, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="Thickness"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeThickness()
		{
			return HasProperty(c_Thickness); 
		}

		/// <summary>
		/// Sets the <see cref="Thickness"/> property to default value.
		/// </summary>
		public void ResetThickness()
		{
			RemoveProperty(c_Thickness);
		}

		#region ** overrides

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			ChartBorder src = source as ChartBorder;
			if (src == null)
				return;

			// Rounding is a separate object outside this bag, so base.AssignFrom does not copy it
			// and it is copied here explicitly.
			_rounding.AssignFrom(src._rounding);
		}

		internal override bool IsDefault
		{
			get
			{
				// A border counts as default only when neither its own bag nor its rounding holds
				// a local value.
				return base.IsDefault && _rounding.IsDefault;
			}
		}

		internal override void ResetProperties()
		{
			base.ResetProperties();
			_rounding.ResetProperties();
		}

		#endregion

		#region ** serialization	

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartBorder>
		{
			public PropsTable()
			{
				RegisterProp(c_BorderStyle
					, (w, o) => { if (o.ShouldSerializeBorderStyle()) w.WriteEnum<ChartBorderStyle>(c_BorderStyle, o.BorderStyle); }
					, (r, o) => { o.BorderStyle = r.ReadEnum<ChartBorderStyle>(); });
				RegisterProp(c_Color
					, (w, o) => { if (o.ShouldSerializeColor()) w.WriteColor(c_Color, o.Color); }
					, (r, o) => { o.Color = r.ReadColor(); });
				RegisterProp(c_Thickness
					, (w, o) => { if (o.ShouldSerializeThickness()) w.WriteDouble(c_Thickness, o.Thickness); }
					, (r, o) => { o.Thickness = r.ReadDouble(); });
				// Reading fills the existing rounding in place, keeping its base link and the
				// change handler hooked up in Init.
				RegisterProp(c_Rounding
					, (w, o) => { if (o.ShouldSerializeRounding()) w.WriteObject(c_Rounding, o._rounding); }
					, (r, o) => { r.ReadObject(o._rounding); });
			}
		}

		#endregion
	}
}
