/*
 * Declares the carousel extender that attaches to a Panel. The constructor checks the license
 * first, then gives the pager its starting position. The license result is kept in a field and
 * handed on during pre-render. The nested settings fields back properties that create their
 * objects on first read.
 */
using HPosition = C1.Web.Wijmo.Extenders.PositionHorizontal;
using VPosition = C1.Web.Wijmo.Extenders.PositionVertical;
using System;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Web;
using System.ComponentModel;
using System.Resources;
using System.Security.Permissions;
using System.Security;
using System.Security.Cryptography;
using System.Xml.XPath;
using C1.Web.Wijmo.Extenders.Localization;
using C1.Web.Wijmo.Extenders.Licensing;
using C1.Util.Licensing;

namespace C1.Web.Wijmo.Extenders.C1Carousel
{
	/// <summary>
	/// Extender for the carousel that can scroll images horizontally or vertically.
	/// </summary>
	[TargetControlType(typeof(Panel))]
	[ToolboxBitmap(typeof(C1CarouselExtender), "C1Carousel.png")]
	[ToolboxItem(true)]
	[WidgetDependencies(typeof(WijCarousel))]
	[LicenseProviderAttribute()]
	public partial class C1CarouselExtender : WidgetExtenderControlBase
	{
		#region Fields

		/// <summary>
		/// Set once by VerifyLicense in the constructor and read in OnPreRender; it stays false
		/// unless validation succeeds.
		/// </summary>
		private bool _productLicensed = false;
		private Animation _animation = null;
		private CarouselButtonStyle _prevBtnClass = null;
		private CarouselButtonStyle _nextBtnClass = null;
		private PositionSettings _pagerPosition = null;
		private PositionSettings _controlPosition = null;
		private CarouselThumbnails _thumbnails = null;

		#endregion

		#region Ctor


		public C1CarouselExtender()
        {
			// Runs before any property is touched, so the license flag is already set when
			// pre-render reads it.
			VerifyLicense();

			// Reading PagerPosition creates its settings object. These starting values match the
			// Right and Bottom baseline that ShouldSerializePagerPosition tests, so a pager left
			// at them is not persisted.
			this.PagerPosition.My.Left = HPosition.Right;
            this.PagerPosition.My.Top = VPosition.Top;
            this.PagerPosition.At.Left = HPosition.Right;
            this.PagerPosition.At.Top = VPosition.Bottom;
        }
		#endregion

		#region Properties

		/// <summary>
		/// Get a value indicates if we're using wijmo mobile widgets.
		/// </summary>
		internal override bool IsWijMobileExtender
		{
			get
			{
				return false;
			}
		}

		#endregion

		private void VerifyLicense()
        {
			var licinfo = ProviderInfo.Validate(typeof(C1CarouselExtender), this, false);
			// A local-host request counts as licensed even when validation fails.
			_productLicensed = licinfo.IsValid || licinfo.IsLocalHost;
        }

		protected override void OnPreRender(EventArgs e)
		{
			// The license flag is passed on before the base pre-render runs.
			LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			base.OnPreRender(e);
		}
	}
}
