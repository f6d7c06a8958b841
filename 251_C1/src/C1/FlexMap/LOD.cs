/*
 * LOD is a serializable value type that holds four doubles: a minimum and maximum pixel size and a
 * minimum and maximum map zoom. Its properties only store and return those fields. The attached
 * type converter lets designers edit it. A value whose four fields are all zero, which matches
 * every DefaultValue, counts as empty.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using C1.FlexMap;
using C1.Win.Interop;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;

namespace C1.FlexMap
{
	[TypeConverter(typeof(LODConverter))]
	[Serializable]
	public struct LOD
	{
		/// <summary>
		/// Arguments go in size-then-zoom order, each as a min/max pair; no check enforces min
		/// &lt;= max.
		/// </summary>
		public LOD(double minSize, double maxSize, double minZoom, double maxZoom)
		{
			this._minSize = minSize;
			this._maxSize = maxSize;
			this._minZoom = minZoom;
			this._maxZoom = maxZoom;
		}

		[C1Description("LOD.MinSize", "When the pixel size of element is less than MinSize the element is not visible.")]
		[DefaultValue(0.0)]
		public double MinSize
		{
			get
			{
				return this._minSize;
			}
			set
			{
				this._minSize = value;
			}
		}

		[C1Description("LOD.MaxSize", "When the pixel size of element is greater than MaxSize the element is not visible.")]
		[DefaultValue(0.0)]
		public double MaxSize
		{
			get
			{
				return this._maxSize;
			}
			set
			{
				this._maxSize = value;
			}
		}

		[C1Description("LOD.MinZoom", "When the map zoom is less than MinZoom the element is not visible.")]
		[DefaultValue(0.0)]
		public double MinZoom
		{
			get
			{
				return this._minZoom;
			}
			set
			{
				this._minZoom = value;
			}
		}

		[C1Description("LOD.MaxZoom", "When the map zoom is greater than MaxZoom the element is not visible.")]
		[DefaultValue(0.0)]
		public double MaxZoom
		{
			get
			{
				return this._maxZoom;
			}
			set
			{
				this._maxZoom = value;
			}
		}

		/// <summary>
		/// True only when all four values equal 0.0, so it is the default(LOD) value; -0.0 also
		/// compares equal to zero here.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				return this.MinSize == 0.0 && this.MaxSize == 0.0 && this.MinZoom == 0.0 && this.MaxZoom == 0.0;
			}
		}

		/// <summary>
		/// Compares all four fields with ==; any value that is not a boxed LOD, null included,
		/// gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is LOD))
			{
				return false;
			}
			LOD lod = (LOD)obj;
			return this._maxSize == lod._maxSize && this._maxZoom == lod._maxZoom && this._minSize == lod._minSize && this._minZoom == lod._minZoom;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private double _minSize;

		private double _maxSize;

		private double _minZoom;

		private double _maxZoom;
	}
}
