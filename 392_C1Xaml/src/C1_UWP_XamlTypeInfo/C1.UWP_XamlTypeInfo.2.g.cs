namespace C1.Xaml.C1_UWP_XamlTypeInfo
{
    using System;
    using System.CodeDom.Compiler;

    partial class XamlTypeInfoProvider
    {
        private void set_218_C1RadialMenuItem_AccentBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).AccentBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_219_C1RadialMenuItem_Icon(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).Icon;
        }
        private void set_219_C1RadialMenuItem_Icon(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).Icon = (object)Value;
        }
        private object get_220_C1RadialMenuItem_IconStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IconStyle;
        }
        private void set_220_C1RadialMenuItem_IconStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).IconStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_221_C1RadialMenuItem_IsCheckable(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IsCheckable;
        }
        private void set_221_C1RadialMenuItem_IsCheckable(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).IsCheckable = (bool)Value;
        }
        private object get_222_C1RadialMenuItem_IsChecked(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IsChecked;
        }
        private void set_222_C1RadialMenuItem_IsChecked(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).IsChecked = (bool)Value;
        }
        private object get_223_C1RadialMenuItem_IsHighlighted(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IsHighlighted;
        }
        private void set_223_C1RadialMenuItem_IsHighlighted(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).IsHighlighted = (bool)Value;
        }
        private object get_224_C1RadialMenuItem_IsPointerOver(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IsPointerOver;
        }
        private object get_225_C1RadialMenuItem_TextAlignment(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).TextAlignment;
        }
        private void set_225_C1RadialMenuItem_TextAlignment(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).TextAlignment = (global::Windows.UI.Xaml.TextAlignment)Value;
        }
        private object get_226_C1RadialMenuItem_TextWrapping(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).TextWrapping;
        }
        private void set_226_C1RadialMenuItem_TextWrapping(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).TextWrapping = (global::Windows.UI.Xaml.TextWrapping)Value;
        }
        private object get_227_C1RadialMenuItem_ToolTip(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).ToolTip;
        }
        private void set_227_C1RadialMenuItem_ToolTip(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).ToolTip = (object)Value;
        }
        private object get_228_C1RadialMenuItem_ShowSelectedItem(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).ShowSelectedItem;
        }
        private void set_228_C1RadialMenuItem_ShowSelectedItem(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).ShowSelectedItem = (bool)Value;
        }
        private object get_229_C1RadialMenuItem_SelectedItemOptions(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).SelectedItemOptions;
        }
        private void set_229_C1RadialMenuItem_SelectedItemOptions(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).SelectedItemOptions = (global::C1.Xaml.SelectedItemOptions)Value;
        }
        private object get_230_C1RadialMenuItem_SelectedIndex(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).SelectedIndex;
        }
        private void set_230_C1RadialMenuItem_SelectedIndex(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).SelectedIndex = (int)Value;
        }
        private object get_231_C1RadialMenuItem_AutoSelect(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).AutoSelect;
        }
        private void set_231_C1RadialMenuItem_AutoSelect(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).AutoSelect = (bool)Value;
        }
        private object get_232_C1RadialMenuItem_IsSelectable(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).IsSelectable;
        }
        private void set_232_C1RadialMenuItem_IsSelectable(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).IsSelectable = (bool)Value;
        }
        private object get_233_C1RadialMenuItem_SectorCount(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).SectorCount;
        }
        private void set_233_C1RadialMenuItem_SectorCount(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).SectorCount = (int)Value;
        }
        private object get_234_C1RadialMenuItem_DisplayIndex(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).DisplayIndex;
        }
        private void set_234_C1RadialMenuItem_DisplayIndex(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).DisplayIndex = (int)Value;
        }
        private object get_235_C1RadialMenuItem_ItemContainerStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).ItemContainerStyle;
        }
        private void set_235_C1RadialMenuItem_ItemContainerStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).ItemContainerStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_236_C1RadialMenuItem_CollapseOnClick(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).CollapseOnClick;
        }
        private void set_236_C1RadialMenuItem_CollapseOnClick(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).CollapseOnClick = (bool)Value;
        }
        private object get_237_C1RadialMenuItem_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).FocusCuesVisibility;
        }
        private void set_237_C1RadialMenuItem_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_238_C1RadialMenuItem_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).DisabledCuesVisibility;
        }
        private void set_238_C1RadialMenuItem_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_239_C1RadialMenuItem_HeaderBackground(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).HeaderBackground;
        }
        private void set_239_C1RadialMenuItem_HeaderBackground(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).HeaderBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_240_C1RadialMenuItem_HeaderForeground(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItem)instance).HeaderForeground;
        }
        private void set_240_C1RadialMenuItem_HeaderForeground(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenuItem)instance).HeaderForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_241_C1RadialColorItem_HasContent(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).HasContent;
        }
        private object get_242_C1RadialColorItem_Index(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).Index;
        }
        private object get_243_C1RadialColorItem_Brush(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).Brush;
        }
        private void set_243_C1RadialColorItem_Brush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialColorItem)instance).Brush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_244_C1RadialColorItem_Color(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).Color;
        }
        private void set_244_C1RadialColorItem_Color(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialColorItem)instance).Color = (global::Windows.UI.Color)Value;
        }
        private object get_245_C1RadialColorItem_FocusCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).FocusCuesVisibility;
        }
        private void set_245_C1RadialColorItem_FocusCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialColorItem)instance).FocusCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_246_C1RadialColorItem_DisabledCuesVisibility(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItem)instance).DisabledCuesVisibility;
        }
        private void set_246_C1RadialColorItem_DisabledCuesVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialColorItem)instance).DisabledCuesVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_247_C1RadialBackgroundPresenter_Menu(object instance)
        {
            return ((global::C1.Xaml.C1RadialBackgroundPresenter)instance).Menu;
        }
        private object get_248_C1RadialSlider_PointerStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialSlider)instance).PointerStyle;
        }
        private void set_248_C1RadialSlider_PointerStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialSlider)instance).PointerStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_249_C1RadialSlider_CircularBrush(object instance)
        {
            return ((global::C1.Xaml.C1RadialSlider)instance).CircularBrush;
        }
        private object get_250_C1RadialSlider_Menu(object instance)
        {
            return ((global::C1.Xaml.C1RadialSlider)instance).Menu;
        }
        private object get_251_C1RadialSlider_RadialNumericItem(object instance)
        {
            return ((global::C1.Xaml.C1RadialSlider)instance).RadialNumericItem;
        }
        private object get_252_C1RadialMenu_AccentBrush(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).AccentBrush;
        }
        private void set_252_C1RadialMenu_AccentBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).AccentBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_253_C1RadialMenu_NavigationButtonStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).NavigationButtonStyle;
        }
        private void set_253_C1RadialMenu_NavigationButtonStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).NavigationButtonStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_254_C1RadialMenu_AutoCollapse(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).AutoCollapse;
        }
        private void set_254_C1RadialMenu_AutoCollapse(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).AutoCollapse = (bool)Value;
        }
        private object get_255_C1RadialMenu_ColorItemStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ColorItemStyle;
        }
        private void set_255_C1RadialMenu_ColorItemStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ColorItemStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_256_C1RadialMenu_RadialSliderStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).RadialSliderStyle;
        }
        private void set_256_C1RadialMenu_RadialSliderStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).RadialSliderStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_257_C1RadialMenu_BackIcon(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).BackIcon;
        }
        private void set_257_C1RadialMenu_BackIcon(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).BackIcon = (object)Value;
        }
        private object get_258_C1RadialMenu_HasItems(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).HasItems;
        }
        private object get_259_C1RadialMenu_IsCollapsed(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).IsCollapsed;
        }
        private object get_260_C1RadialMenu_RootElement(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).RootElement;
        }
        private object get_261_C1RadialMenu_CurrentItem(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).CurrentItem;
        }
        private object get_262_C1RadialMenu_ExpandAreaThickness(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ExpandAreaThickness;
        }
        private void set_262_C1RadialMenu_ExpandAreaThickness(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ExpandAreaThickness = (double)Value;
        }
        private object get_263_C1RadialMenu_Icon(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).Icon;
        }
        private void set_263_C1RadialMenu_Icon(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).Icon = (object)Value;
        }
        private object get_264_C1RadialMenu_ItemIconStyle(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ItemIconStyle;
        }
        private void set_264_C1RadialMenu_ItemIconStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ItemIconStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_265_C1RadialMenu_NavigationButtonRelativeSize(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).NavigationButtonRelativeSize;
        }
        private void set_265_C1RadialMenu_NavigationButtonRelativeSize(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).NavigationButtonRelativeSize = (double)Value;
        }
        private object get_266_C1RadialMenu_Offset(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).Offset;
        }
        private void set_266_C1RadialMenu_Offset(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).Offset = (global::Windows.Foundation.Point)Value;
        }
        private object get_267_C1RadialMenu_PlacementTarget(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).PlacementTarget;
        }
        private void set_267_C1RadialMenu_PlacementTarget(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).PlacementTarget = (global::Windows.UI.Xaml.FrameworkElement)Value;
        }
        private object get_268_C1RadialMenu_ToolTipPlacement(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ToolTipPlacement;
        }
        private void set_268_C1RadialMenu_ToolTipPlacement(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ToolTipPlacement = (global::Windows.UI.Xaml.Controls.Primitives.PlacementMode)Value;
        }
        private object get_269_C1RadialMenu_ToolTipTemplate(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ToolTipTemplate;
        }
        private void set_269_C1RadialMenu_ToolTipTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ToolTipTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_270_C1RadialMenu_ShowToolTip(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).ShowToolTip;
        }
        private void set_270_C1RadialMenu_ShowToolTip(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).ShowToolTip = (bool)Value;
        }
        private object get_271_C1RadialMenu_SectorCount(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenu)instance).SectorCount;
        }
        private void set_271_C1RadialMenu_SectorCount(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialMenu)instance).SectorCount = (int)Value;
        }
        private object get_272_C1RadialColorItemsPresenter_Menu(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItemsPresenter)instance).Menu;
        }
        private object get_273_C1RadialColorItemsPresenter_CurrentItem(object instance)
        {
            return ((global::C1.Xaml.C1RadialColorItemsPresenter)instance).CurrentItem;
        }
        private object get_274_C1RadialMenuItemsPresenter_Menu(object instance)
        {
            return ((global::C1.Xaml.C1RadialMenuItemsPresenter)instance).Menu;
        }
        private object get_275_C1RadialPanel_StartAngle(object instance)
        {
            return ((global::C1.Xaml.C1RadialPanel)instance).StartAngle;
        }
        private void set_275_C1RadialPanel_StartAngle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialPanel)instance).StartAngle = (double)Value;
        }
        private object get_276_C1RadialPanel_EndAngle(object instance)
        {
            return ((global::C1.Xaml.C1RadialPanel)instance).EndAngle;
        }
        private void set_276_C1RadialPanel_EndAngle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialPanel)instance).EndAngle = (double)Value;
        }
        private object get_277_C1RadialPanel_SetExplicitAngles(object instance)
        {
            return ((global::C1.Xaml.C1RadialPanel)instance).SetExplicitAngles;
        }
        private void set_277_C1RadialPanel_SetExplicitAngles(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialPanel)instance).SetExplicitAngles = (bool)Value;
        }
        private object get_278_C1RadialPanel_RotateChildren(object instance)
        {
            return ((global::C1.Xaml.C1RadialPanel)instance).RotateChildren;
        }
        private void set_278_C1RadialPanel_RotateChildren(object instance, object Value)
        {
            ((global::C1.Xaml.C1RadialPanel)instance).RotateChildren = (bool)Value;
        }
        private object get_279_C1RadialPanel_ArcThickness(object instance)
        {
            return global::C1.Xaml.C1RadialPanel.GetArcThickness(((global::Windows.UI.Xaml.DependencyObject)instance));
        }
        private void set_279_C1RadialPanel_ArcThickness(object instance, object Value)
        {
            global::C1.Xaml.C1RadialPanel.SetArcThickness(((global::Windows.UI.Xaml.DependencyObject)instance), (double)Value);
        }
        private object get_280_C1RadialPanel_ArcRelativeRadius(object instance)
        {
            return global::C1.Xaml.C1RadialPanel.GetArcRelativeRadius(((global::Windows.UI.Xaml.DependencyObject)instance));
        }
        private void set_280_C1RadialPanel_ArcRelativeRadius(object instance, object Value)
        {
            global::C1.Xaml.C1RadialPanel.SetArcRelativeRadius(((global::Windows.UI.Xaml.DependencyObject)instance), (double)Value);
        }
        private object get_281_C1RadialPanel_ArcSegmentDefinition(object instance)
        {
            return global::C1.Xaml.C1RadialPanel.GetArcSegmentDefinition(((global::Windows.UI.Xaml.DependencyObject)instance));
        }
        private void set_281_C1RadialPanel_ArcSegmentDefinition(object instance, object Value)
        {
            global::C1.Xaml.C1RadialPanel.SetArcSegmentDefinition(((global::Windows.UI.Xaml.DependencyObject)instance), (global::C1.Xaml.ArcSegmentDef)Value);
        }
        private object get_282_C1RadialPanel_Angle(object instance)
        {
            return global::C1.Xaml.C1RadialPanel.GetAngle(((global::Windows.UI.Xaml.DependencyObject)instance));
        }
        private void set_282_C1RadialPanel_Angle(object instance, object Value)
        {
            global::C1.Xaml.C1RadialPanel.SetAngle(((global::Windows.UI.Xaml.DependencyObject)instance), (double)Value);
        }
        private object get_283_C1RangeSlider_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).MouseOverBrush;
        }
        private void set_283_C1RangeSlider_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_284_C1RangeSlider_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).PressedBrush;
        }
        private void set_284_C1RangeSlider_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_285_C1RangeSlider_Maximum(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).Maximum;
        }
        private void set_285_C1RangeSlider_Maximum(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).Maximum = (double)Value;
        }
        private object get_286_C1RangeSlider_Minimum(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).Minimum;
        }
        private void set_286_C1RangeSlider_Minimum(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).Minimum = (double)Value;
        }
        private object get_287_C1RangeSlider_LowerValue(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).LowerValue;
        }
        private void set_287_C1RangeSlider_LowerValue(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).LowerValue = (double)Value;
        }
        private object get_288_C1RangeSlider_UpperValue(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).UpperValue;
        }
        private void set_288_C1RangeSlider_UpperValue(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).UpperValue = (double)Value;
        }
        private object get_289_C1RangeSlider_ValueChange(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).ValueChange;
        }
        private void set_289_C1RangeSlider_ValueChange(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).ValueChange = (double)Value;
        }
        private object get_290_C1RangeSlider_Delay(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).Delay;
        }
        private void set_290_C1RangeSlider_Delay(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).Delay = (int)Value;
        }
        private object get_291_C1RangeSlider_Interval(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).Interval;
        }
        private void set_291_C1RangeSlider_Interval(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).Interval = (int)Value;
        }
        private object get_292_C1RangeSlider_Orientation(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).Orientation;
        }
        private void set_292_C1RangeSlider_Orientation(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_293_C1RangeSlider_SmallValueChange(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).SmallValueChange;
        }
        private void set_293_C1RangeSlider_SmallValueChange(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).SmallValueChange = (double)Value;
        }
        private object get_294_C1RangeSlider_RangeSliderBarVisibility(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).RangeSliderBarVisibility;
        }
        private void set_294_C1RangeSlider_RangeSliderBarVisibility(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).RangeSliderBarVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_295_C1RangeSlider_ScrollBehavior(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).ScrollBehavior;
        }
        private void set_295_C1RangeSlider_ScrollBehavior(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).ScrollBehavior = (global::C1.Xaml.RangeSliderScrollBehavior)Value;
        }
        private object get_296_C1RangeSlider_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).IsMouseOver;
        }
        private object get_297_C1RangeSlider_IsFocused(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).IsFocused;
        }
        private object get_298_C1RangeSlider_ValidationDecoratorStyle(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).ValidationDecoratorStyle;
        }
        private void set_298_C1RangeSlider_ValidationDecoratorStyle(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_299_C1RangeSlider_FocusBrush(object instance)
        {
            return ((global::C1.Xaml.C1RangeSlider)instance).FocusBrush;
        }
        private void set_299_C1RangeSlider_FocusBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1RangeSlider)instance).FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_300_C1TabItemBorder_Shape(object instance)
        {
            return ((global::C1.Xaml.C1TabItemBorder)instance).Shape;
        }
        private void set_300_C1TabItemBorder_Shape(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemBorder)instance).Shape = (global::C1.Xaml.C1TabItemShape)Value;
        }
        private object get_301_C1TabItemBorder_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.C1TabItemBorder)instance).CornerRadius;
        }
        private void set_301_C1TabItemBorder_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemBorder)instance).CornerRadius = (double)Value;
        }
        private object get_302_C1TabItemPresenter_IsSelected(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).IsSelected;
        }
        private void set_302_C1TabItemPresenter_IsSelected(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).IsSelected = (bool)Value;
        }
        private object get_303_C1TabItemPresenter_TabShape(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).TabShape;
        }
        private void set_303_C1TabItemPresenter_TabShape(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).TabShape = (global::C1.Xaml.C1TabItemShape)Value;
        }
        private object get_304_C1TabItemPresenter_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).MouseOverBrush;
        }
        private void set_304_C1TabItemPresenter_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_305_C1TabItemPresenter_SelectedBackground(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).SelectedBackground;
        }
        private void set_305_C1TabItemPresenter_SelectedBackground(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_306_C1TabItemPresenter_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).PressedBrush;
        }
        private void set_306_C1TabItemPresenter_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_307_C1TabItemPresenter_CornerRadius(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).CornerRadius;
        }
        private void set_307_C1TabItemPresenter_CornerRadius(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).CornerRadius = (double)Value;
        }
        private object get_308_C1TabItemPresenter_TabStripPlacement(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).TabStripPlacement;
        }
        private void set_308_C1TabItemPresenter_TabStripPlacement(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).TabStripPlacement = (global::C1.Xaml.Dock)Value;
        }
        private object get_309_C1TabItemPresenter_ShowSelectedCues(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).ShowSelectedCues;
        }
        private void set_309_C1TabItemPresenter_ShowSelectedCues(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItemPresenter)instance).ShowSelectedCues = (bool)Value;
        }
        private object get_310_C1TabItemPresenter_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.C1TabItemPresenter)instance).IsMouseOver;
        }
        private object get_311_C1TabItem_Header(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).Header;
        }
        private void set_311_C1TabItem_Header(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).Header = (object)Value;
        }
        private object get_312_C1TabItem_HeaderTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).HeaderTemplateSelector;
        }
        private void set_312_C1TabItem_HeaderTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).HeaderTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector)Value;
        }
        private object get_313_C1TabItem_ContentTemplateSelector(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).ContentTemplateSelector;
        }
        private void set_313_C1TabItem_ContentTemplateSelector(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).ContentTemplateSelector = (global::C1.Xaml.C1DataTemplateSelector)Value;
        }
        private object get_314_C1TabItem_HeaderTemplate(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).HeaderTemplate;
        }
        private void set_314_C1TabItem_HeaderTemplate(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).HeaderTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_315_C1TabItem_IsSelected(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).IsSelected;
        }
        private void set_315_C1TabItem_IsSelected(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).IsSelected = (bool)Value;
        }
        private object get_316_C1TabItem_TabShape(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).TabShape;
        }
        private void set_316_C1TabItem_TabShape(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).TabShape = (global::C1.Xaml.C1TabItemShape)Value;
        }
        private object get_317_C1TabItem_CanUserClose(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).CanUserClose;
        }
        private void set_317_C1TabItem_CanUserClose(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).CanUserClose = (bool)Value;
        }
        private object get_318_C1TabItem_IsSelectable(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).IsSelectable;
        }
        private void set_318_C1TabItem_IsSelectable(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).IsSelectable = (bool)Value;
        }
        private object get_319_C1TabItem_CanUserPin(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).CanUserPin;
        }
        private void set_319_C1TabItem_CanUserPin(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).CanUserPin = (bool)Value;
        }
        private object get_320_C1TabItem_UnselectedContentMode(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).UnselectedContentMode;
        }
        private void set_320_C1TabItem_UnselectedContentMode(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).UnselectedContentMode = (global::C1.Xaml.UnselectedContentMode)Value;
        }
        private object get_321_C1TabItem_IsMouseOver(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).IsMouseOver;
        }
        private object get_322_C1TabItem_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).MouseOverBrush;
        }
        private void set_322_C1TabItem_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_323_C1TabItem_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).PressedBrush;
        }
        private void set_323_C1TabItem_PressedBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_324_C1TabItem_SelectedBackground(object instance)
        {
            return ((global::C1.Xaml.C1TabItem)instance).SelectedBackground;
        }
        private void set_324_C1TabItem_SelectedBackground(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabItem)instance).SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_325_C1TabControl_MouseOverBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabControl)instance).MouseOverBrush;
        }
        private void set_325_C1TabControl_MouseOverBrush(object instance, object Value)
        {
            ((global::C1.Xaml.C1TabControl)instance).MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_326_C1TabControl_PressedBrush(object instance)
        {
            return ((global::C1.Xaml.C1TabControl)instance).PressedBrush;
        }

    }
}
