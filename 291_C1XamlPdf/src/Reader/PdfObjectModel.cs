/*
 * Reads two kinds of PDF structure into plain objects. PdfNameDict flattens a named tree from the
 * document's /Names dictionary into a key-to-value map and caches each tree after its first
 * request. PdfOutlineNode builds the bookmark hierarchy, following /First into children and /Next
 * across siblings, and decodes each title plus its action or destination. Both walks record
 * visited objects by (ID, Generation) so that a reference loop in the file ends the walk.
 */
using System.Collections.Generic;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI;
namespace C1.Xaml.Pdf.Reader
{
    internal class PdfNameDict
    {
        private Dictionary<string, object> _namesDict;
        /// <summary>
        /// Cache of flattened trees by key, including null for keys that are absent or not objects,
        /// so each tree is read at most once.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _nameTrees = new Dictionary<string, Dictionary<string, object>>();

        public PdfNameDict(Dictionary<string, object> namesDict)
        {
            this._namesDict = namesDict;
        }

        private void ReadNameTree(PdfObject pdfObject, Dictionary<string, object> nameTree)
        {
            // The root is marked visited before recursion, so a kid pointing back at the root is
            // skipped.
            HashSet<object> visited = new HashSet<object>();
            visited.Add(System.Tuple.Create(pdfObject.ID, pdfObject.Generation));
            this.ReadNameTree(pdfObject, nameTree, visited);
        }

        /// <summary>
        /// Intermediate nodes are followed through /Kids. Only nodes without /Kids contribute
        /// entries, read as pairs from /Names. A trailing unpaired key is ignored and a later
        /// duplicate key overwrites an earlier one.
        /// </summary>
        private void ReadNameTree(PdfObject pdfObject, Dictionary<string, object> nameTree, HashSet<object> visited)
        {
            PdfParser parser = pdfObject.Parser;
            List<object> kids = pdfObject.GetList("/Kids");
            if (kids != null)
            {
                for (int i = 0; i < kids.Count; i++)
                {
                    PdfObject kid = kids[i] as PdfObject;
                    if (kid != null && visited.Add(System.Tuple.Create(kid.ID, kid.Generation)))
                    {
                        this.ReadNameTree(kid, nameTree, visited);
                    }
                }
            }
            else
            {
                List<object> names = pdfObject.GetList("/Names");
                if (names != null)
                {
                    for (int i = 0; i + 1 < names.Count; i += 2)
                    {
                        string key = names[i] as string;
                        if (key == null)
                        {
                            byte[] bytes = names[i] as byte[];
                            if (bytes != null)
                            {
                                // Keys stored as raw byte strings are converted to text so they
                                // can be matched against string lookups.
                                key = PdfParser.GetString(bytes);
                            }
                        }
                        if (!string.IsNullOrEmpty(key))
                        {
                            nameTree[key] = names[i + 1];
                        }
                    }
                }
            }
        }
        public Dictionary<string, object> GetNameTree(string treeKey)
        {
            Dictionary<string, object> nameTree;
            if (_nameTrees.TryGetValue(treeKey, out nameTree))
            {
                return nameTree;
            }
            nameTree = null;
            object valueObj;
            if (_namesDict.TryGetValue(treeKey, out valueObj))
            {
                PdfObject pObj = valueObj as PdfObject;
                if (pObj != null)
                {
                    nameTree = new Dictionary<string, object>(System.StringComparer.Ordinal);
                    ReadNameTree(pObj, nameTree);
                }
            }
            _nameTrees.Add(treeKey, nameTree);
            return nameTree;
        }
    }

    public abstract class PdfObjectWrapper
    {
        internal PdfParser Parser
        {
            get
            {
                // Null when the wrapper has no underlying object yet.
                return PdfObject != null ? PdfObject.Parser : null;
            }
        }

        internal PdfObject PdfObject
        {
            get;
            set;
        }
    }

    internal class PdfOutlineNode : PdfObjectWrapper
    {
        List<PdfOutlineNode> _children;
        PdfObject _next = null;
        string _title;
        PdfDest _dest;
        PdfActionBase _action;

        public PdfOutlineNode(PdfObject pdfObject)
            : this(pdfObject, new HashSet<object>())
        {
        }

        /// <summary>
        /// One visited set is shared across the whole outline. A node reached again anywhere in the
        /// tree ends the sibling chain that leads to it, so a cyclic /Next or /First link cannot
        /// loop forever.
        /// </summary>
        private PdfOutlineNode(PdfObject pdfObject, HashSet<object> visited)
        {
            this.PdfObject = pdfObject;
            visited.Add(System.Tuple.Create(pdfObject.ID, pdfObject.Generation));
            _children = new List<PdfOutlineNode>();
            PdfObject child = PdfObject.GetPdfObject("/First");
            while (child != null && !visited.Contains(System.Tuple.Create(child.ID, child.Generation)))
            {
                PdfOutlineNode node = new PdfOutlineNode(child, visited);
                _children.Add(node);
                // Siblings are reached through each child's /Next, so the children keep their file
                // order.
                child = node.Next;
            }
            _next = this.PdfObject.GetPdfObject("/Next");
            object obj = C1.Xaml.Pdf.PdfObject.Dereference(this.PdfObject.GetValue("/Title"));
            // Byte-string titles are decrypted with this object's ID and generation before
            // conversion to text. Titles already held as strings are used as they are.
            _title = obj is byte[] ? PdfParser.GetString(Parser.Decrypt((byte[])obj, this.PdfObject.ID, this.PdfObject.Generation, this.PdfObject.ContentNotEncrypted)) : obj as string;
            if (Parser.Encrypt != null && _title != null)
            {
                // With encryption present, any U+FEFF characters left at either end of the decoded
                // title are removed.
                _title = _title.Trim(new char[] { '\uFEFF' });
            }
            this._title = PdfParser.UnquoteString(this._title);
            // An /A action takes precedence: /Dest is parsed only when there is no action
            // dictionary, so at most one of the two is set.
            Dictionary<string, object> actionDict = this.PdfObject.GetDictionary("/A");
            if (actionDict != null)
            {
                this._action = PdfActionBase.Parse(this.Parser, actionDict);
            }
            else
            {
                this._dest = PdfDest.Parse(this.Parser, this.PdfObject.GetValue("/Dest"));
            }
        }

        public PdfObject Next => this._next;

        public PdfActionBase Action
        {
            get
            {
                return this._action;
            }
            set
            {
                this._action = value;
            }
        }

        public PdfDest Dest
        {
            get
            {
                return this._dest;
            }
            set
            {
                this._dest = value;
            }
        }

        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        public List<PdfOutlineNode> Children
        {
            get
            {
                return this._children;
            }
        }
    }
}
