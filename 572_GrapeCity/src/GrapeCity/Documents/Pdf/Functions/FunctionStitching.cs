/*
 * Implements the stitching function type, which splits a one-input Domain into pieces at Bounds.
 * Each piece is handled by its own subfunction after Encode remaps the input. Read resolves the
 * Functions array into function objects and takes Bounds and Encode. The calculator factory checks
 * that k functions come with k-1 bounds and 2k encode values, and builds a calculator for each
 * subfunction with the same output count. Calculate picks the piece, remaps the input, delegates,
 * then clamps to Range. CreateGradientFunction builds multi-stop gradients out of two-sample
 * FunctionSampled pieces.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Functions
{
	// implementation follows specification from:
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/pdfstandards/PDF32000_2008.pdf
	internal class FunctionStitching : Function
	{
		private IList<Function> _functions;
		private IList<float> _bounds;
		private IList<float> _encode;

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			base.Read(doc, pdh, pso);

			// Functions stays null when the array is absent or empty, which the calculator factory
			// later rejects.
			if (pdh.TryGetArray("Functions", out var arr) && arr.Value.Count > 0)
			{
				_functions = new Function[arr.Value.Count];
				for (int i = 0; i < arr.Value.Count; ++i)
				{
					_functions[i] = arr.GetObject<Function, Function, IPdfDictHolder>(doc, i, Parser.Instance);
				}
			}

			pdh.TryGetFloatArray("Bounds", out var bounds);
			_bounds = bounds;
			pdh.TryGetFloatArray("Encode", out var encode);
			_encode = encode;
		}

		class Calculator : ICalculator
		{
			FunctionStitching _owner;
			ICalculator[] _functions;

			/// <summary>
			/// One-element buffer reused on every call to pass the remapped input to the chosen
			/// subfunction.
			/// </summary>
			private float[] _in = new float[1]; // allocate once

			public static Calculator Create(FunctionStitching owner, int outCount)
			{
				if (owner.Domain == null || owner.Domain.Length != 2)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Domain."));
					return null;
				}

				if (owner.Functions == null || owner.Functions.Count <= 0)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Functions."));
					return null;
				}

				var k = owner.Functions.Count;
				if (owner.Bounds == null || owner.Bounds.Count != k - 1)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Bounds."));
					return null;
				}

				if (owner.Encode == null || owner.Encode.Count != k * 2)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Encode."));
					return null;
				}

				var functions = new ICalculator[k];
				for (int i = 0; i < k; ++i)
				{
					// Every subfunction must produce outCount values; if any subfunction cannot,
					// the whole stitching function yields no calculator.
					functions[i] = owner.Functions[i].GetCalculator(outCount);
					if (functions[i] == null)
					{
						return null;
					}
				}

				var calculator = new Calculator
				{
					_owner = owner,
					_functions = functions,
				};

				return calculator;
			}

			/// <summary>
			/// The clamped input goes to the first piece whose upper bound is at or above it, so a
			/// value equal to a bound belongs to the left piece. Example: Domain [0,1], Bounds
			/// [0.5], Encode [0,1,0,1] and input 0.75 select piece 1 with lower 0.5 and upper 1,
			/// giving 0.5 as the subfunction input.
			/// </summary>
			public void Calculate(float[] inValues, int inValuesOffset, float[] outValues, int outValuesOffset, int outCount)
			{
				var value = Math.Min(Math.Max(inValues[inValuesOffset], _owner.Domain[0]), _owner.Domain[1]);

				int index = 0;
				while (index < _owner.Bounds.Count && _owner.Bounds[index] < value)
				{
					++index;
				}

				float lower = _owner.Domain[0];
				if (index > 0)
				{
					lower = _owner.Bounds[index - 1];
				}

				float upper = _owner.Domain[1];
				if (index < _owner.Bounds.Count)
				{
					upper = _owner.Bounds[index];
				}

				var encode0 = _owner.Encode[2 * index];
				var encode1 = _owner.Encode[2 * index + 1];

				// A zero-width piece would divide by zero, so it maps straight to its first Encode
				// value.
				_in[0] = lower == upper ? encode0 : encode0 + (value - lower) * (encode1 - encode0) / (upper - lower);

				_functions[index].Calculate(_in, 0, outValues, outValuesOffset, outCount);

				// Range, when present, clamps each output to its min/max pair after the
				// subfunction's own clamping.
				if (_owner.Range != null)
				{
					for (int i = 0; i < outCount; ++i)
					{
						outValues[i + outValuesOffset] = Math.Min(Math.Max(_owner.Range[i * 2], outValues[i + outValuesOffset]), _owner.Range[i * 2 + 1]);
					}
				}
			}
		}

		private protected override ICalculator CreateCalculator(int outCount)
		{
			return Calculator.Create(this, outCount);
		}

		public override FunctionType GetFunctionType()
		{
			return FunctionType.Stitching;
		}

		/// <summary>
		/// Makes one ramp more than there are stops: start to the first stop colour, each stop
		/// colour to the next, then the last stop colour to end. The offsets become Bounds and each
		/// piece is encoded as [0,1]. Offsets [0.5], colours [128], start 0 and end 255 give ramps
		/// 0→128 on [0,0.5] and 128→255 on [0.5,1]. At least one stop is required.
		/// </summary>
		internal static FunctionStitching CreateGradientFunction(
			byte startColor, 
			byte endColor,
			IList<float> gradientStopOffsets,
			IList<byte> gradientStopColors)
		{
			var f = new FunctionStitching();
			f._functions = new FunctionSampled[gradientStopOffsets.Count + 1];
			f._functions[0] = FunctionSampled.CreateGradientFunction(
				startColor, gradientStopColors[0]);
			for (int i = 1; i < gradientStopOffsets.Count; ++i)
			{
				f._functions[i] = FunctionSampled.CreateGradientFunction(
					gradientStopColors[i - 1], gradientStopColors[i]);
			}

			f._functions[f._functions.Count - 1] = FunctionSampled.CreateGradientFunction(
				gradientStopColors[gradientStopColors.Count - 1], endColor);
			f._bounds = new float[gradientStopOffsets.Count];
			for (int i = 0; i < f._bounds.Count; ++i)
			{
				f._bounds[i] = gradientStopOffsets[i];
			}

			f._encode = new float[(gradientStopOffsets.Count + 1) * 2];
			for (int i = 0; i < f._encode.Count / 2; ++i)
			{
				f._encode[i * 2] = 0;
				f._encode[i * 2 + 1] = 1;
			}

			f.Domain = new float[] { 0, 1 };
			f.Range = new float[] { 0, 1 };
			return f;
		}

		public IList<Function> Functions
		{
			get => _functions;
			set => _functions = value;
		}

		public IList<float> Bounds
		{
			get => _bounds;
			set => _bounds = value;
		}

		public IList<float> Encode
		{
			get => _encode;
			set => _encode = value;
		}

		/// <summary>
		/// Subfunctions are compared pairwise by content, along with Encode and Bounds.
		/// </summary>
		public override bool IsSame(Function other)
		{
			if (base.IsSame(other))
			{
				FunctionStitching f = other as FunctionStitching;
				if (f != null)
				{
					return _functions.AreListsEqual(f._functions, (v1, v2) => Function.IsSame(v1, v2)) &&
					_encode.AreListsEqual(f._encode) && _bounds.AreListsEqual(f._bounds);
				}
			}

			return false;
		}
	}
}
