/*
 * Base class for the symbology encoders: it turns the text value into the byte array m_Symbol,
 * converts that once into symbol data, sizes it and draws it. Setting Value runs OnProcessValue,
 * encodes the result with the current Encoding while writing characters 0x2000-0x200F as single
 * bytes, and clears the converted flag. ConvertCode then calls OnConvertCode at most once per
 * value. CalculateSize fixes the module size, either automatically or from FixedMoudleSize, and
 * records m_RealSize. Render copies m_RealSize into m_DrawSize before OnRender draws, and the
 * drawing helpers shift every shape by the location passed to Render.
 */
using System;
using System.Text;
using C1.Xaml.BarCode;
using Windows.UI;
using Windows.Foundation;

namespace C1.BarCode
{
	abstract class InnerBarCodeBase
	{
		/// <summary>
		/// Characters from SpecialCharFrom to SpecialCharTo are written as one byte each, the
		/// character minus SpecialCharConv: 0x2000 becomes 0xF0 and 0x200F becomes 0xFF.
		/// </summary>
		protected const char SpecialCharFrom = (char)0x2000;
		protected const char SpecialCharTo = (char)0x200F;
		protected const short SpecialCharConv = 0x1F10;

		protected const float TWIPS_PER_INCH = 1440;
		private static readonly Encoding DEFAULT_ENCODING = BarCodeOptionsBase.DEFAULT_ENCODING;

		private string m_Value;
		protected bool m_IsBinary;

		/// <summary>
		/// Encoded bytes of the processed value; rebuilt on every Value assignment and null after a
		/// null one.
		/// </summary>
		protected byte[] m_Symbol;
		protected byte[] gc;


		protected double m_DataWidth;
		protected double m_yModule;

		/// <summary>
		/// Any value other than None makes OnConvertCode set Linkage.
		/// </summary>
		public GS1CompositeType GS1CompositeType;

		public bool CheckDigit = true;

		/// <summary>
		/// m_InnerModuleSize
		/// </summary>
		public double InnerModuleSize = -1;

		/// <summary>
		/// m_FixedMoudleSize
		/// </summary>
		private double m_FixedMoudleSize = -1;

		/// <summary>
		/// m_IsAutoModuleSize
		/// </summary>
		private bool m_IsAutoModuleSize = true;

		/// <summary>
		/// m_MinHeight
		/// </summary>
		public double MinHeight = -1;


		/// <summary>
		/// dpix
		/// </summary>
		public int DpiX = 96;

		/// <summary>
		/// dpiy
		/// </summary>
		public int DpiY = 96;

		/// <summary>
		/// BarRatio
		/// </summary>
		public int BarRatio = 100;

		/// <summary>
		/// BarAdjustx
		/// </summary>
		public int BarAdjustX;

		/// <summary>
		/// BarAdjusty
		/// </summary>
		public int BarAdjustY;

		/// <summary>
		/// m_RealSize
		/// </summary>
		public Size m_RealSize = new Size();

		/// <summary>
		/// m_DrawSize
		/// </summary>
		public Size m_DrawSize = new Size();

		/// <summary>
		/// m_AllSize
		/// </summary>
		public Size m_AllSize = new Size();

		/// <summary>
		/// ClipSize
		/// </summary>
		public Size ClipSize = new Size(0, 0);

		/// <summary>
		/// FixLength
		/// </summary>
		public int FixLength = -1;

		#region ctor/dtor


		/// <summary>
		/// Initializes a new instance of the <see cref="InnerBarCodeBase"/> class.
		/// </summary>
		protected InnerBarCodeBase()
		{
		}
		#endregion //ctor/dtor

		#region Property(Using Inner)

		/// <summary>
		/// Location from the last Render call. FillRectangle, FillPolygon and DrawEllipse add it to
		/// every coordinate, so subclasses draw in symbol-relative positions.
		/// </summary>
		private Point _offset;

		/// <summary>
		/// Linkage
		/// </summary>
		private bool m_linkage;

		/// <summary>
		/// Gets or sets Linkage
		/// </summary>
		protected bool Linkage
		{
			get { return this.m_linkage; }
			set { this.m_linkage = value; }
		}



		/// <summary>
		/// Gets or sets FixedMoudleSize
		/// </summary>
		public double FixedMoudleSize
		{
			get { return this.m_FixedMoudleSize; }
			set { this.m_FixedMoudleSize = value; }
		}

		/// <summary>
		/// Gets or sets IsAutoModuleSize
		/// </summary>
		public bool IsAutoModuleSize
		{
			get { return this.m_IsAutoModuleSize; }
			set { this.m_IsAutoModuleSize = value; }
		}

		/// <summary>
		/// Cleared by the Value setter and set by ConvertCode, so each assigned value is converted
		/// once; changing other settings afterwards does not clear it.
		/// </summary>
		private bool _converted;

		private Encoding _encoding = DEFAULT_ENCODING;
		public virtual Encoding Encoding
		{
			// null is both stored and returned as UTF-8.
			get { return _encoding ?? DEFAULT_ENCODING; }
			set { _encoding = value ?? DEFAULT_ENCODING; }
		}

		public string Value
		{
			get { return this.m_Value; }
			set
			{
				m_Value = value;
				this._converted = false;
				// A null value clears m_Symbol. _converted is still cleared.
				m_Symbol = null;
				if (m_Value != null)
				{
					this.m_IsBinary = false;

					var processedValue = OnProcessValue(this.m_Value);
					// The string is encoded with the Encoding current at this moment, and a later
					// Encoding change does not re-encode it, so Encoding has to be set before
					// Value.
					m_Symbol = StringToByteArray(processedValue, Encoding);

				}
			}
		}

		internal static byte[] StringToByteArray(string str, Encoding encoding)
		{
			int i;
			int j;
			int n;
			byte[] work = new byte[encoding.GetByteCount(str.ToCharArray())];
			n = j = i = 0;
			for (; i < str.Length; i++)
			{
				if (str[i] >= 0x2000 && str[i] <= 0x200f)
				{
					if (i != j)
					{
						byte[] temp = encoding.GetBytes(str.Substring(j, i - j));
						Array.Copy(temp, 0, work, n, temp.Length);
						n += temp.Length;
					}
					j = i + 1;
					work[n++] = (byte)(str[i] - 0x1F10);
				}
			}
			// Encodes the run after the last special character, or the whole string when there is
			// none.
			if (i != j)
			{
				byte[] temp = encoding.GetBytes(str.Substring(j, i - j));
				Array.Copy(temp, 0, work, n, temp.Length);
				n += temp.Length;
			}
			byte[] ret = new byte[n];
			Array.Copy(work, 0, ret, 0, n);
			return ret;
		}

		#endregion //Property(Using Inner)

		#region Protected Method

		protected abstract void CalculateAutoModuleSize();

		/// <summary>
		/// Labelエレメント
		/// </summary>
		public virtual string Label { get { return this.m_Value; } }

		public virtual bool HasFnc1Support
		{
			get { return false; }
		}


		public void ConvertCode()
		{
			if (this._converted)
				return;
			this.OnConvertCode();
			this._converted = true;
		}


		/// <summary>
		/// バーコードのサイズを計算する
		/// </summary>
		protected abstract Size OnCalculateSize();

		public Size CalculateSize()
		{
			// Conversion comes first; then the module size is chosen. It comes from
			// CalculateAutoModuleSize when IsAutoModuleSize is set, and otherwise from
			// FixedMoudleSize, which stays -1 unless the owner set it. The result is kept both as
			// m_RealSize, which Render reads, and as m_AllSize.
			this.ConvertCode();
			if (this.m_IsAutoModuleSize)
				this.CalculateAutoModuleSize();
			else
				InnerModuleSize = FixedMoudleSize;
			m_AllSize = m_RealSize = OnCalculateSize();
			return m_AllSize;
		}


		/// <summary>
		/// バーコードを描画する
		/// </summary>
		protected abstract void OnRender(IDrawingDevice dc, Color fillColor);


		public void Render(IDrawingDevice dc, Color fillColor, Point location)
		{
			// Stored before OnRender so the drawing helpers offset every shape by it.
			_offset = location;

			//Calculate DrawSize with m_RealSize
			m_DrawSize = m_RealSize;
			this.ConvertCode();
			this.OnRender(dc, fillColor);


		}

		/// <summary>
		/// 値を処理を行う(Protected機能)
		/// </summary>
		protected virtual string OnProcessValue(string value)
		{
			return value;
		}

		/// <summary>
		/// 値をバーコードへ変換する
		/// </summary>
		protected virtual void OnConvertCode()
		{
			// A null or empty symbol stops conversion with NotHaveValue; this covers an empty
			// Value string as well as a Value never set.
			if (this.m_Symbol == null || this.m_Symbol.Length == 0)
			{
				throw new BarCodeException(BarCodeException.EnumErrorCode.NotHaveValue);
			}
			if (this.GS1CompositeType != GS1CompositeType.None)
			{
				this.Linkage = true;
			}
		}
		#endregion //Protected Method

		/// <summary>
		/// Convert micro meter to pixel value
		/// </summary>
		/// <param name="val">[in]value of micro meter</param>
		/// <param name="dpi">[in]DPI</param>
		/// <returns>pixel value</returns>
		protected double MicronMeterToPixel(int val, int dpi)
		{
			// val * dpi is integer arithmetic, done before the division by 25400 micrometers per
			// inch. For example, 300 µm at 96 DPI gives 28800 / 25400 ≈ 1.13 pixels.
			return val * dpi / 25400.0;
		}

		/// <summary>
		/// Convert moduler-size
		/// </summary>
		protected virtual void ConvertModuleSize()
		{
			// Reads InnerModuleSize as micrometers and replaces it with pixels, at least 1; for
			// example, 200 µm at 96 DPI is about 0.76 and becomes 1. The cast drops fractional
			// micrometers, and -1 leaves the value untouched.
			if (InnerModuleSize != -1)
			{
				InnerModuleSize = this.MicronMeterToPixel((int)(this.InnerModuleSize), this.DpiX);
				if (InnerModuleSize < 1)
				{
					InnerModuleSize = 1;
				}
			}
        }

		/// <summary>
		/// Bar Ratio
		/// </summary>
		/// <param name="val">an input value</param>
		/// <returns>the result</returns>
		protected double CalcBarRatio(double val)
		{
			// Zero maps to 1; otherwise the value is scaled by BarRatio percent, so the default
			// 100 returns it unchanged and 150 turns 4 into 6.
			if (val == 0)
			{
				return 1;
			}
			return val * BarRatio / 100.0;
		}

		/// <summary>
		/// CodeEAN128FNC1用の局所線
		/// 引数で指定された矩形内に線を描画する
		/// 但し、指定された領域が全て右側もしくは左側にある
		/// 場合には線を描画しない。その場合、中央部分に近い
		/// 線が正しく描画される。
		/// </summary>
		/// <param name="dc">描画するためのデバイス</param>
		/// <param name="fillColor">(in]塗りつぶしの色</param>
		/// <param name="x1">(in]線の左上X座標</param>
		/// <param name="y1">(in]線の左上Y座標</param>
		/// <param name="x2">(in]線の右下X座標</param>
		/// <param name="y2">(in]線の右下Y座標</param>
		/// <param name="moduleCount">(in]全体のモジュール数</param>
		/// <param name="moduleIndex">(in]線の先頭位置のモジュール番号</param>
		/// <param name="module">(in]線の幅のモジュール数</param>
		/// <param name="leftOffset">(in]左側にある空白のモジュール数</param>
		/// <param name="rightOffset">(in]右側にある空白のモジュール数</param>
		protected void DrawCompositeSeperatorBar(IDrawingDevice dc, Color fillColor, double x1, double y1, double x2, double y2, int moduleCount, int moduleIndex, int module, int leftOffset, int rightOffset)
		{
			int leftEraseCount;
			int rightEraseCount;

			// A bar lying wholly outside the drawable span is skipped. A bar overlapping an edge
			// is trimmed by InnerModuleSize for each module outside the span.
			if (IsForceLight(moduleCount, moduleIndex, module,
				leftOffset, rightOffset, out leftEraseCount,
				out rightEraseCount))
			{
				return;
			}

			if (leftEraseCount != 0)
				x1 += InnerModuleSize * leftEraseCount;
			if (rightEraseCount != 0)
				x2 -= InnerModuleSize * rightEraseCount;
			DrawBar(dc, fillColor, x1, y1, x2, y2);
		}

        protected void DrawBar(IDrawingDevice dc, Color fillColor, double x1, double y1, double x2, double y2)
        {
            // Takes two corners and swaps x so that x1 is the left edge, then turns x2 and y2 into
            // width and height. A nonzero BarAdjustX or BarAdjustY is added to the size with a
            // floor of 1; for example, x1 10, x2 13 and BarAdjustX -5 give width -2, drawn as 1.
            // Nothing is drawn when DpiX is -1.
            if (x2 < x1)
            {
                double temp = x1;
                x1 = x2;
                x2 = temp;
            }
            x2 -= x1;
            y2 -= y1;
            if (DpiX != -1)
            {
                if (BarAdjustX != 0)
                {
                    x2 += BarAdjustX;
                    if (x2 < 1)
                        x2 = 1;
                }
                if (BarAdjustY != 0)
                {
                    y2 += BarAdjustY;
                    if (y2 < 1)
                    {
                        y2 = 1;
                    }
                }
                FillRectangle(dc, new Rect((float)x1, (float)y1, (float)x2, (float)y2), fillColor);
                return;
            }
        }

		protected void FillPolygon(IDrawingDevice dc, Point[] bounds)
		{
			// Shifts each point by the Render location into a new array, leaving the caller's
			// array unchanged.
			Point[] ptarr = new Point[bounds.Length];
			for (int i = 0; i < bounds.Length; i++)
			{
				var point = bounds[i];
				ptarr[i] = new Point(point.X + _offset.X, point.Y + _offset.Y);
			}
		    dc.FillPolygon(ptarr);
		}

		protected void DrawEllipse(IDrawingDevice dc, Point center, double rx, double ry, double width)
		{
			dc.DrawEllipse(new Point(center.X + _offset.X, center.Y + _offset.Y), rx, ry, width);
		}

		protected static bool IsForceLight(
			int moduleCount, int moduleIndex, int module,
			int leftOffset, int rightOffset,
			out int leftEraseCount, out int rightEraseCount)
		{
			// Compares the first and last drawable module with the bar's first and last module.
			// For example, 10 modules with offsets 2 and 1 give a span of 2..8. A bar at module 1
			// of width 3 covers 1..3, so leftEraseCount is 1 and false is returned; a bar at 0 of
			// width 2 ends at 1, and true is returned.
			leftEraseCount = rightEraseCount = 0;
			int leftIndex = leftOffset;
			int rightIndex = moduleCount - rightOffset - 1;
			int original = moduleIndex;
			int target = moduleIndex + module - 1;
			if (target < leftIndex || original > rightIndex)
				return true;

			if (original < leftIndex && target >= leftIndex)
				// 左端にかかっている部分がある
				leftEraseCount = leftIndex - original;
			if (original <= rightIndex && target > rightIndex)
				// 右端にかかっている部分がある
				rightEraseCount = target - rightIndex;
			return false;
		}

		private void FillRectangle(IDrawingDevice dc, Rect bounds, Color fillColor)
		{
			// Shifts the rectangle by the Render location before filling.
			Rect rect = new Rect(bounds.X + _offset.X, bounds.Y + _offset.Y,
				bounds.Width, bounds.Height);

		    dc.FillRectangle(rect);
		}
	}
}
