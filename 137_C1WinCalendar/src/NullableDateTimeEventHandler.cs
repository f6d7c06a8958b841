namespace C1.Win.Calendar
{
    #region NullableDateTimeEventHandler delegate

    /// <summary>
    /// Represents the method that handles the NullableTimeChanged event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="NullableDateTimeEventArgs"/> that contains the event data.</param>
    public delegate void NullableDateTimeEventHandler(object sender, NullableDateTimeEventArgs e);

    #endregion
}
