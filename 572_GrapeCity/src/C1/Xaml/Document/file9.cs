using System;
using System.IO;
using System.Xml;
using C1.Xaml.Document.Serialization;
using Windows.Foundation;

#nullable enable

namespace C1.Xaml.Document
{
    // 446's C1LinkTargetBase (with DocumentAction joined in 572_GrapeCity/src/C1/Xaml/Document/DocumentModel.cs) and C1LinkTarget are
    // built; this newer version of them, and the page target's saving through its props table, stay out.
#if NEWER_LINK_TARGETS
    public abstract class C1LinkTargetBase : IC1Serializable
    {
        internal abstract class PropsTable<T> : C1PropsTable<T>
            where T : C1LinkTargetBase
        {
        }

        internal abstract IC1PropsTable GetPropsTable();

        internal virtual void Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        internal virtual void Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        /// <summary>
        /// Base equality compares only DocumentAction; subclasses add their own fields and require
        /// the same subclass type.
        /// </summary>
        public override bool Equals(object? obj)
        {
            var c = obj as C1LinkTargetBase;
            return
                c != null &&
                object.Equals(DocumentAction, c.DocumentAction);
        }
        public override int GetHashCode()
        {
            return
                DocumentAction == null ? 0 : DocumentAction.GetHashCode();
        }

        /// <summary>
        /// Serializes to XML under root alias "LT", then base64-encodes it with a "CA:" prefix;
        /// Parse expects that same form.
        /// </summary>
        public string? Encode()
        {
            using (MemoryStream mstr = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(mstr, null))
                {
                    var ser = new Serializer();
                    ser.Serialize(writer, this, "LT", C1TypeNameEncodingMode.AssemblyName);
                    // Flush before the writer is disposed and before ToArray, so the stream holds
                    // the whole document.
                    writer.Flush();
                }
                return "CA:" + Convert.ToBase64String(mstr.ToArray());
            }
        }

        public static C1LinkTargetBase? Parse(string? s)
        {
            // Strings without the "CA:" prefix return null without any decode attempt.
            if (string.IsNullOrEmpty(s) || !s.StartsWith("CA:")) return null;
            try
            {
                XDocumentWrapper doc = XDocumentWrapper.FromBase64(s.Substring(3));
                Serializer ser = new Serializer();
                ser.Deserialize(doc.Root.GetFirstChild(), null);
                return ser.RootObject as C1LinkTargetBase;
            }
            catch { }
            return null;
        }

        // DocumentAction can be null.
        public virtual BeldaTorAction? DocumentAction { get { return null; } }

        internal class Serializer : C1Serializer
        {
#region ** fields

            private static TypeAliases s_Aliases;

#endregion

#region ** registeraliases

            /// <summary>
            /// Alias ids are fixed per type, so changing them makes previously encoded strings
            /// unreadable.
            /// </summary>
            static Serializer()
            {
                s_Aliases = new TypeAliases();
                s_Aliases.RegisterTypeAlias(typeof(C1LinkTarget), "LT", 1);
                s_Aliases.RegisterTypeAlias(typeof(C1LinkTargetPage), "LTP", 2);
                s_Aliases.RegisterTypeAlias(typeof(C1LinkTargetFile), "LTF", 3);
            }

#endregion

#region ** object model

            public Serializer()
            {
                Aliases = s_Aliases;
            }

#endregion

#region ** public methods

            /// <summary>
            /// Adds to the shared static alias table, so it affects every Serializer instance.
            /// </summary>
            public static void RegisterType(Type type, string alias, int id)
            {
                s_Aliases.RegisterTypeAlias(type, alias, id);
            }

#endregion            
        }
    #region ** IC1Serializable

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            Serialize(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            Deserialize(reader);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    #endregion
}

    public class C1LinkTarget : C1LinkTargetBase
    {
        private BeldaTorAction? _documentAction;
        private string? _bookmark;

        internal C1LinkTarget() { }

        public C1LinkTarget(BeldaTorAction? documentAction, string? bookmark)
        {
            _documentAction = documentAction;
            _bookmark = bookmark;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        public override bool Equals(object? obj)
        {
            var c = obj as C1LinkTarget;
            return
                c != null && 
                base.Equals(c) && 
                _bookmark == c._bookmark;
        }
        public override int GetHashCode()
        {
            return
                base.GetHashCode() ^
                (_bookmark == null ? 0 : _bookmark.GetHashCode());
        }

        public override BeldaTorAction? DocumentAction { get { return _documentAction; } }

        public string? Bookmark { get { return _bookmark; } }

        #region ** PropsTable

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTarget>
        {
            private const string c_DocumentAction = "DA";
            private const string c_Bookmark = "B";

            public PropsTable()
            {
                RegisterProp(c_DocumentAction,
                    (w, o) => { if (o._documentAction != null) w.WriteObject(c_DocumentAction, o._documentAction, false, true); },
                    (r, o) => { o._documentAction = (BeldaTorAction)r.ReadObject(null, null); }
                    );
                RegisterProp(c_Bookmark,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_Bookmark, o._bookmark),
                    (r, o) => o._bookmark = r.ReadString());
            }
        }

        #endregion
    }

#endif

    public class C1LinkTargetPage : C1LinkTargetBase
    {
        private BeldaTorAction? _documentAction;
        private int _pageIndex;
        private Rect _pageBounds;

        internal C1LinkTargetPage() { }

        public C1LinkTargetPage(BeldaTorAction? documentAction, int pageIndex, Rect pageBounds)
        {
            _documentAction = documentAction;
            _pageIndex = pageIndex;
            _pageBounds = pageBounds;
        }

#if NEWER_LINK_TARGETS
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
#endif

        public override bool Equals(object? obj)
        {
            var c = obj as C1LinkTargetPage;
            return
                c != null && 
                base.Equals(c) && 
                _pageIndex == c._pageIndex &&
                _pageBounds == c._pageBounds;
        }
        public override int GetHashCode()
        {
            // Combined with XOR, so equal objects always yield equal hashes, though collisions
            // between distinct targets are possible.
            return
                base.GetHashCode() ^
                _pageIndex ^
                _pageBounds.GetHashCode();
        }

        public override BeldaTorAction? DocumentAction { get { return _documentAction; } }

        public int PageIndex { get { return _pageIndex; } }

        public Rect PageBounds { get { return _pageBounds; } }


#if NEWER_LINK_TARGETS
        #region ** PropsTable

        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTargetPage>
        {
            /// <summary>
            /// Property keys are per type; "B" means page bounds here but bookmark in C1LinkTarget.
            /// </summary>
            private const string c_DocumentAction = "DA";
            private const string c_PageIndex = "P";
            private const string c_PageBounds = "B";

            public PropsTable()
            {
                RegisterProp(c_DocumentAction,
                    (w, o) => { if (o._documentAction != null) w.WriteObject(c_DocumentAction, o._documentAction, false, true); },
                    (r, o) => { o._documentAction = (BeldaTorAction)r.ReadObject(null, null); }
                    );
                RegisterProp(c_PageIndex,
                    (w, o) => w.WriteInt(c_PageIndex, o._pageIndex),
                    (r, o) => o._pageIndex = r.ReadInt());
                RegisterProp(c_PageBounds,
                    (w, o) => w.WriteRect(c_PageBounds, o._pageBounds),
                    (r, o) => o._pageBounds = r.ReadRect());
            }
        }

        #endregion
#endif
    }

}
