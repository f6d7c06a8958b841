/*
 * Keeps a parse log as a stack of nested operations plus a flat list of entries. Begin* calls push
 * operations and EndOperation pops them, so every Begin call must be matched by one EndOperation,
 * in reverse order. An operation appears in the list only if some entry is added while it is on
 * the stack. In that case AddItem first writes its Begin entry, and EndOperation later writes its
 * End entry and raises the Begin entry's severity to the worst severity logged inside it.
 * LogMaxSize caps the list, except for entries of Error severity or higher.
 */
using System;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Log
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class Log
    {
        private const int c_DefLogMaxSize = 100;

        [System.Xml.Serialization.XmlAttributeAttribute("LogMaxSize")]
        [System.ComponentModel.DefaultValueAttribute(c_DefLogMaxSize)]
        private int _logMaxSize = c_DefLogMaxSize;

        [System.Xml.Serialization.XmlElementAttribute("OperationStack")]
        public readonly OperationStack OperationStack = new OperationStack();

        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public readonly LogEntryList Items = new LogEntryList();

        /// <summary>
        /// Applies the size cap. A negative LogMaxSize turns it off; otherwise entries are dropped
        /// once Items holds LogMaxSize of them, unless their severity is Error or above by enum
        /// value. With the default of 100 and 100 items, a Warning is discarded but an Error is
        /// still appended, so the list can grow past the cap.
        /// </summary>
        private void AddItemInt(LogEntryBase le)
        {
            if (this._logMaxSize < 0 || this.Items.Count < this._logMaxSize || le.Severity >= LogEntrySeverity.Error)
            {
                this.Items.Add(le);
            }
        }

        /// <summary>
        /// Compares structurally. Both counts must match, then each operation and each entry is
        /// compared pairwise in order through the null-aware static IsSame. The operations' Logged
        /// flags take no part.
        /// </summary>
        public bool IsSame(Log other)
        {
            if (other == null)
                return false;

            if (this.OperationStack.Count != other.OperationStack.Count || this.Items.Count != other.Items.Count)
                return false;

            for (int i = 0; i < this.OperationStack.Count; i++)
            {
                if (!OperationBase.IsSame(this.OperationStack[i], other.OperationStack[i]))
                    return false;
            }

            for (int i = 0; i < this.Items.Count; i++)
            {
                if (!LogEntryBase.IsSame(this.Items[i], other.Items[i]))
                    return false;
            }

            return true;
        }

        public static bool IsSame(Log v1, Log v2)
        {
            if (v1 == null)
                return v2 == null;

            if (v2 == null)
                return false;

            return v1.IsSame(v2);
        }

        public void Clear()
        {
            // Drops open operations without writing End entries, so any pending EndOperation calls
            // would then pop an empty stack.
            this.OperationStack.Clear();
            this.Items.Clear();
        }

        public void BeginOperation(OperationBase op)
        {
            this.OperationStack.Push(op);
        }

        public void BeginParseValue(Type objectType, object value)
        {
            // FormatValue turns the value into text here, so the operation keeps only that text
            // and the type.
            this.OperationStack.Push(new OperationParseValue(objectType, Util.PdfUtil.FormatValue(value)));
        }

        public void BeginParseObj(string objDesc, PdfObjID objID)
        {
            this.OperationStack.Push(new OperationParseObj(objDesc, objID));
        }

        public void BeginParseObj(Type objType, PdfObjID objID)
        {
            this.OperationStack.Push(new OperationParseObj(objType, objID));
        }

        public void EndOperation()
        {
            // Pops the innermost operation; on an empty stack, Pop throws.
            var op = this.OperationStack.Pop();
            if (op.Logged)
            {
                // Scans back from the newest entry to this operation's Begin entry, found by
                // reference, and tracks the highest severity of every entry logged after it,
                // including nested Begin and End entries. For example, Info, Warning, Info after
                // it turn the Begin entry into a Warning. If the cap dropped the Begin entry, the
                // scan runs out and nothing changes.
                int i = this.Items.Count - 1;
                var highestSeverity = LogEntrySeverity.Info;
                for (; i >= 0; i--)
                {
                    var le = this.Items[i];
                    var se = le as LogEntryOperationBegin;
                    if (se != null && object.ReferenceEquals(se.Operation, op))
                    {
                        le.Severity = highestSeverity;
                        break;
                    }

                    highestSeverity = (LogEntrySeverity)Math.Max((int)highestSeverity, (int)le.Severity);
                }

                this.AddItemInt(new LogEntryOperationEnd(op));
            }
        }

        public void AddItem(LogEntryBase le)
        {
            // Finds the innermost operation already logged. Every operation below it was logged at
            // the same time or earlier, so only those above it still need Begin entries. With a
            // stack of [A logged, B, C], i stops at 0, and Begin B and Begin C are written,
            // outermost first, before the entry itself.
            int i = this.OperationStack.Count - 1;
            for (; i >= 0; i--)
            {
                if (this.OperationStack[i].Logged)
                    break;
            }

            i++;
            for (; i < this.OperationStack.Count; i++)
            {
                this.AddItemInt(new LogEntryOperationBegin(this.OperationStack[i]));
                this.OperationStack[i].Logged = true;
            }

            this.AddItemInt(le);
        }

        public int LogMaxSize
        {
            get
            {
                return this._logMaxSize;
            }

            set
            {
                this._logMaxSize = value;
            }
        }
    }
}
