/*
 * A render object that stretches to its parent's width by default, can split across pages in both
 * directions, and can name two of its own children as its vertical and horizontal headers. The
 * header setters add an object that has no parent to Children, so a header set through them is one
 * of this area's children. Serialization stores the headers as references under their own property
 * ids, not as copies. When an area is copied through AssignFrom, each header is found again by its
 * position among the children.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderArea : RenderObject
    {
        #region Constructor, Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

        /// <summary>
        /// These property ids for the two header references start at c_pidFirst and must stay
        /// distinct from ids the base class reads, since NS_DeserializeProp passes any other id to
        /// the base.
        /// </summary>
        private const int c_pidHeaderVert = 1001;
        private const int c_pidHeaderHorz = 1002;

        public RenderArea()
            : this(null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderArea(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Marked as a reference so the serializer writes a link to an existing child rather than a
        /// second copy of it.
        /// </summary>
        [Serialization.C1Reference]
        [XmlAttribute("HeaderVert")]
        private RenderObject _headerVert;
        [XmlAttribute("HeaderHorz")]
        [Serialization.C1Reference]
        private RenderObject _headerHorz;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            // Base properties are written first, and the two header references follow in the same
            // stream.
            base.NS_Serialize(writer);

            writer.WriteRefProp(c_pidHeaderVert, _headerVert);
            writer.WriteRefProp(c_pidHeaderHorz, _headerHorz);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                // The reader delivers the referenced object through a callback, which is what
                // assigns the field.
                case c_pidHeaderVert: reader.ReadRef(delegate(object v) { _headerVert = (RenderObject) v; }); break;
                case c_pidHeaderHorz: reader.ReadRef(delegate(object v) { _headerHorz = (RenderObject) v; }); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }

        #endregion

        #region Object model

        public RenderObject HeaderVert
        {
            get
            {
                return _headerVert;
            }
            set
            {
                if (_headerVert == value)
                    return;
                // An object that already belongs to another parent is rejected, while one with no
                // parent is accepted and adopted below. Setting null only clears the reference and
                // leaves the previous header in Children.
                if (value != null && value.Parent != null && value.Parent != this)
                    throw new System.ArgumentException("Only child object of RenderArea can be specified as its header.");
                _headerVert = value;
                // The add comes after the assignment; an object already parented here is not added
                // a second time.
                if (_headerVert != null && _headerVert.Parent != this)
                    Children.Add(_headerVert);
            }
        }

        public RenderObject HeaderHorz
        {
            get
            {
                return _headerHorz;
            }
            set
            {
                if (_headerHorz == value)
                    return;
                if (value != null && value.Parent != null && value.Parent != this)
                    throw new System.ArgumentException("Only child object of RenderArea can be specified as its header.");
                _headerHorz = value;
                if (_headerHorz != null && _headerHorz.Parent != this)
                    Children.Add(_headerHorz);
            }
        }

        /// <summary>
        /// Finds this area's counterpart of a source header by index. For example, if the header is
        /// source child 2 and this area has at least 3 children, this.Children[2] becomes the
        /// header. A missing source header, no children here, or an index past this.Children gives
        /// null. The result is the matching object only when this area's children follow the
        /// source's order.
        /// </summary>
        private void AssignHeader(RenderArea source, RenderObject sourceHeader, out RenderObject header)
        {
            if (sourceHeader == null || !this.HasChildren)
            {
                header = null;
            }
            else
            {
                int index = source.Children.IndexOf(sourceHeader);
                if (index >= 0 && index < this.Children.Count)
                    header = this.Children[index];
                else
                    header = null;
            }
        }

        #endregion

        #region Overridden methods

        protected override RenderObject CreateSame()
        {
            return new RenderArea(this.Document);
        }

        protected override int GetDefaultFlags()
        {
            return base.GetDefaultFlags()
                | RenderObject.c_flgShiftPositionToStart
                | RenderObject.c_flgAllowSplitNotEmptyToNextPage;
        }

        protected override SplitBehaviorEnum GetDefaultSplitHorzBehavior()
        {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
        {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        protected override Unit GetDefaultWidth()
        {
            return new Unit(LengthRef.Predefined.ParentWidth);
        }

        /// <summary>
        /// Base copying runs first, so the children (when assignChildren is set) already exist when
        /// the headers are mapped by index. The headers are written straight into the fields, which
        /// bypasses the setters and their parent check.
        /// </summary>
        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            RenderArea source2 = source as RenderArea;
            if (source2 != null)
            {
                this.AssignHeader(source2, source2.HeaderVert, out _headerVert);
                this.AssignHeader(source2, source2.HeaderHorz, out _headerHorz);
            }
        }

        #endregion
    }
}
