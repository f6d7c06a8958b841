/*
 * Gives PDF object wrappers lazy, self-repairing access to dictionary entries. A requested entry
 * is handled in one of three ways: missing, it is created empty and stored; raw parsed data, it is
 * converted through an item parser and stored back in place of the raw value; already the expected
 * wrapper type, it is returned unchanged. Array parsing resolves references and can treat a lone
 * value as a one-element list. Callback and count helpers inspect entries without converting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.MarkedContent;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Parser
{
    /// <summary>
    /// Maps a key to a factory delegate that creates a new item of the table's item type.
    /// </summary>
    internal class TypeTable<TKey, TItem> : Dictionary<TKey, TypeTable<TKey, TItem>.CreateDelegate>
    {
        public TypeTable()
        {

        }

        public delegate TItem CreateDelegate();
    }



    internal static class PdfWrapperUtils
    {
        /// <summary>
        /// Checked in order: a reference yields its target ID, a PdfObject its own ID, and an
        /// indirect-serializable object its OldObjID. Anything else, including null, gives
        /// PdfObjID.Empty.
        /// </summary>
        public static PdfObjID GetObjID(object obj)
        {
            if (obj is PdfRef pdfRef)
                return pdfRef.RefID;
            if (obj is PdfObject pdfObj)
                return pdfObj.ObjID;
            if (obj is IPdfIndirectSerializableObject pdfSerObj)
                return pdfSerObj.OldObjID;
            return PdfObjID.Empty;
        }

        private static void ParseArray<TItemResultType, TItemBaseType, TItemValue>(
            PdfParser parser, object srcList, IList dstList,
            PdfObjParser<TItemBaseType, TItemValue> itemParser,
            bool singleValueAsOneElementList = true)
            where TItemResultType : class, TItemBaseType
            where TItemBaseType : class, IPdfIndirectSerializableObject
        {
            ParseArray<TItemResultType>(parser, srcList, dstList, (p_, i_) => itemParser.Parse<TItemResultType>(p_, i_), singleValueAsOneElementList);
        }

        /// <summary>
        /// A reference is resolved first; if it cannot be resolved, nothing is added. Items for
        /// which parseItem returns null are dropped. When the destination is an
        /// IObservableCollectionEx, the additions are bracketed by BeginUpdate/EndUpdate.
        /// </summary>
        public static void ParseArray<TItem>(PdfParser parser, object srcList, IList dstList,
            Func<PdfParser, object, TItem> parseItem, bool singleValueAsOneElementList = true)
            where TItem : class
        {
            if(srcList is PdfRef pr)
            {
                if (!pr.TryGetValue(out srcList))
                    return;
            }
            var ocl = dstList as IObservableCollectionEx;
            if (srcList is IPdfArrayHolder pdfList)
            {
                ocl?.BeginUpdate();
                foreach (var obj in pdfList.Value)
                {
                    TItem item = parseItem(parser, obj);
                    if (item != null)
                        dstList.Add(item);
                }
                ocl?.EndUpdate();
            }
            else if (singleValueAsOneElementList)
            {
                // A non-array value is parsed as one item when singleValueAsOneElementList is set;
                // otherwise the list stays empty.
                TItem item = parseItem(parser, srcList);
                if (item != null)
                {
                    ocl?.BeginUpdate();
                    dstList.Add(item);
                    ocl?.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Repeated calls return the same stored collection, because after the first call the entry
        /// already holds a TResult. A raw array is parsed once and replaced by the collection, so
        /// later reads skip parsing.
        /// </summary>
        public static TResult CreateCollectionWrapper<TResult, TItemType, TItemValue>(PdfParser parser,
            IPdfDictHolder pdh, string key, Func<TResult> createCollection,
            PdfObjParser<TItemType, TItemValue> itemParser)
            where TResult : class, IList
            where TItemType : class, IPdfIndirectSerializableObject
        {
            TResult result;
            if (!pdh.TryGetValue(key, out object resObj)) //no such field
            {
                result = createCollection();
                pdh.SetValue(key, result);
            }
            else if ((result = resObj as TResult) == null) //wrong type - parse and fix
            {
                result = createCollection();
                ParseArray<TItemType, TItemType, TItemValue>(parser, resObj, result, itemParser);
                pdh.SetValue(key, result);
            }
            return result;
        }

        /// <summary>
        /// Same three cases as above, with a delegate in place of an object parser.
        /// </summary>
        public static TResult CreateCollectionWrapper<TResult, TItem>(PdfParser parser,
            IPdfDictHolder pdh, string key, Func<TResult> createCollection,
            Func<PdfParser, object, TItem> parseItem)
            where TResult : class, IList
            where TItem : class
        {
            TResult result;
            if (!pdh.TryGetValue(key, out object resObj)) //no such field
            {
                result = createCollection();
                pdh.SetValue(key, result);
            }
            else if ((result = resObj as TResult) == null) //wrong type - parse and fix
            {
                result = createCollection();
                ParseArray<TItem>(parser, resObj, result, parseItem);
                pdh.SetValue(key, result);
            }
            return result;
        }

        /// <summary>
        /// Stops at the first callback that returns false and returns false. A missing key, a
        /// non-list entry, or list items that are not indirect-serializable objects leave the
        /// result true.
        /// </summary>
        public static bool CallectionWrapperCallbackItems(IPdfDictHolder pdh, string key, Func<IPdfIndirectSerializableObject, bool> callback)
        {
            if (pdh.TryGetValue(key, out object resObj))
            {
                if (resObj is IList list)
                {
                    foreach (var o in list)
                    {
                        if (o is IPdfIndirectSerializableObject psio)
                        {
                            if (!callback(psio))
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        public static bool WrapperCallback(IPdfDictHolder pdh, string key, Func<IPdfIndirectSerializableObject, bool> callback)
        {
            if (pdh.TryGetValue(key, out object resObj))
            {
                if (resObj is IPdfIndirectSerializableObject psio)
                {
                    return callback(psio);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns -1 when the key is missing, the element count for a list, and otherwise 1 or 0
        /// depending on singleItemAsList. For example, a lone dictionary under the key gives 1 by
        /// default.
        /// </summary>
        public static int GetCollectionWrapperCount(IPdfDictHolder pdh, string key, bool singleItemAsList = true)
        {
            if (pdh.TryGetValue(key, out object resObj))
            {
                if (resObj is IList list)
                {
                    return list.Count;
                }
                else if (singleItemAsList == true)
                {
                    return 1; //assume there is 1 item if single object is treated as list
                }
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// If parsing the raw value yields null, a fresh instance replaces it. Either way, the
        /// result is stored under the key, so the raw value is not parsed again.
        /// </summary>
        public static TResult CreateWrapper<TResult, TBase, TValue>(PdfParser parser,
            IPdfDictHolder pdh, string key, Func<TResult> createInstance,
            PdfObjParser<TBase, TValue> instanceParser)
            where TResult : class, TBase
            where TBase : class, IPdfIndirectSerializableObject
        {
            TResult result;
            if (!pdh.TryGetValue(key, out object resObj)) //no such field
            {
                result = createInstance();
                pdh.SetValue(key, result);
            }
            else if ((result = resObj as TResult) == null) //wrong type - parse and fix
            {
                result = instanceParser.Parse<TResult>(parser, resObj);
                if(result ==null)
                {
                    result = createInstance();
                }
                pdh.SetValue(key, result);
            }
            return result;
        }
    }
}
