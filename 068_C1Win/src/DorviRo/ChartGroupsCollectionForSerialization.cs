namespace C1.Win.DorviRo
{
	using System.Collections;

	// SERIALIZATION AUXILIARIES

	/// <summary>
    /// Holder for ChartGroup objects
	/// </summary>
    internal class ChartGroupsCollectionForSerialization : System.Collections.CollectionBase
	{
        internal ChartGroupsCollectionForSerialization()
        {
        } //eof ChartGroupsCollectionForSerialization
        
        /// <summary>
        /// This copies references to the same ChartGroup objects, in enumeration order, into a
        /// plain list used during serialization.
        /// </summary>
        internal ChartGroupsCollectionForSerialization(ChartGroupsCollection list)
        {
            foreach (ChartGroup chartGroup in list )
                InnerList.Add(chartGroup); //force access to internal structure
                
        } //eof ChartGroupsCollectionForSerialization


        public ChartGroup this[int index]
        {
            // The cast assumes that only ChartGroup instances were added, which holds for the
            // constructor shown.
            get { return (ChartGroup)(InnerList[index]); }
        }
    }

	
}
