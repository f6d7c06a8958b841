/*
 * Lets the designer choose which fields to group by, storing the choice as one semicolon-separated
 * string property. ClientGroupDescriptionsListBox reads that string from the IPropertyEntry in its
 * Tag when loaded, keeps the names in order, ticks the matching check boxes, and writes the joined
 * list back on each change. Each ClientGroupDescriptionsCheckBox finds the list box through its
 * own Tag and its field name through its INamedItem DataContext. Its first Checked or Unchecked
 * event is treated as setup and later ones add or remove the field, and every such event then
 * renumbers the Order of all boxes.
 */
namespace C1.LightSwitch.FlexGrid
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using Microsoft.LightSwitch.Designers.PropertyPages;
    using Microsoft.LightSwitch.Model;

    public class ClientGroupDescriptionsListBox : ListBox
    {
        /// <summary>
        /// Last semicolon-joined string read from or written to the property entry, for example
        /// "City;Name".
        /// </summary>
        private string value;

        /// <summary>
        /// Field names in grouping order; a name's position sets its Order number.
        /// </summary>
        private System.Collections.Generic.List<string> names;

        public ClientGroupDescriptionsListBox()
        {
            this.value = string.Empty;
            this.names = new System.Collections.Generic.List<string>();

            // Tag is read on Loaded rather than in the constructor, as the constructor does not
            // set it; without an entry the state is reset to empty.
            this.Loaded += (sender, e) =>
                {
                    var entry = (IPropertyEntry)Tag;

                    if (entry != null)
                    {
                        // A null or empty property value leaves names empty; a null value is read
                        // as an empty string before Split.
                        this.value = (string)entry.PropertyValue.Value ?? string.Empty;
                        this.names = this.value.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

                        Action<DependencyObject> action = d =>
                            {
                                if (d is ClientGroupDescriptionsCheckBox)
                                {
                                    var item = (ClientGroupDescriptionsCheckBox)d;
                                    var name = ((INamedItem)item.DataContext).Name;

                                    if (this.ContainsField(name))
                                    {
                                        // Ticking here raises the box's Checked handler, which
                                        // runs its first-event setup.
                                        item.IsChecked = true;
                                    }
                                }
                            };

                        this.MapElements(action);
                    }
                    else
                    {
                        this.value = string.Empty;
                        this.names = new System.Collections.Generic.List<string>();
                    }
                };
        }

        /// <summary>
        /// Appends the name only when absent, so a field is not listed twice, and then saves the
        /// new string.
        /// </summary>
        internal void IncludeField(string name)
        {
            if (!this.ContainsField(name))
            {
                this.names.Add(name);
                this.UpdateValue();
            }
        }

        /// <summary>
        /// Removes and saves only when the name is listed; an unknown name changes nothing.
        /// </summary>
        internal void ExcludeField(string name)
        {
            if (this.ContainsField(name))
            {
                this.names.Remove(name);
                this.UpdateValue();
            }
        }

        internal bool ContainsField(string name)
        {
            return this.names.Contains(name);
        }

        /// <summary>
        /// Returns 0 when only one field is grouped, otherwise the one-based position: with
        /// "City;Name", City gives 1 and Name gives 2, and an unlisted field gives IndexOf -1 plus
        /// 1, which is 0.
        /// </summary>
        internal int GroupOrder(string name)
        {
            return this.names.Count == 1 ? 0 : this.names.IndexOf(name) + 1;
        }

        /// <summary>
        /// Rejoins the names and writes them to the entry held in Tag, so Tag must hold an
        /// IPropertyEntry before any include or exclude.
        /// </summary>
        internal void UpdateValue()
        {
            this.value = string.Join(";", this.names);
            var entry = (IPropertyEntry)this.Tag;
            entry.PropertyValue.Value = this.value;
        }

        /// <summary>
        /// Recomputes Order on every check box after a list change, so the numbers follow removals
        /// and additions.
        /// </summary>
        internal void Refresh()
        {
            Action<DependencyObject> action = d =>
                {
                    if (d is ClientGroupDescriptionsCheckBox)
                    {
                        var item = (ClientGroupDescriptionsCheckBox)d;
                        var name = ((INamedItem)item.DataContext).Name;
                        item.Order = this.GroupOrder(name);
                    }
                };

            this.MapElements(action);
        }
    }

    public class ClientGroupDescriptionsCheckBox : CheckBox
    {
        /// <summary>
        /// Defaults to 0, the same value GroupOrder gives an ungrouped field or a lone grouped one.
        /// </summary>
        public static readonly DependencyProperty OrderProperty =
            DependencyProperty.Register("Order", typeof(int), typeof(ClientGroupDescriptionsCheckBox), new PropertyMetadata(0));

        /// <summary>
        /// False until the first Checked or Unchecked event, which is taken as setup rather than a
        /// user choice.
        /// </summary>
        private bool Ready { get; set; }

        public ClientGroupDescriptionsCheckBox()
        {
            // Tag must hold the list box and DataContext an INamedItem, or the casts in both
            // handlers fail.
            this.Checked += (sender, e) =>
                {
                    var picker = (ClientGroupDescriptionsListBox)this.Tag;
                    var name = ((INamedItem)this.DataContext).Name;

                    if (this.Ready)
                    {
                        picker.IncludeField(name);
                    }
                    else
                    {
                        // During setup a tick that the list does not back is undone; that raises
                        // Unchecked while Ready is still false, which only sets Ready.
                        if (!picker.ContainsField(name))
                        {
                            this.IsChecked = false;
                        }

                        // Key properties remain shown but cannot be toggled.
                        if (this.DataContext is IKeyPropertyDefinition)
                        {
                            this.IsEnabled = false;
                        }
                        else if (this.DataContext is IPropertyDefinition)
                        {
                            var property = (IPropertyDefinition)this.DataContext;

                            // Row version properties are disabled, unticked and dropped from the
                            // stored list, so they are not grouped.
                            if (property.PropertyType.Id == "Microsoft.LightSwitch:RowVersion")
                            {
                                this.IsEnabled = false;
                                this.IsChecked = false;
                                picker.ExcludeField(name);
                            }
                        }

                        this.Ready = true;
                    }

                    picker.Refresh();
                };

            this.Unchecked += (sender, e) =>
                {
                    var picker = (ClientGroupDescriptionsListBox)this.Tag;
                    var name = ((INamedItem)this.DataContext).Name;

                    // After setup an untick removes the field; the first Unchecked event only ends
                    // setup.
                    if (this.Ready)
                    {
                        picker.ExcludeField(name);
                    }
                    else
                    {
                        this.Ready = true;
                    }

                    picker.Refresh();
                };
        }

        public int Order
        {
            get { return (int)this.GetValue(OrderProperty); }
            set { this.SetValue(OrderProperty, value); }
        }
    }
}
