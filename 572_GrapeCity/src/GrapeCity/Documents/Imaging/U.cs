/*
 * Static helpers for a raster imaging engine: constants and lookup tables, bit-set operations,
 * scanline region algebra, polygon scan conversion, 8-bit channel statistics and tone adjustments,
 * blend and Porter-Duff compositing formulas, packed-color mixing, pixel layout copies with
 * horizontal-difference variants, palette search and sorting, error-diffusion dithering,
 * fixed-point conversions, affine transforms, Bézier flattening and line intersection. Scanline
 * data flows as sorted float arrays of start/end pairs. GetIntersectionsCN or GetIntersectionsWN
 * turns outlines into such pairs for one y, and ClipToInterval and the GetRegion methods then
 * combine pairs using the PixelEpsilon tolerance. Colors are packed uint values with alpha in the
 * top byte, and most color code reads channels through IntToFloat, which the static constructor
 * fills before any member is used. Dithering keeps per-row error buffers in DitheringData, and FO
 * rotates them so the next row's values become current.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime;
using System.Security.Cryptography;
using GrapeCity.Documents.Drawing;
using System.Drawing;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Imaging
{
	internal static partial class U
	{
		#region Constants
		// All float comparisons should use at least one of these constants:
		internal const float Epsilon = 0.0001f; // for length or distance comparison
		/// <summary>
		/// Used by the Bézier flattening code to treat a projection parameter above 0.9999 along
		/// the chord as lying on the far end point.
		/// </summary>
		internal const float OneMinusEpsilon = (1f - Epsilon);
		internal const float MinusEpsilon = -Epsilon;

		// Common constants:
		internal const float Pi = 3.1415927f;
		internal const float TwoPi = 6.2831855f;
		/// <summary>
		/// Differs from Pi by 0.00005 (3.1415927 - 3.1415427), so a comparison against it stays
		/// strictly below a half turn.
		/// </summary>
		internal const float AlmostPi = 3.1415427f; // slightly smaller than Pi
		internal const float MinusPi = -Pi;
		internal const float MinusTwoPi = -TwoPi;
		internal const float PiDiv3 = Pi / 3f;
		internal const float PiDiv2 = Pi / 2f;
		internal const float MinusPiDiv2 = -PiDiv2;

		/// <summary>
		/// Multiply degrees by this to get radians; 90 * DegreesToRadians gives about 1.5708, the
		/// same as PiDiv2.
		/// </summary>
		internal const float DegreesToRadians = Pi / 180f;

		internal const float BoldWidthFactor = 0.02f; // For "bold" glyphs under Photoshop simulation

		/// <summary>
		/// RecursiveCubicBezier and RecursiveQuadraticBezier compare squared deviations with this,
		/// so a curve piece counts as flat when its control points stray less than about sqrt(0.03)
		/// = 0.173 units from the chord.
		/// </summary>
		internal const float DistanceToleranceSquare = 0.03f; // For curves decomposition to lines
		/// <summary>
		/// TooClose compares a squared distance with this, so points nearer than about 0.1 units
		/// (0.1 squared is 0.01) count as coincident.
		/// </summary>
		internal const float TooCloseSquared = 0.00999f; // Tolerance for short line segments
		/// <summary>
		/// The region and scan-conversion code treats gaps and overlaps narrower than this as zero:
		/// spans closer than a tenth of a pixel merge, and slivers thinner than that are dropped.
		/// </summary>
		internal const float PixelEpsilon = 0.0999f; // For checking regions union/difference
		internal const float OutlineWidthFactor = 0.016f; // for pen outlining

		/// <summary>
		/// Caps subdivision depth in the Bézier flattening methods; a piece that is still not flat
		/// after 32 halvings adds no point.
		/// </summary>
		private const int CurveRecursionLimit = 32;

		// Bounds for rasterization algorithm:
		internal const float Almost_0 = 0.00192f;
		/// <summary>
		/// Almost_0 + Almost_1 is exactly 1, and both lie inside one byte step (1/255 is about
		/// 0.0039). So a byte channel read through IntToFloat falls below Almost_0 only when it is
		/// 0, and rises above Almost_1 only when it is 255.
		/// </summary>
		internal const float Almost_1 = 0.99808f;
		#endregion

		// Arrays to convert integers to floats. Don't use division, it is slower than multiplication:
		internal static readonly float[] IntToFloat;

		// Useful arrays:
		internal static readonly byte[] ReversedTetrads;
		/// <summary>
		/// Filled by the static constructor with each byte's four 2-bit groups in reverse order;
		/// for example, 27 (00 01 10 11) maps to 228 (11 10 01 00).
		/// </summary>
		internal static readonly byte[] ReversedTwoBits;
		/// <summary>
		/// Each byte with its eight bits in reverse order; for example, 1 maps to 128 and 6
		/// (00000110) maps to 96 (01100000).
		/// </summary>
		internal static readonly byte[] ReversedBits;
		/// <summary>
		/// LbfOr[i] is 1 &lt;&lt; i and LbfAnd[i] is its complement within a byte, so LbfAnd[1] is
		/// 253. HbfOr and HbfAnd hold the same masks counted from the top bit, so HbfOr[0] is 128.
		/// </summary>
		internal static readonly uint[] LbfOr;
		internal static readonly uint[] LbfAnd;
		internal static readonly uint[] HbfOr;
		internal static readonly uint[] HbfAnd;
		/// <summary>
		/// Number of set bits in each 4-bit value 0 to 15; for example, NibbleBits[11] is 3 (1011).
		/// </summary>
		internal static readonly uint[] NibbleBits;

		/// <summary>
		/// Word n &gt;&gt; 5 holds bit n at position n &amp; 31; for n = 37 that is word 1 with
		/// mask 1 &lt;&lt; 5. n must be below 32 * bits.Length.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool GetBit(uint[] bits, int n)
		{
			return (bits[n >> 5] & 1 << (n & 0x1f)) != 0;
		}

		/// <summary>
		/// Uses the same word and mask as GetBit. For bit 31 the int shift gives a negative value,
		/// and the cast to uint turns it into the top bit of the word.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void SetBit(uint[] bits, int n)
		{
			bits[n >> 5] |= (uint)(1 << (n & 0x1f));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void ClearBit(uint[] bits, int n)
		{
			// Clears with the complement mask, so only bit n changes in its word.
			bits[n >> 5] &= (uint)~(1 << (n & 0x1f));
		}

		/// <summary>
		/// Toggles bit n with XOR; calling it twice restores the word.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void InvBit(uint[] bits, int n)
		{
			bits[n >> 5] ^= (uint)(1 << (n & 0x1f));
		}

		/// <summary>
		/// Number of 32-bit words needed for count bits, rounded up: 1 to 32 bits need 1 word and
		/// 33 need 2. Zero or negative counts need none.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static int GetBitsLength(int count)
		{
			if (count <= 0) return 0;
			return (count + 31) >> 5;
		}

		/// <summary>
		/// Sizes the array with the same rounding as GetBitsLength, but returns null rather than an
		/// empty array for count &lt;= 0. Code using the result must allow null, as
		/// ClearBits(uint[]) does.
		/// </summary>
		public static uint[] CreateBits(int count)
		{
			if(count <= 0) return null;
			return new uint[(count + 31) >> 5];
		}

		public static void ClearBits(uint[] bits)
		{
			if(bits != null) ClearBits(bits, bits.Length);
		}

		/// <summary>
		/// bitsLength is a count of uint words, not bits. For 1 to 7 words, each case zeroes one
		/// word and jumps to the next lower case, clearing words bitsLength-1 down to 0 without a
		/// loop. Longer arrays are pinned and zeroed by FillMem, and zero or negative lengths do
		/// nothing.
		/// </summary>
		public unsafe static void ClearBits(uint[] bits, int bitsLength)
		{
			switch (bitsLength)
			{
				case 7: bits[6] = 0;
					goto case 6;
				case 6: bits[5] = 0;
					goto case 5;
				case 5: bits[4] = 0;
					goto case 4;
				case 4: bits[3] = 0;
					goto case 3;
				case 3: bits[2] = 0;
					goto case 2;
				case 2: bits[1] = 0;
					goto case 1;
				case 1: bits[0] = 0;
					break;
				default:
					if (bitsLength <= 0) return;
					fixed (uint* p = bits)
					{
						FillMem(p, bitsLength, 0U);
					}
					break;
			}
		}

		// regXs - interleaved array of intervals borders, in ascending order.
		// count - count of elements in regXs
		// minX, maxX - clipping limits
		// Returns new count of regXs items
		public static int ClipToInterval(float[] regXs, int count, float minX, float maxX)
		{
			// Example with pairs [0,2, 5,8, 12,15], count 6, minX 3 and maxX 10. The backward scan
			// drops [12,15] because 12 > 9.9001, and the forward scan skips [0,2] because 2 <
			// 3.0999. The survivor [5,8] shifts to the front and 2 is returned. An empty result
			// returns 0.
			if (count == 0) return 0;
			float minEx = minX + PixelEpsilon;
			float maxEx = maxX - PixelEpsilon;
			int i = count - 2;

			// Walks start values backward from the last pair. count becomes the length up to and
			// including the last pair that starts at or before maxX - PixelEpsilon, or 0 if every
			// pair starts beyond it.
			for (; i >= 0 && regXs[i] > maxEx; i -= 2) ;
			count = i + 2;
			i = 1;
			// Walks end values forward. After the decrement, i is the index of the first pair
			// whose end reaches minX + PixelEpsilon, or count if none does.
			for (; i < count && regXs[i] < minEx; i += 2) ;
			--i;

			// Pairs move two floats at a time toward the front, in place; the read index is always
			// ahead of the write index, so no value is overwritten before it is read.
			if (i > 0)
			{
				int newCount = count - i;
				int j = 0;
				while (j < newCount)
				{
					regXs[j] = regXs[i];
					regXs[j + 1] = regXs[i + 1];
					j += 2;
					i += 2;
				}
				count = newCount;
			}

			if (count > 0)
			{
				// Pairs that only partly overlap the limits keep their inner end and are cut at
				// the limit; for example, [2,6] with minX 3 becomes [3,6].
				if (regXs[0] < minX) regXs[0] = minX;
				if (regXs[count - 1] > maxX) regXs[count - 1] = maxX;
			}

			return count;
		}

		/// <summary>
		/// Merges two sorted lists of start/end pairs into destRegXs and returns its float count.
		/// It keeps one pending span (minX0, maxX0) and always takes the pair with the smaller
		/// start from either list. If that start lies at least PixelEpsilon past the span end, the
		/// span is written out and a new one begins; otherwise the span is extended.
		/// </summary>
		public static int GetRegionUnion(float[] destRegXs, float[] reg1Xs, float[] reg2Xs, int count1, int count2)
		{
			// With one list empty, the other is copied unchanged, without merging its own close
			// pairs.
			if (count2 == 0)
			{
				Array.Copy(reg1Xs, destRegXs, count1);
				return count1;
			}
			if (count1 == 0)
			{
				Array.Copy(reg2Xs, destRegXs, count2);
				return count2;
			}

			// Each list's first pair is read here. The pair with the smaller start seeds the
			// pending span and its index moves on. The other pair stays loaded as the current
			// candidate: its use flag is true and its index still points at it.
			float minX = reg1Xs[0];
			float maxX = reg1Xs[1];
			float minX2 = reg2Xs[0];
			float maxX2 = reg2Xs[1];
			float minX0;
			float maxX0;

			int i1 = 0;
			int i2 = 0;
			int ci = 0;

			bool use1 = true;
			bool use2 = true;

			// Example: reg1 [0,2, 6,8] and reg2 [1,3] give [0,3, 6,8]. [0,2] starts the span,
			// [1,3] starts within it and stretches it to 3, and [6,8] begins far enough past 3 to
			// close it.
			if (minX < minX2)
			{
				minX0 = minX;
				maxX0 = maxX;
				i1 = 2;
				use1 = false;
			}
			else
			{
				minX0 = minX2;
				maxX0 = maxX2;
				i2 = 2;
				use2 = false;
			}

			// Each pass loads the next pair for any list whose candidate was consumed. The loop
			// ends as soon as either list runs out, leaving the other list's candidate unconsumed
			// at its current index.
			for (; ; )
			{
				if (!use1)
				{
					if (i1 == count1) break;
					minX = reg1Xs[i1];
					maxX = reg1Xs[i1 + 1];
					use1 = true;
				}
				if (!use2)
				{
					if (i2 == count2) break;
					minX2 = reg2Xs[i2];
					maxX2 = reg2Xs[i2 + 1];
					use2 = true;
				}

				// Regions: (minX, maxX) and (minX0, maxX0)
				if (minX < minX2)
				{
					// A gap of at least PixelEpsilon closes the pending span. A smaller gap or an
					// overlap only pushes maxX0 outward, so a nested pair never shrinks the span.
					if (minX - PixelEpsilon >= maxX0)
					{
						destRegXs[ci] = minX0;
						destRegXs[ci + 1] = maxX0;
						ci += 2;
						minX0 = minX;
						maxX0 = maxX;
					}
					else if (maxX0 < maxX) maxX0 = maxX;
					i1 += 2;
					use1 = false;
				}
				else
				{
					if (minX2 - PixelEpsilon >= maxX0)
					{
						destRegXs[ci] = minX0;
						destRegXs[ci + 1] = maxX0;
						ci += 2;
						minX0 = minX2;
						maxX0 = maxX2;
					}
					else if (maxX0 < maxX2) maxX0 = maxX2;
					i2 += 2;
					use2 = false;
				}
			}

			// The remaining list is drained from its current index, which rereads the candidate
			// the main loop left pending. At most one of these two loops has anything left to
			// read.
			while (i1 < count1)
			{
				minX = reg1Xs[i1];
				maxX = reg1Xs[i1 + 1];
				if (minX - PixelEpsilon >= maxX0)
				{
					destRegXs[ci] = minX0;
					destRegXs[ci + 1] = maxX0;
					ci += 2;
					minX0 = minX;
					maxX0 = maxX;
				}
				else if (maxX0 < maxX) maxX0 = maxX;
				i1 += 2;
			}
			while (i2 < count2)
			{
				minX2 = reg2Xs[i2];
				maxX2 = reg2Xs[i2 + 1];
				if (minX2 - PixelEpsilon >= maxX0)
				{
					destRegXs[ci] = minX0;
					destRegXs[ci + 1] = maxX0;
					ci += 2;
					minX0 = minX2;
					maxX0 = maxX2;
				}
				else if (maxX0 < maxX2) maxX0 = maxX2;
				i2 += 2;
			}

			// The last pending span is always written, so two non-empty inputs give at least one
			// pair.
			destRegXs[ci] = minX0;
			destRegXs[ci + 1] = maxX0;
			ci += 2;
			return ci;
		}

		/// <summary>
		/// Walks both sorted lists with one candidate pair from each. It writes the overlap of the
		/// two candidates, then advances whichever ends first, since its partner may still overlap
		/// later pairs. Overlaps narrower than PixelEpsilon are skipped, and the walk stops when
		/// either list is exhausted. Example: [0,5] and [3,8] give [3,5], while [0,5] and [4.95,8]
		/// give nothing.
		/// </summary>
		public static int GetRegionIntersection(float[] destRegXs, float[] reg1Xs, float[] reg2Xs, int count1, int count2)
		{
			float minX1 = 0, maxX1 = 0, minX2 = 0, maxX2 = 0;
			int i1 = 0, i2 = 0, res = 0;
			bool use1 = false, use2 = false;
			for (; ; )
			{
				if (!use1)
				{
					if (i1 == count1) break;
					minX1 = reg1Xs[i1];
					maxX1 = reg1Xs[i1 + 1];
					use1 = true;
				}
				if (!use2)
				{
					if (i2 == count2) break;
					minX2 = reg2Xs[i2];
					maxX2 = reg2Xs[i2 + 1];
					use2 = true;
				}

				// reg2's candidate ends before, or within PixelEpsilon of, the start of reg1's
				// candidate, so it cannot meet this or any later reg1 pair.
				if (minX1 > maxX2 - PixelEpsilon)
				{
					i2 += 2;
					use2 = false;
					continue;
				}
				if (minX2 > maxX1 - PixelEpsilon)
				{
					i1 += 2;
					use1 = false;
					continue;
				}

				destRegXs[res] = Math.Max(minX1, minX2);
				if (maxX1 < maxX2)
				{
					destRegXs[res + 1] = maxX1;
					i1 += 2;
					use1 = false;
				}
				else
				{
					destRegXs[res + 1] = maxX2;
					i2 += 2;
					use2 = false;
				}

				res += 2;
			}
			return res;
		}

		/// <summary>
		/// Subtracts reg2's spans from reg1's. A reg1 candidate is cut against successive reg2
		/// pairs: the piece left of each cutter is written if it is at least PixelEpsilon wide, and
		/// the part right of the cutter becomes the new candidate. Pairs that do not touch are
		/// decided by exact comparisons, without the tolerance. Example: [0,10] minus [3,5] gives
		/// [0,3, 5,10], so the output can hold more pairs than reg1.
		/// </summary>
		public static int GetRegionDifference(float[] destRegXs, float[] reg1Xs, float[] reg2Xs, int count1, int count2)
		{
			float minX1 = 0, maxX1 = 0, minX2 = 0, maxX2 = 0;
			int i1 = 0, i2 = 0, res = 0;
			bool use1 = false, use2 = false;
			for (; ; )
			{
				if (!use1)
				{
					if (i1 == count1) break;
					minX1 = reg1Xs[i1];
					maxX1 = reg1Xs[i1 + 1];
					use1 = true;
				}
				if (!use2)
				{
					if (i2 == count2) break;
					minX2 = reg2Xs[i2];
					maxX2 = reg2Xs[i2 + 1];
					use2 = true;
				}

				// The reg2 cutter lies wholly left of the reg1 candidate, so it is discarded and
				// the candidate stays.
				if (minX1 >= maxX2)
				{
					i2 += 2;
					use2 = false;
					continue;
				}
				// No cutter reaches this candidate, so it is written whole.
				if (minX2 >= maxX1)
				{
					destRegXs[res] = minX1;
					destRegXs[res + 1] = maxX1;
					i1 += 2;
					res += 2;
					use1 = false;
					continue;
				}

				// Left remainder; a sliver thinner than PixelEpsilon is dropped.
				if (minX2 - minX1 >= PixelEpsilon)
				{
					destRegXs[res] = minX1;
					destRegXs[res + 1] = minX2;
					res += 2;
				}
				// If the candidate extends past the cutter by PixelEpsilon or more, its right part
				// survives as the new candidate and is tested against the next cutter. Otherwise
				// the candidate is used up.
				if (maxX1 - maxX2 >= PixelEpsilon)
				{
					minX1 = maxX2;
					i2 += 2;
					use2 = false;
				}
				else
				{
					i1 += 2;
					use1 = false;
				}
			}
			// Once reg2 is exhausted, the pending candidate (possibly already trimmed on its left)
			// and every later reg1 pair are copied through unchanged.
			if (use1) // => use2 == false
			{
				destRegXs[res] = minX1;
				destRegXs[res + 1] = maxX1;
				i1 += 2;
				res += 2;
				while (i1 < count1)
				{
					destRegXs[res] = reg1Xs[i1];
					destRegXs[res + 1] = reg1Xs[i1 + 1];
					i1 += 2;
					res += 2;
				}
			}
			return res;
		}

		/// <summary>
		/// Symmetric difference of two sorted pair lists. Disjoint candidates are written whole.
		/// For overlapping candidates, the uncovered part before the later start is written, and
		/// the part beyond the earlier end becomes the new candidate of whichever list reaches
		/// further. Example: [0,10] xor [3,12] gives [0,3, 10,12].
		/// </summary>
		public static int GetRegionXor(float[] destRegXs, float[] reg1Xs, float[] reg2Xs, int count1, int count2)
		{
			float minX1 = 0, maxX1 = 0, minX2 = 0, maxX2 = 0;
			int i1 = 0, i2 = 0, res = 0;
			bool use1 = false, use2 = false;
			for (; ; )
			{
				if (!use1)
				{
					if (i1 == count1) break;
					minX1 = reg1Xs[i1];
					maxX1 = reg1Xs[i1 + 1];
					use1 = true;
				}
				if (!use2)
				{
					if (i2 == count2) break;
					minX2 = reg2Xs[i2];
					maxX2 = reg2Xs[i2 + 1];
					use2 = true;
				}

				// reg2's candidate ends before reg1's begins, so it belongs wholly to the result.
				if (minX1 >= maxX2)
				{
					destRegXs[res] = minX2;
					destRegXs[res + 1] = maxX2;
					i2 += 2;
					res += 2;
					use2 = false;
					continue;
				}
				if (minX2 >= maxX1)
				{
					destRegXs[res] = minX1;
					destRegXs[res + 1] = maxX1;
					i1 += 2;
					res += 2;
					use1 = false;
					continue;
				}

				// Writes the gap between the two starts, taken from whichever candidate begins
				// first, unless it is thinner than PixelEpsilon.
				if (minX1 < minX2)
				{
					if (minX2 - minX1 >= PixelEpsilon)
					{
						destRegXs[res] = minX1;
						destRegXs[res + 1] = minX2;
						res += 2;
					}
				}
				else
				{
					if (minX1 - minX2 >= PixelEpsilon)
					{
						destRegXs[res] = minX2;
						destRegXs[res + 1] = minX1;
						res += 2;
					}
				}
				// The longer candidate keeps its tail beyond the shorter one's end as its new
				// start. When both end within PixelEpsilon of each other, both are consumed.
				if (maxX1 - maxX2 >= PixelEpsilon)
				{
					minX1 = maxX2;
					i2 += 2;
					use2 = false;
				}
				else if (maxX2 - maxX1 >= PixelEpsilon)
				{
					minX2 = maxX1;
					i1 += 2;
					use1 = false;
				}
				else
				{
					i1 += 2;
					use1 = false;
					i2 += 2;
					use2 = false;
				}
			}
			// Tail copying: at most one list still has a pending candidate or unread pairs, and
			// those are copied through unchanged.
			if (use1) // => use2 == false
			{
				destRegXs[res] = minX1;
				destRegXs[res + 1] = maxX1;
				i1 += 2;
				res += 2;
				while (i1 < count1)
				{
					destRegXs[res] = reg1Xs[i1];
					destRegXs[res + 1] = reg1Xs[i1 + 1];
					i1 += 2;
					res += 2;
				}
				return res;
			}
			// Reached when reg1 ran out first. reg2's pending candidate, trimmed or not, is
			// written before its unread pairs.
			if (use2)
			{
				destRegXs[res] = minX2;
				destRegXs[res + 1] = maxX2;
				i2 += 2;
				res += 2;
			}
			while (i2 < count2)
			{
				destRegXs[res] = reg2Xs[i2];
				destRegXs[res + 1] = reg2Xs[i2 + 1];
				i2 += 2;
				res += 2;
			}
			return res;
		}

		//---------------------
		// Scan conversion
		// Uses "Close Even-Odd" rule
		public static int GetIntersectionsCN(PointF[][] outlines, float[] resXs, float y)
		{
			// Returns count of intersections
			int count = 0;
			// Collects the x positions where the horizontal line at y crosses each edge of each
			// closed outline, including the edge from the last point back to the first. It then
			// sorts them and pairs them into fill spans. An edge counts only when min(y1, y2) < y
			// <= max(y1, y2), so horizontal edges never count and a vertex shared by two edges is
			// counted once. resXs needs room for one value per edge, and each outline needs at
			// least one point.
			for (int outIndex = 0; outIndex < outlines.Length; ++outIndex)
			{
				var outline = outlines[outIndex];
				var pt = outline[0];
				float x1 = pt.X;
				float y1 = pt.Y;
				float x0 = x1;
				float y0 = y1;
				for (int pointIndex = 1; pointIndex < outline.Length; ++pointIndex)
				{
					pt = outline[pointIndex];
					float y2 = pt.Y;
					float x2 = pt.X;
					if (y2 > y1) // Downwards
					{
						if (y > y1 && y <= y2)
						{
							var dy = y2 - y1;
							// An edge whose vertical extent is below Epsilon would divide by
							// almost zero, so the x of its endpoint with the larger y is used
							// instead. Example: the edge (0,0)-(4,8) at y = 2 gives x = 4 * 2 / 8
							// = 1.
							if (dy >= Epsilon) resXs[count] = (x2 - x1) * (y - y1) / dy + x1; else resXs[count] = x2;
							++count;
						}
					}
					else if (y <= y1 && y > y2) // Upwards
					{
						var dy = y2 - y1;
						if (dy <= MinusEpsilon) resXs[count] = (x2 - x1) * (y - y1) / dy + x1; else resXs[count] = x1;
						++count;
					}
					// x1 and y1 end at the outline's last point, which the closing edge below
					// joins back to the first point (x0, y0).
					x1 = x2;
					y1 = y2;
				}

				// Closing intersections
				if (y0 > y1) // Downwards
				{
					if (y > y1 && y <= y0)
					{
						var dy = y0 - y1;
						if (dy >= Epsilon) resXs[count] = (x0 - x1) * (y - y1) / dy + x1; else resXs[count] = x0;
						++count;
					}
				}
				else if (y <= y1 && y > y0) // Upwards
				{
					var dy = y0 - y1;
					if (dy <= MinusEpsilon) resXs[count] = (x0 - x1) * (y - y1) / dy + x1; else resXs[count] = x1;
					++count;
				}
			}

			// No crossings means no spans. Returning here also keeps resXs[0] from being read for
			// the sentinels.
			if (count == 0) return 0;

			// Sort resulting intersections
			IntroSort(resXs, 0, count - 1);

			// Remove duplicate subsequent intersections:
			float prevX0 = resXs[0] - 10f;
			// The sentinels lie 10 and 20 units left of the first crossing, so the first span is
			// neither merged with a previous span nor taken as empty.
			float prevX1 = prevX0 - 10f;
			int dst = 0;
			// After sorting, even indexes start spans and odd indexes end them. A start within
			// PixelEpsilon of the previous end merges the two spans by stepping dst back over that
			// end. A previous span narrower than PixelEpsilon is removed by stepping back two.
			// Examples: [1,3, 3,5] becomes [1,5], and [2,2, 4,6] becomes [4,6].
			for (int i = 0; i < count; ++i)
			{
				if ((i & 1) == 0) // Left intersections 
				{
					var x = resXs[i];
					if (x - prevX0 < PixelEpsilon)
					{
						--dst;
						continue;
					}
					if (prevX0 - prevX1 < PixelEpsilon) dst -= 2;
					resXs[dst] = prevX1 = x;
				}
				else // Right intersections
				{
					resXs[dst] = prevX0 = resXs[i];
				}
				++dst;
			}
			// The last span written gets the same zero-width check, since no later start triggers
			// it.
			if (prevX0 - prevX1 < PixelEpsilon) dst -= 2;
			count = dst;

			return count;
		}

		/// <summary>
		/// Quicksort over keys[lo..hi] inclusive, using insertion sort for short ranges. Ranges of
		/// up to 12 elements (hi - lo &lt; 12) go to InsertionSort; longer ones are split at the
		/// index Partition returns.
		/// </summary>
		private static void IntroSort(float[] keys, int lo, int hi)
		{
			const int quickSortLowerBound = 12;
			if ((int)(hi - lo) < quickSortLowerBound)
			{
				InsertionSort(keys, lo, hi);
				return;
			}

			int part = Partition(keys, lo, hi);

			IntroSort(keys, lo, part);
			IntroSort(keys, part + 1, hi);
		}

		/// <summary>
		/// Inserts each keys[i + 1] into the already sorted run keys[lo..i], shifting larger keys
		/// right; equal keys keep their order.
		/// </summary>
		private static void InsertionSort(float[] keys, int lo, int hi)
		{
			for (int i = lo; i < hi; ++i)
			{
				int j = i;
				float t0 = keys[i + 1];
				while (j >= lo && t0 < keys[j])
				{
					keys[j + 1] = keys[j];
					--j;
				}
				keys[j + 1] = t0;
			}
		}

		/// <summary>
		/// Hoare-style partition: i scans right for keys not below the pivot, j scans left for keys
		/// not above it, and out-of-place pairs are swapped until the scans cross. The returned j
		/// leaves keys[lo..j] &lt;= pivot &lt;= keys[j+1..hi].
		/// </summary>
		private static int Partition(float[] keys, int lo, int hi)
		{
			// 3-points partitiong with median key selection:
			float firstKey = keys[lo];
			// Takes the middle index through an unsigned shift, so a sum lo + hi above
			// int.MaxValue still halves correctly.
			float midKey = keys[(uint)(lo + hi) >> 1];
			float lastKey = keys[hi];
			if (firstKey > midKey)
			{
				if (firstKey > lastKey) firstKey = lastKey;
			}
			else if (midKey > lastKey) midKey = lastKey;
			// k is the median of the first, middle and last keys. Example: with 5, 1 and 3,
			// firstKey > midKey and firstKey > lastKey, so firstKey becomes 3 and k = max(3, 1) =
			// 3.
			var k = (firstKey > midKey) ? firstKey : midKey;

			int i = lo - 1;
			int j = hi + 1;
			for (; ; )
			{
				// The i < hi and j > lo tests keep both scans inside the range even when every key
				// equals the pivot.
				do { i++; } while (keys[i] < k && i < hi);
				do { j--; } while (keys[j] > k && j > lo);
				if (i >= j) return j;

				var t = keys[i];
				keys[i] = keys[j];
				keys[j] = t;
			}
		}

		/// <summary>
		/// Collects crossings the same way as GetIntersectionsCN, but also records in upwards
		/// whether each edge runs toward smaller y. Spans follow the nonzero winding rule: a
		/// running winding number rises by one on upward crossings and falls on downward ones, and
		/// only crossings where it leaves or returns to zero become span bounds. upwards must be as
		/// large as resXs.
		/// </summary>
		public static int GetIntersectionsWN(PointF[][] outlines, float[] resXs, bool[] upwards, float y)
		{
			// Returns count of intersections
			int count = 0;
			for (int outIndex = 0; outIndex < outlines.Length; ++outIndex)
			{
				var outline = outlines[outIndex];
				var pt = outline[0];
				float x1 = pt.X;
				float y1 = pt.Y;
				float x0 = x1;
				float y0 = y1;
				for (int pointIndex = 1; pointIndex < outline.Length; ++pointIndex)
				{
					pt = outline[pointIndex];
					float y2 = pt.Y;
					float x2 = pt.X;
					// Direction is judged by y only: an edge toward larger y counts as "Downwards"
					// and stores false.
					if (y2 > y1) // Downwards
					{
						if (y > y1 && y <= y2)
						{
							var dy = y2 - y1;
							if (dy >= Epsilon) resXs[count] = (x2 - x1) * (y - y1) / dy + x1; else resXs[count] = x2;
							upwards[count] = false;
							++count;
						}
					}
					else if (y <= y1 && y > y2) // Upwards
					{
						var dy = y2 - y1;
						if (dy <= MinusEpsilon) resXs[count] = (x2 - x1) * (y - y1) / dy + x1; else resXs[count] = x1;
						upwards[count] = true;
						++count;
					}
					x1 = x2;
					y1 = y2;
				}

				// Closing intersections
				if (y0 > y1) // Downwards
				{
					if (y > y1 && y <= y0)
					{
						var dy = y0 - y1;
						if (dy >= Epsilon) resXs[count] = (x0 - x1) * (y - y1) / dy + x1; else resXs[count] = x0;
						upwards[count] = false;
						++count;
					}
				}
				else if (y <= y1 && y > y0) // Upwards
				{
					var dy = y0 - y1;
					if (dy <= MinusEpsilon) resXs[count] = (x0 - x1) * (y - y1) / dy + x1; else resXs[count] = x1;
					upwards[count] = true;
					++count;
				}
			}

			if (count == 0) return 0;

			// Sort resulting intersections
			IntroSort(resXs, 0, count - 1, upwards);


			// Remove duplicate subsequent intersections:
			float prevX0 = resXs[0] - 10f;
			float prevX1 = prevX0 - 10f;
			int wn = 0;
			int dst = 0;
			// The walk starts a span when the winding number moves from 0 to 1 or to -1, and ends
			// one when it returns to 0 from either side; crossings deeper inside are skipped.
			// Example: crossings at 0 up, 2 up, 4 down and 6 down give [0,6], where the even-odd
			// method would give [0,2, 4,6].
			for (int i = 0; i < count; ++i)
			{
				if (upwards[i]) // Left intersections
				{
					wn++;
					if (wn == 0)
					{
						// The winding number returned from -1 to 0, so this upward crossing ends a
						// span.
						resXs[dst] = prevX0 = resXs[i];
						++dst;
					}
					else if (wn == 1)
					{
						// The winding number left 0 going upward, so this crossing starts a span,
						// with the same merge and empty-span checks as the even-odd version.
						var x = resXs[i];
						if (x - prevX0 < PixelEpsilon)
						{
							--dst;
							continue;
						}
						if (prevX0 - prevX1 < PixelEpsilon) dst -= 2;
						resXs[dst] = prevX1 = x;
						++dst;
					}
				}
				else // Right intersections
				{

					// wn is tested before its decrement, so at 0 this downward crossing starts a
					// span heading to -1. The merge path lowers wn itself because it skips the
					// decrement at the end.
					if (wn == 0)
					{
						var x = resXs[i];
						if (x - prevX0 < PixelEpsilon)
						{
							--dst;
							wn--;
							continue;
						}
						if (prevX0 - prevX1 < PixelEpsilon) dst -= 2;
						resXs[dst] = prevX1 = x;
					}
					else if (wn == 1)
					{
						resXs[dst] = prevX0 = resXs[i];
					}
					else
					{
						// Inner crossing: stepping dst back here cancels the increment below, so
						// nothing is written.
						--dst;
					}
					++dst;
					wn--;
				}
			}
			if (prevX0 - prevX1 < PixelEpsilon) dst -= 2;
			count = dst;

			return count;
		}

		/// <summary>
		/// Same quicksort as the float-only version, but each move or swap of a key also moves the
		/// matching entry in values, so each crossing keeps its direction after sorting. The
		/// short-range cutoff here is 10.
		/// </summary>
		private static void IntroSort(float[] keys, int lo, int hi, bool[] values)
		{
			const int quickSortLowerBound = 10;
			if ((int)(hi - lo) < quickSortLowerBound)
			{
				InsertionSort(keys, lo, hi, values);
				return;
			}

			int part = Partition(keys, lo, hi, values);

			IntroSort(keys, lo, part, values);
			IntroSort(keys, part + 1, hi, values);
		}

		private static void InsertionSort(float[] keys, int lo, int hi, bool[] values)
		{
			for (int i = lo; i < hi; ++i)
			{
				int j = i;
				float t0 = keys[i + 1];
				bool t1 = values[i + 1];
				while (j >= lo && t0 < keys[j])
				{
					keys[j + 1] = keys[j];
					values[j + 1] = values[j];
					--j;
				}
				keys[j + 1] = t0;
				values[j + 1] = t1;
			}
		}

		private static int Partition(float[] keys, int lo, int hi, bool[] values)
		{
			// 3-points partitiong with median key selection:
			float firstKey = keys[lo];
			float midKey = keys[(uint)(lo + hi) >> 1];
			float lastKey = keys[hi];
			if (firstKey > midKey)
			{
				if (firstKey > lastKey) firstKey = lastKey;
			}
			else if (midKey > lastKey) midKey = lastKey;
			var k = (firstKey > midKey) ? firstKey : midKey;

			int i = lo - 1;
			int j = hi + 1;
			for (; ; )
			{
				do { i++; } while (keys[i] < k && i < hi);
				do { j--; } while (keys[j] > k && j > lo);
				if (i >= j) return j;

				var t = keys[i];
				keys[i] = keys[j];
				keys[j] = t;

				var v = values[i];
				values[i] = values[j];
				values[j] = v;
			}
		}

		#region Conversion
		/// <summary>
		/// Scales the alpha byte by mask / 255 and leaves RGB unchanged; mask must be 0..255.
		/// Example: alpha 200 with mask 128 gives 128/255 * 200 + 0.5 = 100.9, truncated to 100.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static uint ApplyTransparencyMask(uint color, int mask)
		{
			// May only decrease alpha:
			uint alpha = (uint)(IntToFloat[mask] * (color >> 24) + .5f);
			return color & 16777215U | alpha << 24;
		}

		/// <summary>
		/// Finds the range of count byte values, and count must be at least 1. With no clipping it
		/// is the plain minimum and maximum. Otherwise it builds a histogram and moves minV up past
		/// the lowClipCount darkest values and maxV down past the highClipCount brightest, so a few
		/// extreme bytes do not set the range.
		/// </summary>
		internal unsafe static void GetMinMax(byte* p, int count, int lowClipCount, int highClipCount, out int outMinV, out int outMaxV)
		{
			int minV, maxV;

			if (lowClipCount == 0 && highClipCount == 0)
			{
				// Fast version, no clipping:
				byte* end = p + (count - 1);
				minV = *p;
				maxV = *p;
				++p;
				// Each pair is compared with itself first, so a pair costs three comparisons
				// instead of four.
				for (; p < end; p += 2)
				{
					var v0 = *p;
					var v1 = p[1];
					if (v0 <= v1)
					{
						if (minV > v0) minV = v0;
						if (maxV < v1) maxV = v1;
					}
					else
					{
						if (minV > v1) minV = v1;
						if (maxV < v0) maxV = v0;
					}
				}
				// An even count leaves one last byte that the pair loop did not reach.
				if (p < end + 1)
				{
					var v = *p;
					if (minV > v) minV = v;
					else if (maxV < v) maxV = v;
				}
			}
			else // Slow version:
			{
				minV = 0;
				maxV = 255;

				// Counts how many bytes hold each value 0..255, eight bytes per pass and then the
				// remainder one by one.
				int* histogram = stackalloc int[256];
				var pHist = histogram;

				var len = count;

				while (len >= 8)
				{
					*(pHist + *p) += 1;
					*(pHist + p[1]) += 1;
					*(pHist + p[2]) += 1;
					*(pHist + p[3]) += 1;
					*(pHist + p[4]) += 1;
					*(pHist + p[5]) += 1;
					*(pHist + p[6]) += 1;
					*(pHist + p[7]) += 1;

					p += 8;
					len -= 8;
				}
				while (len != 0)
				{
					*(pHist + *p) += 1;
					++p;
					--len;
				}

				// minV ends at the lowest value whose cumulative count from 0 upward exceeds
				// lowClipCount. Example: with lowClipCount 3, two bytes of 10 and five bytes of
				// 11, the sum first passes 3 at value 11, so minV is 11. maxV is found the same
				// way from 255 downward. Both clip counts must be below count.
				int s = 0; // Summed pixel count
				do s += pHist[minV++];
				while (s <= lowClipCount);
				--minV;

				s = 0;
				do s += pHist[maxV--];
				while (s <= highClipCount);
				++maxV;
			}

			outMinV = minV;
			outMaxV = maxV;
		}

		/// <summary>
		/// Stretches [minV, maxV] linearly to [0, 255]. Values at or beyond either bound become 0
		/// or 255, so equal bounds give a pure threshold. Example: with minV 50 and maxV 200, value
		/// 125 gives 75 * 1.7 + 0.5, which truncates to 128.
		/// </summary>
		internal unsafe static void ScaleColor(byte* p, int count, int minV, int maxV)
		{
			float scale = 255f / (maxV - minV);
			while (count != 0)
			{
				int v = *p;
				if (v <= minV)
				{
					*p = 0;
				}
				else if (v >= maxV)
				{
					*p = 255;
				}
				else
				{
					*p = (byte)((v - minV) * scale + .5f);
				}
				--count;
				++p;
			}
		}

		/// <summary>
		/// Stretches contrast in place: finds the minimum and maximum with the same pair loop as
		/// GetMinMax, then maps them to 0 and 255. A constant buffer, or one that already spans
		/// 0..255, is left untouched, and count 0 returns at once.
		/// </summary>
		internal unsafe static void AutoContrast(byte* p, int count)
		{
			if (count == 0) return;
			byte* origP = p;

			// Calculate minV and maxV:
			byte* end = p + (count - 1);
			var minV = *p;
			var maxV = *p;
			++p;
			for (; p < end; p += 2)
			{
				var v0 = *p;
				var v1 = p[1];
				if (v0 <= v1)
				{
					if (minV > v0) minV = v0;
					if (maxV < v1) maxV = v1;
				}
				else
				{
					if (minV > v1) minV = v1;
					if (maxV < v0) maxV = v0;
				}
			}
			if (p < end + 1)
			{
				var v = *p;
				if (minV > v) minV = v;
				else if (maxV < v) maxV = v;
			}

			// Stretch histogram:
			if (minV >= maxV) return;
			if (minV == 0 && maxV == 255) return;

			// Every byte lies within [minV, maxV] here, so results stay in 0..255 without
			// clamping. Example: range 50..200 gives scale 1.7, and value 200 gives 255.5, cast to
			// 255.
			float scale = 255f / (maxV - minV);
			p = origP;

			while (count >= 8)
			{
				*p = (byte)((*p - minV) * scale + .5f);
				p[1] = (byte)((p[1] - minV) * scale + .5f);
				p[2] = (byte)((p[2] - minV) * scale + .5f);
				p[3] = (byte)((p[3] - minV) * scale + .5f);
				p[4] = (byte)((p[4] - minV) * scale + .5f);
				p[5] = (byte)((p[5] - minV) * scale + .5f);
				p[6] = (byte)((p[6] - minV) * scale + .5f);
				p[7] = (byte)((p[7] - minV) * scale + .5f);

				count -= 8;
				p += 8;
			}
			while (count != 0)
			{
				*p = (byte)((*p - minV) * scale + .5f);
				--count;
				++p;
			}
		}

		/// <summary>
		/// Works like AutoContrast, but takes the range from the histogram with lowClipCount and
		/// highClipCount values excluded at each end, and clamps bytes outside that range to 0 or
		/// 255. With both counts 0 it defers to the unclipped version.
		/// </summary>
		internal unsafe static void AutoContrast(byte* p, int count, int lowClipCount, int highClipCount)
		{
			// No clipping?
			if (lowClipCount == 0 && highClipCount == 0)
			{
				AutoContrast(p, count);
				return;
			}

			byte* origP = p;

			// Find min and max
			int minV = 0;
			int maxV = 255;

			int* histogram = stackalloc int[256];
			var pHist = histogram;

			var len = count;

			while (len >= 8)
			{
				*(pHist + *p) += 1;
				*(pHist + p[1]) += 1;
				*(pHist + p[2]) += 1;
				*(pHist + p[3]) += 1;
				*(pHist + p[4]) += 1;
				*(pHist + p[5]) += 1;
				*(pHist + p[6]) += 1;
				*(pHist + p[7]) += 1;

				p += 8;
				len -= 8;
			}
			while (len != 0)
			{
				*(pHist + *p) += 1;
				++p;
				--len;
			}

			// Same cumulative histogram walk as in GetMinMax.
			int s = 0; // Summed pixel count
			do s += pHist[minV++];
			while (s <= lowClipCount);
			--minV;

			s = 0;
			do s += pHist[maxV--];
			while (s <= highClipCount);
			++maxV;

			// Stretch histogram:
			if (minV >= maxV) return;
			if (minV == 0 && maxV == 255) return;

			float scale = 255f / (maxV - minV);
			p = origP;

			while (count != 0)
			{
				var v = *p;
				if (v <= minV)
				{
					*p = 0;
				}
				else if (v >= maxV)
				{
					*p = 255;
				}
				else
				{
					*p = (byte)((v - minV) * scale + .5f);
				}
				--count;
				++p;
			}
		}

		/// <summary>
		/// Applies levels to each byte: the input range blackPoint..whitePoint maps to
		/// outputBlack..outputWhite through a power curve with exponent 1 / midtone. Bytes at or
		/// beyond the input points take the output ends, and all four points index IntToFloat, so
		/// they must be 0..255. Example: points 0, 255, 0, 255 with midtone 2 turn 64 into
		/// (64/255)^0.5 = 0.501, which rounds to 128.
		/// </summary>
		internal unsafe static void AdjustLevels(byte* p, int count, int blackPoint, int whitePoint, int outputBlack, int outputWhite, float midtone)
		{
			byte outBl = (byte)(outputBlack);
			byte outWh = (byte)(outputWhite);

			// A midtone near zero collapses the curve to a threshold at whitePoint.
			if (midtone < Epsilon)
			{
				while (count > 0)
				{
					*p = *p >= whitePoint ? outWh : outBl;
					--count;
					++p;
				}
				return;
			}
			// A very large midtone gives a threshold at blackPoint instead.
			if (midtone > 10000)
			{
				while (count > 0)
				{
					*p = *p <= blackPoint ? outBl : outWh;
					--count;
					++p;
				}
				return;
			}

			float blackf = IntToFloat[blackPoint];
			float wDelta = IntToFloat[whitePoint];
			// Holds 1 / (white - black) in 0..1 units. If the two points are equal, no byte
			// reaches the curve branch, since each byte is either at most blackPoint or at least
			// whitePoint.
			wDelta = 1f / (wDelta - blackf);
			float outBlf = IntToFloat[outputBlack];
			float outDelta = IntToFloat[outputWhite];
			outDelta -= outBlf;
			midtone = 1f / midtone;

			while (count > 0)
			{
				var v = *p;
				if (v <= blackPoint)
				{
					*p = outBl;
				}
				else if (v >= whitePoint)
				{
					*p = outWh;
				}
				else
				{
					// Raises the normalized position in (0, 1) to 1 / midtone, then maps it into
					// the output range and rounds.
					var tmp = (float)Math.Pow((IntToFloat[*p] - blackf) * wDelta, midtone);
					*p = (byte)((tmp * outDelta + outBlf) * 255f + .5f);
				}
				--count;
				++p;
			}
		}

		/// <summary>
		/// Reads bit index of a byte buffer, counting from the lowest bit of each byte; for
		/// example, index 10 reads bit 2 of byte 1.
		/// </summary>
		internal unsafe static int GetBitLBF(byte* p, int index)
		{
			return ((*(p + (index >> 3))) >> (index & 0x07)) & 1;
		}

		// Byte count must be > 0. Signle bit only can be set at the end of the scan line.
		// Bits to set must be cleared.
		internal unsafe static void SetBitsLBF(byte* p, int index, int count)
		{
			// p moves to the byte holding the first bit, and index becomes the bit position inside
			// that byte. Example: index 13 with count 10 sets bits 5..7 of byte 1 (mask 0xE0) and
			// bits 0..6 of byte 2 (mask 0x7F).
			p += index >> 3;
			index &= 7;
			int tmp = 8 - index;
			// tmp is the number of bits left in the first byte; if count fits there, one mask of
			// count ones shifted to index does the job.
			if (tmp >= count)
			{
				*p = (byte)((*p) | ((((1 << count) - 1)) << index));
				return;
			}
			*p = (byte)((*p) | (255 << index));
			++p;
			count -= tmp;
			// After the partial first byte the rest starts on a byte boundary, so from here on
			// only low-order bits of a byte are ever set.
			if (count <= 8)
			{
				*p = (byte)((*p) | ((1 << count) - 1));
				return;
			}

			// Long runs first step to a 2-byte and then a 4-byte aligned address, using a
			// single-byte and a 16-bit store, and then fill whole 32-bit words. count is below 32
			// after the word loop.
			if (count >= 56)
			{
				unchecked
				{
					// Align by 8
					if ((((ulong)p) & 1) != 0)
					{
						*p = 255;
						count -= 8;
						p += 1;
					}
					// Align by 16
					if ((((ulong)p) & 2) != 0)
					{
						*((ushort*)(p)) = (ushort)65535;
						count -= 16;
						p += 2;
					}
					for (; count >= 32; count -= 32, p += 4)
					{
						*((uint*)(p)) = 4294967295U;
					}
				}
			}
			// Handles the remaining whole bytes, at most 6: counts of 56 or more went through the
			// word loop and left fewer than 32 bits.
			switch (count >> 3)
			{
				case 1:
					*p = 255;
					++p;
					break;
				case 2:
					*p = 255;
					*(p + 1) = 255;
					p += 2;
					break;
				case 3:

					*p = 255;
					*(p + 1) = 255;
					*(p + 2) = 255;
					p += 3;
					break;
				case 4:
					*p = 255;
					*(p + 1) = 255;
					*(p + 2) = 255;
					*(p + 3) = 255;
					p += 4;
					break;
				case 5:
					*p = 255;
					*(p + 1) = 255;
					*(p + 2) = 255;
					*(p + 3) = 255;
					*(p + 4) = 255;
					p += 5;
					break;
				case 6:
					*p = 255;
					*(p + 1) = 255;
					*(p + 2) = 255;
					*(p + 3) = 255;
					*(p + 4) = 255;
					*(p + 5) = 255;
					p += 6;
					break;
			}
			// The last 1 to 7 bits go into the low end of the next byte.
			count &= 7;
			if (count != 0)
			{
				*p = (byte)(((*p)) | ((1 << count) - 1));
			}
		}

		// Adler32 checksum:
		internal static unsafe uint Adler32(byte* p, int byteCount)
		{
			// Computes standard Adler-32: A is 1 plus the sum of all bytes and B is the sum of the
			// successive A values, both modulo 65521. The result is B << 16 | A, so an empty
			// buffer gives 1.
			uint A = 1;
			uint B = 0;
			while (byteCount > 0)
			{
				// 5552 bytes is the largest block for which B cannot overflow 32 bits before the
				// modulo, so the reduction runs once per block instead of once per byte.
				var n = byteCount < 5552 ? byteCount : 5552;
				byteCount -= n;

				while (n >= 8)
				{
					A += *p;
					B += A;
					A += p[1];
					B += A;
					A += p[2];
					B += A;
					A += p[3];
					B += A;
					A += p[4];
					B += A;
					A += p[5];
					B += A;
					A += p[6];
					B += A;
					A += p[7];
					B += A;
					p += 8;
					n -= 8;
				}
				while (n > 0)
				{
					A += *p;
					B += A;
					--n;
					++p;
				}
				A = A % 65521;
				B = B % 65521;
			}
			return (B << 16) | A;
		}
		#endregion

		#region Blend & composite modes & drawing API

		/// <summary>
		/// Splits a packed color with alpha in the top byte into four 0..1 floats via IntToFloat,
		/// in A, R, G, B order from the highest byte down.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void ParseColor(uint color, out float aC, out float rC, out float gC, out float bC)
		{
			aC = U.IntToFloat[(int)(color >> 24)];
			rC = U.IntToFloat[(int)(color >> 16) & 255];
			gC = U.IntToFloat[(int)(color >> 8) & 255];
			bC = U.IntToFloat[(int)(color) & 255];
		}

		/// <summary>
		/// Blend functions of this shape replace the source channels in place with the blended
		/// result. Channel values are on a 0..1 scale, and the backdrop is read only.
		/// </summary>
		internal delegate void BlendDelegate(ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB);

		/// <summary>
		/// Compositing functions take straight (non-premultiplied) source and backdrop colors and
		/// leave the result in the source arguments. Apart from CompositeClear, which only zeroes
		/// sA, each one returns colors premultiplied by the result alpha and puts that alpha in sA.
		/// </summary>
		internal delegate void CompositeDelegate(ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB);

		/// <summary>
		/// Any mode not listed, including Normal, maps to BlendNormal, which keeps the source
		/// color.
		/// </summary>
		internal static BlendDelegate GetBlendDelegate(BlendMode blendMode)
		{
			switch (blendMode)
			{
				case BlendMode.Multiply: return BlendMultiply;
				case BlendMode.Screen: return BlendScreen;
				case BlendMode.Overlay: return BlendOverlay;
				case BlendMode.Darken: return BlendDarken;
				case BlendMode.Lighten: return BlendLighten;
				case BlendMode.ColorDodge: return BlendColorDodge;
				case BlendMode.ColorBurn: return BlendColorBurn;
				case BlendMode.HardLight: return BlendHardLight;
				case BlendMode.SoftLight: return BlendSoftLight;
				case BlendMode.Difference: return BlendDifference;
				case BlendMode.Exclusion: return BlendExclusion;

				case BlendMode.Hue: return BlendHue;
				case BlendMode.Saturation: return BlendSaturation;
				case BlendMode.Color: return BlendColor;
				case BlendMode.Luminosity: return BlendLuminosity;

				default: return BlendNormal;
			}
		}

		#region single-source blends

		/// <summary>
		/// Leaves the source unchanged, so only the compositing step decides the result.
		/// </summary>
		internal static void BlendNormal(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
		}

		/// <summary>
		/// Product of source and backdrop: black in either gives black, and white leaves the other
		/// unchanged.
		/// </summary>
		internal static void BlendMultiply(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR *= bR;
			sG *= bG;
			sB *= bB;
		}

		/// <summary>
		/// Computes s + b - s*b, the complement of the product of the complements; for example, 0.5
		/// and 0.5 give 0.75.
		/// </summary>
		internal static void BlendScreen(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR += bR - sR * bR;
			sG += bG - sG * bG;
			sB += bB - sB * bB;
		}

		/// <summary>
		/// Chooses multiply or screen by the backdrop: a backdrop of at most 0.5 gives 2*s*b, and a
		/// higher one gives screen of s and 2b - 1. Example: s 0.5 with b 0.75 gives (0.5 + 0.75 -
		/// 0.375) * 2 - 1 = 0.75.
		/// </summary>
		internal static void BlendOverlay(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			if (bR <= 0.5f)
			{
				sR *= (bR * 2f);
			}
			else
			{
				sR = (sR + bR - sR * bR) * 2f - 1f;
			}
			if (bG <= 0.5f)
			{
				sG *= (bG * 2f);
			}
			else
			{
				sG = (sG + bG - sG * bG) * 2f - 1f;
			}
			if (bB <= 0.5f)
			{
				sB *= (bB * 2f);
			}
			else
			{
				sB = (sB + bB - sB * bB) * 2f - 1f;
			}
		}

		/// <summary>
		/// Per-channel minimum, so each channel can only darken; BlendLighten below is the
		/// per-channel maximum.
		/// </summary>
		internal static void BlendDarken(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR = Math.Min(sR, bR);
			sG = Math.Min(sG, bG);
			sB = Math.Min(sB, bB);
		}

		internal static void BlendLighten(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR = Math.Max(sR, bR);
			sG = Math.Max(sG, bG);
			sB = Math.Max(sB, bB);
		}

		/// <summary>
		/// Computes b / (1 - s), capped at 1. A backdrop channel below Almost_0 stays 0, and a
		/// source above Almost_1 gives 1, which keeps the divisor away from zero. Example: b 0.4
		/// with s 0.5 gives 0.8.
		/// </summary>
		internal static void BlendColorDodge(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			if (bR < Almost_0)
			{
				sR = 0;
			}
			else if (sR > Almost_1)
			{
				sR = 1;
			}
			else
			{
				sR = Math.Min(1, bR / (1 - sR));
			}

			if (bG < Almost_0)
			{
				sG = 0;
			}
			else if (sG > Almost_1)
			{
				sG = 1;
			}
			else
			{
				sG = Math.Min(1, bG / (1 - sG));
			}

			if (bB < Almost_0)
			{
				sB = 0;
			}
			else if (sB > Almost_1)
			{
				sB = 1;
			}
			else
			{
				sB = Math.Min(1, bB / (1 - sB));
			}
		}

		/// <summary>
		/// Computes 1 - min(1, (1 - b) / s). A backdrop above Almost_1 gives 1 and a source below
		/// Almost_0 gives 0, so s is never near zero in the division. Example: b 0.6 with s 0.8
		/// gives 1 - 0.5 = 0.5.
		/// </summary>
		internal static void BlendColorBurn(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			if (bR > Almost_1)
			{
				sR = 1;
			}
			else if (sR < Almost_0)
			{
				sR = 0;
			}
			else
			{
				sR = 1 - Math.Min(1, (1 - bR) / sR);
			}

			if (bG > Almost_1)
			{
				sG = 1;
			}
			else if (sG < Almost_0)
			{
				sG = 0;
			}
			else
			{
				sG = 1 - Math.Min(1, (1 - bG) / sG);
			}

			if (bB > Almost_1)
			{
				sB = 1;
			}
			else if (sB < Almost_0)
			{
				sB = 0;
			}
			else
			{
				sB = 1 - Math.Min(1, (1 - bB) / sB);
			}
		}

		/// <summary>
		/// Same formula as BlendOverlay, but the test is on the source instead of the backdrop: a
		/// source of at most 0.5 gives 2*s*b, and a higher one uses the screen formula.
		/// </summary>
		internal static void BlendHardLight(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			if (sR <= 0.5f)
			{
				sR *= (bR * 2f);
			}
			else
			{
				sR = (sR + bR - sR * bR) * 2f - 1f;
			}
			if (sG <= 0.5f)
			{
				sG *= (bG * 2f);
			}
			else
			{
				sG = (sG + bG - sG * bG) * 2f - 1f;
			}
			if (sB <= 0.5f)
			{
				sB *= (bB * 2f);
			}
			else
			{
				sB = (sB + bB - sB * bB) * 2f - 1f;
			}
		}

		/// <summary>
		/// A source of at most 0.5 pulls the backdrop down by (1 - 2s)*b*(1 - b). A higher source
		/// pushes it toward D, which is a cubic for b at most 0.25 and sqrt(b) above. Example: s
		/// 0.75 with b 0.16 gives D = ((2.56 - 12) * 0.16 + 4) * 0.16 = 0.398, and the result is
		/// 0.5 * (0.398 - 0.16) + 0.16 = 0.279.
		/// </summary>
		internal static void BlendSoftLight(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			float D;
			float temp;
			if (sR <= .5f)
			{
				sR = (sR * 2 - 1) * (1 - bR) * bR + bR;
			}
			else
			{
				if (bR <= 0.25f)
				{
					D = ((bR * 16 - 12) * bR + 4) * bR;
				}
				else
				{
					D = (float)Math.Sqrt(bR);
				}
				temp = (sR * 2 - 1);
				sR = temp * (D - bR) + bR;
			}
			if (sG <= .5f)
			{
				sG = (sG * 2 - 1) * (1 - bG) * bG + bG;
			}
			else
			{
				if (bG <= 0.25f)
				{
					D = ((bG * 16 - 12) * bG + 4) * bG;
				}
				else
				{
					D = (float)Math.Sqrt(bG);
				}
				temp = (sG * 2 - 1);
				sG = temp * (D - bG) + bG;
			}
			if (sB <= .5f)
			{
				sB = (sB * 2 - 1) * (1 - bB) * bB + bB;
			}
			else
			{
				if (bB <= 0.25f)
				{
					D = ((bB * 16 - 12) * bB + 4) * bB;
				}
				else
				{
					D = (float)Math.Sqrt(bB);
				}
				temp = (sB * 2 - 1);
				sB = temp * (D - bB) + bB;
			}
		}

		/// <summary>
		/// Absolute difference, so identical colors give black and the order of the two colors does
		/// not matter.
		/// </summary>
		internal static void BlendDifference(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR = Math.Abs(bR - sR);
			sG = Math.Abs(bG - sG);
			sB = Math.Abs(bB - sB);
		}

		/// <summary>
		/// Computes s + b - 2*s*b, like Difference but softer at mid values; for example, a source
		/// of 0.5 gives 0.5 with any backdrop.
		/// </summary>
		internal static void BlendExclusion(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			sR += bR - bR * sR * 2f;
			sG += bG - bG * sG * 2f;
			sB += bB - bB * sB * 2f;
		}

		/// <summary>
		/// Keeps the source hue: the source takes the backdrop's saturation and then the backdrop's
		/// luminosity.
		/// </summary>
		internal static void BlendHue(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			SetSat(ref sR, ref sG, ref sB, Sat(bR, bG, bB));
			SetLum(ref sR, ref sG, ref sB, Lum(bR, bG, bB));
		}

		/// <summary>
		/// Starts from the backdrop color, gives it the source's saturation, then restores the
		/// backdrop's luminosity.
		/// </summary>
		internal static void BlendSaturation(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			float sat = Sat(sR, sG, sB);
			sR = bR;
			sG = bG;
			sB = bB;
			SetSat(ref sR, ref sG, ref sB, sat);
			SetLum(ref sR, ref sG, ref sB, Lum(bR, bG, bB));
		}

		/// <summary>
		/// Keeps the source's hue and saturation with the backdrop's luminosity.
		/// </summary>
		internal static void BlendColor(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			SetLum(ref sR, ref sG, ref sB, Lum(bR, bG, bB));
		}

		/// <summary>
		/// Keeps the backdrop's hue and saturation with the source's luminosity.
		/// </summary>
		internal static void BlendLuminosity(
			ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bR, float bG, float bB
			)
		{
			float lum = Lum(sR, sG, sB);
			sR = bR;
			sG = bG;
			sB = bB;
			SetLum(ref sR, ref sG, ref sB, lum);
		}

		/// <summary>
		/// Weighted luminosity 0.3 R + 0.59 G + 0.11 B; pure red gives 0.3 and white gives 1.
		/// </summary>
		private static float Lum(float r, float g, float b)
		{
			return (r * .3f + g * .59f + b * .11f);
		}

		/// <summary>
		/// Shifts all three channels by the same amount so that Lum equals l. ClipColor then pulls
		/// any channel outside 0..1 back in without changing Lum.
		/// </summary>
		private static void SetLum(ref float r, ref float g, ref float b, float l)
		{
			float d = l - Lum(r, g, b);
			r += d;
			g += d;
			b += d;
			ClipColor(ref r, ref g, ref b);
		}

		/// <summary>
		/// Scales each channel's distance from the luminosity l. If the minimum n is below 0 the
		/// factor is l / (l - n), and if the maximum x is above 1 it is (1 - l) / (x - l), so the
		/// extreme channel lands on 0 or 1. Example: (1.2, 0.6, 0.6) has l 0.78 and factor 0.22 /
		/// 0.42 = 0.524, giving (1.0, 0.686, 0.686).
		/// </summary>
		private static void ClipColor(ref float r, ref float g, ref float b)
		{
			float l = Lum(r, g, b);
			float n, x;
			if (r < g)
			{
				n = (r < b) ? r : b;
				x = (g > b) ? g : b;
			}
			else
			{
				n = (g < b) ? g : b;
				x = (r > b) ? r : b;
			}
			if (n < 0)
			{
				r = l + (r - l) * l / (l - n);
				g = l + (g - l) * l / (l - n);
				b = l + (b - l) * l / (l - n);
			}
			if (x > 1)
			{
				r = l + (r - l) * (1 - l) / (x - l);
				g = l + (g - l) * (1 - l) / (x - l);
				b = l + (b - l) * (1 - l) / (x - l);
			}
		}

		/// <summary>
		/// Saturation as the spread between the largest and smallest channel; (0.8, 0.5, 0.2) gives
		/// 0.6.
		/// </summary>
		private static float Sat(float r, float g, float b)
		{
			float min, max;
			if (r < g)
			{
				min = (r < b) ? r : b;
				max = (g > b) ? g : b;
			}
			else
			{
				min = (g < b) ? g : b;
				max = (r > b) ? r : b;
			}
			return max - min;
		}

		/// <summary>
		/// Gives the color saturation s while keeping the channel order: the largest channel
		/// becomes s, the smallest 0, and the middle one (mid - min) * s / (max - min). If max -
		/// min is below Almost_0, all three become 0. The three blocks handle b, g or r as the
		/// minimum. Example: (0.8, 0.5, 0.2) with s 0.3 becomes (0.3, 0.15, 0).
		/// </summary>
		private static void SetSat(ref float r, ref float g, ref float b, float s)
		{
			if (b <= r && b <= g)
			{
				if (g <= r)
				{
					if (r - b < Almost_0)
						g = r = 0;
					else
					{
						g = (g - b) * s / (r - b);
						r = s;
					}
				}
				else
				{
					if (g - b < Almost_0)
						r = g = 0;
					else
					{
						r = (r - b) * s / (g - b);
						g = s;
					}
				}
				b = 0;
				return;
			}

			if (g <= r && g <= b)
			{
				if (b <= r)
				{
					if (r - g < Almost_0)
						r = b = 0;
					else
					{
						b = (b - g) * s / (r - g);
						r = s;
					}
				}
				else
				{
					if (b - g < Almost_0)
						r = b = 0;
					else
					{
						r = (r - g) * s / (b - g);
						b = s;
					}
				}
				g = 0;
				return;
			}

			if (b <= g)
			{
				if (g - r < Almost_0)
					g = b = 0;
				else
				{
					b = (b - r) * s / (g - r);
					g = s;
				}
			}
			else
			{
				if (b - r < Almost_0)
					g = b = 0;
				else
				{
					g = (g - r) * s / (b - r);
					b = s;
				}
			}
			r = 0;
		}

		#endregion

		#region Alpha Composition Modes

		/// <summary>
		/// Only alpha is set, to 0; the color arguments are left unchanged.
		/// </summary>
		internal static void CompositeClear(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore backdrop, source
			sA = 0;
		}

		/// <summary>
		/// The source replaces the backdrop: colors are premultiplied by the source alpha, and
		/// alpha is unchanged.
		/// </summary>
		internal static void CompositeCopy(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore backdrop
			sR *= sA;
			sG *= sA;
			sB *= sA;
		}

		/// <summary>
		/// Like CompositeCopy, except that a fully transparent source (sA exactly 0) keeps the
		/// backdrop, premultiplied by its own alpha.
		/// </summary>
		internal static void CompositeBoundedCopy(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			if (sA == 0)
			{
				// Source over backdrop
				sR = bR * bA;
				sG = bG * bA;
				sB = bB * bA;
				sA = bA;
			}
			else
			{
				// Premul:
				sR *= sA;
				sG *= sA;
				sB *= sA;
			}
		}

		/// <summary>
		/// The backdrop wins everywhere, with its premultiplied colors and its alpha.
		/// </summary>
		internal static void CompositeDestination(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore source
			sR = bR * bA;
			sG = bG * bA;
			sB = bB * bA;
			sA = bA;
		}

		/// <summary>
		/// Source over backdrop, where t is the backdrop's share left uncovered. Example: sA 0.5
		/// over bA 1 gives t 0.5 and result alpha 1, with each color half source and half backdrop.
		/// </summary>
		internal static void CompositeSourceOver(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// Multiply with sA:
			float t = (1.0f - sA) * bA;
			sR = sR * sA + bR * t;
			sG = sG * sA + bG * t;
			sB = sB * sA + bB * t;
			sA += t;
		}

		/// <summary>
		/// Backdrop over source: the source shows only through the backdrop's transparency, with
		/// weight (1 - bA) * sA.
		/// </summary>
		internal static void CompositeDestinationOver(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			float tmp = (1 - bA) * sA;
			sR = sR * tmp + bR * bA;
			sG = sG * tmp + bG * bA;
			sB = sB * tmp + bB * bA;
			sA = bA + tmp;
		}

		/// <summary>
		/// Keeps the source only where the backdrop exists: alpha becomes sA * bA and the backdrop
		/// color is ignored.
		/// </summary>
		internal static void CompositeSourceIn(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore backdrop:
			sA *= bA;
			sR *= sA;
			sG *= sA;
			sB *= sA;
		}

		/// <summary>
		/// Keeps the backdrop colors where the source exists, with alpha sA * bA.
		/// </summary>
		internal static void CompositeDestinationIn(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			sA *= bA;
			sR = bR * sA;
			sG = bG * sA;
			sB = bB * sA;
		}

		/// <summary>
		/// Keeps the source only where the backdrop is absent, with alpha sA * (1 - bA).
		/// </summary>
		internal static void CompositeSourceOut(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore backdrop:
			sA *= 1 - bA;
			sR *= sA;
			sG *= sA;
			sB *= sA;
		}

		/// <summary>
		/// Keeps the backdrop only where the source is absent, with alpha (1 - sA) * bA.
		/// </summary>
		internal static void CompositeDestinationOut(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			sA = (1 - sA) * bA;
			sR = bR * sA;
			sG = bG * sA;
			sB = bB * sA;
		}

		/// <summary>
		/// Source over the backdrop's area only: the result alpha is sA*bA + (1 - sA)*bA = bA, so
		/// coverage follows the backdrop.
		/// </summary>
		internal static void CompositeSourceAtop(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// ignore backdrop underlaying the part of the source that is within the bounds of the backdrop, and lying below areas of the backdrop
			// that are outside the bounds of the source.
			float sa = sA * bA;
			float sAC = (1 - sA) * bA;
			sR = sR * sa + bR * sAC;
			sG = sG * sa + bG * sAC;
			sB = sB * sa + bB * sAC;
			sA = sa + sAC;
		}

		/// <summary>
		/// Backdrop atop source: the backdrop gets weight sA*bA and the source (1 - bA)*sA, so the
		/// result alpha equals sA.
		/// </summary>
		internal static void CompositeDestinationAtop(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// Show underlaying source
			float ainvdest = (1 - bA) * sA;
			float dest = sA * bA;
			sR = sR * ainvdest + bR * dest;
			sG = sG * ainvdest + bG * dest;
			sB = sB * ainvdest + bB * dest;
			sA = ainvdest + dest;
		}

		/// <summary>
		/// Keeps each side only where the other is absent, with weights (1 - bA)*sA and (1 -
		/// sA)*bA; two opaque layers give alpha 0.
		/// </summary>
		internal static void CompositeXOR(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			// out of the backdrop
			float sa = (1 - bA) * sA;
			float sAC = (1 - sA) * bA;
			sR = sR * sa + bR * sAC;
			sG = sG * sa + bG * sAC;
			sB = sB * sa + bB * sAC;
			sA = sa + sAC;
		}

		/// <summary>
		/// Adds premultiplied colors and alphas; the sum is not limited here, so alphas 0.6 and 0.7
		/// give 1.3.
		/// </summary>
		internal static void CompositeLighter(
			ref float sA, ref float sR, ref float sG, ref float sB,
			// Backdrop
			float bA, float bR, float bG, float bB
			)
		{
			sR = sR * sA + bR * bA;
			sG = sG * sA + bG * bA;
			sB = sB * sA + bB * bA;
			sA += bA;
		}
		#endregion
		#region Color combinations

		/// <summary>
		/// Mixes two straight-alpha colors, with weight k2 for color2 and 1 - k2 for color1. The
		/// weighted alphas are added, and each channel is the alpha-weighted average of the two.
		/// Example: opaque red and opaque blue with k2 0.25 give alpha 255, red 191 and blue 64.
		/// </summary>
		internal static uint BlendAlpha(uint color1, uint color2, float k2)
		{
			float a2 = U.IntToFloat[(int)(color2 >> 24)] * k2;
			float a1 = U.IntToFloat[(int)(color1 >> 24)] * (1 - k2);
			float a = a1 + a2;
			uint res = (uint)(a * 255f + .5f);
			// A result alpha that rounds to 0 returns 16777215U (alpha 0 with all RGB bytes 255)
			// and avoids dividing by zero.
			if (res == 0) return 16777215U;
			// a now turns the weighted sums back into straight 0..255 channels by dividing by the
			// result alpha.
			a = 255f / a;
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(color2 >> 16) & 0xFF] * a2) + (U.IntToFloat[(int)(color1 >> 16) & 0xFF] * a1)) * a + .5f);
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(color2 >> 8) & 0xFF] * a2) + (U.IntToFloat[(int)(color1 >> 8) & 0xFF] * a1)) * a + .5f);
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(color2) & 0xFF] * a2) + (U.IntToFloat[(int)(color1) & 0xFF] * a1)) * a + .5f);
			return res;
		}

		/// <summary>
		/// Composites foreColor, with its alpha scaled by t, over backColor and returns a
		/// straight-alpha color; b is the backdrop's share left uncovered. A nearly opaque or
		/// nearly transparent scaled alpha returns one input unchanged. Example: two opaque colors
		/// with t 0.5 give alpha 255 and channels halfway between.
		/// </summary>
		internal static uint CombineAlpha(uint backColor, uint foreColor, float t)
		{
			float a = U.IntToFloat[(int)(foreColor >> 24)] * t;
			if (a > Almost_1) return foreColor;
			if (a < Almost_0) return backColor;
			float b = U.IntToFloat[(int)(backColor >> 24)] * (1 - a);
			float tmp = b + a;
			uint res = (uint)(tmp * 255f + .5f);
			if (res == 0) return 16777215U;
			tmp = 255f / tmp;
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor >> 16) & 0xFF] * a) + (U.IntToFloat[(int)(backColor >> 16) & 0xFF] * b)) * tmp + .5f);
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor >> 8) & 0xFF] * a) + (U.IntToFloat[(int)(backColor >> 8) & 0xFF] * b)) * tmp + .5f);
			res = (res << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 0xFF] * a) + (U.IntToFloat[(int)(backColor) & 0xFF] * b)) * tmp + .5f);
			return res;
		}

		/// <summary>
		/// Skips the float tests by checking the alpha byte for 255 and 0 directly.
		/// </summary>
		internal static uint CombineAlpha_1(uint backColor, uint foreColor)
		{
			// Same as above, but with t = 1.0:
			uint ta = foreColor >> 24;
			if (ta == 255) return foreColor;
			if (ta == 0) return backColor;
			var a = (float)(U.IntToFloat[(int)ta]);
			float b = U.IntToFloat[(int)(backColor >> 24)] * (1 - a);
			float tmp = b + a;
			ta = (uint)(tmp * 255f + .5f);
			if (ta == 0) return 16777215U;
			tmp = 255f / tmp;
			ta = (ta << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor >> 16) & 0xFF] * a) + (U.IntToFloat[(int)(backColor >> 16) & 0xFF] * b)) * tmp + .5f);
			ta = (ta << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor >> 8) & 0xFF] * a) + (U.IntToFloat[(int)(backColor >> 8) & 0xFF] * b)) * tmp + .5f);
			ta = (ta << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 0xFF] * a) + (U.IntToFloat[(int)(backColor) & 0xFF] * b)) * tmp + .5f);
			return ta;
		}

		/// <summary>
		/// Treats the backdrop as opaque: channels are a linear mix by the foreground's alpha times
		/// t, and alpha is forced to 255 (4278190080U is the top-byte mask).
		/// </summary>
		internal static uint CombineOpaque(uint backColor, uint foreColor, float t)
		{
			float a = U.IntToFloat[(int)(foreColor >> 24)] * t;
			if (a > Almost_1) return foreColor | 4278190080U;
			if (a < Almost_0) return backColor | 4278190080U;
			float b = 1 - a;
			return ((uint)(
				   ((U.IntToFloat[(int)(foreColor >> 16) & 255] * a) + (U.IntToFloat[(int)(backColor >> 16) & 255] * b)) * 255f + .5f) << 8 |
				 (uint)(
				   ((U.IntToFloat[(int)(foreColor >> 8) & 255] * a) + (U.IntToFloat[(int)(backColor >> 8) & 255] * b)) * 255f + .5f)) << 8 |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 255] * a) + (U.IntToFloat[(int)(backColor) & 255] * b)) * 255f + .5f) | 4278190080U;
		}

		/// <summary>
		/// ta == 255 returns foreColor as it is, since it is already opaque; ta == 0 returns the
		/// backdrop with alpha forced to 255.
		/// </summary>
		internal static uint CombineOpaque_1(uint backColor, uint foreColor)
		{
			// Same as above, but with t = 1.0:
			uint ta = foreColor >> 24;
			if (ta == 255) return foreColor;
			if (ta == 0) return backColor | 4278190080U;
			var a = (float)(U.IntToFloat[(int)ta]);
			float b = 1 - a;
			ta = (uint)(((U.IntToFloat[(int)(foreColor >> 16) & 255] * a) + (U.IntToFloat[(int)(backColor >> 16) & 255] * b)) * 255f + .5f);
			ta = (ta << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor >> 8) & 255] * a) + (U.IntToFloat[(int)(backColor >> 8) & 255] * b)) * 255f + .5f);
			ta = (ta << 8) |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 255] * a) + (U.IntToFloat[(int)(backColor) & 255] * b)) * 255f + .5f);
			return ta | 4278190080U;
		}

		/// <summary>
		/// Interpolates all four bytes linearly by t alone, alpha included; the foreground's own
		/// alpha is not used as a weight. Example: t 0.5 between 0xFF000000 and 0x00FFFFFF gives
		/// 128 in every byte.
		/// </summary>
		internal static uint ClearWithAlpha(uint backColor, uint foreColor, float t)
		{
			if (t > Almost_1) return foreColor;
			if (t < Almost_0) return backColor;
			float c = 1 - t;
			return (uint)(
				   ((uint)(
				   ((U.IntToFloat[(int)(foreColor >> 24)] * t) + (U.IntToFloat[(int)(backColor >> 24)] * c)) * 255f + .5f) << 8 |
				 (uint)(
				   ((U.IntToFloat[(int)(foreColor >> 16) & 255] * t) + (U.IntToFloat[(int)(backColor >> 16) & 255] * c)) * 255f + .5f)) << 8 |
				 (uint)(
				   ((U.IntToFloat[(int)(foreColor >> 8) & 255] * t) + (U.IntToFloat[(int)(backColor >> 8) & 255] * c)) * 255f + .5f)) << 8 |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 255] * t) + (U.IntToFloat[(int)(backColor) & 255] * c)) * 255f + .5f);
		}

		/// <summary>
		/// Same interpolation for RGB only, with alpha forced to 255.
		/// </summary>
		internal static uint ClearOpaque(uint backColor, uint foreColor, float t)
		{
			if (t > Almost_1) return foreColor | 4278190080U;
			if (t < Almost_0) return backColor | 4278190080U;
			float c = 1 - t;
			return ((uint)(
				   ((U.IntToFloat[(int)(foreColor >> 16) & 255] * t) + (U.IntToFloat[(int)(backColor >> 16) & 255] * c)) * 255f + .5f) << 8 |
				 (uint)(
				   ((U.IntToFloat[(int)(foreColor >> 8) & 255] * t) + (U.IntToFloat[(int)(backColor >> 8) & 255] * c)) * 255f + .5f)) << 8 |
				 (uint)(((U.IntToFloat[(int)(foreColor) & 255] * t) + (U.IntToFloat[(int)(backColor) & 255] * c)) * 255f + .5f) | 4278190080U;
		}

		/// <summary>
		/// True when the alpha byte is non-zero, whatever the RGB bytes hold.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static bool HasColor(uint color)
		{
			return (color & 0xFF000000) != 0;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static uint CopyBackdrop(uint backColor, bool opaque)
		{
			if (opaque) backColor |= 4278190080U;
			return backColor;
		}

		/// <summary>
		/// Swaps the lowest and third bytes and keeps the second and top bytes (mask 4278255360U
		/// covers them), so 0xAARRGGBB becomes 0xAABBGGRR and applying it twice restores the input.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static uint RgbaToBgra(uint color)
		{
			return (color & 4278255360U) | ((color & 255U) << 16) | ((color >> 16) & 255U);
		}
		#endregion

		// Direct pixel data conversion API:

		internal unsafe static void CopyToOneChannel(byte* pSrc, byte* pDst, int pointCount)
		{
			// Writes one source byte into every fourth destination byte, eight points per pass and
			// then the rest. Which channel is filled depends only on where pDst starts, and the
			// other three bytes of each pixel are left alone.
			while (pointCount >= 8)
			{
				*pDst = *pSrc;         // +0
				*(pDst + 4) = pSrc[1]; // +4(0)
				*(pDst + 8) = pSrc[2]; // +4(1)
				*(pDst + 12) = pSrc[3];// +4(2)
				*(pDst + 16) = pSrc[4];// +4(3)
				*(pDst + 20) = pSrc[5];// +8(0)
				*(pDst + 24) = pSrc[6];// +8(1)
				*(pDst + 28) = pSrc[7];// +8(2)
				pSrc += 8;
				pDst += 32;
				pointCount -= 8;
			}
			while (pointCount > 0)
			{
				*pDst = *pSrc;
				pSrc += 1;
				pDst += 4;
				--pointCount;
			}
		}

		/// <summary>
		/// Rebuilds rows stored as horizontal differences. Each row's first byte is copied, and
		/// each later value is the previous output plus the source byte, wrapping modulo 256.
		/// Output goes to every fourth byte, as in CopyToOneChannel. Example: 10, 5, 250 becomes
		/// 10, 15, 9.
		/// </summary>
		internal unsafe static void CopyToOneChannelDiff(byte* pSrc, byte* pDst, int rows, int rowWidth)
		{
			for (int i = 0; i < rows; ++i)
			{
				*pDst = *pSrc;
				++pSrc;

				for (int j = 1; j < rowWidth; ++j)
				{
					*(pDst + 4) = unchecked((byte)(*pDst + *pSrc));
					pDst += 4;
					++pSrc;
				}
				// The inner loop leaves pDst on the row's last pixel, so this step moves to the
				// first pixel of the next row.
				pDst += 4;
			}
		}

		/// <summary>
		/// Inverse of CopyToOneChannel: gathers every fourth source byte into a packed run of
		/// bytes.
		/// </summary>
		internal unsafe static void CopyFromOneChannel(byte* pSrc, byte* pDst, int pointCount)
		{
			while (pointCount >= 8)
			{
				*pDst = *pSrc;         // +0
				pDst[1] = *(pSrc + 4); // +4(0)
				pDst[2] = *(pSrc + 8); // +4(1)
				pDst[3] = *(pSrc + 12);// +4(2)
				pDst[4] = *(pSrc + 16);// +4(3)
				pDst[5] = *(pSrc + 20);// +8(0)
				pDst[6] = *(pSrc + 24);// +8(1)
				pDst[7] = *(pSrc + 28);// +8(2)
				pSrc += 32;
				pDst += 8;
				pointCount -= 8;
			}
			while (pointCount > 0)
			{
				*pDst = *pSrc;
				pSrc += 4;
				++pDst;
				--pointCount;
			}
		}

		/// <summary>
		/// Inverse of CopyToOneChannelDiff: each row's first byte is copied, and each later output
		/// is the current channel value minus the previous one, wrapping modulo 256, so 10, 15, 9
		/// gives back 10, 5, 250.
		/// </summary>
		internal unsafe static void CopyFromOneChannelDiff(byte* pSrc, byte* pDst, int rows, int rowWidth)
		{
			for (int i = 0; i < rows; ++i)
			{
				*pDst = *pSrc;
				++pDst;

				for (int j = 1; j < rowWidth; ++j)
				{
					var t = pSrc + 4;
					*pDst = unchecked((byte)(*t - *pSrc));
					pSrc = t;
					++pDst;
				}
				pSrc += 4;
			}
		}

		/// <summary>
		/// Expands an n-bit sample to 8 bits by repeating its bits, so the largest sample maps to
		/// 255 and 0 stays 0. Example: bps 3 with n 5 (101) gives 160 | 20 | 2 = 182 (10110110).
		/// Samples wider than 8 bits keep their top 8 bits, so the 16-bit value 0xABCD gives 0xAB.
		/// </summary>
		internal static int BitsToByte(int n, int bps)
		{
			switch (bps)
			{
				case 1:
					n |= (n << 1);
					n |= (n << 2);
					return (n << 4) | n;
				case 2:
					n |= (n << 2);
					return (n << 4) | n;
				case 3:
					return (n << 5) | (n << 2) | (n >> 1);
				case 4:
					return (n << 4) | n;
				case 5:
					return (n << 3) | (n >> 2);
				case 6:
					return (n << 2) | (n >> 4);
				case 7:
					return (n << 1) | (n >> 6);
				default:
					return n >> (bps - 8);
			}
		}

		/// <summary>
		/// Converts 3-byte (opaque) or 4-byte pixels to 4-byte pixels with the first and third
		/// bytes swapped; opaque output gets alpha 255. It handles four points per pass, then the
		/// rest one at a time.
		/// </summary>
		internal unsafe static void CopyToBGRA(byte* pSrc, byte* pDst, int pointCount, bool opaque)
		{
			if (opaque)
			{
				while (pointCount >= 4)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = 255;
					pDst[4] = pSrc[5];
					pDst[5] = pSrc[4];
					pDst[6] = pSrc[3];
					pDst[7] = 255;
					pDst[8] = pSrc[8];
					pDst[9] = pSrc[7];
					pDst[10] = pSrc[6];
					pDst[11] = 255;
					pDst[12] = pSrc[11];
					pDst[13] = pSrc[10];
					pDst[14] = pSrc[9];
					pDst[15] = 255;
					pSrc += 12;
					pDst += 16;
					pointCount -= 4;
				}
				while (pointCount > 0)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = 255;
					pSrc += 3;
					pDst += 4;
					--pointCount;
				}
			}
			else
			{
				while (pointCount >= 4)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pDst[4] = pSrc[6];
					pDst[5] = pSrc[5];
					pDst[6] = pSrc[4];
					pDst[7] = pSrc[7];
					pDst[8] = pSrc[10];
					pDst[9] = pSrc[9];
					pDst[10] = pSrc[8];
					pDst[11] = pSrc[11];
					pDst[12] = pSrc[14];
					pDst[13] = pSrc[13];
					pDst[14] = pSrc[12];
					pDst[15] = pSrc[15];
					pSrc += 16;
					pDst += 16;
					pointCount -= 4;
				}
				while (pointCount > 0)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pSrc += 4;
					pDst += 4;
					--pointCount;
				}
			}
		}

		/// <summary>
		/// Difference-coded version of CopyToBGRA. The first pixel of each row is copied with bytes
		/// 0 and 2 swapped, and each later pixel adds the source bytes to the previous output
		/// pixel, wrapping modulo 256. Alpha is 255 for opaque input and is accumulated the same
		/// way otherwise. Example: source pixels (10,20,30) then (3,2,1) give (30,20,10) then
		/// (31,22,13).
		/// </summary>
		internal unsafe static void CopyToBGRADiff(byte* pSrc, byte* pDst, int rows, int rowWidth, bool opaque)
		{
			if (opaque)
			{
				for (int i = 0; i < rows; ++i)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = 255;
					pSrc += 3;

					for (int j = 1; j < rowWidth; ++j)
					{
						*(pDst + 4) = (byte)(*pDst + pSrc[2]);
						var tDst = pDst + 4;
						tDst[1] = (byte)(pDst[1] + pSrc[1]);
						tDst[2] = (byte)(pDst[2] + *(pSrc));
						tDst[3] = 255;
						pDst = tDst;
						pSrc += 3;
					}
					// The inner loop leaves pDst on the row's last pixel, so this step moves to
					// the next row.
					pDst += 4;
				}
			}
			else
			{
				for (int i = 0; i < rows; ++i)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pSrc += 4;

					for (int j = 1; j < rowWidth; ++j)
					{
						*(pDst + 4) = (byte)(*pDst + pSrc[2]);
						var tDst = pDst + 4;
						tDst[1] = (byte)(pDst[1] + pSrc[1]);
						tDst[2] = (byte)(pDst[2] + *(pSrc));
						tDst[3] = (byte)(pDst[3] + pSrc[3]);
						pDst = tDst;
						pSrc += 4;
					}
					pDst += 4;
				}
			}
		}

		/// <summary>
		/// Converts 4-byte pixels to 3-byte pixels (opaque, dropping byte 3) or to 4-byte pixels,
		/// swapping the first and third bytes.
		/// </summary>
		internal unsafe static void CopyToRGBA(byte* pSrc, byte* pDst, int pointCount, bool opaque)
		{
			if (opaque)
			{
				while (pointCount >= 4)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[6];
					pDst[4] = pSrc[5];
					pDst[5] = pSrc[4];
					pDst[6] = pSrc[10];
					pDst[7] = pSrc[9];
					pDst[8] = pSrc[8];
					pDst[9] = pSrc[14];
					pDst[10] = pSrc[13];
					pDst[11] = pSrc[12];
					pSrc += 16;
					pDst += 12;
					pointCount -= 4;
				}
				while (pointCount > 0)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pSrc += 4;
					pDst += 3;
					--pointCount;
				}
			}
			else
			{
				while (pointCount >= 4)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pDst[4] = pSrc[6];
					pDst[5] = pSrc[5];
					pDst[6] = pSrc[4];
					pDst[7] = pSrc[7];
					pDst[8] = pSrc[10];
					pDst[9] = pSrc[9];
					pDst[10] = pSrc[8];
					pDst[11] = pSrc[11];
					pDst[12] = pSrc[14];
					pDst[13] = pSrc[13];
					pDst[14] = pSrc[12];
					pDst[15] = pSrc[15];
					pSrc += 16;
					pDst += 16;
					pointCount -= 4;
				}
				while (pointCount > 0)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pSrc += 4;
					pDst += 4;
					--pointCount;
				}
			}
		}

		/// <summary>
		/// Encodes rows as differences. Each row's first pixel is written with bytes 0 and 2
		/// swapped, and each later pixel as the byte-wise difference from the previous source
		/// pixel, wrapping modulo 256. The source always has 4 bytes per pixel; the output has 3 or
		/// 4.
		/// </summary>
		internal unsafe static void CopyToRGBADiff(byte* pSrc, byte* pDst, int rows, int rowWidth, bool opaque)
		{
			if (opaque)
			{
				for (int i = 0; i < rows; ++i)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst += 3;

					for (int j = 1; j < rowWidth; ++j)
					{
						var tSrc = pSrc + 4;
						*pDst = (byte)(tSrc[2] - pSrc[2]);
						pDst[1] = (byte)(tSrc[1] - pSrc[1]);
						pDst[2] = (byte)(*tSrc - *pSrc);
						pSrc = tSrc;
						pDst += 3;
					}
					// Moves from the row's last source pixel to the first pixel of the next row.
					pSrc += 4;
				}
			}
			else
			{
				for (int i = 0; i < rows; ++i)
				{
					*pDst = pSrc[2];
					pDst[1] = pSrc[1];
					pDst[2] = *(pSrc);
					pDst[3] = pSrc[3];
					pDst += 4;

					for (int j = 1; j < rowWidth; ++j)
					{
						var tSrc = pSrc + 4;
						*pDst = (byte)(tSrc[2] - pSrc[2]);
						pDst[1] = (byte)(tSrc[1] - pSrc[1]);
						pDst[2] = (byte)(*tSrc - *pSrc);
						pDst[3] = (byte)(tSrc[3] - pSrc[3]);
						pSrc = tSrc;
						pDst += 4;
					}
					pSrc += 4;
				}
			}
		}

		/// <summary>
		/// Lower-bound binary search over pal[0..n] inclusive, which must be sorted ascending. It
		/// returns the first index whose entry is not less than c, or n + 1 if every entry is
		/// smaller. Example: pal 10, 20, 30 with n 2 gives 1 for c 20, 2 for c 25 and 3 for c 40.
		/// </summary>
		internal static int SearchPalIndex(uint c, uint[] pal, int n)
		{
			// Binary search:
			int lo = 0;
			while (lo <= n)
			{
				var mid = (lo + n) >> 1;
				if (pal[mid] < c) lo = mid + 1;
				else n = mid - 1;
			}
			return lo;
		}

		/// <summary>
		/// Sorts count packed colors ascending as unsigned values; 0 or 1 items need no work.
		/// </summary>
		internal unsafe static void SortColors(uint* colors, int count)
		{
			if (count > 1) IntroSort(colors, 0, count - 1);
		}

		/// <summary>
		/// Same split between quicksort and insertion sort as the float version, sorting uint
		/// values in place.
		/// </summary>
		private unsafe static void IntroSort(uint* colors, int lo, int hi)
		{
			const int quickSortLowerBound = 12; // for UInt32 items. The fastest interval for Int32 is 16.
			if ((int)(hi - lo) < quickSortLowerBound)
			{
				InsertionSort(colors, lo, hi);
				return;
			}

			int part = Partition(colors, lo, hi);

			IntroSort(colors, lo, part);
			IntroSort(colors, part + 1, hi);
		}

		private unsafe static void InsertionSort(uint* colors, int lo, int hi)
		{
			for (int i = lo; i < hi; ++i)
			{
				var j = i;
				var t0 = colors[i + 1];
				while (j >= lo && t0 < colors[j])
				{
					colors[j + 1] = colors[j];
					--j;
				}
				colors[j + 1] = t0;
			}
		}

		/// <summary>
		/// Adds delta to R, G and B, clamping each to 0..255, and keeps alpha; delta 40 turns 230
		/// into 255, and delta -40 turns 20 into 0.
		/// </summary>
		internal unsafe static void AdjustBrightness(uint* p, int count, int delta)
		{
			uint* end = p + count;
			while (p < end)
			{
				uint color = *p;
				int r = (int)((color >> 16) & 0xFF) + delta;
				if (r > 255)
				{
					r = 255;
				}
				else if (r < 0)
				{
					r = 0;
				}
				int g = (int)((color >> 8) & 0xFF) + delta;
				if (g > 255)
				{
					g = 255;
				}
				else if (g < 0)
				{
					g = 0;
				}
				int b = (int)((color) & 0xFF) + delta;
				if (b > 255)
				{
					b = 255;
				}
				else if (b < 0)
				{
					b = 0;
				}
				*p = ((color & 0xFF000000) | (uint)(r << 16) | (uint)(g << 8) | (uint)b);
				++p;
			}
		}

		/// <summary>
		/// Scales each channel's distance from 128 by f and clamps, keeping alpha. f 1.5 turns 200
		/// into 1.5 * 72 + 128 = 236 and 50 into 11, while f below 1 pulls channels toward
		/// mid-gray.
		/// </summary>
		internal unsafe static void AdjustContrast(uint* p, int count, float f)
		{
			uint* end = p + count;
			while (p < end)
			{
				uint color = *p;
				float v = (f * ((int)((color >> 16) & 0xFF) - 128)) + 128f;
				uint r = v <= 0 ? 0 : (v >= 255f ? 255U : (uint)(v + .5f));
				v = (f * ((int)((color >> 8) & 0xFF) - 128)) + 128f;
				uint g = v <= 0 ? 0 : (v >= 255f ? 255U : (uint)(v + .5f));
				v = (f * ((int)((color) & 0xFF) - 128)) + 128f;
				uint b = v <= 0 ? 0 : (v >= 255f ? 255U : (uint)(v + .5f));
				*p = ((color & 0xFF000000) | (r << 16) | (g << 8) | b);
				++p;
			}
		}

		/// <summary>
		/// Applies contrast first, rounded and clamped as in AdjustContrast, then adds brightness
		/// and clamps again, so the order matters: 250 with f 1.5 clamps to 255 before brightness
		/// -40 gives 215.
		/// </summary>
		internal unsafe static void AdjustBrightnessContrast(uint* p, int count, int brightness, float f)
		{
			uint* end = p + count;
			while (p < end)
			{
				uint color = *p;

				float vr = (f * ((int)((color >> 16) & 0xFF) - 128)) + 128f;
				int r = vr <= 0 ? 0 : (vr >= 255f ? 255 : (int)(vr + .5f));
				r += brightness;
				if (r > 255)
				{
					r = 255;
				}
				else if (r < 0)
				{
					r = 0;
				}

				float vg = (f * ((int)((color >> 8) & 0xFF) - 128)) + 128f;
				int g = vg <= 0 ? 0 : (vg >= 255f ? 255 : (int)(vg + .5f));
				g += brightness;
				if (g > 255)
				{
					g = 255;
				}
				else if (g < 0)
				{
					g = 0;
				}

				float vb = (f * ((int)((color) & 0xFF) - 128)) + 128f;
				int b = vb <= 0 ? 0 : (vb >= 255f ? 255 : (int)(vb + .5f));
				b += brightness;
				if (b > 255)
				{
					b = 255;
				}
				else if (b < 0)
				{
					b = 0;
				}

				*p = ((color & 0xFF000000) | (uint)(r << 16) | (uint)(g << 8) | (uint)b);
				++p;
			}
		}

		/// <summary>
		/// Raises each 0..1 channel to gammaCorrection and rescales to 0..255, keeping alpha.
		/// Exponent 0.5 turns 64 into 128, and exponents above 1 darken. Non-negative exponents
		/// keep results within 0..255.
		/// </summary>
		internal unsafe static void ApplyGammaCorrection(uint* p, int count, double gammaCorrection)
		{
			uint* end = p + count;
			while (p < end)
			{
				uint color = *p;
				uint r = (uint)(Math.Pow(IntToFloat[(int)((color >> 16) & 0xFF)], gammaCorrection) * 255.0 + .5);
				uint g = (uint)(Math.Pow(IntToFloat[(int)((color >> 8) & 0xFF)], gammaCorrection) * 255.0 + .5);
				uint b = (uint)(Math.Pow(IntToFloat[(int)((color) & 0xFF)], gammaCorrection) * 255.0 + .5);
				*p = ((color & 0xFF000000) | (r << 16) | (g << 8) | b);
				++p;
			}
		}

		/// <summary>
		/// Replaces R, G and B with a weighted sum of the three, clamped to 0..1, and keeps alpha.
		/// The weights depend on standard; each set sums to 1, so white stays 255.
		/// </summary>
		internal unsafe static void ApplyGrayscale(uint* p, int count, GrayscaleStandard standard)
		{
			uint* end = p + count;
			float rCoef, gCoef, bCoef;
			switch (standard)
			{
				case GrayscaleStandard.BT709:
					rCoef = .2126f;
					gCoef = .7152f;
					bCoef = .0722f;
					break;
				case GrayscaleStandard.BT601:
					rCoef = 0.299f;
					gCoef = 0.587f;
					bCoef = .114f;
					break;
				default:
					rCoef = 0.2627f;
					gCoef = 0.678f;
					bCoef = .0593f;
					break;
			}
			while (p < end)
			{
				uint color = *p;
				float r = U.IntToFloat[(int)((color >> 16) & 255)];
				float g = U.IntToFloat[(int)((color >> 8) & 255)];
				float b = U.IntToFloat[(int)((color) & 255)];
				float gray = (r * rCoef + g * gCoef + b * bCoef);
				if (gray > 1) gray = 1;
				else if (gray < 0) gray = 0;
				uint grey = (uint)(gray * 255f + .5f);
				*p = ((color & 0xFF000000) | (grey << 16) | (grey << 8) | grey);
				++p;
			}
		}
		#endregion
		#region Dithering

		/// <summary>
		/// Error spreaders for palette dithering: they add one pixel's per-channel quantization
		/// error into the integer rows held by a DitheringData, for pixel i of a row w pixels wide.
		/// </summary>
		private delegate void DoDithering(DitheringData dd, int i, int w, float er, float eg, float eb);

		/// <summary>
		/// Holds palette channel arrays and three rows of per-pixel channel values that absorb
		/// pending errors: index 0 is the current row, 1 the next and 2 the one after. The
		/// spreaders write to rows 1 and 2 only when HasV1 and HasV2 are set.
		/// </summary>
		private class DitheringData
		{
			public Dictionary<int, int> Hash;
			public int[] PaR;
			public int[] PaG;
			public int[] PaB;

			public int[] Vr0;
			public int[] Vg0;
			public int[] Vb0;
			public int[] Vr1;
			public int[] Vg1;
			public int[] Vb1;
			public int[] Vr2;
			public int[] Vg2;
			public int[] Vb2;
			public bool[] T0;
			public bool[] T1;
			public bool[] T2;

			public unsafe int* P0R;
			public unsafe int* P0G;
			public unsafe int* P0B;
			public unsafe int* Rw;

			public int ColorCount;
			public bool HasV1;
			public bool HasV2;

			/// <summary>
			/// Splits each of the first colorCount palette entries into separate R, G and B arrays,
			/// dropping the alpha byte.
			/// </summary>
			public DitheringData(uint[] pal, int colorCount)
			{
				ColorCount = colorCount;
				Hash = new Dictionary<int, int>();
				int[] PaR = new int[colorCount];
				int[] PaG = new int[colorCount];
				int[] PaB = new int[colorCount];
				for (int i = 0; i < colorCount; ++i)
				{
					uint c = pal[i] & 0xffffff;
					PaR[i] = (int)(c >> 16);
					PaG[i] = (int)((c >> 8) & 0xff);
					PaB[i] = (int)(c & 0xff);
				}
				this.PaR = PaR;
				this.PaG = PaG;
				this.PaB = PaB;
			}

			/// <summary>
			/// Rotates the row buffers by one: the next row becomes current, the row after becomes
			/// next, and the old current arrays are reused as the farthest row. HasV1 takes HasV2's
			/// value; HasV2 itself is not changed here.
			/// </summary>
			public void FO()
			{
				int[] temp8 = this.Vr0;
				int[] temp9 = this.Vg0;
				int[] temp10 = this.Vb0;
				bool[] temp11 = this.T0;
				this.Vr0 = this.Vr1;
				this.Vg0 = this.Vg1;
				this.Vb0 = this.Vb1;
				this.T0 = this.T1;
				this.Vr1 = this.Vr2;
				this.Vg1 = this.Vg2;
				this.Vb1 = this.Vb2;
				this.T1 = this.T2;
				this.Vr2 = temp8;
				this.Vg2 = temp9;
				this.Vb2 = temp10;
				this.T2 = temp11;
				this.HasV1 = this.HasV2;
			}
		}

		private static void DoNoDithering(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
		}

		/// <summary>
		/// Adds an error, rounded half away from zero, to a channel value and clamps to 0..255: 100
		/// + 2.4 gives 102, 100 - 2.6 gives 97, and 250 + 9 gives 255.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static int Sat(int v, float ev)
		{
			if (ev > 0)
			{
				v += (int)(ev + .5f);
				if (v >= 256) return 255;
				return v;
			}
			v += (int)(ev - .5f);
			if (v < 0) return 0;
			return v;
		}

		/// <summary>
		/// Floyd-Steinberg weights over 16: 7 to the right pixel, then 3, 5 and 1 to the pixels
		/// below-left, below and below-right. Each share is rounded separately, and neighbours
		/// outside the row are skipped.
		/// </summary>
		private static void DoFloydSteinberg(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod = w - 1;
			er /= 16;
			eg /= 16;
			eb /= 16;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;

			if (i < wmod)
			{
				V0R[i + 1] = Sat(V0R[i + 1], er * 7f);
				V0G[i + 1] = Sat(V0G[i + 1], eg * 7f);
				V0B[i + 1] = Sat(V0B[i + 1], eb * 7f);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 0)
				{
					V1R[i - 1] = Sat(V1R[i - 1], er * 3f);
					V1G[i - 1] = Sat(V1G[i - 1], eg * 3f);
					V1B[i - 1] = Sat(V1B[i - 1], eb * 3f);
				}
				V1R[i] = Sat(V1R[i], er * 5f);
				V1G[i] = Sat(V1G[i], eg * 5f);
				V1B[i] = Sat(V1B[i], eb * 5f);
				if (i < wmod)
				{
					V1R[i + 1] = Sat(V1R[i + 1], er);
					V1G[i + 1] = Sat(V1G[i + 1], eg);
					V1B[i + 1] = Sat(V1B[i + 1], eb);
				}
			}
		}

		/// <summary>
		/// Jarvis-Judice-Ninke weights over 48: 7 and 5 to the next two pixels, then 3, 5, 7, 5, 3
		/// on the next row and 1, 3, 5, 3, 1 on the row after, from i-2 to i+2.
		/// </summary>
		private static void DoJarvisJudiceNinke(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod2 = w - 2;
			er /= 48;
			eg /= 48;
			eb /= 48;

			var p758 = er * 7f;
			var p753 = er * 5f;
			var p351 = er * 3f;
			var p7T8 = eg * 7f;
			var p7T3 = eg * 5f;
			var p3T1 = eg * 3f;
			var p7P8 = eb * 7f;
			var p7P3 = eb * 5f;
			var p3P1 = eb * 3f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;

			// A pixel with i < w-2 has both right neighbours, i == w-2 has only one, and the last
			// pixel has none.
			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
				V0R[i + 2] = Sat(V0R[i + 2], p753);
				V0G[i + 2] = Sat(V0G[i + 2], p7T3);
				V0B[i + 2] = Sat(V0B[i + 2], p7P3);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 1)
				{
					V1R[i - 2] = Sat(V1R[i - 2], p351);
					V1G[i - 2] = Sat(V1G[i - 2], p3T1);
					V1B[i - 2] = Sat(V1B[i - 2], p3P1);
					V1R[i - 1] = Sat(V1R[i - 1], p753);
					V1G[i - 1] = Sat(V1G[i - 1], p7T3);
					V1B[i - 1] = Sat(V1B[i - 1], p7P3);
				}
				else if (i == 1)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p753);
					V1G[i - 1] = Sat(V1G[i - 1], p7T3);
					V1B[i - 1] = Sat(V1B[i - 1], p7P3);
				}
				V1R[i] = Sat(V1R[i], p758);
				V1G[i] = Sat(V1G[i], p7T8);
				V1B[i] = Sat(V1B[i], p7P8);
				if (i < wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p753);
					V1G[i + 1] = Sat(V1G[i + 1], p7T3);
					V1B[i + 1] = Sat(V1B[i + 1], p7P3);
					V1R[i + 2] = Sat(V1R[i + 2], p351);
					V1G[i + 2] = Sat(V1G[i + 2], p3T1);
					V1B[i + 2] = Sat(V1B[i + 2], p3P1);
				}
				else if (i == wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p753);
					V1G[i + 1] = Sat(V1G[i + 1], p7T3);
					V1B[i + 1] = Sat(V1B[i + 1], p7P3);
				}
			}
			if (dd.HasV2)
			{
				var V2R = dd.Vr2;
				var V2G = dd.Vg2;
				var V2B = dd.Vb2;
				if (i > 1)
				{
					V2R[i - 2] = Sat(V2R[i - 2], er);
					V2G[i - 2] = Sat(V2G[i - 2], eg);
					V2B[i - 2] = Sat(V2B[i - 2], eb);
					V2R[i - 1] = Sat(V2R[i - 1], p351);
					V2G[i - 1] = Sat(V2G[i - 1], p3T1);
					V2B[i - 1] = Sat(V2B[i - 1], p3P1);
				}
				else if (i == 1)
				{
					V2R[i - 1] = Sat(V2R[i - 1], p351);
					V2G[i - 1] = Sat(V2G[i - 1], p3T1);
					V2B[i - 1] = Sat(V2B[i - 1], p3P1);
				}
				V2R[i] = Sat(V2R[i], p753);
				V2G[i] = Sat(V2G[i], p7T3);
				V2B[i] = Sat(V2B[i], p7P3);
				if (i < wmod2)
				{
					V2R[i + 1] = Sat(V2R[i + 1], p351);
					V2G[i + 1] = Sat(V2G[i + 1], p3T1);
					V2B[i + 1] = Sat(V2B[i + 1], p3P1);
					V2R[i + 2] = Sat(V2R[i + 2], er);
					V2G[i + 2] = Sat(V2G[i + 2], eg);
					V2B[i + 2] = Sat(V2B[i + 2], eb);
				}
				else if (i == wmod2)
				{
					V2R[i + 1] = Sat(V2R[i + 1], p351);
					V2G[i + 1] = Sat(V2G[i + 1], p3T1);
					V2B[i + 1] = Sat(V2B[i + 1], p3P1);
				}
			}
		}

		/// <summary>
		/// The weights are divided by 42. The row after the next, not drawn above, gets 1, 2, 4, 2,
		/// 1.
		/// </summary>
		private static void DoStucki(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			/* Stucki dithering:
				   *  8  4
				2  4  8  4  2
			*/
			int wmod2 = w - 2;
			er /= 42;
			eg /= 42;
			eb /= 42;

			var p758 = er * 8f;
			var p754 = er * 4f;
			var p521 = er * 2f;
			var p7T8 = eg * 8f;
			var p7T4 = eg * 4f;
			var p5T2 = eg * 2f;
			var p7P8 = eb * 8f;
			var p7P4 = eb * 4f;
			var p5P2 = eb * 2f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;
			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
				V0R[i + 2] = Sat(V0R[i + 2], p754);
				V0G[i + 2] = Sat(V0G[i + 2], p7T4);
				V0B[i + 2] = Sat(V0B[i + 2], p7P4);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 1)
				{
					V1R[i - 2] = Sat(V1R[i - 2], p521);
					V1G[i - 2] = Sat(V1G[i - 2], p5T2);
					V1B[i - 2] = Sat(V1B[i - 2], p5P2);
					V1R[i - 1] = Sat(V1R[i - 1], p754);
					V1G[i - 1] = Sat(V1G[i - 1], p7T4);
					V1B[i - 1] = Sat(V1B[i - 1], p7P4);
				}
				else if (i == 1)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p754);
					V1G[i - 1] = Sat(V1G[i - 1], p7T4);
					V1B[i - 1] = Sat(V1B[i - 1], p7P4);
				}
				V1R[i] = Sat(V1R[i], p758);
				V1G[i] = Sat(V1G[i], p7T8);
				V1B[i] = Sat(V1B[i], p7P8);
				if (i < wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p754);
					V1G[i + 1] = Sat(V1G[i + 1], p7T4);
					V1B[i + 1] = Sat(V1B[i + 1], p7P4);
					V1R[i + 2] = Sat(V1R[i + 2], p521);
					V1G[i + 2] = Sat(V1G[i + 2], p5T2);
					V1B[i + 2] = Sat(V1B[i + 2], p5P2);
				}
				else if (i == wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p754);
					V1G[i + 1] = Sat(V1G[i + 1], p7T4);
					V1B[i + 1] = Sat(V1B[i + 1], p7P4);
				}
			}
			if (dd.HasV2)
			{
				var V2R = dd.Vr2;
				var V2G = dd.Vg2;
				var V2B = dd.Vb2;
				if (i > 1)
				{
					V2R[i - 2] = Sat(V2R[i - 2], er);
					V2G[i - 2] = Sat(V2G[i - 2], eg);
					V2B[i - 2] = Sat(V2B[i - 2], eb);
					V2R[i - 1] = Sat(V2R[i - 1], p521);
					V2G[i - 1] = Sat(V2G[i - 1], p5T2);
					V2B[i - 1] = Sat(V2B[i - 1], p5P2);
				}
				else if (i == 1)
				{
					V2R[i - 1] = Sat(V2R[i - 1], p521);
					V2G[i - 1] = Sat(V2G[i - 1], p5T2);
					V2B[i - 1] = Sat(V2B[i - 1], p5P2);
				}
				V2R[i] = Sat(V2R[i], p754);
				V2G[i] = Sat(V2G[i], p7T4);
				V2B[i] = Sat(V2B[i], p7P4);
				if (i < wmod2)
				{
					V2R[i + 1] = Sat(V2R[i + 1], p521);
					V2G[i + 1] = Sat(V2G[i + 1], p5T2);
					V2B[i + 1] = Sat(V2B[i + 1], p5P2);
					V2R[i + 2] = Sat(V2R[i + 2], er);
					V2G[i + 2] = Sat(V2G[i + 2], eg);
					V2B[i + 2] = Sat(V2B[i + 2], eb);
				}
				else if (i == wmod2)
				{
					V2R[i + 1] = Sat(V2R[i + 1], p521);
					V2G[i + 1] = Sat(V2G[i + 1], p5T2);
					V2B[i + 1] = Sat(V2B[i + 1], p5P2);
				}
			}
		}

		/// <summary>
		/// Atkinson spreads 1/8 of the error to each of six neighbours (two to the right, three
		/// below, one two rows down), so a quarter of the error is dropped.
		/// </summary>
		private static void DoAtkinson(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod2 = w - 2;
			int wmod = w - 1;
			var p18 = er / 8;
			var p1T8 = eg / 8;
			var p1P8 = eb / 8;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;

			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p18);
				V0G[i + 1] = Sat(V0G[i + 1], p1T8);
				V0B[i + 1] = Sat(V0B[i + 1], p1P8);
				V0R[i + 2] = Sat(V0R[i + 2], p18);
				V0G[i + 2] = Sat(V0G[i + 2], p1T8);
				V0B[i + 2] = Sat(V0B[i + 2], p1P8);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p18);
				V0G[i + 1] = Sat(V0G[i + 1], p1T8);
				V0B[i + 1] = Sat(V0B[i + 1], p1P8);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i != 0)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p18);
					V1G[i - 1] = Sat(V1G[i - 1], p1T8);
					V1B[i - 1] = Sat(V1B[i - 1], p1P8);
				}
				V1R[i] = Sat(V1R[i], p18);
				V1G[i] = Sat(V1G[i], p1T8);
				V1B[i] = Sat(V1B[i], p1P8);
				if (i < wmod)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p18);
					V1G[i + 1] = Sat(V1G[i + 1], p1T8);
					V1B[i + 1] = Sat(V1B[i + 1], p1P8);
				}
			}
			if (dd.HasV2)
			{
				var V2R = dd.Vr2;
				var V2G = dd.Vg2;
				var V2B = dd.Vb2;
				V2R[i] = Sat(V2R[i], p18);
				V2G[i] = Sat(V2G[i], p1T8);
				V2B[i] = Sat(V2B[i], p1P8);
			}
		}

		/// <summary>
		/// Burkes uses two rows only: 8 and 4 to the right and 2, 4, 8, 4, 2 below, over 32.
		/// </summary>
		private static void DoBurkes(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod2 = w - 2;
			er /= 32;
			eg /= 32;
			eb /= 32;
			var p758 = er * 8f;
			var p754 = er * 4f;
			var p521 = er * 2f;
			var p7T8 = eg * 8f;
			var p7T4 = eg * 4f;
			var p5T2 = eg * 2f;
			var p7P8 = eb * 8f;
			var p7P4 = eb * 4f;
			var p5P2 = eb * 2f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;
			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
				V0R[i + 2] = Sat(V0R[i + 2], p754);
				V0G[i + 2] = Sat(V0G[i + 2], p7T4);
				V0B[i + 2] = Sat(V0B[i + 2], p7P4);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p758);
				V0G[i + 1] = Sat(V0G[i + 1], p7T8);
				V0B[i + 1] = Sat(V0B[i + 1], p7P8);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 1)
				{
					V1R[i - 2] = Sat(V1R[i - 2], p521);
					V1G[i - 2] = Sat(V1G[i - 2], p5T2);
					V1B[i - 2] = Sat(V1B[i - 2], p5P2);
					V1R[i - 1] = Sat(V1R[i - 1], p754);
					V1G[i - 1] = Sat(V1G[i - 1], p7T4);
					V1B[i - 1] = Sat(V1B[i - 1], p7P4);
				}
				else if (i == 1)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p754);
					V1G[i - 1] = Sat(V1G[i - 1], p7T4);
					V1B[i - 1] = Sat(V1B[i - 1], p7P4);
				}
				V1R[i] = Sat(V1R[i], p758);
				V1G[i] = Sat(V1G[i], p7T8);
				V1B[i] = Sat(V1B[i], p7P8);
				if (i < wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p754);
					V1G[i + 1] = Sat(V1G[i + 1], p7T4);
					V1B[i + 1] = Sat(V1B[i + 1], p7P4);
					V1R[i + 2] = Sat(V1R[i + 2], p521);
					V1G[i + 2] = Sat(V1G[i + 2], p5T2);
					V1B[i + 2] = Sat(V1B[i + 2], p5P2);
				}
				else if (i == wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p754);
					V1G[i + 1] = Sat(V1G[i + 1], p7T4);
					V1B[i + 1] = Sat(V1B[i + 1], p7P4);
				}
			}
		}

		/// <summary>
		/// Sierra weights over 32: 5 and 3 to the right, 2, 4, 5, 4, 2 below, and 2, 3, 2 two rows
		/// down.
		/// </summary>
		private static void DoSierra(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod2 = w - 2;
			int wmod = w - 1;
			er /= 32;
			eg /= 32;
			eb /= 32;

			var p532 = er * 5f;
			var p432 = er * 4f;
			var p332 = er * 3f;
			var p532o2 = er * 2f;
			var p5T32 = eg * 5f;
			var p4T32 = eg * 4f;
			var p3T32 = eg * 3f;
			var p5T32o2 = eg * 2f;
			var p5P32 = eb * 5f;
			var p4P32 = eb * 4f;
			var p3P32 = eb * 3f;
			var p5P32o2 = eb * 2f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;

			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p532);
				V0G[i + 1] = Sat(V0G[i + 1], p5T32);
				V0B[i + 1] = Sat(V0B[i + 1], p5P32);
				V0R[i + 2] = Sat(V0R[i + 2], p332);
				V0G[i + 2] = Sat(V0G[i + 2], p3T32);
				V0B[i + 2] = Sat(V0B[i + 2], p3P32);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p532);
				V0G[i + 1] = Sat(V0G[i + 1], p5T32);
				V0B[i + 1] = Sat(V0B[i + 1], p5P32);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 1)
				{
					V1R[i - 2] = Sat(V1R[i - 2], p532o2);
					V1G[i - 2] = Sat(V1G[i - 2], p5T32o2);
					V1B[i - 2] = Sat(V1B[i - 2], p5P32o2);
					V1R[i - 1] = Sat(V1R[i - 1], p432);
					V1G[i - 1] = Sat(V1G[i - 1], p4T32);
					V1B[i - 1] = Sat(V1B[i - 1], p4P32);
				}
				else if (i == 1)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p432);
					V1G[i - 1] = Sat(V1G[i - 1], p4T32);
					V1B[i - 1] = Sat(V1B[i - 1], p4P32);
				}
				V1R[i] = Sat(V1R[i], p532);
				V1G[i] = Sat(V1G[i], p5T32);
				V1B[i] = Sat(V1B[i], p5P32);
				if (i < wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p432);
					V1G[i + 1] = Sat(V1G[i + 1], p4T32);
					V1B[i + 1] = Sat(V1B[i + 1], p4P32);
					V1R[i + 2] = Sat(V1R[i + 2], p532o2);
					V1G[i + 2] = Sat(V1G[i + 2], p5T32o2);
					V1B[i + 2] = Sat(V1B[i + 2], p5P32o2);
				}
				else if (i == wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p432);
					V1G[i + 1] = Sat(V1G[i + 1], p4T32);
					V1B[i + 1] = Sat(V1B[i + 1], p4P32);
				}
			}
			if (dd.HasV2)
			{
				var V2R = dd.Vr2;
				var V2G = dd.Vg2;
				var V2B = dd.Vb2;
				if (i != 0)
				{
					V2R[i - 1] = Sat(V2R[i - 1], p532o2);
					V2G[i - 1] = Sat(V2G[i - 1], p5T32o2);
					V2B[i - 1] = Sat(V2B[i - 1], p5P32o2);
				}
				V2R[i] = Sat(V2R[i], p332);
				V2G[i] = Sat(V2G[i], p3T32);
				V2B[i] = Sat(V2B[i], p3P32);
				if (i < wmod)
				{
					V2R[i + 1] = Sat(V2R[i + 1], p532o2);
					V2G[i + 1] = Sat(V2G[i + 1], p5T32o2);
					V2B[i + 1] = Sat(V2B[i + 1], p5P32o2);
				}
			}
		}

		/// <summary>
		/// Two-row Sierra over 16: 4 and 3 to the right, and 1, 2, 3, 2, 1 below.
		/// </summary>
		private static void DoTwoRowSierra(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod2 = w - 2;
			er /= 16;
			eg /= 16;
			eb /= 16;
			var p34 = er * 3f;
			var p24 = er * 2f;
			var p3T4 = eg * 3f;
			var p2T4 = eg * 2f;
			var p3P4 = eb * 3f;
			var p2P4 = eb * 2f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;
			if (i < wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], er * 4f);
				V0G[i + 1] = Sat(V0G[i + 1], eg * 4f);
				V0B[i + 1] = Sat(V0B[i + 1], eb * 4f);
				V0R[i + 2] = Sat(V0R[i + 2], p34);
				V0G[i + 2] = Sat(V0G[i + 2], p3T4);
				V0B[i + 2] = Sat(V0B[i + 2], p3P4);
			}
			else if (i == wmod2)
			{
				V0R[i + 1] = Sat(V0R[i + 1], er * 4f);
				V0G[i + 1] = Sat(V0G[i + 1], eg * 4f);
				V0B[i + 1] = Sat(V0B[i + 1], eb * 4f);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i > 1)
				{
					V1R[i - 2] = Sat(V1R[i - 2], er);
					V1G[i - 2] = Sat(V1G[i - 2], eg);
					V1B[i - 2] = Sat(V1B[i - 2], eb);
					V1R[i - 1] = Sat(V1R[i - 1], p24);
					V1G[i - 1] = Sat(V1G[i - 1], p2T4);
					V1B[i - 1] = Sat(V1B[i - 1], p2P4);
				}
				else if (i == 1)
				{
					V1R[i - 1] = Sat(V1R[i - 1], p24);
					V1G[i - 1] = Sat(V1G[i - 1], p2T4);
					V1B[i - 1] = Sat(V1B[i - 1], p2P4);
				}
				V1R[i] = Sat(V1R[i], p34);
				V1G[i] = Sat(V1G[i], p3T4);
				V1B[i] = Sat(V1B[i], p3P4);
				if (i < wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p24);
					V1G[i + 1] = Sat(V1G[i + 1], p2T4);
					V1B[i + 1] = Sat(V1B[i + 1], p2P4);
					V1R[i + 2] = Sat(V1R[i + 2], er);
					V1G[i + 2] = Sat(V1G[i + 2], eg);
					V1B[i + 2] = Sat(V1B[i + 2], eb);
				}
				else if (i == wmod2)
				{
					V1R[i + 1] = Sat(V1R[i + 1], p24);
					V1G[i + 1] = Sat(V1G[i + 1], p2T4);
					V1B[i + 1] = Sat(V1B[i + 1], p2P4);
				}
			}
		}

		/// <summary>
		/// Sierra Lite over 4: 2 to the right, 1 below-left and 1 below.
		/// </summary>
		private static void DoSierraLite(DitheringData dd, int i, int w, float er, float eg, float eb)
		{
			int wmod = w - 1;
			er /= 4;
			eg /= 4;
			eb /= 4;

			var p12 = er * 2f;
			var p1T2 = eg * 2f;
			var p1P2 = eb * 2f;

			var V0R = dd.Vr0;
			var V0G = dd.Vg0;
			var V0B = dd.Vb0;
			if (i < wmod)
			{
				V0R[i + 1] = Sat(V0R[i + 1], p12);
				V0G[i + 1] = Sat(V0G[i + 1], p1T2);
				V0B[i + 1] = Sat(V0B[i + 1], p1P2);
			}
			if (dd.HasV1)
			{
				var V1R = dd.Vr1;
				var V1G = dd.Vg1;
				var V1B = dd.Vb1;
				if (i != 0)
				{
					V1R[i - 1] = Sat(V1R[i - 1], er);
					V1G[i - 1] = Sat(V1G[i - 1], eg);
					V1B[i - 1] = Sat(V1B[i - 1], eb);
				}
				V1R[i] = Sat(V1R[i], er);
				V1G[i] = Sat(V1G[i], eg);
				V1B[i] = Sat(V1B[i], eb);
			}
		}

		/// <summary>
		/// Bits needed per packed level index for power-of-two level counts from 2 to 128; for
		/// example, 8 levels need 3. Any other count gives 0.
		/// </summary>
		private static int GetChannelShift(uint levelCount)
		{
			switch (levelCount)
			{
				case 2: return 1;
				case 4: return 2;
				case 8: return 3;
				case 16: return 4;
				case 32: return 5;
				case 64: return 6;
				case 128: return 7;
				default: return 0;
			}
		}

		/// <summary>
		/// Sends a row to the routine for dm; methods that reach fewer later rows receive fewer
		/// error vectors. Any method not listed throws NotImplementedException.
		/// </summary>
		private unsafe static void ApplyDithering(DitheringMethod dm, int w, int shift, uint lc, float* levels, uint* rw, float[] v0, float[] v1, float[] v2)
		{
			switch (dm)
			{
				case DitheringMethod.NoDithering:
					DoNoDithering(w, shift, lc, levels, rw, v0);
					break;
				case DitheringMethod.FloydSteinberg:
					DoFloydSteinberg(w, shift, lc, levels, rw, v0, v1);
					break;
				case DitheringMethod.JarvisJudiceNinke:
					DoJarvisJudiceNinke(w, shift, lc, levels, rw, v0, v1, v2);
					break;
				case DitheringMethod.Stucki:
					DoStucki(w, shift, lc, levels, rw, v0, v1, v2);
					break;
				case DitheringMethod.Atkinson:
					DoAtkinson(w, shift, lc, levels, rw, v0, v1, v2);
					break;
				case DitheringMethod.Burkes:
					DoBurkes(w, shift, lc, levels, rw, v0, v1);
					break;
				case DitheringMethod.Sierra:
					DoSierra(w, shift, lc, levels, rw, v0, v1, v2);
					break;
				case DitheringMethod.TwoRowSierra:
					DoTwoRowSierra(w, shift, lc, levels, rw, v0, v1);
					break;
				case DitheringMethod.SierraLite:
					DoSierraLite(w, shift, lc, levels, rw, v0, v1);
					break;
				default: throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Returns the index of the level nearest v in the ascending table of lc levels. On a tie
		/// the lower level wins, a value below the first level gives 0, and one above the last
		/// gives lc - 1. Two and four levels are unrolled. Example: levels 0, 0.33, 0.67, 1 with v
		/// 0.6 give 2, since 0.07 &lt; 0.27.
		/// </summary>
		private unsafe static uint GetLevelIndex(float* levels, uint lc, float v)
		{
			if (lc == 2)
			{
				if (levels[1] - v < v - *levels) return 1; // Second
				return 0; // First
			}
			if (lc == 4)
			{
				if (v < levels[1])
				{
					if (levels[1] - v < v - *levels) return 1; // Second
					return 0; // First
				}
				if (v < levels[2])
				{
					if (levels[2] - v < v - levels[1]) return 2; // Third
					return 1; // Second
				}
				if (levels[3] - v < v - levels[2]) return 3; // Fourth
				return 2; // Third
			}
			float s = *levels++;
			for (uint i = 1; i < lc; ++i)
			{
				if (v < *levels)
				{
					if (*levels - v < v - s) return i;
					return i - 1;
				}
				s = *levels++;
			}
			return lc - 1;
		}

		// Levels must be normalized (0..1). Error vectors are not changed.
		private unsafe static void DoNoDithering(int w, int shift, uint lc, float* levels, uint* rw, float[] v0)
		{
			// Appends each pixel's nearest level index to the bits already in rw[i], so repeated
			// calls pack several indexes into one value. Example: with shift 2, indexes 1 and then
			// 3 give (1 << 2) | 3 = 7.
			for (int i = 0; i < w; ++i)
			{
				*rw = (*rw << shift) | GetLevelIndex(levels, lc, v0[i]);
				++rw;
			}
		}

		/// <summary>
		/// Appends nx levels evenly spaced from minX / 255 to maxX / 255 inclusive. Each step
		/// covers the distance still left divided by the number of gaps still to fill. Example: nx
		/// 3 from 0 to 255 adds 0, 0.5 and 1. nx 0 adds nothing.
		/// </summary>
		internal static void AppendLevels(List<float> levels, int nx, uint minX, uint maxX)
		{
			if (nx == 0) return;
			nx -= 1;
			float step = (float)minX / 255f;
			float maxLevel = (float)maxX / 255f;
			levels.Add(step);
			while (nx >= 2)
			{
				step += (maxLevel - step) / (float)nx;
				levels.Add(step);
				--nx;
			}
			levels.Add(maxLevel);
		}

		/// <summary>
		/// Dithers one channel of a row in place: r points at the channel's first byte and rDelta
		/// is the pixel stride. v0 holds this row's values with any carried error already added,
		/// and v1 and v2 hold the next two rows. A null later row receives no error. Any method not
		/// listed throws NotImplementedException.
		/// </summary>
		internal unsafe static void ApplyChannelDithering(DitheringMethod dm, byte* r, int bits, int w, int rDelta, float[] v0, float[] v1, float[] v2)
		{
			switch (dm)
			{
				case DitheringMethod.NoDithering:
					DoNoDithering(r, bits, w, rDelta);
					break;
				case DitheringMethod.FloydSteinberg:
					DoFloydSteinberg(r, bits, w, rDelta, v0, v1);
					break;
				case DitheringMethod.JarvisJudiceNinke:
					DoJarvisJudiceNinke(r, bits, w, rDelta, v0, v1, v2);
					break;
				case DitheringMethod.Stucki:
					DoStucki(r, bits, w, rDelta, v0, v1, v2);
					break;
				case DitheringMethod.Atkinson:
					DoAtkinson(r, bits, w, rDelta, v0, v1, v2);
					break;
				case DitheringMethod.Burkes:
					DoBurkes(r, bits, w, rDelta, v0, v1);
					break;
				case DitheringMethod.Sierra:
					DoSierra(r, bits, w, rDelta, v0, v1, v2);
					break;
				case DitheringMethod.TwoRowSierra:
					DoTwoRowSierra(r, bits, w, rDelta, v0, v1);
					break;
				case DitheringMethod.SierraLite:
					DoSierraLite(r, bits, w, rDelta, v0, v1);
					break;
				default: throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Reduces each byte to bits significant bits with ByteToByteBits, without spreading any
		/// error.
		/// </summary>
		private unsafe static void DoNoDithering(byte* r, int bits, int w, int rDelta)
		{
			for (byte* rEnd = r + (w * rDelta); r < rEnd; r += rDelta)
			{
				*r = (byte)ByteToByteBits(*r, bits);
			}
		}

		/// <summary>
		/// Each pixel is clamped, rounded, reduced to bits bits and written back. Its error (value
		/// - result) / 16 is then spread with Floyd-Steinberg weights into later v0 entries and
		/// into v1. Example: bits 1 with value 100 gives output 0 and error 6.25, so v0[i + 1]
		/// gains 43.75.
		/// </summary>
		private unsafe static void DoFloydSteinberg(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1)
		{
			int wmod = w - 1;
			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				// Values at or below 0, or at or above 255, are pinned first, because carried
				// errors can push v0 outside the byte range.
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 16;
				if (i < wmod)
				{
					v0[i + 1] += v * 7f;
				}
				if (v1 != null)
				{
					if (i > 0) { v1[i - 1] += v * 3f; }
					v1[i] += v * 5f;
					if (i < wmod)
					{
						v1[i + 1] += v;
					}
				}
			}
		}

		/// <summary>
		/// Same per-pixel steps with Jarvis-Judice-Ninke weights over 48: t0, t1 and t2 are the 7,
		/// 5 and 3 shares, and v itself is the 1 share.
		/// </summary>
		private unsafe static void DoJarvisJudiceNinke(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1, float[] v2)
		{
			int wmod = w - 2;

			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 48;
				float t0 = v * 7f;
				float t1 = v * 5f;
				float t2 = v * 3f;
				if (i < wmod)
				{
					v0[i + 1] += t0;
					v0[i + 2] += t1;
				}
				else if (i == wmod)
				{
					v0[i + 1] += t0;
				}
				if (v1 != null)
				{
					if (i > 1)
					{
						v1[i - 2] += t2;
						v1[i - 1] += t1;
					}
					else if (i == 1)
					{
						v1[i - 1] += t1;
					}
					v1[i] += t0;
					if (i < wmod)
					{
						v1[i + 1] += t1;
						v1[i + 2] += t2;
					}
					else if (i == wmod)
					{
						v1[i + 1] += t1;
					}
				}
				if (v2 != null)
				{
					if (i > 1)
					{
						v2[i - 2] += v;
						v2[i - 1] += t2;
					}
					else if (i == 1)
					{
						v2[i - 1] += t2;
					}
					v2[i] += t1;
					if (i < wmod)
					{
						v2[i + 1] += t2;
						v2[i + 2] += v;
					}
					else if (i == wmod)
					{
						v2[i + 1] += t2;
					}
				}
			}
		}

		/// <summary>
		/// Stucki version: t0, t1 and t2 are the 8, 4 and 2 shares of the error over 42, and v is
		/// the 1 share.
		/// </summary>
		private unsafe static void DoStucki(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1, float[] v2)
		{
			/* Stucki dithering:
				   *  8  4
				2  4  8  4  2
			*/
			int wmod = w - 2;

			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 42f;
				float t0 = v * 8f;
				float t1 = v * 4f;
				float t2 = v + v; // v * 2f
				if (i < wmod)
				{
					v0[i + 1] += t0;
					v0[i + 2] += t1;
				}
				else if (i == wmod)
				{
					v0[i + 1] += t0;
				}
				if (v1 != null)
				{
					if (i > 1)
					{
						v1[i - 2] += t2;
						v1[i - 1] += t1;
					}
					else if (i == 1)
					{
						v1[i - 1] += t1;
					}
					v1[i] += t0;
					if (i < wmod)
					{
						v1[i + 1] += t1;
						v1[i + 2] += t2;
					}
					else if (i == wmod)
					{
						v1[i + 1] += t1;
					}
				}
				if (v2 != null)
				{
					if (i > 1)
					{
						v2[i - 2] += v;
						v2[i - 1] += t2;
					}
					else if (i == 1)
					{
						v2[i - 1] += t2;
					}
					v2[i] += t1;
					if (i < wmod)
					{
						v2[i + 1] += t2;
						v2[i + 2] += v;
					}
					else if (i == wmod)
					{
						v2[i + 1] += t2;
					}
				}
			}
		}

		/// <summary>
		/// Atkinson version: every neighbour gets the same eighth of the error, and the two
		/// unassigned eighths are lost.
		/// </summary>
		private unsafe static void DoAtkinson(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1, float[] v2)
		{
			int wReg3mod = w - 2;
			int wmod = w - 1;

			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) * 0.125f;
				if (i < wReg3mod)
				{
					v0[i + 1] += v;
					v0[i + 2] += v;
				}
				else if (i == wReg3mod)
				{
					v0[i + 1] += v;
				}

				if (v1 != null)
				{
					if (i != 0) { v1[i - 1] += v; }
					v1[i] += v;
					if (i < wmod) { v1[i + 1] += v; }
				}

				if (v2 != null)
				{
					v2[i] += v;
				}
			}
		}

		/// <summary>
		/// Burkes version over 32 with the 8, 4 and 2 shares, touching only v0 and v1.
		/// </summary>
		private unsafe static void DoBurkes(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1)
		{
			int wmod = w - 2;

			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 32;
				float t0 = v * 8f;
				float t1 = v * 4f;
				float t2 = v + v; // v * 2f
				if (i < wmod)
				{
					v0[i + 1] += t0;
					v0[i + 2] += t1;
				}
				else if (i == wmod)
				{
					v0[i + 1] += t0;
				}
				if (v1 != null)
				{
					if (i > 1)
					{
						v1[i - 2] += t2;
						v1[i - 1] += t1;
					}
					else if (i == 1)
					{
						v1[i - 1] += t1;
					}
					v1[i] += t0;
					if (i < wmod)
					{
						v1[i + 1] += t1;
						v1[i + 2] += t2;
					}
					else if (i == wmod)
					{
						v1[i + 1] += t1;
					}
				}
			}
		}

		/// <summary>
		/// Sierra version over 32: t0 to t3 are the 5, 4, 3 and 2 shares.
		/// </summary>
		private unsafe static void DoSierra(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1, float[] v2)
		{
			int wReg3Mod = w - 2;
			int wmod = w - 1;

			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 32f;
				float t0 = v * 5f;
				float t1 = v * 4f;
				float t2 = v * 3f;
				float t3 = v + v; // v * 2f
				if (i < wReg3Mod)
				{
					v0[i + 1] += t0;
					v0[i + 2] += t2;
				}
				else if (i == wReg3Mod)
				{
					v0[i + 1] += t0;
				}
				if (v1 != null)
				{
					if (i > 1)
					{
						v1[i - 2] += t3;
						v1[i - 1] += t1;
					}
					else if (i == 1)
					{
						v1[i - 1] += t1;
					}
					v1[i] += t0;
					if (i < wReg3Mod)
					{
						v1[i + 1] += t1;
						v1[i + 2] += t3;
					}
					else if (i == wReg3Mod)
					{
						v1[i + 1] += t1;
					}
				}
				if (v2 != null)
				{
					if (i != 0)
					{
						v2[i - 1] += t3;
					}
					v2[i] += t2;
					if (i < wmod)
					{
						v2[i + 1] += t3;
					}
				}
			}
		}

		/// <summary>
		/// Two-row Sierra over 16: 4 and 3 to the right, and 1, 2, 3, 2, 1 on the next row.
		/// </summary>
		private unsafe static void DoTwoRowSierra(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1)
		{
			int wmod = w - 2;
			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) / 16;
				float t1 = v * 3f;
				float t2 = v + v; // v * 2f
				if (i < wmod)
				{
					v0[i + 1] += v * 4f;
					v0[i + 2] += t1;
				}
				else if (i == wmod)
				{
					v0[i + 1] += v * 4f;
				}
				if (v1 != null)
				{
					if (i > 1)
					{
						v1[i - 2] += v;
						v1[i - 1] += t2;
					}
					else if (i == 1)
					{
						v1[i - 1] += t2;
					}
					v1[i] += t1;
					if (i < wmod)
					{
						v1[i + 1] += t2;
						v1[i + 2] += v;
					}
					else if (i == wmod)
					{
						v1[i + 1] += t2;
					}
				}
			}
		}

		/// <summary>
		/// Sierra Lite over 4: half the error goes right, a quarter below-left and a quarter below.
		/// </summary>
		private unsafe static void DoSierraLite(byte* r, int bits, int w, int rDelta, float[] v0, float[] v1)
		{
			int wmod = w - 1;
			for (int i = 0; i < w; ++i)
			{
				// True color index:
				float v = v0[i];
				int ti;
				if (v <= 0) ti = 0; else if (v >= 255) ti = 255; else ti = ByteToByteBits((int)(v + 0.5f), bits);

				*r = (byte)ti;
				r += rDelta;

				// Normalized error vector:
				v = (v - ti) * .25f;
				if (i < wmod)
				{
					v0[i + 1] += v + v; // 2*v
				}
				if (v1 != null)
				{
					if (i != 0)
					{
						v1[i - 1] += v;
					}
					v1[i] += v;
				}
			}
		}

		/// <summary>
		/// Keeps the top bits bits of a byte and repeats them into the lower bits, giving a
		/// bits-bit level stretched to the 0..255 scale. Example: bits 3 with 200 (11001000) keeps
		/// 110 and gives 219 (11011011); bits 1 gives 0 or 255. Any other bit count returns v
		/// unchanged.
		/// </summary>
		private static int ByteToByteBits(int v, int bits)
		{
			switch (bits)
			{
				case 1:
					v &= 128; // Bit 7
					v |= (v >> 1);
					v |= (v >> 2);
					return (v >> 4) | v;

				case 2:
					v &= 192; // Bit 7,6
					v |= (v >> 2);
					return (v >> 4) | v;
				case 3:
					v &= 224; // Bit 7,6,5
					return (v >> 6) | (v >> 3) | v;
				case 4:
					v &= 240; // Bit 7,6,5,4
					return (v >> 4) | v;
				case 5:
					v &= 248; // Bit 7,...,3
					return (v >> 5) | v;
				case 6:
					v &= 252; // Bit 7,...,2
					return (v >> 6) | v;
				case 7:
					v &= 254; // Bit 7,...,1
					return (v >> 7) | v;
				default:
					return v;
			}
		}

		#endregion

		/// <summary>
		/// A zero denominator gives +infinity for a non-zero numerator and NaN for 0/0. Otherwise
		/// the division is done in double and the result rounded to float.
		/// </summary>
		internal static float DecodeRational(uint numerator, uint denominator)
		{
			if (denominator == 0)
			{
				if (numerator != 0) return float.PositiveInfinity;
				return float.NaN;
			}
			return (float)((double)numerator / denominator);
		}

		/// <summary>
		/// Signed variant: a zero denominator gives infinity with the numerator's sign, or NaN for
		/// 0/0.
		/// </summary>
		internal static float DecodeSRational(int numerator, int denominator)
		{
			if (denominator == 0)
			{
				if (numerator != 0)
				{
					if (numerator >= 0) return float.PositiveInfinity;
					return float.NegativeInfinity;
				}
				return float.NaN;
			}
			return (float)((double)numerator / denominator);
		}

		/// <summary>
		/// Multiplies by 64 and rounds half away from zero: 1.3 gives 83 and -1.3 gives -83.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static int F26Dot6FromFloat(float v)
		{
			// Rounds float coordinate value to fixed point:
			return (int)(v * 64f + ((v >= 0) ? 0.5f : -0.5f));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static float FloatFromF26Dot6(int v)
		{
			return v * (1f / 64f);
		}

		/// <summary>
		/// Multiplies by 16384 and rounds half away from zero, so 0.5 gives 8192.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static int F2Dot14FromFloat(float v)
		{
			// Rounds float coordinate value to fixed point:
			return (int)(v * 16384f + ((v >= 0) ? 0.5f : -0.5f));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static float FloatFromF2Dot14(int v)
		{
			return v / 16384f;
		}

		/// <summary>
		/// Snaps v to the nearest multiple of 1/64: 0.01 becomes 0.015625, and 0.007 becomes 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static float ToD6(float v)
		{
			// Rounds float coordinate value to fixed point, converts back to float:
			return (int)(v * 64 + ((v >= 0) ? 0.5f : -0.5f)) * (1f / 64f);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static PointF ToD6(PointF pt)
		{
			// Rounds float coordinate value to fixed point, converts back to float:
			return new PointF(ToD6(pt.X), ToD6(pt.Y));
		}

		/// <summary>
		/// Same snapping on a 1/16384 grid.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static float ToD14(float v)
		{
			// Rounds float coordinate value to fixed point, converts back to float:
			return (int)(v * 16384f + ((v >= 0) ? .5f : -.5f)) * (1f / 16384f);
		}

		/// <summary>
		/// Fills every lookup table before any member of U is used. IntToFloat[i] is i / 255, so
		/// 255 maps to exactly 1.
		/// </summary>
		static U()
		{
			LbfOr = new uint[] { 1U, 2U, 4U, 8U, 16U, 32U, 64U, 128U };
			LbfAnd = new uint[] { 254U, 253U, 251U, 247U, 239U, 223U, 191U, 127U };
			HbfOr = new uint[] { 128U, 64U, 32U, 16U, 8U, 4U, 2U, 1U };
			HbfAnd = new uint[] { 127U, 191U, 223U, 239U, 247U, 251U, 253U, 254U };
			NibbleBits = new uint[] { 0U, 1U, 1U, 2U, 1U, 2U, 2U, 3U, 1U, 2U, 2U, 3U, 2U, 3U, 3U, 4U };
			IntToFloat = new float[256];
			ReversedTetrads = new byte[256];
			ReversedTwoBits = new byte[256];
			ReversedBits = new byte[256];
			for (int i = 0; i < 256; ++i)
			{
				IntToFloat[i] = (float)i / 255f;
				ReversedTetrads[i] = (byte)((((i >> 4) & 0xF)) | ((i & 0xF) << 4));
				// t swaps the 2-bit pairs within each nibble; swapping the nibbles then reverses
				// the order of all four pairs.
				int t = ((i >> 2) & 51) | ((i & 51) << 2);
				ReversedTwoBits[i] = (byte)((((t >> 4) & 15)) | ((t & 15) << 4));
				// Swaps adjacent bits first (85 is 01010101), then pairs within nibbles (51 is
				// 00110011), then the two nibbles, which reverses all eight bits.
				t = (((i >> 1) & 85) | ((i & 85) << 1));
				t = ((t >> 2) & 51) | ((t & 51) << 2);
				ReversedBits[i] = (byte)((((t >> 4) & 15)) | ((t & 15) << 4));

			}
		}

		/// <summary>
		/// Copies byteCount bytes from the start of src to dst at dstIndex, with both arrays pinned
		/// for the copy. dst must have room for dstIndex + byteCount bytes.
		/// </summary>
		internal static unsafe void CopyMem(byte[] src, byte[] dst, int dstIndex, int byteCount)
		{
			ulong count = (uint)byteCount;
			fixed (byte* pSrc = src, pDst = dst)
			{
				BufferEx.MemoryCopy(pSrc, pDst + dstIndex, count, count);
			}
		}

		internal static unsafe void CopyMem(byte* src, byte[] dst, int dstIndex, int byteCount)
		{
			ulong count = (uint)byteCount;
			fixed (byte* pDst = dst)
			{
				BufferEx.MemoryCopy(src, pDst + dstIndex, count, count);
			}
		}

		internal static unsafe void CopyMem(byte[] src, int srcIndex, byte* dst, int byteCount)
		{
			ulong count = (uint)byteCount;
			fixed (byte* pSrc = src)
			{
				BufferEx.MemoryCopy(pSrc + srcIndex, dst, count, count);
			}
		}

		/// <summary>
		/// Raw pointer copy; byteCount, widened through uint, is passed as both the copy length and
		/// the destination size.
		/// </summary>
		internal static unsafe void CopyMem(byte* src, byte* dst, int byteCount)
		{
			ulong count = (uint)byteCount;
			BufferEx.MemoryCopy(src, dst, count, count);
		}

		/// <summary>
		/// Copies the whole 4-byte words with the uint overload, then the last 0 to 3 bytes.
		/// Example: 7 bytes copy as one word, then one 16-bit and one 8-bit store.
		/// </summary>
		internal static unsafe void CopyAlignedMem(byte* pSrc, byte* pDst, int byteCount)
		{
			if (byteCount >= 4)
			{
				CopyMem((uint*)pSrc, (uint*)pDst, byteCount >> 2);
				int left = byteCount & (~3);
				pSrc += left;
				pDst += left;
				byteCount -= left;
			}
			switch (byteCount)
			{
				case 0: break;
				case 1: *pDst = *pSrc; break;
				case 2: *(ushort*)pDst = *(ushort*)pSrc; break;
				case 3: *(ushort*)pDst = *(ushort*)pSrc; pDst[2] = pSrc[2]; break;
			}
		}

		/// <summary>
		/// Premultiplies RGB by alpha; alpha 0 gives 0, and alpha 255 is returned as it is.
		/// Example: 0x80FF0000 becomes 0x80800000, since 255 * 128/255 = 128.
		/// </summary>
		internal static uint ToPMA(uint color)
		{
			uint a = color >> 24;
			if (a == 0U) return 0U;
			if (a == 255U) return color;
			float t = U.IntToFloat[(int)a];
			a = (a << 8) | (uint)(t * ((color >> 16) & 255U) + .5f);
			a = (a << 8) | (uint)(t * ((color >> 8) & 255U) + .5f);
			a = (a << 8) | (uint)(t * ((color >> 0) & 255U) + .5f);
			return a;
		}

		/// <summary>
		/// Reverses ToPMA by dividing RGB by alpha; alpha 0 gives 16777215U (alpha 0 with all RGB
		/// bytes 255). Example: 0x80800000 becomes 0x80FF0000.
		/// </summary>
		internal static uint FromPMA(uint color)
		{
			uint a = color >> 24;
			if (a == 0U) return 16777215U;
			if (a == 255U) return color; // No conversion is neqeded
			float t = 255f / a;
			a = (a << 8) | (uint)(t * ((color >> 16) & 255U) + .5f);
			a = (a << 8) | (uint)(t * ((color >> 8) & 255U) + .5f);
			a = (a << 8) | (uint)(t * ((color >> 0) & 255U) + .5f);
			return a;
		}

		#region Geometry

		/// <summary>
		/// Applies the affine matrix in row-vector form, x' = x*M11 + y*M21 + M31 and y' = x*M12 +
		/// y*M22 + M32, then clamps each coordinate to MinXY..MaxXY. Example: a translation with
		/// M31 = 10 moves (1, 2) to (11, 2).
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static PointF Transform(PointF point, Matrix3x2 matrix)
		{
			return new PointF(
				Math.Max(MinXY, Math.Min(point.X * matrix.M11 + point.Y * matrix.M21 + matrix.M31, MaxXY)),
				Math.Max(MinXY, Math.Min(point.X * matrix.M12 + point.Y * matrix.M22 + matrix.M32, MaxXY))
			);
		}

		/// <summary>
		/// Same transform and clamp, taking the coordinates separately.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static PointF Transform(float x, float y, Matrix3x2 matrix)
		{
			return new PointF(
				Math.Max(MinXY, Math.Min(matrix.M11 * x + matrix.M21 * y + matrix.M31, MaxXY)),
				Math.Max(MinXY, Math.Min(matrix.M12 * x + matrix.M22 * y + matrix.M32, MaxXY))
			);
		}


		// Clamps result of transformation:
		internal const float MinXY = -50000f;
		internal const float MaxXY = 50000f;



		/// <summary>
		/// True when the points are closer than sqrt(TooCloseSquared), about 0.1 units.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool TooClose(PointF p1, PointF p2)
		{
			float dx = p1.X - p2.X;
			float dy = p1.Y - p2.Y;
			return (dx * dx + dy * dy < TooCloseSquared);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool TooClose(float dx, float dy)
		{
			return (dx * dx + dy * dy < TooCloseSquared);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float Length(float dx, float dy)
		{
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float Length(PointF p1, PointF p2)
		{
			return Length(p2.X - p1.X, p2.Y - p1.Y);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float LengthSquared(float dx, float dy)
		{
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Dot product of p1 - p0 and p2 - p0, computed in double and returned as float; its sign
		/// tells whether the angle at p0 is acute (positive), right (zero) or obtuse (negative).
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float DotProduct102(double p0x, double p0y, double p1x, double p1y, double p2x, double p2y)
		{
			return (float)((p1x - p0x) * (p2x - p0x) + (p1y - p0y) * (p2y - p0y));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float DotProduct102(PointF p0, PointF p1, PointF p2)
		{
			return DotProduct102(p0.X, p0.Y, p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// Dot product of p2 - p1 and p3 - p2, the two successive segment directions: positive when
		/// the path keeps going forward at p2, and negative when it turns back by more than 90
		/// degrees.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float DotProduct123(double p1x, double p1y, double p2x, double p2y, double p3x, double p3y)
		{
			return (float)((p2x - p1x) * (p3x - p2x) + (p2y - p1y) * (p3y - p2y));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float DotProduct123(PointF p1, PointF p2, PointF p3)
		{
			return DotProduct123(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
		}

		/// <summary>
		/// Cross product of p2 - p1 and p3 - p2: zero for collinear points, and its sign gives the
		/// turn direction at p2. Example: (0,0), (1,0), (1,1) gives 1 * 1 - 0 * 0 = 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float ClockwiseValue(float x1, float y1, float x2, float y2, float x3, float y3)
		{
			return (y3 - y2) * (x2 - x1) - (y2 - y1) * (x3 - x2);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float ClockwiseValue(PointF p1, PointF p2, PointF p3)
		{
			return ClockwiseValue(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
		}

		#endregion

		#region Curves -> Lines conversion

		/// <summary>
		/// Flattens a cubic Bézier by recursive halving, appending interior points in curve order;
		/// the end points x1, y1 and x4, y4 are not added. d1 and d2 are the control points'
		/// distances from the chord times the chord length. Comparing their squares with lenSq *
		/// DistanceToleranceSquare therefore tests the plain distances against about 0.173 units.
		/// </summary>
		internal static void RecursiveCubicBezier(List<PointF> drawingPoints, int level, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			float dx = x4 - x1;
			float dy = y4 - y1;
			float d1 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
			float d2 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
			float lenSq = dx * dx + dy * dy;

			// When either control point lies off the chord, a curve that is flat enough is
			// replaced by the midpoint of its two control points.
			if (d1 >= Epsilon)
			{
				if (d2 >= Epsilon)
				{
					if ((d1 + d2) * (d1 + d2) <= lenSq * DistanceToleranceSquare)
					{
						drawingPoints.Add(new PointF((x2 + x3) / 2f, (y2 + y3) / 2f));
						return;
					}
				}
				else
				{
					if (d1 * d1 <= lenSq * DistanceToleranceSquare)
					{
						drawingPoints.Add(new PointF((x2 + x3) / 2f, (y2 + y3) / 2f));
						return;
					}
				}
			}
			else if (d2 >= Epsilon)
			{
				if (d2 * d2 <= lenSq * DistanceToleranceSquare)
				{
					drawingPoints.Add(new PointF((x2 + x3) / 2f, (y2 + y3) / 2f));
					return;
				}
			}
			else
			{
				// Both control points lie on the chord line. If the chord is tiny, their distances
				// from the end points are used. Otherwise d1 and d2 become their positions along
				// the chord (0 at x1, y1 and 1 at x4, y4), and a curve whose control points both
				// project strictly inside adds nothing.
				if (lenSq < Epsilon)
				{
					d1 = LengthSquared(x1 - x2, y1 - y2);
					d2 = LengthSquared(x4 - x3, y4 - y3);
				}
				else
				{
					float dx1 = x2 - x1;
					float dy1 = y2 - y1;
					float dx2 = x3 - x1;
					float dy2 = y3 - y1;
					d1 = (dx1 * dx + dy1 * dy) / lenSq;
					d2 = (dx2 * dx + dy2 * dy) / lenSq;

					if (d1 < Epsilon) d1 = LengthSquared(dx1, dy1);
					else if (d1 > OneMinusEpsilon) d1 = LengthSquared(x2 - x4, y2 - y4);
					else if (d2 < Epsilon || d2 > OneMinusEpsilon) d1 = LengthSquared(dx1 - d1 * dx, dy1 - d1 * dy);
					else return;

					if (d2 < Epsilon) d2 = LengthSquared(dx2, dy2);
					else if (d2 > OneMinusEpsilon) d2 = LengthSquared(x3 - x4, y3 - y4);
					else d2 = LengthSquared(dx2 - d2 * dx, dy2 - d2 * dy);
				}
				if (d1 > d2)
				{
					if (d1 < DistanceToleranceSquare)
					{
						drawingPoints.Add(new PointF(x2, y2));
						return;
					}
				}
				else if (d2 < DistanceToleranceSquare)
				{
					drawingPoints.Add(new PointF(x3, y3));
					return;
				}
			}

			// Otherwise the curve is split at t = 0.5 by repeated midpoints, and the left half is
			// handled first so points stay in order. Past CurveRecursionLimit levels, nothing more
			// is added for that piece.
			++level;
			if (level <= CurveRecursionLimit)
			{
				var x12 = (x1 + x2) / 2f;
				var y12 = (y1 + y2) / 2f;
				var x23 = (x2 + x3) / 2f;
				var y23 = (y2 + y3) / 2f;
				var x34 = (x3 + x4) / 2f;
				var y34 = (y3 + y4) / 2f;
				var x123 = (x12 + x23) / 2f;
				var y123 = (y12 + y23) / 2f;
				var x234 = (x23 + x34) / 2f;
				var y234 = (y23 + y34) / 2f;
				var x1234 = (x123 + x234) / 2f;
				var y1234 = (y123 + y234) / 2f;

				RecursiveCubicBezier(drawingPoints, level, x1, y1, x12, y12, x123, y123, x1234, y1234);
				RecursiveCubicBezier(drawingPoints, level, x1234, y1234, x234, y234, x34, y34, x4, y4);
			}
		}

		/// <summary>
		/// Quadratic counterpart: d is the control point's distance from the chord times the chord
		/// length. A flat piece adds its t = 0.5 point (x123, y123). A control point on the chord
		/// line between the ends adds nothing, and one beyond an end is added if it lies within
		/// tolerance of that end. Otherwise the curve is halved.
		/// </summary>
		internal static void RecursiveQuadraticBezier(List<PointF> drawingPoints, int level, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			float x12 = (x1 + x2) / 2f;
			float y12 = (y1 + y2) / 2f;
			float x23 = (x2 + x3) / 2f;
			float y23 = (y2 + y3) / 2f;
			float x123 = (x12 + x23) / 2f;
			float y123 = (y12 + y23) / 2f;

			float dx = x3 - x1;
			float dy = y3 - y1;
			float lenSq = dx * dx + dy * dy;

			float d = Math.Abs((x2 - x3) * dy - (y2 - y3) * dx);
			if (d >= Epsilon)
			{
				if (d * d <= lenSq * DistanceToleranceSquare)
				{
					drawingPoints.Add(new PointF(x123, y123));
					return;
				}
			}
			else
			{
				if (lenSq < Epsilon)
				{
					d = LengthSquared(x1 - x2, y1 - y2);
				}
				else
				{
					d = ((x2 - x1) * dx + (y2 - y1) * dy) / lenSq;

					if (d < Epsilon) d = LengthSquared(x2 - x1, y2 - y1);
					else if (d > OneMinusEpsilon) d = LengthSquared(x2 - x3, y2 - y3);
					else return;
				}
				if (d < DistanceToleranceSquare)
				{
					drawingPoints.Add(new PointF(x2, y2));
					return;
				}
			}
			++level;
			if (level <= CurveRecursionLimit)
			{
				RecursiveQuadraticBezier(drawingPoints, level, x1, y1, x12, y12, x123, y123);
				RecursiveQuadraticBezier(drawingPoints, level, x123, y123, x23, y23, x3, y3);
			}
		}

		#endregion

		#region Lines & intersections

		/// <summary>
		/// Extends the segment by distance: zero or a positive value goes past X2, Y2 along the
		/// segment's direction, and a negative value goes back before X1, Y1. Example: (0,0)-(3,4)
		/// with distance 5 gives (6,8), and with -5 gives (-3,-4).
		/// </summary>
		public static PointF Extrapolate(LineF line, float distance)
		{
			var x1 = line.X2 - line.X1;
			var y1 = line.Y2 - line.Y1;
			float d = distance / (float)Math.Sqrt(x1 * x1 + y1 * y1);
			if (d >= 0)
			{
				return new PointF(x1 * d + line.X2, y1 * d + line.Y2);
			}
			return new PointF(x1 * d + line.X1, y1 * d + line.Y1);
		}

		/// <summary>
		/// Intersects the two infinite lines through the segments using the determinant form.
		/// Nearly parallel lines (|den| below Epsilon) give negative infinity for both coordinates
		/// as a marker.
		/// </summary>
		public static PointF GetIntersection(LineF line1, LineF line2)
		{
			var x1 = line1.X1 - line1.X2;
			var y1 = line1.Y1 - line1.Y2;
			var x2 = line2.X1 - line2.X2;
			var y2 = line2.Y1 - line2.Y2;

			float den = x1 * y2 - y1 * x2;
			if (Math.Abs(den) < Epsilon)
			{
				// Parallel or equal lines
				return new PointF(float.NegativeInfinity, float.NegativeInfinity);
			}

			float d1 = line1.X1 * line1.Y2 - line1.X2 * line1.Y1;
			float d2 = line2.X1 * line2.Y2 - line2.X2 * line2.Y1;
			return new PointF((d1 * x2 - d2 * x1) / den, (d1 * y2 - d2 * y1) / den);
		}

		/// <returns>true if lines have intersection</returns>
		public static bool GetIntersection(LineF line1, LineF line2, out IntersectF ints)
		{
			// Finds the infinite-line intersection as the overload above does, then accepts it
			// only if it lies within both segments. A point counts as within a segment when its
			// squared distance to each end point does not exceed the segment's squared length. The
			// returned fractions are its distance from each segment's first point divided by that
			// segment's length. Example: (0,0)-(4,0) and (1,-1)-(1,3) meet at (1,0) with fractions
			// 0.25 and 0.25.
			float fx11 = line1.X1;
			float fx12 = line1.X2;
			float fy11 = line1.Y1;
			float fy12 = line1.Y2;
			float fx21 = line2.X1;
			float fx22 = line2.X2;
			float fy21 = line2.Y1;
			float fy22 = line2.Y2;
			float dx1 = fx11 - fx12;
			float dy1 = fy11 - fy12;
			float dx2 = fx21 - fx22;
			float dy2 = fy21 - fy22;

			float den = dx1 * dy2 - dy1 * dx2;
			if (Math.Abs(den) < Epsilon)
			{
				// Parallel or equal lines
				ints = IntersectF.Empty;
				return false;
			}

			float d1 = fx11 * fy12 - fx12 * fy11;
			float d2 = fx21 * fy22 - fx22 * fy21;
			float fx = (d1 * dx2 - d2 * dx1) / den;
			float fy = (d1 * dy2 - d2 * dy1) / den;

			float lenSq1 = dx1 * dx1 + dy1 * dy1;
			float lenSq2 = dx2 * dx2 + dy2 * dy2;
			float ddx = fx - fx11;
			float ddy = fy - fy11;
			float distSq1 = ddx * ddx + ddy * ddy;
			ddx = fx - fx12;
			ddy = fy - fy12;
			// A point past either end is farther from the opposite end than the segment is long,
			// so this test rejects it.
			if (distSq1 > lenSq1 || ddx * ddx + ddy * ddy > lenSq1)
			{
				// Intersection exists and is outside the line1
				ints = IntersectF.Empty;
				return false;
			}

			ddx = fx - fx21;
			ddy = fy - fy21;
			float distSq2 = ddx * ddx + ddy * ddy;
			ddx = fx - fx22;
			ddy = fy - fy22;
			if (distSq2 > lenSq2 || ddx * ddx + ddy * ddy > lenSq2)
			{
				// Intersection exists and is outside the line2
				ints = IntersectF.Empty;
				return false;
			}

			ints = new IntersectF(fx, fy,
						(float)Math.Sqrt(distSq1 / lenSq1),
						(float)Math.Sqrt(distSq2 / lenSq2));
			return true;
		}
		#endregion
	}
}
