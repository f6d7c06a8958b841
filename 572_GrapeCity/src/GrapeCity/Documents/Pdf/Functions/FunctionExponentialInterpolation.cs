/*
 * Implements the exponential-interpolation function type. Read takes C0, C1 and the exponent N
 * from the dictionary. The calculator factory checks for a single-input Domain and for matching
 * C0/C1 lengths, and substitutes defaults when C0 or C1 is absent. Calculate raises the input to
 * the exponent and blends each C0/C1 pair, then clamps to Range when one is present. C0 and C1 are
 * fixed when the calculator is built, while Domain, Range and Exponent are read from the owner on
 * every call.
 */
using System;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Functions
{
	// implementation follows specification from:
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/pdfstandards/PDF32000_2008.pdf
	internal class FunctionExponentialInterpolation : Function
	{
		private float[] _c0;
		private float[] _c1;
		private float _exponent;

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			base.Read(doc, pdh, pso);

			pdh.TryGetFloatArray("C0", out _c0);
			pdh.TryGetFloatArray("C1", out _c1);

			_exponent = pdh.GetFloat("N", 0f);
		}

		/// <summary>
		/// Defaults for a missing C0 or C1: one output running from 0 to 1.
		/// </summary>
		static readonly float[] c_DefC0 = new float[] { 0 };
		static readonly float[] c_DefC1 = new float[] { 1 };

		private protected override ICalculator CreateCalculator(int outCount)
		{
			return Calculator.Create(this, outCount);
		}

		class Calculator : ICalculator
		{
			FunctionExponentialInterpolation _owner;
			float[] _c0;
			float[] _c1;

			public static Calculator Create(FunctionExponentialInterpolation owner, int outCount)
			{
				// A single input is required, so Domain must be exactly [min, max].
				if (owner.Domain == null || owner.Domain.Length != 2)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid Domain."));
					return null;
				}

				var c0 = owner._c0 ?? c_DefC0;
				var c1 = owner._c1 ?? c_DefC1;

				if (c0 == null || c0.Length == 0 || c1 == null || c1.Length == 0 || c0.Length != c1.Length)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, "Invalid C0, C1."));
					return null;
				}

				// Each output needs its own C0/C1 pair, so the arrays must be at least outCount
				// long.
				if (c0.Length < outCount)
				{
					GcPdfDocument.ParserLog?.AddItem(new LogEntryInvalidObjectContent(owner, 
						string.Format("Function can not be used to calculate {0} output values.", outCount)));
					return null;
				}

				// The resolved arrays are held here, so assigning new C0 or C1 later does not
				// change an existing calculator.
				return new Calculator { _owner = owner, _c0 = c0, _c1 = c1 };
			}

			public void Calculate(float[] inValues, int inValuesOffset, float[] outValues, int outValuesOffset, int outCount)
			{
				var domain0 = _owner.Domain[0];
				var domain1 = _owner.Domain[1];

				// The input is not clamped to Domain here. With Domain [0,1], N = 2 and input
				// 0.25, scale becomes 0.0625, and each output is c0 + 0.0625 * (c1 - c0).
				float scale = domain0 + (inValues[inValuesOffset] - domain0) / (domain1 - domain0);
				scale = (float)Math.Pow(scale, _owner.Exponent);

				for (int i = 0; i < outCount; i++)
				{
					outValues[outValuesOffset + i] = _c0[i] + scale * (_c1[i] - _c0[i]);
				}

				// Range holds min/max pairs, so output i is clamped to [Range[2i], Range[2i+1]].
				if (_owner.Range != null)
				{
					for (int i = 0; i < outCount; ++i)
					{
						outValues[i + outValuesOffset] = Math.Min(Math.Max(_owner.Range[i * 2], outValues[i + outValuesOffset]), _owner.Range[i * 2 + 1]);
					}
				}
			}
		}

		public override FunctionType GetFunctionType()
		{
			return FunctionType.ExponentialInterpolation;
		}

		public float[] C0
		{
			get => _c0;
			set => _c0 = value;
		}

		public float[] C1
		{
			get => _c1;
			set => _c1 = value;
		}

		public float Exponent
		{
			get => _exponent;
			set => _exponent = value;
		}

		/// <summary>
		/// Equal only when base state, both coefficient arrays and the exponent all match.
		/// </summary>
		public override bool IsSame(Function other)
		{
			if (base.IsSame(other))
			{
				var f = other as FunctionExponentialInterpolation;
				if (f != null && _c0.AreListsEqual(f._c0) && _c1.AreListsEqual(f._c1))
				{
					return
						_exponent == f._exponent;
				}
			}

			return false;
		}
	}
}
