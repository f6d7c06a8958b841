using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.Olap
{
    public class ClientViewFieldsCheckBox : CheckBox
    {
        public ClientViewFieldsCheckBox()
        {
#if SILVERLIGHT
            this.Loaded += (param0, param1) =>
#else
            this.Loaded += delegate(object param0, RoutedEventArgs param1)
#endif
            {
                if (this.Content != null)
                {
                    ClientViewFieldsListBox viewFields = (ClientViewFieldsListBox)this.Tag;
                    string name = this.Content.ToString();
                    if (viewFields.ContainsField(name))
                    {
                        this.IsChecked = false;
                    }
                }
            };

#if SILVERLIGHT
            this.Checked += (param0, param1) =>
#else
            this.Checked += delegate(object param0, RoutedEventArgs param1)
#endif
            {
                if (this.Content != null)
                {
                    ClientViewFieldsListBox viewFields = (ClientViewFieldsListBox)this.Tag;
                    string name = this.Content.ToString();
                    viewFields.IncludeField(name);
                }
            };

#if SILVERLIGHT
            this.Unchecked += (param0, param1) =>
#else
            this.Unchecked += delegate(object param0, RoutedEventArgs param1)
#endif
            {
                if (this.Content != null)
                {
                    ClientViewFieldsListBox viewFields = (ClientViewFieldsListBox)this.Tag;
                    string name = this.Content.ToString();
                    viewFields.ExcludeField(name);
                }
            };
        }
    }
}
