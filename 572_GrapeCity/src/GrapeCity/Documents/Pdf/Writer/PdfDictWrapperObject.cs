/*
 * Base for objects that wrap a PDF dictionary holder and take part in indirect serialization.
 * Properties presents the holder's dictionary as an IDictionary<string, object>, forwarding every
 * read and write straight to it and calling OnChanged after each mutating call. The object ID is
 * read from and written to the holder only when the holder is a PdfObject. The interface's Loaded
 * call is routed to the overridable Loaded hook. mi_PdfFlags holds change and load status bits.
 */
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Security;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GrapeCity.Documents.Pdf.Writer
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class PdfDictWrapperObject : IPdfIndirectSerializableObject
    {
        internal const int c_flgChanged = 0x1;       // the object was changed by user and needs to be re-written on export
        internal const int c_flgWasLoaded = 0x2;      // the object was loaded from pdf and needs to be disposed on export (if not changed)
        internal const int c_flgMax = 0x2;        // maximum value of all flags (for validation)

        internal int mi_PdfFlags = c_flgChanged; // initial value always c_flgChanged !!!

        /// <summary>
        /// Every Properties operation goes through this holder's Value, so it must be non-null
        /// before Properties is used.
        /// </summary>
        internal IPdfDictHolder mi_Dict;

        internal PdfDictWrapperObject(IPdfDictHolder dict)
        {
            mi_Dict = dict;
        }

        /// <summary>
        /// Called through the serialization interface after loading; its base body is empty, so
        /// subclasses override it only when they need it.
        /// </summary>
        internal virtual void Loaded(GcPdfDocument doc)
        {
        }

        /// <summary>
        /// Called by the wrapper after every add, set, remove and clear; its body here does
        /// nothing.
        /// </summary>
        private protected void OnChanged()
        {
        }

        /// <summary>
        /// Created on first access and reused afterwards; it holds no copy, so changes made through
        /// it and directly to the holder are seen by both.
        /// </summary>
        public System.Collections.Generic.IDictionary<string, object> Properties
        {
            get
            {
                if (_valuesWrapper == null)
                {
                    _valuesWrapper = new PdfDictWrapperObject.DictWrapper(this);
                }
                return _valuesWrapper;
            }
        }
        private PdfDictWrapperObject.DictWrapper _valuesWrapper;

        #region IPdfIndirectSerializableObject

        /// <summary>
        /// If the holder is not a PdfObject, reading yields PdfObjID.Empty and assignment is
        /// ignored.
        /// </summary>
        PdfObjID IPdfIndirectSerializableObject.OldObjID
        {
            get
            {
                var po = mi_Dict as PdfObject;
                return po == null ? PdfObjID.Empty : po.ObjID;
            }
            set
            {
                var po = mi_Dict as PdfObject;
                if (po != null)
                {
                    po.ObjID = value;
                }
            }
        }

        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
        {
            Loaded(doc);
        }

        #endregion

        /// <summary>
        /// Pure pass-through adapter: missing keys, duplicate adds and other errors behave exactly
        /// as in the holder's dictionary.
        /// </summary>
        private class DictWrapper : IDictionary<string, object>
        {
            public readonly PdfDictWrapperObject Owner;

            public DictWrapper(PdfDictWrapperObject owner)
            {
                Owner = owner;
            }

            protected void CheckValue(object value)
            {
            }

            object IDictionary<string, object>.this[string key]
            {
                get
                {
                    return Owner.mi_Dict.Value[key];
                }
                set
                {
                    // Sets or replaces the entry, then reports the change.
                    Owner.mi_Dict.Value[key] = value;
                    Owner.OnChanged();
                }
            }

            ICollection<string> IDictionary<string, object>.Keys
            {
                get { return Owner.mi_Dict.Value.Keys; }
            }

            ICollection<object> IDictionary<string, object>.Values
            {
                get { return Owner.mi_Dict.Value.Values; }
            }

            int ICollection<KeyValuePair<string, object>>.Count
            {
                get { return Owner.mi_Dict.Value.Count; }
            }

            /// <summary>
            /// Always reports writable, whatever the holder.
            /// </summary>
            bool ICollection<KeyValuePair<string, object>>.IsReadOnly
            {
                get { return false; }
            }

            void IDictionary<string, object>.Add(string key, object value)
            {
                Owner.mi_Dict.Value.Add(key, value);
                Owner.OnChanged();
            }

            void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
            {
                Owner.mi_Dict.Value.Add(item.Key, item.Value);
                Owner.OnChanged();
            }

            void ICollection<KeyValuePair<string, object>>.Clear()
            {
                Owner.mi_Dict.Value.Clear();
                Owner.OnChanged();
            }

            bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
            {
                // Matches key and value together, as the underlying dictionary defines it.
                return Owner.mi_Dict.Value.Contains(item);
            }

            bool IDictionary<string, object>.ContainsKey(string key)
            {
                return Owner.mi_Dict.Value.ContainsKey(key);
            }

            void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
            {
                ((ICollection<KeyValuePair<string, object>>)Owner.mi_Dict.Value).CopyTo(array, arrayIndex);
            }

            IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
            {
                return Owner.mi_Dict.Value.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return Owner.mi_Dict.Value.GetEnumerator();
            }

            bool IDictionary<string, object>.Remove(string key)
            {
                // OnChanged runs even when the key was absent and nothing was removed.
                var r = Owner.mi_Dict.Value.Remove(key);
                Owner.OnChanged();
                return r;
            }

            bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
            {
                // As with key removal, the change is reported whether or not the pair was found.
                var r = ((ICollection<KeyValuePair<string, object>>)Owner.mi_Dict.Value).Remove(item);
                Owner.OnChanged();
                return r;
            }

            bool IDictionary<string, object>.TryGetValue(string key, out object value)
            {
                return Owner.mi_Dict.Value.TryGetValue(key, out value);
            }
        }
    }
}
