/*
 * Serializes an object graph to files, streams or strings while providing what concrete
 * serializers share: the abstract InternalSerialize does the writing, and every public Serialize
 * overload ends in Serialize(Stream, object, format), which records the format and resets the
 * progress count first. During writing, CheckSerializeProgress turns a running object count into
 * fractions passed to LongOperation handlers, measured either against ProgressMax or against
 * automatic steps. GetTypeName builds type names that leave system-assembly types unqualified, and
 * the nested Aliases class keeps locked maps between types, alias strings and numeric ids. Magic
 * keys form a separate per-instance map from type to string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.FenleVelClient
{
	#region SerializerBase

	internal abstract class SerializerBase
	{
    	protected SerializerBase()
		{
		}

        #region Fields

        /// <summary>
        /// Id 0 marks "no id": Aliases.RegisterTypeAlias never stores it in the id map, so any
        /// number of types may register with id 0 and GetTypeById(0) returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public const int c_NullTypeId = 0;

        /// <summary>
        /// Divisors used when ProgressMax is 0: the count is divided by the first step it does not
        /// exceed, e.g. 150 objects give 150/1000 = 0.15, and past 100000 the divisor becomes
        /// int.MaxValue.
        /// </summary>
        private static int[] c_AutoStep = new int[]
            {
                100,
                1000,
                10000,
                100000,
            };

		/// <summary>
		/// Names of assemblies whose types GetTypeName writes without an assembly part; keys are
		/// lower case because lookups lower-case the name first.
		/// </summary>
		private static readonly Dictionary<string, bool> s_systemAssemblyNames;

        private LongOperationEventHandler m_longOperation;

        // Version of the format that is saved.
        private C1FormatVersion m_formatVersion;

        // See Format property.
        private BeldaTorFormatEnum m_format;

		/// <summary>
		/// Types counted for progress; when null, every object passed to CheckSerializeProgress
		/// counts.
		/// </summary>
		private Type[] m_progressTypes;
        private int m_progressMax;
		private int m_progress;
        /// <summary>
        /// Fraction last reported in the ProgressMax &gt; 0 mode, used to throttle events.
        /// </summary>
        private double m_lastProgress;

        /// <summary>
        /// Per-instance map filled by RegisterMagicInfo; unlike Aliases, access to it takes no
        /// lock.
        /// </summary>
        private Dictionary<Type, string> m_magicKeys = new Dictionary<Type, string>();

        #endregion

        static SerializerBase()
		{
			s_systemAssemblyNames = new Dictionary<string, bool>();
			s_systemAssemblyNames.Add("mscorlib", true);
		}

		/// <summary>
		/// Accepts a converter only if it is non-null and not exactly one of the five general
		/// framework converters listed; subclasses of those pass because the check compares exact
		/// runtime types.
		/// </summary>
		internal static bool IsValidTypeConverter(TypeConverter typeConverter)
		{
			if (typeConverter == null)
				return false;

			Type typeConverterType = typeConverter.GetType();

			if (typeConverterType.Equals(typeof(TypeConverter)) ||
				typeConverterType.Equals(typeof(ComponentConverter)) ||
				typeConverterType.Equals(typeof(ExpandableObjectConverter)) ||
				typeConverterType.Equals(typeof(CollectionConverter)) ||
				typeConverterType.Equals(typeof(ArrayConverter)))
				return false;

			return true;
		}

		internal static string GetTypeName(Type type, bool assemblyQualified)
		{
			string assemblyName = null;
			// The caller's request is kept apart so generic arguments are qualified as asked even
			// when the outer type comes from a system assembly and loses its own assembly part.
			bool qualifyArguments = assemblyQualified;
			if (assemblyQualified)
			{
				assemblyName = type.Assembly.GetName().Name;
				if (s_systemAssemblyNames.ContainsKey(assemblyName.ToLower()))
					assemblyQualified = false;
			}

			// For Dictionary<string, Ns.Item> with qualification the result is
			// "System.Collections.Generic.Dictionary`2[[System.String][Ns.Item,ItemAssembly]]":
			// the outer type and System.String stay unqualified because they live in mscorlib, and
			// each argument gets its own brackets with no separator.
			if (type.IsGenericType)
			{
				// it's a generic type.


				var sb = new System.Text.StringBuilder();

                string typeName = type.FullName;
				// The FullName of a closed generic carries its arguments after the first '[', so
				// cutting there keeps only the name with its arity, e.g. "List`1".
				typeName = typeName.Substring(0, typeName.IndexOf('['));

				sb.Append(assemblyQualified ? typeName + "," + assemblyName : typeName);

				sb.Append('[');
				foreach (Type typeArgument in type.GetGenericArguments())
				{
					sb.Append('[');
					sb.Append(SerializerBase.GetTypeName(typeArgument, qualifyArguments));
					sb.Append(']');
				}
				sb.Append(']');

				return sb.ToString();
			}
			else
			{
				if (!assemblyQualified)
					return type.FullName;
				return type.FullName + "," + assemblyName;
			}
		}

		internal static string GetAssemblyQualifiedTypeName(Type type)
		{
			return GetTypeName(type, true);
		}

		/// <summary>
		/// Picks the format from the extension, case-insensitively: ".c1db" maps to C1db, ".c1dx"
		/// throws NotSupportedException, and a null or empty name or any other extension falls back
		/// to C1d.
		/// </summary>
		internal static BeldaTorFormatEnum GetFormat(string fileName)
		{
			if (string.IsNullOrEmpty(fileName)) return BeldaTorFormatEnum.C1d;
			string ext = Path.GetExtension(fileName).ToLower();
			switch (ext)
			{
				case ".c1dx":
					throw new NotSupportedException("C1DX is not supported by this build (SKIP_C1DX).");
                case ".c1db":
                    return BeldaTorFormatEnum.C1db;
			}

			return BeldaTorFormatEnum.C1d;
		}

        #region Progress

        private bool IsProgressType(object o)
		{
			foreach (Type type in m_progressTypes)
				if (type.IsInstanceOfType(o))
					return true;
			return false;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnLongOperation(double complete)
		{
			if (m_longOperation != null)
				m_longOperation(this, new LongOperationEventArgs(complete));
		}

        /// <summary>
        /// Meant to be called once per object while serializing; it does nothing without a
        /// LongOperation subscriber, and objects not matching ProgressTypes are not counted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void CheckSerializeProgress(object o)
		{
			if (m_longOperation == null)
				return;

			if (m_progressTypes != null)
				if (!IsProgressType(o))
					return;

			m_progress++;

			if (m_progressMax > 0)
			{
				// Counts beyond ProgressMax report nothing more, so the fraction reported in this
				// mode never exceeds 1.
				if (m_progress > m_progressMax)
					return;

				double progress = Convert.ToDouble(m_progress) / Convert.ToDouble(m_progressMax);

				// Events fire only when the fraction moved by more than 0.009 since the last
				// report, or exactly at the maximum; with ProgressMax 200 each object adds 0.005,
				// so reports come at objects 2, 4, 6 and so on, and at 200.
				if (Math.Abs(progress - m_lastProgress) > 0.009 || m_progress == m_progressMax)
				{
					OnLongOperation(progress);
					m_lastProgress = progress;
				}
			}
			else
			{
				// Without ProgressMax every counted object raises an event, measured against the
				// first step not below the count, so the fraction falls back when a step is
				// crossed: 100 gives 1.0, 101 gives 0.101.
				int i = 0;
				for (; i < c_AutoStep.Length; i++)
					if (m_progress <= c_AutoStep[i])
						break;

				int progressMax = (i < c_AutoStep.Length) ? c_AutoStep[i] : int.MaxValue;
                OnLongOperation(Convert.ToDouble(m_progress) / Convert.ToDouble(progressMax));
			}
		}

        internal bool TryGetMagicKey(Type type, out string magicKey)
        {
            return m_magicKeys.TryGetValue(type, out magicKey);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the type already has a key, so each type can
        /// be registered once per serializer.
        /// </summary>
        internal void RegisterMagicInfo(Type type, string magicKey)
        {
            m_magicKeys.Add(type, magicKey);
        }

        #endregion
        #region Type aliasing

        private Aliases m_aliases = new Aliases();

		internal TypeAlias GetAliasByType(Type type)
		{
			return m_aliases.GetAliasByType(type);
		}

		internal Type GetTypeByAlias(string alias)
		{
			return m_aliases.GetTypeByAlias(alias);
		}

		internal Type GetTypeById(int id)
		{
			return m_aliases.GetTypeById(id);
		}

        #endregion
        #region IC1Serializer Members

        #region Format

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BeldaTorFormatEnum Format
        {
            get { return m_format; }
        }

        #endregion

        #region FormatVersion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FormatVersion FormatVersion
        {
            get { return m_formatVersion; }
            internal set { m_formatVersion = value; }
        }

        #endregion
        #region ProgressMax

        /// <summary>
        /// Maximum progress value used to calculate how much document is processed.
        /// If you don't know exactly how much pages document have you can specify at approximatly by setting ProgressMax in LongOperation handler and 
        /// than choose dynamic progress step in range 0..1.
        /// If value of ProgressMax is 0 progress is caclulate dynamicaly based how many objects is serialized/deserialized now.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ProgressMax
        {
            get { return m_progressMax; }
            set { m_progressMax = value; }
        }

        #endregion
        #region ProgressType

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type[] ProgressTypes
        {
            get { return m_progressTypes; }
            set { m_progressTypes = value; }
        }

        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event LongOperationEventHandler LongOperation
        {
            add { m_longOperation += value; }
            remove { m_longOperation -= value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void RegisterTypeAlias(Type type, string alias, int id)
        {
            m_aliases.RegisterTypeAlias(type, alias, id);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTypeAliasValid(Type type, string alias, int id)
        {
            return m_aliases.IsTypeAliasValid(type, alias, id);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(Stream stream, object o, BeldaTorFormatEnum format)
        {
            // Both are set before InternalSerialize runs, so the implementation sees the chosen
            // format and a count that starts from 0.
            m_format = format;
            m_progress = 0;

            InternalSerialize(stream, o);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract void InternalSerialize(Stream stream, object o);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(string fileName, object o)
        {
            // The format follows the file extension, so an unrecognised extension writes C1d and
            // ".c1dx" throws before any file is created.
            Serialize(fileName, o, GetFormat(fileName));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(Stream stream, object o)
        {
            Serialize(stream, o, BeldaTorFormatEnum.C1d);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Serialize(string fileName, object o, BeldaTorFormatEnum format)
        {
            // FileMode.Create truncates an existing file; the using block closes the file even if
            // serialization throws.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                this.Serialize(stream, o, format);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SerializeToString(object o, BeldaTorFormatEnum format)
        {
            string buf = string.Empty;
            using (MemoryStream stream = new MemoryStream())
            {
                this.Serialize(stream, o, format);

                // Nothing written yields string.Empty; otherwise the bytes are decoded by
                // StreamReader, which honours a byte order mark and otherwise reads UTF-8.
                if (stream.Length > 0)
                {
                    stream.Position = 0;
                    StreamReader sr = new StreamReader(stream);
                    buf = sr.ReadToEnd();
                    sr.Close();
                }
            }

            return buf;
        }

        #endregion

        #region ** struct Alias

        internal struct Alias
        {
            public Type Type;
            public string Name;
            public int Id;

            public Alias(Type type, string name, int id)
            {
                Type = type;
                Name = name;
                Id = id;
            }
        }

        #endregion
        #region ** class TypeAlias

        /// <summary>
        /// Value stored per type by Aliases; ToString gives "alias:id", e.g. "Doc:5".
        /// </summary>
        internal class TypeAlias
		{
			private string m_alias;
			private int m_id;

			public TypeAlias(string alias, int id)
			{
				m_alias = alias;
				m_id = id;
			}

			public override string ToString()
			{
				return m_alias + ":" + m_id;
			}

			public string Alias
			{
				get { return m_alias; }
			}

			public int Id
			{
				get { return m_id; }
			}
		}

        #endregion
        #region ** class Aliases

        /// <summary>
        /// Keeps three dictionaries in step, alias to type, id to type and type to alias, and every
        /// member locks on the instance so registrations and lookups from different threads see a
        /// consistent set.
        /// </summary>
        internal class Aliases
		{
			private Dictionary<string, Type> m_aliasToTypeDictionary = new Dictionary<string, Type>();
			private Dictionary<int, Type> m_idToTypeDictionary = new Dictionary<int, Type>();
			private Dictionary<Type, TypeAlias> m_typeToAliasDictionary = new Dictionary<Type, TypeAlias>();

            #region RegisterTypeAlias

            public void RegisterTypeAlias(Type type, string alias, int id)
			{
				lock (this)
				{
					// All three checks run before any Add, so a rejected registration leaves the
					// maps unchanged; a type, an alias and a non-zero id can each be registered
					// once.
					if (m_aliasToTypeDictionary.ContainsKey(alias))
						throw new Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", alias, type));

					if (m_idToTypeDictionary.ContainsKey(id))
						throw new Exception(string.Format("Id [{0}] cannot be used for type [{1}], id is already used.", id, type));

					if (m_typeToAliasDictionary.ContainsKey(type))
						throw new Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", alias, type));

					m_aliasToTypeDictionary.Add(alias , type);
					if (id != c_NullTypeId)
						m_idToTypeDictionary.Add(id, type);
					m_typeToAliasDictionary.Add(type, new TypeAlias(alias, id));
				}
			}

            #endregion
            #region IsTypeAliasValid

            public bool IsTypeAliasValid(Type type, string alias, int id)
            {
                lock (this)
                {
                    // Mirrors the checks of RegisterTypeAlias, so true means registering the same
                    // arguments would not throw; id 0 always passes its check because it is never
                    // stored.
                    return !m_aliasToTypeDictionary.ContainsKey(alias) &&
                        !m_idToTypeDictionary.ContainsKey(id) &&
                        !m_typeToAliasDictionary.ContainsKey(type);
                }
            }

            #endregion

            #region GetAliasByType

            public TypeAlias GetAliasByType(Type type)
			{
				lock (this)
				{
					TypeAlias alias;
					// This lookup and the two below return null for an unregistered key instead of
					// throwing.
					if (m_typeToAliasDictionary.TryGetValue(type, out alias))
						return alias;
					else
						return null;
				}
			}

            #endregion
            #region GetTypeByAlias

            public Type GetTypeByAlias(string alias)
			{
				lock (this)
				{
					Type type;
					if (m_aliasToTypeDictionary.TryGetValue(alias, out type))
						return type;
					else
						return null;
				}
			}

            #endregion
            #region GetTypeById

            public Type GetTypeById(int id)
			{
				lock (this)
				{
					Type type;
					if (m_idToTypeDictionary.TryGetValue(id, out type))
						return type;
					else
						return null;
				}
			}

            #endregion
        }

        #endregion
    }

	#endregion
}
