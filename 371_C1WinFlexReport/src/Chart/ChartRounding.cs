using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.Localization;
using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Specifies the X and Y radius for the rounding of the corners of a <see cref="ChartBorder"/>.
	/// </summary>
	public class ChartRounding : ChartPropertyBagObject
	{
		private const string c_All = "All";
		private const string c_LeftTop = "LeftTop";
		private const string c_LeftBottom = "LeftBottom";
		private const string c_RightTop = "RightTop";
		private const string c_RightBottom = "RightBottom";

		private const double c_DefAll = 0d;

		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Base rounding for inheritance; set only through the owning border's SetBaseBorder.
		/// </summary>
		private ChartRounding _baseRounding = null;

		internal void SetBaseRouding(ChartRounding rounding)
		{
			_baseRounding = rounding;
		}

        /// <summary>
        /// Gets or sets the rounding radius for all 4 corners of the border, in twips.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartRounding.All", "The rounding radius for all corners of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
        public double All
		{
			// All falls back to the base's All, and without a base to 0, meaning square corners.
			get { return (double)GetProperty(c_All, _baseRounding == null ? c_DefAll : _baseRounding.All); }
			set { SetProperty(c_All, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="All"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeAll()
		{
			return HasProperty(c_All); 
		}

		/// <summary>
		/// Sets the <see cref="All"/> property to default value.
		/// </summary>
		public void ResetAll()
		{
			RemoveProperty(c_All); 
		}

        /// <summary>
        /// Gets or sets the rounding radius for the left top corner of the border, in twips.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartRounding.LeftTop", "The rounding radius for the left top corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
        public double LeftTop
		{
			// A corner takes its local value first. If none, a locally set All wins over the base
			// corner, so setting All overrides every inherited corner. Example: base LeftTop 100,
			// local All 50, no local LeftTop gives 50; without local All it gives 100.
			get { return (double)GetProperty(c_LeftTop, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.LeftTop); }
			set { SetProperty(c_LeftTop, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="LeftTop"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeLeftTop()
		{
			return HasProperty(c_LeftTop); 
		}

		/// <summary>
		/// Sets the <see cref="LeftTop"/> property to default value.
		/// </summary>
		public void ResetLeftTop()
		{
			RemoveProperty(c_LeftTop); 
		}

		/// <summary>
		/// Gets or sets the rounding radius for the left bottom corner of the border, in twips.
		/// </summary>
        [C1Description(typeof(AttrStrings), "ChartRounding.LeftBottom", "The rounding radius for the left bottom corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double LeftBottom
		{
			get { return (double)GetProperty(c_LeftBottom, ShouldSerializeAll() || _baseRounding == null? All : _baseRounding.LeftBottom); }
			set { SetProperty(c_LeftBottom, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="LeftBottom"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeLeftBottom()
		{
			return HasProperty(c_LeftBottom); 
		}

		/// <summary>
		/// Sets the <see cref="LeftBottom"/> property to default value.
		/// </summary>
		public void ResetLeftBottom()
		{
			RemoveProperty(c_LeftBottom); 
		}

		/// <summary>
		/// Gets or sets the rounding radius for the right top corner of the border, in twips.
		/// </summary>
        [C1Description(typeof(AttrStrings), "ChartRounding.RightTop", "The rounding radius for the right top corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double RightTop
		{
			get { return (double)GetProperty(c_RightTop, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.RightTop); }
			set { SetProperty(c_RightTop, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="RightTop"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeRightTop()
		{
			return HasProperty(c_RightTop); 
		}

		/// <summary>
		/// Sets the <see cref="RightTop"/> property to default value.
		/// </summary>
		public void ResetRightTop()
		{
			RemoveProperty(c_RightTop); 
		}

		/// <summary>
		/// Gets or sets the rounding radius for the right bottom corner of the border, in twips.
		/// </summary>
        [C1Description(typeof(AttrStrings), "ChartRounding.RightBottom", "The rounding radius for the right bottom corner of the border, in twips.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double RightBottom
		{
			get { return (double)GetProperty(c_RightBottom, ShouldSerializeAll() || _baseRounding == null ? All : _baseRounding.RightBottom); }
			set { SetProperty(c_RightBottom, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="RightBottom"/> property is not equal to the default value.
		/// </summary>
		public bool ShouldSerializeRightBottom()
		{
			return HasProperty(c_RightBottom); 
		}

		/// <summary>
		/// Sets the <see cref="RightBottom"/> property to default value.
		/// </summary>
		public void ResetRightBottom()
		{
			RemoveProperty(c_RightBottom); 
		}

		#region ** overrides

		/// <summary>
		/// Returns a string representing this value.
		/// </summary>
		public override string ToString()
		{
			// Corners are listed clockwise from the top left, for example "50,50,0,0"; values are
			// formatted with the current culture.
			return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
		}

		#endregion

		#region ** serialization
		
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartRounding>
		{
			public PropsTable()
			{
				// Each corner is written only when set locally, so a corner that mirrors All is
				// stored once as All.
				this.RegisterProp(c_All
					, (w, o) => { if(o.ShouldSerializeAll()) w.WriteDouble(c_All, o.All); }
					, (r, o) => { o.All = r.ReadDouble(); });
				this.RegisterProp(c_LeftBottom
					, (w, o) => { if (o.ShouldSerializeLeftBottom()) w.WriteDouble(c_LeftBottom, o.LeftBottom); }
					, (r, o) => { o.LeftBottom = r.ReadDouble(); });
				this.RegisterProp(c_LeftTop
					, (w, o) => { if (o.ShouldSerializeLeftTop()) w.WriteDouble(c_LeftTop, o.LeftTop); }
					, (r, o) => { o.LeftTop = r.ReadDouble(); });
				this.RegisterProp(c_RightBottom
					, (w, o) => { if (o.ShouldSerializeRightBottom()) w.WriteDouble(c_RightBottom, o.RightBottom); }
					, (r, o) => { o.RightBottom = r.ReadDouble(); });
				this.RegisterProp(c_RightTop
					, (w, o) => { if (o.ShouldSerializeRightTop()) w.WriteDouble(c_RightTop, o.RightTop); }
					, (r, o) => { o.RightTop = r.ReadDouble(); });
			}
		}

		#endregion
	}
}
