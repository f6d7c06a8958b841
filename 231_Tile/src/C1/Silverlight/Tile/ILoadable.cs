namespace C1.Silverlight.Tile
{
    /// <summary>
    /// Represents the interface which is used to tell whether the specified object has been completely loaded.
    /// </summary>
    public interface ILoadable 
    {
        /// <summary>
        /// Tells whether the specified object is loaded.
        /// </summary>
        bool IsLoaded { get; }
        /// <summary>
        /// Loads the UI of the specified object.
        /// </summary>
        /// <returns>TRUE if the UI is loaded successfully, otherwise FALSE.</returns>
        bool Load();
    }
}
