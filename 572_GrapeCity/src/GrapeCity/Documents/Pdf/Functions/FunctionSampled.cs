/*
 * Implements the sampled function type, which interpolates a table of samples. Read takes Size,
 * BitsPerSample, Order, Encode and Decode (Decode falls back to Range), and keeps the stream that
 * holds the samples. The calculator factory validates the settings, reads and unpacks the samples
 * once into unsigned integers, and settles on default Encode and Decode arrays. Calculate maps
 * each input through Domain and Encode onto the sample grid and blends the 2^inputs surrounding
 * grid points by distance. It then scales the result into Decode and clamps it to Range.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.IO;

namespace GrapeCity.Documents.Pdf.Functions
{
	// implementation follows specification from:
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/pdfstandards/PDF32000_2008.pdf
	internal class FunctionSampled : Function
	{
		const InterpolationOrder c_DefInterpolationOrder = InterpolationOrder.Linear;

		/// <summary>
		/// Sample count per input dimension; their product is the number of grid points.
		/// </summary>
		private int[] _size; // required
		private int _bitsPerSample; // required

		InterpolationOrder _interpolationOrder = c_DefInterpolationOrder;
		private float[] _encode;
		private float[] _decode;

		private IPdfStreamProvider _samplesTable;

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			base.Read(doc, pdh, pso);

			pdh.TryGetIntArray("Size", out _size);

			_bitsPerSample = pdh.GetInt("BitsPerSample", 1);
			_interpolationOrder = (InterpolationOrder)pdh.GetInt("Order", 1);
			pdh.TryGetFloatArray("Encode", out _encode);
			if (!pdh.TryGetFloatArray("Decode", out _decode))
			{
				_decode = Range;
			}

			_samplesTable = pso;
		}

		private protected override ICalculator CreateCalculator(int outCount)
		{
			return Calculator.Create(this, outCount);
		}

		class Calculator : ICalculator
		{
			FunctionSampled _owner;
			uint[] _sampleData;

			float[] _encode;
			float[] _decode;

			/// <summary>
			/// Unpacks 1-, 2- or 4-bit samples, most significant bits first. With bps = 2 the mask
			/// is 0x03, four values fit in each byte, and 0xB4 (10 11 01 00) yields 2, 3, 1, 0.
			/// </summary>
			private static void Decode124(byte[] data, uint[] sampleData, int bps)
			{
				byte mask = (byte)(0xFF >> (8 - bps));

				int nvalPerByte = 8 / bps;
				int k = nvalPerByte - 1;

				int len = sampleData.Length;
				int j = 0;
				var current = data[j];
				for (int i = 0; i < len; ++i)
				{
					sampleData[i] = (uint)((current >> (k * bps)) & mask);
					--k;

					if (k < 0)
					{
						k = nvalPerByte - 1;
						++j;
						// The reader stops advancing at the last byte, so a table shorter than
						// sampleData does not go out of range.
						if (j < data.Length)
							current = data[j];
					}
				}
			}

			/// <summary>
			/// Safe because Create sizes sampleData so that at 8 bits it never exceeds data.Length.
			/// </summary>
			private static void Decode8(byte[] data, uint[] sampleData)
			{
				for (int i = 0; i < sampleData.Length; ++i)
				{
					sampleData[i] = data[i];
				}
			}

			/// <summary>
			/// 16-bit samples are big-endian byte pairs; the count is capped by both array lengths.
			/// </summary>
			private static unsafe void Decode16(byte[] data, uint[] sampleData)
			{
				fixed (byte* src = data)
				{
					int count = Math.Min(sampleData.Length, data.Length / sizeof(ushort));

					for (int i = 0; i < count;)
					{
						sampleData[i] = (uint)((src[i * 2] << 8) | src[i * 2 + 1]);
						++i;
					}
				}
			}

			private static unsafe void Decode32(byte[] data, uint[] sampleData)
			{
				fixed (byte* src = data)
				{
					int count = Math.Min(sampleData.Length, data.Length / sizeof(uint));

					for (int i = 0; i < count;)
					{
						sampleData[i] = ((uint)src[i * 4] << 24) | ((uint)src[i * 4 + 1] << 16) | ((uint)src[i * 4 + 2] << 8) | src[i * 4 + 3];
						++i;
					}
				}
			}

			/// <summary>
			/// Linear map of x from [xmin, xmax] to [ymin, ymax], e.g. 0.3 in [0,1] to [0,255]
			/// gives 76.5.
			/// </summary>
			private float Interpolate(float x, float xmin, float xmax, float ymin, float ymax)
			{
				return ymin + (x - xmin) * ((ymax - ymin) / (xmax - xmin));
			}

			/// <summary>
			/// Bit j of corner k picks the lower or upper grid node in dimension j. e[k] collects
			/// that corner's weight, and n[k] is its offset in the sample array. The outputs of one
			/// grid point are consecutive, and the first dimension varies fastest. Example: one
			/// input, Size [2], 8 bits, input 0.3 with default Encode gives weights 0.7 and 0.3 on
			/// samples 0 and 1.
			/// </summary>
			public void Calculate(float[] inValues, int inValuesOffset, float[] outValues, int outValuesOffset, int outCount)
			{
				var inCount = _owner.Domain.Length / 2;

				var cube = outCount;

				var topBitMask = 1 << inCount;

				var e = new float[topBitMask];
				for (int i = 0; i < topBitMask; ++i)
					e[i] = 1;

				var n = new uint[topBitMask];

				uint nvals = (uint)outCount; // to avoid intermediate casts
				int stride = 1;
				for (int j = 0; j < inCount; ++j)
				{
					var domain0 = _owner.Domain[j * 2];
					var domain1 = _owner.Domain[j * 2 + 1];

					float input = Math.Min(Math.Max(inValues[j + inValuesOffset], domain0), domain1);

					float encodedInput = Interpolate(input, domain0, domain1, _encode[j * 2], _encode[j * 2 + 1]);

					var nval = _owner.Size[j];
					encodedInput = Math.Min(Math.Max(encodedInput, (float)0), nval - 1);
					// At the last node the lower index steps back one so the upper node stays in
					// the grid. With Size 2 and encodedInput 1, index is 0, with weights 0 and 1.
					uint index = encodedInput < (nval - 1) ? (uint)Math.Floor(encodedInput) : (uint)encodedInput - 1;

					// node1 = index + 1
					float distToNode0 = (index + 1) - encodedInput;
					float distToNode1 = encodedInput - index;

					uint increment0 = index * nvals;
					uint increment1 = increment0 + nvals;

					for (int k = 0; k < topBitMask; ++k)
					{
						if ((k & stride) != 0)
						{
							e[k] *= distToNode1;
							n[k] += increment1;
						}
						else
						{
							e[k] *= distToNode0;
							n[k] += increment0;
						}
					}

					nvals *= (uint)nval;
					stride <<= 1;
				}

				// Scales a raw sample to [0,1] with 1/(2^bps - 1), e.g. 1/255 for 8 bits; a long
				// shift keeps 32 bits from overflowing.
				float scale = (float)(1.0 / ((1L << _owner.BitsPerSample) - 1));
				for (uint l = 0; l < cube; ++l)
				{
					float val = 0;
					for (int k = 0; k < topBitMask; ++k)
					{
						val += _sampleData[n[k] + l] * scale * e[k];
					}

					// The blended value is mapped from [0,1] to the output's Decode pair and then
					// clamped to its Range pair, so Range must be present here.
					val = Interpolate(val, 0, 1, _decode[l * 2], _decode[l * 2 + 1]);

					outValues[outValuesOffset + l] = Math.Min(Math.Max(val, _owner.Range[l * 2]), _owner.Range[l * 2 + 1]);
				}
			}

			/// <summary>
			/// Rejects bad bit depths, a missing or empty samples table, and tables too small for
			/// outCount, logging each case and returning null.
			/// </summary>
			public static Calculator Create(FunctionSampled owner, int outCount)
			{
				int bps = owner._bitsPerSample;
				if (bps != 1 && bps != 2 && bps != 4 && bps != 8 && bps != 16 && bps != 32)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid BitsPerSample."));
					return null;
				}

				if (owner._samplesTable == null)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Samples table not specified."));
					return null;
				}

				byte[] data;
				using (var stream = owner._samplesTable.GetStream())
				{
					if (stream == null || stream.Length <= 0)
					{
						GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid samples table."));
						return null;
					}

					data = new byte[stream.Length];
					stream.Read(data, 0, data.Length);
				}

				int inCount = owner.InCount;

				int nvals = 1;
				for (int i = 0; i < inCount; ++i)
				{
					nvals *= owner._size[i];
				}

				// The count of whole output values per grid point the data can hold. For example,
				// Size [2], 8 bits and 6 bytes give 6*8/(2*8) = 3, which must be at least
				// outCount.
				var nsamples = (int)((long)data.Length * 8 / ((long)nvals * bps));
				if (nsamples < outCount)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner,
						string.Format("Function can not be used to calculate {0} output values.", outCount)));
					return null;
				}

				var sampleData = new uint[nsamples * nvals];

				switch (bps)
				{
					case 1:
					case 2:
					case 4:
						Decode124(data, sampleData, bps);
						break;
					case 8:
						Decode8(data, sampleData);
						break;
					case 16:
						Decode16(data, sampleData);
						break;
					case 32:
						Decode32(data, sampleData);
						break;
				}

				var encode = owner.Encode;
				// The default Encode maps each Domain onto [0, Size-1], covering the full sample
				// grid.
				if (encode == null || encode.Length == 0)
				{
					encode = new float[inCount * 2];
					for (int i = 0; i < inCount; ++i)
					{
						encode[i * 2] = 0;
						encode[i * 2 + 1] = owner.Size[i] - 1;
					}
				}

				var decode = owner.Decode;
				if (decode == null || decode.Length == 0)
				{
					// specification does not require sampled function's Decode array to be present
					// in that case the Range array should be used
					decode = owner.Range;
				}

				if (decode == null)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Decode."));
					return null;
				}

				var calculator = new Calculator
				{
					_owner = owner,
					_sampleData = sampleData,
					_encode = encode,
					_decode = decode,
				};

				return calculator;
			}
		}

		public override FunctionType GetFunctionType()
		{
			return FunctionType.Sampled;
		}

		/// <summary>
		/// Builds a one-input ramp from two 8-bit samples. Decode is left null, so the calculator
		/// falls back to Range [0,1]. With start 0 and end 255, input 0.5 gives 127.5/255 = 0.5.
		/// </summary>
		internal static FunctionSampled CreateGradientFunction(
			byte startColor, byte endColor)
		{
			var f = new FunctionSampled();
			f.SamplesTable = new PdfMemoryStreamProvider(new byte[] { startColor, endColor });
			f.Domain = new float[] { 0, 1 };
			f.Range = new float[] { 0, 1 };
			f.Size = new int[] { 2 };
			f.BitsPerSample = 8;
			f.InterpolationOrder = InterpolationOrder.Linear;
			return f;
		}

		public int[] Size
		{
			get => _size;
			set => _size = value;
		}

		public int BitsPerSample
		{
			get => _bitsPerSample;
			set => _bitsPerSample = value;
		}

		public InterpolationOrder InterpolationOrder
		{
			get => _interpolationOrder;
			set => _interpolationOrder = value;
		}

		public float[] Encode
		{
			get => _encode;
			set => _encode = value;
		}

		public float[] Decode
		{
			get => _decode;
			set => _decode = value;
		}

		public IPdfStreamProvider SamplesTable
		{
			get => _samplesTable;
			set => _samplesTable = value;
		}

		/// <summary>
		/// Equal only when every table parameter matches and the sample providers report the same
		/// content.
		/// </summary>
		public override bool IsSame(Function other)
		{
			if (base.IsSame(other))
			{
				var f = other as FunctionSampled;
				if (f != null && _size.AreListsEqual(f._size) &&
					_bitsPerSample == f._bitsPerSample &&
					_interpolationOrder == f._interpolationOrder &&
					_encode.AreListsEqual(f._encode) && _decode.AreListsEqual(f._decode))
				{
					return _samplesTable.IsSame(f._samplesTable);
				}
			}

			return false;
		}
	}
}
