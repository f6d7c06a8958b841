/*
 * Implements the PostScript calculator function type. Read keeps the stream object that holds the
 * function body. Building a calculator runs that body, wrapped in braces if needed, in the
 * document's shared PsContext, binds it, and pops the resulting procedure. Calculate pushes the
 * inputs and the procedure onto the same shared stack, executes it, and pops the outputs. On any
 * error the shared context is reset, so the next function does not inherit leftover stack state.
 */
using System;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.PostScript;
using GrapeCity.Documents.Pdf.Util;
using System.IO;

namespace GrapeCity.Documents.Pdf.Functions
{
	// implementation follows specification from:
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/pdfstandards/PDF32000_2008.pdf
	internal class FunctionPostScript : Function
	{
		public readonly GcPdfDocument Doc;

		/// <summary>
		/// Stream provider holding the PostScript body of the function.
		/// </summary>
		private IPdfStreamProvider _script;

		public FunctionPostScript(GcPdfDocument doc)
		{
			Doc = doc;
		}

		internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			base.Read(doc, pdh, pso);
			_script = pso;
		}

		static readonly byte[] c_StartBracket = PdfUtil.GetByteString("{ ");
		static readonly byte[] c_EndBracket = PdfUtil.GetByteString(" }");

		/// <summary>
		/// Copies the whole stream. If the first byte above space is '{' the script is returned as
		/// is. Otherwise it is wrapped, so "add" becomes "{ add }" and executing it pushes a
		/// procedure rather than running the operators at once.
		/// </summary>
		private byte[] GetScript()
		{
			byte[] script;

			using (var stream = _script.GetStream())
			using (var ms = new MemoryStream())
			{
				GrapeCity.Documents.Common.Util.CopyStream(stream, ms, false);
				script = ms.ToArray();
			}

			int index = 0;
			while (index < script.Length && script[index] <= 32)
				++index;

			if (index < script.Length && script[index] == '{')
				return script;

			var result = new byte[script.Length + c_StartBracket.Length + c_EndBracket.Length];

			Array.Copy(c_StartBracket, result, c_StartBracket.Length);
			Array.Copy(script, 0, result, c_StartBracket.Length, script.Length);
			Array.Copy(c_EndBracket, 0, result, c_StartBracket.Length + script.Length, c_EndBracket.Length);

			return result;
		}

		class Calculator : ICalculator
		{
			public readonly PsContext Context;
			public readonly PsToken CompiledFunc;

			public Calculator(PsContext context, PsToken compiledFunc)
			{
				Context = context;
				CompiledFunc = compiledFunc;
			}

			public void Calculate(float[] inValues, int inValuesOffset, float[] outValues, int outValuesOffset, int outCount)
			{
				try
				{
					var stack = Context.Stack;
					// Inputs are pushed in order, so the first input ends up deepest on the stack.
					foreach (var value in inValues)
					{
						stack.Push(new PsToken(value));
					}
					stack.Push(CompiledFunc);
					PsOpExec.Instance.Execute(Context);

					// The last output is on top of the stack, so results are popped into the
					// output array from the end backwards.
					for (int i = outCount - 1; i >= 0; --i)
					{
						var result = stack.Pop();
						outValues[outValuesOffset + i] = result.AsNum();
					}
				}
				catch
				{
					// Resetting clears the shared stack before the exception moves on.
					Context.Reset();
					throw;
				}
			}
		}

		private protected override ICalculator CreateCalculator(int outCount)
		{
			// One context is created lazily per document and shared by all its PostScript
			// functions, so their calculators all use the same stack.
			if (Doc.mi_PsContext == null)
			{
				Doc.mi_PsContext = new PsContext();
			}

			var context = Doc.mi_PsContext;
			try
			{
				var script = GetScript();
				// Running the braced script leaves a procedure on the stack; bind is applied to it
				// before it is popped as the compiled function.
				context.Exec(script, 0, script.Length);
				PsOpBind.Instance.Execute(context);
				var compiledFunc = context.Stack.Pop();
				if (compiledFunc != null)
				{
					return new Calculator(context, compiledFunc);
				}
			}
			catch (Exception e)
			{
				// A failing script is logged and yields a null calculator instead of an exception.
				context.Reset();
				GcPdfDocument.ParserLog?.AddItem(new LogEntryException(e));
			}

			return null;
		}

		public override FunctionType GetFunctionType()
		{
			return FunctionType.PostScriptCalculator;
		}

		public IPdfStreamProvider Script
		{
			get => _script;
			set => _script = value;
		}

		/// <summary>
		/// Equal when base state matches and the script providers report the same content.
		/// </summary>
		public override bool IsSame(Function other)
		{
			if (base.IsSame(other))
			{
				FunctionPostScript f = other as FunctionPostScript;
				if (f != null)
				{
					return _script.IsSame(f._script);
				}
			}

			return false;
		}
	}
}
