namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Represents the method that will handle the 
    /// <see cref="C1DynamicHelp.CurrentTopicChanged">CurrentTopicChanged</see> or
    /// <see cref="C1DynamicHelp.CurrentTopicChanging">CurrentTopicChanging</see> event.
    /// </summary>
    public delegate void HelpTopicEventHandler(object sender, TopicEventArgs e);

    /// <summary>
    /// Used internally to pass topic requests.
    /// </summary>
    internal delegate void TopicEventCallback(object sender, TopicRequestEventArgs e);

    /// <summary>
    /// Matches the callback type taken by INativeHelpIndex.Register and Unregister.
    /// </summary>
    internal delegate void ElementEventCallback(object sender, UIElementEventArgs e);
}
