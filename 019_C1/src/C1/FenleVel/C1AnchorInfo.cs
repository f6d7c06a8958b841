using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>
    /// Represents the information associated with the anchor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [C1ClassSerialization(true)]
    public class C1AnchorInfo
    {
        [XmlElement("Anchor")]
        private C1Anchor _anchor;

        [XmlElement("DocumentLocation")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        private DocumentLocation _documentLocation;

        private C1AnchorInfo()
        {
        }

        /// <summary>
        /// Initializes new instance of C1AnchorInfo.
        /// </summary>
        /// <param name="anchor">Anchor.</param>
        /// <param name="documentLocation">Document location of the anchor target.</param>
        public C1AnchorInfo(C1Anchor anchor, DocumentLocation documentLocation)
        {
            _anchor = anchor;
            _documentLocation = documentLocation;
        }

        /// <summary>
        /// Initializes new instance of C1AnchorInfo.
        /// </summary>
        /// <param name="anchor">Anchor.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="point">The target point in pixels.</param>
        /// <remarks>
        /// This constructor internally creates DocumentLocation using the screen resolution.
        /// In such a case the screen DPI should correspond to the one used to render the document.
        /// </remarks>
        public C1AnchorInfo(C1Anchor anchor, int pageIndex, PointD point)
            : this(anchor, new DocumentLocation(pageIndex + 1, pageIndex, new RectangleD(point.X, point.Y, 0, 0), UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiX))
        {
        }


        /// <summary>
        /// Initializes new instance of C1AnchorInfo.
        /// </summary>
        /// <param name="anchor">Anchor.</param>
        /// <param name="page">Page containing the anchor target.</param>
        /// <param name="boundsOnPage">Bounds of the anchor target on the page.</param>
        public C1AnchorInfo(C1Anchor anchor, C1Page page, RectangleD boundsOnPage)
            : this(anchor, new DocumentLocation(page, boundsOnPage))
        {
        }


        /// <summary>
        /// The location is written only when it is present.
        /// </summary>
        private bool ShouldSerializeDocumentLocation()
        {
            return _documentLocation != null;
        }

        internal string AnchorName
        {
            get
            {
                if (_anchor != null)
                {
                    // An empty name is treated as no name, so such an anchor is never registered
                    // for lookup.
                    return string.IsNullOrEmpty(_anchor.Name) ? null : _anchor.Name;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the anchor.
        /// </summary>
        public C1Anchor Anchor
        {
            get { return _anchor; }
        }

        /// <summary>
        /// Gets index of page containing the anchor target.
        /// </summary>
        public int PageIndex
        {
            // This throws when the anchor info has no document location.
            get { return _documentLocation.PageIndex; }
        }

        /// <summary>
        /// Gets or sets the top-left point of the anchor target (setting it moves the target, keeping its size; the
        /// preview sets the point it converted to its own units).
        /// </summary>
        public PointD Point
        {
            get { return _documentLocation.Bounds.TopLeft; }
            set
            {
                RectangleD b = _documentLocation.Bounds;
                _documentLocation = new DocumentLocation(_documentLocation.PageNo, _documentLocation.PageIndex,
                    new RectangleD(value.X, value.Y, b.Width, b.Height), _documentLocation.Units, _documentLocation.Dpi);
            }
        }

        /// <summary>
        /// Gets the document location of the anchor target.
        /// </summary>
        public DocumentLocation DocumentLocation
        {
            get { return _documentLocation; }
        }
    }

    /// <summary>
    /// Represents the collection of <see cref="C1AnchorInfo"/> objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class C1AnchorInfoCollection : CollectionBase
    {
        Dictionary<string, C1AnchorInfo> _dictByName;

        /// <summary>
        /// After a removal, the name points again to the first remaining anchor with that name, or
        /// is dropped when none is left. The scan is linear in Count.
        /// </summary>
        private void Unregister(int index, object value)
        {
            if (_dictByName != null && _dictByName.Count > 0)
            {
                var anchor = value as C1AnchorInfo;
                if (anchor != null)
                {
                    string anchorName = anchor.AnchorName;
                    if (anchorName != null)
                    {
                        int c = 0;
                        // This scan has an empty body. It just advances c to the first index whose
                        // name matches.
                        for (; c < Count && this[c].AnchorName != anchorName; c++) ;
                        if (c < Count)
                        {
                            _dictByName[anchorName] = this[c];
                        }
                        else
                        {
                            _dictByName.Remove(anchorName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With duplicate names, the lookup keeps the anchor with the lowest index. A newly added
        /// anchor replaces the entry only if it sits at or before the current one's position.
        /// </summary>
        private void Register(int index, object value)
        {
            var anchor = value as C1AnchorInfo;
            if (anchor != null)
            {
                string anchorName = anchor.AnchorName;
                if (anchorName != null)
                {
                    if (_dictByName == null)
                    {
                        _dictByName = new Dictionary<string, C1AnchorInfo>();
                        // The first named anchor creates the dictionary lazily, so FindByName
                        // returns null until then.
                        _dictByName.Add(anchor.AnchorName, anchor);
                    }
                    else
                    {
                        C1AnchorInfo anotherAnchor;
                        if (_dictByName.TryGetValue(anchorName, out anotherAnchor))
                        {
                            // another anchor with the same name found
                            if (anchor != anotherAnchor && InnerList.IndexOf(anotherAnchor) >= index)
                            {
                                _dictByName[anchorName] = anchor;
                            }
                        }
                        else
                        {
                            _dictByName.Add(anchorName, anchor);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Clears the lookup by name after the collection has been cleared.
        /// </summary>
        protected override void OnClearComplete()
        {
            // The dictionary is cleared, not dropped, so later adds reuse it.
            if (_dictByName != null)
            {
                _dictByName.Clear();
            }

            base.OnClearComplete();
        }

        /// <summary>
        /// Updates the lookup by name after an element has been removed.
        /// </summary>
        /// <param name="index">The index of the removed element.</param>
        /// <param name="value">The removed element.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            Unregister(index, value);

            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Updates the lookup by name after an element has been inserted.
        /// </summary>
        /// <param name="index">The index of the inserted element.</param>
        /// <param name="value">The inserted element.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            Register(index, value);

            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Updates the lookup by name after an element has been replaced.
        /// </summary>
        /// <param name="index">The index of the replaced element.</param>
        /// <param name="oldValue">The old element.</param>
        /// <param name="newValue">The new element.</param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // The old element is unregistered before the new one is registered, so a replacement
            // with the same name resolves correctly.
            Unregister(index, oldValue);
            Register(index, newValue);

            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// Adds the specified <see cref="C1AnchorInfo"/> to the collection.
        /// </summary>
        public int Add(C1AnchorInfo anchorInfo)
        {
            // Adds through List, not InnerList, so the insert hooks keep the name lookup current.
            return List.Add(anchorInfo);
        }

        /// <summary>
        /// Finds a <see cref="C1AnchorInfo"/> in this collection by anchor name.
        /// </summary>
        public C1AnchorInfo FindByName(string name)
        {
            if (_dictByName == null)
            {
                return null;
            }

            C1AnchorInfo result;
            // Lookup is exact and case-sensitive. A null name makes TryGetValue throw.
            return _dictByName.TryGetValue(name, out result)
                ? result
                : null;
        }

        /// <summary>
        /// Gets the <see cref="C1.FenleVel.C1AnchorInfo"/> at the specified index.
        /// </summary>
        public C1AnchorInfo this[int index]
        {
            get { return (C1AnchorInfo)InnerList[index]; }
        }
    }
}
