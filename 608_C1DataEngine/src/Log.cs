/*
 * Collects an in-memory trace of timed, nested operations when UseLog is set, and writes it to a
 * file on Save. StartOperation pushes a start time and indents by depth. EndOperation pops that
 * time and logs the elapsed milliseconds. Start and End calls must therefore pair up in LIFO
 * order. Every member returns at once while UseLog is false.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace C1.DataEngine
{
  internal static class Log
  {
    internal static bool UseLog = false;

    internal static string Filename = "log.txt";

    /// <summary>
    /// Stack of start times indexed by nesting depth, with room for 100 nested operations.
    /// </summary>
    static DateTime[] _start = new DateTime[100];

    static StringBuilder _log = new StringBuilder(10000);

    /// <summary>
    /// Current nesting depth. It is raised by StartOperation and lowered by EndOperation.
    /// </summary>
    static int _level = 0;

    internal static void StartOperation(IOperation operation)
    {
      if (!UseLog) return;
      // The logged text is the operation name, its columns joined by ", " in parentheses, then its
      // properties.
      StartOperation(string.Format("{0}({1}) {2}", operation.GetName(), string.Join(", ", operation.GetColumns()), operation.GetProperties()));
    }

    internal static void EndOperation(IOperation operation)
    {
      if (!UseLog) return;
      EndOperation(operation.GetName());
    }

    internal static void StartOperation(IIndex operation)
    {
      if (!UseLog) return;
      StartOperation($"index {operation.Name}");
    }

    internal static void EndOperation(IIndex operation)
    {
      if (!UseLog) return;
      EndOperation($"index {operation.Name}");
    }

    internal static void StartOperation(string operation)
    {
      if (!UseLog) return;
      var text = string.Format("Started {0}", operation);
      // Indents by 4 spaces per open level. For example, at depth 2 "Started x" gets 8 leading
      // spaces.
      if (_level > 0) text = text.PadLeft(text.Length + _level * 4);
      WriteLine(text);
      // The time is stored at the current depth before the depth is incremented, so the matching
      // EndOperation finds it after decrementing.
      _start[_level++] = DateTime.Now;
    }

    internal static void EndOperation(string operation)
    {
      if (!UseLog) return;
      var end = DateTime.Now;
      // Pre-decrementing pairs this end with the most recent unmatched start. The line is then
      // indented at the parent's depth, the same indent as its Started line.
      var ms = end.Subtract(_start[--_level]).TotalMilliseconds;
      var text = string.Format("Ended {0}: {1} ms", operation, ms);
      if (_level > 0) text = text.PadLeft(text.Length + _level * 4);
      WriteLine(text);
    }

    internal static void WriteLine(string text)
    {
      if (!UseLog) return;
      // CRLF is appended only when the text does not already end with it, so each entry lands on
      // exactly one line.
      if (!text.EndsWith("\r\n")) text += "\r\n";
      _log.Append(text);
    }

    internal static void Save()
    {
      if (!UseLog) return;
      // Overwrites the file with the whole buffer. The buffer is not cleared, so each Save writes
      // everything logged so far.
      File.WriteAllText(Filename, _log.ToString());
    }
  }
}
