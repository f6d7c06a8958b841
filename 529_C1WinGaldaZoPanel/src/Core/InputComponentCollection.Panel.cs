using System.Collections;

namespace C1.Win.GaldaZoPanel
{
    // The members of InputComponentCollection that the panel (GaldaZoPanel) calls under its later names, written
    // from those callers over 100's collection.
    public partial class InputComponentCollection
    {
        /// <summary>Applies the panel's read-only state to every item, nested items included.</summary>
        internal void UpdateReadOnly()
        {
            UpdateReadOnlyRecursive();
        }

        /// <summary>Has every item's element, nested items included, take the current culture again.</summary>
        internal void UpdateCultureInfo()
        {
            ArrayList list = InnerList;
            for (int i = 0; i < list.Count; i++)
            {
                InputComponent component = (InputComponent)list[i];
                component.XInputElement.UpdateCultureInfo();
                InputComponentCollection items = component.GetComponents();
                if (items != null && items.Count > 0)
                    items.UpdateCultureInfo();
            }
        }
    }
}
