// The Xamarin.Forms composite icon, written from its callers (196's composite icon renderer, wrapper and
// XIconTemplate): it stands in no part. It stands here in the Forms core beside the other Forms icons.
using System.Collections.ObjectModel;

namespace C1.Xamarin.Forms.Core
{
    /// <summary>Icons drawn one over the other; the native side follows changes of the collection.</summary>
    public class C1CompositeIcon : C1Icon
    {
        public ObservableCollection<C1Icon> Icons { get; } = new ObservableCollection<C1Icon>();
    }
}
