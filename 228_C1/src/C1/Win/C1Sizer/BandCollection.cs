using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Sizer.Localization;

namespace C1.Win.C1Sizer
{
    /// <summary>
    /// Represents the collection of <see cref="Band"/> objects in the <see cref="C1Sizer"/>.
    /// </summary>
    /// <seealso cref="Band"/>
    /// <seealso cref="Row"/>
    /// <seealso cref="Column"/>
    /// <seealso cref="RowCollection"/>
    /// <seealso cref="ColumnCollection"/>
    public abstract class BandCollection : IBandCollection, IEnumerable
    {
        IList<LayoutBand> _bands;
        IGridHost _host;
        IBandLayout _layout;

        internal BandCollection(IGridHost host, int count)
        {
            _host = host;
            _bands = new List<LayoutBand>();
            _layout = CreateLayout();
            for (int i = 0; i < count; i++)
                _bands.Add(CreateBand());
        }

        /// <summary>
        /// Gets the <see cref="Band"/> with the specified index.
        /// </summary>
        public object this[int index]
        {
            get { return _bands[index]; }
        }

        #region IBandCollection Members

        LayoutBand IBandCollection.this[int index]
        {
            get { return _bands[index]; }
        }

        /// <summary>
        /// Gets the number of bands in the collection.
        /// </summary>
        public int Count
        {
            get { return _bands.Count; }
            set
            {
                // At least one band always remains; bands are added or removed at the end.
                if (value < 1) value = 1;
                while (value > Count) Insert(Count);
                while (value < Count) Remove(Count - 1);
            }
        }

        /// <summary>
        /// Inserts new <see cref="Band"/> into the collection at the specified position.
        /// </summary>
        /// <param name="index">The position to insert the band into.</param>
        public void Insert(int index)
        {
            if (index < 0 || index > _bands.Count)
                throw new ArgumentOutOfRangeException("index", index, Strings.CannotInsertBand);
            LayoutBand band = CreateBand();
            // The new band copies the size of the band now at index, or of the last band when
            // appending; an empty collection starts at 1.
            int ix = Math.Min(index, _bands.Count - 1);
            int sz = ix >= 0 ? _bands[ix].Size : 1;
            band.SetSize(sz, false);
            _bands.Insert(index, band);
            _host.Changed();
            _host.UpdateLayout();
            _host.LayoutHost.SnapToGrid();
        }

        /// <summary>
        /// Deletes the <see cref="Band"/> in the collection at the specified position.
        /// </summary>
        /// <param name="index">The position of the band.</param>
        public void Remove(int index)
        {
            if (index < 0 || index >= _bands.Count)
                throw new ArgumentOutOfRangeException("index", index, Strings.CannotRemoveBand);
            // The last remaining band is never removed, though an out-of-range index still throws
            // first.
            if (_bands.Count <= 1)
                return;
            _bands.RemoveAt(index);
            _host.Changed();
            _host.UpdateLayout();
            _host.LayoutHost.RefreshLayout();
            _host.LayoutHost.SnapToGrid();
        }

        /// <summary>
        /// Sets the sizes of the bands.
        /// </summary>
        /// <param name="sizes">The new sizes of all the band elements.</param>
        public void SetSizes(int[] sizes)
        {
            for (int i = 0; i < sizes.Length && i < Count; i++)
            {
                int n = sizes[i];
                // Negative entries leave that band unchanged; entries past Count are ignored.
                if (n >= 0) _bands[i].SetSize(n, false);
            }
            _host.Changed();
            _host.UpdateLayout();
            _host.LayoutHost.SnapToGrid();
        }

        int IBandCollection.IndexOf(LayoutBand band)
        {
            return _bands.IndexOf(band);
        }

        void IBandCollection.ForceCalculations()
        {
            if (_layout != null)
                _layout.LayoutBands();
        }

        string IBandCollection.GetSpecs()
        {
            // Each band becomes "percent:splitter:fixed;" in invariant culture, e.g.
            // "50:True:False;", so the text ends with a separator.
            StringBuilder sb = new StringBuilder();
            foreach (LayoutBand bk in _bands)
                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0}:{1}:{2};", bk.SizePercent, bk.IsSplitter, bk.IsFixedSize);
            return sb.ToString();
        }

        void IBandCollection.SetSpecs(string value)
        {
            string[] data = value.Split(';');
            // Existing bands are dropped before parsing, even if a later entry fails.
            _bands.Clear();
            // Stops one short because the trailing separator leaves an empty last item.
            for (int i = 0; i < data.Length - 1; i++)
            {
                LayoutBand band = CreateBand();
                _bands.Add(band);
                DeserializeBand(band, data[i]);
            }
        }

        IGridHost IBandCollection.GridHost
        {
            get { return _host; }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _bands.GetEnumerator();
        }

        #endregion

        #region ** overridables

        /// <summary>
        /// When overriden in a derived class, creates a new Band element.
        /// </summary>
        /// <returns>The created Band element.</returns>
        internal virtual LayoutBand CreateBand()
        {
            return null;
        }

        /// <summary>
        /// When overriden in a derived class, creates an object that calculates the size of all Band elements.
        /// </summary>
        /// <returns>The object that is capable calculating Band's sizes.</returns>
        internal virtual IBandLayout CreateLayout()
        {
            return null;
        }

        /// <summary>
        /// Determines whether the band is fixed in size.
        /// </summary>
        /// <param name="band">The band to test.</param>
        /// <returns>true if the band is fixed in size or false otherwise.</returns>
        internal static bool IsFixedOrSelected(LayoutBand band)
        {
            // Selected bands count as fixed, so a band being edited in the designer keeps its size
            // while the others absorb the change.
            return band.IsFixedSize || IsSelected(band);
        }

        internal static bool IsSelected(LayoutBand band)
        {
            IGridHost host = band.Collection.GridHost;
            if (host == null) return false;
            if (host.SelectedObjects == null) return false;
            foreach (LayoutBand item in host.SelectedObjects)
            {
                if (item == band)
                    return true;
            }
            return false;
        }

        internal static void DeserializeBand(LayoutBand band, string value)
        {
            string[] s = value.Split(':');
            // Hash is taken from Size after SizePercent is assigned, so it must stay after that
            // line.
            band.SizePercent = double.Parse(s[0], System.Globalization.CultureInfo.InvariantCulture);
            band.Hash = band.Size;
            band.IsSplitter = bool.Parse(s[1]);
            band.IsFixedSize = bool.Parse(s[2]);
        }

        #endregion

        #region ** layout calculator
        
        #region ** inner types

        // base class for the size calculators
        internal abstract class BandLayout : IBandLayout
        {
            IBandCollection _collection;
            protected abstract int GetTotalLength(int width, int height);
            protected abstract int GetLeadingInset(Padding clientMargins);
            protected abstract int GetTrailingInset(Padding clientMargins);
            protected abstract int GetCrossStart(int width, int height, Padding clientMargins);
            protected abstract int GetStartInset(Padding clientMargins);
            protected abstract void PlaceBand(LayoutBand band, int offset, int position);

            public BandLayout(IBandCollection collection)
            {
                _collection = collection;
            }

            public void LayoutBands()
            {
                // settings
                ILayoutHost host = _collection.GridHost.LayoutHost;
                Padding clientMargins = Grid.AddPadding(host.Border.Thickness, host.Padding);
                int splitterSize = host.SplitterWidth;
                int fullWidth = host.LayoutSize.Width;
                int fullHeight = host.LayoutSize.Height;

                // init calculation
                int fullSize = GetTotalLength(fullWidth, fullHeight);
                int startOffset = GetLeadingInset(clientMargins);
                int startPosition = GetStartInset(clientMargins);
                int crossStart = GetCrossStart(fullWidth, fullHeight, clientMargins);
                int endOffset = GetTrailingInset(clientMargins);
                // A zero layout length leaves every band untouched.
                if (fullSize == 0) return;

                // count non-fixed bands
                int nNonFixedBands = 0;
                // Net space for non-fixed bands: total length minus the splitters between bands
                // and the leading inset, then minus every fixed or selected band. It is clamped to
                // 0 below.
                int nNetSize = fullSize - (_collection.Count - 1) * splitterSize - startOffset;
                foreach (LayoutBand band in _collection)
                {
                    if (IsFixedOrSelected(band))
                        nNetSize -= band.Size;
                    else
                        nNonFixedBands++;
                    // Every band gets its cross-axis placement before any sizing.
                    PlaceBand(band, endOffset, crossStart);
                }
                if (nNetSize < 0)
                    nNetSize = 0;

                // check sums
                int sumHash = 0;
                int sumNonFixedHash = 0;
                foreach (LayoutBand band in _collection)
                {
                    sumHash += band.Hash;
                    if (!IsFixedOrSelected(band))
                        sumNonFixedHash += band.Hash;
                }

                // if no band has a size yet, share the space equally between the non-fixed bands
                if (sumHash <= 0)
                {
                    if (nNonFixedBands <= 0)
                        return;
                    // E.g. net 300 over 3 non-fixed bands gives 100 each. The remainder of the
                    // integer division goes unused, and fixed bands keep their positions.
                    int bandSize = nNetSize / nNonFixedBands;
                    int position = startPosition;
                    foreach (LayoutBand band in _collection)
                    {
                        if (!IsFixedOrSelected(band))
                        {
                            band.Position = position;
                            band.SetSize(bandSize, false);
                            band.Hash = bandSize;
                            position += band.Size + splitterSize;
                        }
                    }
                    return;
                }

                // distribute sizes between non-fixed bands
                float q = 1.0f;
                if (sumNonFixedHash > 0)
                    q = (float)nNetSize / (float)sumNonFixedHash;
                int rubi = 0;
                int iota = 0;
                int position2 = startPosition;
                foreach (LayoutBand band in _collection)
                {
                    band.Position = position2;
                    if (!IsFixedOrSelected(band))
                    {
                        rubi += band.Hash;
                        // Each size is the rounded running total minus what was already handed
                        // out, so the sizes add up exactly to the net space: net 100 with hashes
                        // 1, 1, 1 gives 33, 34 and 33.
                        int fictUpdatedBandSize = (int)(q * rubi + 0.5) - iota;    // this rounding looks funny, but it works
                        if (fictUpdatedBandSize < 0)
                            fictUpdatedBandSize = 0;
                        // When fixed bands hold all the hash weight, the first non-fixed band
                        // takes the whole net space and the rest clamp to 0.
                        if (sumNonFixedHash <= 0)
                        {
                            fictUpdatedBandSize = nNetSize;    // avoid a non-zero rest and a zero band size
                            sumNonFixedHash = 1;
                        }
                        iota += fictUpdatedBandSize;
                        band.SetSize(fictUpdatedBandSize, false);
                    }
                    // Fixed bands keep their size but are still moved along after the preceding
                    // bands.
                    position2 += band.Size + splitterSize;
                }
            }
        }

        internal interface IBandLayout
        {
            void LayoutBands();
        }

        #endregion

        #endregion
    }
}
