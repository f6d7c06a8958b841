using C1.Win.BeldaTor.Serialization;
using System;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Base class of document link targets which are referenced in a bookmark or document action strings.
    /// </summary>
    public abstract class C1LinkTargetBase : IC1Serializable
    {
		/// <summary>
		/// Typed base for per-class property tables, so each link target class registers its own
		/// serialized properties.
		/// </summary>
		internal abstract class PropsTable<T> : C1PropsTable<T> where T : C1LinkTargetBase
		{
		}

        internal abstract IC1PropsTable GetPropsTable();
		/// <summary>
		/// Serialization is driven entirely by the table from GetPropsTable, so a subclass adds
		/// properties there instead of overriding this.
		/// </summary>
		internal virtual void Serialize(C1WriterBase w)
		{
			GetPropsTable().Serialize(w, this);
		}
		internal virtual void Deserialize(C1ReaderBase r)
		{
			GetPropsTable().Deserialize(r, this);
		}

        /// <summary>
        /// The base compares only DocumentAction; subclasses add their own fields and first require
        /// the same concrete type.
        /// </summary>
        public override bool Equals(object obj)
        {
            C1LinkTargetBase t = obj as C1LinkTargetBase;
            return (t != null && object.Equals(DocumentAction, t.DocumentAction));
        }
        public override int GetHashCode()
        {
            // Matches Equals: equal targets share a DocumentAction and so a hash code, with 0 for
            // a null action.
            return DocumentAction == null ? 0 : DocumentAction.GetHashCode();
        }

		internal class TypesTable : C1Serializer
		{
			/// <summary>
			/// The aliases are shared by every TypesTable, so types registered through RegisterType
			/// apply to all later encodes and parses.
			/// </summary>
			private static TypeAliases _Aliases;
			static TypesTable()
			{
				_Aliases = new TypeAliases();
				// Aliases and numeric ids are written into encoded strings, so changing or reusing
				// one stops older strings from parsing.
				_Aliases.RegisterTypeAlias(typeof(C1LinkTarget), "LT", 1);
				_Aliases.RegisterTypeAlias(typeof(C1LinkTargetPage), "LTP", 2);
				_Aliases.RegisterTypeAlias(typeof(C1LinkTargetFile), "LTF", 3);
				_Aliases.RegisterTypeAlias(typeof(SSRSOpenReportAction), "SSRSORA", 4);
				_Aliases.RegisterTypeAlias(typeof(SSRSToggleItemAction), "SSRSTIA", 5);
				_Aliases.RegisterTypeAlias(typeof(SSRSSortAction), "SSRSSA", 6);
				_Aliases.RegisterTypeAlias(typeof(SSRSReportLocation), "SSRSRL", 7);
				_Aliases.RegisterTypeAlias(typeof(SSRSDrillthroughReportLocation), "SSRSDRL", 8);
				_Aliases.RegisterTypeAlias(typeof(SSRSSessionReportLocation), "SSRSSRL", 9);
			}
			/// <summary>
			/// Registers further link target types; both alias and id must differ from the nine
			/// registered above.
			/// </summary>
			public static void RegisterType(Type t, string alias, int id)
			{
				_Aliases.RegisterTypeAlias(t, alias, id);
			}

			public TypesTable()
			{
				this.Aliases = _Aliases;
			}
		}

		/// <summary>
		/// Encodes a link target.
		/// </summary>
		/// <returns></returns>
		public string Encode()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                using (var wr = System.Xml.XmlWriter.Create(stream, null))
                {
                    var typesTable = new TypesTable();
					// The root element is named "LT" and types are recorded by assembly name,
					// which Parse relies on to rebuild the object.
					typesTable.Serialize(wr, this, "LT", C1TypeNameEncodingMode.AssemblyName);
                    // The writer is flushed and disposed before the stream is read, so the buffer
                    // holds the complete XML.
                    wr.Flush();
                }
                // The "CA:" prefix marks an encoded target; Parse rejects any string without it.
                return "CA:" + Convert.ToBase64String(stream.ToArray());
            }
        }

		/// <summary>
		/// Parses an encoded link target.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static C1LinkTargetBase Parse(string s)
        {
            // Null, empty and unprefixed strings give null rather than an exception.
            if (string.IsNullOrEmpty(s) || s.StartsWith("CA:") == false)
                return null;
            try
            {
                // Skips the three-character "CA:" prefix before decoding the Base64 payload.
                var xdocument = XDocumentWrapper.FromBase64(s.Substring(3));
                var typesTable = new TypesTable();
                typesTable.Deserialize(xdocument.Root.GetFirstChild(), null);
                // Bad Base64, malformed XML or a root that is not a link target all give null.
                return typesTable.RootObject as C1LinkTargetBase;
            }
            catch { return null; }
        }

        /// <summary>
        /// Null in the base; subclasses that carry an action override this.
        /// </summary>
        public virtual BeldaTorAction DocumentAction { get { return null; } }

        void IC1Serializable.Serialize(C1.Win.BeldaTor.Serialization.C1WriterBase w)
        {
            Serialize(w);
        }
        void IC1Serializable.Deserialize(C1.Win.BeldaTor.Serialization.C1ReaderBase r)
        {
            Deserialize(r);
        }
        /// <summary>
        /// Left empty on purpose: properties are read through the props table in Deserialize.
        /// </summary>
        void IC1Serializable.ReadProp(C1.Win.BeldaTor.Serialization.C1ReaderBase r)
        {
        }
    }

    /// <summary>
    /// Document link target referenced in a bookmark or document action strings.
    /// </summary>
    public class C1LinkTarget : C1LinkTargetBase
    {
        private BeldaTorAction _DocAction;
        private string _Bookmark;

        /// <summary>
        /// Parameterless constructor for deserialization, which fills the fields from the props
        /// table.
        /// </summary>
        internal C1LinkTarget() { }

        /// <summary>
        /// Creates a new C1LinkTarget instance.
        /// </summary>
        /// <param name="documentAction">Link document action.</param>
        /// <param name="bookmark">Link bookmark.</param>
        public C1LinkTarget(BeldaTorAction documentAction, string bookmark) 
        {
            _DocAction = documentAction;
            _Bookmark = bookmark;
        }

        internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
        {
            return _props;
        }

        private static readonly PropsTable _props = new PropsTable();
        private class PropsTable : PropsTable<C1LinkTarget>
        {
            /// <summary>
            /// Property names are stored in encoded strings; renaming them breaks parsing of
            /// existing strings.
            /// </summary>
            const string _PN_DOCACTION = "DA";
            const string _PN_BOOKMARK = "B";
            public PropsTable()
            {
                RegisterProp(_PN_DOCACTION, delegate(C1WriterBase w, C1LinkTarget o)
                {
                    // A null action is omitted, so on parsing it stays null.
                    if (o._DocAction != null)
                        w.WriteObject(_PN_DOCACTION, o._DocAction, false, true);
                },
                delegate(C1ReaderBase r, C1LinkTarget o)
                {
                    o._DocAction = (BeldaTorAction)r.ReadObject(null, null);
                });
                RegisterProp(_PN_BOOKMARK, delegate(C1WriterBase w, C1LinkTarget o)
                {
                    // A null or empty bookmark is omitted, so an empty bookmark reads back as null
                    // and the round-tripped object is not Equal to the original.
                    w.WriteIfNotNullOrEmpty(_PN_BOOKMARK, o._Bookmark);
                },
                delegate(C1ReaderBase r, C1LinkTarget o)
                {
                    o._Bookmark = r.ReadString();
                });
            }
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            C1LinkTarget t = obj as C1LinkTarget;
            // Both the base check and the type test must pass, so a C1LinkTargetPage never equals
            // a C1LinkTarget.
            return (t != null && base.Equals(t) && _Bookmark == t._Bookmark);
        }
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            //unchecked never necessary
            return base.GetHashCode() ^ (_Bookmark == null ? 0 : _Bookmark.GetHashCode());
        }

        /// <summary>
        /// Gets a link document action.
        /// </summary>
        public override BeldaTorAction DocumentAction { get { return _DocAction; } }
        /// <summary>
        /// Gets a link bookmark.
        /// </summary>
        public string Bookmark { get { return _Bookmark; } }
    }
    /// <summary>
    /// Document link target referenced in a bookmark or document action strings.
    /// </summary>
	public class C1LinkTargetPage : C1LinkTargetBase
	{
		private BeldaTorAction _DocAction;
		private int _PageIndex;
		private Rect _PageBounds;

		internal C1LinkTargetPage() { }

		/// <summary>
		/// Creates a new C1LinkTargetPage instance.
		/// </summary>
		/// <param name="documentAction">Link document action.</param>
		/// <param name="pageIndex">Target page index.</param>
		/// <param name="pageBounds">Target page bounds.</param>
		public C1LinkTargetPage(BeldaTorAction documentAction, int pageIndex, Rect pageBounds)
		{
			_DocAction = documentAction;
			_PageIndex = pageIndex;
			_PageBounds = pageBounds;
		}

		internal override C1.Win.BeldaTor.Serialization.IC1PropsTable GetPropsTable()
		{
			return _props;
		}

		private static readonly PropsTable _props = new PropsTable();
		private class PropsTable : PropsTable<C1LinkTargetPage>
		{
			/// <summary>
			/// "B" means bounds here but bookmark in C1LinkTarget; each class has its own table, so
			/// the names do not clash.
			/// </summary>
			const string _PN_DOCACTION = "DA";
			const string _PN_PAGE = "P";
			const string _PN_PAGEBOUNDS = "B";
			public PropsTable()
			{
				RegisterProp(_PN_DOCACTION, delegate(C1WriterBase w, C1LinkTargetPage o)
				{
					if (o._DocAction != null)
						w.WriteObject(_PN_DOCACTION, o._DocAction, false, true);
				},
				delegate(C1ReaderBase r, C1LinkTargetPage o)
				{
					o._DocAction = (BeldaTorAction)r.ReadObject(null, null);
				});
				RegisterProp(_PN_PAGE, delegate(C1WriterBase w, C1LinkTargetPage o)
				{
					// Page index and bounds are always written, even when zero or empty, so they
					// round-trip exactly.
					w.WriteInt(_PN_PAGE, o._PageIndex);
				},
				delegate(C1ReaderBase r, C1LinkTargetPage o)
				{
					o._PageIndex = r.ReadInt();
				});
				RegisterProp(_PN_PAGEBOUNDS, delegate(C1WriterBase w, C1LinkTargetPage o)
				{
					w.WriteRect(_PN_PAGEBOUNDS, o._PageBounds);
				},
				delegate(C1ReaderBase r, C1LinkTargetPage o)
				{
					o._PageBounds = r.ReadRect();
				});
			}
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			C1LinkTargetPage t = obj as C1LinkTargetPage;
			// Page bounds are compared exactly, so bounds differing only in tiny fractions make
			// two targets unequal.
			return (t != null && base.Equals(t) && _PageIndex == t._PageIndex && _PageBounds == t._PageBounds);
		}
		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
		public override int GetHashCode()
		{
			//unchecked never necessary
			return base.GetHashCode() ^ _PageIndex ^ _PageBounds.GetHashCode();
		}

		/// <summary>
		/// Gets a link document action.
		/// </summary>
		public override BeldaTorAction DocumentAction { get { return _DocAction; } }
		/// <summary>
		/// Gets a target page index.
		/// </summary>
		public int PageIndex { get { return _PageIndex; } }
		/// <summary>
		/// Gets a target page bounds.
		/// </summary>
		public Rect PageBounds { get { return _PageBounds; } }
	}

}
