/*
 * Abstract base for render objects that hold text. Derived types report HasText and TextLength,
 * while this class keeps an optional list of tab positions. The list is created on first access
 * through TabPositions. Serialization writes the list under its own property id, reads it back
 * under the same id, and passes every other id to the base class. It also changes the defaults:
 * width follows the parent width, vertical splitting is allowed when needed, and one extra flag
 * bit is set.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Base class for render objects containing text.
	/// </summary>
    [DoNotObfuscateType]
	internal abstract class RenderTextBase : RenderObject 
    {
		// serializable fields
		private TabPositionCollection	_tabPositions;

		// serializable property values
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
		/// <summary>
		/// The derived RenderParagraph starts its own ids at 2001, so its content id does not
		/// collide with this one.
		/// </summary>
		private const int c_pidTabPositions = c_pidFirst;

        /// <summary>
        /// Indicates whether object has some text.
        /// </summary>
        public abstract bool HasText
        {
            get;
        }

        /// <summary>
        /// Indicates length of text.
        /// </summary>
        public abstract int TextLength
        {
            get;
        }
		
		#region constructors
		/// <summary>
		/// Passing a null document lets the object be built outside any document.
		/// </summary>
		public RenderTextBase() : this((C1PrintDocument) null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderTextBase(C1PrintDocument document) : base(document)
        {
        }
        #endregion
		
		#region Serialization

        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Passes the field rather than TabPositions, so serializing never creates an empty
            // list just to write it.
            writer.WriteListPropIfNotEmpty(c_pidTabPositions, _tabPositions, NativeSerialization.ListItemsNoReferencedSerializer.Instance, false);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            int pid = reader.PropId;
            if (pid == c_pidTabPositions)
            {
                // The field is replaced by whatever instance ReadObject returns, whether or not a
                // list existed before.
                _tabPositions = (TabPositionCollection)reader.ReadObject(_tabPositions, NativeSerialization.ListItemsNoReferencedSerializer.Instance, typeof(TabPositionCollection));
            }
            else
            {
                base.NS_DeserializeProp(reader);
            }
        }

        [DoNotObfuscate]
        protected bool ShouldSerializeTabPositions()
        {
            // Reads HasTabPositions instead of the getter, so checking does not allocate a list. A
            // null or empty list is skipped.
            return HasTabPositions;
        }
		#endregion

        #region base class overrides

        [EditorBrowsable(EditorBrowsableState.Never)] 
        protected override int GetDefaultFlags()
        {
            // Keeps every inherited default flag and adds bit 0x0001 on top of them.
            return base.GetDefaultFlags() | 0x0001;
        }
        [EditorBrowsable(EditorBrowsableState.Never)] 
        protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
        {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        [EditorBrowsable(EditorBrowsableState.Never)] 
        protected override Unit GetDefaultWidth()
        {
            // Text objects default to the parent's width rather than the base class default.
            return new Unit(LengthRef.Predefined.ParentWidth);
        }

        #endregion

        #region methods to clone object
        /// <summary>
        /// Assigns the object from source.
        /// </summary>
        /// <param name="source">The source objects to assign from.</param>
        /// <param name="assignDataBinding">Copy all kind of data binding.</param>
        /// <param name="assignChildren">Copy all children along the properties.</param>
        /// <param name="assignAnchors">Copy all anchors along the properties.</param>
		/// <param name="assignHyperlink">Copy Hyperlink value.</param>
        /// <param name="assignName">Copy Name value.</param>
        /// <param name="assignStyle">Copy Style value.</param>
        public override void AssignFrom(RenderObject source, 
			bool assignDataBinding, 
			bool assignChildren, 
			bool assignAnchors, 
			bool assignHyperlink,
            bool assignName, 
			bool assignStyle)
        {
            base.AssignFrom(source,
                assignDataBinding,
                assignChildren,
                assignAnchors,
				assignHyperlink,
                assignName,
                assignStyle);

            // assignment
            RenderTextBase re = source as RenderTextBase;
            if (null != re)
            {
                // Any source list, even an empty one, gives the target its own list. Clearing
                // first stops existing stops from mixing with the copied ones. Each TabPosition is
                // rebuilt from its position, alignment and fill character, so the two objects
                // share no instances.
                if (re._tabPositions != null)
                {
                    TabPositions.Clear();
                    foreach (TabPosition tp in re._tabPositions)
                    {
                        TabPositions.Add(new TabPosition(tp.Position, tp.Alignment, tp.FillChar));
                    }
                }
                else
                {
                    // A source without a list leaves the target without one, so HasTabPositions
                    // becomes false.
                    _tabPositions = null;
                }
            }
        }
 		#endregion

        [XmlElement("TabPositions")]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.Content)]
        public TabPositionCollection TabPositions
        {
            get
            {
                // Simply reading this property creates an empty list. Use HasTabPositions to test
                // for stops without allocating.
                if (_tabPositions == null) _tabPositions = new TabPositionCollection();
                return _tabPositions;
            }
        }

        public bool HasTabPositions
        {
            get
            {
                // False both when no list exists and when the list is empty. For example, a list
                // that was created and then cleared still returns false.
                return _tabPositions != null && _tabPositions.Count > 0;
            }
        }
    } // RenderTextBase class
} // C1.FenleVelClient
