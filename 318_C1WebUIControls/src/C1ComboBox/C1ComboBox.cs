/*
 * Partial class C1ComboBox holding the combo box's configurable surface: most settings live in
 * ViewState under a key equal to the property name, and each getter falls back through ?? to the
 * same value its DefaultValue attribute declares, so an untouched control stores nothing. Several
 * members override WebControl members only to attach designer, binding and layout attributes while
 * delegating to the base. Items and selection go through a C1ComboBoxItemCollection kept in
 * _children, and the selection properties are views over that collection. The private and public
 * child controls (text input, trigger anchor, header and footer containers) are built lazily on
 * first access and keep whatever property values held at that moment.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Localization;
namespace C1.Web.UI.Controls.C1ComboBox
{
    public partial class C1ComboBox
    {
        /// <summary>
        /// Delegates to the base and adds the category, description, binding and layout attributes.
        /// The value is also copied onto the inner text input when TextBox is first built, so a
        /// change made after that first build does not reach the input.
        /// </summary>
        [Json(true, true, "")]
        [C1Category("Category.Accessibility")]
        [C1Description("C1ComboBox.AccessKey")]
        [DefaultValue("")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior | LayoutType.Sizing)]
        public override string AccessKey
        {
            get
            {
                return base.AccessKey;
            }
            set
            {
                base.AccessKey = value;
            }
        }
        /// <summary>
        /// Like most settings below, the value lives in ViewState under a key equal to the property
        /// name. When the key is absent, the ?? supplies false, which is the value DefaultValue and
        /// the third Json argument also give. So an untouched control reads false and nothing is
        /// stored until the setter runs.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Data")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.AppendDataBoundItems")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        public bool AppendDataBoundItems
        {
            get
            {
                // The cast unboxes exactly a bool. The setter only ever stores a bool under this
                // key, so the cast holds unless other code writes a different type under the same
                // key.
                return (bool)(ViewState["AppendDataBoundItems"] ?? false);
            }
            set
            {
                ViewState["AppendDataBoundItems"] = value;
            }
        }

        /// <summary>
        /// Defaults to true, unlike most booleans here. If the default changes, the ?? fallback,
        /// DefaultValue and the Json argument must change together. TextBox writes
        /// autocomplete="off" on the input whatever this property holds.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.AutoComplete")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool AutoComplete
        {
            get
            {
                return (bool)(ViewState["AutoComplete"] ?? true);
            }
            set
            {
                ViewState["AutoComplete"] = value;
            }
        }

        /// <summary>
        /// The enum is stored boxed in ViewState. An unset key reads as BottomLeft.
        /// </summary>
        [Json(true, true, PositioningMode.BottomLeft)]
        [C1Category("Category.Behavior")]
        [DefaultValue(PositioningMode.BottomLeft)]
        [C1Description("C1ComboBox.DropDownPositioningMode")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public PositioningMode DropDownPositioningMode
        {
            get
            {
                return (PositioningMode)(ViewState["DropDownPositioningMode"] ?? PositioningMode.BottomLeft);
            }
            set
            {
                ViewState["DropDownPositioningMode"] = value;
            }
        }

        /// <summary>
        /// The setter stores any int unchanged, negatives included. Contrast DropDownWidth and
        /// MaxLength, whose setters check their input.
        /// </summary>
        [Json(true, true, 250)]
        [C1Category("Category.Behavior")]
        [DefaultValue(250)]
        [C1Description("C1ComboBox.AutoCompleteDelay")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public int AutoCompleteDelay
        {
            get
            {
                return (int)(ViewState["AutoCompleteDelay"] ?? 250);
            }
            set
            {
                ViewState["AutoCompleteDelay"] = value;
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.ForceSelectionText")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool ForceSelectionText
        {
            get
            {
                return (bool)(ViewState["ForceSelectionText"] ?? false);
            }
            set
            {
                ViewState["ForceSelectionText"] = value;
            }
        }

        /// <summary>
        /// Builds a new five-element array on every read, so a caller that edits the returned array
        /// does not change what later reads return.
        /// </summary>
        public override string[] EmbeddedVisualStyles
        {
            get
            {
                return new string[] {
                    "ArcticFox",
                    "Office2007Black",
                    "Office2007Blue",
                    "Office2007Silver",
                    "Vista"
                };
            }
        }
        /// <summary>
        /// Assigning null reads back as ";", because a null lookup falls through the ??. An empty
        /// string is kept as is, since ?? only tests for null.
        /// </summary>
        [Json(true, true, ";")]
        [C1Category("Category.Behavior")]
        [DefaultValue(";")]
        [C1Description("C1ComboBox.MultipleSelectionSeparator")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public string MultipleSelectionSeparator
        {
            get
            {
                return (string)(ViewState["MultipleSelectionSeparator"] ?? ";");
            }
            set
            {
                ViewState["MultipleSelectionSeparator"] = value;
            }
        }
        /// <summary>
        /// An unset key reads as Single. The SelectedIndex setter below always writes a one-entry
        /// list, whatever mode is chosen here.
        /// </summary>
        [Json(true, true, C1ComboBoxSelectionMode.Single)]
        [C1Category("Category.Behavior")]
        [DefaultValue(C1ComboBoxSelectionMode.Single)]
        [C1Description("C1ComboBox.SelectionMode")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public C1ComboBoxSelectionMode SelectionMode
        {
            get
            {
                return (C1ComboBoxSelectionMode)(ViewState["SelectionMode"] ?? C1ComboBoxSelectionMode.Single);
            }
            set
            {
                ViewState["SelectionMode"] = value;
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.AutoPostBack")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool AutoPostBack
        {
            get
            {
                return (bool)(ViewState["AutoPostBack"] ?? false);
            }
            set
            {
                ViewState["AutoPostBack"] = value;
            }
        }
        /// <summary>
        /// Defaults to true, so the getter's fallback is true rather than false.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.CausesValidation")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool CausesValidation
        {
            get
            {
                return (bool)(ViewState["CausesValidation"] ?? true);
            }
            set
            {
                ViewState["CausesValidation"] = value;
            }
        }

        /// <summary>
        /// A string setting whose getter falls back to "", matching DefaultValue. Assigning null
        /// reads back as "".
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.ValidationGroup")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public string ValidationGroup
        {
            get
            {
                return (string)(ViewState["ValidationGroup"] ?? "");
            }
            set
            {
                ViewState["ValidationGroup"] = value;
            }
        }

        /// <summary>
        /// Defaults to true. TriggerButton builds its anchor without consulting this flag.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Appearance")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.ShowTrigger")]
        [Bindable(false)]
        [Layout(LayoutType.Appearance)]
        public bool ShowTrigger
        {
            get
            {
                return (bool)(ViewState["ShowTrigger"] ?? true);
            }
            set
            {
                ViewState["ShowTrigger"] = value;
            }
        }
        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.DropDownResizable")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool DropDownResizable
        {
            get
            {
                return (bool)(ViewState["DropDownResizable"] ?? false);
            }
            set
            {
                ViewState["DropDownResizable"] = value;
            }
        }

        /// <summary>
        /// Delegates to the base. TextBox reads Enabled only once, on its first build, to decide
        /// whether the input gets disabled="disabled".
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.Enabled")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.SetTextOnArrowNavigation")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool SetTextOnArrowNavigation
        {
            get
            {
                return (bool)(ViewState["SetTextOnArrowNavigation"] ?? false);
            }
            set
            {
                ViewState["SetTextOnArrowNavigation"] = value;
            }
        }
        /// <summary>
        /// Defaults to true.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.HideDropDownListOnBlur")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool HideDropDownListOnBlur
        {
            get
            {
                return (bool)(ViewState["HideDropDownListOnBlur"] ?? true);
            }
            set
            {
                ViewState["HideDropDownListOnBlur"] = value;
            }
        }

        /// <summary>
        /// Animation settings come in expand and collapse triples: effect, duration and easing.
        /// Each is stored under its own key, so opening and closing can differ. This one reads as
        /// None until set.
        /// </summary>
        [Json(true, true, AnimationEffect.None)]
        [C1Category("Category.Behavior")]
        [DefaultValue(AnimationEffect.None)]
        [C1Description("C1ComboBox.ExpandAnimation")]
        [Layout(LayoutType.Behavior)]
        public AnimationEffect ExpandAnimation
        {
            get
            {
                return (AnimationEffect)(ViewState["ExpandAnimation"] ?? AnimationEffect.None);
            }
            set
            {
                ViewState["ExpandAnimation"] = value;
            }
        }
        /// <summary>
        /// Reads as 1000 when unset. The setter does no range check.
        /// </summary>
        [Json(true, true, 1000)]
        [C1Category("Category.Behavior")]
        [DefaultValue(1000)]
        [C1Description("C1ComboBox.ExpandDuration")]
        [Layout(LayoutType.Behavior)]
        public int ExpandDuration
        {
            get
            {
                return (int)(ViewState["ExpandDuration"] ?? 1000);
            }
            set
            {
                ViewState["ExpandDuration"] = value;
            }
        }

        /// <summary>
        /// The getter uses an explicit null test instead of ??, with the same result: Linear when
        /// the key was never set.
        /// </summary>
        [Json(true, true, Easing.Linear)]
        [C1Category("Category.Behavior")]
        [DefaultValue(Easing.Linear)]
        [C1Description("C1ComboBox.ExpandEasing")]
        [Layout(LayoutType.Behavior)]
        [NotifyParentProperty(true)]
        public Easing ExpandEasing
        {
            get
            {
                // This cast runs only when the key holds a value. The setter only stores an Easing
                // there.
                if (ViewState["ExpandEasing"] != null)
                {
                    return (Easing)ViewState["ExpandEasing"];
                }
                // Reached when the key is absent or holds null, matching DefaultValue.
                return Easing.Linear;
            }
            set
            {
                ViewState["ExpandEasing"] = value;
            }
        }
        /// <summary>
        /// -1 is both the default and the value every negative input is normalised to.
        /// </summary>
        [Json(true, true, -1)]
        [C1Category("Category.Layout")]
        [DefaultValue(-1)]
        [C1Description("C1ComboBox.DropDownWidth")]
        [Bindable(true)]
        [Layout(LayoutType.Sizing)]
        public int DropDownWidth
        {
            get
            {
                return (int)(ViewState["DropDownWidth"] ?? -1);
            }
            set
            {
                // Any negative input collapses to the single sentinel -1, so the getter never
                // returns a value below -1. For example, -5 and -1 both store -1, 0 stores 0, and
                // 300 stores 300.
                if (value < 0)
                {
                    ViewState["DropDownWidth"] = -1;
                }
                else
                {
                    ViewState["DropDownWidth"] = value;
                }
            }
        }
        /// <summary>
        /// Delegates to the base. DefaultValue declares 160px. TextBox derives the inner input's
        /// pixel width from this value when it is first built.
        /// </summary>
        [Json(true, true, "160px")]
        [C1Category("Category.Appearance")]
        [DefaultValue(typeof(Unit), "160px")]
        [C1Description("C1ComboBox.Width")]
        [Bindable(true)]
        [Layout(LayoutType.Appearance)]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.EnableCallBackMode")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool EnableCallBackMode
        {
            get
            {
                return (bool)(ViewState["EnableCallBackMode"] ?? false);
            }
            set
            {
                ViewState["EnableCallBackMode"] = value;
            }
        }
        /// <summary>
        /// The outer element of the control is rendered as a div.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.WindowCollisionDetection")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool WindowCollisionDetection
        {
            get
            {
                return (bool)(ViewState["WindowCollisionDetection"] ?? true);
            }
            set
            {
                ViewState["WindowCollisionDetection"] = value;
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.CallBackOnScrollingToEnd")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool CallBackOnScrollingToEnd
        {
            get
            {
                return (bool)(ViewState["CallBackOnScrollingToEnd"] ?? false);
            }
            set
            {
                ViewState["CallBackOnScrollingToEnd"] = value;
            }
        }
        /// <summary>
        /// The default text holds two composite-format placeholders, {0} and {1}. The same literal
        /// appears in the Json attribute, in DefaultValue and in the getter fallback, so all three
        /// must change together.
        /// </summary>
        [Json(true, true, "Request:{0} error. Message: {1}")]
        [C1Category("Category.Behavior")]
        [DefaultValue("Request:{0} error. Message: {1}")]
        [C1Description("C1ComboBox.ErrorText")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public string ErrorText
        {
            get
            {
                return (string)(ViewState["ErrorText"] ?? "Request:{0} error. Message: {1}");
            }
            set
            {
                ViewState["ErrorText"] = value;
            }
        }
        /// <summary>
        /// The collapse counterpart of ExpandAnimation, kept under its own key. It reads as None
        /// until set.
        /// </summary>
        [Json(true, true, AnimationEffect.None)]
        [C1Category("Category.Behavior")]
        [DefaultValue(AnimationEffect.None)]
        [C1Description("C1ComboBox.CollapseAnimation")]
        [Layout(LayoutType.Behavior)]
        public AnimationEffect CollapseAnimation
        {
            get
            {
                return (AnimationEffect)(ViewState["CollapseAnimation"] ?? AnimationEffect.None);
            }
            set
            {
                ViewState["CollapseAnimation"] = value;
            }
        }
        /// <summary>
        /// Reads as 1000 when unset. It is independent of ExpandDuration.
        /// </summary>
        [Json(true, true, 1000)]
        [C1Category("Category.Behavior")]
        [DefaultValue(1000)]
        [C1Description("C1ComboBox.CollapseDuration")]
        [Layout(LayoutType.Behavior)]
        public int CollapseDuration
        {
            get
            {
                return (int)(ViewState["CollapseDuration"] ?? 1000);
            }
            set
            {
                ViewState["CollapseDuration"] = value;
            }
        }
        /// <summary>
        /// Uses the same explicit null test as ExpandEasing and falls back to Linear.
        /// </summary>
        [Json(true, true, Easing.Linear)]
        [C1Category("Category.Behavior")]
        [DefaultValue(Easing.Linear)]
        [C1Description("C1ComboBox.CollapseEasing")]
        [Layout(LayoutType.Behavior)]
        [NotifyParentProperty(true)]
        public Easing CollapseEasing
        {
            get
            {
                if (ViewState["CollapseEasing"] != null)
                {
                    return (Easing)ViewState["CollapseEasing"];
                }
                return Easing.Linear;
            }
            set
            {
                ViewState["CollapseEasing"] = value;
            }
        }
        /// <summary>
        /// Defaults to true.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.TemplateItemHighlighted")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool TemplateItemHighlighted
        {
            get
            {
                return (bool)(ViewState["TemplateItemHighlighted"] ?? true);
            }
            set
            {
                ViewState["TemplateItemHighlighted"] = value;
            }
        }
        /// <summary>
        /// Defaults to false. It is separate from SortCaseSensitive, which uses its own key and
        /// defaults to true.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.IsCaseSensitive")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool IsCaseSensitive
        {
            get
            {
                return (bool)(ViewState["IsCaseSensitive"] ?? false);
            }
            set
            {
                ViewState["IsCaseSensitive"] = value;
            }
        }
        /// <summary>
        /// Derived and read-only, with nothing stored in ViewState. It is true exactly when
        /// ItemsTemplate is not null. HeaderTemplate and FooterTemplate do not affect it.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [Json(true, true, false)]
        public bool IsTemplated
        {
            get
            {
                return (ItemsTemplate != null);
            }
        }
        /// <summary>
        /// The collection is created on first read and cached in _children with this combo box as
        /// its owner. It is held in the field rather than in ViewState. The getter never returns
        /// null.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [MergableProperty(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Json(true, true, null)]
        [Layout(LayoutType.DataBinding)]
        public C1ComboBoxItemCollection Items
        {
            get
            {
                // The first access creates an empty collection. Every later access returns that
                // same instance, so all selection members work on one collection.
                if (_children == null)
                {
                    _children = new C1ComboBoxItemCollection(this);
                }
                return _children;
            }
        }
        /// <summary>
        /// A string setting with a "Loading..." fallback. Assigning null reads back as
        /// "Loading...".
        /// </summary>
        [C1Category("Category.Misc")]
        [DefaultValue("Loading...")]
        [C1Description("C1ComboBox.LoadingText")]
        [Bindable(false)]
        [Json(true, true, "Loading...")]
        [Layout(LayoutType.DataBinding)]
        public string LoadingText
        {
            get
            {
                return (string)(ViewState["LoadingText"] ?? "Loading...");
            }
            set
            {
                ViewState["LoadingText"] = value;
            }
        }
        /// <summary>
        /// Reads as 400 when unset. The setter does no range check.
        /// </summary>
        [C1Category("Category.Misc")]
        [DefaultValue(400)]
        [C1Description("C1ComboBox.LoadOnDemandDelay")]
        [Bindable(false)]
        [Json(true, true, 400)]
        [Layout(LayoutType.DataBinding)]
        public int LoadOnDemandDelay
        {
            get
            {
                return (int)(ViewState["LoadOnDemandDelay"] ?? 400);
            }
            set
            {
                ViewState["LoadOnDemandDelay"] = value;
            }
        }
        /// <summary>
        /// Reads as 0 until set. OffsetY follows the same pattern under its own key.
        /// </summary>
        [Json(true, true, 0)]
        [C1Category("Category.Appearance")]
        [DefaultValue(0)]
        [C1Description("C1ComboBox.OffsetX")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Appearance)]
        public int OffsetX
        {
            get
            {
                return (int)(ViewState["OffsetX"] ?? 0);
            }
            set
            {
                ViewState["OffsetX"] = value;
            }
        }
        [Json(true, true, 0)]
        [C1Category("Category.Appearance")]
        [DefaultValue(0)]
        [C1Description("C1ComboBox.OffsetY")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Appearance)]
        public int OffsetY
        {
            get
            {
                return (int)(ViewState["OffsetY"] ?? 0);
            }
            set
            {
                ViewState["OffsetY"] = value;
            }
        }
        /// <summary>
        /// The client handler settings are strings that default to empty, and assigning null reads
        /// back as "". The Editor attribute names its design-time editor by an assembly-qualified
        /// type name string, so no compile-time reference to that assembly is needed.
        /// </summary>
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientBlur")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientBlur
        {
            get
            {
                return (string)(ViewState["OnClientBlur"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientBlur"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientDropDownCollapsing")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientDropDownCollapsing
        {
            get
            {
                return (string)(ViewState["OnClientDropDownCollapsing"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientDropDownCollapsing"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientDropDownCollapsed")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientDropDownCollapsed
        {
            get
            {
                return (string)(ViewState["OnClientDropDownCollapsed"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientDropDownCollapsed"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientDropDownExpanding")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientDropDownExpanding
        {
            get
            {
                return (string)(ViewState["OnClientDropDownExpanding"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientDropDownExpanding"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientDropDownExpanded")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientDropDownExpanded
        {
            get
            {
                return (string)(ViewState["OnClientDropDownExpanded"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientDropDownExpanded"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientFocus")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientFocus
        {
            get
            {
                return (string)(ViewState["OnClientFocus"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientFocus"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientItemsRequested")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientItemsRequested
        {
            get
            {
                return (string)(ViewState["OnClientItemsRequested"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientItemsRequested"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientItemsRequestFailed")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientItemsRequestFailed
        {
            get
            {
                return (string)(ViewState["OnClientItemsRequestFailed"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientItemsRequestFailed"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientItemsRequesting")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientItemsRequesting
        {
            get
            {
                return (string)(ViewState["OnClientItemsRequesting"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientItemsRequesting"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientKeyPressing")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientKeyPressing
        {
            get
            {
                return (string)(ViewState["OnClientKeyPressing"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientKeyPressing"] = value;
            }
        }
        /// <summary>
        /// Follows the same empty-string pattern as the other client handlers. It carries no
        /// Bindable attribute, unlike its neighbours.
        /// </summary>
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientInitialized")]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientInitialized
        {
            get
            {
                return (string)(ViewState["OnClientInitialized"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientInitialized"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientSelectedIndexChanged")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientSelectedIndexChanged
        {
            get
            {
                return (string)(ViewState["OnClientSelectedIndexChanged"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientSelectedIndexChanged"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientSelectedIndexChanging")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientSelectedIndexChanging
        {
            get
            {
                return (string)(ViewState["OnClientSelectedIndexChanging"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientSelectedIndexChanging"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientTextChanged")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientTextChanged
        {
            get
            {
                return (string)(ViewState["OnClientTextChanged"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientTextChanged"] = value;
            }
        }
        [Json(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.OnClientTextExceeded")]
        [Bindable(false)]
        [Layout(LayoutType.DataBinding)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientTextExceeded
        {
            get
            {
                return (string)(ViewState["OnClientTextExceeded"] ?? string.Empty);
            }
            set
            {
                ViewState["OnClientTextExceeded"] = value;
            }
        }

        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.OpenDropDownOnLoad")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool OpenDropDownOnLoad
        {
            get
            {
                return (bool)(ViewState["OpenDropDownOnLoad"] ?? false);
            }
            set
            {
                ViewState["OpenDropDownOnLoad"] = value;
            }
        }
        /// <summary>
        /// Reads false until set.
        /// </summary>
        [Json(true, true, false)]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ComboBox.ShowMoreButton")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool ShowMoreButton
        {
            get
            {
                return (bool)(ViewState["ShowMoreButton"] ?? false);
            }
            set
            {
                ViewState["ShowMoreButton"] = value;
            }
        }

        /// <summary>
        /// The property has the same name as its enum type. Under C#'s rule for that case,
        /// TriggerPosition.Right inside the accessors resolves to the enum member. Unset reads as
        /// Right.
        /// </summary>
        [Json(true, true, TriggerPosition.Right)]
        [C1Category("Category.Appearance")]
        [DefaultValue(TriggerPosition.Right)]
        [C1Description("C1ComboBox.TriggerPosition")]
        [Bindable(false)]
        [Layout(LayoutType.Appearance)]
        public TriggerPosition TriggerPosition
        {
            get
            {
                return (TriggerPosition)(ViewState["TriggerPosition"] ?? TriggerPosition.Right);
            }
            set
            {
                ViewState["TriggerPosition"] = value;
            }
        }
        /// <summary>
        /// Reads as 0 until set.
        /// </summary>
        [Json(true, true, 0)]
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [C1Description("C1ComboBox.ZIndex")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public int ZIndex
        {
            get
            {
                return (int)(ViewState["ZIndex"] ?? 0);
            }
            set
            {
                ViewState["ZIndex"] = value;
            }
        }
        /// <summary>
        /// Virtual, with an empty-string fallback. TextBox shows this text in the input, with an
        /// extra CSS class, when Text is empty at the time of the first build.
        /// </summary>
        [Json(true, true, "")]
        [C1Category("Category.Behavior")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.EmptyText")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Behavior)]
        public virtual string EmptyText
        {
            get
            {
                return (string)(ViewState["EmptyText"] ?? string.Empty);
            }
            set
            {
                ViewState["EmptyText"] = value;
            }
        }
        /// <summary>
        /// Delegates to the base and adds the attributes.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.Visible")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Behavior)]
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        /// <summary>
        /// Reads as StartWith until set.
        /// </summary>
        [Json(true, true, FilterSetting.StartWith)]
        [C1Category("Category.Behavior")]
        [DefaultValue(FilterSetting.StartWith)]
        [C1Description("C1ComboBox.FilterType")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Behavior)]
        public FilterSetting FilterType
        {
            get
            {
                return (FilterSetting)(ViewState["FilterType"] ?? FilterSetting.StartWith);
            }
            set
            {
                ViewState["FilterType"] = value;
            }
        }

        /// <summary>
        /// Kept in the _headerTemplate field, not in ViewState. TemplateContainer declares
        /// C1ComboBoxItem as the container type for data-binding expressions inside the template.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TemplateContainer(typeof(C1ComboBoxItem))]
        public virtual ITemplate HeaderTemplate
        {
            get
            {
                return _headerTemplate;
            }
            set
            {
                _headerTemplate = value;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        [Json(true, true, true)]
        [C1Category("Category.Behavior")]
        [Bindable(false)]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.AutoFilter")]
        [Layout(LayoutType.Behavior)]
        public bool AutoFilter
        {
            get
            {
                return (bool)(ViewState["AutoFilter"] ?? true);
            }
            set
            {
                ViewState["AutoFilter"] = value;
            }
        }
        /// <summary>
        /// An int height with a fallback of 200, unlike Width, which is a Unit.
        /// </summary>
        [Json(true, true, 200)]
        [C1Category("Category.Appearance")]
        [DefaultValue(200)]
        [C1Description("C1ComboBox.DropDownHeight")]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Sizing)]
        public int DropDownHeight
        {
            get
            {
                return (int)(ViewState["DropDownHeight"] ?? 200);
            }
            set
            {
                ViewState["DropDownHeight"] = value;
            }
        }
        /// <summary>
        /// Still delegates to the base. Browsable(false) and EditorBrowsable(Never) hide it from
        /// the property grid and from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }

        /// <summary>
        /// Kept in the _itemTemplate field. Assigning a non-null template turns IsTemplated true,
        /// and assigning null turns it back.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TemplateContainer(typeof(C1ComboBoxItem))]
        public virtual ITemplate ItemsTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                _itemTemplate = value;
            }
        }
        /// <summary>
        /// Reads as 0 until set, and 0 is an accepted value.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [C1Description("C1ComboBox.MaxLength")]
        [Json(true, true, 0)]
        [Layout(LayoutType.Behavior)]
        public virtual int MaxLength
        {
            get
            {
                return (int)(ViewState["MaxLength"] ?? 0);
            }
            set
            {
                // The check runs before the write, so a rejected value leaves the previous
                // ViewState entry in place. For example, -1 throws, while 0 and 50 are stored.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                ViewState["MaxLength"] = value;
            }
        }
        /// <summary>
        /// Not stored on the combo box. It is a view over the selection list that Items holds.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(true)]
        public virtual int SelectedIndex
        {
            get
            {
                // Reads only the first entry of the list from Items, so the list must hold at
                // least one entry. With several selections, only the first index is reported.
                return (int)SelectedIndices[0];
            }
            set
            {
                // Builds a new one-entry list and assigns it as a whole, so any earlier multi-item
                // selection is replaced rather than extended.
                ArrayList indices = new ArrayList();
                // Valid indices run from 0 to Items.Count - 1. With 3 items, 2 gives [2], while 3
                // (equal to Count) and -4 both give [-1], the "nothing selected" entry.
                if (value >= 0 && value < Items.Count)
                {
                    indices.Add(value);
                }
                else
                {
                    indices.Add(-1);
                }
                // The assignment goes through SelectedIndices to Items.SelectedIndices, which
                // creates Items first if needed.
                SelectedIndices = indices;
            }
        }
        /// <summary>
        /// A pass-through to the collection's SelectedIndices in both directions. Reading it also
        /// forces Items to be created.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public virtual ArrayList SelectedIndices
        {
            get
            {
                return Items.SelectedIndices;
            }
            set
            {
                Items.SelectedIndices = value;
            }
        }
        /// <summary>
        /// Returns null when nothing is selected, and otherwise the first selected item.
        /// </summary>
        [Bindable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public virtual C1ComboBoxItem SelectedItem
        {
            get
            {
                // SelectedItems is read twice here, and each read calls Items.GetSelectedItems
                // again. The length check and the element read therefore come from separate calls.
                if (SelectedItems.Length > 0)
                {
                    return SelectedItems[0];
                }
                return null;
            }
        }
        /// <summary>
        /// Recomputed from Items on every read and never cached. Hold the result in a local when it
        /// is used more than once.
        /// </summary>
        [DefaultValue(null)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual C1ComboBoxItem[] SelectedItems
        {
            get
            {
                // The array comes straight from the collection. This property adds no filtering or
                // ordering.
                return Items.GetSelectedItems();
            }
        }
        /// <summary>
        /// Kept in the _footerTemplate field. Unlike HeaderTemplate and ItemsTemplate, it declares
        /// no TemplateContainer and is not virtual.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ITemplate FooterTemplate
        {
            get
            {
                return _footerTemplate;
            }
            set
            {
                _footerTemplate = value;
            }
        }

        /// <summary>
        /// Delegates to the base, adding the category, description and layout attributes.
        /// </summary>
        [Json(true, true, "")]
        [C1Category("Category.Behavior")]
        [DefaultValue("")]
        [C1Description("C1ComboBox.ToolTip")]
        [Layout(LayoutType.Behavior)]
        public override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            set
            {
                base.ToolTip = value;
            }
        }
        /// <summary>
        /// A private input built on first access from the settings current at that moment, then
        /// cached in _textBox.
        /// </summary>
        private HtmlInputText TextBox
        {
            get
            {
                // Everything below runs once. Changes to Text, EmptyText, Enabled, Width or
                // AccessKey made after the first access are not applied to the cached input.
                if (_textBox == null)
                {
                    _textBox = new HtmlInputText();
                    _textBox.ID = ID_TEXTBOX;
                    // The accesskey attribute is written only when AccessKey is non-empty.
                    if (!string.IsNullOrEmpty(AccessKey))
                    {
                        _textBox.Attributes["accesskey"] = AccessKey;
                    }
                    string cssTextBox = CSS_TEXTBOX;
                    // Suppose Text is "" and EmptyText is "Search". Then the value becomes
                    // "Search" and the class becomes CSS_TEXTBOX plus " " plus CSS_TEXT_EMPTY. If
                    // Text is "abc", the value is "abc" with only CSS_TEXTBOX. If both are empty,
                    // the value is the empty Text.
                    if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(EmptyText))
                    {
                        cssTextBox = cssTextBox + " " + CSS_TEXT_EMPTY;
                        _textBox.Value = EmptyText;
                    }
                    else
                    {
                        _textBox.Value = Text;
                    }
                    // The disabled attribute is added only when Enabled is false. An enabled
                    // control writes no disabled attribute at all.
                    if (!Enabled)
                    {
                        _textBox.Attributes.Add("disabled", "disabled");
                    }
                    // Only the number in Width is used, and px is always appended. With the 160px
                    // default, 160 - 17 gives "143px". Unit.Value is a double, so 160.5px gives
                    // "143.5px".
                    _textBox.Style.Add("width", (Width.Value - 17) + "px");
                    _textBox.Attributes.Add("class", cssTextBox);
                    // Always turns the browser's own autocomplete off. This is separate from the
                    // AutoComplete property.
                    _textBox.Attributes.Add("autocomplete", "off");
                    _textBox.Attributes.Add("size", "20");
                }
                return _textBox;
            }
        }
        /// <summary>
        /// A private anchor, created once with a fixed ID and class. It reads no other property, so
        /// the moment of its first access does not change the result.
        /// </summary>
        private HtmlAnchor TriggerButton
        {
            get
            {
                if (_triggerButton == null)
                {
                    _triggerButton = new HtmlAnchor();
                    _triggerButton.ID = ID_TRIGGER;
                    _triggerButton.Attributes.Add("class", CSS_TRIGGER);
                }
                return _triggerButton;
            }
        }
        /// <summary>
        /// Stored under the ViewState key "SortType", not "Sort", so anything reading the state bag
        /// directly must use that key. It carries no Json attribute. Unset reads as Asc.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(SortType.Asc)]
        [C1Description("C1ComboBox.Sort")]
        [Layout(LayoutType.Behavior)]
        public SortType Sort
        {
            get
            {
                // The fallback Asc matches DefaultValue.
                return (SortType)(ViewState["SortType"] ?? SortType.Asc);
            }
            set
            {
                ViewState["SortType"] = value;
            }
        }
        /// <summary>
        /// Defaults to true. It is unrelated to IsCaseSensitive, which has its own key and defaults
        /// to false.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(true)]
        [C1Description("C1ComboBox.SortCaseSensitive")]
        [Bindable(false)]
        [Layout(LayoutType.Behavior)]
        public bool SortCaseSensitive
        {
            get
            {
                return (bool)(ViewState["SortCaseSensitive"] ?? true);
            }
            set
            {
                ViewState["SortCaseSensitive"] = value;
            }
        }
        /// <summary>
        /// A public footer container, created once and cached in _footer. It is exposed as
        /// WebControl although its runtime type is C1ComboBoxTemplateContainer.
        /// </summary>
        [Browsable(false)]
        public WebControl DropDownFooter
        {
            get
            {
                if (_footer == null)
                {
                    _footer = new C1ComboBoxTemplateContainer();
                    // The owner link and the footer class are set only at creation. Every later
                    // read returns the same instance.
                    _footer.ParentComboBox = this;
                    _footer.Attributes.Add("class", CSS_FOOTER);
                }
                return _footer;
            }
        }
        /// <summary>
        /// The header counterpart of DropDownFooter: a separate container instance cached in
        /// _header, carrying CSS_HEADER instead of CSS_FOOTER.
        /// </summary>
        [Browsable(false)]
        public WebControl DropDownHeader
        {
            get
            {
                if (_header == null)
                {
                    _header = new C1ComboBoxTemplateContainer();
                    _header.ParentComboBox = this;
                    _header.Attributes.Add("class", CSS_HEADER);
                }
                return _header;
            }
        }
        /// <summary>
        /// The Json attribute gives no default argument here. The getter falls back to "", and null
        /// reads back as "".
        /// </summary>
        [C1Category("Category.Data")]
        [Json(true)]
        [DefaultValue("")]
        [C1Description("C1ComboBox.DataTextField")]
        [Layout(LayoutType.DataBinding)]
        public string DataTextField
        {
            get
            {
                return (string)(ViewState["DataTextField"] ?? "");
            }
            set
            {
                ViewState["DataTextField"] = value;
            }
        }
        /// <summary>
        /// The same pattern as DataTextField, under the key "DataValueField".
        /// </summary>
        [C1Category("Category.Data")]
        [Json(true)]
        [DefaultValue("")]
        [C1Description("C1ComboBox.DataValueField")]
        [Layout(LayoutType.DataBinding)]
        public string DataValueField
        {
            get
            {
                return (string)(ViewState["DataValueField"] ?? "");
            }
            set
            {
                ViewState["DataValueField"] = value;
            }
        }
        /// <summary>
        /// Delegates to the base. DefaultValue only declares the app-relative path, and the value
        /// actually returned comes from the base property.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("~/C1WebControls/VisualStyles")]
        [Layout(LayoutType.Appearance)]
        public override string VisualStylePath
        {
            get
            {
                return base.VisualStylePath;
            }
            set
            {
                base.VisualStylePath = value;
            }
        }
        /// <summary>
        /// Delegates to the base. The names this control ships with are those returned by
        /// EmbeddedVisualStyles.
        /// </summary>
        [C1Category("Category.Appearance")]
        [Json(true)]
        [Layout(LayoutType.Appearance)]
        public override string VisualStyle
        {
            get
            {
                return base.VisualStyle;
            }
            set
            {
                base.VisualStyle = value;
            }
        }
    }
}
