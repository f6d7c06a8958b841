/*
 * Builds the metadata object for one XAML member from its long name: the declaring type's full
 * name, a dot, then the member's short name. CreateXamlMember is a single switch over these long
 * names. Each case resolves the declaring type through GetXamlTypeByName and constructs a
 * XamlMember from this provider, the short name and the member's type name written as text. It
 * then sets the dependency, attachable and read-only flags that apply and wires the numbered get_N
 * and set_N accessor methods in as Getter and Setter delegates. Nothing is cached or shared
 * between calls, and a name that matches no case yields null.
 */
namespace C1.Xaml.C1_UWP_XamlTypeInfo
{
  internal partial class XamlTypeInfoProvider
  {
    /// <summary>
    /// Looks up longMemberName in the switch and returns a new, fully configured XamlMember, or
    /// null when no case matches. Each call builds a new object and wraps new delegates, so two
    /// calls with the same name return two distinct but equivalent descriptions. If a caller wants
    /// one instance per member, it has to keep the result. The method reads no fields of its own,
    /// so the order of calls does not affect what any single call returns.
    /// </summary>
    private Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
    {
      // Starting at null is what makes an unknown name come back as null. The switch has no
      // default section, so an unmatched string skips every assignment and reaches the return with
      // this initial value. Callers therefore have to test the result for null rather than expect
      // an exception for a member the table does not list.
      XamlMember xamlMember = null;
      // Matching uses C# string switch semantics: whole-string, case-sensitive, ordinal equality.
      // "C1.Xaml.C1NumericBox.Value" matches, while "c1.xaml.C1NumericBox.Value",
      // "C1NumericBox.Value" or a name with trailing whitespace matches nothing and returns null.
      // A null longMemberName also matches no case here and falls through to the null return
      // without throwing. The cases are independent of one another, so their textual order has no
      // effect on which one is chosen.
      switch (longMemberName)
      {
        // The nine ClearStyleExtensions cases that open the switch are the only members declared
        // attachable to FrameworkElement. Their values are meant to be set on other elements, not
        // on an instance of ClearStyleExtensions itself. For example,
        // "C1.Xaml.ClearStyleExtensions.ButtonBackground" yields a member named ButtonBackground
        // of type Windows.UI.Xaml.Media.Brush whose target type name is
        // Windows.UI.Xaml.FrameworkElement.
        case "C1.Xaml.ClearStyleExtensions.ButtonBackground":
          // Every case section declares its own local with a distinct numeric suffix because all
          // sections of one switch statement share a single declaration space in C#. Declaring
          // userType0 twice, even in different cases, would not compile. The lookup uses the
          // declaring type's full name, which is the part of the case label before the last dot.
          XamlUserType userType0 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          // The three constructor arguments are this provider, the short member name without its
          // declaring type, and the member's type given as a name string rather than a
          // System.Type. Here the short name "ButtonBackground" is the tail of the case label, and
          // the type name is a fully qualified platform brush type.
          xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
          // SetTargetTypeName records which kind of object the attached value may be placed on.
          // Here that is any FrameworkElement, so a Button or a TextBox can carry ButtonBackground
          // even though neither declares it. Only the attachable cases in this switch call
          // SetTargetTypeName. Ordinary instance members leave it unset because their target is
          // the declaring type itself.
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          // This member is flagged as a dependency property before it is also flagged as
          // attachable. Later cases show that SetIsDependencyProperty can appear without
          // SetIsAttachable, as for C1HeaderedContentControl.Header, but every attachable case in
          // this switch also calls SetIsDependencyProperty.
          xamlMember.SetIsDependencyProperty();
          // SetIsAttachable is what makes this an attached member rather than a plain instance
          // member of ClearStyleExtensions. Together with the target type set just above, it lets
          // XAML write the property on a FrameworkElement through the declaring type's name.
          xamlMember.SetIsAttachable();
          // The Getter and Setter wrap numbered accessor methods. The number gives every member
          // its own method name even when short names repeat across types. MouseOverBrush, for
          // example, occurs for ClearStyleExtensions, C1DropDownButton, C1ListBox and several
          // other types, and each case points to a differently numbered accessor.
          xamlMember.Getter = new Getter(get_0_ClearStyleExtensions_ButtonBackground);
          // Assigning a Setter makes the member writable through this description. Cases that
          // instead call SetIsReadOnly leave Setter unassigned, so the presence of this line is
          // the practical difference between a settable and a read-only member in this table.
          xamlMember.Setter = new Setter(set_0_ClearStyleExtensions_ButtonBackground);
          break;

        // "C1.Xaml.ClearStyleExtensions.ButtonForeground" follows the same attached pattern as
        // ButtonBackground. The result is short name ButtonForeground, type
        // Windows.UI.Xaml.Media.Brush, target FrameworkElement, flagged as a dependency property
        // and attachable, with the accessor pair numbered 1.
        case "C1.Xaml.ClearStyleExtensions.ButtonForeground":
          XamlUserType userType1 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_1_ClearStyleExtensions_ButtonForeground);
          xamlMember.Setter = new Setter(set_1_ClearStyleExtensions_ButtonForeground);
          break;

        // CaretBrush is another attached Brush for FrameworkElement, wired to accessors numbered
        // 2. A CaretBrush member also exists on C1NumericBox further down. That one is an instance
        // member with no target type and no attachable flag, so the two are told apart only by the
        // declaring type in the long name.
        case "C1.Xaml.ClearStyleExtensions.CaretBrush":
          XamlUserType userType2 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_2_ClearStyleExtensions_CaretBrush);
          xamlMember.Setter = new Setter(set_2_ClearStyleExtensions_CaretBrush);
          break;

        // FocusBrush here is attached, while the same short name on C1DropDownButton,
        // C1RangeSlider, C1NumericBox and C1TextBoxBase is an ordinary dependency member. Passing
        // "C1.Xaml.ClearStyleExtensions.FocusBrush" selects this attachable version with accessors
        // numbered 3.
        case "C1.Xaml.ClearStyleExtensions.FocusBrush":
          XamlUserType userType3 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_3_ClearStyleExtensions_FocusBrush);
          xamlMember.Setter = new Setter(set_3_ClearStyleExtensions_FocusBrush);
          break;

        // MouseOverBrush is attached to FrameworkElement here and wired to accessors numbered 4.
        // Because the switch keys on the full long name, looking up "MouseOverBrush" alone returns
        // null; the declaring type prefix is required.
        case "C1.Xaml.ClearStyleExtensions.MouseOverBrush":
          XamlUserType userType4 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_4_ClearStyleExtensions_MouseOverBrush);
          xamlMember.Setter = new Setter(set_4_ClearStyleExtensions_MouseOverBrush);
          break;

        // PressedBrush completes the set of attached brushes, using accessors numbered 5. Its type
        // text matches the other brush members exactly, "Windows.UI.Xaml.Media.Brush", so any
        // consumer comparing type names sees it as the same type as the instance brushes declared
        // later.
        case "C1.Xaml.ClearStyleExtensions.PressedBrush":
          XamlUserType userType5 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_5_ClearStyleExtensions_PressedBrush);
          xamlMember.Setter = new Setter(set_5_ClearStyleExtensions_PressedBrush);
          break;

        // ScrollBarStyle differs from the preceding attached members only in its type,
        // Windows.UI.Xaml.Style instead of a brush. C1TreeView declares a ScrollBarStyle of the
        // same type, but as an ordinary dependency member, not an attachable one.
        case "C1.Xaml.ClearStyleExtensions.ScrollBarStyle":
          XamlUserType userType6 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_6_ClearStyleExtensions_ScrollBarStyle);
          xamlMember.Setter = new Setter(set_6_ClearStyleExtensions_ScrollBarStyle);
          break;

        // ButtonCornerRadius is typed as Windows.UI.Xaml.CornerRadius, the platform struct, not
        // Double. It is attached to FrameworkElement and uses accessors numbered 7.
        case "C1.Xaml.ClearStyleExtensions.ButtonCornerRadius":
          XamlUserType userType7 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "ButtonCornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_7_ClearStyleExtensions_ButtonCornerRadius);
          xamlMember.Setter = new Setter(set_7_ClearStyleExtensions_ButtonCornerRadius);
          break;

        // This attached CornerRadius shares its short name with instance members on
        // C1DropDownButton, C1ValidationDecorator, C1ProgressBar, C1NumericBox, C1TextBoxBase,
        // C1TabItemBorder and C1TabItemPresenter. Those last two declare the type as "Double",
        // while this one declares "Windows.UI.Xaml.CornerRadius". The declaring-type prefix is
        // therefore what decides the type a caller sees.
        case "C1.Xaml.ClearStyleExtensions.CornerRadius":
          XamlUserType userType8 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.ClearStyleExtensions");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_8_ClearStyleExtensions_CornerRadius);
          xamlMember.Setter = new Setter(set_8_ClearStyleExtensions_CornerRadius);
          break;

        // The C1HeaderedContentControl cases that follow are instance members. None calls
        // SetTargetTypeName or SetIsAttachable. For example,
        // "C1.Xaml.C1HeaderedContentControl.HeaderFontStretch" gives a dependency member of type
        // Windows.UI.Text.FontStretch with accessors numbered 9. Note that the font enum types
        // live under Windows.UI.Text, not Windows.UI.Xaml.
        case "C1.Xaml.C1HeaderedContentControl.HeaderFontStretch":
          XamlUserType userType9 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderFontStretch", "Windows.UI.Text.FontStretch");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_9_C1HeaderedContentControl_HeaderFontStretch);
          xamlMember.Setter = new Setter(set_9_C1HeaderedContentControl_HeaderFontStretch);
          break;

        // HeaderFontStyle is typed Windows.UI.Text.FontStyle and is a writable dependency member.
        // C1ProgressIndicator declares a member with the same short name and the same type text
        // further down, wired to its own accessor pair.
        case "C1.Xaml.C1HeaderedContentControl.HeaderFontStyle":
          XamlUserType userType10 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderFontStyle", "Windows.UI.Text.FontStyle");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_10_C1HeaderedContentControl_HeaderFontStyle);
          xamlMember.Setter = new Setter(set_10_C1HeaderedContentControl_HeaderFontStyle);
          break;

        // Header is typed with the short name "Object" rather than "System.Object", so the member
        // accepts any value. Primitive and core types in this table consistently use short names
        // such as "Object", "Double", "Boolean", "String", "Int32" and "Byte", while platform and
        // library types use full names.
        case "C1.Xaml.C1HeaderedContentControl.Header":
          XamlUserType userType11 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "Header", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_11_C1HeaderedContentControl_Header);
          xamlMember.Setter = new Setter(set_11_C1HeaderedContentControl_Header);
          break;

        // HeaderTemplate is a Windows.UI.Xaml.DataTemplate, writable and flagged as a dependency
        // member. The same short name recurs on C1HierarchicalPresenter, C1ProgressIndicator,
        // C1RadialMenuItem and C1TabItem with identical type text but separate accessors.
        case "C1.Xaml.C1HeaderedContentControl.HeaderTemplate":
          XamlUserType userType12 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_12_C1HeaderedContentControl_HeaderTemplate);
          xamlMember.Setter = new Setter(set_12_C1HeaderedContentControl_HeaderTemplate);
          break;

        // HeaderFontFamily uses the platform type Windows.UI.Xaml.Media.FontFamily, a reference
        // type, whereas the neighboring HeaderFontWeight and HeaderFontStyle are value types under
        // Windows.UI.Text.
        case "C1.Xaml.C1HeaderedContentControl.HeaderFontFamily":
          XamlUserType userType13 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderFontFamily", "Windows.UI.Xaml.Media.FontFamily");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_13_C1HeaderedContentControl_HeaderFontFamily);
          xamlMember.Setter = new Setter(set_13_C1HeaderedContentControl_HeaderFontFamily);
          break;

        // HeaderFontSize is declared with the short name "Double". A lookup of
        // "C1.Xaml.C1HeaderedContentControl.HeaderFontSize" thus yields a dependency member named
        // HeaderFontSize whose type text is "Double", with accessors numbered 14.
        case "C1.Xaml.C1HeaderedContentControl.HeaderFontSize":
          XamlUserType userType14 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderFontSize", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_14_C1HeaderedContentControl_HeaderFontSize);
          xamlMember.Setter = new Setter(set_14_C1HeaderedContentControl_HeaderFontSize);
          break;

        // HeaderFontWeight is typed Windows.UI.Text.FontWeight and is writable through accessors
        // numbered 15.
        case "C1.Xaml.C1HeaderedContentControl.HeaderFontWeight":
          XamlUserType userType15 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderFontWeight", "Windows.UI.Text.FontWeight");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_15_C1HeaderedContentControl_HeaderFontWeight);
          xamlMember.Setter = new Setter(set_15_C1HeaderedContentControl_HeaderFontWeight);
          break;

        // HeaderPadding is a Windows.UI.Xaml.Thickness value. Like every other writable case in
        // this block, it is configured with both a Getter and a Setter.
        case "C1.Xaml.C1HeaderedContentControl.HeaderPadding":
          XamlUserType userType16 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderPadding", "Windows.UI.Xaml.Thickness");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_16_C1HeaderedContentControl_HeaderPadding);
          xamlMember.Setter = new Setter(set_16_C1HeaderedContentControl_HeaderPadding);
          break;

        // HorizontalHeaderAlignment takes the platform enum Windows.UI.Xaml.HorizontalAlignment.
        // Its vertical counterpart follows, typed with VerticalAlignment, so the two are not
        // interchangeable despite similar names.
        case "C1.Xaml.C1HeaderedContentControl.HorizontalHeaderAlignment":
          XamlUserType userType17 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HorizontalHeaderAlignment", "Windows.UI.Xaml.HorizontalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_17_C1HeaderedContentControl_HorizontalHeaderAlignment);
          xamlMember.Setter = new Setter(set_17_C1HeaderedContentControl_HorizontalHeaderAlignment);
          break;

        // VerticalHeaderAlignment mirrors the horizontal case with
        // Windows.UI.Xaml.VerticalAlignment and accessors numbered 18.
        case "C1.Xaml.C1HeaderedContentControl.VerticalHeaderAlignment":
          XamlUserType userType18 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "VerticalHeaderAlignment", "Windows.UI.Xaml.VerticalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_18_C1HeaderedContentControl_VerticalHeaderAlignment);
          xamlMember.Setter = new Setter(set_18_C1HeaderedContentControl_VerticalHeaderAlignment);
          break;

        // HeaderBackground and HeaderForeground are brushes for the header area. Both are writable
        // dependency members, with accessor numbers 19 and 20 in turn.
        case "C1.Xaml.C1HeaderedContentControl.HeaderBackground":
          XamlUserType userType19 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_19_C1HeaderedContentControl_HeaderBackground);
          xamlMember.Setter = new Setter(set_19_C1HeaderedContentControl_HeaderBackground);
          break;

        // HeaderForeground, accessors numbered 20. C1MenuItem, C1ProgressIndicator and
        // C1RadialMenuItem each declare a HeaderForeground with the same Brush type text, each
        // resolved by its own long name.
        case "C1.Xaml.C1HeaderedContentControl.HeaderForeground":
          XamlUserType userType20 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_20_C1HeaderedContentControl_HeaderForeground);
          xamlMember.Setter = new Setter(set_20_C1HeaderedContentControl_HeaderForeground);
          break;

        // IsMouseOver is the first member here that is both a dependency member and read-only. It
        // gets a Getter and a SetIsReadOnly call but no Setter, so its value can be observed
        // through this description but not assigned.
        case "C1.Xaml.C1HeaderedContentControl.IsMouseOver":
          XamlUserType userType21 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HeaderedContentControl");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_21_C1HeaderedContentControl_IsMouseOver);
          // SetIsReadOnly comes after the Getter in this and every other read-only case. In place
          // of a Setter line, it is what marks the member as not assignable.
          xamlMember.SetIsReadOnly();
          break;

        // C1DropDownButton.CornerRadius is a plain instance dependency member of type
        // Windows.UI.Xaml.CornerRadius. Contrast "C1.Xaml.ClearStyleExtensions.CornerRadius",
        // which carries the same type text but is attachable to FrameworkElement.
        case "C1.Xaml.C1DropDownButton.CornerRadius":
          XamlUserType userType22 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_22_C1DropDownButton_CornerRadius);
          xamlMember.Setter = new Setter(set_22_C1DropDownButton_CornerRadius);
          break;

        // PressedBrush here belongs to C1DropDownButton instances, accessors numbered 23. It is
        // not attachable, unlike the ClearStyleExtensions member of the same name near the top.
        case "C1.Xaml.C1DropDownButton.PressedBrush":
          XamlUserType userType23 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_23_C1DropDownButton_PressedBrush);
          xamlMember.Setter = new Setter(set_23_C1DropDownButton_PressedBrush);
          break;

        // IsDropDownOpen is a writable Boolean dependency member. Unlike IsMouseOver and IsFocused
        // on the same type, it is given a Setter, so its open state can be assigned as well as
        // read.
        case "C1.Xaml.C1DropDownButton.IsDropDownOpen":
          XamlUserType userType24 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "IsDropDownOpen", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_24_C1DropDownButton_IsDropDownOpen);
          xamlMember.Setter = new Setter(set_24_C1DropDownButton_IsDropDownOpen);
          break;

        // The six sizing members that follow, DropDownHeight, DropDownWidth, MaxDropDownHeight,
        // MaxDropDownWidth, MinDropDownHeight and MinDropDownWidth, are all writable "Double"
        // dependency members. They differ only in short name and accessor number, 25 through 30.
        case "C1.Xaml.C1DropDownButton.DropDownHeight":
          XamlUserType userType25 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "DropDownHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_25_C1DropDownButton_DropDownHeight);
          xamlMember.Setter = new Setter(set_25_C1DropDownButton_DropDownHeight);
          break;

        // DropDownWidth, accessors numbered 26, is configured the same way as DropDownHeight above
        // it.
        case "C1.Xaml.C1DropDownButton.DropDownWidth":
          XamlUserType userType26 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "DropDownWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_26_C1DropDownButton_DropDownWidth);
          xamlMember.Setter = new Setter(set_26_C1DropDownButton_DropDownWidth);
          break;

        // MaxDropDownHeight, accessors numbered 27. Nothing in this description relates it to the
        // Min or plain height members; any range checks between them are outside what this table
        // declares.
        case "C1.Xaml.C1DropDownButton.MaxDropDownHeight":
          XamlUserType userType27 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "MaxDropDownHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_27_C1DropDownButton_MaxDropDownHeight);
          xamlMember.Setter = new Setter(set_27_C1DropDownButton_MaxDropDownHeight);
          break;

        // MaxDropDownWidth, a writable "Double" dependency member with accessors numbered 28.
        case "C1.Xaml.C1DropDownButton.MaxDropDownWidth":
          XamlUserType userType28 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "MaxDropDownWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_28_C1DropDownButton_MaxDropDownWidth);
          xamlMember.Setter = new Setter(set_28_C1DropDownButton_MaxDropDownWidth);
          break;

        // MinDropDownHeight, accessors numbered 29.
        case "C1.Xaml.C1DropDownButton.MinDropDownHeight":
          XamlUserType userType29 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "MinDropDownHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_29_C1DropDownButton_MinDropDownHeight);
          xamlMember.Setter = new Setter(set_29_C1DropDownButton_MinDropDownHeight);
          break;

        // MinDropDownWidth, accessors numbered 30, closes the sizing group.
        case "C1.Xaml.C1DropDownButton.MinDropDownWidth":
          XamlUserType userType30 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "MinDropDownWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_30_C1DropDownButton_MinDropDownWidth);
          xamlMember.Setter = new Setter(set_30_C1DropDownButton_MinDropDownWidth);
          break;

        // DropDownDirection names a library enum, "C1.Xaml.DropDownDirection", by full name.
        // Library types are written with their namespace, as the types in the case labels are.
        case "C1.Xaml.C1DropDownButton.DropDownDirection":
          XamlUserType userType31 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "DropDownDirection", "C1.Xaml.DropDownDirection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_31_C1DropDownButton_DropDownDirection);
          xamlMember.Setter = new Setter(set_31_C1DropDownButton_DropDownDirection);
          break;

        // AutoClose is a writable Boolean on C1DropDownButton. C1Menu declares its own AutoClose
        // further down, with the same type and flags but accessors numbered 155 instead of 32.
        case "C1.Xaml.C1DropDownButton.AutoClose":
          XamlUserType userType32 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "AutoClose", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_32_C1DropDownButton_AutoClose);
          xamlMember.Setter = new Setter(set_32_C1DropDownButton_AutoClose);
          break;

        // AutoSizeMode is typed with the library enum "C1.Xaml.AutoSizeMode". The member's short
        // name and its type name happen to coincide, which is legal because the type text is a
        // separate constructor argument.
        case "C1.Xaml.C1DropDownButton.AutoSizeMode":
          XamlUserType userType33 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "AutoSizeMode", "C1.Xaml.AutoSizeMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_33_C1DropDownButton_AutoSizeMode);
          xamlMember.Setter = new Setter(set_33_C1DropDownButton_AutoSizeMode);
          break;

        // IsMouseOver on C1DropDownButton is read-only: Getter numbered 34, SetIsReadOnly, no
        // Setter. It is still flagged as a dependency member.
        case "C1.Xaml.C1DropDownButton.IsMouseOver":
          XamlUserType userType34 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_34_C1DropDownButton_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // IsFocused follows the same read-only pattern with accessors numbered 35. C1Menu,
        // C1RangeSlider, C1TreeView, C1NumericBox and C1TextBoxBase declare their own read-only
        // IsFocused members.
        case "C1.Xaml.C1DropDownButton.IsFocused":
          XamlUserType userType35 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_35_C1DropDownButton_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // ValidationDecoratorStyle is a writable Style. The same member name recurs on
        // C1RangeSlider, C1TreeView, C1NumericBox and C1TextBoxBase, each with its own accessor
        // pair.
        case "C1.Xaml.C1DropDownButton.ValidationDecoratorStyle":
          XamlUserType userType36 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_36_C1DropDownButton_ValidationDecoratorStyle);
          xamlMember.Setter = new Setter(set_36_C1DropDownButton_ValidationDecoratorStyle);
          break;

        // MouseOverBrush on C1DropDownButton, accessors numbered 37, an instance Brush.
        case "C1.Xaml.C1DropDownButton.MouseOverBrush":
          XamlUserType userType37 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_37_C1DropDownButton_MouseOverBrush);
          xamlMember.Setter = new Setter(set_37_C1DropDownButton_MouseOverBrush);
          break;

        // FocusBrush on C1DropDownButton, accessors numbered 38, closes this type's block.
        case "C1.Xaml.C1DropDownButton.FocusBrush":
          XamlUserType userType38 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDownButton");
          xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_38_C1DropDownButton_FocusBrush);
          xamlMember.Setter = new Setter(set_38_C1DropDownButton_FocusBrush);
          break;

        // C1DropDown declares three members: ShowButton, a writable Boolean, and two Visibility
        // members. A lookup of "C1.Xaml.C1DropDown.ShowButton" gives accessors numbered 39. Note
        // that C1DropDown and C1DropDownButton are distinct prefixes, so their members never
        // collide.
        case "C1.Xaml.C1DropDown.ShowButton":
          XamlUserType userType39 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDown");
          xamlMember = new XamlMember(this, "ShowButton", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_39_C1DropDown_ShowButton);
          xamlMember.Setter = new Setter(set_39_C1DropDown_ShowButton);
          break;

        // FocusCuesVisibility is typed Windows.UI.Xaml.Visibility. This exact member name and type
        // recur on C1MenuItem, C1Menu, C1RadialMenuItem, C1RadialColorItem, C1TreeView,
        // C1NumericBox and C1TextBoxBase.
        case "C1.Xaml.C1DropDown.FocusCuesVisibility":
          XamlUserType userType40 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDown");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_40_C1DropDown_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_40_C1DropDown_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility pairs with FocusCuesVisibility, also a writable Visibility
        // dependency member, here with accessors numbered 41.
        case "C1.Xaml.C1DropDown.DisabledCuesVisibility":
          XamlUserType userType41 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DropDown");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_41_C1DropDown_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_41_C1DropDown_DisabledCuesVisibility);
          break;

        // C1ValidationDecorator.Target holds a Windows.UI.Xaml.FrameworkElement as an ordinary
        // writable dependency member. It declares no target type name; that call is reserved for
        // attachable members.
        case "C1.Xaml.C1ValidationDecorator.Target":
          XamlUserType userType42 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
          xamlMember = new XamlMember(this, "Target", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_42_C1ValidationDecorator_Target);
          xamlMember.Setter = new Setter(set_42_C1ValidationDecorator_Target);
          break;

        // ValidationState uses the library type "C1.Xaml.ValidationState", which has the same
        // short name as the member, with accessors numbered 43.
        case "C1.Xaml.C1ValidationDecorator.ValidationState":
          XamlUserType userType43 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
          xamlMember = new XamlMember(this, "ValidationState", "C1.Xaml.ValidationState");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_43_C1ValidationDecorator_ValidationState);
          xamlMember.Setter = new Setter(set_43_C1ValidationDecorator_ValidationState);
          break;

        // CornerRadius on C1ValidationDecorator uses the platform CornerRadius type, accessors
        // numbered 44.
        case "C1.Xaml.C1ValidationDecorator.CornerRadius":
          XamlUserType userType44 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ValidationDecorator");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_44_C1ValidationDecorator_CornerRadius);
          xamlMember.Setter = new Setter(set_44_C1ValidationDecorator_CornerRadius);
          break;

        // DialogResult on C1FullscreenDialog is typed "C1.Xaml.MessageBoxResult", a library type
        // rather than a platform one, and is writable.
        case "C1.Xaml.C1FullscreenDialog.DialogResult":
          XamlUserType userType45 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1FullscreenDialog");
          xamlMember = new XamlMember(this, "DialogResult", "C1.Xaml.MessageBoxResult");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_45_C1FullscreenDialog_DialogResult);
          xamlMember.Setter = new Setter(set_45_C1FullscreenDialog_DialogResult);
          break;

        // HideStatusBarWhenOpen is a writable Boolean dependency member with accessors numbered
        // 46.
        case "C1.Xaml.C1FullscreenDialog.HideStatusBarWhenOpen":
          XamlUserType userType46 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1FullscreenDialog");
          xamlMember = new XamlMember(this, "HideStatusBarWhenOpen", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_46_C1FullscreenDialog_HideStatusBarWhenOpen);
          xamlMember.Setter = new Setter(set_46_C1FullscreenDialog_HideStatusBarWhenOpen);
          break;

        // IsOpen differs from most read-only members in this table because it is not flagged as a
        // dependency member. It calls only Getter and SetIsReadOnly. So a member can be read-only
        // with or without the dependency flag, and the two flags are set independently.
        case "C1.Xaml.C1FullscreenDialog.IsOpen":
          XamlUserType userType47 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1FullscreenDialog");
          xamlMember = new XamlMember(this, "IsOpen", "Boolean");
          xamlMember.Getter = new Getter(get_47_C1FullscreenDialog_IsOpen);
          xamlMember.SetIsReadOnly();
          break;

        // C1GridSplitter declares PreviewStyle, ResizeBehavior, ResizeDirection, KeyboardIncrement
        // and ShowsPreview, all writable dependency members. "C1.Xaml.C1GridSplitter.PreviewStyle"
        // yields a Windows.UI.Xaml.Style member with accessors numbered 48.
        case "C1.Xaml.C1GridSplitter.PreviewStyle":
          XamlUserType userType48 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1GridSplitter");
          xamlMember = new XamlMember(this, "PreviewStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_48_C1GridSplitter_PreviewStyle);
          xamlMember.Setter = new Setter(set_48_C1GridSplitter_PreviewStyle);
          break;

        // ResizeBehavior is typed "C1.Xaml.GridResizeBehavior", a library enum, not a platform
        // one.
        case "C1.Xaml.C1GridSplitter.ResizeBehavior":
          XamlUserType userType49 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1GridSplitter");
          xamlMember = new XamlMember(this, "ResizeBehavior", "C1.Xaml.GridResizeBehavior");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_49_C1GridSplitter_ResizeBehavior);
          xamlMember.Setter = new Setter(set_49_C1GridSplitter_ResizeBehavior);
          break;

        // ResizeDirection uses "C1.Xaml.GridResizeDirection" and accessors numbered 50.
        case "C1.Xaml.C1GridSplitter.ResizeDirection":
          XamlUserType userType50 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1GridSplitter");
          xamlMember = new XamlMember(this, "ResizeDirection", "C1.Xaml.GridResizeDirection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_50_C1GridSplitter_ResizeDirection);
          xamlMember.Setter = new Setter(set_50_C1GridSplitter_ResizeDirection);
          break;

        // KeyboardIncrement is a writable "Double" with accessors numbered 51.
        case "C1.Xaml.C1GridSplitter.KeyboardIncrement":
          XamlUserType userType51 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1GridSplitter");
          xamlMember = new XamlMember(this, "KeyboardIncrement", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_51_C1GridSplitter_KeyboardIncrement);
          xamlMember.Setter = new Setter(set_51_C1GridSplitter_KeyboardIncrement);
          break;

        // ShowsPreview is a writable Boolean with accessors numbered 52, ending the splitter
        // block.
        case "C1.Xaml.C1GridSplitter.ShowsPreview":
          XamlUserType userType52 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1GridSplitter");
          xamlMember = new XamlMember(this, "ShowsPreview", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_52_C1GridSplitter_ShowsPreview);
          xamlMember.Setter = new Setter(set_52_C1GridSplitter_ShowsPreview);
          break;

        // C1FontIcon.Text is typed "String", the short form used for core types here. It is the
        // only member registered for C1FontIcon in this switch.
        case "C1.Xaml.C1FontIcon.Text":
          XamlUserType userType53 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1FontIcon");
          xamlMember = new XamlMember(this, "Text", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_53_C1FontIcon_Text);
          xamlMember.Setter = new Setter(set_53_C1FontIcon_Text);
          break;

        // C1VectorIcon.ViewBox is typed Windows.Foundation.Rect. Rect and Point come from the
        // Windows.Foundation namespace, not Windows.UI.Xaml.
        case "C1.Xaml.C1VectorIcon.ViewBox":
          XamlUserType userType54 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1VectorIcon");
          xamlMember = new XamlMember(this, "ViewBox", "Windows.Foundation.Rect");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_54_C1VectorIcon_ViewBox);
          xamlMember.Setter = new Setter(set_54_C1VectorIcon_ViewBox);
          break;

        // StrokeThickness on C1VectorIcon is a writable "Double". C1TreeViewLine declares a
        // StrokeThickness with identical type text, told apart by its prefix.
        case "C1.Xaml.C1VectorIcon.StrokeThickness":
          XamlUserType userType55 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1VectorIcon");
          xamlMember = new XamlMember(this, "StrokeThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_55_C1VectorIcon_StrokeThickness);
          xamlMember.Setter = new Setter(set_55_C1VectorIcon_StrokeThickness);
          break;

        // StrokeBrush is a writable Brush with accessors numbered 56.
        case "C1.Xaml.C1VectorIcon.StrokeBrush":
          XamlUserType userType56 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1VectorIcon");
          xamlMember = new XamlMember(this, "StrokeBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_56_C1VectorIcon_StrokeBrush);
          xamlMember.Setter = new Setter(set_56_C1VectorIcon_StrokeBrush);
          break;

        // C1PolygonIcon.Points carries an array type written with brackets,
        // "Windows.Foundation.Point[]". Unlike the read-only collection members later on, it has a
        // Setter, so the whole array can be replaced.
        case "C1.Xaml.C1PolygonIcon.Points":
          XamlUserType userType57 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1PolygonIcon");
          xamlMember = new XamlMember(this, "Points", "Windows.Foundation.Point[]");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_57_C1PolygonIcon_Points);
          xamlMember.Setter = new Setter(set_57_C1PolygonIcon_Points);
          break;

        // IsClosed is a writable Boolean on C1PolygonIcon, accessors numbered 58.
        case "C1.Xaml.C1PolygonIcon.IsClosed":
          XamlUserType userType58 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1PolygonIcon");
          xamlMember = new XamlMember(this, "IsClosed", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_58_C1PolygonIcon_IsClosed);
          xamlMember.Setter = new Setter(set_58_C1PolygonIcon_IsClosed);
          break;

        // C1PathIcon.Data is declared as "String", while C1TreeViewLine.Data further down is
        // declared as Windows.UI.Xaml.Media.Geometry. The same short name thus carries different
        // types depending on the declaring prefix.
        case "C1.Xaml.C1PathIcon.Data":
          XamlUserType userType59 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1PathIcon");
          xamlMember = new XamlMember(this, "Data", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_59_C1PathIcon_Data);
          xamlMember.Setter = new Setter(set_59_C1PathIcon_Data);
          break;

        // C1BitmapIcon.Source is a Windows.UI.Xaml.Media.ImageSource and writable.
        case "C1.Xaml.C1BitmapIcon.Source":
          XamlUserType userType60 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BitmapIcon");
          xamlMember = new XamlMember(this, "Source", "Windows.UI.Xaml.Media.ImageSource");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_60_C1BitmapIcon_Source);
          xamlMember.Setter = new Setter(set_60_C1BitmapIcon_Source);
          break;

        // ShowAsMonochrome is a writable Boolean, accessors numbered 61.
        case "C1.Xaml.C1BitmapIcon.ShowAsMonochrome":
          XamlUserType userType61 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BitmapIcon");
          xamlMember = new XamlMember(this, "ShowAsMonochrome", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_61_C1BitmapIcon_ShowAsMonochrome);
          xamlMember.Setter = new Setter(set_61_C1BitmapIcon_ShowAsMonochrome);
          break;

        // Icons uses .NET's backtick notation for generic types:
        // "ObservableCollection`1<C1.Xaml.C1Icon>" means the one-parameter ObservableCollection
        // over C1Icon. The member is read-only and not flagged as a dependency member, so the
        // collection object itself cannot be replaced through this description.
        case "C1.Xaml.C1CompositeIcon.Icons":
          XamlUserType userType62 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1CompositeIcon");
          xamlMember = new XamlMember(this, "Icons", "System.Collections.ObjectModel.ObservableCollection`1<C1.Xaml.C1Icon>");
          xamlMember.Getter = new Getter(get_62_C1CompositeIcon_Icons);
          xamlMember.SetIsReadOnly();
          break;

        // C1LayoutTransformer.LayoutTransform is a Windows.UI.Xaml.Media.Transform and writable.
        // It is the only member listed for that type.
        case "C1.Xaml.C1LayoutTransformer.LayoutTransform":
          XamlUserType userType63 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1LayoutTransformer");
          xamlMember = new XamlMember(this, "LayoutTransform", "Windows.UI.Xaml.Media.Transform");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_63_C1LayoutTransformer_LayoutTransform);
          xamlMember.Setter = new Setter(set_63_C1LayoutTransformer_LayoutTransform);
          break;

        // C1ItemsControl.Items is read-only and typed "C1.Xaml.C1ItemCollection". Like Icons
        // above, it has no dependency flag. The other C1ItemsControl members are spread further
        // down the switch, which is harmless since cases match by exact string, not by position.
        case "C1.Xaml.C1ItemsControl.Items":
          XamlUserType userType64 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "Items", "C1.Xaml.C1ItemCollection");
          xamlMember.Getter = new Getter(get_64_C1ItemsControl_Items);
          xamlMember.SetIsReadOnly();
          break;

        // This case's local is named userType84 while its accessors are numbered 65. The two
        // suffixes come from independent counts and only need to be unique within the switch.
        // "C1.Xaml.C1ListViewer.IsSwipeEnabled" yields a writable Boolean dependency member.
        case "C1.Xaml.C1ListViewer.IsSwipeEnabled":
          XamlUserType userType84 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "IsSwipeEnabled", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_65_C1ListViewer_IsSwipeEnabled);
          xamlMember.Setter = new Setter(set_65_C1ListViewer_IsSwipeEnabled);
          break;

        // ItemsPanel on C1ItemsControl declares type text "Windows.UI.Xaml.DataTemplate" and is
        // writable with accessors numbered 66.
        case "C1.Xaml.C1ItemsControl.ItemsPanel":
          XamlUserType userType66 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemsPanel", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_66_C1ItemsControl_ItemsPanel);
          xamlMember.Setter = new Setter(set_66_C1ItemsControl_ItemsPanel);
          break;

        // IsScrolling is read-only and not flagged as a dependency member; it has only a Getter.
        // The next four ListViewer cases, ActualZoom, ActualMinZoom, ActualMaxZoom and IsZooming,
        // follow the same Getter-plus-read-only shape.
        case "C1.Xaml.C1ListViewer.IsScrolling":
          XamlUserType userType67 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "IsScrolling", "Boolean");
          xamlMember.Getter = new Getter(get_67_C1ListViewer_IsScrolling);
          xamlMember.SetIsReadOnly();
          break;

        // ActualZoom is a read-only "Double". Contrast Zoom further down, which is writable but
        // typed "C1.Xaml.C1ZoomUnit", so the settable and observable zoom values are described
        // with different types.
        case "C1.Xaml.C1ListViewer.ActualZoom":
          XamlUserType userType68 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ActualZoom", "Double");
          xamlMember.Getter = new Getter(get_68_C1ListViewer_ActualZoom);
          xamlMember.SetIsReadOnly();
          break;

        // ActualMinZoom, read-only "Double", accessors numbered 69. The writable MinZoom below has
        // the same type text but a Setter and the dependency flag.
        case "C1.Xaml.C1ListViewer.ActualMinZoom":
          XamlUserType userType69 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ActualMinZoom", "Double");
          xamlMember.Getter = new Getter(get_69_C1ListViewer_ActualMinZoom);
          xamlMember.SetIsReadOnly();
          break;

        // ActualMaxZoom, read-only "Double", accessors numbered 70.
        case "C1.Xaml.C1ListViewer.ActualMaxZoom":
          XamlUserType userType70 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ActualMaxZoom", "Double");
          xamlMember.Getter = new Getter(get_70_C1ListViewer_ActualMaxZoom);
          xamlMember.SetIsReadOnly();
          break;

        // IsZooming, a read-only Boolean without the dependency flag, accessors numbered 71.
        case "C1.Xaml.C1ListViewer.IsZooming":
          XamlUserType userType71 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "IsZooming", "Boolean");
          xamlMember.Getter = new Getter(get_71_C1ListViewer_IsZooming);
          xamlMember.SetIsReadOnly();
          break;

        // ItemWidth on C1ListViewer is a writable dependency "Double". C1ListViewerPanel declares
        // an ItemWidth of the same type text but read-only and without the dependency flag, so the
        // two are configured differently despite identical names.
        case "C1.Xaml.C1ListViewer.ItemWidth":
          XamlUserType userType72 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ItemWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_72_C1ListViewer_ItemWidth);
          xamlMember.Setter = new Setter(set_72_C1ListViewer_ItemWidth);
          break;

        // ItemHeight mirrors ItemWidth: writable here, accessors numbered 73.
        case "C1.Xaml.C1ListViewer.ItemHeight":
          XamlUserType userType73 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ItemHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_73_C1ListViewer_ItemHeight);
          xamlMember.Setter = new Setter(set_73_C1ListViewer_ItemHeight);
          break;

        // PreviewItemTemplate is a writable DataTemplate, accessors numbered 74.
        case "C1.Xaml.C1ListViewer.PreviewItemTemplate":
          XamlUserType userType74 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "PreviewItemTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_74_C1ListViewer_PreviewItemTemplate);
          xamlMember.Setter = new Setter(set_74_C1ListViewer_PreviewItemTemplate);
          break;

        // Orientation on C1ListViewer uses Windows.UI.Xaml.Controls.Orientation. The same short
        // name and type text appear on C1ListViewerPanel (read-only), C1Separator, C1Menu,
        // C1RangeSlider, C1LinePanel, C1TabPanel and C1WrapPanel.
        case "C1.Xaml.C1ListViewer.Orientation":
          XamlUserType userType75 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_75_C1ListViewer_Orientation);
          xamlMember.Setter = new Setter(set_75_C1ListViewer_Orientation);
          break;

        // RefreshWhileScrolling is a writable Boolean with accessors numbered 76.
        case "C1.Xaml.C1ListViewer.RefreshWhileScrolling":
          XamlUserType userType76 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "RefreshWhileScrolling", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_76_C1ListViewer_RefreshWhileScrolling);
          xamlMember.Setter = new Setter(set_76_C1ListViewer_RefreshWhileScrolling);
          break;

        // ViewportGap is a writable "Double" here. C1ListViewerPanel's ViewportGap is read-only,
        // which the panel cases make explicit.
        case "C1.Xaml.C1ListViewer.ViewportGap":
          XamlUserType userType77 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ViewportGap", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_77_C1ListViewer_ViewportGap);
          xamlMember.Setter = new Setter(set_77_C1ListViewer_ViewportGap);
          break;

        // ViewportPreviewGap, writable "Double", accessors numbered 78.
        case "C1.Xaml.C1ListViewer.ViewportPreviewGap":
          XamlUserType userType78 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ViewportPreviewGap", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_78_C1ListViewer_ViewportPreviewGap);
          xamlMember.Setter = new Setter(set_78_C1ListViewer_ViewportPreviewGap);
          break;

        // Zoom is declared with the library type "C1.Xaml.C1ZoomUnit", not "Double". A value
        // written through this member must be of that type, while the neighboring MinZoom and
        // MaxZoom take plain doubles.
        case "C1.Xaml.C1ListViewer.Zoom":
          XamlUserType userType79 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "Zoom", "C1.Xaml.C1ZoomUnit");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_79_C1ListViewer_Zoom);
          xamlMember.Setter = new Setter(set_79_C1ListViewer_Zoom);
          break;

        // MinZoom is a writable "Double" dependency member with accessors numbered 80.
        case "C1.Xaml.C1ListViewer.MinZoom":
          XamlUserType userType80 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "MinZoom", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_80_C1ListViewer_MinZoom);
          xamlMember.Setter = new Setter(set_80_C1ListViewer_MinZoom);
          break;

        // MaxZoom, writable "Double", accessors numbered 81.
        case "C1.Xaml.C1ListViewer.MaxZoom":
          XamlUserType userType81 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "MaxZoom", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_81_C1ListViewer_MaxZoom);
          xamlMember.Setter = new Setter(set_81_C1ListViewer_MaxZoom);
          break;

        // ZoomMode uses the platform enum Windows.UI.Xaml.Controls.ZoomMode, accessors numbered
        // 82.
        case "C1.Xaml.C1ListViewer.ZoomMode":
          XamlUserType userType82 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "ZoomMode", "Windows.UI.Xaml.Controls.ZoomMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_82_C1ListViewer_ZoomMode);
          xamlMember.Setter = new Setter(set_82_C1ListViewer_ZoomMode);
          break;

        // VerticalScrollBarVisibility on C1ListViewer is typed
        // Windows.UI.Xaml.Controls.ScrollBarVisibility. C1ScrollViewer's member of the same name
        // is declared with Windows.UI.Xaml.Visibility, so the accepted values depend on the
        // declaring type.
        case "C1.Xaml.C1ListViewer.VerticalScrollBarVisibility":
          XamlUserType userType83 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "VerticalScrollBarVisibility", "Windows.UI.Xaml.Controls.ScrollBarVisibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_83_C1ListViewer_VerticalScrollBarVisibility);
          xamlMember.Setter = new Setter(set_83_C1ListViewer_VerticalScrollBarVisibility);
          break;

        // HorizontalScrollBarVisibility, typed ScrollBarVisibility and writable. Its local is
        // userType65 although the accessors are numbered 84; only the uniqueness of the local name
        // matters.
        case "C1.Xaml.C1ListViewer.HorizontalScrollBarVisibility":
          XamlUserType userType65 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewer");
          xamlMember = new XamlMember(this, "HorizontalScrollBarVisibility", "Windows.UI.Xaml.Controls.ScrollBarVisibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_84_C1ListViewer_HorizontalScrollBarVisibility);
          xamlMember.Setter = new Setter(set_84_C1ListViewer_HorizontalScrollBarVisibility);
          break;

        // ItemContainerGenerator on C1ItemsControl is read-only, typed
        // "C1.Xaml.C1ItemContainerGenerator", with no dependency flag. C1VirtualizingPanel exposes
        // a member of the same name and shape further down.
        case "C1.Xaml.C1ItemsControl.ItemContainerGenerator":
          XamlUserType userType85 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemContainerGenerator", "C1.Xaml.C1ItemContainerGenerator");
          xamlMember.Getter = new Getter(get_85_C1ItemsControl_ItemContainerGenerator);
          xamlMember.SetIsReadOnly();
          break;

        // ItemStyle is a writable Style on C1ItemsControl. C1DateSelector and C1TimeSelector each
        // declare their own ItemStyle with the same type text.
        case "C1.Xaml.C1ItemsControl.ItemStyle":
          XamlUserType userType86 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_86_C1ItemsControl_ItemStyle);
          xamlMember.Setter = new Setter(set_86_C1ItemsControl_ItemStyle);
          break;

        // ItemTemplate is a writable DataTemplate, accessors numbered 87.
        case "C1.Xaml.C1ItemsControl.ItemTemplate":
          XamlUserType userType87 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_87_C1ItemsControl_ItemTemplate);
          xamlMember.Setter = new Setter(set_87_C1ItemsControl_ItemTemplate);
          break;

        // ItemTemplateSelector uses the library type "C1.Xaml.C1DataTemplateSelector" rather than
        // a platform selector type. C1TabControl's ItemTemplateSelector uses the same type text.
        case "C1.Xaml.C1ItemsControl.ItemTemplateSelector":
          XamlUserType userType88 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_88_C1ItemsControl_ItemTemplateSelector);
          xamlMember.Setter = new Setter(set_88_C1ItemsControl_ItemTemplateSelector);
          break;

        // ItemsSource is typed "System.Collections.IEnumerable", the non-generic interface. Any
        // enumerable object therefore fits the declared type, and the member is writable.
        case "C1.Xaml.C1ItemsControl.ItemsSource":
          XamlUserType userType89 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemsSource", "System.Collections.IEnumerable");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_89_C1ItemsControl_ItemsSource);
          xamlMember.Setter = new Setter(set_89_C1ItemsControl_ItemsSource);
          break;

        // ItemContainerTransitions holds a Windows.UI.Xaml.Media.Animation.TransitionCollection
        // and, unlike Items, has a Setter, so the collection object itself may be replaced.
        case "C1.Xaml.C1ItemsControl.ItemContainerTransitions":
          XamlUserType userType90 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "ItemContainerTransitions", "Windows.UI.Xaml.Media.Animation.TransitionCollection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_90_C1ItemsControl_ItemContainerTransitions);
          xamlMember.Setter = new Setter(set_90_C1ItemsControl_ItemContainerTransitions);
          break;

        // DisplayMemberPath is a writable "String", accessors numbered 91, closing the main
        // C1ItemsControl block.
        case "C1.Xaml.C1ItemsControl.DisplayMemberPath":
          XamlUserType userType91 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ItemsControl");
          xamlMember = new XamlMember(this, "DisplayMemberPath", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_91_C1ItemsControl_DisplayMemberPath);
          xamlMember.Setter = new Setter(set_91_C1ItemsControl_DisplayMemberPath);
          break;

        // C1ListBox declares SelectedBackground, MouseOverBrush, SelectionMode, SelectedItem and
        // SelectedItems, all writable dependency members. "C1.Xaml.C1ListBox.SelectedBackground"
        // returns a Brush member with accessors numbered 92.
        case "C1.Xaml.C1ListBox.SelectedBackground":
          XamlUserType userType92 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBox");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_92_C1ListBox_SelectedBackground);
          xamlMember.Setter = new Setter(set_92_C1ListBox_SelectedBackground);
          break;

        // MouseOverBrush on C1ListBox, accessors numbered 93.
        case "C1.Xaml.C1ListBox.MouseOverBrush":
          XamlUserType userType93 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBox");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_93_C1ListBox_MouseOverBrush);
          xamlMember.Setter = new Setter(set_93_C1ListBox_MouseOverBrush);
          break;

        // SelectionMode uses the library enum "C1.Xaml.C1SelectionMode", the same type text
        // C1TreeView uses for its own SelectionMode.
        case "C1.Xaml.C1ListBox.SelectionMode":
          XamlUserType userType94 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBox");
          xamlMember = new XamlMember(this, "SelectionMode", "C1.Xaml.C1SelectionMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_94_C1ListBox_SelectionMode);
          xamlMember.Setter = new Setter(set_94_C1ListBox_SelectionMode);
          break;

        // SelectedItem on C1ListBox is a writable "Object". C1TreeView's SelectedItem is instead
        // read-only and typed "C1.Xaml.C1TreeViewItem".
        case "C1.Xaml.C1ListBox.SelectedItem":
          XamlUserType userType95 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBox");
          xamlMember = new XamlMember(this, "SelectedItem", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_95_C1ListBox_SelectedItem);
          xamlMember.Setter = new Setter(set_95_C1ListBox_SelectedItem);
          break;

        // SelectedItems here is a writable "System.Collections.IEnumerable". C1TreeView's
        // SelectedItems is read-only and typed as a generic IList of C1TreeViewItem, so the two
        // controls expose different contracts under the same name.
        case "C1.Xaml.C1ListBox.SelectedItems":
          XamlUserType userType96 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBox");
          xamlMember = new XamlMember(this, "SelectedItems", "System.Collections.IEnumerable");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_96_C1ListBox_SelectedItems);
          xamlMember.Setter = new Setter(set_96_C1ListBox_SelectedItems);
          break;

        // C1ListViewerItem.State uses "C1.Xaml.C1ListBoxItemState", a type whose name points at a
        // different control than the declaring one. The type text is written as is.
        case "C1.Xaml.C1ListViewerItem.State":
          XamlUserType userType97 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
          xamlMember = new XamlMember(this, "State", "C1.Xaml.C1ListBoxItemState");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_97_C1ListViewerItem_State);
          xamlMember.Setter = new Setter(set_97_C1ListViewerItem_State);
          break;

        // PreviewContent is a writable "Object", accessors numbered 98.
        case "C1.Xaml.C1ListViewerItem.PreviewContent":
          XamlUserType userType98 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
          xamlMember = new XamlMember(this, "PreviewContent", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_98_C1ListViewerItem_PreviewContent);
          xamlMember.Setter = new Setter(set_98_C1ListViewerItem_PreviewContent);
          break;

        // PreviewContentTemplate is a writable DataTemplate, accessors numbered 99.
        case "C1.Xaml.C1ListViewerItem.PreviewContentTemplate":
          XamlUserType userType99 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerItem");
          xamlMember = new XamlMember(this, "PreviewContentTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_99_C1ListViewerItem_PreviewContentTemplate);
          xamlMember.Setter = new Setter(set_99_C1ListViewerItem_PreviewContentTemplate);
          break;

        // C1ListBoxItem.IsSelected is a writable Boolean. C1TabItemPresenter, C1TabItem and
        // C1TreeViewItem each declare a writable IsSelected Boolean with their own accessors.
        case "C1.Xaml.C1ListBoxItem.IsSelected":
          XamlUserType userType100 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBoxItem");
          xamlMember = new XamlMember(this, "IsSelected", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_100_C1ListBoxItem_IsSelected);
          xamlMember.Setter = new Setter(set_100_C1ListBoxItem_IsSelected);
          break;

        // SelectedBackground on C1ListBoxItem, accessors numbered 101.
        case "C1.Xaml.C1ListBoxItem.SelectedBackground":
          XamlUserType userType101 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBoxItem");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_101_C1ListBoxItem_SelectedBackground);
          xamlMember.Setter = new Setter(set_101_C1ListBoxItem_SelectedBackground);
          break;

        // MouseOverBrush on C1ListBoxItem, accessors numbered 102.
        case "C1.Xaml.C1ListBoxItem.MouseOverBrush":
          XamlUserType userType102 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListBoxItem");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_102_C1ListBoxItem_MouseOverBrush);
          xamlMember.Setter = new Setter(set_102_C1ListBoxItem_MouseOverBrush);
          break;

        // C1BrushBuilder mixes three kinds of member. Input, DesignColor and DesignBrush are
        // writable dependency members, ExtrapolationMethod is writable without the dependency
        // flag, and Output is read-only. Input is a Brush with accessors numbered 103.
        case "C1.Xaml.C1BrushBuilder.Input":
          XamlUserType userType103 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
          xamlMember = new XamlMember(this, "Input", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_103_C1BrushBuilder_Input);
          xamlMember.Setter = new Setter(set_103_C1BrushBuilder_Input);
          break;

        // DesignColor is typed Windows.UI.Color, the same platform struct whose own members appear
        // as cases near the end of this switch.
        case "C1.Xaml.C1BrushBuilder.DesignColor":
          XamlUserType userType104 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
          xamlMember = new XamlMember(this, "DesignColor", "Windows.UI.Color");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_104_C1BrushBuilder_DesignColor);
          xamlMember.Setter = new Setter(set_104_C1BrushBuilder_DesignColor);
          break;

        // DesignBrush, writable Brush, accessors numbered 105.
        case "C1.Xaml.C1BrushBuilder.DesignBrush":
          XamlUserType userType105 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
          xamlMember = new XamlMember(this, "DesignBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_105_C1BrushBuilder_DesignBrush);
          xamlMember.Setter = new Setter(set_105_C1BrushBuilder_DesignBrush);
          break;

        // ExtrapolationMethod has both Getter and Setter but no SetIsDependencyProperty call.
        // Writability and the dependency flag are set independently, and a member can be settable
        // without being marked as a dependency member.
        case "C1.Xaml.C1BrushBuilder.ExtrapolationMethod":
          XamlUserType userType106 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
          xamlMember = new XamlMember(this, "ExtrapolationMethod", "C1.Xaml.BrushBuilderExtrapolationMethod");
          xamlMember.Getter = new Getter(get_106_C1BrushBuilder_ExtrapolationMethod);
          xamlMember.Setter = new Setter(set_106_C1BrushBuilder_ExtrapolationMethod);
          break;

        // Output is read-only, not a dependency member, and typed as a Brush. It has a Getter
        // only.
        case "C1.Xaml.C1BrushBuilder.Output":
          XamlUserType userType107 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1BrushBuilder");
          xamlMember = new XamlMember(this, "Output", "Windows.UI.Xaml.Media.Brush");
          xamlMember.Getter = new Getter(get_107_C1BrushBuilder_Output);
          xamlMember.SetIsReadOnly();
          break;

        // C1TileListBoxPanel.VisibleColumnsCount is a read-only "Int32", accessors numbered 108,
        // and the only member listed for that type.
        case "C1.Xaml.C1TileListBoxPanel.VisibleColumnsCount":
          XamlUserType userType108 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TileListBoxPanel");
          xamlMember = new XamlMember(this, "VisibleColumnsCount", "Int32");
          xamlMember.Getter = new Getter(get_108_C1TileListBoxPanel_VisibleColumnsCount);
          xamlMember.SetIsReadOnly();
          break;

        // Most C1ListViewerPanel members are read-only and unflagged. Owner returns a
        // "C1.Xaml.C1ListViewer", so the panel's description exposes the list viewer through a
        // getter only.
        case "C1.Xaml.C1ListViewerPanel.Owner":
          XamlUserType userType109 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "Owner", "C1.Xaml.C1ListViewer");
          xamlMember.Getter = new Getter(get_109_C1ListViewerPanel_Owner);
          xamlMember.SetIsReadOnly();
          break;

        // Zoom is the only writable dependency member among the panel's cases. Its type,
        // "C1.Xaml.C1ZoomUnit", matches C1ListViewer.Zoom, while the panel's ActualZoom is a
        // read-only "Double".
        case "C1.Xaml.C1ListViewerPanel.Zoom":
          XamlUserType userType110 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "Zoom", "C1.Xaml.C1ZoomUnit");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_110_C1ListViewerPanel_Zoom);
          xamlMember.Setter = new Setter(set_110_C1ListViewerPanel_Zoom);
          break;

        // ItemWidth on the panel is read-only "Double" without the dependency flag, the opposite
        // configuration from C1ListViewer.ItemWidth.
        case "C1.Xaml.C1ListViewerPanel.ItemWidth":
          XamlUserType userType111 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "ItemWidth", "Double");
          xamlMember.Getter = new Getter(get_111_C1ListViewerPanel_ItemWidth);
          xamlMember.SetIsReadOnly();
          break;

        // ItemHeight on the panel is read-only, accessors numbered 112.
        case "C1.Xaml.C1ListViewerPanel.ItemHeight":
          XamlUserType userType112 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "ItemHeight", "Double");
          xamlMember.Getter = new Getter(get_112_C1ListViewerPanel_ItemHeight);
          xamlMember.SetIsReadOnly();
          break;

        // Padding on the panel is a read-only Windows.UI.Xaml.Thickness.
        case "C1.Xaml.C1ListViewerPanel.Padding":
          XamlUserType userType113 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "Padding", "Windows.UI.Xaml.Thickness");
          xamlMember.Getter = new Getter(get_113_C1ListViewerPanel_Padding);
          xamlMember.SetIsReadOnly();
          break;

        // Orientation on the panel is read-only, unlike the writable Orientation of C1ListViewer.
        case "C1.Xaml.C1ListViewerPanel.Orientation":
          XamlUserType userType114 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.Getter = new Getter(get_114_C1ListViewerPanel_Orientation);
          xamlMember.SetIsReadOnly();
          break;

        // ViewportGap on the panel is read-only "Double", accessors numbered 115.
        case "C1.Xaml.C1ListViewerPanel.ViewportGap":
          XamlUserType userType115 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "ViewportGap", "Double");
          xamlMember.Getter = new Getter(get_115_C1ListViewerPanel_ViewportGap);
          xamlMember.SetIsReadOnly();
          break;

        // ViewportPreviewGap on the panel is read-only, accessors numbered 116.
        case "C1.Xaml.C1ListViewerPanel.ViewportPreviewGap":
          XamlUserType userType116 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "ViewportPreviewGap", "Double");
          xamlMember.Getter = new Getter(get_116_C1ListViewerPanel_ViewportPreviewGap);
          xamlMember.SetIsReadOnly();
          break;

        // ActualZoom on the panel is read-only "Double", matching the ActualZoom description on
        // C1ListViewer apart from the accessor number, 117.
        case "C1.Xaml.C1ListViewerPanel.ActualZoom":
          XamlUserType userType117 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ListViewerPanel");
          xamlMember = new XamlMember(this, "ActualZoom", "Double");
          xamlMember.Getter = new Getter(get_117_C1ListViewerPanel_ActualZoom);
          xamlMember.SetIsReadOnly();
          break;

        // C1VirtualizingPanel.ItemContainerGenerator is read-only with no dependency flag and the
        // same type text as C1ItemsControl's member of that name, accessors numbered 118.
        case "C1.Xaml.C1VirtualizingPanel.ItemContainerGenerator":
          XamlUserType userType118 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1VirtualizingPanel");
          xamlMember = new XamlMember(this, "ItemContainerGenerator", "C1.Xaml.C1ItemContainerGenerator");
          xamlMember.Getter = new Getter(get_118_C1VirtualizingPanel_ItemContainerGenerator);
          xamlMember.SetIsReadOnly();
          break;

        // C1MenuItem begins with two writable brushes. HighlightedBackground and OpenedBackground
        // recur with identical types on C1Menu, C1ContextMenu and C1MenuList, each with separate
        // accessors.
        case "C1.Xaml.C1MenuItem.HighlightedBackground":
          XamlUserType userType119 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "HighlightedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_119_C1MenuItem_HighlightedBackground);
          xamlMember.Setter = new Setter(set_119_C1MenuItem_HighlightedBackground);
          break;

        // OpenedBackground on C1MenuItem, accessors numbered 120.
        case "C1.Xaml.C1MenuItem.OpenedBackground":
          XamlUserType userType120 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "OpenedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_120_C1MenuItem_OpenedBackground);
          xamlMember.Setter = new Setter(set_120_C1MenuItem_OpenedBackground);
          break;

        // ParentItem, Parent, Menu and Index on C1MenuItem are all read-only without the
        // dependency flag. ParentItem and Parent are both typed "C1.Xaml.C1MenuItem" but are wired
        // to different accessors, 121 and 122.
        case "C1.Xaml.C1MenuItem.ParentItem":
          XamlUserType userType121 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "ParentItem", "C1.Xaml.C1MenuItem");
          xamlMember.Getter = new Getter(get_121_C1MenuItem_ParentItem);
          xamlMember.SetIsReadOnly();
          break;

        // Parent is a separate member from ParentItem with its own accessor numbered 122. This
        // table describes both without relating their values.
        case "C1.Xaml.C1MenuItem.Parent":
          XamlUserType userType122 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "Parent", "C1.Xaml.C1MenuItem");
          xamlMember.Getter = new Getter(get_122_C1MenuItem_Parent);
          xamlMember.SetIsReadOnly();
          break;

        // Menu is read-only and typed "C1.Xaml.C1Menu", accessors numbered 123.
        case "C1.Xaml.C1MenuItem.Menu":
          XamlUserType userType123 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1Menu");
          xamlMember.Getter = new Getter(get_123_C1MenuItem_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // Index is a read-only "Int32". C1RadialMenuItem, C1RadialColorItem and C1TreeViewItem
        // each declare their own read-only Index.
        case "C1.Xaml.C1MenuItem.Index":
          XamlUserType userType124 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "Index", "Int32");
          xamlMember.Getter = new Getter(get_124_C1MenuItem_Index);
          xamlMember.SetIsReadOnly();
          break;

        // TextAlignment uses Windows.UI.Xaml.TextAlignment and is writable. C1RadialMenuItem,
        // C1TreeViewItem and C1NumericBox declare it with the same type text.
        case "C1.Xaml.C1MenuItem.TextAlignment":
          XamlUserType userType125 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_125_C1MenuItem_TextAlignment);
          xamlMember.Setter = new Setter(set_125_C1MenuItem_TextAlignment);
          break;

        // TextWrapping uses Windows.UI.Xaml.TextWrapping, writable, accessors numbered 126.
        case "C1.Xaml.C1MenuItem.TextWrapping":
          XamlUserType userType126 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "TextWrapping", "Windows.UI.Xaml.TextWrapping");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_126_C1MenuItem_TextWrapping);
          xamlMember.Setter = new Setter(set_126_C1MenuItem_TextWrapping);
          break;

        // Icon is typed "Object", so any value, not only an icon class, fits the declared type.
        // C1RadialMenuItem and C1RadialMenu declare Icon the same way.
        case "C1.Xaml.C1MenuItem.Icon":
          XamlUserType userType127 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "Icon", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_127_C1MenuItem_Icon);
          xamlMember.Setter = new Setter(set_127_C1MenuItem_Icon);
          break;

        // IsSubmenuOpen is a writable Boolean on C1MenuItem, accessors numbered 128.
        case "C1.Xaml.C1MenuItem.IsSubmenuOpen":
          XamlUserType userType128 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "IsSubmenuOpen", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_128_C1MenuItem_IsSubmenuOpen);
          xamlMember.Setter = new Setter(set_128_C1MenuItem_IsSubmenuOpen);
          break;

        // IsCheckable is a writable Boolean, accessors numbered 129.
        case "C1.Xaml.C1MenuItem.IsCheckable":
          XamlUserType userType129 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "IsCheckable", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_129_C1MenuItem_IsCheckable);
          xamlMember.Setter = new Setter(set_129_C1MenuItem_IsCheckable);
          break;

        // IsChecked is a writable Boolean, accessors numbered 130. This description does not tie
        // it to IsCheckable; each has its own accessor pair.
        case "C1.Xaml.C1MenuItem.IsChecked":
          XamlUserType userType130 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "IsChecked", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_130_C1MenuItem_IsChecked);
          xamlMember.Setter = new Setter(set_130_C1MenuItem_IsChecked);
          break;

        // IsHighlighted is writable here, accessors numbered 131, in contrast to the read-only
        // IsMouseOver members elsewhere.
        case "C1.Xaml.C1MenuItem.IsHighlighted":
          XamlUserType userType131 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "IsHighlighted", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_131_C1MenuItem_IsHighlighted);
          xamlMember.Setter = new Setter(set_131_C1MenuItem_IsHighlighted);
          break;

        // GroupName is a writable "String". C1RadialMenuItem declares a GroupName of the same
        // type.
        case "C1.Xaml.C1MenuItem.GroupName":
          XamlUserType userType132 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "GroupName", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_132_C1MenuItem_GroupName);
          xamlMember.Setter = new Setter(set_132_C1MenuItem_GroupName);
          break;

        // SubMenuMaxHeight on C1MenuItem is a writable "Double". C1Menu declares its own
        // SubMenuMaxHeight with accessors numbered 158.
        case "C1.Xaml.C1MenuItem.SubMenuMaxHeight":
          XamlUserType userType133 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "SubMenuMaxHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_133_C1MenuItem_SubMenuMaxHeight);
          xamlMember.Setter = new Setter(set_133_C1MenuItem_SubMenuMaxHeight);
          break;

        // Command is typed "System.Windows.Input.ICommand", the .NET command interface, and is
        // writable. C1RadialMenuItem declares Command with the same type text.
        case "C1.Xaml.C1MenuItem.Command":
          XamlUserType userType134 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_134_C1MenuItem_Command);
          xamlMember.Setter = new Setter(set_134_C1MenuItem_Command);
          break;

        // CommandParameter is a writable "Object" paired with Command, accessors numbered 135.
        case "C1.Xaml.C1MenuItem.CommandParameter":
          XamlUserType userType135 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "CommandParameter", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_135_C1MenuItem_CommandParameter);
          xamlMember.Setter = new Setter(set_135_C1MenuItem_CommandParameter);
          break;

        // FocusCuesVisibility on C1MenuItem, accessors numbered 136.
        case "C1.Xaml.C1MenuItem.FocusCuesVisibility":
          XamlUserType userType136 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_136_C1MenuItem_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_136_C1MenuItem_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1MenuItem, accessors numbered 137.
        case "C1.Xaml.C1MenuItem.DisabledCuesVisibility":
          XamlUserType userType137 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_137_C1MenuItem_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_137_C1MenuItem_DisabledCuesVisibility);
          break;

        // HeaderBackground on C1MenuItem, accessors numbered 138.
        case "C1.Xaml.C1MenuItem.HeaderBackground":
          XamlUserType userType138 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_138_C1MenuItem_HeaderBackground);
          xamlMember.Setter = new Setter(set_138_C1MenuItem_HeaderBackground);
          break;

        // HeaderForeground on C1MenuItem, accessors numbered 139, ends that type's block.
        case "C1.Xaml.C1MenuItem.HeaderForeground":
          XamlUserType userType139 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuItem");
          xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_139_C1MenuItem_HeaderForeground);
          xamlMember.Setter = new Setter(set_139_C1MenuItem_HeaderForeground);
          break;

        // C1HierarchicalPresenter starts with three read-only members without the dependency flag.
        // HasItems is a Boolean with accessors numbered 140.
        case "C1.Xaml.C1HierarchicalPresenter.HasItems":
          XamlUserType userType140 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "HasItems", "Boolean");
          xamlMember.Getter = new Getter(get_140_C1HierarchicalPresenter_HasItems);
          xamlMember.SetIsReadOnly();
          break;

        // ParentCollection is read-only and typed "System.Collections.IList", the non-generic list
        // interface.
        case "C1.Xaml.C1HierarchicalPresenter.ParentCollection":
          XamlUserType userType141 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "ParentCollection", "System.Collections.IList");
          xamlMember.Getter = new Getter(get_141_C1HierarchicalPresenter_ParentCollection);
          xamlMember.SetIsReadOnly();
          break;

        // ParentItemsSource is read-only and typed "System.Collections.IEnumerable", the same type
        // text used by the writable ItemsSource on C1ItemsControl.
        case "C1.Xaml.C1HierarchicalPresenter.ParentItemsSource":
          XamlUserType userType142 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "ParentItemsSource", "System.Collections.IEnumerable");
          xamlMember.Getter = new Getter(get_142_C1HierarchicalPresenter_ParentItemsSource);
          xamlMember.SetIsReadOnly();
          break;

        // Header on C1HierarchicalPresenter is a writable "Object" dependency member, accessors
        // numbered 143.
        case "C1.Xaml.C1HierarchicalPresenter.Header":
          XamlUserType userType143 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "Header", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_143_C1HierarchicalPresenter_Header);
          xamlMember.Setter = new Setter(set_143_C1HierarchicalPresenter_Header);
          break;

        // HeaderTemplate on C1HierarchicalPresenter, accessors numbered 144.
        case "C1.Xaml.C1HierarchicalPresenter.HeaderTemplate":
          XamlUserType userType144 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_144_C1HierarchicalPresenter_HeaderTemplate);
          xamlMember.Setter = new Setter(set_144_C1HierarchicalPresenter_HeaderTemplate);
          break;

        // IsMouseOver on C1HierarchicalPresenter is a read-only dependency member, accessors
        // numbered 145.
        case "C1.Xaml.C1HierarchicalPresenter.IsMouseOver":
          XamlUserType userType145 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1HierarchicalPresenter");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_145_C1HierarchicalPresenter_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // C1Separator.FirstLevelTemplate is typed Windows.UI.Xaml.Controls.ControlTemplate, not
        // DataTemplate, so it accepts control templates rather than data templates.
        case "C1.Xaml.C1Separator.FirstLevelTemplate":
          XamlUserType userType146 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Separator");
          xamlMember = new XamlMember(this, "FirstLevelTemplate", "Windows.UI.Xaml.Controls.ControlTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_146_C1Separator_FirstLevelTemplate);
          xamlMember.Setter = new Setter(set_146_C1Separator_FirstLevelTemplate);
          break;

        // Orientation on C1Separator is writable, accessors numbered 147.
        case "C1.Xaml.C1Separator.Orientation":
          XamlUserType userType147 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Separator");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_147_C1Separator_Orientation);
          xamlMember.Setter = new Setter(set_147_C1Separator_Orientation);
          break;

        // IsMouseOver on C1Separator is read-only, accessors numbered 148.
        case "C1.Xaml.C1Separator.IsMouseOver":
          XamlUserType userType148 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Separator");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_148_C1Separator_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // C1Menu begins with HighlightedBackground, a writable Brush.
        // "C1.Xaml.C1Menu.HighlightedBackground" and "C1.Xaml.C1MenuItem.HighlightedBackground"
        // return members with identical type text but accessors numbered 149 and 119.
        case "C1.Xaml.C1Menu.HighlightedBackground":
          XamlUserType userType149 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "HighlightedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_149_C1Menu_HighlightedBackground);
          xamlMember.Setter = new Setter(set_149_C1Menu_HighlightedBackground);
          break;

        // OpenedBackground on C1Menu, accessors numbered 150.
        case "C1.Xaml.C1Menu.OpenedBackground":
          XamlUserType userType150 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "OpenedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_150_C1Menu_OpenedBackground);
          xamlMember.Setter = new Setter(set_150_C1Menu_OpenedBackground);
          break;

        // FirstLevelStyle and NonFirstLevelStyle are both writable Styles, with accessors numbered
        // 151 and 152.
        case "C1.Xaml.C1Menu.FirstLevelStyle":
          XamlUserType userType151 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "FirstLevelStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_151_C1Menu_FirstLevelStyle);
          xamlMember.Setter = new Setter(set_151_C1Menu_FirstLevelStyle);
          break;

        // NonFirstLevelStyle on C1Menu, accessors numbered 152.
        case "C1.Xaml.C1Menu.NonFirstLevelStyle":
          XamlUserType userType152 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "NonFirstLevelStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_152_C1Menu_NonFirstLevelStyle);
          xamlMember.Setter = new Setter(set_152_C1Menu_NonFirstLevelStyle);
          break;

        // SeparatorStyle is a writable Style, accessors numbered 153.
        case "C1.Xaml.C1Menu.SeparatorStyle":
          XamlUserType userType153 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "SeparatorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_153_C1Menu_SeparatorStyle);
          xamlMember.Setter = new Setter(set_153_C1Menu_SeparatorStyle);
          break;

        // MenuOpenDelay is typed "Int32", not TimeSpan or Double, so the value is an integer
        // count. Its unit is not stated by this description.
        case "C1.Xaml.C1Menu.MenuOpenDelay":
          XamlUserType userType154 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "MenuOpenDelay", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_154_C1Menu_MenuOpenDelay);
          xamlMember.Setter = new Setter(set_154_C1Menu_MenuOpenDelay);
          break;

        // AutoClose on C1Menu is writable, accessors numbered 155.
        case "C1.Xaml.C1Menu.AutoClose":
          XamlUserType userType155 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "AutoClose", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_155_C1Menu_AutoClose);
          xamlMember.Setter = new Setter(set_155_C1Menu_AutoClose);
          break;

        // DetectBoundaries is a writable Boolean, accessors numbered 156.
        case "C1.Xaml.C1Menu.DetectBoundaries":
          XamlUserType userType156 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "DetectBoundaries", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_156_C1Menu_DetectBoundaries);
          xamlMember.Setter = new Setter(set_156_C1Menu_DetectBoundaries);
          break;

        // Orientation on C1Menu is writable, accessors numbered 157.
        case "C1.Xaml.C1Menu.Orientation":
          XamlUserType userType157 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_157_C1Menu_Orientation);
          xamlMember.Setter = new Setter(set_157_C1Menu_Orientation);
          break;

        // SubMenuMaxHeight on C1Menu, accessors numbered 158.
        case "C1.Xaml.C1Menu.SubMenuMaxHeight":
          XamlUserType userType158 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "SubMenuMaxHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_158_C1Menu_SubMenuMaxHeight);
          xamlMember.Setter = new Setter(set_158_C1Menu_SubMenuMaxHeight);
          break;

        // IsFocused on C1Menu is a read-only dependency member, accessors numbered 159.
        case "C1.Xaml.C1Menu.IsFocused":
          XamlUserType userType159 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_159_C1Menu_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // FocusCuesVisibility on C1Menu, accessors numbered 160.
        case "C1.Xaml.C1Menu.FocusCuesVisibility":
          XamlUserType userType160 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_160_C1Menu_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_160_C1Menu_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1Menu, accessors numbered 161.
        case "C1.Xaml.C1Menu.DisabledCuesVisibility":
          XamlUserType userType161 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1Menu");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_161_C1Menu_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_161_C1Menu_DisabledCuesVisibility);
          break;

        // C1ContextMenu declares HighlightedBackground, OpenedBackground, Offset and
        // PlacementTarget. HighlightedBackground is a writable Brush with accessors numbered 162.
        case "C1.Xaml.C1ContextMenu.HighlightedBackground":
          XamlUserType userType162 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ContextMenu");
          xamlMember = new XamlMember(this, "HighlightedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_162_C1ContextMenu_HighlightedBackground);
          xamlMember.Setter = new Setter(set_162_C1ContextMenu_HighlightedBackground);
          break;

        // OpenedBackground on C1ContextMenu, accessors numbered 163.
        case "C1.Xaml.C1ContextMenu.OpenedBackground":
          XamlUserType userType163 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ContextMenu");
          xamlMember = new XamlMember(this, "OpenedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_163_C1ContextMenu_OpenedBackground);
          xamlMember.Setter = new Setter(set_163_C1ContextMenu_OpenedBackground);
          break;

        // Offset here is a read-only Windows.Foundation.Point dependency member.
        // C1RadialMenu.Offset has the same type text but a Setter, so the two menus differ in
        // whether Offset can be assigned.
        case "C1.Xaml.C1ContextMenu.Offset":
          XamlUserType userType164 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ContextMenu");
          xamlMember = new XamlMember(this, "Offset", "Windows.Foundation.Point");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_164_C1ContextMenu_Offset);
          xamlMember.SetIsReadOnly();
          break;

        // PlacementTarget is a writable FrameworkElement. C1RadialMenu declares a PlacementTarget
        // with the same configuration.
        case "C1.Xaml.C1ContextMenu.PlacementTarget":
          XamlUserType userType165 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ContextMenu");
          xamlMember = new XamlMember(this, "PlacementTarget", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_165_C1ContextMenu_PlacementTarget);
          xamlMember.Setter = new Setter(set_165_C1ContextMenu_PlacementTarget);
          break;

        // C1MenuList declares only HighlightedBackground and OpenedBackground, both writable
        // Brushes, accessors numbered 166 and 167.
        case "C1.Xaml.C1MenuList.HighlightedBackground":
          XamlUserType userType166 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuList");
          xamlMember = new XamlMember(this, "HighlightedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_166_C1MenuList_HighlightedBackground);
          xamlMember.Setter = new Setter(set_166_C1MenuList_HighlightedBackground);
          break;

        // OpenedBackground on C1MenuList, accessors numbered 167.
        case "C1.Xaml.C1MenuList.OpenedBackground":
          XamlUserType userType167 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1MenuList");
          xamlMember = new XamlMember(this, "OpenedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_167_C1MenuList_OpenedBackground);
          xamlMember.Setter = new Setter(set_167_C1MenuList_OpenedBackground);
          break;

        // C1ScrollViewer's scroll bar visibility members are typed Windows.UI.Xaml.Visibility, not
        // Controls.ScrollBarVisibility, unlike the same-named members on C1ListViewer. They are
        // writable dependency members.
        case "C1.Xaml.C1ScrollViewer.HorizontalScrollBarVisibility":
          XamlUserType userType168 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "HorizontalScrollBarVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_168_C1ScrollViewer_HorizontalScrollBarVisibility);
          xamlMember.Setter = new Setter(set_168_C1ScrollViewer_HorizontalScrollBarVisibility);
          break;

        // VerticalScrollBarVisibility on C1ScrollViewer, typed Visibility, accessors numbered 169.
        case "C1.Xaml.C1ScrollViewer.VerticalScrollBarVisibility":
          XamlUserType userType169 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "VerticalScrollBarVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_169_C1ScrollViewer_VerticalScrollBarVisibility);
          xamlMember.Setter = new Setter(set_169_C1ScrollViewer_VerticalScrollBarVisibility);
          break;

        // From ExtentHeight through CanScrollDown, the C1ScrollViewer members are read-only
        // dependency members with Getters only. ExtentHeight is a "Double" with accessors numbered
        // 170.
        case "C1.Xaml.C1ScrollViewer.ExtentHeight":
          XamlUserType userType170 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ExtentHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_170_C1ScrollViewer_ExtentHeight);
          xamlMember.SetIsReadOnly();
          break;

        // ExtentWidth is a read-only "Double", accessors numbered 171.
        case "C1.Xaml.C1ScrollViewer.ExtentWidth":
          XamlUserType userType171 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ExtentWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_171_C1ScrollViewer_ExtentWidth);
          xamlMember.SetIsReadOnly();
          break;

        // HorizontalOffset is read-only here. Without a Setter, this description gives no way to
        // assign the offset.
        case "C1.Xaml.C1ScrollViewer.HorizontalOffset":
          XamlUserType userType172 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "HorizontalOffset", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_172_C1ScrollViewer_HorizontalOffset);
          xamlMember.SetIsReadOnly();
          break;

        // ScrollableHeight is a read-only "Double", accessors numbered 173.
        case "C1.Xaml.C1ScrollViewer.ScrollableHeight":
          XamlUserType userType173 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ScrollableHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_173_C1ScrollViewer_ScrollableHeight);
          xamlMember.SetIsReadOnly();
          break;

        // ScrollableWidth is a read-only "Double", accessors numbered 174.
        case "C1.Xaml.C1ScrollViewer.ScrollableWidth":
          XamlUserType userType174 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ScrollableWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_174_C1ScrollViewer_ScrollableWidth);
          xamlMember.SetIsReadOnly();
          break;

        // VerticalOffset is read-only, accessors numbered 175.
        case "C1.Xaml.C1ScrollViewer.VerticalOffset":
          XamlUserType userType175 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "VerticalOffset", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_175_C1ScrollViewer_VerticalOffset);
          xamlMember.SetIsReadOnly();
          break;

        // ViewportHeight is a read-only "Double", accessors numbered 176.
        case "C1.Xaml.C1ScrollViewer.ViewportHeight":
          XamlUserType userType176 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ViewportHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_176_C1ScrollViewer_ViewportHeight);
          xamlMember.SetIsReadOnly();
          break;

        // ViewportWidth is a read-only "Double", accessors numbered 177.
        case "C1.Xaml.C1ScrollViewer.ViewportWidth":
          XamlUserType userType177 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ViewportWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_177_C1ScrollViewer_ViewportWidth);
          xamlMember.SetIsReadOnly();
          break;

        // CanScrollUp is a read-only Boolean. The four CanScroll members, Up, Right, Left and
        // Down, use accessors 178 through 181.
        case "C1.Xaml.C1ScrollViewer.CanScrollUp":
          XamlUserType userType178 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "CanScrollUp", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_178_C1ScrollViewer_CanScrollUp);
          xamlMember.SetIsReadOnly();
          break;

        // CanScrollRight, read-only Boolean, accessors numbered 179.
        case "C1.Xaml.C1ScrollViewer.CanScrollRight":
          XamlUserType userType179 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "CanScrollRight", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_179_C1ScrollViewer_CanScrollRight);
          xamlMember.SetIsReadOnly();
          break;

        // CanScrollLeft, read-only Boolean, accessors numbered 180.
        case "C1.Xaml.C1ScrollViewer.CanScrollLeft":
          XamlUserType userType180 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "CanScrollLeft", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_180_C1ScrollViewer_CanScrollLeft);
          xamlMember.SetIsReadOnly();
          break;

        // CanScrollDown, read-only Boolean, accessors numbered 181.
        case "C1.Xaml.C1ScrollViewer.CanScrollDown":
          XamlUserType userType181 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "CanScrollDown", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_181_C1ScrollViewer_CanScrollDown);
          xamlMember.SetIsReadOnly();
          break;

        // HorizontalSmallChange and VerticalSmallChange are writable "Double" members, in contrast
        // to the read-only metrics above them.
        case "C1.Xaml.C1ScrollViewer.HorizontalSmallChange":
          XamlUserType userType182 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "HorizontalSmallChange", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_182_C1ScrollViewer_HorizontalSmallChange);
          xamlMember.Setter = new Setter(set_182_C1ScrollViewer_HorizontalSmallChange);
          break;

        // VerticalSmallChange, writable, accessors numbered 183.
        case "C1.Xaml.C1ScrollViewer.VerticalSmallChange":
          XamlUserType userType183 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "VerticalSmallChange", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_183_C1ScrollViewer_VerticalSmallChange);
          xamlMember.Setter = new Setter(set_183_C1ScrollViewer_VerticalSmallChange);
          break;

        // ScrollMode's type text is "Windows.UI.Xaml.Controls.ClickMode". It is a writable
        // dependency member with accessors numbered 184.
        case "C1.Xaml.C1ScrollViewer.ScrollMode":
          XamlUserType userType184 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ScrollViewer");
          xamlMember = new XamlMember(this, "ScrollMode", "Windows.UI.Xaml.Controls.ClickMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_184_C1ScrollViewer_ScrollMode);
          xamlMember.Setter = new Setter(set_184_C1ScrollViewer_ScrollMode);
          break;

        // C1ProgressBar.IndeterminateForeground is a writable Brush, accessors numbered 185.
        case "C1.Xaml.C1ProgressBar.IndeterminateForeground":
          XamlUserType userType185 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressBar");
          xamlMember = new XamlMember(this, "IndeterminateForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_185_C1ProgressBar_IndeterminateForeground);
          xamlMember.Setter = new Setter(set_185_C1ProgressBar_IndeterminateForeground);
          break;

        // CornerRadius on C1ProgressBar uses the platform CornerRadius type, accessors numbered
        // 186.
        case "C1.Xaml.C1ProgressBar.CornerRadius":
          XamlUserType userType186 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressBar");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_186_C1ProgressBar_CornerRadius);
          xamlMember.Setter = new Setter(set_186_C1ProgressBar_CornerRadius);
          break;

        // TemplateSettings is read-only with no dependency flag, typed
        // "C1.Xaml.C1ProgressBarTemplateSettings". Only a Getter is wired.
        case "C1.Xaml.C1ProgressBar.TemplateSettings":
          XamlUserType userType187 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressBar");
          xamlMember = new XamlMember(this, "TemplateSettings", "C1.Xaml.C1ProgressBarTemplateSettings");
          xamlMember.Getter = new Getter(get_187_C1ProgressBar_TemplateSettings);
          xamlMember.SetIsReadOnly();
          break;

        // IsIndeterminate is a writable Boolean, accessors numbered 188.
        case "C1.Xaml.C1ProgressBar.IsIndeterminate":
          XamlUserType userType188 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressBar");
          xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_188_C1ProgressBar_IsIndeterminate);
          xamlMember.Setter = new Setter(set_188_C1ProgressBar_IsIndeterminate);
          break;

        // The C1ProgressIndicator header members closely follow the C1HeaderedContentControl set
        // near the top, with the same short names and type texts but their own accessors.
        // HeaderForeground here is numbered 189.
        case "C1.Xaml.C1ProgressIndicator.HeaderForeground":
          XamlUserType userType189 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_189_C1ProgressIndicator_HeaderForeground);
          xamlMember.Setter = new Setter(set_189_C1ProgressIndicator_HeaderForeground);
          break;

        // HorizontalHeaderAlignment on C1ProgressIndicator, accessors numbered 190.
        case "C1.Xaml.C1ProgressIndicator.HorizontalHeaderAlignment":
          XamlUserType userType190 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HorizontalHeaderAlignment", "Windows.UI.Xaml.HorizontalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_190_C1ProgressIndicator_HorizontalHeaderAlignment);
          xamlMember.Setter = new Setter(set_190_C1ProgressIndicator_HorizontalHeaderAlignment);
          break;

        // IsActive is a writable Boolean and the one member in this block not related to the
        // header.
        case "C1.Xaml.C1ProgressIndicator.IsActive":
          XamlUserType userType191 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "IsActive", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_191_C1ProgressIndicator_IsActive);
          xamlMember.Setter = new Setter(set_191_C1ProgressIndicator_IsActive);
          break;

        // Header on C1ProgressIndicator is a writable "Object", accessors numbered 192.
        case "C1.Xaml.C1ProgressIndicator.Header":
          XamlUserType userType192 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "Header", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_192_C1ProgressIndicator_Header);
          xamlMember.Setter = new Setter(set_192_C1ProgressIndicator_Header);
          break;

        // HeaderTemplate on C1ProgressIndicator, accessors numbered 193.
        case "C1.Xaml.C1ProgressIndicator.HeaderTemplate":
          XamlUserType userType193 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_193_C1ProgressIndicator_HeaderTemplate);
          xamlMember.Setter = new Setter(set_193_C1ProgressIndicator_HeaderTemplate);
          break;

        // HeaderFontFamily on C1ProgressIndicator, accessors numbered 194.
        case "C1.Xaml.C1ProgressIndicator.HeaderFontFamily":
          XamlUserType userType194 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderFontFamily", "Windows.UI.Xaml.Media.FontFamily");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_194_C1ProgressIndicator_HeaderFontFamily);
          xamlMember.Setter = new Setter(set_194_C1ProgressIndicator_HeaderFontFamily);
          break;

        // HeaderFontSize on C1ProgressIndicator, a "Double", accessors numbered 195.
        case "C1.Xaml.C1ProgressIndicator.HeaderFontSize":
          XamlUserType userType195 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderFontSize", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_195_C1ProgressIndicator_HeaderFontSize);
          xamlMember.Setter = new Setter(set_195_C1ProgressIndicator_HeaderFontSize);
          break;

        // HeaderFontStretch on C1ProgressIndicator, accessors numbered 196.
        case "C1.Xaml.C1ProgressIndicator.HeaderFontStretch":
          XamlUserType userType196 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderFontStretch", "Windows.UI.Text.FontStretch");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_196_C1ProgressIndicator_HeaderFontStretch);
          xamlMember.Setter = new Setter(set_196_C1ProgressIndicator_HeaderFontStretch);
          break;

        // HeaderFontStyle on C1ProgressIndicator, accessors numbered 197.
        case "C1.Xaml.C1ProgressIndicator.HeaderFontStyle":
          XamlUserType userType197 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderFontStyle", "Windows.UI.Text.FontStyle");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_197_C1ProgressIndicator_HeaderFontStyle);
          xamlMember.Setter = new Setter(set_197_C1ProgressIndicator_HeaderFontStyle);
          break;

        // HeaderFontWeight on C1ProgressIndicator, accessors numbered 198.
        case "C1.Xaml.C1ProgressIndicator.HeaderFontWeight":
          XamlUserType userType198 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderFontWeight", "Windows.UI.Text.FontWeight");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_198_C1ProgressIndicator_HeaderFontWeight);
          xamlMember.Setter = new Setter(set_198_C1ProgressIndicator_HeaderFontWeight);
          break;

        // HeaderPadding on C1ProgressIndicator, a Thickness, accessors numbered 199.
        case "C1.Xaml.C1ProgressIndicator.HeaderPadding":
          XamlUserType userType199 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderPadding", "Windows.UI.Xaml.Thickness");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_199_C1ProgressIndicator_HeaderPadding);
          xamlMember.Setter = new Setter(set_199_C1ProgressIndicator_HeaderPadding);
          break;

        // VerticalHeaderAlignment on C1ProgressIndicator, accessors numbered 200.
        case "C1.Xaml.C1ProgressIndicator.VerticalHeaderAlignment":
          XamlUserType userType200 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "VerticalHeaderAlignment", "Windows.UI.Xaml.VerticalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_200_C1ProgressIndicator_VerticalHeaderAlignment);
          xamlMember.Setter = new Setter(set_200_C1ProgressIndicator_VerticalHeaderAlignment);
          break;

        // HeaderBackground on C1ProgressIndicator, accessors numbered 201, ends this block.
        case "C1.Xaml.C1ProgressIndicator.HeaderBackground":
          XamlUserType userType201 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1ProgressIndicator");
          xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_201_C1ProgressIndicator_HeaderBackground);
          xamlMember.Setter = new Setter(set_201_C1ProgressIndicator_HeaderBackground);
          break;

        // C1RadialMenuItem opens with five read-only members without the dependency flag: Index,
        // HasItems, HasContent, ParentItem and Menu. Index is an "Int32" with accessors numbered
        // 202.
        case "C1.Xaml.C1RadialMenuItem.Index":
          XamlUserType userType202 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Index", "Int32");
          xamlMember.Getter = new Getter(get_202_C1RadialMenuItem_Index);
          xamlMember.SetIsReadOnly();
          break;

        // HasItems on C1RadialMenuItem is a read-only Boolean, accessors numbered 203.
        case "C1.Xaml.C1RadialMenuItem.HasItems":
          XamlUserType userType203 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "HasItems", "Boolean");
          xamlMember.Getter = new Getter(get_203_C1RadialMenuItem_HasItems);
          xamlMember.SetIsReadOnly();
          break;

        // HasContent is a read-only Boolean. C1RadialColorItem declares one with the same
        // configuration.
        case "C1.Xaml.C1RadialMenuItem.HasContent":
          XamlUserType userType204 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "HasContent", "Boolean");
          xamlMember.Getter = new Getter(get_204_C1RadialMenuItem_HasContent);
          xamlMember.SetIsReadOnly();
          break;

        // ParentItem here is typed Windows.UI.Xaml.Controls.ItemsControl, a platform base type,
        // whereas C1MenuItem.ParentItem is typed as the library C1MenuItem.
        case "C1.Xaml.C1RadialMenuItem.ParentItem":
          XamlUserType userType205 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ParentItem", "Windows.UI.Xaml.Controls.ItemsControl");
          xamlMember.Getter = new Getter(get_205_C1RadialMenuItem_ParentItem);
          xamlMember.SetIsReadOnly();
          break;

        // Menu is read-only and typed "C1.Xaml.C1RadialMenu". C1RadialBackgroundPresenter,
        // C1RadialSlider and both radial presenters expose a Menu with the same shape.
        case "C1.Xaml.C1RadialMenuItem.Menu":
          XamlUserType userType206 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
          xamlMember.Getter = new Getter(get_206_C1RadialMenuItem_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // Angle is a writable "Double" on C1RadialMenuItem. C1RadialPanel's Angle, by contrast, is
        // attachable to DependencyObject.
        case "C1.Xaml.C1RadialMenuItem.Angle":
          XamlUserType userType207 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Angle", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_207_C1RadialMenuItem_Angle);
          xamlMember.Setter = new Setter(set_207_C1RadialMenuItem_Angle);
          break;

        // ExpandAreaThickness is a writable "Double". C1RadialMenu declares a member with the same
        // name and type.
        case "C1.Xaml.C1RadialMenuItem.ExpandAreaThickness":
          XamlUserType userType208 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ExpandAreaThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_208_C1RadialMenuItem_ExpandAreaThickness);
          xamlMember.Setter = new Setter(set_208_C1RadialMenuItem_ExpandAreaThickness);
          break;

        // CenterPoint is a writable Windows.Foundation.Point, accessors numbered 209.
        case "C1.Xaml.C1RadialMenuItem.CenterPoint":
          XamlUserType userType209 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "CenterPoint", "Windows.Foundation.Point");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_209_C1RadialMenuItem_CenterPoint);
          xamlMember.Setter = new Setter(set_209_C1RadialMenuItem_CenterPoint);
          break;

        // OuterArc, ExpandArc and CheckArc are writable members typed "C1.Xaml.ArcSegmentDef", the
        // same type text used by C1RadialPanel's attachable ArcSegmentDefinition.
        case "C1.Xaml.C1RadialMenuItem.OuterArc":
          XamlUserType userType210 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "OuterArc", "C1.Xaml.ArcSegmentDef");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_210_C1RadialMenuItem_OuterArc);
          xamlMember.Setter = new Setter(set_210_C1RadialMenuItem_OuterArc);
          break;

        // ExpandArc, ArcSegmentDef, accessors numbered 211.
        case "C1.Xaml.C1RadialMenuItem.ExpandArc":
          XamlUserType userType211 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ExpandArc", "C1.Xaml.ArcSegmentDef");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_211_C1RadialMenuItem_ExpandArc);
          xamlMember.Setter = new Setter(set_211_C1RadialMenuItem_ExpandArc);
          break;

        // CheckArc, ArcSegmentDef, accessors numbered 212.
        case "C1.Xaml.C1RadialMenuItem.CheckArc":
          XamlUserType userType212 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "CheckArc", "C1.Xaml.ArcSegmentDef");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_212_C1RadialMenuItem_CheckArc);
          xamlMember.Setter = new Setter(set_212_C1RadialMenuItem_CheckArc);
          break;

        // Command on C1RadialMenuItem is typed ICommand, accessors numbered 213.
        case "C1.Xaml.C1RadialMenuItem.Command":
          XamlUserType userType213 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Command", "System.Windows.Input.ICommand");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_213_C1RadialMenuItem_Command);
          xamlMember.Setter = new Setter(set_213_C1RadialMenuItem_Command);
          break;

        // CommandParameter on C1RadialMenuItem is an "Object", accessors numbered 214.
        case "C1.Xaml.C1RadialMenuItem.CommandParameter":
          XamlUserType userType214 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "CommandParameter", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_214_C1RadialMenuItem_CommandParameter);
          xamlMember.Setter = new Setter(set_214_C1RadialMenuItem_CommandParameter);
          break;

        // GroupName on C1RadialMenuItem is a "String", accessors numbered 215.
        case "C1.Xaml.C1RadialMenuItem.GroupName":
          XamlUserType userType215 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "GroupName", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_215_C1RadialMenuItem_GroupName);
          xamlMember.Setter = new Setter(set_215_C1RadialMenuItem_GroupName);
          break;

        // Header on C1RadialMenuItem is an "Object", accessors numbered 216.
        case "C1.Xaml.C1RadialMenuItem.Header":
          XamlUserType userType216 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Header", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_216_C1RadialMenuItem_Header);
          xamlMember.Setter = new Setter(set_216_C1RadialMenuItem_Header);
          break;

        // HeaderTemplate on C1RadialMenuItem, accessors numbered 217.
        case "C1.Xaml.C1RadialMenuItem.HeaderTemplate":
          XamlUserType userType217 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_217_C1RadialMenuItem_HeaderTemplate);
          xamlMember.Setter = new Setter(set_217_C1RadialMenuItem_HeaderTemplate);
          break;

        // AccentBrush is a writable Brush. C1RadialMenu declares its own AccentBrush with
        // accessors numbered 252.
        case "C1.Xaml.C1RadialMenuItem.AccentBrush":
          XamlUserType userType218 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "AccentBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_218_C1RadialMenuItem_AccentBrush);
          xamlMember.Setter = new Setter(set_218_C1RadialMenuItem_AccentBrush);
          break;

        // Icon on C1RadialMenuItem is an "Object", accessors numbered 219.
        case "C1.Xaml.C1RadialMenuItem.Icon":
          XamlUserType userType219 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "Icon", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_219_C1RadialMenuItem_Icon);
          xamlMember.Setter = new Setter(set_219_C1RadialMenuItem_Icon);
          break;

        // IconStyle is a writable Style. C1RadialMenu's related member is named ItemIconStyle, not
        // IconStyle.
        case "C1.Xaml.C1RadialMenuItem.IconStyle":
          XamlUserType userType220 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IconStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_220_C1RadialMenuItem_IconStyle);
          xamlMember.Setter = new Setter(set_220_C1RadialMenuItem_IconStyle);
          break;

        // IsCheckable on C1RadialMenuItem, accessors numbered 221.
        case "C1.Xaml.C1RadialMenuItem.IsCheckable":
          XamlUserType userType221 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IsCheckable", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_221_C1RadialMenuItem_IsCheckable);
          xamlMember.Setter = new Setter(set_221_C1RadialMenuItem_IsCheckable);
          break;

        // IsChecked on C1RadialMenuItem, accessors numbered 222.
        case "C1.Xaml.C1RadialMenuItem.IsChecked":
          XamlUserType userType222 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IsChecked", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_222_C1RadialMenuItem_IsChecked);
          xamlMember.Setter = new Setter(set_222_C1RadialMenuItem_IsChecked);
          break;

        // IsHighlighted on C1RadialMenuItem is writable, accessors numbered 223.
        case "C1.Xaml.C1RadialMenuItem.IsHighlighted":
          XamlUserType userType223 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IsHighlighted", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_223_C1RadialMenuItem_IsHighlighted);
          xamlMember.Setter = new Setter(set_223_C1RadialMenuItem_IsHighlighted);
          break;

        // IsPointerOver is a read-only dependency Boolean. Other types use the name IsMouseOver
        // for this pattern, and the name is kept as IsPointerOver here.
        case "C1.Xaml.C1RadialMenuItem.IsPointerOver":
          XamlUserType userType224 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IsPointerOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_224_C1RadialMenuItem_IsPointerOver);
          xamlMember.SetIsReadOnly();
          break;

        // TextAlignment on C1RadialMenuItem, accessors numbered 225.
        case "C1.Xaml.C1RadialMenuItem.TextAlignment":
          XamlUserType userType225 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_225_C1RadialMenuItem_TextAlignment);
          xamlMember.Setter = new Setter(set_225_C1RadialMenuItem_TextAlignment);
          break;

        // TextWrapping on C1RadialMenuItem, accessors numbered 226.
        case "C1.Xaml.C1RadialMenuItem.TextWrapping":
          XamlUserType userType226 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "TextWrapping", "Windows.UI.Xaml.TextWrapping");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_226_C1RadialMenuItem_TextWrapping);
          xamlMember.Setter = new Setter(set_226_C1RadialMenuItem_TextWrapping);
          break;

        // ToolTip is a writable "Object", accessors numbered 227.
        case "C1.Xaml.C1RadialMenuItem.ToolTip":
          XamlUserType userType227 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ToolTip", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_227_C1RadialMenuItem_ToolTip);
          xamlMember.Setter = new Setter(set_227_C1RadialMenuItem_ToolTip);
          break;

        // ShowSelectedItem is a writable Boolean, accessors numbered 228.
        case "C1.Xaml.C1RadialMenuItem.ShowSelectedItem":
          XamlUserType userType228 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ShowSelectedItem", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_228_C1RadialMenuItem_ShowSelectedItem);
          xamlMember.Setter = new Setter(set_228_C1RadialMenuItem_ShowSelectedItem);
          break;

        // SelectedItemOptions uses a library type whose name matches the member's,
        // "C1.Xaml.SelectedItemOptions".
        case "C1.Xaml.C1RadialMenuItem.SelectedItemOptions":
          XamlUserType userType229 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "SelectedItemOptions", "C1.Xaml.SelectedItemOptions");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_229_C1RadialMenuItem_SelectedItemOptions);
          xamlMember.Setter = new Setter(set_229_C1RadialMenuItem_SelectedItemOptions);
          break;

        // SelectedIndex is a writable "Int32". C1TabControl declares a SelectedIndex with the same
        // type.
        case "C1.Xaml.C1RadialMenuItem.SelectedIndex":
          XamlUserType userType230 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "SelectedIndex", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_230_C1RadialMenuItem_SelectedIndex);
          xamlMember.Setter = new Setter(set_230_C1RadialMenuItem_SelectedIndex);
          break;

        // AutoSelect is a writable Boolean, accessors numbered 231.
        case "C1.Xaml.C1RadialMenuItem.AutoSelect":
          XamlUserType userType231 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "AutoSelect", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_231_C1RadialMenuItem_AutoSelect);
          xamlMember.Setter = new Setter(set_231_C1RadialMenuItem_AutoSelect);
          break;

        // IsSelectable is a writable Boolean. C1TabItem declares one too.
        case "C1.Xaml.C1RadialMenuItem.IsSelectable":
          XamlUserType userType232 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "IsSelectable", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_232_C1RadialMenuItem_IsSelectable);
          xamlMember.Setter = new Setter(set_232_C1RadialMenuItem_IsSelectable);
          break;

        // SectorCount is a writable "Int32". C1RadialMenu declares its own SectorCount with
        // accessors numbered 271.
        case "C1.Xaml.C1RadialMenuItem.SectorCount":
          XamlUserType userType233 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "SectorCount", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_233_C1RadialMenuItem_SectorCount);
          xamlMember.Setter = new Setter(set_233_C1RadialMenuItem_SectorCount);
          break;

        // DisplayIndex is a writable "Int32" and separate from the read-only Index above, with
        // accessors numbered 234.
        case "C1.Xaml.C1RadialMenuItem.DisplayIndex":
          XamlUserType userType234 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "DisplayIndex", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_234_C1RadialMenuItem_DisplayIndex);
          xamlMember.Setter = new Setter(set_234_C1RadialMenuItem_DisplayIndex);
          break;

        // ItemContainerStyle is a writable Style. C1TabControl's ItemContainerStyle has the same
        // type text.
        case "C1.Xaml.C1RadialMenuItem.ItemContainerStyle":
          XamlUserType userType235 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "ItemContainerStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_235_C1RadialMenuItem_ItemContainerStyle);
          xamlMember.Setter = new Setter(set_235_C1RadialMenuItem_ItemContainerStyle);
          break;

        // CollapseOnClick is a writable Boolean, accessors numbered 236.
        case "C1.Xaml.C1RadialMenuItem.CollapseOnClick":
          XamlUserType userType236 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "CollapseOnClick", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_236_C1RadialMenuItem_CollapseOnClick);
          xamlMember.Setter = new Setter(set_236_C1RadialMenuItem_CollapseOnClick);
          break;

        // FocusCuesVisibility on C1RadialMenuItem, accessors numbered 237.
        case "C1.Xaml.C1RadialMenuItem.FocusCuesVisibility":
          XamlUserType userType237 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_237_C1RadialMenuItem_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_237_C1RadialMenuItem_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1RadialMenuItem, accessors numbered 238.
        case "C1.Xaml.C1RadialMenuItem.DisabledCuesVisibility":
          XamlUserType userType238 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_238_C1RadialMenuItem_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_238_C1RadialMenuItem_DisabledCuesVisibility);
          break;

        // HeaderBackground on C1RadialMenuItem, accessors numbered 239.
        case "C1.Xaml.C1RadialMenuItem.HeaderBackground":
          XamlUserType userType239 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "HeaderBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_239_C1RadialMenuItem_HeaderBackground);
          xamlMember.Setter = new Setter(set_239_C1RadialMenuItem_HeaderBackground);
          break;

        // HeaderForeground on C1RadialMenuItem, accessors numbered 240, ends this type's block.
        case "C1.Xaml.C1RadialMenuItem.HeaderForeground":
          XamlUserType userType240 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItem");
          xamlMember = new XamlMember(this, "HeaderForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_240_C1RadialMenuItem_HeaderForeground);
          xamlMember.Setter = new Setter(set_240_C1RadialMenuItem_HeaderForeground);
          break;

        // C1RadialColorItem starts with two read-only members without the dependency flag,
        // HasContent and Index, before its writable Brush and Color.
        case "C1.Xaml.C1RadialColorItem.HasContent":
          XamlUserType userType241 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "HasContent", "Boolean");
          xamlMember.Getter = new Getter(get_241_C1RadialColorItem_HasContent);
          xamlMember.SetIsReadOnly();
          break;

        // Index on C1RadialColorItem, read-only "Int32", accessors numbered 242.
        case "C1.Xaml.C1RadialColorItem.Index":
          XamlUserType userType242 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "Index", "Int32");
          xamlMember.Getter = new Getter(get_242_C1RadialColorItem_Index);
          xamlMember.SetIsReadOnly();
          break;

        // Brush is a writable Brush member, where the member's short name equals the last segment
        // of its type name.
        case "C1.Xaml.C1RadialColorItem.Brush":
          XamlUserType userType243 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "Brush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_243_C1RadialColorItem_Brush);
          xamlMember.Setter = new Setter(set_243_C1RadialColorItem_Brush);
          break;

        // Color is typed Windows.UI.Color, the platform struct that also has its own members
        // described near the end of this switch.
        case "C1.Xaml.C1RadialColorItem.Color":
          XamlUserType userType244 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "Color", "Windows.UI.Color");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_244_C1RadialColorItem_Color);
          xamlMember.Setter = new Setter(set_244_C1RadialColorItem_Color);
          break;

        // FocusCuesVisibility on C1RadialColorItem, accessors numbered 245.
        case "C1.Xaml.C1RadialColorItem.FocusCuesVisibility":
          XamlUserType userType245 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_245_C1RadialColorItem_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_245_C1RadialColorItem_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1RadialColorItem, accessors numbered 246.
        case "C1.Xaml.C1RadialColorItem.DisabledCuesVisibility":
          XamlUserType userType246 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItem");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_246_C1RadialColorItem_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_246_C1RadialColorItem_DisabledCuesVisibility);
          break;

        // C1RadialBackgroundPresenter lists only Menu, read-only and typed C1RadialMenu, accessors
        // numbered 247.
        case "C1.Xaml.C1RadialBackgroundPresenter.Menu":
          XamlUserType userType247 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialBackgroundPresenter");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
          xamlMember.Getter = new Getter(get_247_C1RadialBackgroundPresenter_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // C1RadialSlider.PointerStyle is a writable Style, accessors numbered 248.
        case "C1.Xaml.C1RadialSlider.PointerStyle":
          XamlUserType userType248 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialSlider");
          xamlMember = new XamlMember(this, "PointerStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_248_C1RadialSlider_PointerStyle);
          xamlMember.Setter = new Setter(set_248_C1RadialSlider_PointerStyle);
          break;

        // CircularBrush is a read-only dependency Brush. Unlike most brushes in this table, it has
        // no Setter.
        case "C1.Xaml.C1RadialSlider.CircularBrush":
          XamlUserType userType249 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialSlider");
          xamlMember = new XamlMember(this, "CircularBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_249_C1RadialSlider_CircularBrush);
          xamlMember.SetIsReadOnly();
          break;

        // Menu on C1RadialSlider is read-only, accessors numbered 250.
        case "C1.Xaml.C1RadialSlider.Menu":
          XamlUserType userType250 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialSlider");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
          xamlMember.Getter = new Getter(get_250_C1RadialSlider_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // RadialNumericItem is read-only and typed "C1.Xaml.C1RadialNumericItem", accessors
        // numbered 251.
        case "C1.Xaml.C1RadialSlider.RadialNumericItem":
          XamlUserType userType251 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialSlider");
          xamlMember = new XamlMember(this, "RadialNumericItem", "C1.Xaml.C1RadialNumericItem");
          xamlMember.Getter = new Getter(get_251_C1RadialSlider_RadialNumericItem);
          xamlMember.SetIsReadOnly();
          break;

        // C1RadialMenu.AccentBrush is a writable Brush, accessors numbered 252.
        case "C1.Xaml.C1RadialMenu.AccentBrush":
          XamlUserType userType252 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "AccentBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_252_C1RadialMenu_AccentBrush);
          xamlMember.Setter = new Setter(set_252_C1RadialMenu_AccentBrush);
          break;

        // NavigationButtonStyle is a writable Style, accessors numbered 253.
        case "C1.Xaml.C1RadialMenu.NavigationButtonStyle":
          XamlUserType userType253 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "NavigationButtonStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_253_C1RadialMenu_NavigationButtonStyle);
          xamlMember.Setter = new Setter(set_253_C1RadialMenu_NavigationButtonStyle);
          break;

        // AutoCollapse is a writable Boolean, accessors numbered 254.
        case "C1.Xaml.C1RadialMenu.AutoCollapse":
          XamlUserType userType254 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "AutoCollapse", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_254_C1RadialMenu_AutoCollapse);
          xamlMember.Setter = new Setter(set_254_C1RadialMenu_AutoCollapse);
          break;

        // ColorItemStyle is a writable Style, accessors numbered 255.
        case "C1.Xaml.C1RadialMenu.ColorItemStyle":
          XamlUserType userType255 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ColorItemStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_255_C1RadialMenu_ColorItemStyle);
          xamlMember.Setter = new Setter(set_255_C1RadialMenu_ColorItemStyle);
          break;

        // RadialSliderStyle is a writable Style, accessors numbered 256.
        case "C1.Xaml.C1RadialMenu.RadialSliderStyle":
          XamlUserType userType256 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "RadialSliderStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_256_C1RadialMenu_RadialSliderStyle);
          xamlMember.Setter = new Setter(set_256_C1RadialMenu_RadialSliderStyle);
          break;

        // BackIcon is a writable "Object", accessors numbered 257.
        case "C1.Xaml.C1RadialMenu.BackIcon":
          XamlUserType userType257 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "BackIcon", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_257_C1RadialMenu_BackIcon);
          xamlMember.Setter = new Setter(set_257_C1RadialMenu_BackIcon);
          break;

        // HasItems on C1RadialMenu is read-only without the dependency flag, accessors numbered
        // 258.
        case "C1.Xaml.C1RadialMenu.HasItems":
          XamlUserType userType258 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "HasItems", "Boolean");
          xamlMember.Getter = new Getter(get_258_C1RadialMenu_HasItems);
          xamlMember.SetIsReadOnly();
          break;

        // IsCollapsed is read-only here, so this description offers no Setter for it; AutoCollapse
        // is the writable Boolean on this type.
        case "C1.Xaml.C1RadialMenu.IsCollapsed":
          XamlUserType userType259 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "IsCollapsed", "Boolean");
          xamlMember.Getter = new Getter(get_259_C1RadialMenu_IsCollapsed);
          xamlMember.SetIsReadOnly();
          break;

        // RootElement is a read-only FrameworkElement, accessors numbered 260.
        case "C1.Xaml.C1RadialMenu.RootElement":
          XamlUserType userType260 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "RootElement", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.Getter = new Getter(get_260_C1RadialMenu_RootElement);
          xamlMember.SetIsReadOnly();
          break;

        // CurrentItem here is a read-only dependency member.
        // C1RadialColorItemsPresenter.CurrentItem has the same ItemsControl type text but no
        // dependency flag.
        case "C1.Xaml.C1RadialMenu.CurrentItem":
          XamlUserType userType261 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "CurrentItem", "Windows.UI.Xaml.Controls.ItemsControl");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_261_C1RadialMenu_CurrentItem);
          xamlMember.SetIsReadOnly();
          break;

        // ExpandAreaThickness on C1RadialMenu, accessors numbered 262.
        case "C1.Xaml.C1RadialMenu.ExpandAreaThickness":
          XamlUserType userType262 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ExpandAreaThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_262_C1RadialMenu_ExpandAreaThickness);
          xamlMember.Setter = new Setter(set_262_C1RadialMenu_ExpandAreaThickness);
          break;

        // Icon on C1RadialMenu is an "Object", accessors numbered 263.
        case "C1.Xaml.C1RadialMenu.Icon":
          XamlUserType userType263 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "Icon", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_263_C1RadialMenu_Icon);
          xamlMember.Setter = new Setter(set_263_C1RadialMenu_Icon);
          break;

        // ItemIconStyle is a writable Style, accessors numbered 264.
        case "C1.Xaml.C1RadialMenu.ItemIconStyle":
          XamlUserType userType264 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ItemIconStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_264_C1RadialMenu_ItemIconStyle);
          xamlMember.Setter = new Setter(set_264_C1RadialMenu_ItemIconStyle);
          break;

        // NavigationButtonRelativeSize is a writable "Double". The declaration gives no range for
        // it.
        case "C1.Xaml.C1RadialMenu.NavigationButtonRelativeSize":
          XamlUserType userType265 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "NavigationButtonRelativeSize", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_265_C1RadialMenu_NavigationButtonRelativeSize);
          xamlMember.Setter = new Setter(set_265_C1RadialMenu_NavigationButtonRelativeSize);
          break;

        // Offset on C1RadialMenu is writable, unlike the read-only Offset of C1ContextMenu.
        case "C1.Xaml.C1RadialMenu.Offset":
          XamlUserType userType266 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "Offset", "Windows.Foundation.Point");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_266_C1RadialMenu_Offset);
          xamlMember.Setter = new Setter(set_266_C1RadialMenu_Offset);
          break;

        // PlacementTarget on C1RadialMenu, accessors numbered 267.
        case "C1.Xaml.C1RadialMenu.PlacementTarget":
          XamlUserType userType267 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "PlacementTarget", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_267_C1RadialMenu_PlacementTarget);
          xamlMember.Setter = new Setter(set_267_C1RadialMenu_PlacementTarget);
          break;

        // ToolTipPlacement uses the platform enum
        // Windows.UI.Xaml.Controls.Primitives.PlacementMode.
        case "C1.Xaml.C1RadialMenu.ToolTipPlacement":
          XamlUserType userType268 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ToolTipPlacement", "Windows.UI.Xaml.Controls.Primitives.PlacementMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_268_C1RadialMenu_ToolTipPlacement);
          xamlMember.Setter = new Setter(set_268_C1RadialMenu_ToolTipPlacement);
          break;

        // ToolTipTemplate is a writable DataTemplate, accessors numbered 269.
        case "C1.Xaml.C1RadialMenu.ToolTipTemplate":
          XamlUserType userType269 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ToolTipTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_269_C1RadialMenu_ToolTipTemplate);
          xamlMember.Setter = new Setter(set_269_C1RadialMenu_ToolTipTemplate);
          break;

        // ShowToolTip is a writable Boolean, accessors numbered 270.
        case "C1.Xaml.C1RadialMenu.ShowToolTip":
          XamlUserType userType270 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "ShowToolTip", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_270_C1RadialMenu_ShowToolTip);
          xamlMember.Setter = new Setter(set_270_C1RadialMenu_ShowToolTip);
          break;

        // SectorCount on C1RadialMenu, accessors numbered 271.
        case "C1.Xaml.C1RadialMenu.SectorCount":
          XamlUserType userType271 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenu");
          xamlMember = new XamlMember(this, "SectorCount", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_271_C1RadialMenu_SectorCount);
          xamlMember.Setter = new Setter(set_271_C1RadialMenu_SectorCount);
          break;

        // C1RadialColorItemsPresenter exposes two read-only members without the dependency flag:
        // Menu and CurrentItem.
        case "C1.Xaml.C1RadialColorItemsPresenter.Menu":
          XamlUserType userType272 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItemsPresenter");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
          xamlMember.Getter = new Getter(get_272_C1RadialColorItemsPresenter_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // CurrentItem on the presenter is read-only, typed ItemsControl, accessors numbered 273.
        case "C1.Xaml.C1RadialColorItemsPresenter.CurrentItem":
          XamlUserType userType273 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialColorItemsPresenter");
          xamlMember = new XamlMember(this, "CurrentItem", "Windows.UI.Xaml.Controls.ItemsControl");
          xamlMember.Getter = new Getter(get_273_C1RadialColorItemsPresenter_CurrentItem);
          xamlMember.SetIsReadOnly();
          break;

        // C1RadialMenuItemsPresenter exposes only Menu, read-only, accessors numbered 274.
        case "C1.Xaml.C1RadialMenuItemsPresenter.Menu":
          XamlUserType userType274 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialMenuItemsPresenter");
          xamlMember = new XamlMember(this, "Menu", "C1.Xaml.C1RadialMenu");
          xamlMember.Getter = new Getter(get_274_C1RadialMenuItemsPresenter_Menu);
          xamlMember.SetIsReadOnly();
          break;

        // C1RadialPanel mixes instance members with attached ones. StartAngle is a writable
        // "Double" instance member, accessors numbered 275.
        case "C1.Xaml.C1RadialPanel.StartAngle":
          XamlUserType userType275 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "StartAngle", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_275_C1RadialPanel_StartAngle);
          xamlMember.Setter = new Setter(set_275_C1RadialPanel_StartAngle);
          break;

        // EndAngle is a writable "Double" instance member, accessors numbered 276.
        case "C1.Xaml.C1RadialPanel.EndAngle":
          XamlUserType userType276 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "EndAngle", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_276_C1RadialPanel_EndAngle);
          xamlMember.Setter = new Setter(set_276_C1RadialPanel_EndAngle);
          break;

        // SetExplicitAngles is a writable Boolean without the dependency flag, so, like
        // ExtrapolationMethod, it is settable but not marked as a dependency member.
        case "C1.Xaml.C1RadialPanel.SetExplicitAngles":
          XamlUserType userType277 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "SetExplicitAngles", "Boolean");
          xamlMember.Getter = new Getter(get_277_C1RadialPanel_SetExplicitAngles);
          xamlMember.Setter = new Setter(set_277_C1RadialPanel_SetExplicitAngles);
          break;

        // RotateChildren is a writable Boolean dependency member, accessors numbered 278.
        case "C1.Xaml.C1RadialPanel.RotateChildren":
          XamlUserType userType278 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "RotateChildren", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_278_C1RadialPanel_RotateChildren);
          xamlMember.Setter = new Setter(set_278_C1RadialPanel_RotateChildren);
          break;

        // ArcThickness is attachable, but its target type name is
        // Windows.UI.Xaml.DependencyObject, which is broader than the FrameworkElement target of
        // the ClearStyleExtensions members. Any DependencyObject may therefore carry it.
        case "C1.Xaml.C1RadialPanel.ArcThickness":
          XamlUserType userType279 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "ArcThickness", "Double");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_279_C1RadialPanel_ArcThickness);
          xamlMember.Setter = new Setter(set_279_C1RadialPanel_ArcThickness);
          break;

        // ArcRelativeRadius is attachable to DependencyObject and typed "Double", accessors
        // numbered 280.
        case "C1.Xaml.C1RadialPanel.ArcRelativeRadius":
          XamlUserType userType280 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "ArcRelativeRadius", "Double");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_280_C1RadialPanel_ArcRelativeRadius);
          xamlMember.Setter = new Setter(set_280_C1RadialPanel_ArcRelativeRadius);
          break;

        // ArcSegmentDefinition is attachable to DependencyObject and typed
        // "C1.Xaml.ArcSegmentDef", the same type text as C1RadialMenuItem's OuterArc.
        case "C1.Xaml.C1RadialPanel.ArcSegmentDefinition":
          XamlUserType userType281 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "ArcSegmentDefinition", "C1.Xaml.ArcSegmentDef");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_281_C1RadialPanel_ArcSegmentDefinition);
          xamlMember.Setter = new Setter(set_281_C1RadialPanel_ArcSegmentDefinition);
          break;

        // Angle on C1RadialPanel is attachable to DependencyObject.
        // "C1.Xaml.C1RadialMenuItem.Angle" is instead a plain instance member; only the prefix
        // selects which description is returned.
        case "C1.Xaml.C1RadialPanel.Angle":
          XamlUserType userType282 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RadialPanel");
          xamlMember = new XamlMember(this, "Angle", "Double");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_282_C1RadialPanel_Angle);
          xamlMember.Setter = new Setter(set_282_C1RadialPanel_Angle);
          break;

        // C1RangeSlider begins with MouseOverBrush and PressedBrush, writable Brushes with
        // accessors numbered 283 and 284.
        case "C1.Xaml.C1RangeSlider.MouseOverBrush":
          XamlUserType userType283 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_283_C1RangeSlider_MouseOverBrush);
          xamlMember.Setter = new Setter(set_283_C1RangeSlider_MouseOverBrush);
          break;

        // PressedBrush on C1RangeSlider, accessors numbered 284.
        case "C1.Xaml.C1RangeSlider.PressedBrush":
          XamlUserType userType284 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_284_C1RangeSlider_PressedBrush);
          xamlMember.Setter = new Setter(set_284_C1RangeSlider_PressedBrush);
          break;

        // Maximum and Minimum on C1RangeSlider are separate writable "Double" members. This
        // description sets no ordering between them or between LowerValue and UpperValue.
        case "C1.Xaml.C1RangeSlider.Maximum":
          XamlUserType userType285 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "Maximum", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_285_C1RangeSlider_Maximum);
          xamlMember.Setter = new Setter(set_285_C1RangeSlider_Maximum);
          break;

        // Minimum on C1RangeSlider, accessors numbered 286.
        case "C1.Xaml.C1RangeSlider.Minimum":
          XamlUserType userType286 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "Minimum", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_286_C1RangeSlider_Minimum);
          xamlMember.Setter = new Setter(set_286_C1RangeSlider_Minimum);
          break;

        // LowerValue is a writable "Double", accessors numbered 287.
        case "C1.Xaml.C1RangeSlider.LowerValue":
          XamlUserType userType287 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "LowerValue", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_287_C1RangeSlider_LowerValue);
          xamlMember.Setter = new Setter(set_287_C1RangeSlider_LowerValue);
          break;

        // UpperValue is a writable "Double", accessors numbered 288.
        case "C1.Xaml.C1RangeSlider.UpperValue":
          XamlUserType userType288 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "UpperValue", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_288_C1RangeSlider_UpperValue);
          xamlMember.Setter = new Setter(set_288_C1RangeSlider_UpperValue);
          break;

        // ValueChange is a writable "Double", accessors numbered 289.
        case "C1.Xaml.C1RangeSlider.ValueChange":
          XamlUserType userType289 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "ValueChange", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_289_C1RangeSlider_ValueChange);
          xamlMember.Setter = new Setter(set_289_C1RangeSlider_ValueChange);
          break;

        // Delay and Interval are typed "Int32" on C1RangeSlider, as on C1NumericBox.
        case "C1.Xaml.C1RangeSlider.Delay":
          XamlUserType userType290 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "Delay", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_290_C1RangeSlider_Delay);
          xamlMember.Setter = new Setter(set_290_C1RangeSlider_Delay);
          break;

        // Interval on C1RangeSlider, accessors numbered 291.
        case "C1.Xaml.C1RangeSlider.Interval":
          XamlUserType userType291 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "Interval", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_291_C1RangeSlider_Interval);
          xamlMember.Setter = new Setter(set_291_C1RangeSlider_Interval);
          break;

        // Orientation on C1RangeSlider, accessors numbered 292.
        case "C1.Xaml.C1RangeSlider.Orientation":
          XamlUserType userType292 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_292_C1RangeSlider_Orientation);
          xamlMember.Setter = new Setter(set_292_C1RangeSlider_Orientation);
          break;

        // SmallValueChange is a writable "Double" separate from ValueChange, accessors numbered
        // 293.
        case "C1.Xaml.C1RangeSlider.SmallValueChange":
          XamlUserType userType293 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "SmallValueChange", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_293_C1RangeSlider_SmallValueChange);
          xamlMember.Setter = new Setter(set_293_C1RangeSlider_SmallValueChange);
          break;

        // RangeSliderBarVisibility is a writable Visibility, accessors numbered 294.
        case "C1.Xaml.C1RangeSlider.RangeSliderBarVisibility":
          XamlUserType userType294 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "RangeSliderBarVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_294_C1RangeSlider_RangeSliderBarVisibility);
          xamlMember.Setter = new Setter(set_294_C1RangeSlider_RangeSliderBarVisibility);
          break;

        // ScrollBehavior uses the library enum "C1.Xaml.RangeSliderScrollBehavior".
        case "C1.Xaml.C1RangeSlider.ScrollBehavior":
          XamlUserType userType295 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "ScrollBehavior", "C1.Xaml.RangeSliderScrollBehavior");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_295_C1RangeSlider_ScrollBehavior);
          xamlMember.Setter = new Setter(set_295_C1RangeSlider_ScrollBehavior);
          break;

        // IsMouseOver on C1RangeSlider is read-only, accessors numbered 296.
        case "C1.Xaml.C1RangeSlider.IsMouseOver":
          XamlUserType userType296 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_296_C1RangeSlider_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // IsFocused on C1RangeSlider is read-only, accessors numbered 297.
        case "C1.Xaml.C1RangeSlider.IsFocused":
          XamlUserType userType297 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_297_C1RangeSlider_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // ValidationDecoratorStyle on C1RangeSlider, accessors numbered 298.
        case "C1.Xaml.C1RangeSlider.ValidationDecoratorStyle":
          XamlUserType userType298 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_298_C1RangeSlider_ValidationDecoratorStyle);
          xamlMember.Setter = new Setter(set_298_C1RangeSlider_ValidationDecoratorStyle);
          break;

        // FocusBrush on C1RangeSlider, accessors numbered 299.
        case "C1.Xaml.C1RangeSlider.FocusBrush":
          XamlUserType userType299 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1RangeSlider");
          xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_299_C1RangeSlider_FocusBrush);
          xamlMember.Setter = new Setter(set_299_C1RangeSlider_FocusBrush);
          break;

        // C1TabItemBorder.Shape is typed "C1.Xaml.C1TabItemShape", the same type text used by
        // TabShape and TabItemShape on the tab types below.
        case "C1.Xaml.C1TabItemBorder.Shape":
          XamlUserType userType300 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemBorder");
          xamlMember = new XamlMember(this, "Shape", "C1.Xaml.C1TabItemShape");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_300_C1TabItemBorder_Shape);
          xamlMember.Setter = new Setter(set_300_C1TabItemBorder_Shape);
          break;

        // CornerRadius on C1TabItemBorder is declared "Double", not Windows.UI.Xaml.CornerRadius,
        // so a single number fits the declared type rather than a four-corner value.
        case "C1.Xaml.C1TabItemBorder.CornerRadius":
          XamlUserType userType301 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemBorder");
          xamlMember = new XamlMember(this, "CornerRadius", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_301_C1TabItemBorder_CornerRadius);
          xamlMember.Setter = new Setter(set_301_C1TabItemBorder_CornerRadius);
          break;

        // C1TabItemPresenter.IsSelected is a writable Boolean, accessors numbered 302.
        case "C1.Xaml.C1TabItemPresenter.IsSelected":
          XamlUserType userType302 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "IsSelected", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_302_C1TabItemPresenter_IsSelected);
          xamlMember.Setter = new Setter(set_302_C1TabItemPresenter_IsSelected);
          break;

        // TabShape on C1TabItemPresenter uses C1TabItemShape, accessors numbered 303.
        case "C1.Xaml.C1TabItemPresenter.TabShape":
          XamlUserType userType303 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "TabShape", "C1.Xaml.C1TabItemShape");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_303_C1TabItemPresenter_TabShape);
          xamlMember.Setter = new Setter(set_303_C1TabItemPresenter_TabShape);
          break;

        // MouseOverBrush on C1TabItemPresenter, accessors numbered 304.
        case "C1.Xaml.C1TabItemPresenter.MouseOverBrush":
          XamlUserType userType304 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_304_C1TabItemPresenter_MouseOverBrush);
          xamlMember.Setter = new Setter(set_304_C1TabItemPresenter_MouseOverBrush);
          break;

        // SelectedBackground on C1TabItemPresenter, accessors numbered 305.
        case "C1.Xaml.C1TabItemPresenter.SelectedBackground":
          XamlUserType userType305 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_305_C1TabItemPresenter_SelectedBackground);
          xamlMember.Setter = new Setter(set_305_C1TabItemPresenter_SelectedBackground);
          break;

        // PressedBrush on C1TabItemPresenter, accessors numbered 306.
        case "C1.Xaml.C1TabItemPresenter.PressedBrush":
          XamlUserType userType306 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_306_C1TabItemPresenter_PressedBrush);
          xamlMember.Setter = new Setter(set_306_C1TabItemPresenter_PressedBrush);
          break;

        // CornerRadius on C1TabItemPresenter is also declared "Double", matching C1TabItemBorder
        // rather than the other controls.
        case "C1.Xaml.C1TabItemPresenter.CornerRadius":
          XamlUserType userType307 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "CornerRadius", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_307_C1TabItemPresenter_CornerRadius);
          xamlMember.Setter = new Setter(set_307_C1TabItemPresenter_CornerRadius);
          break;

        // TabStripPlacement is typed "C1.Xaml.Dock". C1TabControl.TabStripPlacement uses the same
        // type text.
        case "C1.Xaml.C1TabItemPresenter.TabStripPlacement":
          XamlUserType userType308 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "TabStripPlacement", "C1.Xaml.Dock");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_308_C1TabItemPresenter_TabStripPlacement);
          xamlMember.Setter = new Setter(set_308_C1TabItemPresenter_TabStripPlacement);
          break;

        // ShowSelectedCues is a writable Boolean, accessors numbered 309.
        case "C1.Xaml.C1TabItemPresenter.ShowSelectedCues":
          XamlUserType userType309 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "ShowSelectedCues", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_309_C1TabItemPresenter_ShowSelectedCues);
          xamlMember.Setter = new Setter(set_309_C1TabItemPresenter_ShowSelectedCues);
          break;

        // IsMouseOver on C1TabItemPresenter is read-only, accessors numbered 310.
        case "C1.Xaml.C1TabItemPresenter.IsMouseOver":
          XamlUserType userType310 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItemPresenter");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_310_C1TabItemPresenter_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // C1TabItem.Header is a writable "Object", accessors numbered 311.
        case "C1.Xaml.C1TabItem.Header":
          XamlUserType userType311 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "Header", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_311_C1TabItem_Header);
          xamlMember.Setter = new Setter(set_311_C1TabItem_Header);
          break;

        // HeaderTemplateSelector and ContentTemplateSelector both use
        // "C1.Xaml.C1DataTemplateSelector".
        case "C1.Xaml.C1TabItem.HeaderTemplateSelector":
          XamlUserType userType312 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "HeaderTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_312_C1TabItem_HeaderTemplateSelector);
          xamlMember.Setter = new Setter(set_312_C1TabItem_HeaderTemplateSelector);
          break;

        // ContentTemplateSelector on C1TabItem, accessors numbered 313.
        case "C1.Xaml.C1TabItem.ContentTemplateSelector":
          XamlUserType userType313 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "ContentTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_313_C1TabItem_ContentTemplateSelector);
          xamlMember.Setter = new Setter(set_313_C1TabItem_ContentTemplateSelector);
          break;

        // HeaderTemplate on C1TabItem, accessors numbered 314.
        case "C1.Xaml.C1TabItem.HeaderTemplate":
          XamlUserType userType314 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "HeaderTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_314_C1TabItem_HeaderTemplate);
          xamlMember.Setter = new Setter(set_314_C1TabItem_HeaderTemplate);
          break;

        // IsSelected on C1TabItem, accessors numbered 315.
        case "C1.Xaml.C1TabItem.IsSelected":
          XamlUserType userType315 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "IsSelected", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_315_C1TabItem_IsSelected);
          xamlMember.Setter = new Setter(set_315_C1TabItem_IsSelected);
          break;

        // TabShape on C1TabItem, accessors numbered 316.
        case "C1.Xaml.C1TabItem.TabShape":
          XamlUserType userType316 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "TabShape", "C1.Xaml.C1TabItemShape");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_316_C1TabItem_TabShape);
          xamlMember.Setter = new Setter(set_316_C1TabItem_TabShape);
          break;

        // CanUserClose is a writable Boolean, accessors numbered 317.
        case "C1.Xaml.C1TabItem.CanUserClose":
          XamlUserType userType317 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "CanUserClose", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_317_C1TabItem_CanUserClose);
          xamlMember.Setter = new Setter(set_317_C1TabItem_CanUserClose);
          break;

        // IsSelectable on C1TabItem, accessors numbered 318.
        case "C1.Xaml.C1TabItem.IsSelectable":
          XamlUserType userType318 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "IsSelectable", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_318_C1TabItem_IsSelectable);
          xamlMember.Setter = new Setter(set_318_C1TabItem_IsSelectable);
          break;

        // CanUserPin is a writable Boolean, accessors numbered 319.
        case "C1.Xaml.C1TabItem.CanUserPin":
          XamlUserType userType319 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "CanUserPin", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_319_C1TabItem_CanUserPin);
          xamlMember.Setter = new Setter(set_319_C1TabItem_CanUserPin);
          break;

        // UnselectedContentMode uses a library enum of the same name. C1TabControl declares it
        // too.
        case "C1.Xaml.C1TabItem.UnselectedContentMode":
          XamlUserType userType320 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "UnselectedContentMode", "C1.Xaml.UnselectedContentMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_320_C1TabItem_UnselectedContentMode);
          xamlMember.Setter = new Setter(set_320_C1TabItem_UnselectedContentMode);
          break;

        // IsMouseOver on C1TabItem is read-only, accessors numbered 321.
        case "C1.Xaml.C1TabItem.IsMouseOver":
          XamlUserType userType321 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_321_C1TabItem_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // MouseOverBrush on C1TabItem, accessors numbered 322.
        case "C1.Xaml.C1TabItem.MouseOverBrush":
          XamlUserType userType322 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_322_C1TabItem_MouseOverBrush);
          xamlMember.Setter = new Setter(set_322_C1TabItem_MouseOverBrush);
          break;

        // PressedBrush on C1TabItem, accessors numbered 323.
        case "C1.Xaml.C1TabItem.PressedBrush":
          XamlUserType userType323 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_323_C1TabItem_PressedBrush);
          xamlMember.Setter = new Setter(set_323_C1TabItem_PressedBrush);
          break;

        // SelectedBackground on C1TabItem, accessors numbered 324.
        case "C1.Xaml.C1TabItem.SelectedBackground":
          XamlUserType userType324 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabItem");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_324_C1TabItem_SelectedBackground);
          xamlMember.Setter = new Setter(set_324_C1TabItem_SelectedBackground);
          break;

        // C1TabControl has the largest block of writable members among the tab types.
        // MouseOverBrush is numbered 325.
        case "C1.Xaml.C1TabControl.MouseOverBrush":
          XamlUserType userType325 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_325_C1TabControl_MouseOverBrush);
          xamlMember.Setter = new Setter(set_325_C1TabControl_MouseOverBrush);
          break;

        // PressedBrush on C1TabControl, accessors numbered 326.
        case "C1.Xaml.C1TabControl.PressedBrush":
          XamlUserType userType326 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_326_C1TabControl_PressedBrush);
          xamlMember.Setter = new Setter(set_326_C1TabControl_PressedBrush);
          break;

        // TabStripBackground is a writable Brush, accessors numbered 327.
        case "C1.Xaml.C1TabControl.TabStripBackground":
          XamlUserType userType327 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_327_C1TabControl_TabStripBackground);
          xamlMember.Setter = new Setter(set_327_C1TabControl_TabStripBackground);
          break;

        // TabStripForeground is a writable Brush, accessors numbered 328.
        case "C1.Xaml.C1TabControl.TabStripForeground":
          XamlUserType userType328 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_328_C1TabControl_TabStripForeground);
          xamlMember.Setter = new Setter(set_328_C1TabControl_TabStripForeground);
          break;

        // SelectedBackground on C1TabControl, accessors numbered 329.
        case "C1.Xaml.C1TabControl.SelectedBackground":
          XamlUserType userType329 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_329_C1TabControl_SelectedBackground);
          xamlMember.Setter = new Setter(set_329_C1TabControl_SelectedBackground);
          break;

        // TabStripOverlap is typed "Int32", an integer, not a Double.
        case "C1.Xaml.C1TabControl.TabStripOverlap":
          XamlUserType userType330 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripOverlap", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_330_C1TabControl_TabStripOverlap);
          xamlMember.Setter = new Setter(set_330_C1TabControl_TabStripOverlap);
          break;

        // TabStripPlacement on C1TabControl uses "C1.Xaml.Dock", accessors numbered 331.
        case "C1.Xaml.C1TabControl.TabStripPlacement":
          XamlUserType userType331 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripPlacement", "C1.Xaml.Dock");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_331_C1TabControl_TabStripPlacement);
          xamlMember.Setter = new Setter(set_331_C1TabControl_TabStripPlacement);
          break;

        // VisibleItems is read-only without the dependency flag, typed as the generic
        // ReadOnlyCollection over "Object" in backtick notation.
        case "C1.Xaml.C1TabControl.VisibleItems":
          XamlUserType userType332 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "VisibleItems", "System.Collections.ObjectModel.ReadOnlyCollection`1<Object>");
          xamlMember.Getter = new Getter(get_332_C1TabControl_VisibleItems);
          xamlMember.SetIsReadOnly();
          break;

        // SelectedItem on C1TabControl is a writable "Object", accessors numbered 333.
        case "C1.Xaml.C1TabControl.SelectedItem":
          XamlUserType userType333 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "SelectedItem", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_333_C1TabControl_SelectedItem);
          xamlMember.Setter = new Setter(set_333_C1TabControl_SelectedItem);
          break;

        // IsEnabled is registered for C1TabControl as its own writable Boolean dependency member,
        // with accessors numbered 334.
        case "C1.Xaml.C1TabControl.IsEnabled":
          XamlUserType userType334 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "IsEnabled", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_334_C1TabControl_IsEnabled);
          xamlMember.Setter = new Setter(set_334_C1TabControl_IsEnabled);
          break;

        // SelectedIndex on C1TabControl is a writable "Int32".
        case "C1.Xaml.C1TabControl.SelectedIndex":
          XamlUserType userType335 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "SelectedIndex", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_335_C1TabControl_SelectedIndex);
          xamlMember.Setter = new Setter(set_335_C1TabControl_SelectedIndex);
          break;

        // SelectedContent is a read-only dependency "Object", so only the getter is available
        // through this description.
        case "C1.Xaml.C1TabControl.SelectedContent":
          XamlUserType userType336 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "SelectedContent", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_336_C1TabControl_SelectedContent);
          xamlMember.SetIsReadOnly();
          break;

        // ContentTemplateSelector on C1TabControl, accessors numbered 337.
        case "C1.Xaml.C1TabControl.ContentTemplateSelector":
          XamlUserType userType337 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "ContentTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_337_C1TabControl_ContentTemplateSelector);
          xamlMember.Setter = new Setter(set_337_C1TabControl_ContentTemplateSelector);
          break;

        // ItemTemplateSelector on C1TabControl, accessors numbered 338.
        case "C1.Xaml.C1TabControl.ItemTemplateSelector":
          XamlUserType userType338 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "ItemTemplateSelector", "C1.Xaml.C1DataTemplateSelector");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_338_C1TabControl_ItemTemplateSelector);
          xamlMember.Setter = new Setter(set_338_C1TabControl_ItemTemplateSelector);
          break;

        // ShowSingleTab is a writable Boolean, accessors numbered 339.
        case "C1.Xaml.C1TabControl.ShowSingleTab":
          XamlUserType userType339 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "ShowSingleTab", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_339_C1TabControl_ShowSingleTab);
          xamlMember.Setter = new Setter(set_339_C1TabControl_ShowSingleTab);
          break;

        // TabStripOverlapDirection uses "C1.Xaml.C1TabPanelOverlapDirection".
        case "C1.Xaml.C1TabControl.TabStripOverlapDirection":
          XamlUserType userType340 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripOverlapDirection", "C1.Xaml.C1TabPanelOverlapDirection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_340_C1TabControl_TabStripOverlapDirection);
          xamlMember.Setter = new Setter(set_340_C1TabControl_TabStripOverlapDirection);
          break;

        // TabItemShape uses C1TabItemShape, accessors numbered 341.
        case "C1.Xaml.C1TabControl.TabItemShape":
          XamlUserType userType341 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabItemShape", "C1.Xaml.C1TabItemShape");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_341_C1TabControl_TabItemShape);
          xamlMember.Setter = new Setter(set_341_C1TabControl_TabItemShape);
          break;

        // TabItemClose uses "C1.Xaml.C1TabItemCloseOptions", accessors numbered 342.
        case "C1.Xaml.C1TabControl.TabItemClose":
          XamlUserType userType342 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabItemClose", "C1.Xaml.C1TabItemCloseOptions");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_342_C1TabControl_TabItemClose);
          xamlMember.Setter = new Setter(set_342_C1TabControl_TabItemClose);
          break;

        // ItemContainerStyle on C1TabControl, accessors numbered 343.
        case "C1.Xaml.C1TabControl.ItemContainerStyle":
          XamlUserType userType343 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "ItemContainerStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_343_C1TabControl_ItemContainerStyle);
          xamlMember.Setter = new Setter(set_343_C1TabControl_ItemContainerStyle);
          break;

        // TabStripMenuVisibility is a writable Visibility, accessors numbered 344.
        case "C1.Xaml.C1TabControl.TabStripMenuVisibility":
          XamlUserType userType344 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripMenuVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_344_C1TabControl_TabStripMenuVisibility);
          xamlMember.Setter = new Setter(set_344_C1TabControl_TabStripMenuVisibility);
          break;

        // CanUserReorder is a writable Boolean, accessors numbered 345.
        case "C1.Xaml.C1TabControl.CanUserReorder":
          XamlUserType userType345 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "CanUserReorder", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_345_C1TabControl_CanUserReorder);
          xamlMember.Setter = new Setter(set_345_C1TabControl_CanUserReorder);
          break;

        // UpdateSourceCollection is a writable Boolean, accessors numbered 346.
        case "C1.Xaml.C1TabControl.UpdateSourceCollection":
          XamlUserType userType346 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "UpdateSourceCollection", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_346_C1TabControl_UpdateSourceCollection);
          xamlMember.Setter = new Setter(set_346_C1TabControl_UpdateSourceCollection);
          break;

        // TabStripHorizontalAlignment uses the platform HorizontalAlignment enum.
        case "C1.Xaml.C1TabControl.TabStripHorizontalAlignment":
          XamlUserType userType347 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripHorizontalAlignment", "Windows.UI.Xaml.HorizontalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_347_C1TabControl_TabStripHorizontalAlignment);
          xamlMember.Setter = new Setter(set_347_C1TabControl_TabStripHorizontalAlignment);
          break;

        // TabStripVerticalAlignment uses the platform VerticalAlignment enum.
        case "C1.Xaml.C1TabControl.TabStripVerticalAlignment":
          XamlUserType userType348 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "TabStripVerticalAlignment", "Windows.UI.Xaml.VerticalAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_348_C1TabControl_TabStripVerticalAlignment);
          xamlMember.Setter = new Setter(set_348_C1TabControl_TabStripVerticalAlignment);
          break;

        // ContentTemplate on C1TabControl is a writable DataTemplate, accessors numbered 349.
        case "C1.Xaml.C1TabControl.ContentTemplate":
          XamlUserType userType349 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "ContentTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_349_C1TabControl_ContentTemplate);
          xamlMember.Setter = new Setter(set_349_C1TabControl_ContentTemplate);
          break;

        // UnselectedContentMode on C1TabControl, accessors numbered 350.
        case "C1.Xaml.C1TabControl.UnselectedContentMode":
          XamlUserType userType350 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "UnselectedContentMode", "C1.Xaml.UnselectedContentMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_350_C1TabControl_UnselectedContentMode);
          xamlMember.Setter = new Setter(set_350_C1TabControl_UnselectedContentMode);
          break;

        // IsMouseOver on C1TabControl is read-only, accessors numbered 351.
        case "C1.Xaml.C1TabControl.IsMouseOver":
          XamlUserType userType351 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabControl");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_351_C1TabControl_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // C1LinePanel.Orientation is writable, accessors numbered 352.
        case "C1.Xaml.C1LinePanel.Orientation":
          XamlUserType userType352 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1LinePanel");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_352_C1LinePanel_Orientation);
          xamlMember.Setter = new Setter(set_352_C1LinePanel_Orientation);
          break;

        // Reverse is a writable Boolean, accessors numbered 353.
        case "C1.Xaml.C1LinePanel.Reverse":
          XamlUserType userType353 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1LinePanel");
          xamlMember = new XamlMember(this, "Reverse", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_353_C1LinePanel_Reverse);
          xamlMember.Setter = new Setter(set_353_C1LinePanel_Reverse);
          break;

        // LineDefinitions is read-only without the dependency flag, typed
        // "C1.Xaml.LineDefinitionCollection", so the collection object is fetched, not replaced.
        case "C1.Xaml.C1LinePanel.LineDefinitions":
          XamlUserType userType354 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1LinePanel");
          xamlMember = new XamlMember(this, "LineDefinitions", "C1.Xaml.LineDefinitionCollection");
          xamlMember.Getter = new Getter(get_354_C1LinePanel_LineDefinitions);
          xamlMember.SetIsReadOnly();
          break;

        // LineDefinition.Length is a plain member typed Windows.UI.Xaml.GridLength. It has Getter
        // and Setter but neither the dependency nor the attachable flag.
        case "C1.Xaml.LineDefinition.Length":
          XamlUserType userType355 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.LineDefinition");
          xamlMember = new XamlMember(this, "Length", "Windows.UI.Xaml.GridLength");
          xamlMember.Getter = new Getter(get_355_LineDefinition_Length);
          xamlMember.Setter = new Setter(set_355_LineDefinition_Length);
          break;

        // C1TabPanel lists only Orientation, writable, accessors numbered 356.
        case "C1.Xaml.C1TabPanel.Orientation":
          XamlUserType userType356 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TabPanel");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_356_C1TabPanel_Orientation);
          xamlMember.Setter = new Setter(set_356_C1TabPanel_Orientation);
          break;

        // C1TreeView members are split into two runs in this switch, one here and one after
        // C1TreeViewItem. Since matching is by exact string, the position of a case has no effect
        // on lookup.
        case "C1.Xaml.C1TreeView.MouseOverBrush":
          XamlUserType userType357 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_357_C1TreeView_MouseOverBrush);
          xamlMember.Setter = new Setter(set_357_C1TreeView_MouseOverBrush);
          break;

        // SelectedBackground on C1TreeView, accessors numbered 358.
        case "C1.Xaml.C1TreeView.SelectedBackground":
          XamlUserType userType358 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_358_C1TreeView_SelectedBackground);
          xamlMember.Setter = new Setter(set_358_C1TreeView_SelectedBackground);
          break;

        // DragDropArrowMarker and DragDropLineMarker are read-only FrameworkElements without the
        // dependency flag.
        case "C1.Xaml.C1TreeView.DragDropArrowMarker":
          XamlUserType userType359 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "DragDropArrowMarker", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.Getter = new Getter(get_359_C1TreeView_DragDropArrowMarker);
          xamlMember.SetIsReadOnly();
          break;

        // DragDropLineMarker, read-only, accessors numbered 360.
        case "C1.Xaml.C1TreeView.DragDropLineMarker":
          XamlUserType userType360 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "DragDropLineMarker", "Windows.UI.Xaml.FrameworkElement");
          xamlMember.Getter = new Getter(get_360_C1TreeView_DragDropLineMarker);
          xamlMember.SetIsReadOnly();
          break;

        // DropAction uses the library enum "C1.Xaml.DropAction".
        case "C1.Xaml.C1TreeView.DropAction":
          XamlUserType userType361 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "DropAction", "C1.Xaml.DropAction");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_361_C1TreeView_DropAction);
          xamlMember.Setter = new Setter(set_361_C1TreeView_DropAction);
          break;

        // AutoSearchResetDelay is typed "Int32", accessors numbered 362.
        case "C1.Xaml.C1TreeView.AutoSearchResetDelay":
          XamlUserType userType362 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "AutoSearchResetDelay", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_362_C1TreeView_AutoSearchResetDelay);
          xamlMember.Setter = new Setter(set_362_C1TreeView_AutoSearchResetDelay);
          break;

        // SelectedItem on C1TreeView is a read-only dependency member typed
        // "C1.Xaml.C1TreeViewItem". Unlike C1ListBox.SelectedItem, it has no Setter.
        case "C1.Xaml.C1TreeView.SelectedItem":
          XamlUserType userType363 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "SelectedItem", "C1.Xaml.C1TreeViewItem");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_363_C1TreeView_SelectedItem);
          xamlMember.SetIsReadOnly();
          break;

        // AllowDragDrop is a writable Boolean, accessors numbered 364.
        case "C1.Xaml.C1TreeView.AllowDragDrop":
          XamlUserType userType364 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "AllowDragDrop", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_364_C1TreeView_AllowDragDrop);
          xamlMember.Setter = new Setter(set_364_C1TreeView_AllowDragDrop);
          break;

        // AutoSearch is a writable Boolean, separate from AutoSearchResetDelay.
        case "C1.Xaml.C1TreeView.AutoSearch":
          XamlUserType userType365 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "AutoSearch", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_365_C1TreeView_AutoSearch);
          xamlMember.Setter = new Setter(set_365_C1TreeView_AutoSearch);
          break;

        // KeyboardNavigation is a writable Boolean, accessors numbered 366.
        case "C1.Xaml.C1TreeView.KeyboardNavigation":
          XamlUserType userType366 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "KeyboardNavigation", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_366_C1TreeView_KeyboardNavigation);
          xamlMember.Setter = new Setter(set_366_C1TreeView_KeyboardNavigation);
          break;

        // SelectionMode on C1TreeView uses C1SelectionMode, accessors numbered 367.
        case "C1.Xaml.C1TreeView.SelectionMode":
          XamlUserType userType367 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "SelectionMode", "C1.Xaml.C1SelectionMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_367_C1TreeView_SelectionMode);
          xamlMember.Setter = new Setter(set_367_C1TreeView_SelectionMode);
          break;

        // SelectedItems is read-only and typed as the generic IList of C1TreeViewItem, written
        // "System.Collections.Generic.IList`1<C1.Xaml.C1TreeViewItem>".
        case "C1.Xaml.C1TreeView.SelectedItems":
          XamlUserType userType368 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "SelectedItems", "System.Collections.Generic.IList`1<C1.Xaml.C1TreeViewItem>");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_368_C1TreeView_SelectedItems);
          xamlMember.SetIsReadOnly();
          break;

        // C1TreeViewItem starts with ten read-only navigation members without the dependency flag.
        // TreeView returns the owning "C1.Xaml.C1TreeView".
        case "C1.Xaml.C1TreeViewItem.TreeView":
          XamlUserType userType369 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "TreeView", "C1.Xaml.C1TreeView");
          xamlMember.Getter = new Getter(get_369_C1TreeViewItem_TreeView);
          xamlMember.SetIsReadOnly();
          break;

        // ParentItem on C1TreeViewItem is typed C1TreeViewItem, accessors numbered 370.
        case "C1.Xaml.C1TreeViewItem.ParentItem":
          XamlUserType userType370 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "ParentItem", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_370_C1TreeViewItem_ParentItem);
          xamlMember.SetIsReadOnly();
          break;

        // Parent is listed separately from ParentItem with the same type but its own accessor,
        // 371.
        case "C1.Xaml.C1TreeViewItem.Parent":
          XamlUserType userType371 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "Parent", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_371_C1TreeViewItem_Parent);
          xamlMember.SetIsReadOnly();
          break;

        // Index on C1TreeViewItem, read-only "Int32", accessors numbered 372.
        case "C1.Xaml.C1TreeViewItem.Index":
          XamlUserType userType372 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "Index", "Int32");
          xamlMember.Getter = new Getter(get_372_C1TreeViewItem_Index);
          xamlMember.SetIsReadOnly();
          break;

        // NextNode, read-only C1TreeViewItem, accessors numbered 373.
        case "C1.Xaml.C1TreeViewItem.NextNode":
          XamlUserType userType373 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "NextNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_373_C1TreeViewItem_NextNode);
          xamlMember.SetIsReadOnly();
          break;

        // NextVisibleNode has its own accessor, 374, distinct from NextNode.
        case "C1.Xaml.C1TreeViewItem.NextVisibleNode":
          XamlUserType userType374 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "NextVisibleNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_374_C1TreeViewItem_NextVisibleNode);
          xamlMember.SetIsReadOnly();
          break;

        // PrevNode, read-only, accessors numbered 375.
        case "C1.Xaml.C1TreeViewItem.PrevNode":
          XamlUserType userType375 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "PrevNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_375_C1TreeViewItem_PrevNode);
          xamlMember.SetIsReadOnly();
          break;

        // PrevVisibleNode, read-only, accessors numbered 376.
        case "C1.Xaml.C1TreeViewItem.PrevVisibleNode":
          XamlUserType userType376 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "PrevVisibleNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_376_C1TreeViewItem_PrevVisibleNode);
          xamlMember.SetIsReadOnly();
          break;

        // FirstNode, read-only, accessors numbered 377.
        case "C1.Xaml.C1TreeViewItem.FirstNode":
          XamlUserType userType377 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "FirstNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_377_C1TreeViewItem_FirstNode);
          xamlMember.SetIsReadOnly();
          break;

        // LastNode, read-only, accessors numbered 378, ends the navigation run.
        case "C1.Xaml.C1TreeViewItem.LastNode":
          XamlUserType userType378 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "LastNode", "C1.Xaml.C1TreeViewItem");
          xamlMember.Getter = new Getter(get_378_C1TreeViewItem_LastNode);
          xamlMember.SetIsReadOnly();
          break;

        // TextAlignment on C1TreeViewItem, accessors numbered 379.
        case "C1.Xaml.C1TreeViewItem.TextAlignment":
          XamlUserType userType379 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_379_C1TreeViewItem_TextAlignment);
          xamlMember.Setter = new Setter(set_379_C1TreeViewItem_TextAlignment);
          break;

        // TextWrapping on C1TreeViewItem, accessors numbered 380.
        case "C1.Xaml.C1TreeViewItem.TextWrapping":
          XamlUserType userType380 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "TextWrapping", "Windows.UI.Xaml.TextWrapping");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_380_C1TreeViewItem_TextWrapping);
          xamlMember.Setter = new Setter(set_380_C1TreeViewItem_TextWrapping);
          break;

        // IsSelected on C1TreeViewItem is writable here, while C1TreeView's SelectedItem is
        // read-only.
        case "C1.Xaml.C1TreeViewItem.IsSelected":
          XamlUserType userType381 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "IsSelected", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_381_C1TreeViewItem_IsSelected);
          xamlMember.Setter = new Setter(set_381_C1TreeViewItem_IsSelected);
          break;

        // IsExpanded is a writable Boolean, accessors numbered 382.
        case "C1.Xaml.C1TreeViewItem.IsExpanded":
          XamlUserType userType382 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_382_C1TreeViewItem_IsExpanded);
          xamlMember.Setter = new Setter(set_382_C1TreeViewItem_IsExpanded);
          break;

        // EditTemplate on C1TreeViewItem is a DataTemplate. C1TreeView declares its own, numbered
        // 393.
        case "C1.Xaml.C1TreeViewItem.EditTemplate":
          XamlUserType userType383 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "EditTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_383_C1TreeViewItem_EditTemplate);
          xamlMember.Setter = new Setter(set_383_C1TreeViewItem_EditTemplate);
          break;

        // LineThickness on C1TreeViewItem is a "Double". C1TreeView and C1TreeViewLinePanel
        // declare it too.
        case "C1.Xaml.C1TreeViewItem.LineThickness":
          XamlUserType userType384 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "LineThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_384_C1TreeViewItem_LineThickness);
          xamlMember.Setter = new Setter(set_384_C1TreeViewItem_LineThickness);
          break;

        // LineStroke on C1TreeViewItem is a Brush, accessors numbered 385.
        case "C1.Xaml.C1TreeViewItem.LineStroke":
          XamlUserType userType385 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "LineStroke", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_385_C1TreeViewItem_LineStroke);
          xamlMember.Setter = new Setter(set_385_C1TreeViewItem_LineStroke);
          break;

        // LineDashArray uses Windows.UI.Xaml.Media.DoubleCollection, writable.
        case "C1.Xaml.C1TreeViewItem.LineDashArray":
          XamlUserType userType386 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "LineDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_386_C1TreeViewItem_LineDashArray);
          xamlMember.Setter = new Setter(set_386_C1TreeViewItem_LineDashArray);
          break;

        // MouseOverBrush on C1TreeViewItem, accessors numbered 387.
        case "C1.Xaml.C1TreeViewItem.MouseOverBrush":
          XamlUserType userType387 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_387_C1TreeViewItem_MouseOverBrush);
          xamlMember.Setter = new Setter(set_387_C1TreeViewItem_MouseOverBrush);
          break;

        // SelectedBackground on C1TreeViewItem, accessors numbered 388.
        case "C1.Xaml.C1TreeViewItem.SelectedBackground":
          XamlUserType userType388 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewItem");
          xamlMember = new XamlMember(this, "SelectedBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_388_C1TreeViewItem_SelectedBackground);
          xamlMember.Setter = new Setter(set_388_C1TreeViewItem_SelectedBackground);
          break;

        // This second run of C1TreeView members resumes with ExpandOnClick, a writable Boolean,
        // accessors numbered 389.
        case "C1.Xaml.C1TreeView.ExpandOnClick":
          XamlUserType userType389 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "ExpandOnClick", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_389_C1TreeView_ExpandOnClick);
          xamlMember.Setter = new Setter(set_389_C1TreeView_ExpandOnClick);
          break;

        // ExpandMode uses the library enum "C1.Xaml.ExpandMode".
        case "C1.Xaml.C1TreeView.ExpandMode":
          XamlUserType userType390 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "ExpandMode", "C1.Xaml.ExpandMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_390_C1TreeView_ExpandMode);
          xamlMember.Setter = new Setter(set_390_C1TreeView_ExpandMode);
          break;

        // ScrollBarStyle on C1TreeView is an instance Style, not attachable.
        case "C1.Xaml.C1TreeView.ScrollBarStyle":
          XamlUserType userType391 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "ScrollBarStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_391_C1TreeView_ScrollBarStyle);
          xamlMember.Setter = new Setter(set_391_C1TreeView_ScrollBarStyle);
          break;

        // AutoScrollMode uses "C1.Xaml.AutoScrollMode", accessors numbered 392.
        case "C1.Xaml.C1TreeView.AutoScrollMode":
          XamlUserType userType392 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "AutoScrollMode", "C1.Xaml.AutoScrollMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_392_C1TreeView_AutoScrollMode);
          xamlMember.Setter = new Setter(set_392_C1TreeView_AutoScrollMode);
          break;

        // EditTemplate on C1TreeView, accessors numbered 393.
        case "C1.Xaml.C1TreeView.EditTemplate":
          XamlUserType userType393 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "EditTemplate", "Windows.UI.Xaml.DataTemplate");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_393_C1TreeView_EditTemplate);
          xamlMember.Setter = new Setter(set_393_C1TreeView_EditTemplate);
          break;

        // LineThickness on C1TreeView, accessors numbered 394.
        case "C1.Xaml.C1TreeView.LineThickness":
          XamlUserType userType394 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "LineThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_394_C1TreeView_LineThickness);
          xamlMember.Setter = new Setter(set_394_C1TreeView_LineThickness);
          break;

        // LineStroke on C1TreeView, accessors numbered 395.
        case "C1.Xaml.C1TreeView.LineStroke":
          XamlUserType userType395 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "LineStroke", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_395_C1TreeView_LineStroke);
          xamlMember.Setter = new Setter(set_395_C1TreeView_LineStroke);
          break;

        // ShowLines is a writable Boolean, accessors numbered 396.
        case "C1.Xaml.C1TreeView.ShowLines":
          XamlUserType userType396 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "ShowLines", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_396_C1TreeView_ShowLines);
          xamlMember.Setter = new Setter(set_396_C1TreeView_ShowLines);
          break;

        // LineDashArray on C1TreeView, a DoubleCollection, accessors numbered 397.
        case "C1.Xaml.C1TreeView.LineDashArray":
          XamlUserType userType397 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "LineDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_397_C1TreeView_LineDashArray);
          xamlMember.Setter = new Setter(set_397_C1TreeView_LineDashArray);
          break;

        // FocusCuesVisibility on C1TreeView, accessors numbered 398.
        case "C1.Xaml.C1TreeView.FocusCuesVisibility":
          XamlUserType userType398 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_398_C1TreeView_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_398_C1TreeView_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1TreeView, accessors numbered 399.
        case "C1.Xaml.C1TreeView.DisabledCuesVisibility":
          XamlUserType userType399 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_399_C1TreeView_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_399_C1TreeView_DisabledCuesVisibility);
          break;

        // IsFocused on C1TreeView is read-only, accessors numbered 400.
        case "C1.Xaml.C1TreeView.IsFocused":
          XamlUserType userType400 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_400_C1TreeView_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // ValidationDecoratorStyle on C1TreeView, accessors numbered 401.
        case "C1.Xaml.C1TreeView.ValidationDecoratorStyle":
          XamlUserType userType401 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeView");
          xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_401_C1TreeView_ValidationDecoratorStyle);
          xamlMember.Setter = new Setter(set_401_C1TreeView_ValidationDecoratorStyle);
          break;

        // C1TreeViewLine declares Stroke, StrokeThickness, StrokeDashArray and Data. Stroke is a
        // writable Brush.
        case "C1.Xaml.C1TreeViewLine.Stroke":
          XamlUserType userType402 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLine");
          xamlMember = new XamlMember(this, "Stroke", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_402_C1TreeViewLine_Stroke);
          xamlMember.Setter = new Setter(set_402_C1TreeViewLine_Stroke);
          break;

        // StrokeThickness on C1TreeViewLine, accessors numbered 403.
        case "C1.Xaml.C1TreeViewLine.StrokeThickness":
          XamlUserType userType403 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLine");
          xamlMember = new XamlMember(this, "StrokeThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_403_C1TreeViewLine_StrokeThickness);
          xamlMember.Setter = new Setter(set_403_C1TreeViewLine_StrokeThickness);
          break;

        // StrokeDashArray uses DoubleCollection, accessors numbered 404.
        case "C1.Xaml.C1TreeViewLine.StrokeDashArray":
          XamlUserType userType404 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLine");
          xamlMember = new XamlMember(this, "StrokeDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_404_C1TreeViewLine_StrokeDashArray);
          xamlMember.Setter = new Setter(set_404_C1TreeViewLine_StrokeDashArray);
          break;

        // Data here is a Windows.UI.Xaml.Media.Geometry, unlike the "String" Data of C1PathIcon.
        case "C1.Xaml.C1TreeViewLine.Data":
          XamlUserType userType405 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLine");
          xamlMember = new XamlMember(this, "Data", "Windows.UI.Xaml.Media.Geometry");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_405_C1TreeViewLine_Data);
          xamlMember.Setter = new Setter(set_405_C1TreeViewLine_Data);
          break;

        // C1TreeViewLinePanel declares LineStroke, LineThickness, LineDashArray and LineStyle.
        // LineStroke is numbered 406.
        case "C1.Xaml.C1TreeViewLinePanel.LineStroke":
          XamlUserType userType406 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLinePanel");
          xamlMember = new XamlMember(this, "LineStroke", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_406_C1TreeViewLinePanel_LineStroke);
          xamlMember.Setter = new Setter(set_406_C1TreeViewLinePanel_LineStroke);
          break;

        // LineThickness on C1TreeViewLinePanel, accessors numbered 407.
        case "C1.Xaml.C1TreeViewLinePanel.LineThickness":
          XamlUserType userType407 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLinePanel");
          xamlMember = new XamlMember(this, "LineThickness", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_407_C1TreeViewLinePanel_LineThickness);
          xamlMember.Setter = new Setter(set_407_C1TreeViewLinePanel_LineThickness);
          break;

        // LineDashArray on C1TreeViewLinePanel, accessors numbered 408.
        case "C1.Xaml.C1TreeViewLinePanel.LineDashArray":
          XamlUserType userType408 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLinePanel");
          xamlMember = new XamlMember(this, "LineDashArray", "Windows.UI.Xaml.Media.DoubleCollection");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_408_C1TreeViewLinePanel_LineDashArray);
          xamlMember.Setter = new Setter(set_408_C1TreeViewLinePanel_LineDashArray);
          break;

        // LineStyle is a writable Style, accessors numbered 409.
        case "C1.Xaml.C1TreeViewLinePanel.LineStyle":
          XamlUserType userType409 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TreeViewLinePanel");
          xamlMember = new XamlMember(this, "LineStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_409_C1TreeViewLinePanel_LineStyle);
          xamlMember.Setter = new Setter(set_409_C1TreeViewLinePanel_LineStyle);
          break;

        // C1NumericBox has the longest single-type block in this switch. ButtonBackground is an
        // instance Brush here, not the attachable one on ClearStyleExtensions.
        case "C1.Xaml.C1NumericBox.ButtonBackground":
          XamlUserType userType410 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "ButtonBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_410_C1NumericBox_ButtonBackground);
          xamlMember.Setter = new Setter(set_410_C1NumericBox_ButtonBackground);
          break;

        // ButtonForeground on C1NumericBox, accessors numbered 411.
        case "C1.Xaml.C1NumericBox.ButtonForeground":
          XamlUserType userType411 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "ButtonForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_411_C1NumericBox_ButtonForeground);
          xamlMember.Setter = new Setter(set_411_C1NumericBox_ButtonForeground);
          break;

        // MouseOverBrush on C1NumericBox, accessors numbered 412.
        case "C1.Xaml.C1NumericBox.MouseOverBrush":
          XamlUserType userType412 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_412_C1NumericBox_MouseOverBrush);
          xamlMember.Setter = new Setter(set_412_C1NumericBox_MouseOverBrush);
          break;

        // PressedBrush on C1NumericBox, accessors numbered 413.
        case "C1.Xaml.C1NumericBox.PressedBrush":
          XamlUserType userType413 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "PressedBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_413_C1NumericBox_PressedBrush);
          xamlMember.Setter = new Setter(set_413_C1NumericBox_PressedBrush);
          break;

        // FocusBrush on C1NumericBox, accessors numbered 414.
        case "C1.Xaml.C1NumericBox.FocusBrush":
          XamlUserType userType414 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_414_C1NumericBox_FocusBrush);
          xamlMember.Setter = new Setter(set_414_C1NumericBox_FocusBrush);
          break;

        // TextAlignment on C1NumericBox, accessors numbered 415.
        case "C1.Xaml.C1NumericBox.TextAlignment":
          XamlUserType userType415 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "TextAlignment", "Windows.UI.Xaml.TextAlignment");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_415_C1NumericBox_TextAlignment);
          xamlMember.Setter = new Setter(set_415_C1NumericBox_TextAlignment);
          break;

        // Interval on C1NumericBox is an "Int32", accessors numbered 416.
        case "C1.Xaml.C1NumericBox.Interval":
          XamlUserType userType416 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Interval", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_416_C1NumericBox_Interval);
          xamlMember.Setter = new Setter(set_416_C1NumericBox_Interval);
          break;

        // Delay on C1NumericBox is an "Int32", accessors numbered 417.
        case "C1.Xaml.C1NumericBox.Delay":
          XamlUserType userType417 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Delay", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_417_C1NumericBox_Delay);
          xamlMember.Setter = new Setter(set_417_C1NumericBox_Delay);
          break;

        // CornerRadius on C1NumericBox uses the platform struct, accessors numbered 418.
        case "C1.Xaml.C1NumericBox.CornerRadius":
          XamlUserType userType418 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_418_C1NumericBox_CornerRadius);
          xamlMember.Setter = new Setter(set_418_C1NumericBox_CornerRadius);
          break;

        // Culture is typed "System.Globalization.CultureInfo" and writable, so a culture object,
        // not a culture name string, fits the declared type.
        case "C1.Xaml.C1NumericBox.Culture":
          XamlUserType userType419 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Culture", "System.Globalization.CultureInfo");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_419_C1NumericBox_Culture);
          xamlMember.Setter = new Setter(set_419_C1NumericBox_Culture);
          break;

        // Format is a writable "String", accessors numbered 420.
        case "C1.Xaml.C1NumericBox.Format":
          XamlUserType userType420 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Format", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_420_C1NumericBox_Format);
          xamlMember.Setter = new Setter(set_420_C1NumericBox_Format);
          break;

        // Maximum on C1NumericBox is a "Double". This description sets no relation to Minimum.
        case "C1.Xaml.C1NumericBox.Maximum":
          XamlUserType userType421 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Maximum", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_421_C1NumericBox_Maximum);
          xamlMember.Setter = new Setter(set_421_C1NumericBox_Maximum);
          break;

        // Minimum on C1NumericBox, accessors numbered 422.
        case "C1.Xaml.C1NumericBox.Minimum":
          XamlUserType userType422 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Minimum", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_422_C1NumericBox_Minimum);
          xamlMember.Setter = new Setter(set_422_C1NumericBox_Minimum);
          break;

        // Increment is a writable "Double", accessors numbered 423.
        case "C1.Xaml.C1NumericBox.Increment":
          XamlUserType userType423 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Increment", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_423_C1NumericBox_Increment);
          xamlMember.Setter = new Setter(set_423_C1NumericBox_Increment);
          break;

        // Value is declared "Double", not a nullable type, even though AllowNull exists on this
        // control. Contrast C1DateTimeSelector.SelectedDate, which is declared with a Nullable
        // type.
        case "C1.Xaml.C1NumericBox.Value":
          XamlUserType userType424 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Value", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_424_C1NumericBox_Value);
          xamlMember.Setter = new Setter(set_424_C1NumericBox_Value);
          break;

        // ShowButtons is a writable Boolean, accessors numbered 425.
        case "C1.Xaml.C1NumericBox.ShowButtons":
          XamlUserType userType425 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "ShowButtons", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_425_C1NumericBox_ShowButtons);
          xamlMember.Setter = new Setter(set_425_C1NumericBox_ShowButtons);
          break;

        // A member named IsReadOnly is itself writable here: it has a Setter and no SetIsReadOnly
        // call. A member's name does not drive its flags; only the calls in its case do.
        case "C1.Xaml.C1NumericBox.IsReadOnly":
          XamlUserType userType426 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "IsReadOnly", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_426_C1NumericBox_IsReadOnly);
          xamlMember.Setter = new Setter(set_426_C1NumericBox_IsReadOnly);
          break;

        // SelectionStart is a writable "Int32", accessors numbered 427.
        case "C1.Xaml.C1NumericBox.SelectionStart":
          XamlUserType userType427 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "SelectionStart", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_427_C1NumericBox_SelectionStart);
          xamlMember.Setter = new Setter(set_427_C1NumericBox_SelectionStart);
          break;

        // SelectionLength is a writable "Int32", accessors numbered 428.
        case "C1.Xaml.C1NumericBox.SelectionLength":
          XamlUserType userType428 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "SelectionLength", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_428_C1NumericBox_SelectionLength);
          xamlMember.Setter = new Setter(set_428_C1NumericBox_SelectionLength);
          break;

        // AllowNull on C1NumericBox, accessors numbered 429.
        case "C1.Xaml.C1NumericBox.AllowNull":
          XamlUserType userType429 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "AllowNull", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_429_C1NumericBox_AllowNull);
          xamlMember.Setter = new Setter(set_429_C1NumericBox_AllowNull);
          break;

        // InputScope uses Windows.UI.Xaml.Input.InputScope.
        case "C1.Xaml.C1NumericBox.InputScope":
          XamlUserType userType430 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "InputScope", "Windows.UI.Xaml.Input.InputScope");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_430_C1NumericBox_InputScope);
          xamlMember.Setter = new Setter(set_430_C1NumericBox_InputScope);
          break;

        // Watermark on C1NumericBox is an "Object". C1TextBoxBase declares a Watermark of the same
        // type.
        case "C1.Xaml.C1NumericBox.Watermark":
          XamlUserType userType431 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "Watermark", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_431_C1NumericBox_Watermark);
          xamlMember.Setter = new Setter(set_431_C1NumericBox_Watermark);
          break;

        // HandleUpDownKeys is a writable Boolean, accessors numbered 432.
        case "C1.Xaml.C1NumericBox.HandleUpDownKeys":
          XamlUserType userType432 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "HandleUpDownKeys", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_432_C1NumericBox_HandleUpDownKeys);
          xamlMember.Setter = new Setter(set_432_C1NumericBox_HandleUpDownKeys);
          break;

        // RangeValidationMode uses a library enum of the same name.
        case "C1.Xaml.C1NumericBox.RangeValidationMode":
          XamlUserType userType433 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "RangeValidationMode", "C1.Xaml.RangeValidationMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_433_C1NumericBox_RangeValidationMode);
          xamlMember.Setter = new Setter(set_433_C1NumericBox_RangeValidationMode);
          break;

        // SelectOnFocus uses "C1.Xaml.SelectOnFocusCondition". C1TextBoxBase uses the same type
        // text.
        case "C1.Xaml.C1NumericBox.SelectOnFocus":
          XamlUserType userType434 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "SelectOnFocus", "C1.Xaml.SelectOnFocusCondition");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_434_C1NumericBox_SelectOnFocus);
          xamlMember.Setter = new Setter(set_434_C1NumericBox_SelectOnFocus);
          break;

        // FocusCuesVisibility on C1NumericBox, accessors numbered 435.
        case "C1.Xaml.C1NumericBox.FocusCuesVisibility":
          XamlUserType userType435 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_435_C1NumericBox_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_435_C1NumericBox_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1NumericBox, accessors numbered 436.
        case "C1.Xaml.C1NumericBox.DisabledCuesVisibility":
          XamlUserType userType436 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_436_C1NumericBox_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_436_C1NumericBox_DisabledCuesVisibility);
          break;

        // IsMouseOver on C1NumericBox is read-only, accessors numbered 437.
        case "C1.Xaml.C1NumericBox.IsMouseOver":
          XamlUserType userType437 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_437_C1NumericBox_IsMouseOver);
          xamlMember.SetIsReadOnly();
          break;

        // IsFocused on C1NumericBox is read-only, accessors numbered 438.
        case "C1.Xaml.C1NumericBox.IsFocused":
          XamlUserType userType438 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_438_C1NumericBox_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // ValidationDecoratorStyle on C1NumericBox, accessors numbered 439.
        case "C1.Xaml.C1NumericBox.ValidationDecoratorStyle":
          XamlUserType userType439 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_439_C1NumericBox_ValidationDecoratorStyle);
          xamlMember.Setter = new Setter(set_439_C1NumericBox_ValidationDecoratorStyle);
          break;

        // SelectionBackground is a writable Brush, accessors numbered 440.
        case "C1.Xaml.C1NumericBox.SelectionBackground":
          XamlUserType userType440 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "SelectionBackground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_440_C1NumericBox_SelectionBackground);
          xamlMember.Setter = new Setter(set_440_C1NumericBox_SelectionBackground);
          break;

        // SelectionForeground is a writable Brush, accessors numbered 441.
        case "C1.Xaml.C1NumericBox.SelectionForeground":
          XamlUserType userType441 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "SelectionForeground", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_441_C1NumericBox_SelectionForeground);
          xamlMember.Setter = new Setter(set_441_C1NumericBox_SelectionForeground);
          break;

        // CaretBrush on C1NumericBox is an instance member, accessors numbered 442.
        case "C1.Xaml.C1NumericBox.CaretBrush":
          XamlUserType userType442 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1NumericBox");
          xamlMember = new XamlMember(this, "CaretBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_442_C1NumericBox_CaretBrush);
          xamlMember.Setter = new Setter(set_442_C1NumericBox_CaretBrush);
          break;

        // C1TextBoxBase declares a short set of text-box members. MouseOverBrush is numbered 443.
        case "C1.Xaml.C1TextBoxBase.MouseOverBrush":
          XamlUserType userType443 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "MouseOverBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_443_C1TextBoxBase_MouseOverBrush);
          xamlMember.Setter = new Setter(set_443_C1TextBoxBase_MouseOverBrush);
          break;

        // Watermark on C1TextBoxBase, accessors numbered 444.
        case "C1.Xaml.C1TextBoxBase.Watermark":
          XamlUserType userType444 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "Watermark", "Object");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_444_C1TextBoxBase_Watermark);
          xamlMember.Setter = new Setter(set_444_C1TextBoxBase_Watermark);
          break;

        // FocusCuesVisibility on C1TextBoxBase, accessors numbered 445.
        case "C1.Xaml.C1TextBoxBase.FocusCuesVisibility":
          XamlUserType userType445 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "FocusCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_445_C1TextBoxBase_FocusCuesVisibility);
          xamlMember.Setter = new Setter(set_445_C1TextBoxBase_FocusCuesVisibility);
          break;

        // DisabledCuesVisibility on C1TextBoxBase, accessors numbered 446.
        case "C1.Xaml.C1TextBoxBase.DisabledCuesVisibility":
          XamlUserType userType446 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "DisabledCuesVisibility", "Windows.UI.Xaml.Visibility");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_446_C1TextBoxBase_DisabledCuesVisibility);
          xamlMember.Setter = new Setter(set_446_C1TextBoxBase_DisabledCuesVisibility);
          break;

        // C1Text is a writable "String" dependency member, listed under its own name.
        case "C1.Xaml.C1TextBoxBase.C1Text":
          XamlUserType userType447 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "C1Text", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_447_C1TextBoxBase_C1Text);
          xamlMember.Setter = new Setter(set_447_C1TextBoxBase_C1Text);
          break;

        // IsWatermarked is read-only without the dependency flag, accessors numbered 448.
        case "C1.Xaml.C1TextBoxBase.IsWatermarked":
          XamlUserType userType448 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "IsWatermarked", "Boolean");
          xamlMember.Getter = new Getter(get_448_C1TextBoxBase_IsWatermarked);
          xamlMember.SetIsReadOnly();
          break;

        // IsFocused on C1TextBoxBase is a read-only dependency member, accessors numbered 449.
        case "C1.Xaml.C1TextBoxBase.IsFocused":
          XamlUserType userType449 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "IsFocused", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_449_C1TextBoxBase_IsFocused);
          xamlMember.SetIsReadOnly();
          break;

        // CornerRadius on C1TextBoxBase uses the platform struct, accessors numbered 450.
        case "C1.Xaml.C1TextBoxBase.CornerRadius":
          XamlUserType userType450 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "CornerRadius", "Windows.UI.Xaml.CornerRadius");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_450_C1TextBoxBase_CornerRadius);
          xamlMember.Setter = new Setter(set_450_C1TextBoxBase_CornerRadius);
          break;

        // SelectOnFocus on C1TextBoxBase, accessors numbered 451.
        case "C1.Xaml.C1TextBoxBase.SelectOnFocus":
          XamlUserType userType451 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "SelectOnFocus", "C1.Xaml.SelectOnFocusCondition");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_451_C1TextBoxBase_SelectOnFocus);
          xamlMember.Setter = new Setter(set_451_C1TextBoxBase_SelectOnFocus);
          break;

        // ValidationDecoratorStyle on C1TextBoxBase, accessors numbered 452.
        case "C1.Xaml.C1TextBoxBase.ValidationDecoratorStyle":
          XamlUserType userType452 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "ValidationDecoratorStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_452_C1TextBoxBase_ValidationDecoratorStyle);
          xamlMember.Setter = new Setter(set_452_C1TextBoxBase_ValidationDecoratorStyle);
          break;

        // FocusBrush on C1TextBoxBase, accessors numbered 453.
        case "C1.Xaml.C1TextBoxBase.FocusBrush":
          XamlUserType userType453 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TextBoxBase");
          xamlMember = new XamlMember(this, "FocusBrush", "Windows.UI.Xaml.Media.Brush");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_453_C1TextBoxBase_FocusBrush);
          xamlMember.Setter = new Setter(set_453_C1TextBoxBase_FocusBrush);
          break;

        // VisibilityConverter.Opposite is a plain writable Boolean with no dependency flag. Its
        // declaring type is a converter rather than a control.
        case "C1.Xaml.VisibilityConverter.Opposite":
          XamlUserType userType454 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.VisibilityConverter");
          xamlMember = new XamlMember(this, "Opposite", "Boolean");
          xamlMember.Getter = new Getter(get_454_VisibilityConverter_Opposite);
          xamlMember.Setter = new Setter(set_454_VisibilityConverter_Opposite);
          break;

        // The four Windows.UI.Color cases show that this switch describes members of a platform
        // struct as well as library types. Each is a plain "Byte" member with Getter and Setter
        // and no dependency flag, resolved through the key "Windows.UI.Color".
        case "Windows.UI.Color.A":
          XamlUserType userType455 = (XamlUserType)this.GetXamlTypeByName("Windows.UI.Color");
          xamlMember = new XamlMember(this, "A", "Byte");
          xamlMember.Getter = new Getter(get_455_Color_A);
          xamlMember.Setter = new Setter(set_455_Color_A);
          break;

        // Second of the four Color members, a "Byte" with accessors numbered 456.
        case "Windows.UI.Color.B":
          XamlUserType userType456 = (XamlUserType)this.GetXamlTypeByName("Windows.UI.Color");
          xamlMember = new XamlMember(this, "B", "Byte");
          xamlMember.Getter = new Getter(get_456_Color_B);
          xamlMember.Setter = new Setter(set_456_Color_B);
          break;

        // Third Color member, a "Byte" with accessors numbered 457.
        case "Windows.UI.Color.G":
          XamlUserType userType457 = (XamlUserType)this.GetXamlTypeByName("Windows.UI.Color");
          xamlMember = new XamlMember(this, "G", "Byte");
          xamlMember.Getter = new Getter(get_457_Color_G);
          xamlMember.Setter = new Setter(set_457_Color_G);
          break;

        // Fourth Color member, a "Byte" with accessors numbered 458.
        case "Windows.UI.Color.R":
          XamlUserType userType458 = (XamlUserType)this.GetXamlTypeByName("Windows.UI.Color");
          xamlMember = new XamlMember(this, "R", "Byte");
          xamlMember.Getter = new Getter(get_458_Color_R);
          xamlMember.Setter = new Setter(set_458_Color_R);
          break;

        // SelectedDate on C1DateSelector is declared "System.DateTime", not nullable, unlike the
        // same-named member on C1DateTimeSelector.
        case "C1.Xaml.C1DateSelector.SelectedDate":
          XamlUserType userType459 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateSelector");
          xamlMember = new XamlMember(this, "SelectedDate", "System.DateTime");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_459_C1DateSelector_SelectedDate);
          xamlMember.Setter = new Setter(set_459_C1DateSelector_SelectedDate);
          break;

        // IsTabStop on C1DateSelector is registered as the selector's own writable Boolean,
        // accessors numbered 460.
        case "C1.Xaml.C1DateSelector.IsTabStop":
          XamlUserType userType460 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateSelector");
          xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_460_C1DateSelector_IsTabStop);
          xamlMember.Setter = new Setter(set_460_C1DateSelector_IsTabStop);
          break;

        // ItemStyle on C1DateSelector, accessors numbered 461.
        case "C1.Xaml.C1DateSelector.ItemStyle":
          XamlUserType userType461 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateSelector");
          xamlMember = new XamlMember(this, "ItemStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_461_C1DateSelector_ItemStyle);
          xamlMember.Setter = new Setter(set_461_C1DateSelector_ItemStyle);
          break;

        // FirstYear and LastYear are writable "Int32" members. This description sets no ordering
        // between them.
        case "C1.Xaml.C1DateSelector.FirstYear":
          XamlUserType userType462 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateSelector");
          xamlMember = new XamlMember(this, "FirstYear", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_462_C1DateSelector_FirstYear);
          xamlMember.Setter = new Setter(set_462_C1DateSelector_FirstYear);
          break;

        // LastYear, accessors numbered 463.
        case "C1.Xaml.C1DateSelector.LastYear":
          XamlUserType userType463 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateSelector");
          xamlMember = new XamlMember(this, "LastYear", "Int32");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_463_C1DateSelector_LastYear);
          xamlMember.Setter = new Setter(set_463_C1DateSelector_LastYear);
          break;

        // IsTabStop on C1TimeSelector, accessors numbered 464.
        case "C1.Xaml.C1TimeSelector.IsTabStop":
          XamlUserType userType464 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TimeSelector");
          xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_464_C1TimeSelector_IsTabStop);
          xamlMember.Setter = new Setter(set_464_C1TimeSelector_IsTabStop);
          break;

        // SelectedTime is declared with the short name "TimeSpan", without "System.", matching the
        // short-name style used for core types.
        case "C1.Xaml.C1TimeSelector.SelectedTime":
          XamlUserType userType465 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TimeSelector");
          xamlMember = new XamlMember(this, "SelectedTime", "TimeSpan");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_465_C1TimeSelector_SelectedTime);
          xamlMember.Setter = new Setter(set_465_C1TimeSelector_SelectedTime);
          break;

        // ItemStyle on C1TimeSelector, accessors numbered 466.
        case "C1.Xaml.C1TimeSelector.ItemStyle":
          XamlUserType userType466 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1TimeSelector");
          xamlMember = new XamlMember(this, "ItemStyle", "Windows.UI.Xaml.Style");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_466_C1TimeSelector_ItemStyle);
          xamlMember.Setter = new Setter(set_466_C1TimeSelector_ItemStyle);
          break;

        // SelectedDate here is "System.Nullable`1<System.DateTime>", so, by its declared type, it
        // can hold no date. This pairs with the AllowNull member on the same type.
        case "C1.Xaml.C1DateTimeSelector.SelectedDate":
          XamlUserType userType467 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "SelectedDate", "System.Nullable`1<System.DateTime>");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_467_C1DateTimeSelector_SelectedDate);
          xamlMember.Setter = new Setter(set_467_C1DateTimeSelector_SelectedDate);
          break;

        // MinDate is a non-nullable "System.DateTime", accessors numbered 468.
        case "C1.Xaml.C1DateTimeSelector.MinDate":
          XamlUserType userType468 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "MinDate", "System.DateTime");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_468_C1DateTimeSelector_MinDate);
          xamlMember.Setter = new Setter(set_468_C1DateTimeSelector_MinDate);
          break;

        // MaxDate is a non-nullable "System.DateTime", accessors numbered 469.
        case "C1.Xaml.C1DateTimeSelector.MaxDate":
          XamlUserType userType469 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "MaxDate", "System.DateTime");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_469_C1DateTimeSelector_MaxDate);
          xamlMember.Setter = new Setter(set_469_C1DateTimeSelector_MaxDate);
          break;

        // IsTabStop on C1DateTimeSelector, accessors numbered 470.
        case "C1.Xaml.C1DateTimeSelector.IsTabStop":
          XamlUserType userType470 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "IsTabStop", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_470_C1DateTimeSelector_IsTabStop);
          xamlMember.Setter = new Setter(set_470_C1DateTimeSelector_IsTabStop);
          break;

        // AllowNull on C1DateTimeSelector, accessors numbered 471.
        case "C1.Xaml.C1DateTimeSelector.AllowNull":
          XamlUserType userType471 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "AllowNull", "Boolean");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_471_C1DateTimeSelector_AllowNull);
          xamlMember.Setter = new Setter(set_471_C1DateTimeSelector_AllowNull);
          break;

        // DateFormat and TimeFormat are separate writable "String" members.
        case "C1.Xaml.C1DateTimeSelector.DateFormat":
          XamlUserType userType472 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "DateFormat", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_472_C1DateTimeSelector_DateFormat);
          xamlMember.Setter = new Setter(set_472_C1DateTimeSelector_DateFormat);
          break;

        // TimeFormat, accessors numbered 473.
        case "C1.Xaml.C1DateTimeSelector.TimeFormat":
          XamlUserType userType473 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "TimeFormat", "String");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_473_C1DateTimeSelector_TimeFormat);
          xamlMember.Setter = new Setter(set_473_C1DateTimeSelector_TimeFormat);
          break;

        // EditMode uses "C1.Xaml.C1DateTimePickerEditMode", a type whose name refers to a picker
        // rather than the declaring selector.
        case "C1.Xaml.C1DateTimeSelector.EditMode":
          XamlUserType userType474 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1DateTimeSelector");
          xamlMember = new XamlMember(this, "EditMode", "C1.Xaml.C1DateTimePickerEditMode");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_474_C1DateTimeSelector_EditMode);
          xamlMember.Setter = new Setter(set_474_C1DateTimeSelector_EditMode);
          break;

        // C1WrapPanel.Orientation is writable, accessors numbered 475.
        case "C1.Xaml.C1WrapPanel.Orientation":
          XamlUserType userType475 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
          xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_475_C1WrapPanel_Orientation);
          xamlMember.Setter = new Setter(set_475_C1WrapPanel_Orientation);
          break;

        // ItemWidth on C1WrapPanel is writable, unlike the read-only ItemWidth on
        // C1ListViewerPanel.
        case "C1.Xaml.C1WrapPanel.ItemWidth":
          XamlUserType userType476 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
          xamlMember = new XamlMember(this, "ItemWidth", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_476_C1WrapPanel_ItemWidth);
          xamlMember.Setter = new Setter(set_476_C1WrapPanel_ItemWidth);
          break;

        // ItemHeight on C1WrapPanel, accessors numbered 477.
        case "C1.Xaml.C1WrapPanel.ItemHeight":
          XamlUserType userType477 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
          xamlMember = new XamlMember(this, "ItemHeight", "Double");
          xamlMember.SetIsDependencyProperty();
          xamlMember.Getter = new Getter(get_477_C1WrapPanel_ItemHeight);
          xamlMember.Setter = new Setter(set_477_C1WrapPanel_ItemHeight);
          break;

        // BreakLine is the last case and the only attachable member outside ClearStyleExtensions
        // and C1RadialPanel. It targets DependencyObject and is typed with the library type
        // "C1.Xaml.BreakLine", which has the same short name as the member.
        case "C1.Xaml.C1WrapPanel.BreakLine":
          XamlUserType userType478 = (XamlUserType)this.GetXamlTypeByName("C1.Xaml.C1WrapPanel");
          xamlMember = new XamlMember(this, "BreakLine", "C1.Xaml.BreakLine");
          xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
          xamlMember.SetIsDependencyProperty();
          xamlMember.SetIsAttachable();
          xamlMember.Getter = new Getter(get_478_C1WrapPanel_BreakLine);
          xamlMember.Setter = new Setter(set_478_C1WrapPanel_BreakLine);
          break;
      }
      // Returns the member built by the matching case, or the initial null when no case matched,
      // including for null input.
      return xamlMember;
    }
  }
}
