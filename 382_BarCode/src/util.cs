/*
 * Encodes a digit string into 42 bar and space widths in nv and draws them. EncodeBarData
 * normalises the input to 14 digits and splits it into four character values. EncodeCharacter
 * turns each value into eight widths through the subset tables and GetWidths, and returns a
 * weighted sum. That sum picks the two five-element finder patterns. CalculateLayout must run
 * before CalculateSize and DrawBars, because both use the m it sets. The stacked and expanded
 * subclasses redraw the same nv array as two rows.
 */
using System;
using System.Linq;

internal class DataBarBase : BarCodeBase {

	#region 18

	/// <summary>
	/// 内部メッセージ用バッファ。
	/// </summary>
	private string humanReadableText;

	/// <summary>
	/// ユニバーサルRSSの部分シンボルを作成します。
	/// </summary>
	/// <param name="data">データを格納する配列。</param>
	/// <param name="index">データを格納する配列のインデックス。</param>
	/// <param name="value">部分シンボルの値。</param>
	/// <param name="inner">内側の部分シンボルの場合はtrue。</param>
	/// <param name="forward">パターンが左右反転している場合はfalse。</param>
	/// <param name="position">部分シンボルの番号 (チェックサムの重みの取得に使用)。</param>
	/// <returns>部分シンボルのチェックサム値を返します。</returns>
	private int EncodeCharacter(byte[] data, int index, int value, bool inner, bool forward, int position) {
		// Inner values use InnerTable (0–1596) and outer values use OuterTable (0–2840). For
		// example, outer value 1000 falls in the 2014 entry, which gets LeftOffset 961.
		DataBarBase.DataBarSubset subset = DataBarBase.DataBarSubset.FindSubset((short)value, inner ? DataBarBase.DataBarSubset.InnerTable : DataBarBase.DataBarSubset.OuterTable);
		int outerValue = value - subset.LeftOffset;
		// The offset value is split by Divisor, with quotient and remainder roles swapped between
		// inner and outer. For example, outer 1000 gives 39 / 34 = 1 for the outer widths and 39 %
		// 34 = 5 for the inner widths.
		outerValue = inner ? (outerValue % subset.Divisor) : (outerValue / subset.Divisor);
		int innerValue = value - subset.LeftOffset;
		innerValue = inner ? (innerValue / subset.Divisor) : (innerValue % subset.Divisor);
		// The outer widths allow the narrow-element exclusion only for inner characters, and the
		// inner widths only for outer characters.
		int[] outerWidths = GetWidths(outerValue, subset.OuterModules, 4, subset.OuterThreshold, !inner);
		int[] innerWidths = GetWidths(innerValue, subset.InnerModules, 4, subset.InnerThreshold, inner);
		int checksum = 0;

		// position must be 1–4, because it selects a row of ChecksumWeights.
		int row = position - 1;
		int column = 0;

		// Forward interleaves outer[0], inner[0], …; reversed writes the same eight widths
		// mirrored, starting with inner[3].
		for (int n = 0; n < 4; n++) {
			if (forward) {
				data[index++] = (byte)outerWidths[n];
				data[index++] = (byte)innerWidths[n];
			} else {
				data[index++] = (byte)innerWidths[3 - n];
				data[index++] = (byte)outerWidths[3 - n];
			}
			// The weights always follow the unmirrored order, so the checksum does not depend on
			// forward.
			checksum += outerWidths[n] * ChecksumWeights[row, column++];
			checksum += innerWidths[n] * ChecksumWeights[row, column++];
		}
		return checksum;
	}

	/// <summary>
	/// 5要素のガードパターンを作成します。
	/// </summary>
	/// <param name="data">データを格納する配列。</param>
	/// <param name="index">データを格納する配列のインデックス。</param>
	/// <param name="pattern">ガードパターンの種類 (0～8)。</param>
	/// <param name="forward">パターンが左右反転している場合はfalse。</param>
	private void EncodeFinder(byte[] data, int index, int pattern, bool forward) {
		// When forward is false, row pattern of FinderPatterns is written back to front.
		for (int e = 0; e < 5; e++) {
			data[index++] = FinderPatterns[pattern, forward ? e : 4 - e];
		}
	}

	/// <summary>
	/// パターンの作成を行います。
	/// </summary>
	protected override void EncodeBarData() {
		base.EncodeBarData();

		string s = Encoding.GetString(this.h);
		System.Text.RegularExpressions.Match m = null;
		// Matches one digit 0 or 1, a literal 1, then 13 or 14 digits. For example,
		// "011234567890123" becomes "0" + "1234567890123", which is 14 digits.
		if ((m = System.Text.RegularExpressions.Regex.Match(s, "^([01])1([0-9]{13,14})$")).Success) {
			s = m.Groups[1].Value + m.Groups[2].Value;
			// 一部のアプリケーションでは1位置目に1が付いているにも関わらず、
			// 14桁じゃなく15桁指定になっていたりするので、14桁でカットしてやる。
			if (s.Length > 14) {
				s = s.Substring(0, 14);
			}
		} else if (System.Text.RegularExpressions.Regex.IsMatch(s, "^[0-9]+$")) {
			if (s.Length > 14) {
				throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.TooBigValue);
			}
			// Shorter digit strings are left-padded to 14. For example, "123" becomes
			// "00000000000123". The first digit must still be 0 or 1.
			s = "00000000000000" + s;
			s = s.Substring(s.Length - 14);
			if (s[0] != '0' && s[0] != '1') {
				throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
			}
		} else {
			throw new C1.BarCode.BarCodeException(C1.BarCode.BarCodeException.EnumErrorCode.BadValue);
		}

		// Layout: char1 0–7, finder 8–12, char2 13–20, char4 21–28, finder 29–33, char3 34–41.
		this.nv = new byte[42]; // 部分シンボル4個(各8要素)とガードパターン2個(各5要素)

		long value = long.Parse(s);
		// Because the first digit is 0 or 1, value stays below 2×10^13 even after this addition.
		if (this.p_b) {
			value += 10000000000000L;
		}
		// 4537077 is 2841 × 1597, so char1 and char3 fall in 0–2840 (OuterTable) and char2 and
		// char4 fall in 0–1596 (InnerTable).
		int left = (int)(value / 4537077L);
		int right = (int)(value % 4537077L);
		int char1 = left / 1597;
		int char2 = left % 1597;
		int char3 = right / 1597;
		int char4 = right % 1597;
		// Characters 2 and 3 are written mirrored. Char4 goes to index 21 and char3 to 34, so they
		// land in the second half in the opposite order.
		int checksum = (0 + this.EncodeCharacter(this.nv, 0, char1, false, true, 1) + this.EncodeCharacter(this.nv, 13, char2, true, false, 2) + this.EncodeCharacter(this.nv, 34, char3, false, false, 3) + this.EncodeCharacter(this.nv, 21, char4, true, true, 4)) % 79;
		// These two increments skip raw values 8 and 72: 8 becomes 9, and 71 becomes 72 and then
		// 73. The result spans 0–80, so checksum / 9 and checksum % 9 both stay within the nine
		// FinderPatterns rows.
		if (checksum >= 8) {
			checksum++;
		}
		if (checksum >= 72) {
			checksum++;
		}
		this.EncodeFinder(this.nv, 8, checksum / 9, true);
		this.EncodeFinder(this.nv, 29, checksum % 9, false);

		if (!string.IsNullOrEmpty(s)) {
			// For example, s "01234567890123" gives "(01)1234567890123" followed by the computed
			// check digit.
			this.humanReadableText = "(" + s[0] + "1)" + s.Substring(1) + CheckDigitCalculator.ComputeCheckDigit(s);
		}
	}

	/// <summary>
	/// バーコードのメッセージを取得します。
	/// </summary>
	public override string DisplayText {
		get {
			return this.humanReadableText ?? base.DisplayText;
		}
	}

	/// <summary>
	/// モジュールのビット幅を取得します。
	/// </summary>
	/// <returns>ビット幅。</returns>
	private double GetModuleCount() {
		// The count is 96 when ae is zero and 101 otherwise.
		return (int)this.ae == 0 ? 96 : 101;
	}

	/// <summary>
	/// 正確なビットマップイメージを作成するために必要な
	/// ビットマップの最小解像度と、指定された解像度から算出される
	/// バーコードのモジュール幅を取得します。
	/// </summary>
	protected override void CalculateLayout() {
		// m starts at 250 and m_r may change it when q is not -1. A value derived from v.Width
		// replaces m only if it is not smaller.
		Double dblModuleUnits = GetModuleCount();

		this.m = 250; // 最小値
		if (this.q != -1) {
			m_r(); // 解像度が指定された値
		}
		Double d;
		Double width = v.Width;
		// A v.Width of -1 keeps m unchanged, while any other negative width is clamped to 0 and so
		// also falls back to m.
		if (width < 0) width = 0;
		if (v.Width != -1) {
			// This equals width / module count. For example, a width of 48000 with ae zero gives
			// 500.
			d = (width * 10) / dblModuleUnits / 10;
		}
		else {
			d = this.m;
		}
		if (d < this.m) {
			d = this.m;
		}
		this.m = d;
	}

	/// <summary>
	/// バーコードの部分スペースを指定する値からバーコードのサイズを取得します。
	/// サイズのどちらかが指定されていない場合は、もう一方から算出されます。
	/// </summary>
	/// <returns>算出された部分スペースのサイズ。</returns>
	protected override C1.Win.Interop.Size CalculateSize() {
		Double dblWidth;

		Double dcm = GetModuleCount();
		int dx = (int)ae == 0 ? 0 : 1;

		// Both j and the returned width are the module count times m, truncated to int.
		this.j = dcm * this.m;
		dblWidth = this.j;

		this.k = this.m;
		// k is m scaled by r / q when q is set, and never below 1.
		if (this.q != -1) {
			this.k = this.k * this.r / this.q; // 解像度が指定された値
		}
		if (this.k < 1) {
			this.k = 1;
		}

		Double dblHeight;
		// A p of -1 defaults to k × 33 (34 when ae is nonzero), and any p is raised to at least k
		// × 10 (11).
		if (this.p == -1) {
			this.p = this.k * (33 + dx);
		}
		if (this.p < this.k * (10 + dx)) {
			this.p = this.k * (10 + dx);
		}
		dblHeight = this.p;
		return new C1.Win.Interop.Size((int)dblWidth, (int)dblHeight);
	}

	/// <summary>
	/// バーコードを描画します。
	/// </summary>
	/// <param name="device">描画するデバイス。</param>
	/// <param name="barColor">バーコードの色。</param>
	protected override void DrawBars(C1.BarCode.IDrawingDevice device, System.Drawing.Color barColor) {
		Double height = this.p;
		Double dblOffsetX = 0;
		// When ae is nonzero, every bar is shifted right by m × 5 and down by m_f(m).
		Double dreadHeight = (int)ae == 0 ? 0 : (this.m * 5);
		Double dblOffsetY = (int)ae == 0 ? 0 : m_f(this.m);

		Double x = this.m;
		// 左保護パターン
		m_h(device, barColor, dblOffsetX + x + dreadHeight, dblOffsetY, dblOffsetX + x + m_f(this.m) + dreadHeight, height);
		x += this.m;

		bool module = false;

		// total is the sum of all widths, and j is the running module offset passed to m_g.
		int total = nv.Sum(value => value);
		int j = 0;
		// Entries alternate starting with a space, so odd indices of nv are bars.
		for (int i = 0, len = nv.Length; i < len; i++) {
			byte width = nv[i];

			if (module) {
				m_h(device, barColor, dblOffsetX + x + dreadHeight, dblOffsetY, dblOffsetX + x + m_f(this.m * width) + dreadHeight, height);
			} else if ((int)ae != 0) {
				int segments = 2;
				int segClassVal = 2;
				// Spaces inside the finder ranges are split into one-module pieces, and only every
				// other piece is passed to m_g.
				if ((i >= 8 && i < 13) || (i >= 29 && i < 33)) {
					Double wOffset = x;
					bool draw = true;
					for (int cont = 0; cont < width; cont++) {
						if (draw) {
							m_g(device, barColor, dblOffsetX + wOffset + dreadHeight, dblOffsetY - m_f(this.m), dblOffsetX + wOffset + m_f(this.m) + dreadHeight, dblOffsetY, total, j + cont, 1, segments, segClassVal);
						}
						draw = !draw;
						wOffset += m_f(this.m);
					}
				} else {
					m_g(device, barColor, dblOffsetX + x + dreadHeight, dblOffsetY - m_f(this.m), dblOffsetX + x + m_f(this.m * width) + dreadHeight, dblOffsetY, total, j, width, segments, segClassVal);
				}
			}

			x += this.m * width;
			j += width;
			module = !module;
		}

		// 右保護パターン
		x += this.m;
		m_h(device, barColor, dblOffsetX + x + dreadHeight, dblOffsetY, dblOffsetX + x + m_f(this.m) + dreadHeight, height);
	}

	/// <summary>
	/// 組み合わせの数を求めます。
	/// </summary>
	private static int Combinations(int n, int r) {
		// Computes n choose r, dividing as it multiplies so that intermediates stay small. For
		// example, (5,2) gives 5/1 = 5, then 20/2 = 10.
		int i, j, maxDenom, minDenom;
		if (n - r > r) {
			minDenom = r;
			maxDenom = n - r;
		} else {
			minDenom = n - r;
			maxDenom = r;
		}
		int result = 1;
		j = 1;
		for (i = n; i > maxDenom; i--) {
			result *= i;
			if (j <= minDenom) {
				result /= j;
				j++;
			}
		}
		for (; j <= minDenom; j++) {
			result /= j;
		}
		return result;
	}

	/// <summary>
	/// 値から各要素のモジュール幅を求めます。
	/// </summary>
	internal static int[] GetWidths(int value, int modules, int elements, int maxWidth, bool noNarrow) {
		// Walks the elements from left to right. For each one it subtracts the number of patterns
		// that start with width 1, 2, … until value turns negative, and then keeps that width. The
		// last element takes the modules left over.
		int[] widths = new int[elements];
		int bar, elementWidth, maxVal, subVal, lessVal;
		int narrowMask = 0;
		bar = 0;
		for (; bar < elements - 1; bar++) {
			elementWidth = 1;
			// A bit stays set only while the element is one module wide, so narrowMask is zero
			// when no earlier element and not the current one is narrow.
			narrowMask |= 1 << bar;
			while (true) {
				subVal = Combinations(modules - elementWidth - 1, elements - bar - 2);
				// When noNarrow is false, patterns with no one-module element are removed from the
				// count.
				if (!noNarrow && narrowMask == 0 && modules - elementWidth - (elements - bar - 1) >= elements - bar - 1) {
					subVal -= Combinations(modules - elementWidth - (elements - bar), elements - bar - 2);
				}
				if (elements - bar - 1 > 1) {
					lessVal = 0;
					// Counts the patterns in which a remaining element would exceed maxWidth and
					// removes them from subVal.
					for (maxVal = modules - elementWidth - (elements - bar - 2); maxVal > maxWidth; maxVal--) {
						lessVal += Combinations(modules - elementWidth - maxVal - 1, elements - bar - 3);
					}
					subVal -= lessVal * (elements - 1 - bar);
				} else if (modules - elementWidth > maxWidth) {
					subVal--;
				}
				value -= subVal;
				if (value < 0) {
					break;
				}
				elementWidth++;
				narrowMask &= ~(1 << bar);
			}
			// Restores the count that took value below zero, so value becomes the index within the
			// chosen width.
			value += subVal;
			modules -= elementWidth;
			widths[bar] = elementWidth;
		}
		widths[bar] = modules;
		return widths;
	}

	/// <summary>
	/// Four rows, one for each character position, with eight weights matching the interleaved
	/// widths.
	/// </summary>
	private static int[,] ChecksumWeights = new int[,] {
		{ 1, 3, 9, 27, 2, 6, 18, 54 },
		{ 4, 12, 36, 29, 8, 24, 72, 58 },
		{ 16, 48, 65, 37, 32, 17, 51, 74 },
		{ 64, 34, 23, 69, 49, 68, 46, 59 }
	};

	/// <summary>
	/// There are nine finder rows, and each row's widths sum to 15 modules.
	/// </summary>
	private static byte[,] FinderPatterns = new byte[,] {
		{ 3, 8, 2, 1, 1 },
		{ 3, 5, 5, 1, 1 },
		{ 3, 3, 7, 1, 1 },
		{ 3, 1, 9, 1, 1 },
		{ 2, 7, 4, 1, 1 },
		{ 2, 5, 6, 1, 1 },
		{ 2, 3, 8, 1, 1 },
		{ 1, 5, 7, 1, 1 },
		{ 1, 3, 9, 1, 1 }
	};

	/// <summary>
	/// One range of character values, with the module counts and width limits used to build its
	/// outer and inner widths.
	/// </summary>
	private class DataBarSubset {
		public short MaxValue;
		public short LeftOffset;
		public short Divisor;
		public short OuterModules;
		public short OuterThreshold;
		public short InnerModules;
		public short InnerThreshold;

		/// <summary>
		/// The argument order (outer modules, inner modules, then thresholds) differs from the
		/// field order.
		/// </summary>
		public DataBarSubset(short maxValue, short divisor, short outerModules, short innerModules, short outerThreshold, short innerThreshold) {
			this.MaxValue = maxValue;
			this.Divisor = divisor;
			this.OuterModules = outerModules;
			this.OuterThreshold = outerThreshold;
			this.InnerModules = innerModules;
			this.InnerThreshold = innerThreshold;
		}

		public static DataBarBase.DataBarSubset FindSubset(short value, DataBarBase.DataBarSubset[] table) {
			short offset = 0;
			foreach (DataBarBase.DataBarSubset subset in table) {
				// Entries must be in ascending MaxValue order. The method returns null when value
				// exceeds every MaxValue, and otherwise stores the range start in the shared
				// entry's LeftOffset.
				if (value <= subset.MaxValue) {
					subset.LeftOffset = offset;
					return subset;
				}
				offset = (short)(subset.MaxValue + 1);
			}
			return null;
		}

		/// <summary>
		/// Outer plus inner modules total 16 in every entry.
		/// </summary>
		public static DataBarBase.DataBarSubset[] OuterTable = new DataBarBase.DataBarSubset[] {
			new DataBarBase.DataBarSubset(160, 1, 12, 4, 8, 1),
			new DataBarBase.DataBarSubset(960, 10, 10, 6, 6, 3),
			new DataBarBase.DataBarSubset(2014, 34, 8, 8, 4, 5),
			new DataBarBase.DataBarSubset(2714, 70, 6, 10, 3, 6),
			new DataBarBase.DataBarSubset(2840, 126, 4, 12, 1, 8)
		};

		/// <summary>
		/// Outer plus inner modules total 15 in every entry.
		/// </summary>
		public static DataBarBase.DataBarSubset[] InnerTable = new DataBarBase.DataBarSubset[] {
			new DataBarBase.DataBarSubset(335, 4, 5, 10, 2, 7),
			new DataBarBase.DataBarSubset(1035, 20, 7, 8, 4, 5),
			new DataBarBase.DataBarSubset(1515, 48, 9, 6, 6, 3),
			new DataBarBase.DataBarSubset(1596, 81, 11, 4, 8, 1)
		};
	}

	#endregion

}

/// <summary>
/// Same module counts as the base class, but p is derived during layout, and the height minimum is
/// 13 or 14 times k instead of the base range.
/// </summary>
internal class DataBarOmnidirectional : DataBarBase {

	/// <summary>
	/// モジュールのビット幅を求めます。
	/// </summary>
	private double GetModuleCount() {
		return (int)this.ae == 0 ? 96 : 101;
	}

	/// <summary>
	/// 正確なビットマップイメージを作成するために必要な
	/// ビットマップの最小解像度と、指定された解像度から算出される
	/// バーコードのモジュール幅を取得します。
	/// </summary>
	protected override void CalculateLayout() {
		double moduleCount = GetModuleCount();
		int single = (int)ae == 0 ? 0 : 1;

		this.m = 250; // 最小値
		if (this.q != -1) {
			m_r(); // 解像度が指定された値
		}

		// p is set from m before m is replaced by the width-derived value below.
		this.p = m * (13 + single);

		Double d;
		Double width = v.Width;
		if (width < 0) width = 0;
		if (v.Width != -1) {
			d = (width * 10) / moduleCount / 10;
		} else {
			d = this.m;
		}
		if (d < this.m) {
			d = this.m;
		}
		this.m = d;
	}

	/// <summary>
	/// バーコードの部分スペースを指定する値からバーコードのサイズを取得します。
	/// サイズのどちらかが指定されていない場合は、もう一方から算出されます。
	/// </summary>
	/// <returns>算出された部分スペースのサイズ。</returns>
	protected override C1.Win.Interop.Size CalculateSize() {
		Double dblWidth, dblHeight;

		double moduleCount = GetModuleCount();
		int single = (int)ae == 0 ? 0 : 1;

		this.j = moduleCount * this.m;
		dblWidth = this.j;

		this.k = this.m;
		if (this.q != -1) {
			this.k = this.k * this.r / this.q; // 解像度が指定された値
		}
		if (this.k < 1) {
			this.k = 1;
		}

		// A p that is unset or too small becomes k × 13, or k × 14 when ae is nonzero.
		double minHeight = k * (13 + single);
		if (this.p == -1) {
			this.p = minHeight;
		}
		if (this.p < minHeight) {
			this.p = minHeight;
		}
		dblHeight = this.p;
		return new C1.Win.Interop.Size((int)dblWidth, (int)dblHeight);
	}
}

/// <summary>
/// Draws nv as two rows separated by a computed separator row. The height is fixed at k × 13 or 14
/// regardless of p.
/// </summary>
internal class DataBarStacked : DataBarBase {

	private double GetModuleCount() {
		return (int)this.ae == 0 ? 50 : 57;
	}

	protected override void CalculateLayout() {
		Double dblModuleUnits = GetModuleCount();

		this.m = 250; // 最小値
		if (this.q != -1) {
			m_r(); // 解像度が指定された値
		}
		Double d;
		Double width = v.Width;
		if (width < 0) width = 0;
		if (v.Width != -1) {
			d = (width * 10) / dblModuleUnits / 10;
		} else {
			d = this.m;
		}
		if (d < this.m) {
			d = this.m;
		}
		this.m = d;
	}

	protected override C1.Win.Interop.Size CalculateSize() {
		Double dblWidth, dblHeight;

		double moduleCount = GetModuleCount();
		int single = (int)ae == 0 ? 0 : 1;

		this.j = moduleCount * this.m;
		dblWidth = this.j;

		this.k = this.m;
		if (this.q != -1) {
			this.k = this.k * this.r / this.q; // 解像度が指定された値
		}
		if (this.k < 1) {
			this.k = 1;
		}
		dblHeight = this.k * (13 + single);
		return new C1.Win.Interop.Size((int)dblWidth, (int)dblHeight);
	}

	protected override void DrawBars(C1.BarCode.IDrawingDevice device, System.Drawing.Color barColor) {
		Double dblOffsetX = 0;
		Double dreadHeight = 0;
		Double dblOffsetY = (int)ae == 0 ? 0 : m;

		Double x = m;
		Double top = 0;
		Double bottom = k * 5;
		// 左保護パターン1
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);
		x += m;
		// 左側ペアモジュール描画
		int count = 0;
		// Marks the bar modules of the top row, indexed from x = 2m, for the separator comparison.
		byte[] upper = new byte[46];
		bool module = false;
		int total = nv.Take(21).Sum(value => value);
		int j = 0;
		byte[] lower;
		// The top row uses entries 0–20, starting with a space and ending with a separator at 5k.
		for (int i = 0; i < 21; i++) {
			byte width = nv[i];
			if (module) {
				for (int cont = 0; cont < width; cont++) {
					upper[count + cont] = 1;
				}
				m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m * width) + dreadHeight, bottom + dblOffsetY);
			} else if ((int)ae != 0) {
				int segments = 2;
				int segClassVal = 3;
				if (i >= 8 && i < 13) {
					Double wOffset = x;
					bool draw = true;
					for (int cont = 0; cont < width; cont++) {
						if (draw) {
							m_g(device, barColor, dblOffsetX + wOffset + dreadHeight, dblOffsetY - m_f(m), dblOffsetX + wOffset + m_f(m) + dreadHeight, dblOffsetY, total, j + cont, 1, segments, segClassVal);
						}
						draw = !draw;
						wOffset += m_f(m);
					}
				} else {
					m_g(device, barColor, dblOffsetX + x + dreadHeight, dblOffsetY - m_f(m), dblOffsetX + x + m_f(m * width) + dreadHeight, dblOffsetY, total, j, width, segments, segClassVal);
				}
			}
			count += width;
			x += (m * width);
			j += width;
			module = !module;
		}
		// 外側保護パターン
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);

		x = 0;
		// The lower row starts m below the top row and is 7k tall.
		top = bottom + m;
		bottom = top + this.k * 7;
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);
		x += m * 2;
		// 右側ペアモジュール描画
		count = 0;
		lower = new byte[46];
		// module is not reset: after 21 toggles it is true, so the lower row starts with a bar at
		// nv[21].
		for (int i = 21; i < 42; i++) {
			if (module) {
				for (int cont = 0; cont < nv[i]; cont++) {
					lower[count + cont] = 1;
				}
				m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m * nv[i]) + dreadHeight, bottom + dblOffsetY);
			}
			count += nv[i];
			x += (m * nv[i]);
			module = !module;
		}
		// 外側保護パターン
		x += m;
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);

		// 区切り行
		top = k * 5;
		bottom = top + k;
		module = false;
		// Both rows are indexed from x = 2m, so module count maps to x = (count + 2) × m. Where
		// both rows are spaces the module is dark, where both are bars it is light, and otherwise
		// dark and light alternate.
		for (count = 2; count < upper.Length - 2; count++) {
			x = (count + 2) * m;
			if (upper[count] == 0 && lower[count] == 0) {
				module = true;
				m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);
			} else if (upper[count] == 1 && lower[count] == 1) {
				module = false;
			} else {
				module = !module;
				if (module) {
					m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, bottom + dblOffsetY);
				}
			}
		}
	}
}

/// <summary>
/// Draws the two halves of nv as rows of height p, with separator strips beneath the top row, above
/// the bottom row and between them.
/// </summary>
internal class DataBarExpanded : DataBarBase {

	private double GetModuleCount() {
		return (int)this.ae == 0 ? 50 : 57;
	}

	protected override void CalculateLayout() {
		Double dblModuleUnits = GetModuleCount();

		this.m = 250; // 最小値
		if (this.q != -1) {
			m_r(); // 解像度が指定された値
		}
		Double d;
		Double width = v.Width;
		if (width < 0) width = 0;
		if (v.Width != -1) {
			d = (width * 10) / dblModuleUnits / 10;
		} else {
			d = this.m;
		}
		if (d < this.m) {
			d = this.m;
		}
		this.m = d;
	}

	protected override C1.Win.Interop.Size CalculateSize() {
		Double dblWidth, dblHeight;

		Double dblModuleUnits = GetModuleCount();
		int single = (int)ae == 0 ? 0 : 1;

		this.j = dblModuleUnits * this.m;
		dblWidth = this.j;

		this.k = this.m;
		if (this.q != -1) {
			this.k = this.k * this.r / this.q; // 解像度が指定された値
		}
		if (this.k < 1) {
			this.k = 1;
		}
		if (this.p == -1) {
			this.p = this.k * 33;
		}
		if (this.p < this.k * 10) {
			this.p = this.k * 10;
		}
		// The total is two rows of p, plus 3k, plus one more k when ae is nonzero.
		dblHeight = (this.p * 2) + (this.k * 3) + (single * k);
		return new C1.Win.Interop.Size((int)dblWidth, (int)dblHeight);
	}

	/// <summary>
	/// バーコードを描画します。
	/// </summary>
	/// <param name="device">描画するデバイス。</param>
	/// <param name="barColor">バーコードの色。</param>
	protected override void DrawBars(C1.BarCode.IDrawingDevice device, System.Drawing.Color barColor) {
		Double dblOffsetX = 0;
		Double dreadHeight = 0;
		Double dblOffsetY = (int)ae == 0 ? 0 : m;

		Double x = m;
		Double top = 0;
		// 左保護パターン1
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, p + dblOffsetY);
		x += m;
		// 左側ペアモジュール描画
		bool module = false;
		int totalWidth = nv.Take(21).Sum(value => value);
		int minX = 0;
		for (int i = 0; i < 21; i++) {
			byte segmentWidth = nv[i];
			if (module) {
				m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m * nv[i]) + dreadHeight, top + p + dblOffsetY);
			} else {
				int segments = 2;
				int segClassVal = 3;
				int startModule = 0;
				int endModule = 0;
				double startX = 0.0;
				double endX = 0.0;
				// Strips under the spaces are clipped to the range from m × 4 to m × 46. When a
				// clip leaves nothing, startX is set to 0, which means nothing is drawn.
				if (i < 8) {
					startX = x;
					startModule = minX;
					endX = x + m * segmentWidth;
					endModule = minX + segmentWidth;
					if (startX < m * 4) {
						startX = m * 4;
						startModule = 2;
					}
					if (endX <= startX) {
						startX = 0.0;
						startModule = 0;
					}
				} else if (i < 11) {
					// Spaces 8–10 get one-module pieces every two modules rather than a solid
					// strip.
					double segmentX = x;
					for (int s = 0; s < segmentWidth; s += 2) {
						m_h(device, barColor, dblOffsetX + segmentX + dreadHeight, top + p + dblOffsetY, dblOffsetX + segmentX + m + dreadHeight, top + p + k + dblOffsetY);
						if ((int)ae != 0) {
							m_g(device, barColor, dblOffsetX + segmentX + dreadHeight, top + dblOffsetY - m_f(m), dblOffsetX + segmentX + m + dreadHeight, top + dblOffsetY, totalWidth, minX + s, 1, segments, segClassVal);
						}
						segmentX += m * 2;
					}
				} else {
					startX = x;
					startModule = minX;
					endX = x + m * segmentWidth;
					endModule = minX + segmentWidth;
					if (endX > m * 46) {
						endX = m * 46;
						endModule = 44;
					}
					if (endX <= startX) {
						startX = 0.0;
						startModule = 0;
					}
				}
				if (startX != 0.0) {
					m_h(device, barColor, dblOffsetX + startX + dreadHeight, top + p + dblOffsetY, dblOffsetX + endX + dreadHeight, top + p + k + dblOffsetY);
					if ((int)ae != 0) {
						m_g(device, barColor, dblOffsetX + startX + dreadHeight, top + dblOffsetY - m_f(m), dblOffsetX + endX + dreadHeight, top + dblOffsetY, totalWidth, startModule, endModule - startModule + 1, segments, segClassVal);
					}
				}
			}
			x += (m * segmentWidth);
			minX += segmentWidth;
			module = !module;
		}
		// 右保護パターン
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, top + p + dblOffsetY);

		// 中央の区切り行
		x = m * 5;
		top = p + m;
		for (int i = 4; i < 46; i += 2) {
			m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m + dreadHeight, top + k + dblOffsetY);
			x += m * 2;
		}

		x = 0;
		// The lower row begins at p + 3m.
		top += m * 2;
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, top + p + dblOffsetY);
		x += m * 2;
		// module is again true here, so nv[21] is drawn as a bar, and the strips under the spaces
		// go above the row between top - k and top.
		for (int i = 21; i < 42; i++) {
			if (module) {
				m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m * nv[i]) + dreadHeight, top + p + dblOffsetY);
			} else {
				double startX = 0.0;
				double endX = 0.0;
				if (i < 31) {
					startX = x;
					endX = x + m * nv[i];
					if (startX < m * 4) {
						startX = m * 4;
					}
					if (endX <= startX) {
						startX = 0.0;
					}
				} else if (i < 34) {
					double segmentX = x;
					for (int s = 0; s < nv[i]; s += 2) {
						m_h(device, barColor, dblOffsetX + segmentX + dreadHeight, top - k + dblOffsetY, dblOffsetX + segmentX + m + dreadHeight, top + dblOffsetY);
						segmentX += m * 2;
					}
				} else {
					startX = x;
					endX = x + m * nv[i];
					if (endX > m * 46) {
						endX = m * 46;
					}
					if (endX <= startX) {
						startX = 0.0;
					}
				}
				if (startX != 0.0) {
					m_h(device, barColor, dblOffsetX + startX + dreadHeight, top - k + dblOffsetY, dblOffsetX + endX + dreadHeight, top + dblOffsetY);
				}
			}
			x += m * nv[i];
			module = !module;
		}
		x += m;
		m_h(device, barColor, dblOffsetX + x + dreadHeight, top + dblOffsetY, dblOffsetX + x + m_f(m) + dreadHeight, top + p + dblOffsetY);
	}
}
