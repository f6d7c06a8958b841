using System;

/// <summary>
/// Class for reading the name trees of a PDF file.
/// </summary>
internal class PdfNameTree
{
    /// <summary>
    /// Create a cache of a name dictionaries.
    /// </summary>
    /// <param name="nameDic">The cache entry.</param>
    public PdfNameTree(System.Collections.Generic.Dictionary<string, object> nameDic)
    {
        m_catalogNames = nameDic;
    }

    /// <summary>
    /// Add all of the objects from a name tree node to the records.
    /// </summary>
    /// <param name="pdfNameNode">Section of the dictionary with the names.</param>
    /// <param name="foundNames">Storage for all of the objects in the dictionary</param>
    private void AddPdfNames(PdfObject pdfNameNode, System.Collections.Generic.Dictionary<string, object> foundNames)
    {
        System.Collections.Generic.HashSet<PdfObject> visited = new System.Collections.Generic.HashSet<PdfObject>();
        System.Collections.Generic.Stack<PdfObject> pending = new System.Collections.Generic.Stack<PdfObject>();
        pending.Push(pdfNameNode);
        while (pending.Count > 0)
        {
            PdfObject node = pending.Pop();
            if (!visited.Add(node))
            {
                // Each node is read only once.
                continue;
            }
            this.AddPdfNodeNames(node, foundNames, pending);
        }
    }

    /// <summary>
    /// Add the names of a single name tree node, or queue its kids for reading.
    /// </summary>
    /// <param name="pdfNameNode">Section of the dictionary with the names.</param>
    /// <param name="foundNames">Storage for all of the objects in the dictionary</param>
    /// <param name="pending">Nodes that still have to be read.</param>
    private void AddPdfNodeNames(PdfObject pdfNameNode, System.Collections.Generic.Dictionary<string, object> foundNames, System.Collections.Generic.Stack<PdfObject> pending)
    {
        System.Collections.Generic.List<object> kids = pdfNameNode.GetList("/Kids");
        if (kids != null)
        {
            for (int i = kids.Count - 1; i >= 0; i--)
            {
                PdfObject temp = kids[i] as PdfObject;
                if (temp != null)
                {
                    pending.Push(temp);
                }
            }
        }
        else
        {
            System.Collections.Generic.List<object> names = pdfNameNode.GetList("/Names");
            if (names != null)
            {
                for (int i = 0; i + 1 < names.Count; i += 2)
                {
                    string name = names[i] as string;
                    if (name == null)
                    {
                        // Names can also be stored as byte strings.
                        byte[] nameBuf = names[i] as byte[];
                        if (nameBuf != null)
                        {
                            name = PdfDocument.TextString(nameBuf);
                        }
                    }
                    if (!string.IsNullOrEmpty(name))
                    {
                        foundNames[name] = names[i + 1];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Return the section of the Names dictionary in the Catalog that matches a name.
    /// </summary>
    /// <param name="dictionaryName">Name of a node in the Names dictionary.</param>
    /// <returns>The Dictionary containing the objects in the section of the Names dictionary.</returns>
    public System.Collections.Generic.Dictionary<string, object> GetNameTree(string dictionaryName)
    {
        System.Collections.Generic.Dictionary<string, object> cache;
        if (m_nameCache.TryGetValue(dictionaryName, out cache))
        {
            // Get the fast version from the cache.
            return cache;
        }
        cache = null;

        // Read in the requested cache.
        object layer;
        if (m_catalogNames.TryGetValue(dictionaryName, out layer))
        {
            PdfObject layerParent = layer as PdfObject;
            if (layerParent != null)
            {
                cache = new System.Collections.Generic.Dictionary<string, object>(StringComparer.Ordinal);
                this.AddPdfNames(layerParent, cache);
            }
        }

        m_nameCache.Add(dictionaryName, cache);
        return cache;
    }

    /// <summary>
    /// Top level dictionary of the Names section in the Catalog dictionary.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, object> m_catalogNames;

    /// <summary>
    /// The nodes of Name dictionaries that are already read in.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>> m_nameCache = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>>();
}
