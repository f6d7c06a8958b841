using System;
using System.Text;
using C1.Web.Wijmo.Extenders;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing;
using C1.Web.Wijmo.Extenders.Localization;


namespace C1.Web.Wijmo.Extenders.C1Pager
{
    /// <summary>
    /// Extends a Panel on the page with the client-side pager widget. Each option is kept under a
    /// string key through GetPropertyValue and SetPropertyValue, with the fallback value given at
    /// the call site.
    /// </summary>
    [ToolboxItem(true)]
    [TargetControlType(typeof(System.Web.UI.WebControls.Panel))]
    [ToolboxBitmap(typeof(C1PagerExtender), "Pager.png")]
    [LicenseProvider()]
    [WidgetDependencies(typeof(WijPager))]
    public class C1PagerExtender : WidgetExtenderControlBase, IPagerOptions     
    {

        #region ** Fields
        /// <summary>
        /// Set once in the constructor and read again in OnPreRender. Between those two points it
        /// is the only record of the licence result.
        /// </summary>
        private bool _productLicensed = false;
        #endregion

        #region licensing
        /// <summary>
        /// C1PageExtender constructor.
        /// </summary>
        public C1PagerExtender()
            : base()
        {
            // Runs during construction, so the licence result is fixed before any property is set
            // or any page event fires.
            this.VerifyLicense();
        }

        /// <summary>
        /// This method OnPreRender and checks license key.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected override void OnPreRender(System.EventArgs e)
        {
            // Runs before base.OnPreRender so the licence check sees the page before the base
            // class does its own pre-render work.
            Licensing.LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
            base.OnPreRender(e);
        }

        /// <summary>
        /// This method Renders the C1PageExtender using the specified
        /// System.Web.UI.HtmlTextWriter object and checks license key.
        /// </summary>
        /// <param name="writer">writer.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The licence comment is written before base.Render, so it appears ahead of the
            // extender's own output.
            Licensing.LicCheck.RenderLicenseWebComment(writer);
            base.Render(writer);
        }

        /// <summary>
        /// This method Verify the license key.
        /// </summary>
        private void VerifyLicense()
        {
            // The third argument is false, and the result is stored rather than acted on here.
            C1.Util.Licensing.LicenseInfo li = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1PagerExtender), this, false);
            // A localhost result counts as licensed, so local runs pass even when li.IsValid is
            // false.
            this._productLicensed = li.IsValid || li.IsLocalHost;
        }
        #endregion

        #region ** Options

        /// <summary>
        /// A value indicates the css class of the "Go firstPage"
        /// button. If FirstPageText is set, the css class will add to the 
        /// 'Go firstPage' link.
        /// Default: "ui-icon-seek-first".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("ui-icon-seek-first")]
        [WidgetOption]
        [C1Description("PagerSettings.FirstPageClass")]
        public string FirstPageClass
        {
            get
            {
                // The storage key here differs from the property name, so any code reading this
                // value directly by key must use this exact key. The fallback matches the
                // DefaultValue attribute so the designer treats an unset value as the default.
                return this.GetPropertyValue<string>("FirstPagerClass", "ui-icon-seek-first");
            }
            set
            {
                this.SetPropertyValue<string>("FirstPagerClass", value);
            }
        }

        /// <summary>
        /// A value indicates the text shown for 'Go first page' link.
        /// Default: "First".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("First")]
        [WidgetOption]
        [C1Description("PagerSettings.FirstPageText")]
        public string FirstPageText
        {
            get
            {
                // The fallback text comes from the localizer, and "First" is used if no resource
                // exists. On a localized resource the rendered default can differ from the
                // DefaultValue attribute of "First".
                return this.GetPropertyValue("FirstPageText", C1Localizer.GetString("PagerSettings.FirstPageTextValue", "First"));
            }
            set
            {
                this.SetPropertyValue("FirstPageText", value);
            }
        }

        /// <summary>
        /// A value indicates the css class of the "Go lastPage"
        /// button. If LastPageText is set, the css class will add to the 
        /// 'Go lastPage' link.
        /// Default: "ui-icon-seek-end".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("ui-icon-seek-end")]
        [WidgetOption]
        [C1Description("PagerSettings.LastPageClass")]
        public string LastPageClass
        {
            get
            {
                // The fallback must stay equal to the DefaultValue attribute, or the designer will
                // persist a value nobody set.
                return this.GetPropertyValue<string>("LastPageClass", "ui-icon-seek-end");
            }
            set
            {
                this.SetPropertyValue<string>("LastPageClass", value);
            }
        }

        /// <summary>
        /// A value indicates the text shown for 'Go last page' link.
        /// Default: "Last".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("Last")]
        [WidgetOption]
        [C1Description("PagerSettings.LastPageText")]
        public string LastPageText
        {
            get
            {
                // The fallback is localized, with "Last" used when no resource is found.
                return this.GetPropertyValue("LastPageText", C1Localizer.GetString("PagerSettings.LastPageTextValue", "Last"));
            }
            set
            {
                this.SetPropertyValue("LastPageText", value);
            }
        }

        /// <summary>
        /// A value indicates pager mode.
        /// Default: PagerMode.Numeric.
        /// Type: Enum.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(PagerMode.Numeric)]
        [WidgetOption]
        [C1Description("PagerSettings.Mode")]
        public PagerMode Mode
        {
            get
            {
                // Numeric is both the fallback and the declared default. Change both together.
                return this.GetPropertyValue<PagerMode>("Mode", PagerMode.Numeric);
            }
            set
            {
                this.SetPropertyValue<PagerMode>("Mode", value);
            }
        }

        /// <summary>
        /// A value indicates the css class of the "Go nextPage"
        /// button. If NextPageText is set, the css class will add to the 
        /// 'Go nextPage' link.
        /// Default: "ui-icon-seek-next".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("ui-icon-seek-next")]
        [WidgetOption]
        [C1Description("PagerSettings.NextPageClass")]
        public string NextPageClass
        {
            get
            {
                // The fallback is the jQuery UI icon class, and must match the DefaultValue
                // attribute.
                return this.GetPropertyValue<string>("NextPageClass", "ui-icon-seek-next");
            }
            set
            {
                this.SetPropertyValue<string>("NextPageClass", value);
            }
        }

        /// <summary>
        /// A value indicates the text shown for 'Go next page' link.
        /// Default: "Next".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("Next")]
        [WidgetOption]
        [C1Description("PagerSettings.NextPageText")]
        public string NextPageText
        {
            get
            {
                // The fallback is localized, with "Next" used when no resource is found.
                return this.GetPropertyValue("NextPageText", C1Localizer.GetString("PagerSettings.NextPageTextValue", "Next"));
            }
            set
            {
                this.SetPropertyValue("NextPageText", value);
            }
        }

        /// <summary>
        /// A value indicates the number of pagers shown 
        /// in the pager panel.
        /// Default: 10.
        /// Type: System.Int32.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(10)]
        [WidgetOption]
        [C1Description("PagerSettings.PageButtonCount")]
        public int PageButtonCount
        {
            get
            {
                // Ten buttons are used when nothing is stored. The setter guarantees any stored
                // value is at least 1.
                return this.GetPropertyValue<int>("PageButtonCount", 10);
            }
            set
            {
                // Zero or negative counts are rejected here, so the widget never receives a pager
                // with no buttons.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value", "Must be greater than zero");
                }
                this.SetPropertyValue<int>("PageButtonCount", value);
            }
        }

        /// <summary>
        /// A value indicates the css class of the "Go previousPage"
        /// button. If PreviousPageText is set, the css class will add to the 
        /// 'Go previousPage' link.
        /// Default: "ui-icon-seek-prev".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("ui-icon-seek-prev")]
        [WidgetOption]
        [C1Description("PagerSettings.PreviousPageClass")]
        public string PreviousPageClass
        {
            get
            {
                // Uses inferred generic arguments. The behaviour is the same as the explicit
                // string form used by the other class properties.
                return this.GetPropertyValue("PreviousPageClass", "ui-icon-seek-prev");
            }
            set
            {
                this.SetPropertyValue("PreviousPageClass", value);
            }
        }

        /// <summary>
        /// A value indicates the text shown for 'Go previous page' link.
        /// Default: "Previous".
        /// Type: System.String.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue("Previous")]
        [WidgetOption]
        [C1Description("PagerSettings.PreviousPageText")]
        public string PreviousPageText
        {
            get
            {
                // The fallback is localized, with "Previous" used when no resource is found.
                return this.GetPropertyValue<string>("PreviousPageText", C1Localizer.GetString("PagerSettings.PreviousPageTextValue", "Previous"));
            }
            set
            {
                this.SetPropertyValue("PreviousPageText", value);
            }
        }

        /// <summary>
        /// Indicates the total page count.
        /// Default: 1.
        /// Type: System.Int.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(1)]
        [WidgetOption()]
        [C1Description("C1Pager.PageCount")]
        public int PageCount
        {
            get
            {
                // A pager always reports at least one page. The default is 1, and the setter
                // rejects lower values.
                return this.GetPropertyValue<int>("PageCount", 1);
            }
            set
            {
                // Rejects values below 1. For example, PageCount = 0 throws instead of producing
                // an empty pager.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value", "Must be greater than zero");   
                }
                this.SetPropertyValue("PageCount", value);
            }
        }

        /// <summary>
        /// Value indicates current page index.
        /// Default: 0.
        /// Type: System.Int.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue(0)]
        [WidgetOption()]
        [C1Description("C1Pager.PageIndex")]
        public int PageIndex
        {
            get
            {
                // The page index is zero-based, so 0 is the first page.
                return this.GetPropertyValue<int>("PageIndex", 0);
            }
            set
            {
                // Only negative values are rejected. The setter does not check the index against
                // PageCount, so an index of 5 with PageCount 3 is stored as given.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Must be greater than or equal to zero");   
                }
                this.SetPropertyValue("PageIndex", value);
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// A client side PageIndexChanging event. This event
        /// triggers before the UI response to pagerIndexChange and return
        /// this value can let the changing operation 
        /// to be canceled.
        /// Default: "".
        /// Type: System.String.
        /// Code example:
        /// function onPageIndexChanging(e, args) {
        ///     if(args.pageIndex == 0) return false;//cancel this action if changed
        ///                                     //to the first page.
        /// }
        /// In JavaScript.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Pager.OnClientPageIndexChanging")]
        [WidgetEvent("e, args")]
        public string OnClientPageIndexChanging
        {
            get
            {
                // An empty string means no client handler is attached.
                return this.GetPropertyValue("OnClientPageIndexChanging", string.Empty);
            }
            set
            {
                this.SetPropertyValue("OnClientPageIndexChanging", value);
            }
        }

        /// <summary>
        /// A client side PageIndexChanged event. This event
        /// triggers after the UI finishes to pagerIndexChange.
        /// Default: "".
        /// Type: System.String.
        /// Code example:
        /// function onPageIndexChanged(e, args) {
        ///     alert("Now the selected page is: " + args.pageIndex);
        /// }
        /// In JavaScript.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Category.ClientSideEvents")]
        [C1Description("C1Pager.OnClientPageIndexChanged")]
        [WidgetEvent("e")]
        public string OnClientPageIndexChanged
        {
            get
            {
                // An empty string means no client handler is attached. The declared handler
                // signature is "e" only.
                return this.GetPropertyValue("OnClientPageIndexChanged", string.Empty);
            }
            set
            {
                this.SetPropertyValue("OnClientPageIndexChanged", value);
            }
        }
        #endregion
    }
}
