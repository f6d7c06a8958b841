namespace C1.Xaml.C1_Xaml_XamlTypeInfo
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Windows.ApplicationModel;
    using Windows.ApplicationModel.Activation;
    using Windows.ApplicationModel.Core;
    using Windows.ApplicationModel.Resources;
    using Windows.ApplicationModel.Search;
    using Windows.Foundation.Collections;
    using Windows.Graphics.Display;
    using Windows.Media.Protection.PlayReady;
    using Windows.Storage.Streams;
    using Windows.UI.ApplicationSettings;
    using Windows.UI.Core;
    using Windows.UI.Input;
    using Windows.UI.ViewManagement;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Interop;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Navigation;
    using global::C1.Xaml;
    
    
    /// <summary>
    /// XamlTypeInfoProvider
    /// </summary>
    internal partial class XamlTypeInfoProvider
    {
        private object get_0_C1HeaderedContentControl_HeaderBackground(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderBackground;
        }

        private void set_0_C1HeaderedContentControl_HeaderBackground(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderBackground = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_1_C1HeaderedContentControl_HeaderForeground(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderForeground;
        }

        private void set_1_C1HeaderedContentControl_HeaderForeground(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderForeground = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_2_C1DropDownButton_CornerRadius(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.CornerRadius;
        }

        private void set_2_C1DropDownButton_CornerRadius(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.CornerRadius = ((global::Windows.UI.Xaml.CornerRadius)(Value));
        }

        private object get_3_C1HeaderedContentControl_VerticalHeaderAlignment(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.VerticalHeaderAlignment;
        }

        private void set_3_C1HeaderedContentControl_VerticalHeaderAlignment(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.VerticalHeaderAlignment = ((global::Windows.UI.Xaml.VerticalAlignment)(Value));
        }

        private object get_4_C1HeaderedContentControl_HorizontalHeaderAlignment(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HorizontalHeaderAlignment;
        }

        private void set_4_C1HeaderedContentControl_HorizontalHeaderAlignment(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HorizontalHeaderAlignment = ((global::Windows.UI.Xaml.HorizontalAlignment)(Value));
        }

        private object get_5_C1HeaderedContentControl_HeaderPadding(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderPadding;
        }

        private void set_5_C1HeaderedContentControl_HeaderPadding(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderPadding = ((global::Windows.UI.Xaml.Thickness)(Value));
        }

        private object get_6_C1DropDownButton_IsDropDownOpen(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.IsDropDownOpen;
        }

        private void set_6_C1DropDownButton_IsDropDownOpen(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.IsDropDownOpen = ((bool)(Value));
        }

        private object get_7_C1DropDownButton_DropDownHeight(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.DropDownHeight;
        }

        private void set_7_C1DropDownButton_DropDownHeight(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.DropDownHeight = ((double)(Value));
        }

        private object get_8_C1DropDownButton_DropDownWidth(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.DropDownWidth;
        }

        private void set_8_C1DropDownButton_DropDownWidth(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.DropDownWidth = ((double)(Value));
        }

        private object get_9_C1DropDownButton_MaxDropDownHeight(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.MaxDropDownHeight;
        }

        private void set_9_C1DropDownButton_MaxDropDownHeight(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.MaxDropDownHeight = ((double)(Value));
        }

        private object get_10_C1DropDownButton_MaxDropDownWidth(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.MaxDropDownWidth;
        }

        private void set_10_C1DropDownButton_MaxDropDownWidth(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.MaxDropDownWidth = ((double)(Value));
        }

        private object get_11_C1DropDownButton_MinDropDownHeight(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.MinDropDownHeight;
        }

        private void set_11_C1DropDownButton_MinDropDownHeight(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.MinDropDownHeight = ((double)(Value));
        }

        private object get_12_C1DropDownButton_MinDropDownWidth(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.MinDropDownWidth;
        }

        private void set_12_C1DropDownButton_MinDropDownWidth(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.MinDropDownWidth = ((double)(Value));
        }

        private object get_13_C1DropDownButton_DropDownDirection(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.DropDownDirection;
        }

        private void set_13_C1DropDownButton_DropDownDirection(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.DropDownDirection = ((global::C1.Xaml.DropDownDirection)(Value));
        }

        private object get_14_C1DropDownButton_AutoClose(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.AutoClose;
        }

        private void set_14_C1DropDownButton_AutoClose(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.AutoClose = ((bool)(Value));
        }

        private object get_15_C1DropDownButton_AutoSizeMode(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.AutoSizeMode;
        }

        private void set_15_C1DropDownButton_AutoSizeMode(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.AutoSizeMode = ((global::C1.Xaml.AutoSizeMode)(Value));
        }

        private object get_16_C1DropDownButton_IsMouseOver(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.IsMouseOver;
        }

        private object get_17_C1DropDownButton_IsFocused(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.IsFocused;
        }

        private object get_18_C1DropDownButton_ValidationDecoratorStyle(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.ValidationDecoratorStyle;
        }

        private void set_18_C1DropDownButton_ValidationDecoratorStyle(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.ValidationDecoratorStyle = ((global::Windows.UI.Xaml.Style)(Value));
        }

        private object get_19_C1DropDownButton_MouseOverBrush(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.MouseOverBrush;
        }

        private void set_19_C1DropDownButton_MouseOverBrush(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.MouseOverBrush = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_20_C1DropDownButton_PressedBrush(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.PressedBrush;
        }

        private void set_20_C1DropDownButton_PressedBrush(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.PressedBrush = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_21_C1DropDownButton_FocusBrush(object instance)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            return that.FocusBrush;
        }

        private void set_21_C1DropDownButton_FocusBrush(object instance, object Value)
        {
            C1DropDownButton that = ((C1DropDownButton)(instance));
            that.FocusBrush = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_22_C1HeaderedContentControl_Header(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.Header;
        }

        private void set_22_C1HeaderedContentControl_Header(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.Header = Value;
        }

        private object get_23_C1HeaderedContentControl_HeaderTemplate(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderTemplate;
        }

        private void set_23_C1HeaderedContentControl_HeaderTemplate(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderTemplate = ((global::Windows.UI.Xaml.DataTemplate)(Value));
        }

        private object get_24_C1HeaderedContentControl_HeaderFontFamily(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderFontFamily;
        }

        private void set_24_C1HeaderedContentControl_HeaderFontFamily(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderFontFamily = ((global::Windows.UI.Xaml.Media.FontFamily)(Value));
        }

        private object get_25_C1HeaderedContentControl_HeaderFontSize(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderFontSize;
        }

        private void set_25_C1HeaderedContentControl_HeaderFontSize(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderFontSize = ((double)(Value));
        }

        private object get_26_C1HeaderedContentControl_HeaderFontStretch(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderFontStretch;
        }

        private void set_26_C1HeaderedContentControl_HeaderFontStretch(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderFontStretch = ((global::Windows.UI.Text.FontStretch)(Value));
        }

        private object get_27_C1HeaderedContentControl_HeaderFontStyle(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderFontStyle;
        }

        private void set_27_C1HeaderedContentControl_HeaderFontStyle(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderFontStyle = ((global::Windows.UI.Text.FontStyle)(Value));
        }

        private object get_28_C1HeaderedContentControl_HeaderFontWeight(object instance)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            return that.HeaderFontWeight;
        }

        private void set_28_C1HeaderedContentControl_HeaderFontWeight(object instance, object Value)
        {
            C1HeaderedContentControl that = ((C1HeaderedContentControl)(instance));
            that.HeaderFontWeight = ((global::Windows.UI.Text.FontWeight)(Value));
        }

        private object get_29_C1DropDown_ShowButton(object instance)
        {
            C1DropDown that = ((C1DropDown)(instance));
            return that.ShowButton;
        }

        private void set_29_C1DropDown_ShowButton(object instance, object Value)
        {
            C1DropDown that = ((C1DropDown)(instance));
            that.ShowButton = ((bool)(Value));
        }

        private object get_30_C1DropDown_FocusCuesVisibility(object instance)
        {
            C1DropDown that = ((C1DropDown)(instance));
            return that.FocusCuesVisibility;
        }

        private void set_30_C1DropDown_FocusCuesVisibility(object instance, object Value)
        {
            C1DropDown that = ((C1DropDown)(instance));
            that.FocusCuesVisibility = ((global::Windows.UI.Xaml.Visibility)(Value));
        }

        private object get_31_C1DropDown_DisabledCuesVisibility(object instance)
        {
            C1DropDown that = ((C1DropDown)(instance));
            return that.DisabledCuesVisibility;
        }

        private void set_31_C1DropDown_DisabledCuesVisibility(object instance, object Value)
        {
            C1DropDown that = ((C1DropDown)(instance));
            that.DisabledCuesVisibility = ((global::Windows.UI.Xaml.Visibility)(Value));
        }

        private object get_32_ClearStyleExtensions_MouseOverBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetMouseOverBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_32_ClearStyleExtensions_MouseOverBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetMouseOverBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_33_ClearStyleExtensions_PressedBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetPressedBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_33_ClearStyleExtensions_PressedBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetPressedBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_34_ClearStyleExtensions_FocusBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetFocusBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_34_ClearStyleExtensions_FocusBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetFocusBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_35_ClearStyleExtensions_CornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_35_ClearStyleExtensions_CornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.CornerRadius)(Value)));
        }

        private object get_36_ClearStyleExtensions_ButtonBackground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonBackground(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_36_ClearStyleExtensions_ButtonBackground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonBackground(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_37_ClearStyleExtensions_ButtonForeground(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonForeground(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_37_ClearStyleExtensions_ButtonForeground(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonForeground(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_38_ClearStyleExtensions_ButtonCornerRadius(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetButtonCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_38_ClearStyleExtensions_ButtonCornerRadius(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetButtonCornerRadius(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.CornerRadius)(Value)));
        }

        private object get_39_ClearStyleExtensions_CaretBrush(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetCaretBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_39_ClearStyleExtensions_CaretBrush(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetCaretBrush(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Media.Brush)(Value)));
        }

        private object get_40_ClearStyleExtensions_ScrollBarStyle(object instance)
        {
            return global::C1.Xaml.ClearStyleExtensions.GetScrollBarStyle(((global::Windows.UI.Xaml.FrameworkElement)(instance)));
        }

        private void set_40_ClearStyleExtensions_ScrollBarStyle(object instance, object Value)
        {
            global::C1.Xaml.ClearStyleExtensions.SetScrollBarStyle(((global::Windows.UI.Xaml.FrameworkElement)(instance)), ((global::Windows.UI.Xaml.Style)(Value)));
        }

        private object get_41_C1ValidationDecorator_Target(object instance)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            return that.Target;
        }

        private void set_41_C1ValidationDecorator_Target(object instance, object Value)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            that.Target = ((global::Windows.UI.Xaml.FrameworkElement)(Value));
        }

        private object get_42_C1ValidationDecorator_ValidationState(object instance)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            return that.ValidationState;
        }

        private void set_42_C1ValidationDecorator_ValidationState(object instance, object Value)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            that.ValidationState = ((global::C1.Xaml.ValidationState)(Value));
        }

        private object get_43_C1ValidationDecorator_CornerRadius(object instance)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            return that.CornerRadius;
        }

        private void set_43_C1ValidationDecorator_CornerRadius(object instance, object Value)
        {
            C1ValidationDecorator that = ((C1ValidationDecorator)(instance));
            that.CornerRadius = ((global::Windows.UI.Xaml.CornerRadius)(Value));
        }

        private object get_44_C1FullscreenDialog_DialogResult(object instance)
        {
            C1FullscreenDialog that = ((C1FullscreenDialog)(instance));
            return that.DialogResult;
        }

        private void set_44_C1FullscreenDialog_DialogResult(object instance, object Value)
        {
            C1FullscreenDialog that = ((C1FullscreenDialog)(instance));
            that.DialogResult = ((global::C1.Xaml.MessageBoxResult)(Value));
        }

        private object get_45_C1FullscreenDialog_IsOpen(object instance)
        {
            C1FullscreenDialog that = ((C1FullscreenDialog)(instance));
            return that.IsOpen;
        }

        private object get_46_C1GridSplitter_PreviewStyle(object instance)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            return that.PreviewStyle;
        }

        private void set_46_C1GridSplitter_PreviewStyle(object instance, object Value)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            that.PreviewStyle = ((global::Windows.UI.Xaml.Style)(Value));
        }

        private object get_47_C1GridSplitter_ResizeBehavior(object instance)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            return that.ResizeBehavior;
        }

        private void set_47_C1GridSplitter_ResizeBehavior(object instance, object Value)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            that.ResizeBehavior = ((global::C1.Xaml.GridResizeBehavior)(Value));
        }

        private object get_48_C1GridSplitter_ResizeDirection(object instance)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            return that.ResizeDirection;
        }

        private void set_48_C1GridSplitter_ResizeDirection(object instance, object Value)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            that.ResizeDirection = ((global::C1.Xaml.GridResizeDirection)(Value));
        }

        private object get_49_C1GridSplitter_KeyboardIncrement(object instance)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            return that.KeyboardIncrement;
        }

        private void set_49_C1GridSplitter_KeyboardIncrement(object instance, object Value)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            that.KeyboardIncrement = ((double)(Value));
        }

        private object get_50_C1GridSplitter_ShowsPreview(object instance)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            return that.ShowsPreview;
        }

        private void set_50_C1GridSplitter_ShowsPreview(object instance, object Value)
        {
            C1GridSplitter that = ((C1GridSplitter)(instance));
            that.ShowsPreview = ((bool)(Value));
        }

        private object get_51_C1LayoutTransformer_LayoutTransform(object instance)
        {
            C1LayoutTransformer that = ((C1LayoutTransformer)(instance));
            return that.LayoutTransform;
        }

        private void set_51_C1LayoutTransformer_LayoutTransform(object instance, object Value)
        {
            C1LayoutTransformer that = ((C1LayoutTransformer)(instance));
            that.LayoutTransform = ((global::Windows.UI.Xaml.Media.Transform)(Value));
        }

        private object get_52_C1ItemsControl_Items(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.Items;
        }

        private object get_53_C1ListViewer_IsSwipeEnabled(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.IsSwipeEnabled;
        }

        private void set_53_C1ListViewer_IsSwipeEnabled(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.IsSwipeEnabled = ((bool)(Value));
        }

        private object get_54_C1ItemsControl_ItemsPanel(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemsPanel;
        }

        private void set_54_C1ItemsControl_ItemsPanel(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemsPanel = ((global::Windows.UI.Xaml.DataTemplate)(Value));
        }

        private object get_55_C1ListViewer_IsScrolling(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.IsScrolling;
        }

        private object get_56_C1ListViewer_ActualZoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ActualZoom;
        }

        private object get_57_C1ListViewer_ActualMinZoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ActualMinZoom;
        }

        private object get_58_C1ListViewer_ActualMaxZoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ActualMaxZoom;
        }

        private object get_59_C1ListViewer_IsZooming(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.IsZooming;
        }

        private object get_60_C1ListViewer_ItemWidth(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ItemWidth;
        }

        private void set_60_C1ListViewer_ItemWidth(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.ItemWidth = ((double)(Value));
        }

        private object get_61_C1ListViewer_ItemHeight(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ItemHeight;
        }

        private void set_61_C1ListViewer_ItemHeight(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.ItemHeight = ((double)(Value));
        }

        private object get_62_C1ListViewer_PreviewItemTemplate(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.PreviewItemTemplate;
        }

        private void set_62_C1ListViewer_PreviewItemTemplate(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.PreviewItemTemplate = ((global::Windows.UI.Xaml.DataTemplate)(Value));
        }

        private object get_63_C1ListViewer_Orientation(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.Orientation;
        }

        private void set_63_C1ListViewer_Orientation(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.Orientation = ((global::Windows.UI.Xaml.Controls.Orientation)(Value));
        }

        private object get_64_C1ListViewer_RefreshWhileScrolling(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.RefreshWhileScrolling;
        }

        private void set_64_C1ListViewer_RefreshWhileScrolling(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.RefreshWhileScrolling = ((bool)(Value));
        }

        private object get_65_C1ListViewer_ViewportGap(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ViewportGap;
        }

        private void set_65_C1ListViewer_ViewportGap(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.ViewportGap = ((double)(Value));
        }

        private object get_66_C1ListViewer_ViewportPreviewGap(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ViewportPreviewGap;
        }

        private void set_66_C1ListViewer_ViewportPreviewGap(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.ViewportPreviewGap = ((double)(Value));
        }

        private object get_67_C1ListViewer_Zoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.Zoom;
        }

        private void set_67_C1ListViewer_Zoom(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.Zoom = ((global::C1.Xaml.C1ZoomUnit)(Value));
        }

        private object get_68_C1ListViewer_MinZoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.MinZoom;
        }

        private void set_68_C1ListViewer_MinZoom(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.MinZoom = ((double)(Value));
        }

        private object get_69_C1ListViewer_MaxZoom(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.MaxZoom;
        }

        private void set_69_C1ListViewer_MaxZoom(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.MaxZoom = ((double)(Value));
        }

        private object get_70_C1ListViewer_ZoomMode(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.ZoomMode;
        }

        private void set_70_C1ListViewer_ZoomMode(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.ZoomMode = ((global::Windows.UI.Xaml.Controls.ZoomMode)(Value));
        }

        private object get_71_C1ListViewer_VerticalScrollBarVisibility(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.VerticalScrollBarVisibility;
        }

        private void set_71_C1ListViewer_VerticalScrollBarVisibility(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.VerticalScrollBarVisibility = ((global::Windows.UI.Xaml.Controls.ScrollBarVisibility)(Value));
        }

        private object get_72_C1ListViewer_HorizontalScrollBarVisibility(object instance)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            return that.HorizontalScrollBarVisibility;
        }

        private void set_72_C1ListViewer_HorizontalScrollBarVisibility(object instance, object Value)
        {
            C1ListViewer that = ((C1ListViewer)(instance));
            that.HorizontalScrollBarVisibility = ((global::Windows.UI.Xaml.Controls.ScrollBarVisibility)(Value));
        }

        private object get_73_C1ItemsControl_ItemContainerGenerator(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemContainerGenerator;
        }

        private object get_74_C1ItemsControl_ItemStyle(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemStyle;
        }

        private void set_74_C1ItemsControl_ItemStyle(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemStyle = ((global::Windows.UI.Xaml.Style)(Value));
        }

        private object get_75_C1ItemsControl_ItemTemplate(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemTemplate;
        }

        private void set_75_C1ItemsControl_ItemTemplate(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemTemplate = ((global::Windows.UI.Xaml.DataTemplate)(Value));
        }

        private object get_76_C1ItemsControl_ItemTemplateSelector(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemTemplateSelector;
        }

        private void set_76_C1ItemsControl_ItemTemplateSelector(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemTemplateSelector = ((global::C1.Xaml.C1DataTemplateSelector)(Value));
        }

        private object get_77_C1ItemsControl_ItemsSource(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemsSource;
        }

        private void set_77_C1ItemsControl_ItemsSource(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemsSource = ((global::System.Collections.IEnumerable)(Value));
        }

        private object get_78_C1ItemsControl_ItemContainerTransitions(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.ItemContainerTransitions;
        }

        private void set_78_C1ItemsControl_ItemContainerTransitions(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.ItemContainerTransitions = ((global::Windows.UI.Xaml.Media.Animation.TransitionCollection)(Value));
        }

        private object get_79_C1ItemsControl_DisplayMemberPath(object instance)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            return that.DisplayMemberPath;
        }

        private void set_79_C1ItemsControl_DisplayMemberPath(object instance, object Value)
        {
            C1ItemsControl that = ((C1ItemsControl)(instance));
            that.DisplayMemberPath = ((string)(Value));
        }

        private object get_80_C1ListBox_SelectedBackground(object instance)
        {
            C1ListBox that = ((C1ListBox)(instance));
            return that.SelectedBackground;
        }

        private void set_80_C1ListBox_SelectedBackground(object instance, object Value)
        {
            C1ListBox that = ((C1ListBox)(instance));
            that.SelectedBackground = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_81_C1ListBox_MouseOverBrush(object instance)
        {
            C1ListBox that = ((C1ListBox)(instance));
            return that.MouseOverBrush;
        }

        private void set_81_C1ListBox_MouseOverBrush(object instance, object Value)
        {
            C1ListBox that = ((C1ListBox)(instance));
            that.MouseOverBrush = ((global::Windows.UI.Xaml.Media.Brush)(Value));
        }

        private object get_82_C1ListBox_SelectionMode(object instance)
        {
            C1ListBox that = ((C1ListBox)(instance));
            return that.SelectionMode;
        }

        private void set_82_C1ListBox_SelectionMode(object instance, object Value)
        {
            C1ListBox that = ((C1ListBox)(instance));
            that.SelectionMode = ((global::C1.Xaml.C1SelectionMode)(Value));
        }

        private object get_83_C1ListBox_SelectedItem(object instance)
        {
            C1ListBox that = ((C1ListBox)(instance));
            return that.SelectedItem;
        }

        private void set_83_C1ListBox_SelectedItem(object instance, object Value)
        {
            C1ListBox that = ((C1ListBox)(instance));
            that.SelectedItem = Value;
        }
    }
}
