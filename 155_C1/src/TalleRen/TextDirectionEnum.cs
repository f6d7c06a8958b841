namespace C1.TalleRen
{
    /// <summary>
    /// Specifies the direction of the text contained in the field.
    /// </summary>
    public enum TextDirectionEnum 
    { 
        /// <summary>
        /// The text is not rotated.
        /// </summary>
        Normal,
        
        /// <summary>
        /// The text is rotated 90 degrees counterclockwise.
        /// </summary>
        Up,
        
        /// <summary>
        /// The text is rotated 90 degrees clockwise.
        /// </summary>
        Down
    }
}
