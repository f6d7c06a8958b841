using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.Olap
{
    public class ClientViewFieldsCheckBox : CheckBox
    {
        public ClientViewFieldsCheckBox()
        {
#if SILVERLIGHT
            this.Loaded += (sender, e) =>
#else
            this.Loaded += delegate(object sender, RoutedEventArgs e)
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
            this.Checked += (sender, e) =>
#else
            this.Checked += delegate(object sender, RoutedEventArgs e)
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
            this.Unchecked += (sender, e) =>
#else
            this.Unchecked += delegate(object sender, RoutedEventArgs e)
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
