/*
 * Describes a PDF function read from a dictionary or stream. The nested parser picks a concrete
 * subclass from the FunctionType entry and has that subclass read its own entries, and the base
 * Read loads Domain and Range. Callers then ask GetCalculator for an evaluator, which checks Range
 * against the wanted output count and caches whatever the subclass CreateCalculator returns.
 * IsSame compares functions by content.
 */
using System;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Functions
{
    internal abstract class Function : PdfIndirectSerializableObject
	{
		internal class Parser : PdfObjParser<Function, IPdfDictHolder>
		{
			/// <summary>
			/// A missing or unrecognised FunctionType (read with default -1) yields false and a
			/// null object. For a plain dictionary pso is null, and the subclass Read receives that
			/// null.
			/// </summary>
			protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out Function obj)
			{
				PdfStreamObject pso = value as PdfStreamObject;
				var sfType =  (FunctionType)value.GetInt("FunctionType", -1);
				
				switch (sfType)
				{
					case FunctionType.Sampled: obj = new FunctionSampled(); break;
					case FunctionType.ExponentialInterpolation: obj = new FunctionExponentialInterpolation(); break;
					case FunctionType.Stitching: obj = new FunctionStitching(); break;
					case FunctionType.PostScriptCalculator: obj = new FunctionPostScript(parser.Doc); break;
					default: obj = null; return false;
				}

				obj.Read(parser.Doc, value, pso);
				return true;
			}

			public static readonly Function.Parser Instance = new Function.Parser();
		}

		public interface ICalculator
		{
			void Calculate(float[] inValues, int inValuesOffset,
				float[] outValues, int outValuesOffset, int outCount);
		}

		public abstract FunctionType GetFunctionType();

		internal virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			pdh.TryGetFloatArray("Domain", out  _domain, false);
			pdh.TryGetFloatArray("Range", out _range, false);
		}

		#region internal
		private float[] _domain;
		private float[] _range;

		private Function.ICalculator _calculator;
		private bool _calculatorInitialized;

		#endregion internal

		/// <summary>
		/// Domain holds one min/max pair per input, so 4 entries give 2 inputs. A missing, empty or
		/// odd-length array yields -1.
		/// </summary>
		public int InCount
		{
			get
			{
				if (_domain == null || _domain.Length == 0 || _domain.Length % 2 != 0)
				{
					return -1;
				}

				return _domain.Length / 2;
			}
		}

		public float[] Domain
		{
			get => _domain;
			set => _domain = value;
		}

		public float[] Range
		{
			get => _range;
			set => _range = value;
		}

		/// <summary>
		/// Only the first call validates and builds the calculator. A failure still marks it
		/// initialized, so later calls return null without logging again, and any later outCount
		/// gets the result built for the first. A Range of 6 floats admits up to 3 outputs; no
		/// Range skips the check.
		/// </summary>
		public Function.ICalculator GetCalculator(int outCount)
		{
			if (!_calculatorInitialized)
			{
				_calculatorInitialized = true;

				if (Range != null && Range.Length != 0)
				{
					if (Range.Length % 2 != 0)
					{
						GcPdfDocument.ParserLog?.AddItem(
							new LogEntryInvalidObjectContent(this, "Invalid Range."));
						return null;
					}
					
					if (outCount > Range.Length / 2)
					{
						GcPdfDocument.ParserLog?.AddItem(
							new LogEntryInvalidObjectContent(this, $"Function can not be used to calculate {outCount} output values."));
						return null;
					}
				}
				_calculator = CreateCalculator(outCount);
			}

			return _calculator;
		}

		/// <summary>
		/// Subclasses override this to supply an evaluator; the base logs the function as not
		/// implemented.
		/// </summary>
		private protected virtual Function.ICalculator CreateCalculator(int outCount)
		{
			GcPdfDocument.ParserLog?.AddItem(new LogEntryObjectNotImplemented(this));
			return null;
		}

		public virtual bool IsSame(Function other)
		{
			return
				Common.Util.AreListsEqual(this.Domain, other.Domain) &&
				Common.Util.AreListsEqual(this.Range, other.Range);
		}

		/// <summary>
		/// Two nulls count as equal and one null does not; otherwise the instance comparison
		/// decides.
		/// </summary>
		public static bool IsSame(Function v1, Function v2)
		{
			return
				v1 == null
					? v2 == null
					: (v2 == null ? false : v1.IsSame(v2));
		}
	}
}
