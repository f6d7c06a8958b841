/*
 * Buffers timing messages in memory while UseLog is on and writes them to a file on Save.
 * StartOperation writes an indented "Started" line and pushes the current time; the matching
 * EndOperation pops that time and writes the elapsed milliseconds. Calls must pair up in nested
 * order, and Metadata.Save also flushes this log.
 */
using C1.DataEngine.Interfaces;
using System;

namespace C1.DataEngine
{
    internal static class Log
    {
        /// <summary>
        /// Master switch: while false every method returns at once, so nothing is buffered or
        /// written.
        /// </summary>
        internal static bool UseLog = false;
        internal static string Filename = "log.txt";
        /// <summary>
        /// Start times indexed by nesting depth; holds at most 100 open operations at once.
        /// </summary>
        static DateTime[] _start = new DateTime[100];
        /// <summary>
        /// Holds the whole log until Save; nothing here ever clears it.
        /// </summary>
        private static System.Text.StringBuilder _log = new System.Text.StringBuilder(10000);
        private static int _level = 0;

        internal static void StartOperation(IOperation operation)
        {
            if (!UseLog)
            {
                return;
            }

            // For name "Grouping" and columns {"T.A","T.B"} this gives "Grouping(T.A, T.B)"
            // followed by the properties text.
            StartOperation(
                string.Format("{0}({1}) {2}",
                operation.GetName(),
                string.Join(", ", operation.GetColumns()),
                operation.GetProperties()));
        }

        internal static void EndOperation(IOperation operation)
        {
            if (!UseLog)
            {
                return;
            }

            EndOperation(operation.GetName());
        }

        internal static void StartOperation(IIndex operation)
        {
            if (!UseLog)
            {
                return;
            }

            StartOperation(string.Format("index {0}", operation.Name));
        }

        internal static void EndOperation(IIndex operation)
        {
            if (!UseLog)
            {
                return;
            }

            EndOperation(string.Format("index {0}", operation.Name));
        }

        internal static void StartOperation(string operation)
        {
            if (!UseLog)
            {
                return;
            }

            var text = string.Format("Started {0}", operation);
            // Four spaces per open level, so at level 2 the line gets 8 leading spaces.
            if(_level > 0)
                text = text.PadLeft(text.Length + _level * 4);
            WriteLine(text);
            // Push: the start time goes in the slot for the current depth, then the depth grows by
            // one.
            _start[_level++] = DateTime.Now;
        }

        internal static void EndOperation(string operation)
        {
            if (!UseLog)
            {
                return;
            }

            // The pre-decrement pops the time pushed by the matching StartOperation, so ends must
            // come in reverse order of starts. Padding uses the reduced level, which lines the
            // "Ended" text up with its "Started" line.
            var time = DateTime.Now.Subtract(_start[--_level]).TotalMilliseconds;
            var text = string.Format("Ended {0}: {1} ms", operation, time);
            if (_level > 0)
                text = text.PadLeft(text.Length + _level * 4);
            WriteLine(text);
        }

        internal static void WriteLine(string text)
        {
            if (!UseLog)
            {
                return;
            }

            // Ensures each entry ends with CRLF without doubling one that is already there.
            if (!text.EndsWith("\r\n"))
                text += "\r\n";
            _log.Append(text);
        }

        internal static void Save()
        {
            if (!UseLog)
            {
                return;
            }

            // Overwrites the file with everything buffered so far; a bare Filename resolves
            // against the current directory.
            System.IO.File.WriteAllText(Filename, _log.ToString());
        }
    }
}
