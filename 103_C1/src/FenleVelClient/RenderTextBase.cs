/*
 * An abstract base for text-bearing render objects. It holds an optional, lazily created
 * collection of tab positions and sets text-style defaults: parent width, vertical splitting when
 * needed, and permission to split non-empty content to the next page. Derived classes supply
 * HasText and TextLength. Tab positions are written only when there is at least one, and
 * AssignFrom copies them one by one.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal abstract class RenderTextBase : RenderObject
    {
        #region Constructors

        public RenderTextBase()
            : this(null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderTextBase(C1PrintDocument document)
            : base(document)
        {
        }

        #endregion

        #region Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

        private const int c_pidTabPositions = 1001;

        /// <summary>
        /// This stays null until TabPositions is read or a tab list is deserialized;
        /// HasTabPositions tests it without creating it.
        /// </summary>
        private TabPositionCollection _tabPositions;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // A missing or empty collection is skipped, which matches ShouldSerializeTabPositions.
            writer.WriteListPropIfNotEmpty(c_pidTabPositions, _tabPositions, ListItemsNoReferencedSerializer.Instance);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                // The current collection and the expected type are handed to the reader, and the
                // reader's result replaces the field.
                case c_pidTabPositions: _tabPositions = (TabPositionCollection) reader.ReadObject(_tabPositions, ListItemsNoReferencedSerializer.Instance, typeof(TabPositionCollection)); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }

        // Used while serialization.
        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        protected bool ShouldSerializeTabPositions()
        {
            return HasTabPositions;
        }

        #endregion

        #region Overridden methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override int GetDefaultFlags()
        {
            return base.GetDefaultFlags()
                | RenderObject.c_flgAllowSplitNotEmptyToNextPage;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
        {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Unit GetDefaultWidth()
        {
            return new Unit(LengthRef.Predefined.ParentWidth);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            RenderTextBase source2 = source as RenderTextBase;
            if (source2 != null)
            {
                // Each TabPosition is rebuilt from its position, alignment and fill character, so
                // later edits to one object's tabs do not reach the other. A source with no
                // collection leaves this object with none. A source with an empty collection
                // leaves this one with an empty collection.
                if (source2._tabPositions != null)
                {
                    TabPositions.Clear();
                    foreach (TabPosition tabPos in source2._tabPositions)
                        TabPositions.Add(new TabPosition(tabPos.Position, tabPos.Alignment, tabPos.FillChar));
                }
                else
                {
                    _tabPositions = null;
                }
            }
        }
        #endregion

        #region Object model

        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("TabPositions")]
        public TabPositionCollection TabPositions
        {
            get
            {
                // Reading this property creates an empty collection, so code that only needs to
                // test for tabs should use HasTabPositions.
                if (_tabPositions == null)
                    _tabPositions = new TabPositionCollection();
                return _tabPositions;
            }
        }

        public bool HasTabPositions
        {
            get
            {
                return (_tabPositions != null && _tabPositions.Count > 0);
            }
        }

        public abstract bool HasText
        {
            get;
        }

        public abstract int TextLength
        {
            get;
        }

        #endregion
    }
}
