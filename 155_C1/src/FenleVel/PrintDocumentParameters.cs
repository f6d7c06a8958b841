// In no part: a document's parameters, the user tags shown in the tags input dialog, written from their caller,
// 155's C1PrintDocumentHandler (a multi-document item asks them once, before generating, and sets them again on
// the regenerated document): HasEditableTags, GetParameters (the dialog, 519's TagsInputFormBase.DoEditTags, then the
// edited values by tag name; null when the user cancels), SetParameters.
using System.Collections.Generic;
using C1.FenleVel.Forms;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Whether a user tag asks for its value in the tags input dialog.</summary>
        internal bool HasEditableTags()
        {
            foreach (TagBase tag in Tags)
            {
                Tag userTag = tag as Tag;
                if (userTag != null && userTag.ShowInDialog)
                    return true;
            }
            return false;
        }

        /// <summary>Shows the tags input dialog and gives the dialog's tags' values by name, or null when the user
        /// cancels it.</summary>
        internal Dictionary<string, object> GetParameters()
        {
            if (!TagsInputFormBase.DoEditTags(this))
                return null;
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (TagBase tag in Tags)
            {
                Tag userTag = tag as Tag;
                if (userTag != null && userTag.ShowInDialog)
                    values[userTag.Name] = userTag.Value;
            }
            return values;
        }

        /// <summary>Sets the user tags' values by name (those GetParameters gave); a name no tag bears is skipped.</summary>
        internal void SetParameters(Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                Tag userTag = Tags[value.Key] as Tag;
                if (userTag != null)
                    userTag.Value = value.Value;
            }
        }
    }
}
