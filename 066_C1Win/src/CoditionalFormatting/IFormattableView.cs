using System;
using System.Collections.Generic;
using System.ComponentModel;
#if WPF
#else
#endif

namespace C1.Win.CoditionalFormatting
{
    public interface IFormattableView
    {
        event ListChangedEventHandler DataChanged;
        event EventHandler<ItemFormattingEventArgs> ItemFormatting;
        
        void UpdateView();
        IEnumerable<string> GetFieldNames();
        object GetValue(int item, string field);
        int GetItemCount();
    }
}
