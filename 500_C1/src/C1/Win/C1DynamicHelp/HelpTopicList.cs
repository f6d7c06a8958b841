using System.Collections.Generic;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// A simple list of HelpTopic objects to support defining 
    /// page hierarchy for the help component
    /// </summary>
    public class HelpTopicList : List<HelpTopic>
    {
    }
}
