/*
 * Serializes document content to streams, files or strings, and tracks progress and type aliases
 * while doing so. Every public save or serialize call runs through SerializeToStreamWithFormat,
 * which records the format, resets the item counter and hands off to the subclass's WriteContent.
 * While writing, the subclass calls ReportItem, which counts items that pass the optional type
 * filter and raises progress events from that count. Each serializer instance keeps its own alias
 * registry linking types to alias strings and numeric ids. The Pairs types hold string pairs as a
 * list. ObjectWriter writes each field as an integer tag followed by its value, built on abstract
 * primitive writes.
 */
namespace Reporting.Serialization {
    /// <summary>
    /// Subclasses supply only WriteContent. Format, item count, filter and aliases are per
    /// instance, so one instance running two serializations at once would share its counter and
    /// format.
    /// </summary>
    internal abstract class DocumentSerializer {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int DefaultZero = 0;
        /// <summary>
        /// Thresholds ReportItem uses when no total is set: the count is divided by the smallest
        /// threshold that is not below it.
        /// </summary>
        private static int[] progressSteps;
        /// <summary>
        /// Lowercase assembly names whose types are written without an assembly suffix. The static
        /// constructor puts "mscorlib" in it, and the shown code adds nothing else.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, bool> unqualifiedAssemblies;
        /// <summary>
        /// Multicast delegate built by AddProgressHandler and RemoveProgressHandler. While it is
        /// null, ReportItem returns at once and does not even count items.
        /// </summary>
        private ProgressEventHandler progressHandler;
        private FormatVersion settings;
        /// <summary>
        /// Set at the start of each SerializeToStreamWithFormat call, before WriteContent runs, so
        /// the subclass can read it through GetFormat.
        /// </summary>
        private C1.FenleVelClient.BeldaTorFormatEnum format;
        /// <summary>
        /// When non-null, only items that are an instance of at least one of these types advance
        /// the count. Null lets every item count.
        /// </summary>
        private System.Type[] filterTypes;
        /// <summary>
        /// Expected number of counted items. Zero or a negative value selects the threshold
        /// estimate in ReportItem. It keeps its value across serializations.
        /// </summary>
        private int totalItems;
        /// <summary>
        /// Items counted so far in the current serialization. SerializeToStreamWithFormat resets it
        /// to zero.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Last fraction sent to OnProgress when a total is known. It throttles events to changes
        /// larger than 0.009.
        /// </summary>
        private double lastProgress;
        /// <summary>
        /// Implemented by the subclass to write content to stream. It is called once per
        /// SerializeToStreamWithFormat call, after format is set and itemCount is reset.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected abstract void WriteContent(System.IO.Stream stream, object content);
        static DocumentSerializer() {
            progressSteps = new int[]{100, 1000, 10000, 100000};
            unqualifiedAssemblies = new System.Collections.Generic.Dictionary<string, bool>();
            // The key is lowercase because GetQualifiedTypeName lowercases the assembly name
            // before the lookup.
            unqualifiedAssemblies.Add("mscorlib", true);
        }
        /// <summary>
        /// Returns false for null and for a converter whose exact runtime type is one of the five
        /// framework converters listed. Type.Equals compares exact types, so a subclass of
        /// ExpandableObjectConverter counts as custom and returns true.
        /// </summary>
        internal static bool IsCustomConverter(System.ComponentModel.TypeConverter converter) {
            if (converter == null) {
                return false;
            }
            System.Type converterType = converter.GetType();
            if (converterType.Equals(typeof(System.ComponentModel.TypeConverter)) || converterType.Equals(typeof(System.ComponentModel.ComponentConverter)) || converterType.Equals(typeof(System.ComponentModel.ExpandableObjectConverter)) || converterType.Equals(typeof(System.ComponentModel.CollectionConverter)) || converterType.Equals(typeof(System.ComponentModel.ArrayConverter))) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds FullName, optionally followed by ",AssemblyName" with no space, and drops the
        /// suffix for assemblies listed in unqualifiedAssemblies. For a generic type it rebuilds
        /// the argument list recursively. For example, a type Foo.Bar in assembly Foo gives
        /// "Foo.Bar,Foo", and List&lt;Foo.Bar&gt; gives
        /// "System.Collections.Generic.List`1[[Foo.Bar,Foo]]" when List's assembly is mscorlib.
        /// </summary>
        internal static string GetQualifiedTypeName(System.Type type, bool includeAssembly) {
            string assemblyName = null;
            bool includeArgumentAssembly = includeAssembly;
            if (includeAssembly) {
                assemblyName = type.Assembly.GetName().Name;
                // ToLower makes the match case-insensitive, so "MSCorLib" is also treated as
                // unqualified.
                if (unqualifiedAssemblies.ContainsKey(assemblyName.ToLower())) {
                    includeAssembly = false;
                }
            }
            if (type.IsGenericType) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // A constructed generic FullName carries its arguments in brackets. Cutting at the
                // first '[' keeps only the "Namespace.Name`N" part, and the arguments are rebuilt
                // below.
                string typeName = type.FullName;
                typeName = typeName.Substring(0, typeName.IndexOf('['));
                builder.Append(includeAssembly ? typeName + "," + assemblyName : typeName);
                // The outer brackets hold the argument list, and each argument gets its own inner
                // pair, e.g. "[[A][B]]" for two arguments.
                builder.Append('[');
                foreach (System.Type argument in type.GetGenericArguments()) {
                    builder.Append('[');
                    // The flag passed down is the caller's original flag, so each argument
                    // makes its own mscorlib check.
                    builder.Append(GetQualifiedTypeName(argument, includeArgumentAssembly));
                    builder.Append(']');
                }
                builder.Append(']');
                return builder.ToString();
            }
            // Reached for non-generic types. The assembly name was cleared above if it is listed,
            // so an mscorlib type such as Int32 comes out as plain "System.Int32".
            if (!includeAssembly) {
                return type.FullName;
            }
            return type.FullName + "," + assemblyName;
        }
        /// <summary>
        /// Always asks for assembly qualification, so only types from the listed assemblies come
        /// back without a suffix.
        /// </summary>
        internal static string GetTypeName(System.Type type) {
            return GetQualifiedTypeName(type, true);
        }
        /// <summary>
        /// Chooses the format from the file extension. Null or empty names, names without an
        /// extension and unknown extensions give C1d. ".c1db" gives C1db. ".c1dx" throws
        /// NotSupportedException.
        /// </summary>
        internal static C1.FenleVelClient.BeldaTorFormatEnum FormatFromExtension(string fileName) {
            if (string.IsNullOrEmpty(fileName)) {
                return C1.FenleVelClient.BeldaTorFormatEnum.C1d;
            }
            // GetExtension returns the text from the last dot, or an empty string, which falls to
            // the default. Lowercasing lets ".C1DB" match.
            switch (System.IO.Path.GetExtension(fileName).ToLower()) {
            case ".c1dx":
                throw new System.NotSupportedException("C1DX is not supported by this build (SKIP_C1DX).");
            case ".c1db":
                return C1.FenleVelClient.BeldaTorFormatEnum.C1db;
            default:
                return C1.FenleVelClient.BeldaTorFormatEnum.C1d;
            }
        }
        /// <summary>
        /// True when the item is an instance of any filter type. An empty filter array matches
        /// nothing, so no item would be counted.
        /// </summary>
        private bool MatchesFilter(object item) {
            foreach (System.Type filterType in this.filterTypes) {
                if (filterType.IsInstanceOfType(item)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Raises the progress event with this serializer as sender and the fraction in its
        /// arguments. Subclasses may override it to change how progress is reported.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual void OnProgress(double progress) {
            if (progressHandler != null) {
                progressHandler.Invoke(this, new ProgressEventArgs(progress));
            }
        }
        /// <summary>
        /// Counts one item and may raise a progress event. Nothing is counted while no handler is
        /// attached, and items rejected by the filter do not advance itemCount. With a known total,
        /// an event fires only when the fraction has moved more than 0.009 since the last event, or
        /// when the last item is reached. Without a total, every counted item raises an event.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void ReportItem(object item) {
            if (progressHandler == null) {
                return;
            }
            if (this.filterTypes != null && !this.MatchesFilter(item)) {
                return;
            }
            this.itemCount++;
            // Items beyond totalItems still increment itemCount but raise no event, so progress
            // never goes above 1.0 in this mode.
            if (this.totalItems > 0) {
                if (this.itemCount > this.totalItems) {
                    return;
                }
                double progress = (double)this.itemCount / (double)this.totalItems;
                // Example: with totalItems 500, each item adds 0.002, so events fire at items 5,
                // 10, 15 and so on (0.01 > 0.009), and also at item 500 through the equality test.
                if (System.Math.Abs(progress - lastProgress) > 0.009 || this.itemCount == this.totalItems) {
                    this.OnProgress(progress);
                    lastProgress = progress;
                    return;
                }
            } else {
                // Finds the first threshold the count has not exceeded. For example, count 50
                // divides by 100 and gives 0.5, count 100 gives 1.0, and count 101 moves to 1000
                // and gives 0.101, so the reported value drops each time a threshold is crossed.
                int step = 0;
                for (; step < progressSteps.Length && this.itemCount > progressSteps[step]; step++) {
                }
                // Past the last threshold (100000), the count is divided by int.MaxValue, so the
                // reported fraction stays very close to zero.
                int limit = step >= progressSteps.Length ? int.MaxValue : progressSteps[step];
                this.OnProgress((double)this.itemCount / (double)limit);
            }
        }
        /// <summary>
        /// Uses the plain aliases dictionary, which is separate from aliasRegistry and has no lock.
        /// RegisterAlias uses Dictionary.Add, so registering the same type twice throws
        /// ArgumentException.
        /// </summary>
        internal bool TryGetAlias(System.Type type, out string alias) {
            return this.aliases.TryGetValue(type, out alias);
        }
        internal void RegisterAlias(System.Type type, string alias) {
            this.aliases.Add(type, alias);
        }
        /// <summary>
        /// Reads from aliasRegistry under its lock. Returns null when the type has no registered
        /// alias.
        /// </summary>
        internal DocumentSerializer.AliasInfo GetAliasInfo(System.Type type) {
            return aliasRegistry.FindInfo(type);
        }
        internal System.Type GetTypeByAlias(string alias) {
            return aliasRegistry.FindTypeByAlias(alias);
        }
        /// <summary>
        /// Id 0 is never stored by AliasRegistry.Add, so looking up 0 returns null.
        /// </summary>
        internal System.Type GetTypeById(int id) {
            return aliasRegistry.FindTypeById(id);
        }
        public C1.FenleVelClient.BeldaTorFormatEnum GetFormat() {
            return format;
        }
        public FormatVersion GetSettings() {
            return this.settings;
        }
        internal void SetSettings(FormatVersion value) {
            this.settings = value;
        }
        /// <summary>
        /// totalItems and filterTypes are not reset by the serialize methods. Set them before
        /// serializing, because they apply to every later call.
        /// </summary>
        public int GetTotalItems() {
            return this.totalItems;
        }
        public void SetTotalItems(int value) {
            this.totalItems = value;
        }
        public System.Type[] GetFilterTypes() {
            return this.filterTypes;
        }
        /// <summary>
        /// Stores the caller's array reference, so later changes to that array change which items
        /// ReportItem counts.
        /// </summary>
        public void SetFilterTypes(System.Type[] value) {
            this.filterTypes = value;
        }
        /// <summary>
        /// Delegate += and -= work when progressHandler is null, and removing a handler that was
        /// never added does nothing.
        /// </summary>
        public void AddProgressHandler(ProgressEventHandler handler) {
            progressHandler += handler;
        }
        public void RemoveProgressHandler(ProgressEventHandler handler) {
            progressHandler -= handler;
        }
        /// <summary>
        /// True only when the alias, the id and the type are all unused. Id 0 is never stored, so
        /// it always counts as free.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsAliasAvailable(System.Type type, string alias, int id) {
            return aliasRegistry.IsAvailable(type, alias, id);
        }
        /// <summary>
        /// Virtual so subclasses can hook registration. The registry throws if the alias, the id or
        /// the type is already taken.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void RegisterAliasWithId(System.Type type, string alias, int id) {
            aliasRegistry.Add(type, alias, id);
        }
        /// <summary>
        /// Shared path for every save and serialize call. The order is: record the format, reset
        /// the item counter, then write. WriteContent can therefore read GetFormat and report items
        /// from a count starting at zero.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SerializeToStreamWithFormat(System.IO.Stream stream, object content, C1.FenleVelClient.BeldaTorFormatEnum documentFormat) {
            format = documentFormat;
            // Without this reset, a second serialization on the same instance would keep counting
            // from the first, and with a known total would hit the past-total cutoff early.
            this.itemCount = 0;
            this.WriteContent(stream, content);
        }
        /// <summary>
        /// The format comes from the extension. A ".c1dx" name throws before the FileStream is
        /// opened, so no file is created or truncated in that case.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SaveToFile(string fileName, object content) {
            this.SaveToFileWithFormat(fileName, content, FormatFromExtension(fileName));
        }
        /// <summary>
        /// Always writes in C1d format, whatever the target would suggest.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SerializeToStream(System.IO.Stream stream, object content) {
            this.SerializeToStreamWithFormat(stream, content, C1.FenleVelClient.BeldaTorFormatEnum.C1d);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SaveToFileWithFormat(string fileName, object content, C1.FenleVelClient.BeldaTorFormatEnum documentFormat) {
            // FileMode.Create replaces any existing file. The using block closes the file even
            // when WriteContent throws, which can leave a partly written file behind.
            using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
                this.SerializeToStreamWithFormat((System.IO.Stream)file, content, documentFormat);
            }
        }
        /// <summary>
        /// Serializes into memory and decodes the bytes with StreamReader's default UTF-8 reading,
        /// which detects a byte order mark. An empty result stays string.Empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string SerializeToString(object content, C1.FenleVelClient.BeldaTorFormatEnum documentFormat) {
            string result = string.Empty;
            using (System.IO.MemoryStream buffer = new System.IO.MemoryStream()) {
                this.SerializeToStreamWithFormat((System.IO.Stream)buffer, content, documentFormat);
                if (buffer.Length > 0L) {
                    // Rewinds the buffer before reading, because writing leaves the position at
                    // the end.
                    buffer.Position = 0L;
                    System.IO.StreamReader reader = new System.IO.StreamReader((System.IO.Stream)buffer);
                    result = reader.ReadToEnd();
                    reader.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Per-instance registry of alias and id mappings. It is separate from the aliases
        /// dictionary below, and the two are not kept in sync.
        /// </summary>
        private DocumentSerializer.AliasRegistry aliasRegistry = new DocumentSerializer.AliasRegistry();
        private System.Collections.Generic.Dictionary<System.Type, string> aliases = new System.Collections.Generic.Dictionary<System.Type, string>();
        protected DocumentSerializer() {
        }
        /// <summary>
        /// Groups a type, an alias and an id. As a struct with public fields, each copy can be
        /// changed on its own.
        /// </summary>
        internal struct AliasEntry {
            public System.Type TargetType;
            public string Alias;
            public int Id;
            public AliasEntry(System.Type targetType, string alias, int id) {
                this.TargetType = targetType;
                this.Alias = alias;
                this.Id = id;
            }
        }
        /// <summary>
        /// Alias and id recorded for one registered type. They are set only by the constructor.
        /// </summary>
        internal class AliasInfo {
            private string alias;
            private int id;
            public AliasInfo(string alias, int id) {
                this.alias = alias;
                this.id = id;
            }
            /// <summary>
            /// Formats as alias and id joined by a colon, e.g. "Cell:7".
            /// </summary>
            public override string ToString() {
                return string.Concat((object)alias, (object)":", (object)id);
            }
            public string GetAlias() {
                return alias;
            }
            public int GetId() {
                return id;
            }
        }
        /// <summary>
        /// Keeps three dictionaries in step: alias to type, id to type, and type to its AliasInfo.
        /// Every method locks the registry instance, so lookups and registrations from different
        /// threads do not interleave.
        /// </summary>
        internal class AliasRegistry {
            public void Add(System.Type type, string alias, int id) {
                // Monitor.Enter and Exit in try/finally behave like lock(this). The lock is
                // released even when one of the exceptions below is thrown.
                DocumentSerializer.AliasRegistry syncRoot = this;
                System.Threading.Monitor.Enter((object)syncRoot);
                try {
                    // All three conflict checks run before any dictionary is changed, so a
                    // rejected registration leaves the registry as it was.
                    if (typesByAlias.ContainsKey(alias)) {
                        throw new System.Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", (object)alias, (object)type));
                    }
                    if (typesById.ContainsKey(id)) {
                        throw new System.Exception(string.Format("Id [{0}] cannot be used for type [{1}], id is already used.", (object)id, (object)type));
                    }
                    if (this.infoByType.ContainsKey(type)) {
                        throw new System.Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", (object)alias, (object)type));
                    }
                    typesByAlias.Add(alias, type);
                    // Zero means "no id". Such types are reachable by alias and type only, and any
                    // number of them can share id 0.
                    if (id != 0) {
                        typesById.Add(id, type);
                    }
                    this.infoByType.Add(type, new DocumentSerializer.AliasInfo(alias, id));
                } finally {
                    System.Threading.Monitor.Exit((object)syncRoot);
                }
            }
            /// <summary>
            /// The result holds only at the moment of the call. Another thread may register in
            /// between, so Add still re-checks and may throw.
            /// </summary>
            public bool IsAvailable(System.Type type, string alias, int id) {
                DocumentSerializer.AliasRegistry syncRoot = this;
                System.Threading.Monitor.Enter((object)syncRoot);
                try {
                    return !typesByAlias.ContainsKey(alias) && !typesById.ContainsKey(id) && !this.infoByType.ContainsKey(type);
                } finally {
                    System.Threading.Monitor.Exit((object)syncRoot);
                }
            }
            /// <summary>
            /// Returns null instead of throwing when the type has no alias.
            /// </summary>
            public DocumentSerializer.AliasInfo FindInfo(System.Type type) {
                DocumentSerializer.AliasRegistry syncRoot = this;
                System.Threading.Monitor.Enter((object)syncRoot);
                try {
                    DocumentSerializer.AliasInfo info;
                    if (this.infoByType.TryGetValue(type, out info)) {
                        return info;
                    }
                    return null;
                } finally {
                    System.Threading.Monitor.Exit((object)syncRoot);
                }
            }
            /// <summary>
            /// Returns null for an unknown alias. A null alias makes the dictionary throw
            /// ArgumentNullException.
            /// </summary>
            public System.Type FindTypeByAlias(string alias) {
                DocumentSerializer.AliasRegistry syncRoot = this;
                System.Threading.Monitor.Enter((object)syncRoot);
                try {
                    System.Type type;
                    if (typesByAlias.TryGetValue(alias, out type)) {
                        return type;
                    }
                    return null;
                } finally {
                    System.Threading.Monitor.Exit((object)syncRoot);
                }
            }
            public System.Type FindTypeById(int id) {
                DocumentSerializer.AliasRegistry syncRoot = this;
                System.Threading.Monitor.Enter((object)syncRoot);
                try {
                    System.Type type;
                    if (typesById.TryGetValue(id, out type)) {
                        return type;
                    }
                    return null;
                } finally {
                    System.Threading.Monitor.Exit((object)syncRoot);
                }
            }
            /// <summary>
            /// Alias strings are compared case-sensitively, with the dictionary's default comparer.
            /// </summary>
            private System.Collections.Generic.Dictionary<string, System.Type> typesByAlias = new System.Collections.Generic.Dictionary<string, System.Type>();
            /// <summary>
            /// Holds only non-zero ids (see Add).
            /// </summary>
            private System.Collections.Generic.Dictionary<int, System.Type> typesById = new System.Collections.Generic.Dictionary<int, System.Type>();
            private System.Collections.Generic.Dictionary<System.Type, DocumentSerializer.AliasInfo> infoByType = new System.Collections.Generic.Dictionary<System.Type, DocumentSerializer.AliasInfo>();
            public AliasRegistry() {
            }
        }
    }
}
namespace Reporting.Serialization.Pairs {
    /// <summary>
    /// List form of a string dictionary, one KeyValueEntry per pair, with conversion in both
    /// directions.
    /// </summary>
    [ClassOptions(true)]
    internal class PairList : System.Collections.Generic.List<KeyValueEntry> {
        public PairList() {
        }
        /// <summary>
        /// Entries follow the dictionary's enumeration order.
        /// </summary>
        public PairList(System.Collections.Generic.Dictionary<string, string> values) {
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in values) {
                Add(new KeyValueEntry(pair.Key, pair.Value));
            }
        }
        /// <summary>
        /// Clears target first, then adds each entry. A duplicate or null key in the list makes
        /// Dictionary.Add throw, leaving target cleared and only partly filled.
        /// </summary>
        public void CopyToDictionary(System.Collections.Generic.Dictionary<string, string> target) {
            target.Clear();
            foreach (KeyValueEntry entry in this) {
                target.Add(entry.GetKey(), entry.GetValue());
            }
        }
    }
    /// <summary>
    /// One string key and value pair, stored as private fields with accessor methods.
    /// </summary>
    [ClassOptions(true)]
    internal class KeyValueEntry {
        /// <summary>
        /// The XmlAttribute markings name the two fields "Key" and "Value".
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Key")]
        private string key;
        [System.Xml.Serialization.XmlAttribute("Value")]
        private string value;
        /// <summary>
        /// Leaves key and value null until the setters are called.
        /// </summary>
        public KeyValueEntry() {
        }
        public KeyValueEntry(string key, string value) {
            this.key = key;
            this.value = value;
        }
        public string GetKey() {
            return key;
        }
        public void SetKey(string newKey) {
            key = newKey;
        }
        public string GetValue() {
            return value;
        }
        public void SetValue(string newValue) {
            value = newValue;
        }
    }
}
namespace App.Serialization {
    /// <summary>
    /// Abstract pair of hooks for values handled outside the built-in writes. One side takes an
    /// ObjectWriter and a value, and the other takes a reader, a type and a tag.
    /// </summary>
    internal abstract class ValueVisitor {
        public abstract void VisitWriter(ObjectWriter writer, object value, bool flag);
        /// <summary>
        /// Receives the value by ref, so an implementation can replace it.
        /// </summary>
        public abstract void VisitValue(ReaderBase reader, System.Type type, int tag, ref object value);
        protected ValueVisitor() {
        }
    }
    /// <summary>
    /// Holds the output stream and the serializer context shared by concrete writers.
    /// </summary>
    internal abstract class StreamWriterBase : System.IDisposable {
        /// <summary>
        /// Field tag values, written as an int ahead of each field value. From Tag17 on, each
        /// constant holds its name suffix plus one (Tag17 is 18), so always use the constant rather
        /// than the suffix.
        /// </summary>
        protected const int Tag01 = 1;
        protected const int Tag02 = 2;
        protected const int Tag03 = 3;
        protected const int Tag04 = 4;
        protected const int Tag05 = 5;
        protected const int Tag06 = 6;
        protected const int Tag07 = 7;
        protected const int Tag08 = 8;
        protected const int Tag09 = 9;
        protected const int Tag10 = 10;
        protected const int Tag11 = 11;
        protected const int Tag12 = 12;
        protected const int Tag13 = 13;
        protected const int Tag14 = 14;
        protected const int Tag15 = 15;
        protected const int Tag16 = 16;
        protected const int Tag17 = 18;
        protected const int Tag18 = 19;
        protected const int Tag19 = 20;
        protected const int Tag20 = 21;
        protected const int Tag21 = 22;
        protected const int Tag22 = 23;
        protected const int Tag23 = 24;
        protected const int Tag24 = 25;
        protected const int Tag25 = 26;
        protected const int Tag26 = 27;
        protected const int Tag27 = 28;
        protected const int Tag28 = 29;
        protected const int Tag29 = 30;
        protected const int Tag30 = 31;
        protected const int Tag31 = 32;
        protected const int Tag32 = 33;
        protected const int Tag33 = 34;
        protected const int Tag34 = 35;
        protected const int Tag35 = 36;
        protected const int Tag36 = 37;
        protected const int Tag37 = 38;
        protected const int Tag38 = 39;
        protected const int Tag39 = 40;
        protected const int Tag40 = 41;
        protected const int Tag41 = 42;
        protected const int Tag42 = 43;
        protected const int Tag43 = 44;
        protected const int Tag44 = 45;
        protected const int Tag45 = 46;
        protected const int Tag46 = 47;
        protected const int Tag47 = 48;
        protected const int Tag48 = 49;
        protected const int Tag49 = 50;
        protected const int Tag50 = 51;
        protected const int Tag51 = 52;
        protected const int Tag52 = 53;
        protected const int Tag53 = 54;
        /// <summary>
        /// Kind06 starts again at 1, so the values 1 to 5 each belong to two constants and a value
        /// alone does not tell which group it came from.
        /// </summary>
        protected const int Kind01 = 1;
        protected const int Kind02 = 2;
        protected const int Kind03 = 3;
        protected const int Kind04 = 4;
        protected const int Kind05 = 5;
        protected const int Kind06 = 1;
        protected const int Kind07 = 2;
        protected const int Kind08 = 3;
        protected const int Kind09 = 4;
        protected const int Kind10 = 5;
        protected const int Kind11 = 6;
        protected const int Kind12 = 7;
        protected const int Kind13 = 8;
        protected const int Kind14 = 9;
        protected const int Kind15 = 10;
        protected const int Kind16 = 11;
        protected const int Kind17 = 12;
        protected const int Kind18 = 13;
        protected const int Kind19 = 14;
        /// <summary>
        /// Given at construction. This class never closes it, because Dispose is empty.
        /// </summary>
        private System.IO.Stream stream;
        /// <summary>
        /// Null until SetContext is called, because the constructor takes only the stream.
        /// </summary>
        private DocumentSerializer context;
        public StreamWriterBase(System.IO.Stream stream) {
            this.stream = stream;
        }
        /// <summary>
        /// Does nothing here and leaves the stream open. Subclasses override it to release their
        /// own resources.
        /// </summary>
        public virtual void Dispose() {
        }
        public System.IO.Stream GetStream() {
            return stream;
        }
        public DocumentSerializer GetContext() {
            return context;
        }
        public void SetContext(DocumentSerializer value) {
            context = value;
        }
    }
    /// <summary>
    /// Adds tagged field writes on top of abstract primitive writes. Most primitives are overloads
    /// named SetContext, so the static type of the argument picks the encoding. For example,
    /// SetContext(0) and SetContext(0d) write different values.
    /// </summary>
    internal abstract class ObjectWriter : StreamWriterBase {
        public abstract void WriteObject(object value, bool flag);
        public abstract void SetContext(int value);
        /// <summary>
        /// A second long encoding, separate from SetContext(long). WriteField2 uses it, and
        /// WriteField(int, long) does not.
        /// </summary>
        public abstract void WriteInt64Raw(long value);
        public abstract void SetContext(string value);
        public abstract void SetContext(bool value);
        public abstract void SetContext(long value);
        public abstract void SetContext(double value);
        public abstract void SetContext(byte value);
        public abstract void SetContext(short value);
        public abstract void SetContext(uint value);
        public abstract void SetContext(ushort value);
        public abstract void SetContext(ulong value);
        public abstract void SetContext(float value);
        public abstract void SetContext(decimal value);
        public abstract void SetContext(System.Drawing.Color value);
        public abstract void SetContext(System.DateTime value);
        public abstract void SetContext(System.Type value);
        public abstract void SetContext(char value);
        public abstract void SetContext(System.IO.Stream value);
        /// <summary>
        /// Generic write for ILayoutChangeTarget values. The array overload further down calls it
        /// once per element.
        /// </summary>
        public abstract void SetContext<T>(T value) where T : ILayoutChangeTarget;
        public abstract void WriteSerializable(ILayoutChangeTarget value, bool flag1, bool flag2);
        public abstract void WriteVisited(object value, ValueVisitor visitor, bool flag1, bool flag2, bool flag3);
        public abstract void WriteObjectFlags(object value, bool flag1, bool flag2);
        public abstract void SetContext(object value);
        public abstract void SetContext(System.Drawing.Image value);
        public abstract void SetContext(System.Drawing.Icon value);
        public abstract void SetContext(C1.FenleVelClient.LengthBase value);
        public ObjectWriter(System.IO.Stream stream) : base(stream) {
        }
        /// <summary>
        /// Every WriteField writes the tag through SetContext(int), then the value. The IfNotNull,
        /// IfChanged and IfNotEmpty variants write nothing, not even the tag, when they skip.
        /// </summary>
        public void WriteField(int tag, System.Drawing.Image value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfNotNull(int tag, System.Drawing.Image value) {
            if (value != null) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, System.Drawing.Icon value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfNotNull(int tag, System.Drawing.Icon value) {
            if (value != null) {
                this.WriteField(tag, value);
            }
        }
        /// <summary>
        /// Stores the encoding as its CodePage int. A null encoding throws NullReferenceException.
        /// </summary>
        public void WriteField(int tag, System.Text.Encoding value) {
            this.SetContext(tag);
            this.SetContext(value.CodePage);
        }
        public void WriteField(int tag, int value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        /// <summary>
        /// Skips the field when it equals the default, so an unchanged field leaves no tag in the
        /// stream.
        /// </summary>
        public void WriteFieldIfChanged(int tag, int value, int defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        /// <summary>
        /// Same tag-first layout as WriteField(int, long), but the value goes through
        /// WriteInt64Raw. The two overloads produce different encodings for the same number.
        /// </summary>
        public void WriteField2(int tag, long value) {
            this.SetContext(tag);
            this.WriteInt64Raw(value);
        }
        public void WriteField(int tag, string value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfNotEmpty(int tag, string value) {
            if (!string.IsNullOrEmpty(value)) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, bool value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, bool value, bool defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, long value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, long value, long defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, double value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        /// <summary>
        /// Uses !=, so a NaN value is always written, even when the default is also NaN, because
        /// NaN never compares equal.
        /// </summary>
        public void WriteFieldIfChanged(int tag, double value, double defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, byte value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, byte value, byte defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, short value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField(int tag, uint value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField(int tag, ushort value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField(int tag, ulong value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, ulong value, ulong defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, float value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, float value, float defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, decimal value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, decimal value, decimal defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, System.Drawing.Color value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        /// <summary>
        /// Equality is decided by ColorComparer.AreEqual rather than the Color == operator.
        /// </summary>
        public void WriteFieldIfChanged(int tag, System.Drawing.Color value, System.Drawing.Color defaultValue) {
            if (!global::Reporting.Serialization.ColorComparer.AreEqual(value, defaultValue)) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, System.DateTime value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, System.DateTime value, System.DateTime defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, System.Type value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfNotNull(int tag, System.Type value) {
            // The cast to object makes this a plain reference null check rather than a call to
            // Type's equality operator.
            if ((object)value != null) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, char value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfChanged(int tag, char value, char defaultValue) {
            if (value != defaultValue) {
                this.WriteField(tag, value);
            }
        }
        public void WriteField(int tag, System.IO.Stream value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField<T>(int tag, T value) where T : ILayoutChangeTarget {
            this.SetContext(tag);
            this.SetContext<T>(value);
        }
        /// <summary>
        /// Calls Equals on value, so when T is a reference type value must not be null. A struct
        /// default is boxed for the comparison.
        /// </summary>
        public void WriteFieldIfChanged<T>(int tag, T value, T defaultValue) where T : ILayoutChangeTarget {
            if (!value.Equals((object)defaultValue)) {
                this.WriteField<T>(tag, value);
            }
        }
        /// <summary>
        /// Writes the value through WriteSerializable, passing both flags on unchanged.
        /// </summary>
        public void WriteField(int tag, ILayoutChangeTarget value, bool flag1, bool flag2) {
            this.SetContext(tag);
            this.WriteSerializable(value, flag1, flag2);
        }
        public void WriteFieldIfNotNull(int tag, ILayoutChangeTarget value, bool flag1, bool flag2) {
            if (value != null) {
                this.WriteField(tag, value, flag1, flag2);
            }
        }
        public void WriteField(int tag, object value, ValueVisitor visitor, bool flag1, bool flag2, bool flag3) {
            this.SetContext(tag);
            this.WriteVisited(value, visitor, flag1, flag2, flag3);
        }
        public void WriteFieldIfNotNull(int tag, object value, ValueVisitor visitor, bool flag1, bool flag2, bool flag3) {
            if (value != null) {
                this.WriteField(tag, value, visitor, flag1, flag2, flag3);
            }
        }
        /// <summary>
        /// Object values take one of two paths: this one writes through WriteObjectFlags with
        /// flags, while WriteFieldIfNotNull(int, object) below uses SetContext(object).
        /// </summary>
        public void WriteField(int tag, object value, bool flag1, bool flag2) {
            this.SetContext(tag);
            this.WriteObjectFlags(value, flag1, flag2);
        }
        public void WriteFieldIfNotNull(int tag, object value, bool flag1, bool flag2) {
            if (value != null) {
                this.WriteField(tag, value, flag1, flag2);
            }
        }
        public void WriteFieldIfNotNull(int tag, object value) {
            if (value != null) {
                this.SetContext(tag);
                this.SetContext(value);
            }
        }
        /// <summary>
        /// Writes the tag, then the element count, then each element through SetContext&lt;T&gt;.
        /// </summary>
        public void WriteField<T>(int tag, T[] values) where T : ILayoutChangeTarget {
            this.SetContext(tag);
            this.SetContext<T>(values);
        }
        /// <summary>
        /// Null and empty arrays are both skipped. Otherwise WriteArray writes the count, then each
        /// element through WriteObjectFlags.
        /// </summary>
        public void WriteFieldIfNotEmpty(int tag, object[] values, bool flag1, bool flag2) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.WriteArray(values, flag1, flag2);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, int[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, string[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, System.Collections.Generic.Dictionary<string, string> values) {
            if (values != null && values.Count > 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, float[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, double[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteField(int tag, System.Drawing.Color[] values) {
            this.SetContext(tag);
            this.SetContext(values);
        }
        public void WriteField(int tag, System.Drawing.RectangleF value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField(int tag, System.Drawing.PointF value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteField(int tag, System.Drawing.Rectangle value) {
            this.SetContext(tag);
            this.SetContext(value);
        }
        public void WriteFieldIfNotEmpty(int tag, byte[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, char[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        /// <summary>
        /// Writes a non-empty list through the visitor path, with flag passed as flag1 and the
        /// other two flags false.
        /// </summary>
        public void WriteFieldIfNotEmpty(int tag, System.Collections.IList list, ValueVisitor visitor, bool flag) {
            if (list != null && list.Count > 0) {
                this.WriteField(tag, (object)list, visitor, flag, false, false);
            }
        }
        /// <summary>
        /// Writes a style only when it is non-null and ShouldSerialize returns true, as a
        /// serializable value with flag1 true and flag2 false.
        /// </summary>
        public void WriteFieldIfSerializable(int tag, C1.FenleVelClient.Style style) {
            if (style != null && style.ShouldSerialize()) {
                this.WriteField(tag, (ILayoutChangeTarget)style, true, false);
            }
        }
        public void WriteFieldIfNotEmpty(int tag, System.Drawing.Rectangle[] values) {
            if (values != null && values.Length != 0) {
                this.SetContext(tag);
                this.SetContext(values);
            }
        }
        /// <summary>
        /// Each array overload writes a count followed by its elements. A null array writes count
        /// 0, the same as an empty array, so the two cannot be told apart in the stream.
        /// </summary>
        public void SetContext<T>(T[] values) where T : ILayoutChangeTarget {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            foreach (T item in values) {
                this.SetContext<T>(item);
            }
        }
        /// <summary>
        /// Same count-then-elements layout, with each element written through WriteObjectFlags
        /// using both flags.
        /// </summary>
        public void WriteArray(object[] values, bool flag1, bool flag2) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.WriteObjectFlags(values[index], flag1, flag2);
            }
        }
        public void SetContext(int[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        public void SetContext(string[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        /// <summary>
        /// Writes the count, then key and value strings alternately, in the dictionary's
        /// enumeration order.
        /// </summary>
        public void SetContext(System.Collections.Generic.Dictionary<string, string> values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Count);
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in values) {
                this.SetContext(pair.Key);
                this.SetContext(pair.Value);
            }
        }
        public void SetContext(float[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        public void SetContext(double[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        public void SetContext(System.Drawing.Color[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        /// <summary>
        /// Always writes six floats with a count prefix. A null matrix writes six zeros, so both
        /// cases have the same layout.
        /// </summary>
        public void SetContext(System.Drawing.Drawing2D.Matrix matrix) {
            if (matrix == null) {
                this.SetContext(emptyMatrixElements);
                return;
            }
            this.SetContext(matrix.Elements);
        }
        /// <summary>
        /// Writes four floats: X, Y, Width, Height.
        /// </summary>
        public void SetContext(System.Drawing.RectangleF value) {
            this.SetContext(value.X);
            this.SetContext(value.Y);
            this.SetContext(value.Width);
            this.SetContext(value.Height);
        }
        public void SetContext(System.Drawing.PointF value) {
            this.SetContext(value.X);
            this.SetContext(value.Y);
        }
        /// <summary>
        /// Same order as the RectangleF overload, but as four ints.
        /// </summary>
        public void SetContext(System.Drawing.Rectangle value) {
            this.SetContext(value.X);
            this.SetContext(value.Y);
            this.SetContext(value.Width);
            this.SetContext(value.Height);
        }
        public void SetContext(byte[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        public void SetContext(char[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        /// <summary>
        /// Writes four doubles (0d), not the four floats that SetContext(RectangleF) writes or the
        /// four ints that SetContext(Rectangle) writes.
        /// </summary>
        public void WriteZeroRectangle() {
            this.SetContext(0d);
            this.SetContext(0d);
            this.SetContext(0d);
            this.SetContext(0d);
        }
        /// <summary>
        /// Produces the same output as WriteZeroRectangle: four double zeros.
        /// </summary>
        public void WriteZeroBounds() {
            this.SetContext(0d);
            this.SetContext(0d);
            this.SetContext(0d);
            this.SetContext(0d);
        }
        /// <summary>
        /// Two double zeros, in the same order as a point's X and Y.
        /// </summary>
        public void WriteZeroPoint() {
            this.SetContext(0d);
            this.SetContext(0d);
        }
        public void SetContext(System.Drawing.Rectangle[] values) {
            if (values == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext(values.Length);
            for (int index = 0; index < values.Length; index++) {
                this.SetContext(values[index]);
            }
        }
        /// <summary>
        /// Six zero floats, one for each element Matrix.Elements returns. SetContext(Matrix) writes
        /// them in place of a null matrix.
        /// </summary>
        private static readonly float[] emptyMatrixElements = new float[6];
    }
}
