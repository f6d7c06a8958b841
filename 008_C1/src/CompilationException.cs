/*
 * Wraps a set of compiler results in an exception whose message lists only the errors, not the
 * warnings. Each error is formatted as its number, line, column and text, and the errors are
 * joined one per line under a "Compile error(s):" header.
 */
using System;
using System.CodeDom.Compiler;
using System.Text;

class CompilationException : Exception
{
	private readonly CompilerResults	m_results;

	#region Constructor: CompilationException(CompilerResults)

	public CompilationException(CompilerResults results)
	{
		m_results = results;
	}

	#endregion

	public CompilerResults				CompilerResults
	{
		get
		{
			return m_results;
		}
	}

	public override string Message
	{
		get
		{
			string result = "Unknown compiler error";

			// With null results, or results holding only warnings, the "Unknown compiler error"
			// text is returned unchanged.
			if (this.CompilerResults != null && this.CompilerResults.Errors.HasErrors)
			{
				result = "";
				foreach (CompilerError item in this.CompilerResults.Errors)
				{
					if (!item.IsWarning)
					{
						// A newline goes only between entries, so the joined text has no trailing
						// break.
						if (result != "")
							result += "\n";

						result += this.ToString(item);
					}
				}

				result = "Compile error(s):\n" + result;
			}

			return result;
		}
	}

	private string				ToString(CompilerError error)
	{
		StringBuilder		result = new StringBuilder();

		result.Append(error.IsWarning ? "(Warning " : "(Error ");
		result.Append(error.ErrorNumber);
		result.Append(", Line ");
		result.Append(error.Line.ToString());
		result.Append(", Col ");
		result.Append(error.Column.ToString());
		result.Append("): ");
		result.Append(error.ErrorText);

		return result.ToString();
	}
}
