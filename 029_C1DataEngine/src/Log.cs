/*
 * Buffers timed, indented trace text in memory while UseLog is set, and writes it to Filename only
 * when Save is called. Start and End calls nest like a stack: each Start logs a line, stores the
 * current time at the current depth and goes one level deeper. The matching End steps back and
 * logs the elapsed milliseconds. Calls must pair in order, and nesting is limited to the 100 slots
 * of _start.
 */
using System;
using System.Text;
using System.IO;

namespace C1.DataEngine
{
    internal static class Log
    {
        internal static bool UseLog = false;
        internal static string Filename = "log.txt";

        /// <summary>
        /// One start time per nesting depth, indexed by _level.
        /// </summary>
        private static DateTime[] _start = new DateTime[100];
        private static StringBuilder _log = new StringBuilder(10000);
        private static int _level = 0;

        internal static void StartOperation(IOperation operation)
        {
            if (!UseLog)
                return;
            // The logged text is the operation name, its comma-joined columns in parentheses, then
            // its properties.
            StartOperation(string.Format("{0}({1}) {2}", operation.GetName(), string.Join(", ", operation.GetColumns()), operation.GetProperties()));
        }

        internal static void EndOperation(IOperation operation)
        {
            if (!UseLog)
                return;
            EndOperation(operation.GetName());
        }

        internal static void StartOperation(IIndex operation)
        {
            if (!UseLog)
                return;
            StartOperation(string.Format("index {0}", operation.Name));
        }

        internal static void EndOperation(IIndex operation)
        {
            if (!UseLog)
                return;
            EndOperation(string.Format("index {0}", operation.Name));
        }

        internal static void StartOperation(string operation)
        {
            if (!UseLog)
                return;
            string text = string.Format("Started {0}", operation);
            if (_level > 0)
                text = text.PadLeft(text.Length + _level * 4);
            WriteLine(text);
            _start[_level++] = DateTime.Now;
        }

        internal static void EndOperation(string operation)
        {
            if (!UseLog)
                return;
            DateTime end = DateTime.Now;
            // Pre-decrement: an End at level 1 reads _start[0] and prints at the outer, unindented
            // level, matching its Start line.
            var ms = end.Subtract(_start[--_level]).TotalMilliseconds;
            string text = string.Format("Ended {0}: {1} ms", operation, ms);
            if (_level > 0)
                text = text.PadLeft(text.Length + _level * 4);
            WriteLine(text);
        }

        internal static void WriteLine(string text)
        {
            if (!UseLog)
                return;
            // Adds CRLF only when it is missing, so each entry ends on exactly one line break.
            if (!text.EndsWith("\r\n"))
                text += "\r\n";
            _log.Append(text);
        }

        internal static void Save()
        {
            if (!UseLog)
                return;
            // Overwrites the file with everything buffered so far, without clearing the buffer.
            File.WriteAllText(Filename, _log.ToString());
        }
    }
}
