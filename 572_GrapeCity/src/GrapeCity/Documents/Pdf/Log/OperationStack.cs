/*
 * Describes what the parser is reading when entries are logged, and provides a List-backed stack
 * for these operations. Pushing appends to the list, so index 0 is the outermost operation and the
 * last index is the innermost. Log relies on this order when it writes Begin entries from outside
 * in. The Logged flag is the only mutable state. Log.AddItem sets it when it writes the
 * operation's Begin entry, and Log.EndOperation reads it to decide whether to close the operation
 * in the log. IsSame compares the runtime type and the descriptive fields, never Logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Log
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal abstract class OperationBase
    {
        /// <summary>
        /// Stays false until Log.AddItem writes this operation's Begin entry.
        /// </summary>
        internal bool Logged;

        public abstract string Description
        {
            get;
        }

        /// <summary>
        /// Requires the exact same runtime type; subclasses then add their own field checks.
        /// </summary>
        public virtual bool IsSame(OperationBase other)
        {
            return other != null && this.GetType() == other.GetType();
        }

        /// <summary>
        /// Two nulls count as the same; null and non-null do not.
        /// </summary>
        public static bool IsSame(OperationBase v1, OperationBase v2)
        {
            if (v1 == null)
                return v2 == null;

            if (v2 == null)
                return false;

            return v1.IsSame(v2);
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class OperationParseObj : OperationBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ObjID")]
        private PdfObjID _objID;

        [System.Xml.Serialization.XmlAttribute("ObjectDesc")]
        private string _objectDesc;

        internal OperationParseObj()
        {
        }

        public OperationParseObj(string objectDesc, PdfObjID objID)
        {
            this._objectDesc = objectDesc;
            this._objID = objID;
        }

        /// <summary>
        /// Keeps only the type's FullName, so this matches an operation built from the same name
        /// string.
        /// </summary>
        public OperationParseObj(System.Type objectType, PdfObjID objID) : this(objectType.FullName, objID)
        {
        }

        public override bool IsSame(OperationBase other)
        {
            if (base.IsSame(other))
            {
                var pv = other as OperationParseObj;
                // Matches object IDs first, then the description strings.
                if(pv != null && this._objID == pv._objID)
                {
                    return this._objectDesc == pv._objectDesc;
                }
            }

            return false;
        }

        public string ObjectDesc
        {
            get
            {
                return this._objectDesc;
            }
        }

        public PdfObjID ObjID
        {
            get
            {
                return this._objID;
            }
        }

        public override string Description
        {
            get
            {
                return string.Format("Read [{0}] object, ID = {1}.", this._objectDesc, this._objID);
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class OperationParseValue : OperationBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute("ValueDesc")]
        private string _valueDesc;

        [System.Xml.Serialization.XmlAttributeAttribute("ObjectType")]
        private System.Type _objectType;

        internal OperationParseValue()
        {
        }

        public OperationParseValue(System.Type objectType, string valueDesc)
        {
            this._objectType = objectType;
            this._valueDesc = valueDesc;
        }

        public override bool IsSame(OperationBase other)
        {
            if(base.IsSame(other))
            {
                var pv = other as OperationParseValue;
                if (pv != null && this._valueDesc == pv._valueDesc)
                {
                    // Compares Type objects themselves, unlike OperationParseObj, which compares
                    // name strings.
                    return this._objectType == pv._objectType;
                }
            }

            return false;
        }

        public System.Type ObjectType
        {
            get
            {
                return this._objectType;
            }
        }

        public string ValueDesc
        {
            get
            {
                return this._valueDesc;
            }
        }

        public override string Description
        {
            get
            {
                // Uses the short type Name rather than FullName, so typeof(int) gives "Read
                // [Int32] object, from " followed by the value text.
                return "Read [" + this._objectType.Name + "] object, from " + this._valueDesc + ".";
            }
        }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal class OperationStack : List<OperationBase>
    {
        public void Push(OperationBase op)
        {
            this.Add(op);
        }

        public OperationBase Pop()
        {
            // Takes the last element as the top; on an empty stack the index -1 makes the List
            // indexer throw ArgumentOutOfRangeException.
            var op = this[this.Count - 1];
            this.RemoveAt(this.Count - 1);
            return op;
        }
    }
}
