/*
 * Holds bar encoder settings in a chain of option classes, and provides an abstract encoder that
 * draws every bar at one configurable height. BarEncoder creates its options in CreateOptions, and
 * its Height property and GetBarHeight both go through that object, whose height defaults to 125.
 * BarWideEncoderOptionsBase adds a wide ratio that defaults to 2, and Encoder39Options adds a
 * checksum flag.
 */
using System.Text;
using C1.Win.C1BarCode;

namespace C1.FenleVel.BarCode
{
	#region Encoder39 options
	internal class BarEncoderOptions : BarEncoderOptionsBase
	{
		internal const float c_DefHeight = 125;

		private float _height = c_DefHeight;

		public float Height
		{
			get { return _height; }
			set { _height = value; }
		}
	}

	#endregion

	#region BarEncoder

	internal abstract class BarEncoder : BarEncoderBase
	{
		#region ctor and construction
		public BarEncoder(BarCodeRenderer owner) : base(owner) { }

		protected internal override EncoderOptionsBase CreateOptions() { return new BarEncoderOptions(); }
		#endregion

		#region members
		/// <summary>
		/// The code character is ignored, so all bars share Options.Height.
		/// </summary>
		protected override float GetBarHeight(char code) { return Options.Height; }
		#endregion

		#region Properties
		/// <summary>
		/// Encoder options.
		/// </summary>
		public new BarEncoderOptions Options { get { return (BarEncoderOptions)base.Options; } }

		public override bool SupportsHeight { get { return true; } }
		/// <summary>
		/// Bar height.
		/// </summary>
		public override float Height { get { return Options.Height; } set { Options.Height = value; } }
		#endregion
	}
	#endregion

	#region Encoder39

	internal class BarWideEncoderOptionsBase : BarEncoderOptions
	{
		internal const float c_DefWideRatio = 2;
		private float _wideRation = c_DefWideRatio;


		public float WideRatio
		{
			get { return _wideRation; }
			set { _wideRation = value; }
		}
	}

	internal class Encoder39Options : BarWideEncoderOptionsBase
	{
		internal const bool c_DefCalcCheckSum = false;
		/// <summary>
		/// Starts false, the bool default, equal to c_DefCalcCheckSum.
		/// </summary>
		private bool _calcCheckSum;

		public bool CalcCheckSum
		{
			get { return _calcCheckSum; }
			set { _calcCheckSum = value; }
		}
	}
	#endregion
}
