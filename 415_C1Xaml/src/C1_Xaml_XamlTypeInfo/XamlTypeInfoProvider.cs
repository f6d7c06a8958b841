/*
 * Gives code that holds only object references typed read and write access to properties of the
 * list, brush-builder, panel, menu, scroll-viewer and progress controls. Each getter casts its
 * instance argument to the declaring control type and returns the property as object, boxing it
 * when the property is a value type. Each setter casts the instance the same way, converts Value
 * with a plain C# cast to the type the property accepts, and then assigns it. A getter and its
 * setter share the numeric part of their names, and the numbers run in order from 84 to 184
 * through the file. The methods keep no state between calls and need no call order; what each call
 * needs is an instance of the named type and, for setters, a Value that survives the cast.
 */
namespace C1.Xaml.C1_Xaml_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;
    using Windows.UI.Xaml.Navigation;

    partial class XamlTypeInfoProvider
    {
        /// <summary>
        /// Casts the instance to C1ListBox and returns SelectedItems unchanged as object. A null
        /// instance passes the cast and then fails on the member access with
        /// NullReferenceException, while an object of any other type fails the cast with
        /// InvalidCastException. Every accessor below fails in these same two ways.
        /// </summary>
        private object get_84_C1ListBox_SelectedItems(object instance)
        {
            C1ListBox that = (C1ListBox)instance;
            return that.SelectedItems;
        }
        /// <summary>
        /// The cast accepts any IEnumerable, so a List&lt;int&gt; passes, and so does a string,
        /// because string implements IEnumerable. Null also passes the cast and is assigned as it
        /// is. A boxed int is rejected with InvalidCastException before the property is touched.
        /// </summary>
        private void set_84_C1ListBox_SelectedItems(object instance, object Value)
        {
            C1ListBox that = (C1ListBox)instance;
            that.SelectedItems = (System.Collections.IEnumerable)Value;
        }
        /// <summary>
        /// If State is a value type, each call returns a new boxed copy, so changing the returned
        /// object never changes the item.
        /// </summary>
        private object get_85_C1ListViewerItem_State(object instance)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            return that.State;
        }
        /// <summary>
        /// Value goes through a single cast to C1ListBoxItemState with no other check, so the
        /// conversion rules of that type decide what is accepted. The setter adds no validation or
        /// clamping of its own.
        /// </summary>
        private void set_85_C1ListViewerItem_State(object instance, object Value)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            that.State = (C1ListBoxItemState)Value;
        }
        /// <summary>
        /// PreviewContent is returned as whatever object the item holds, with no conversion in
        /// between.
        /// </summary>
        private object get_86_C1ListViewerItem_PreviewContent(object instance)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            return that.PreviewContent;
        }
        /// <summary>
        /// Value is assigned without any cast, so any object, including null, is stored unchanged.
        /// The Icon, CommandParameter and Header setters further down work the same way, and none
        /// of them can throw InvalidCastException on Value.
        /// </summary>
        private void set_86_C1ListViewerItem_PreviewContent(object instance, object Value)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            that.PreviewContent = Value;
        }
        private object get_87_C1ListViewerItem_PreviewContentTemplate(object instance)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            return that.PreviewContentTemplate;
        }
        /// <summary>
        /// This is a reference cast to DataTemplate, so null is assigned as null and an instance of
        /// a class derived from DataTemplate is also accepted.
        /// </summary>
        private void set_87_C1ListViewerItem_PreviewContentTemplate(object instance, object Value)
        {
            C1ListViewerItem that = (C1ListViewerItem)instance;
            that.PreviewContentTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
        /// <summary>
        /// Reads IsSelected through the same cast-then-read path; the result reaches the caller as
        /// object.
        /// </summary>
        private object get_88_C1ListBoxItem_IsSelected(object instance)
        {
            C1ListBoxItem that = (C1ListBoxItem)instance;
            return that.IsSelected;
        }
        private object get_89_C1ListBoxItem_SelectedBackground(object instance)
        {
            C1ListBoxItem that = (C1ListBoxItem)instance;
            return that.SelectedBackground;
        }
        /// <summary>
        /// Any subclass of Brush passes the cast, for example SolidColorBrush or
        /// LinearGradientBrush. A boxed Windows.UI.Color is rejected with InvalidCastException even
        /// though it describes a colour.
        /// </summary>
        private void set_89_C1ListBoxItem_SelectedBackground(object instance, object Value)
        {
            C1ListBoxItem that = (C1ListBoxItem)instance;
            that.SelectedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_90_C1ListBoxItem_MouseOverBrush(object instance)
        {
            C1ListBoxItem that = (C1ListBoxItem)instance;
            return that.MouseOverBrush;
        }
        /// <summary>
        /// Same Brush cast as the SelectedBackground setter; null is assigned as null.
        /// </summary>
        private void set_90_C1ListBoxItem_MouseOverBrush(object instance, object Value)
        {
            C1ListBoxItem that = (C1ListBoxItem)instance;
            that.MouseOverBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_91_C1BrushBuilder_Input(object instance)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            return that.Input;
        }
        /// <summary>
        /// Input accepts any Brush subclass or null through the reference cast.
        /// </summary>
        private void set_91_C1BrushBuilder_Input(object instance, object Value)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            that.Input = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_92_C1BrushBuilder_DesignColor(object instance)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            return that.DesignColor;
        }
        /// <summary>
        /// Windows.UI.Color is a struct, so this cast unboxes. Value must be a boxed Color: null
        /// throws NullReferenceException and the string "Red" throws InvalidCastException.
        /// </summary>
        private void set_92_C1BrushBuilder_DesignColor(object instance, object Value)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            that.DesignColor = (Windows.UI.Color)Value;
        }
        private object get_93_C1BrushBuilder_DesignBrush(object instance)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            return that.DesignBrush;
        }
        /// <summary>
        /// DesignBrush uses the same Brush reference cast as Input, so a null or derived brush
        /// passes.
        /// </summary>
        private void set_93_C1BrushBuilder_DesignBrush(object instance, object Value)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            that.DesignBrush = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_94_C1BrushBuilder_ExtrapolationMethod(object instance)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            return that.ExtrapolationMethod;
        }
        /// <summary>
        /// The cast to BrushBuilderExtrapolationMethod is the only conversion applied to Value.
        /// </summary>
        private void set_94_C1BrushBuilder_ExtrapolationMethod(object instance, object Value)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            that.ExtrapolationMethod = (BrushBuilderExtrapolationMethod)Value;
        }
        /// <summary>
        /// Output is read on each call, so the caller always gets the value the builder holds at
        /// that moment.
        /// </summary>
        private object get_95_C1BrushBuilder_Output(object instance)
        {
            C1BrushBuilder that = (C1BrushBuilder)instance;
            return that.Output;
        }
        /// <summary>
        /// Returns VisibleColumnsCount boxed as object when it is a value type, so the caller has
        /// to unbox it to use it as a number.
        /// </summary>
        private object get_96_C1TileListBoxPanel_VisibleColumnsCount(object instance)
        {
            C1TileListBoxPanel that = (C1TileListBoxPanel)instance;
            return that.VisibleColumnsCount;
        }
        /// <summary>
        /// Owner is returned as object, so the caller must cast it back to use any of its members.
        /// </summary>
        private object get_97_C1ListViewerPanel_Owner(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.Owner;
        }
        private object get_98_C1ListViewerPanel_Zoom(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.Zoom;
        }
        /// <summary>
        /// Value is cast to C1ZoomUnit and assigned; the getter above returns the property, not
        /// this argument.
        /// </summary>
        private void set_98_C1ListViewerPanel_Zoom(object instance, object Value)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            that.Zoom = (C1ZoomUnit)Value;
        }
        /// <summary>
        /// ItemWidth and the panel getters after it are read one at a time, and each call reads the
        /// panel afresh. Two calls made between layout passes can therefore disagree.
        /// </summary>
        private object get_99_C1ListViewerPanel_ItemWidth(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.ItemWidth;
        }
        private object get_100_C1ListViewerPanel_ItemHeight(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.ItemHeight;
        }
        private object get_101_C1ListViewerPanel_Padding(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.Padding;
        }
        private object get_102_C1ListViewerPanel_Orientation(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.Orientation;
        }
        private object get_103_C1ListViewerPanel_ViewportGap(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.ViewportGap;
        }
        private object get_104_C1ListViewerPanel_ViewportPreviewGap(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.ViewportPreviewGap;
        }
        /// <summary>
        /// ActualZoom is read on its own, apart from the Zoom property that the setter above
        /// writes.
        /// </summary>
        private object get_105_C1ListViewerPanel_ActualZoom(object instance)
        {
            C1ListViewerPanel that = (C1ListViewerPanel)instance;
            return that.ActualZoom;
        }
        /// <summary>
        /// Casts to C1VirtualizingPanel, so an instance of any class derived from it is also
        /// accepted.
        /// </summary>
        private object get_106_C1VirtualizingPanel_ItemContainerGenerator(object instance)
        {
            C1VirtualizingPanel that = (C1VirtualizingPanel)instance;
            return that.ItemContainerGenerator;
        }
        private object get_107_C1MenuItem_HighlightedBackground(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.HighlightedBackground;
        }
        /// <summary>
        /// Menu items take the same Brush reference cast as the list and brush-builder setters;
        /// null passes.
        /// </summary>
        private void set_107_C1MenuItem_HighlightedBackground(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.HighlightedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_108_C1MenuItem_OpenedBackground(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.OpenedBackground;
        }
        private void set_108_C1MenuItem_OpenedBackground(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.OpenedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        /// <summary>
        /// ParentItem is returned as object without conversion.
        /// </summary>
        private object get_109_C1MenuItem_ParentItem(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.ParentItem;
        }
        /// <summary>
        /// The member is resolved through the static type C1MenuItem. Whichever Parent member is
        /// visible on that type is the one read, including a member that hides an inherited one of
        /// the same name.
        /// </summary>
        private object get_110_C1MenuItem_Parent(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.Parent;
        }
        private object get_111_C1MenuItem_Menu(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.Menu;
        }
        /// <summary>
        /// If Index is a value type, it comes back as a boxed copy that the caller must unbox to
        /// the exact type.
        /// </summary>
        private object get_112_C1MenuItem_Index(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.Index;
        }
        private object get_113_C1MenuItem_TextAlignment(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.TextAlignment;
        }
        /// <summary>
        /// TextAlignment is a platform enum, so the cast unboxes: a null Value throws
        /// NullReferenceException instead of assigning a default.
        /// </summary>
        private void set_113_C1MenuItem_TextAlignment(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.TextAlignment = (Windows.UI.Xaml.TextAlignment)Value;
        }
        private object get_114_C1MenuItem_TextWrapping(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.TextWrapping;
        }
        /// <summary>
        /// TextWrapping is also a platform enum, so it unboxes the same way: null throws
        /// NullReferenceException.
        /// </summary>
        private void set_114_C1MenuItem_TextWrapping(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.TextWrapping = (Windows.UI.Xaml.TextWrapping)Value;
        }
        private object get_115_C1MenuItem_Icon(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.Icon;
        }
        /// <summary>
        /// Value is stored without conversion, so the icon can be any object or null.
        /// </summary>
        private void set_115_C1MenuItem_Icon(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.Icon = Value;
        }
        private object get_116_C1MenuItem_IsSubmenuOpen(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.IsSubmenuOpen;
        }
        /// <summary>
        /// The cast unboxes to bool. A boxed true or false works, but the string "true" throws
        /// InvalidCastException and null throws NullReferenceException.
        /// </summary>
        private void set_116_C1MenuItem_IsSubmenuOpen(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.IsSubmenuOpen = (bool)Value;
        }
        private object get_117_C1MenuItem_IsCheckable(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.IsCheckable;
        }
        /// <summary>
        /// IsCheckable follows the same bool unboxing rule as IsSubmenuOpen.
        /// </summary>
        private void set_117_C1MenuItem_IsCheckable(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.IsCheckable = (bool)Value;
        }
        private object get_118_C1MenuItem_IsChecked(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.IsChecked;
        }
        /// <summary>
        /// IsChecked also unboxes Value as bool, with the same null and string failures.
        /// </summary>
        private void set_118_C1MenuItem_IsChecked(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.IsChecked = (bool)Value;
        }
        private object get_119_C1MenuItem_IsHighlighted(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.IsHighlighted;
        }
        /// <summary>
        /// IsHighlighted can be written here as well as read, through the same bool unboxing.
        /// </summary>
        private void set_119_C1MenuItem_IsHighlighted(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.IsHighlighted = (bool)Value;
        }
        private object get_120_C1MenuItem_GroupName(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.GroupName;
        }
        /// <summary>
        /// A string cast lets null through, and an empty string is assigned like any other string.
        /// A non-string such as a boxed int throws InvalidCastException.
        /// </summary>
        private void set_120_C1MenuItem_GroupName(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.GroupName = (string)Value;
        }
        private object get_121_C1MenuItem_SubMenuMaxHeight(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.SubMenuMaxHeight;
        }
        /// <summary>
        /// The unboxing to double requires a boxed double exactly. Passing a boxed int 300 throws
        /// InvalidCastException, so the caller must pass 300.0.
        /// </summary>
        private void set_121_C1MenuItem_SubMenuMaxHeight(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.SubMenuMaxHeight = (double)Value;
        }
        private object get_122_C1MenuItem_Command(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.Command;
        }
        /// <summary>
        /// Any object that implements System.Windows.Input.ICommand passes the cast, whatever its
        /// concrete class; null is assigned as null.
        /// </summary>
        private void set_122_C1MenuItem_Command(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.Command = (System.Windows.Input.ICommand)Value;
        }
        private object get_123_C1MenuItem_CommandParameter(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.CommandParameter;
        }
        /// <summary>
        /// CommandParameter, like Icon, is stored without conversion, so null and objects of any
        /// type are accepted.
        /// </summary>
        private void set_123_C1MenuItem_CommandParameter(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.CommandParameter = Value;
        }
        private object get_124_C1MenuItem_FocusCuesVisibility(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.FocusCuesVisibility;
        }
        /// <summary>
        /// Visibility is a platform enum, so the cast unboxes and null throws
        /// NullReferenceException.
        /// </summary>
        private void set_124_C1MenuItem_FocusCuesVisibility(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_125_C1MenuItem_DisabledCuesVisibility(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.DisabledCuesVisibility;
        }
        /// <summary>
        /// DisabledCuesVisibility follows the same Visibility unboxing as FocusCuesVisibility.
        /// </summary>
        private void set_125_C1MenuItem_DisabledCuesVisibility(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_126_C1MenuItem_HeaderBackground(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.HeaderBackground;
        }
        /// <summary>
        /// HeaderBackground and HeaderForeground both take any Brush subclass or null.
        /// </summary>
        private void set_126_C1MenuItem_HeaderBackground(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.HeaderBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_127_C1MenuItem_HeaderForeground(object instance)
        {
            C1MenuItem that = (C1MenuItem)instance;
            return that.HeaderForeground;
        }
        private void set_127_C1MenuItem_HeaderForeground(object instance, object Value)
        {
            C1MenuItem that = (C1MenuItem)instance;
            that.HeaderForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_128_C1HierarchicalPresenter_ItemContainerStyle(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.ItemContainerStyle;
        }
        /// <summary>
        /// Style is a reference cast, so null is assigned and no check is made that the style
        /// targets the item's type.
        /// </summary>
        private void set_128_C1HierarchicalPresenter_ItemContainerStyle(object instance, object Value)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            that.ItemContainerStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_129_C1HierarchicalPresenter_ItemContainerStyleSelector(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.ItemContainerStyleSelector;
        }
        /// <summary>
        /// Value must be a C1StyleSelector or a class derived from it; null passes.
        /// </summary>
        private void set_129_C1HierarchicalPresenter_ItemContainerStyleSelector(object instance, object Value)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            that.ItemContainerStyleSelector = (C1StyleSelector)Value;
        }
        private object get_130_C1HierarchicalPresenter_ItemTemplateSelector(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.ItemTemplateSelector;
        }
        /// <summary>
        /// Value must be a C1DataTemplateSelector or derived from it; null passes through the
        /// reference cast.
        /// </summary>
        private void set_130_C1HierarchicalPresenter_ItemTemplateSelector(object instance, object Value)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            that.ItemTemplateSelector = (C1DataTemplateSelector)Value;
        }
        /// <summary>
        /// HasItems is read afresh on each call, so it follows the presenter's current items.
        /// </summary>
        private object get_131_C1HierarchicalPresenter_HasItems(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.HasItems;
        }
        /// <summary>
        /// ParentCollection and ParentItemsSource are returned as object, so the caller casts them
        /// back to use them.
        /// </summary>
        private object get_132_C1HierarchicalPresenter_ParentCollection(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.ParentCollection;
        }
        private object get_133_C1HierarchicalPresenter_ParentItemsSource(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.ParentItemsSource;
        }
        private object get_134_C1HierarchicalPresenter_Header(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.Header;
        }
        /// <summary>
        /// Header takes Value without conversion, so text, an element or null is stored as given.
        /// </summary>
        private void set_134_C1HierarchicalPresenter_Header(object instance, object Value)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            that.Header = Value;
        }
        private object get_135_C1HierarchicalPresenter_HeaderTemplate(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.HeaderTemplate;
        }
        private void set_135_C1HierarchicalPresenter_HeaderTemplate(object instance, object Value)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            that.HeaderTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
        /// <summary>
        /// IsMouseOver is read through the presenter's own member; the C1Separator getter below
        /// reads the separator's own member in the same way.
        /// </summary>
        private object get_136_C1HierarchicalPresenter_IsMouseOver(object instance)
        {
            C1HierarchicalPresenter that = (C1HierarchicalPresenter)instance;
            return that.IsMouseOver;
        }
        private object get_137_C1Separator_FirstLevelTemplate(object instance)
        {
            C1Separator that = (C1Separator)instance;
            return that.FirstLevelTemplate;
        }
        /// <summary>
        /// The cast is to ControlTemplate, not DataTemplate, so passing a DataTemplate throws
        /// InvalidCastException.
        /// </summary>
        private void set_137_C1Separator_FirstLevelTemplate(object instance, object Value)
        {
            C1Separator that = (C1Separator)instance;
            that.FirstLevelTemplate = (Windows.UI.Xaml.Controls.ControlTemplate)Value;
        }
        private object get_138_C1Separator_Orientation(object instance)
        {
            C1Separator that = (C1Separator)instance;
            return that.Orientation;
        }
        /// <summary>
        /// Orientation is a platform enum, so null throws NullReferenceException when the cast
        /// unboxes it.
        /// </summary>
        private void set_138_C1Separator_Orientation(object instance, object Value)
        {
            C1Separator that = (C1Separator)instance;
            that.Orientation = (Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_139_C1Separator_IsMouseOver(object instance)
        {
            C1Separator that = (C1Separator)instance;
            return that.IsMouseOver;
        }
        private object get_140_C1Menu_HighlightedBackground(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.HighlightedBackground;
        }
        /// <summary>
        /// C1Menu has its own brush properties, separate from those on C1MenuItem, and both use the
        /// same Brush cast.
        /// </summary>
        private void set_140_C1Menu_HighlightedBackground(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.HighlightedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_141_C1Menu_OpenedBackground(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.OpenedBackground;
        }
        private void set_141_C1Menu_OpenedBackground(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.OpenedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_142_C1Menu_FirstLevelStyle(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.FirstLevelStyle;
        }
        /// <summary>
        /// FirstLevelStyle, NonFirstLevelStyle and SeparatorStyle each take a Style reference or
        /// null, with no check on the style's target type.
        /// </summary>
        private void set_142_C1Menu_FirstLevelStyle(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.FirstLevelStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_143_C1Menu_NonFirstLevelStyle(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.NonFirstLevelStyle;
        }
        private void set_143_C1Menu_NonFirstLevelStyle(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.NonFirstLevelStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_144_C1Menu_SeparatorStyle(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.SeparatorStyle;
        }
        private void set_144_C1Menu_SeparatorStyle(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.SeparatorStyle = (Windows.UI.Xaml.Style)Value;
        }
        private object get_145_C1Menu_MenuOpenDelay(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.MenuOpenDelay;
        }
        /// <summary>
        /// The cast unboxes to int exactly: a boxed long 250L or a boxed double 250.0 throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        private void set_145_C1Menu_MenuOpenDelay(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.MenuOpenDelay = (int)Value;
        }
        private object get_146_C1Menu_AutoClose(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.AutoClose;
        }
        /// <summary>
        /// AutoClose and DetectBoundaries each unbox Value as bool, so a boxed bool is required.
        /// </summary>
        private void set_146_C1Menu_AutoClose(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.AutoClose = (bool)Value;
        }
        private object get_147_C1Menu_DetectBoundaries(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.DetectBoundaries;
        }
        private void set_147_C1Menu_DetectBoundaries(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.DetectBoundaries = (bool)Value;
        }
        private object get_148_C1Menu_Orientation(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.Orientation;
        }
        private void set_148_C1Menu_Orientation(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.Orientation = (Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_149_C1Menu_SubMenuMaxHeight(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.SubMenuMaxHeight;
        }
        /// <summary>
        /// Like the C1MenuItem setter with the same name, this needs a boxed double, so a boxed int
        /// fails.
        /// </summary>
        private void set_149_C1Menu_SubMenuMaxHeight(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.SubMenuMaxHeight = (double)Value;
        }
        /// <summary>
        /// IsFocused is read each time it is called; its value is not stored here.
        /// </summary>
        private object get_150_C1Menu_IsFocused(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.IsFocused;
        }
        private object get_151_C1Menu_FocusCuesVisibility(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.FocusCuesVisibility;
        }
        /// <summary>
        /// The menu-level cue visibility setters unbox Visibility exactly as the C1MenuItem ones
        /// do.
        /// </summary>
        private void set_151_C1Menu_FocusCuesVisibility(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.FocusCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_152_C1Menu_DisabledCuesVisibility(object instance)
        {
            C1Menu that = (C1Menu)instance;
            return that.DisabledCuesVisibility;
        }
        private void set_152_C1Menu_DisabledCuesVisibility(object instance, object Value)
        {
            C1Menu that = (C1Menu)instance;
            that.DisabledCuesVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_153_C1ContextMenu_HighlightedBackground(object instance)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            return that.HighlightedBackground;
        }
        private void set_153_C1ContextMenu_HighlightedBackground(object instance, object Value)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            that.HighlightedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_154_C1ContextMenu_OpenedBackground(object instance)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            return that.OpenedBackground;
        }
        private void set_154_C1ContextMenu_OpenedBackground(object instance, object Value)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            that.OpenedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        /// <summary>
        /// Offset is returned boxed when it is a value type, so changing the returned object does
        /// not move the menu.
        /// </summary>
        private object get_155_C1ContextMenu_Offset(object instance)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            return that.Offset;
        }
        private object get_156_C1ContextMenu_PlacementTarget(object instance)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            return that.PlacementTarget;
        }
        /// <summary>
        /// Value must be a FrameworkElement or derived from it, so any control passes the cast;
        /// null passes as well.
        /// </summary>
        private void set_156_C1ContextMenu_PlacementTarget(object instance, object Value)
        {
            C1ContextMenu that = (C1ContextMenu)instance;
            that.PlacementTarget = (Windows.UI.Xaml.FrameworkElement)Value;
        }
        private object get_157_C1MenuList_HighlightedBackground(object instance)
        {
            C1MenuList that = (C1MenuList)instance;
            return that.HighlightedBackground;
        }
        /// <summary>
        /// C1MenuList takes the same two brush properties as C1Menu and C1ContextMenu, with the
        /// same Brush cast.
        /// </summary>
        private void set_157_C1MenuList_HighlightedBackground(object instance, object Value)
        {
            C1MenuList that = (C1MenuList)instance;
            that.HighlightedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_158_C1MenuList_OpenedBackground(object instance)
        {
            C1MenuList that = (C1MenuList)instance;
            return that.OpenedBackground;
        }
        private void set_158_C1MenuList_OpenedBackground(object instance, object Value)
        {
            C1MenuList that = (C1MenuList)instance;
            that.OpenedBackground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_159_C1ScrollViewer_HorizontalScrollBarVisibility(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.HorizontalScrollBarVisibility;
        }
        private void set_159_C1ScrollViewer_HorizontalScrollBarVisibility(object instance, object Value)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            // The cast is to Windows.UI.Xaml.Visibility, so a caller must pass a boxed Visibility
            // here, and null throws NullReferenceException.
            that.HorizontalScrollBarVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        private object get_160_C1ScrollViewer_VerticalScrollBarVisibility(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.VerticalScrollBarVisibility;
        }
        private void set_160_C1ScrollViewer_VerticalScrollBarVisibility(object instance, object Value)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            // VerticalScrollBarVisibility uses the same Visibility unboxing as the horizontal
            // setter.
            that.VerticalScrollBarVisibility = (Windows.UI.Xaml.Visibility)Value;
        }
        /// <summary>
        /// ExtentHeight and the extent, offset, scrollable-size and viewport getters after it are
        /// separate calls. Each one reads the viewer's current value, so values read one after
        /// another may come from different layout states.
        /// </summary>
        private object get_161_C1ScrollViewer_ExtentHeight(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ExtentHeight;
        }
        private object get_162_C1ScrollViewer_ExtentWidth(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ExtentWidth;
        }
        private object get_163_C1ScrollViewer_HorizontalOffset(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.HorizontalOffset;
        }
        private object get_164_C1ScrollViewer_ScrollableHeight(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ScrollableHeight;
        }
        private object get_165_C1ScrollViewer_ScrollableWidth(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ScrollableWidth;
        }
        private object get_166_C1ScrollViewer_VerticalOffset(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.VerticalOffset;
        }
        private object get_167_C1ScrollViewer_ViewportHeight(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ViewportHeight;
        }
        private object get_168_C1ScrollViewer_ViewportWidth(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ViewportWidth;
        }
        /// <summary>
        /// The CanScroll getters are read one at a time. Checking two directions means two calls,
        /// and each call casts the instance again.
        /// </summary>
        private object get_169_C1ScrollViewer_CanScrollUp(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.CanScrollUp;
        }
        private object get_170_C1ScrollViewer_CanScrollRight(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.CanScrollRight;
        }
        private object get_171_C1ScrollViewer_CanScrollLeft(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.CanScrollLeft;
        }
        private object get_172_C1ScrollViewer_CanScrollDown(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.CanScrollDown;
        }
        private object get_173_C1ScrollViewer_HorizontalSmallChange(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.HorizontalSmallChange;
        }
        /// <summary>
        /// Both small-change setters require a boxed double exactly: passing 16 as a boxed int
        /// throws InvalidCastException, so the caller must pass 16.0.
        /// </summary>
        private void set_173_C1ScrollViewer_HorizontalSmallChange(object instance, object Value)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            that.HorizontalSmallChange = (double)Value;
        }
        private object get_174_C1ScrollViewer_VerticalSmallChange(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.VerticalSmallChange;
        }
        private void set_174_C1ScrollViewer_VerticalSmallChange(object instance, object Value)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            that.VerticalSmallChange = (double)Value;
        }
        private object get_175_C1ScrollViewer_ScrollMode(object instance)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            return that.ScrollMode;
        }
        /// <summary>
        /// ScrollMode is converted with a cast to Windows.UI.Xaml.Controls.ClickMode, so Value must
        /// be a boxed ClickMode, and null throws NullReferenceException.
        /// </summary>
        private void set_175_C1ScrollViewer_ScrollMode(object instance, object Value)
        {
            C1ScrollViewer that = (C1ScrollViewer)instance;
            that.ScrollMode = (Windows.UI.Xaml.Controls.ClickMode)Value;
        }
        private object get_176_C1ProgressBar_IndeterminateForeground(object instance)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            return that.IndeterminateForeground;
        }
        /// <summary>
        /// The indeterminate brush takes any Brush subclass or null.
        /// </summary>
        private void set_176_C1ProgressBar_IndeterminateForeground(object instance, object Value)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            that.IndeterminateForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_177_C1ProgressBar_CornerRadius(object instance)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            return that.CornerRadius;
        }
        /// <summary>
        /// CornerRadius is a struct, so Value must be a boxed CornerRadius: a boxed double 4.0
        /// throws InvalidCastException even though it could describe uniform corners.
        /// </summary>
        private void set_177_C1ProgressBar_CornerRadius(object instance, object Value)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            that.CornerRadius = (Windows.UI.Xaml.CornerRadius)Value;
        }
        /// <summary>
        /// TemplateSettings is returned as object, so the caller casts it back to reach its
        /// members.
        /// </summary>
        private object get_178_C1ProgressBar_TemplateSettings(object instance)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            return that.TemplateSettings;
        }
        private object get_179_C1ProgressBar_IsIndeterminate(object instance)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            return that.IsIndeterminate;
        }
        /// <summary>
        /// IsIndeterminate unboxes Value as bool; null throws NullReferenceException.
        /// </summary>
        private void set_179_C1ProgressBar_IsIndeterminate(object instance, object Value)
        {
            C1ProgressBar that = (C1ProgressBar)instance;
            that.IsIndeterminate = (bool)Value;
        }
        private object get_180_C1ProgressIndicator_HeaderForeground(object instance)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            return that.HeaderForeground;
        }
        /// <summary>
        /// Same Brush reference cast as the other header foreground setter above.
        /// </summary>
        private void set_180_C1ProgressIndicator_HeaderForeground(object instance, object Value)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            that.HeaderForeground = (Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_181_C1ProgressIndicator_HorizontalHeaderAlignment(object instance)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            return that.HorizontalHeaderAlignment;
        }
        private void set_181_C1ProgressIndicator_HorizontalHeaderAlignment(object instance, object Value)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            // HorizontalAlignment is a platform enum, so Value must be a boxed
            // HorizontalAlignment, and null throws NullReferenceException.
            that.HorizontalHeaderAlignment = (Windows.UI.Xaml.HorizontalAlignment)Value;
        }
        private object get_182_C1ProgressIndicator_IsActive(object instance)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            return that.IsActive;
        }
        private void set_182_C1ProgressIndicator_IsActive(object instance, object Value)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            // IsActive needs a boxed bool, just like IsIndeterminate on the progress bar.
            that.IsActive = (bool)Value;
        }
        private object get_183_C1ProgressIndicator_Header(object instance)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            return that.Header;
        }
        /// <summary>
        /// Header is stored without conversion, the same as the C1HierarchicalPresenter Header
        /// setter.
        /// </summary>
        private void set_183_C1ProgressIndicator_Header(object instance, object Value)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            that.Header = Value;
        }
        private object get_184_C1ProgressIndicator_HeaderTemplate(object instance)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            return that.HeaderTemplate;
        }
        /// <summary>
        /// HeaderTemplate takes a DataTemplate or null through a reference cast; a ControlTemplate
        /// throws InvalidCastException.
        /// </summary>
        private void set_184_C1ProgressIndicator_HeaderTemplate(object instance, object Value)
        {
            C1ProgressIndicator that = (C1ProgressIndicator)instance;
            that.HeaderTemplate = (Windows.UI.Xaml.DataTemplate)Value;
        }
    }
}
