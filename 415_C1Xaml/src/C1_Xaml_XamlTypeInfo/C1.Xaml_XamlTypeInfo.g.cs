namespace C1.Xaml.C1_Xaml_XamlTypeInfo
{
    using System;

    internal partial class XamlTypeInfoProvider
    { 
        private void set_274_C1RangeSlider_MouseOverBrush(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_275_C1RangeSlider_PressedBrush(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.PressedBrush;
        }
        private void set_275_C1RangeSlider_PressedBrush(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_276_C1RangeSlider_Maximum(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.Maximum;
        }
        private void set_276_C1RangeSlider_Maximum(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.Maximum = (global::System.Double)Value;
        }
        private object get_277_C1RangeSlider_Minimum(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.Minimum;
        }
        private void set_277_C1RangeSlider_Minimum(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.Minimum = (global::System.Double)Value;
        }
        private object get_278_C1RangeSlider_LowerValue(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.LowerValue;
        }
        private void set_278_C1RangeSlider_LowerValue(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.LowerValue = (global::System.Double)Value;
        }
        private object get_279_C1RangeSlider_UpperValue(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.UpperValue;
        }
        private void set_279_C1RangeSlider_UpperValue(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.UpperValue = (global::System.Double)Value;
        }
        private object get_280_C1RangeSlider_ValueChange(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.ValueChange;
        }
        private void set_280_C1RangeSlider_ValueChange(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.ValueChange = (global::System.Double)Value;
        }
        private object get_281_C1RangeSlider_Delay(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.Delay;
        }
        private void set_281_C1RangeSlider_Delay(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.Delay = (global::System.Int32)Value;
        }
        private object get_282_C1RangeSlider_Interval(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.Interval;
        }
        private void set_282_C1RangeSlider_Interval(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.Interval = (global::System.Int32)Value;
        }
        private object get_283_C1RangeSlider_Orientation(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.Orientation;
        }
        private void set_283_C1RangeSlider_Orientation(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_284_C1RangeSlider_SmallValueChange(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.SmallValueChange;
        }
        private void set_284_C1RangeSlider_SmallValueChange(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.SmallValueChange = (global::System.Double)Value;
        }
        private object get_285_C1RangeSlider_RangeSliderBarVisibility(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.RangeSliderBarVisibility;
        }
        private void set_285_C1RangeSlider_RangeSliderBarVisibility(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.RangeSliderBarVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_286_C1RangeSlider_IsMouseOver(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.IsMouseOver;
        }
        private object get_287_C1RangeSlider_IsFocused(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.IsFocused;
        }
        private object get_288_C1RangeSlider_ValidationDecoratorStyle(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.ValidationDecoratorStyle;
        }
        private void set_288_C1RangeSlider_ValidationDecoratorStyle(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.ValidationDecoratorStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_289_C1RangeSlider_FocusBrush(object instance)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            return that.FocusBrush;
        }
        private void set_289_C1RangeSlider_FocusBrush(object instance, object Value)
        {
            C1RangeSlider that = (C1RangeSlider)instance;
            that.FocusBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_290_C1TabItemBorder_Shape(object instance)
        {
            C1TabItemBorder that = (C1TabItemBorder)instance;
            return that.Shape;
        }
        private void set_290_C1TabItemBorder_Shape(object instance, object Value)
        {
            C1TabItemBorder that = (C1TabItemBorder)instance;
            that.Shape = (C1TabItemShape)Value;
        }
        private object get_291_C1TabItemBorder_CornerRadius(object instance)
        {
            C1TabItemBorder that = (C1TabItemBorder)instance;
            return that.CornerRadius;
        }
        private void set_291_C1TabItemBorder_CornerRadius(object instance, object Value)
        {
            C1TabItemBorder that = (C1TabItemBorder)instance;
            that.CornerRadius = (global::System.Double)Value;
        }
        private object get_292_C1TabItemPresenter_IsSelected(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.IsSelected;
        }
        private void set_292_C1TabItemPresenter_IsSelected(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.IsSelected = (global::System.Boolean)Value;
        }
        private object get_293_C1TabItemPresenter_TabShape(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.TabShape;
        }
        private void set_293_C1TabItemPresenter_TabShape(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.TabShape = (C1TabItemShape)Value;
        }
        private object get_294_C1TabItemPresenter_MouseOverBrush(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.MouseOverBrush;
        }
        private void set_294_C1TabItemPresenter_MouseOverBrush(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_295_C1TabItemPresenter_SelectedBackground(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.SelectedBackground;
        }
        private void set_295_C1TabItemPresenter_SelectedBackground(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_296_C1TabItemPresenter_PressedBrush(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.PressedBrush;
        }
        private void set_296_C1TabItemPresenter_PressedBrush(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_297_C1TabItemPresenter_CornerRadius(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.CornerRadius;
        }
        private void set_297_C1TabItemPresenter_CornerRadius(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.CornerRadius = (global::System.Double)Value;
        }
        private object get_298_C1TabItemPresenter_TabStripPlacement(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.TabStripPlacement;
        }
        private void set_298_C1TabItemPresenter_TabStripPlacement(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.TabStripPlacement = (Dock)Value;
        }
        private object get_299_C1TabItemPresenter_ShowSelectedCues(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.ShowSelectedCues;
        }
        private void set_299_C1TabItemPresenter_ShowSelectedCues(object instance, object Value)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            that.ShowSelectedCues = (global::System.Boolean)Value;
        }
        private object get_300_C1TabItemPresenter_IsMouseOver(object instance)
        {
            C1TabItemPresenter that = (C1TabItemPresenter)instance;
            return that.IsMouseOver;
        }
        private object get_301_C1TabItem_Header(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.Header;
        }
        private void set_301_C1TabItem_Header(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.Header = Value;
        }
        private object get_302_C1TabItem_HeaderTemplateSelector(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.HeaderTemplateSelector;
        }
        private void set_302_C1TabItem_HeaderTemplateSelector(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.HeaderTemplateSelector = (C1DataTemplateSelector)Value;
        }
        private object get_303_C1TabItem_ContentTemplateSelector(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.ContentTemplateSelector;
        }
        private void set_303_C1TabItem_ContentTemplateSelector(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.ContentTemplateSelector = (C1DataTemplateSelector)Value;
        }
        private object get_304_C1TabItem_HeaderTemplate(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.HeaderTemplate;
        }
        private void set_304_C1TabItem_HeaderTemplate(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.HeaderTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_305_C1TabItem_IsSelected(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.IsSelected;
        }
        private void set_305_C1TabItem_IsSelected(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.IsSelected = (global::System.Boolean)Value;
        }
        private object get_306_C1TabItem_TabShape(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.TabShape;
        }
        private void set_306_C1TabItem_TabShape(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.TabShape = (C1TabItemShape)Value;
        }
        private object get_307_C1TabItem_CanUserClose(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.CanUserClose;
        }
        private void set_307_C1TabItem_CanUserClose(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.CanUserClose = (global::System.Boolean)Value;
        }
        private object get_308_C1TabItem_IsSelectable(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.IsSelectable;
        }
        private void set_308_C1TabItem_IsSelectable(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.IsSelectable = (global::System.Boolean)Value;
        }
        private object get_309_C1TabItem_CanUserPin(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.CanUserPin;
        }
        private void set_309_C1TabItem_CanUserPin(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.CanUserPin = (global::System.Boolean)Value;
        }
        private object get_310_C1TabItem_IsMouseOver(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.IsMouseOver;
        }
        private object get_311_C1TabItem_MouseOverBrush(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.MouseOverBrush;
        }
        private void set_311_C1TabItem_MouseOverBrush(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_312_C1TabItem_PressedBrush(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.PressedBrush;
        }
        private void set_312_C1TabItem_PressedBrush(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_313_C1TabItem_SelectedBackground(object instance)
        {
            C1TabItem that = (C1TabItem)instance;
            return that.SelectedBackground;
        }
        private void set_313_C1TabItem_SelectedBackground(object instance, object Value)
        {
            C1TabItem that = (C1TabItem)instance;
            that.SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_314_C1TabControl_MouseOverBrush(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.MouseOverBrush;
        }
        private void set_314_C1TabControl_MouseOverBrush(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_315_C1TabControl_PressedBrush(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.PressedBrush;
        }
        private void set_315_C1TabControl_PressedBrush(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.PressedBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_316_C1TabControl_TabStripBackground(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripBackground;
        }
        private void set_316_C1TabControl_TabStripBackground(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_317_C1TabControl_TabStripForeground(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripForeground;
        }
        private void set_317_C1TabControl_TabStripForeground(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripForeground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_318_C1TabControl_SelectedBackground(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.SelectedBackground;
        }
        private void set_318_C1TabControl_SelectedBackground(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_319_C1TabControl_TabStripOverlap(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripOverlap;
        }
        private void set_319_C1TabControl_TabStripOverlap(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripOverlap = (global::System.Int32)Value;
        }
        private object get_320_C1TabControl_TabStripPlacement(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripPlacement;
        }
        private void set_320_C1TabControl_TabStripPlacement(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripPlacement = (Dock)Value;
        }
        private object get_321_C1TabControl_VisibleItems(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.VisibleItems;
        }
        private object get_322_C1TabControl_SelectedItem(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.SelectedItem;
        }
        private void set_322_C1TabControl_SelectedItem(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.SelectedItem = Value;
        }
        private object get_323_C1TabControl_SelectedIndex(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.SelectedIndex;
        }
        private void set_323_C1TabControl_SelectedIndex(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.SelectedIndex = (global::System.Int32)Value;
        }
        private object get_324_C1TabControl_SelectedContent(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.SelectedContent;
        }
        private object get_325_C1TabControl_ContentTemplateSelector(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.ContentTemplateSelector;
        }
        private void set_325_C1TabControl_ContentTemplateSelector(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.ContentTemplateSelector = (C1DataTemplateSelector)Value;
        }
        private object get_326_C1TabControl_ItemTemplateSelector(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.ItemTemplateSelector;
        }
        private void set_326_C1TabControl_ItemTemplateSelector(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.ItemTemplateSelector = (C1DataTemplateSelector)Value;
        }
        private object get_327_C1TabControl_ShowSingleTab(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.ShowSingleTab;
        }
        private void set_327_C1TabControl_ShowSingleTab(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.ShowSingleTab = (global::System.Boolean)Value;
        }
        private object get_328_C1TabControl_TabStripOverlapDirection(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripOverlapDirection;
        }
        private void set_328_C1TabControl_TabStripOverlapDirection(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripOverlapDirection = (C1TabPanelOverlapDirection)Value;
        }
        private object get_329_C1TabControl_TabItemShape(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabItemShape;
        }
        private void set_329_C1TabControl_TabItemShape(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabItemShape = (C1TabItemShape)Value;
        }
        private object get_330_C1TabControl_TabItemClose(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabItemClose;
        }
        private void set_330_C1TabControl_TabItemClose(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabItemClose = (C1TabItemCloseOptions)Value;
        }
        private object get_331_C1TabControl_ItemContainerStyle(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.ItemContainerStyle;
        }
        private void set_331_C1TabControl_ItemContainerStyle(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.ItemContainerStyle = (global::Windows.UI.Xaml.Style)Value;
        }
        private object get_332_C1TabControl_TabStripMenuVisibility(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripMenuVisibility;
        }
        private void set_332_C1TabControl_TabStripMenuVisibility(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripMenuVisibility = (global::Windows.UI.Xaml.Visibility)Value;
        }
        private object get_333_C1TabControl_CanUserReorder(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.CanUserReorder;
        }
        private void set_333_C1TabControl_CanUserReorder(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.CanUserReorder = (global::System.Boolean)Value;
        }
        private object get_334_C1TabControl_UpdateSourceCollection(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.UpdateSourceCollection;
        }
        private void set_334_C1TabControl_UpdateSourceCollection(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.UpdateSourceCollection = (global::System.Boolean)Value;
        }
        private object get_335_C1TabControl_TabStripHorizontalAlignment(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripHorizontalAlignment;
        }
        private void set_335_C1TabControl_TabStripHorizontalAlignment(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripHorizontalAlignment = (global::Windows.UI.Xaml.HorizontalAlignment)Value;
        }
        private object get_336_C1TabControl_TabStripVerticalAlignment(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.TabStripVerticalAlignment;
        }
        private void set_336_C1TabControl_TabStripVerticalAlignment(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.TabStripVerticalAlignment = (global::Windows.UI.Xaml.VerticalAlignment)Value;
        }
        private object get_337_C1TabControl_ContentTemplate(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.ContentTemplate;
        }
        private void set_337_C1TabControl_ContentTemplate(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.ContentTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        private object get_338_C1TabControl_UnselectedContentMode(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.UnselectedContentMode;
        }
        private void set_338_C1TabControl_UnselectedContentMode(object instance, object Value)
        {
            C1TabControl that = (C1TabControl)instance;
            that.UnselectedContentMode = (UnselectedContentMode)Value;
        }
        private object get_339_C1TabControl_IsMouseOver(object instance)
        {
            C1TabControl that = (C1TabControl)instance;
            return that.IsMouseOver;
        }
        private object get_340_C1LinePanel_Orientation(object instance)
        {
            C1LinePanel that = (C1LinePanel)instance;
            return that.Orientation;
        }
        private void set_340_C1LinePanel_Orientation(object instance, object Value)
        {
            C1LinePanel that = (C1LinePanel)instance;
            that.Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_341_C1LinePanel_Reverse(object instance)
        {
            C1LinePanel that = (C1LinePanel)instance;
            return that.Reverse;
        }
        private void set_341_C1LinePanel_Reverse(object instance, object Value)
        {
            C1LinePanel that = (C1LinePanel)instance;
            that.Reverse = (global::System.Boolean)Value;
        }
        private object get_342_C1LinePanel_LineDefinitions(object instance)
        {
            C1LinePanel that = (C1LinePanel)instance;
            return that.LineDefinitions;
        }
        private object get_343_LineDefinition_Length(object instance)
        {
            LineDefinition that = (LineDefinition)instance;
            return that.Length;
        }
        private void set_343_LineDefinition_Length(object instance, object Value)
        {
            LineDefinition that = (LineDefinition)instance;
            that.Length = (global::Windows.UI.Xaml.GridLength)Value;
        }
        private object get_344_C1TabPanel_Orientation(object instance)
        {
            C1TabPanel that = (C1TabPanel)instance;
            return that.Orientation;
        }
        private void set_344_C1TabPanel_Orientation(object instance, object Value)
        {
            C1TabPanel that = (C1TabPanel)instance;
            that.Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value;
        }
        private object get_345_C1TreeView_MouseOverBrush(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.MouseOverBrush;
        }
        private void set_345_C1TreeView_MouseOverBrush(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.MouseOverBrush = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_346_C1TreeView_SelectedBackground(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.SelectedBackground;
        }
        private void set_346_C1TreeView_SelectedBackground(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.SelectedBackground = (global::Windows.UI.Xaml.Media.Brush)Value;
        }
        private object get_347_C1TreeView_DragDropArrowMarker(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.DragDropArrowMarker;
        }
        private object get_348_C1TreeView_DragDropLineMarker(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.DragDropLineMarker;
        }
        private object get_349_C1TreeView_DropAction(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.DropAction;
        }
        private void set_349_C1TreeView_DropAction(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.DropAction = (DropAction)Value;
        }
        private object get_350_C1TreeView_AutoSearchResetDelay(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.AutoSearchResetDelay;
        }
        private void set_350_C1TreeView_AutoSearchResetDelay(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.AutoSearchResetDelay = (global::System.Int32)Value;
        }
        private object get_351_C1TreeView_SelectedItem(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.SelectedItem;
        }
        private object get_352_C1TreeView_AllowDragDrop(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.AllowDragDrop;
        }
        private void set_352_C1TreeView_AllowDragDrop(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.AllowDragDrop = (global::System.Boolean)Value;
        }
        private object get_353_C1TreeView_AutoSearch(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.AutoSearch;
        }
        private void set_353_C1TreeView_AutoSearch(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.AutoSearch = (global::System.Boolean)Value;
        }
        private object get_354_C1TreeView_KeyboardNavigation(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.KeyboardNavigation;
        }
        private void set_354_C1TreeView_KeyboardNavigation(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.KeyboardNavigation = (global::System.Boolean)Value;
        }
        private object get_355_C1TreeView_SelectionMode(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.SelectionMode;
        }
        private void set_355_C1TreeView_SelectionMode(object instance, object Value)
        {
            C1TreeView that = (C1TreeView)instance;
            that.SelectionMode = (C1SelectionMode)Value;
        }
        private object get_356_C1TreeView_SelectedItems(object instance)
        {
            C1TreeView that = (C1TreeView)instance;
            return that.SelectedItems;
        }
        private object get_357_C1TreeViewItem_TreeView(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.TreeView;
        }
        private object get_358_C1TreeViewItem_ParentItem(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.ParentItem;
        }
        private object get_359_C1TreeViewItem_Parent(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.Parent;
        }
        private object get_360_C1TreeViewItem_Index(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.Index;
        }
        private object get_361_C1TreeViewItem_NextNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.NextNode;
        }
        private object get_362_C1TreeViewItem_NextVisibleNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.NextVisibleNode;
        }
        private object get_363_C1TreeViewItem_PrevNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.PrevNode;
        }
        private object get_364_C1TreeViewItem_PrevVisibleNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.PrevVisibleNode;
        }
        private object get_365_C1TreeViewItem_FirstNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.FirstNode;
        }
        private object get_366_C1TreeViewItem_LastNode(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.LastNode;
        }
        private object get_367_C1TreeViewItem_TextAlignment(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.TextAlignment;
        }
        private void set_367_C1TreeViewItem_TextAlignment(object instance, object Value)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            that.TextAlignment = (global::Windows.UI.Xaml.TextAlignment)Value;
        }
        private object get_368_C1TreeViewItem_TextWrapping(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.TextWrapping;
        }
        private void set_368_C1TreeViewItem_TextWrapping(object instance, object Value)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            that.TextWrapping = (global::Windows.UI.Xaml.TextWrapping)Value;
        }
        private object get_369_C1TreeViewItem_IsSelected(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.IsSelected;
        }
        private void set_369_C1TreeViewItem_IsSelected(object instance, object Value)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            that.IsSelected = (global::System.Boolean)Value;
        }
        private object get_370_C1TreeViewItem_IsExpanded(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.IsExpanded;
        }
        private void set_370_C1TreeViewItem_IsExpanded(object instance, object Value)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            that.IsExpanded = (global::System.Boolean)Value;
        }
        private object get_371_C1TreeViewItem_EditTemplate(object instance)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            return that.EditTemplate;
        }
        private void set_371_C1TreeViewItem_EditTemplate(object instance, object Value)
        {
            C1TreeViewItem that = (C1TreeViewItem)instance;
            that.EditTemplate = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
    }
}
