/*
 * Adds a favorites combo box with add and remove menu items, plus collapse and expand items, to
 * the main menu of a Silverlight OLAP page. Each favorite stores a typed name with the page's view
 * definition XML. The constructor builds all the controls and wires lambdas that share the
 * Favorites collection and the combo, and picking an entry applies its stored definition back to
 * the page. FavoritesConverter maps typed text to an existing entry or to a new entry with an
 * empty definition. Load and Save round-trip the collection through XmlSerializer, and Load
 * rebinds the combo to the new collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using C1.Silverlight;
using C1.Silverlight.Olap;
using System.Xml.Serialization;

namespace C1.LightSwitch.Olap.Presentation.Controls
{
    /// <summary>
    /// Adds a 'Favorites' menu for storing favorite panel's layouts.
    /// </summary>
    public class OlapFavorites 
    {
        /// <summary>
        /// Load replaces this collection outright; the handlers read the field when they run, and
        /// the converter reads the combo's ItemsSource, so both see the replacement.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> Favorites = new ObservableCollection<KeyValuePair<string, string>>();

        /// <summary>
        /// The constructor reads these while they still hold their default false, so at
        /// construction the collapse item is shown, the expand item is hidden and the panel stays
        /// visible; the click handlers later keep Collapsed in step with the panel.
        /// </summary>
        public bool Collapsed;
        public bool AllowCollapse;

        C1ComboBox combo;
        C1MenuItem itemAdd;
        C1MenuItem itemRemove;
        C1OlapPage olapPage;
        C1.Silverlight.Olap.C1OlapPage slPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapFavorites"/> class.
        /// </summary>
        /// <param name="control"><see cref="C1OlapPage"/> associated.</param>
        public OlapFavorites(C1OlapPage control)
        {
            olapPage = control;
            slPage = control.Control as C1.Silverlight.Olap.C1OlapPage;

            #region build favorites menu
            combo = new C1ComboBox();
            combo.Width = 300;
            combo.AutoComplete = false;
            combo.IsEditable = true;
            combo.Watermark = "(Favorites)";
            combo.DisplayMemberPath = "Key";
            combo.SelectedValuePath = "Value";
            // The converter lets text typed into the editable combo resolve to an existing
            // favorite or to a new entry with an empty definition.
            combo.ItemConverter = new FavoritesConverter(combo);
            combo.ItemsSource = Favorites;
            combo.EditCompleted += new EventHandler(combo_EditCompleted);
            ToolTipService.SetToolTip(combo, "Favorites");
            combo.SelectedValueChanged += (s, e) =>
            {
                // A new entry from the converter carries an empty definition, so typing a new name
                // does not apply a blank view.
                var def = combo.SelectedValue as string ?? string.Empty;
                if(!string.IsNullOrEmpty(def))
                    olapPage.SetViewDefinition(def);
            };
            combo.SelectedIndexChanged += (s, e) =>
            {
                // With the text "Sales 2" typed while only "Sales" exists, nothing is selected and
                // no key matches, so Add is enabled; picking "Sales" instead disables Add and
                // enables only Remove.
                if(combo.SelectedIndex < 0 && !string.IsNullOrWhiteSpace(combo.Text))
                {
                    itemAdd.IsEnabled = !Favorites.Any(p => p.Key == combo.Text);
                    itemRemove.IsEnabled = false;
                }
                else
                {
                    itemAdd.IsEnabled = false;
                    itemRemove.IsEnabled = combo.SelectedIndex >= 0;
                }
            };
            var item = new C1MenuItem();
            item.Header = combo;
            itemAdd = new C1MenuItem();
            itemAdd.Icon = GetImage("AddToFavorites");
            itemAdd.IsEnabled = false;
            ToolTipService.SetToolTip(itemAdd, "Add current view to Favorites");
            itemAdd.Click += (s, e) =>
            {
                // The current page layout is captured as XML under the name typed in the combo,
                // then the new entry is selected.
                var xml = slPage.ViewDefinition;
                var favorite = new KeyValuePair<string, string>(combo.Text, xml);
                Favorites.Add(favorite);
                combo.SelectedItem = favorite;
            };
            itemRemove = new C1MenuItem();
            itemRemove.Icon = GetImage("RemoveFromFavorites");
            itemRemove.IsEnabled = false;
            ToolTipService.SetToolTip(itemRemove, "Remove selected item from Favorites");
            itemRemove.Click += (s, e) =>
            {
                // Remove is enabled only while an item is selected, so the unboxing cast has a
                // value; struct equality matches the entry by both Key and Value.
                Favorites.Remove((KeyValuePair<string, string>)combo.SelectedItem);
            };
            var menu = slPage.MainMenu;
            menu.Items.Add(new C1Separator());
            menu.Items.Add(item);
            menu.Items.Add(itemAdd);
            menu.Items.Add(itemRemove);
            #endregion

            #region build collapse/expand menu items
            var itemCollapse = new C1MenuItem();
            itemCollapse.Icon = GetImage("PanelCollapse");
            itemCollapse.Visibility = Collapsed ? Visibility.Collapsed : Visibility.Visible;
            ToolTipService.SetToolTip(itemCollapse, "Hide the fields panel");

            var itemExpand = new C1MenuItem();
            itemExpand.Icon = GetImage("PanelExpand");
            itemExpand.Visibility = Collapsed ? Visibility.Visible : Visibility.Collapsed;
            ToolTipService.SetToolTip(itemExpand, "Show the fields panel");
            
            if(AllowCollapse)
            {
                // Inserting expand and then collapse at index 0 leaves collapse first and expand
                // second, both ahead of the existing menu items.
                menu.Items.Insert(0, itemExpand);
                menu.Items.Insert(0, itemCollapse);
            }

            var panel = slPage.OlapPanel;
            var parent = panel.Parent as Grid;
            GridSplitter splitter = null;
            // The first GridSplitter beside the fields panel is hidden and shown together with it;
            // both handlers use it without a null check.
            foreach (var child in parent.Children)
            {
                if(child is GridSplitter)
                {
                    splitter = child as GridSplitter;
                    break;
                }
            }

            itemCollapse.Click += (s, e) =>
            {
                // A fixed pixel width on column 0, such as one left by dragging the splitter,
                // would keep empty space after the panel is hidden, so columns 0 and 1 are
                // switched to Auto; expanding leaves them Auto.
                if(parent.ColumnDefinitions[0].Width.IsAbsolute)
                {
                    parent.ColumnDefinitions[0].Width = GridLength.Auto;
                    parent.ColumnDefinitions[1].Width = GridLength.Auto;
                }
                panel.Visibility = Visibility.Collapsed;
                splitter.Visibility = Visibility.Collapsed;
                itemCollapse.Visibility = Visibility.Collapsed;
                itemExpand.Visibility = Visibility.Visible;
                Collapsed = true;
            };

            itemExpand.Click += (s, e) =>
            {
                panel.Visibility = Visibility.Visible;
                splitter.Visibility = Visibility.Visible;
                itemExpand.Visibility = Visibility.Collapsed;
                itemCollapse.Visibility = Visibility.Visible;
                Collapsed = false;
            };

            if (Collapsed)
            {
                panel.Visibility = Visibility.Collapsed;
                splitter.Visibility = Visibility.Collapsed;
            }
            #endregion
        }

        /// <summary>
        /// Applies the same Add rule as the selection handler when editing of the text is
        /// committed, and leaves the Remove item unchanged.
        /// </summary>
        private void combo_EditCompleted(object sender, EventArgs e)
        {
            if(!string.IsNullOrWhiteSpace(combo.Text))
                itemAdd.IsEnabled = !Favorites.Any(p => p.Key == combo.Text);
            else
                itemAdd.IsEnabled = false;
        }

        Image GetImage(string name)
        {
            // For the name "PanelCollapse" this loads Resources/PanelCollapse.png from the client
            // assembly and returns it as a 16 by 16 menu icon.
            var img = new BitmapImage(new Uri(string.Format("/C1.LightSwitch.Olap.Client;component/Resources/{0}.png", name), UriKind.Relative));
            return new Image { Source = img, Width = 16, Height = 16, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3) };
        }

        public void Load(XmlReader reader)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ObservableCollection<KeyValuePair<string, string>>));
            // Loading replaces the favorites rather than merging them, and the combo must be
            // rebound because it still holds the old collection.
            Favorites = ser.Deserialize(reader) as ObservableCollection<KeyValuePair<string, string>>;
            combo.ItemsSource = Favorites;
        }

        public void Save(XmlWriter writer)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ObservableCollection<KeyValuePair<string, string>>));
            ser.Serialize(writer, Favorites);
        }
    }

    /// <summary>
    /// Inside this namespace this struct shadows the framework KeyValuePair; its public setters let
    /// XmlSerializer write and read Key and Value, and each entry is serialized under the type name
    /// OlapView.
    /// </summary>
    [XmlTypeAttribute(TypeName = "OlapView")]
    public struct KeyValuePair<K, V>
    {
        /// <summary>
        /// Chaining to this() zero-initializes the struct so that the property setters may be
        /// called in the constructor body.
        /// </summary>
        public KeyValuePair(K k, V v)
            : this()
        {
            Key = k;
            Value = v;
        }
        public K Key { get; set; }
        public V Value { get; set; }
    }

    /// <summary>
    /// Converts <see cref="ComboBox"/> item's value into a string and viceversa.
    /// </summary>
    public class FavoritesConverter : TypeConverter
    {
        C1ComboBox _combo;
        public FavoritesConverter(C1ComboBox combo)
        {
            _combo = combo;
        }

        /// <summary>
        /// Entries are displayed by their Key, null becomes an empty string and any other value
        /// passes through unchanged.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is KeyValuePair<string, string>)
                return ((KeyValuePair<string, string>)value).Key;
            if(value == null)
                return string.Empty;
            return value;
        }

        /// <summary>
        /// Typed text returns the first entry whose Key equals it; otherwise a new entry with an
        /// empty Value is returned, which the selection handler ignores.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string key = (string)value;
            var collection = (ObservableCollection<KeyValuePair<string, string>>)_combo.ItemsSource;
            if(collection.Any(p => p.Key == key))
                return collection.First(p => p.Key == key);
            return new KeyValuePair<string, string>(key, string.Empty);
        }
    }
}
