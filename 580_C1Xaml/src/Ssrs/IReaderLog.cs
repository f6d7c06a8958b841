// Written from its callers (no part holds it): the log a reader (ReaderBase) is given, into which the RPL reader's
// records write a line as each is read ("READING: 0x.. name", then "READED : ..." with its value), indented by two
// for each nested record.
namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Receives the trace of a reader.
	/// </summary>
	public interface IReaderLog
	{
		/// <summary>
		/// Gets or sets the indentation of the lines that follow.
		/// </summary>
		int Indent { get; set; }

		/// <summary>
		/// Writes a line made from a composite format string and its arguments.
		/// </summary>
		void Log(string format, params object[] args);
	}
}
