using System;
using System.ComponentModel;
using C1.Win.Map.Localization;
using C1.Win.Map.Design;

namespace C1.Win.Map
{
    /// <summary>
    /// Defines a segment used for partitioning a MapVirtualLayer when its virtualization is enabled. 
    /// </summary>
    [
    TypeConverter(typeof(MapSliceConveter))
    ]
    public class MapSlice : NotifyObject
    {
        /// <summary>
        /// Initializes a new instance of the MapSlice class. 
        /// </summary>
        /// <param name="zoom"></param>
        /// <param name="latSlices"></param>
        /// <param name="longSlices"></param>
        public MapSlice(double zoom, int latSlices, int longSlices)
        {
            this._zoom = zoom;
            this._latSlices = latSlices;
            this._longSlices = longSlices;
        }

        private readonly double _zoom;
        private readonly int _latSlices;
        private readonly int _longSlices;

        ///<summary> 
        /// Gets the minimum zoom of this slice. 
        ///</summary> 
        [
            C1Description("MapSlice.Zoom", "Gets the minimum zoom of this slice."),
            C1Category("Misc")
        ]
        public double Zoom
        {
            get { return this._zoom; }
        }


        ///<summary> 
        /// Gets the number of latitude divisions for this slice. 
        ///</summary> 
        [
            C1Description("MapSlice.LatSlices", "Gets the number of latitude divisions for this slice."),
            C1Category("Misc")
        ]
        public int LatSlices
        {
            get { return this._latSlices; }
        }

        ///<summary> 
        /// Gets the number of longitude divisions for this slice. 
        ///</summary> 
        [
            C1Description("MapSlice.LongSlices", "Gets the number of longitude divisions for this slice."),
            C1Category("Misc")
        ]
        public int LongSlices
        {
            get { return this._longSlices; }
        }
    }

    /// <summary>
    /// Represents the collection of MapSlice objects.
    /// </summary>
    public class MapSlicesCollection : MapCollectionBase<MapSlice>
    {
        #region Creator
        /// <summary>
        /// Slices need explicit constructor arguments, so the collection cannot create a default
        /// one.
        /// </summary>
        internal override MapSlice CreateItem()
        {
            throw new NotSupportedException();
        }
        #endregion Creator
    }
}
