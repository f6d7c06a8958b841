#pragma warning disable 1591

namespace C1.Xaml.InputPanel.C1_UWP_InputPanel_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Controls;
    internal partial class XamlTypeInfoProvider
    {
        private object get_12_GaldaZoPanel_ValidationBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationBackground;
        }
        private void set_12_GaldaZoPanel_ValidationBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_13_GaldaZoPanel_FooterBorderStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterBorderStyle;
        }
        private void set_13_GaldaZoPanel_FooterBorderStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterBorderStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_14_GaldaZoPanel_HeaderFontSize(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontSize;
        }
        private void set_14_GaldaZoPanel_HeaderFontSize(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontSize = (double)Value;
        }
        private object get_15_GaldaZoPanel_HeaderFontWeight(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontWeight;
        }
        private void set_15_GaldaZoPanel_HeaderFontWeight(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontWeight = (global::Windows.UI.Text.FontWeight)Value;
        }
        private object get_16_GaldaZoPanel_LabelForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).LabelForeground;
        }
        private void set_16_GaldaZoPanel_LabelForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).LabelForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_17_GaldaZoPanel_NavigationButtonStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).NavigationButtonStyle;
        }
        private void set_17_GaldaZoPanel_NavigationButtonStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).NavigationButtonStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_18_GaldaZoPanel_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).MouseOverBrush;
        }
        private void set_18_GaldaZoPanel_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_19_GaldaZoPanel_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).PressedBrush;
        }
        private void set_19_GaldaZoPanel_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_20_GaldaZoPanel_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FocusBrush;
        }
        private void set_20_GaldaZoPanel_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_21_GaldaZoPanel_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ButtonBackground;
        }
        private void set_21_GaldaZoPanel_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_22_GaldaZoPanel_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ButtonForeground;
        }
        private void set_22_GaldaZoPanel_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_23_GaldaZoPanel_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).CornerRadius;
        }
        private void set_23_GaldaZoPanel_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_24_GaldaZoPanel_ItemsPanelTemplate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsPanelTemplate;
        }
        private void set_24_GaldaZoPanel_ItemsPanelTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsPanelTemplate = (global::Windows.UI.Xaml.Controls.ItemsPanelTemplate)Value;
        }
        private object get_25_GaldaZoPanel_Header(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).Header;
        }
        private void set_25_GaldaZoPanel_Header(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).Header = (object)Value;
        }
        private object get_26_GaldaZoPanel_AutoCommit(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AutoCommit;
        }
        private void set_26_GaldaZoPanel_AutoCommit(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AutoCommit = (bool)Value;
        }
        private object get_27_GaldaZoPanel_AutoGenerate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AutoGenerate;
        }
        private void set_27_GaldaZoPanel_AutoGenerate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AutoGenerate = (bool)Value;
        }
        private object get_28_GaldaZoPanel_CurrentItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).CurrentItem;
        }
        private void set_28_GaldaZoPanel_CurrentItem(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).CurrentItem = (object)Value;
        }
        private object get_29_GaldaZoPanel_ItemsTemplate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsTemplate;
        }
        private void set_29_GaldaZoPanel_ItemsTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_30_GaldaZoPanel_ItemsSource(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsSource;
        }
        private void set_30_GaldaZoPanel_ItemsSource(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ItemsSource = (global::System.Collections.IEnumerable)Value;
        }
        private object get_31_GaldaZoPanel_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).IsReadOnly;
        }
        private void set_31_GaldaZoPanel_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).IsReadOnly = (bool)Value;
        }
        private object get_32_GaldaZoPanel_DataPagerVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DataPagerVisibility;
        }
        private void set_32_GaldaZoPanel_DataPagerVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DataPagerVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_33_GaldaZoPanel_AddButtonVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AddButtonVisibility;
        }
        private void set_33_GaldaZoPanel_AddButtonVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).AddButtonVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_34_GaldaZoPanel_DeleteButtonVisibility(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DeleteButtonVisibility;
        }
        private void set_34_GaldaZoPanel_DeleteButtonVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DeleteButtonVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_35_GaldaZoPanel_FooterButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterButtonBackground;
        }
        private void set_35_GaldaZoPanel_FooterButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_36_GaldaZoPanel_FooterButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterButtonForeground;
        }
        private void set_36_GaldaZoPanel_FooterButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).FooterButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_37_GaldaZoPanel_DisplayMode(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DisplayMode;
        }
        private void set_37_GaldaZoPanel_DisplayMode(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).DisplayMode = (global::C1.Xaml.InputPanel.PagerDisplayMode)Value;
        }
        private object get_38_GaldaZoPanel_HeaderTemplate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderTemplate;
        }
        private void set_38_GaldaZoPanel_HeaderTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_39_GaldaZoPanel_HeaderFontFamily(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontFamily;
        }
        private void set_39_GaldaZoPanel_HeaderFontFamily(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontFamily = (global::Windows.UI.Xaml.Media.FontFamily)Value;
        }
        private object get_40_GaldaZoPanel_HeaderFontStretch(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontStretch;
        }
        private void set_40_GaldaZoPanel_HeaderFontStretch(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontStretch = (global::Windows.UI.Text.FontStretch)Value;
        }
        private object get_41_GaldaZoPanel_HeaderFontStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontStyle;
        }
        private void set_41_GaldaZoPanel_HeaderFontStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderFontStyle = (global::Windows.UI.Text.FontStyle)Value;
        }
        private object get_42_GaldaZoPanel_HeaderPadding(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderPadding;
        }
        private void set_42_GaldaZoPanel_HeaderPadding(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HeaderPadding = (global::Windows.UI.Xaml.Thickness)Value;
        }
        private object get_43_GaldaZoPanel_HorizontalHeaderAlignment(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HorizontalHeaderAlignment;
        }
        private void set_43_GaldaZoPanel_HorizontalHeaderAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).HorizontalHeaderAlignment = (global::Windows.UI.Xaml.HorizontalAlignment)Value;
        }
        private object get_44_GaldaZoPanel_VerticalHeaderAlignment(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).VerticalHeaderAlignment;
        }
        private void set_44_GaldaZoPanel_VerticalHeaderAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).VerticalHeaderAlignment = (global::Windows.UI.Xaml.VerticalAlignment)Value;
        }
        private object get_45_GaldaZoPanel_ValidationErrors(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationErrors;
        }
        private void set_45_GaldaZoPanel_ValidationErrors(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanel)instance).ValidationErrors = (global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.ErrorInfo>)Value;
        }
        private object get_46_GaldaZoPanelPresenter_LabelForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).LabelForeground;
        }
        private void set_46_GaldaZoPanelPresenter_LabelForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).LabelForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_47_GaldaZoPanelPresenter_ItemsPanelTemplate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ItemsPanelTemplate;
        }
        private void set_47_GaldaZoPanelPresenter_ItemsPanelTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ItemsPanelTemplate = (global::Windows.UI.Xaml.Controls.ItemsPanelTemplate)Value;
        }
        private object get_48_GaldaZoPanelPresenter_AutoGenerate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).AutoGenerate;
        }
        private void set_48_GaldaZoPanelPresenter_AutoGenerate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).AutoGenerate = (bool)Value;
        }
        private object get_49_GaldaZoPanelPresenter_InputControls(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).InputControls;
        }
        private void set_49_GaldaZoPanelPresenter_InputControls(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).InputControls = (global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.InputPanel.GaldaZoBase>)Value;
        }
        private object get_50_GaldaZoBase_LabelForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).LabelForeground;
        }
        private void set_50_GaldaZoBase_LabelForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).LabelForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_51_GaldaZoBase_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).MouseOverBrush;
        }
        private void set_51_GaldaZoBase_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_52_GaldaZoBase_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).PressedBrush;
        }
        private void set_52_GaldaZoBase_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_53_GaldaZoBase_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).FocusBrush;
        }
        private void set_53_GaldaZoBase_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_54_GaldaZoBase_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).CornerRadius;
        }
        private void set_54_GaldaZoBase_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_55_GaldaZoBase_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).ButtonBackground;
        }
        private void set_55_GaldaZoBase_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_56_GaldaZoBase_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).ButtonForeground;
        }
        private void set_56_GaldaZoBase_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_57_GaldaZoBase_DataBinding(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).DataBinding;
        }
        private void set_57_GaldaZoBase_DataBinding(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).DataBinding = (global::Windows.UI.Xaml.Data.Binding)Value;
        }
        private object get_58_GaldaZoBase_Order(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).Order;
        }
        private void set_58_GaldaZoBase_Order(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).Order = (int)Value;
        }
        private object get_59_GaldaZoBase_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).IsReadOnly;
        }
        private void set_59_GaldaZoBase_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).IsReadOnly = (bool)Value;
        }
        private object get_60_GaldaZoBase_Header(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).Header;
        }
        private void set_60_GaldaZoBase_Header(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoBase)instance).Header = (string)Value;
        }
        private object get_61_GaldaZoPanelPresenter_CurrentItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).CurrentItem;
        }
        private void set_61_GaldaZoPanelPresenter_CurrentItem(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).CurrentItem = (object)Value;
        }
        private object get_62_GaldaZoPanelPresenter_ItemsTemplate(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ItemsTemplate;
        }
        private void set_62_GaldaZoPanelPresenter_ItemsTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ItemsTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_63_GaldaZoPanelPresenter_IsReadOnly(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).IsReadOnly;
        }
        private void set_63_GaldaZoPanelPresenter_IsReadOnly(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).IsReadOnly = (bool)Value;
        }
        private object get_64_GaldaZoPanelPresenter_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).CornerRadius;
        }
        private void set_64_GaldaZoPanelPresenter_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_65_GaldaZoPanelPresenter_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).MouseOverBrush;
        }
        private void set_65_GaldaZoPanelPresenter_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_66_GaldaZoPanelPresenter_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).PressedBrush;
        }
        private void set_66_GaldaZoPanelPresenter_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_67_GaldaZoPanelPresenter_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).FocusBrush;
        }
        private void set_67_GaldaZoPanelPresenter_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_68_GaldaZoPanelPresenter_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ButtonBackground;
        }
        private void set_68_GaldaZoPanelPresenter_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_69_GaldaZoPanelPresenter_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ButtonForeground;
        }
        private void set_69_GaldaZoPanelPresenter_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoPanelPresenter)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_70_GaldaZoTextBox_TextWrapping(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoTextBox)instance).TextWrapping;
        }
        private void set_70_GaldaZoTextBox_TextWrapping(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoTextBox)instance).TextWrapping = (global::Windows.UI.Xaml.TextWrapping)Value;
        }
        private object get_71_GaldaZoComboBox_ItemsSource(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoComboBox)instance).ItemsSource;
        }
        private void set_71_GaldaZoComboBox_ItemsSource(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoComboBox)instance).ItemsSource = (global::System.Collections.IEnumerable)Value;
        }
        private object get_72_GaldaZoComboBox_EnumType(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoComboBox)instance).EnumType;
        }
        private void set_72_GaldaZoComboBox_EnumType(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoComboBox)instance).EnumType = (global::System.Type)Value;
        }
        private object get_73_GaldaZoNumericBox_AllowNull(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoNumericBox)instance).AllowNull;
        }
        private void set_73_GaldaZoNumericBox_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoNumericBox)instance).AllowNull = (bool)Value;
        }
        private object get_74_GaldaZoNumericBox_Format(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoNumericBox)instance).Format;
        }
        private void set_74_GaldaZoNumericBox_Format(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoNumericBox)instance).Format = (string)Value;
        }
        private object get_75_GaldaZoMaskedTextBox_Mask(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoMaskedTextBox)instance).Mask;
        }
        private void set_75_GaldaZoMaskedTextBox_Mask(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoMaskedTextBox)instance).Mask = (string)Value;
        }
        private object get_76_GaldaZoCheckBox_IsThreeState(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoCheckBox)instance).IsThreeState;
        }
        private void set_76_GaldaZoCheckBox_IsThreeState(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoCheckBox)instance).IsThreeState = (bool)Value;
        }
        private object get_77_GaldaZoDateTimePicker_EditMode(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoDateTimePicker)instance).EditMode;
        }
        private void set_77_GaldaZoDateTimePicker_EditMode(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoDateTimePicker)instance).EditMode = (global::C1.Xaml.DateTimeEditors.C1DateTimePickerEditMode)Value;
        }
        private object get_78_GaldaZoDateTimePicker_AllowNull(object instance)
        {
            return ((global::C1.Xaml.InputPanel.GaldaZoDateTimePicker)instance).AllowNull;
        }
        private void set_78_GaldaZoDateTimePicker_AllowNull(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.GaldaZoDateTimePicker)instance).AllowNull = (bool)Value;
        }
        private object get_79_C1DataPager_LabelForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).LabelForeground;
        }
        private void set_79_C1DataPager_LabelForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).LabelForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_80_C1DataPager_DisplayMode(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).DisplayMode;
        }
        private void set_80_C1DataPager_DisplayMode(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).DisplayMode = (global::C1.Xaml.InputPanel.PagerDisplayMode)Value;
        }
        private object get_81_C1DataPager_NumericButtonStyle(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).NumericButtonStyle;
        }
        private void set_81_C1DataPager_NumericButtonStyle(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).NumericButtonStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_82_C1DataPager_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).MouseOverBrush;
        }
        private void set_82_C1DataPager_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_83_C1DataPager_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).PressedBrush;
        }
        private void set_83_C1DataPager_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_84_C1DataPager_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).FocusBrush;
        }
        private void set_84_C1DataPager_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_85_C1DataPager_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CornerRadius;
        }
        private void set_85_C1DataPager_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).CornerRadius = (global::Windows.UI.Xaml.CornerRadius)Value;
        }
        private object get_86_C1DataPager_ButtonBackground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).ButtonBackground;
        }
        private void set_86_C1DataPager_ButtonBackground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).ButtonBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_87_C1DataPager_ButtonForeground(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).ButtonForeground;
        }
        private void set_87_C1DataPager_ButtonForeground(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).ButtonForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_88_C1DataPager_CanMoveItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CanMoveItem;
        }
        private object get_89_C1DataPager_CanMoveToFirstItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CanMoveToFirstItem;
        }
        private object get_90_C1DataPager_CanMoveToLastItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CanMoveToLastItem;
        }
        private object get_91_C1DataPager_CanMoveToNextItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CanMoveToNextItem;
        }
        private object get_92_C1DataPager_CanMoveToPreviousItem(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CanMoveToPreviousItem;
        }
        private object get_93_C1DataPager_TotalCount(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).TotalCount;
        }
        private object get_94_C1DataPager_CurrentIndex(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).CurrentIndex;
        }
        private void set_94_C1DataPager_CurrentIndex(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).CurrentIndex = (int)Value;
        }
        private object get_95_C1DataPager_Source(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).Source;
        }
        private void set_95_C1DataPager_Source(object instance, object Value)
        {
            ((global::C1.Xaml.InputPanel.C1DataPager)instance).Source = (global::System.Collections.IEnumerable)Value;
        }
        private object get_96_C1DataPager_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.InputPanel.C1DataPager)instance).IsMouseOver;
        }
        private object get_97_ClearStyleExtensions_MouseOverBrush(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_97_ClearStyleExtensions_MouseOverBrush(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetMouseOverBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_98_ClearStyleExtensions_PressedBrush(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_98_ClearStyleExtensions_PressedBrush(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetPressedBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_99_ClearStyleExtensions_FocusBrush(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_99_ClearStyleExtensions_FocusBrush(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetFocusBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_100_ClearStyleExtensions_CornerRadius(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_100_ClearStyleExtensions_CornerRadius(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.CornerRadius)Value);
        }
        private object get_101_ClearStyleExtensions_ButtonBackground(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_101_ClearStyleExtensions_ButtonBackground(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetButtonBackground((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_102_ClearStyleExtensions_ButtonForeground(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_102_ClearStyleExtensions_ButtonForeground(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetButtonForeground((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_103_ClearStyleExtensions_ButtonCornerRadius(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_103_ClearStyleExtensions_ButtonCornerRadius(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetButtonCornerRadius((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.CornerRadius)Value);
        }
        private object get_104_ClearStyleExtensions_CaretBrush(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_104_ClearStyleExtensions_CaretBrush(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetCaretBrush((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Media.Brush)Value);
        }
        private object get_105_ClearStyleExtensions_ScrollBarStyle(object instance)
        {
            return global::C1.Xaml.InputPanel.ClearStyleExtensions.GetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_105_ClearStyleExtensions_ScrollBarStyle(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.ClearStyleExtensions.SetScrollBarStyle((global::Windows.UI.Xaml.FrameworkElement)instance, (global::Windows.UI.Xaml.Style)Value);
        }
        private object get_106_CommandExtensions_Command(object instance)
        {
            return global::C1.Xaml.InputPanel.CommandExtensions.GetCommand((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_106_CommandExtensions_Command(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.CommandExtensions.SetCommand((global::Windows.UI.Xaml.FrameworkElement)instance, (object)Value);
        }
        private object get_107_CommandExtensions_CommandParameter(object instance)
        {
            return global::C1.Xaml.InputPanel.CommandExtensions.GetCommandParameter((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
        private void set_107_CommandExtensions_CommandParameter(object instance, object Value)
        {
            global::C1.Xaml.InputPanel.CommandExtensions.SetCommandParameter((global::Windows.UI.Xaml.FrameworkElement)instance, (object)Value);
        }
        private object get_108_CommandExtensions_CommandTarget(object instance)
        {
            return global::C1.Xaml.InputPanel.CommandExtensions.GetCommandTarget((global::Windows.UI.Xaml.FrameworkElement)instance);
        }
    }
}
