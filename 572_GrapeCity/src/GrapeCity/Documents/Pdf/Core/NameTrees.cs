// Name trees (ISO 32000-1, 7.9.6: leaves' Names arrays of key, value pairs, intermediate nodes' Kids) and the two
// the name dictionary holds: the named destinations (Dests) and the embedded files (EmbeddedFiles). Written from
// their callers (NameDictionary, the document's named destinations).
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    internal static class PdfNameTree
    {
        /// <summary>
        /// Hands each entry of the tree's leaves to the callback as its key, the Names array and the value's index in
        /// it; intermediate nodes are walked in order, each node once.
        /// </summary>
        public static void Read(IPdfDictHolder root, Action<string, IPdfArrayHolder, int> entry)
        {
            Read(root, entry, new HashSet<IPdfDictHolder>(), 0);
        }

        static void Read(IPdfDictHolder node, Action<string, IPdfArrayHolder, int> entry, HashSet<IPdfDictHolder> seen, int depth)
        {
            if (node == null || depth > 64 || !seen.Add(node))
                return;
            if (node.TryGetArray("Names", out var names, false))
            {
                for (int i = 0; i + 1 < names.Value.Count; i += 2)
                {
                    if (names.TryGetString(i, out PdfString key, false))
                        entry(key.ToString(), names, i + 1);
                }
            }
            if (node.TryGetArray("Kids", out var kids, false))
            {
                for (int i = 0; i < kids.Value.Count; i++)
                {
                    if (kids.TryGetDict(i, out var kid, false))
                        Read(kid, entry, seen, depth + 1);
                }
            }
        }

        /// <summary>
        /// A named destination's value: the destination array, or a dictionary whose D entry is one.
        /// </summary>
        internal static Destination ReadDestination(IPdfArrayHolder arr, int index)
        {
            if (arr.TryGetRealValue(index, out object v))
            {
                if (v is IPdfArrayHolder pah)
                    return Destination.Read(pah);
                if (v is IPdfDictHolder pdh && pdh.TryGetArray("D", out var d, false))
                    return Destination.Read(d);
            }
            return null;
        }
    }

    /// <summary>
    /// The name dictionary's Dests: destinations by name.
    /// </summary>
    internal class NamesDestsEntry : PdfIndirectSerializableObject
    {
        public readonly Dictionary<string, Destination> Items = new Dictionary<string, Destination>();

        internal class Parser : PdfObjParser<NamesDestsEntry, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out NamesDestsEntry obj)
            {
                var entry = new NamesDestsEntry();
                PdfNameTree.Read(value, (name, arr, i) =>
                {
                    var dest = PdfNameTree.ReadDestination(arr, i);
                    if (dest != null && !entry.Items.ContainsKey(name))
                        entry.Items.Add(name, dest);
                });
                obj = entry;
                return true;
            }
        }
    }

    /// <summary>
    /// The name dictionary's EmbeddedFiles: file specifications by name.
    /// </summary>
    internal class EmbeddedFilesEntry : PdfIndirectSerializableObject
    {
        public readonly Dictionary<string, FileSpecification> Items = new Dictionary<string, FileSpecification>();

        internal class Parser : PdfObjParser<EmbeddedFilesEntry, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out EmbeddedFilesEntry obj)
            {
                var entry = new EmbeddedFilesEntry();
                PdfNameTree.Read(value, (name, arr, i) =>
                {
                    var fs = FileSpecification.Parser.Instance.Parse<FileSpecification>(parser, arr.Value[i]);
                    if (fs != null && !entry.Items.ContainsKey(name))
                        entry.Items.Add(name, fs);
                });
                obj = entry;
                return true;
            }
        }
    }
}
