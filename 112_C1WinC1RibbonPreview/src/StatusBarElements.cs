/*
 * Exposes the status bar's controls of a C1RibbonPreview to the designer as one expandable object.
 * The constructor wraps each of eight controls owned by the preview in a preview element tagged
 * with its RibbonPreviewAction. The status text gets a label element, the progress bar and zoom
 * track bar get plain base elements, and the four page-view buttons and the zoom level button get
 * button elements. Every wrapper is exposed through a read-only property with content
 * serialization. Each property has a ShouldSerialize method, found by name, that defers to
 * Util.ShouldSerializeObject to decide whether the designer writes it.
 */
using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
	/// <summary>
	/// The converter attribute is what lets the property grid expand this object into its element
	/// properties.
	/// </summary>
	[TypeConverter(typeof(UnsortedExpandableConverter))]
	public class StatusBarElements
	{
		LabelPreviewElement _statusLabel;
		BasePreviewElement _progressBar;				
		
		ButtonPreviewElement _pageViewSingle;
		ButtonPreviewElement _pageViewContinuous;
		ButtonPreviewElement _pageViewTwoUp;
		ButtonPreviewElement _pageViewTwoUpContinuous;

		BasePreviewElement _zoomTrack;
		ButtonPreviewElement _zoomLevel;

		#region constructor

		/// <summary>
		/// All eight elements are created with false as their last argument and live as long as
		/// this object. rpc must already own each control read here.
		/// </summary>
		internal StatusBarElements(C1RibbonPreview rpc)
		{
			_statusLabel = new LabelPreviewElement(rpc, rpc._statusLabel, RibbonPreviewAction.StatusLabel, false);
			_progressBar = new BasePreviewElement(rpc, rpc._sbProgressBar, RibbonPreviewAction.ProgressBar, false);
			_pageViewSingle = new ButtonPreviewElement(rpc, rpc._singlePageButton, RibbonPreviewAction.PageViewSingle, false);
			_pageViewContinuous = new ButtonPreviewElement(rpc, rpc._continuousViewButton, RibbonPreviewAction.PageViewContinuous, false);
			_pageViewTwoUp = new ButtonPreviewElement(rpc, rpc._twoPagesButton, RibbonPreviewAction.PageViewTwoUp, false);
			_pageViewTwoUpContinuous = new ButtonPreviewElement(rpc, rpc._twoPagesContinuousButton, RibbonPreviewAction.PageViewTwoUpContinuous, false);
			
			// The zoom track bar and the zoom level button are separate elements with separate
			// actions, ZoomTrack and ZoomLevel, so each can be set up on its own.
			_zoomTrack = new BasePreviewElement(rpc, rpc._zoomTrackBar, RibbonPreviewAction.ZoomTrack, false);
			_zoomLevel = new ButtonPreviewElement(rpc, rpc._sbZoomLevelButton, RibbonPreviewAction.ZoomLevel, false);
		}

		#endregion

		#region public

		/// <summary>
		/// There is no setter, because designer changes go into the returned element itself; every
		/// other property in this class works the same way.
		/// </summary>
		[C1Description("StatusBarElements.StatusLabel", "Gets the element for the StatusLabel item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public LabelPreviewElement StatusLabel
		{
			get { return _statusLabel; }
		}

		[C1Description("StatusBarElements.ProgressBar", "Gets the element for the ProgressBar item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public BasePreviewElement ProgressBar
		{
			get { return _progressBar; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeProgressBar()
		{
			// The designer finds these methods by property name, so their order in the class does
			// not matter; that is why StatusLabel's method can follow ProgressBar's.
			return Util.ShouldSerializeObject(_progressBar);
		}

		//area for conditional serialization
		protected bool ShouldSerializeStatusLabel()
		{
			return Util.ShouldSerializeObject(_statusLabel);
		}

		[C1Description("StatusBarElements.PageViewSingle", "Gets the element for the PageViewSingle action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement PageViewSingle
		{
			get { return _pageViewSingle; }
		}

		//area for conditional serialization
		protected bool ShouldSerializePageViewSingle()
		{
			// This returns whatever Util.ShouldSerializeObject reports for the element. The
			// methods for the other page-view buttons and the zoom items repeat this.
			return Util.ShouldSerializeObject(_pageViewSingle);
		}

		[C1Description("StatusBarElements.PageViewContinuous", "Gets the element for the PageViewContinuous action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement PageViewContinuous
		{
			get { return _pageViewContinuous; }
		}

		//area for conditional serialization
		protected bool ShouldSerializePageViewContinuous()
		{
			return Util.ShouldSerializeObject(_pageViewContinuous);
		}

		[C1Description("StatusBarElements.PageViewTwoUp", "Gets the element for the PageViewTwoUp action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement PageViewTwoUp
		{
			get { return _pageViewTwoUp; }
		}

		//area for conditional serialization
		protected bool ShouldSerializePageViewTwoUp()
		{
			return Util.ShouldSerializeObject(_pageViewTwoUp);
		}

		[C1Description("StatusBarElements.PageViewTwoUpContinuous", "Gets the element for the PageViewTwoUpContinuous action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement PageViewTwoUpContinuous
		{
			get { return _pageViewTwoUpContinuous; }
		}

		//area for conditional serialization
		protected bool ShouldSerializePageViewTwoUpContinuous()
		{
			return Util.ShouldSerializeObject(_pageViewTwoUpContinuous);
		}

		[C1Description("StatusBarElements.ZoomTrack", "Gets the element for the ZoomTrack item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public BasePreviewElement ZoomTrack
		{
			get { return _zoomTrack; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeZoomTrack()
		{
			return Util.ShouldSerializeObject(_zoomTrack);
		}

		[C1Description("StatusBarElements.ZoomLevel", "Gets the element for the ZoomLevel action.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public ButtonPreviewElement ZoomLevel
		{
			get { return _zoomLevel; }
		}

		//area for conditional serialization
		protected bool ShouldSerializeZoomLevel()
		{
			return Util.ShouldSerializeObject(_zoomLevel);
		}

		#endregion
	}
}
