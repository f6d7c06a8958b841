#region Using directives

using System;
using System.Drawing;

using C1.Win.CalviNix.Localization;
using C1.Util.Win;
using System.Windows.Forms;
using System.ComponentModel;
#endregion

namespace C1.Win.CalviNix
{
	#region TopicBarPagesStyle class
	/// <summary>
	/// Provides styles for C1TopicBar pages.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class TopicBarPagesStyle
	{
		TopicPageStyle _normalPage;
		TopicPageStyle _specialPage;

		/// <summary>
		/// Initializes a new instance of the TopicBarPagesStyle class.
		/// </summary>
		/// <param name="normalPage">Specifies information on TopicPageStyle for TopicPages with UseSpecialStyle = false.</param>
		/// <param name="specialPage">Specifies information on TopicPageStyle for TopicPages with UseSpecialStyle = true.</param>
		public TopicBarPagesStyle( TopicPageStyle normalPage, TopicPageStyle specialPage )
		{
			_normalPage = normalPage;
			_specialPage = specialPage;
		}

		/// <summary>
		/// Gets the style of page. 
		/// </summary>
		[C1Description("TopicBarPagesStyle.NormalPage", "Gets the style of page.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public TopicPageStyle NormalPage
		{
			get
			{
				 return _normalPage;
			}
		}

		internal bool ShouldSerializeNormalPage()
		{
			// The page style is serialized when any one of its five properties differs from its
			// default.
			return( _normalPage.ShouldSerializeMouseOverCaption() ||
				_normalPage.ShouldSerializeNormalCaption() ||
				_normalPage.ShouldSerializePressedCaption() ||
				_normalPage.ShouldSerializeBackgroundColor() ||
				_normalPage.ShouldSerializeBorderColor() );
		}

		void ResetNormalPage()
		{
			_normalPage.ResetPressedCaption();
			_normalPage.ResetNormalCaption();
			_normalPage.ResetMouseOverCaption();
			_normalPage.ResetBackgroundColor();
			_normalPage.ResetBorderColor();
		}
		/// <summary>
		/// Gets the style of special page. 
		/// </summary>
		[C1Description("TopicBarPagesStyle.SpecialPage", "Gets the style of special page.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public TopicPageStyle SpecialPage
		{
			get
			{
				return _specialPage;
			}
		}

		internal bool ShouldSerializeSpecialPage()
		{
			return( _specialPage.ShouldSerializeMouseOverCaption() ||
				_specialPage.ShouldSerializeNormalCaption() ||
				_specialPage.ShouldSerializePressedCaption() ||
				_specialPage.ShouldSerializeBackgroundColor() ||
				_specialPage.ShouldSerializeBorderColor() );
		}

		void ResetSpecialPage()
		{
			_specialPage.ResetMouseOverCaption();
			_specialPage.ResetNormalCaption();
			_specialPage.ResetPressedCaption();
			_specialPage.ResetBackgroundColor();
			_specialPage.ResetBorderColor();
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object. 
		/// </summary>
		/// <param name="obj">
		/// The Object to compare with the current Object.
		/// </param>
		/// <returns>
		/// true if the specified Object is equal to the current
		/// Object; otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicBarPagesStyle))
				return false;

			TopicBarPagesStyle t = (TopicBarPagesStyle)obj;
			// Compares both page styles by value, but GetHashCode below stays reference based.
			return( NormalPage.Equals( t.NormalPage ) && SpecialPage.Equals( t.SpecialPage ) );
		}

		/// <summary>
		/// Serves as a hash function for a particular type, suitable
		/// for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>A hash code for the current Object.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>A String that represents the current Object.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Attaches both page styles to the specified topic bar.
		/// </summary>
		/// <param name="topicBar"></param>
		internal void AttachToBar( C1TopicBar topicBar )
		{
			_normalPage.SetOwner( topicBar );
			_specialPage.SetOwner( topicBar );
		}

		internal void CopyFrom( TopicBarPagesStyle style )
		{
			// Only a style whose source page differs from the defaults is copied, so untouched
			// pages keep the target's current values.
			if ( style.ShouldSerializeNormalPage() )
				NormalPage.CopyFrom( style.NormalPage );

			if ( style.ShouldSerializeSpecialPage() )
				SpecialPage.CopyFrom( style.SpecialPage );
		}
	}
	#endregion

	#region TopicBarRenderer

	/// <summary>
	/// Represents a base class containing methods for rendering TopicBar control elements.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public abstract class TopicBarRenderer : VisualStyleRenderer
	{

		#region Public Methods
		/// <summary>
		/// Draws the title background of a page.
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle. </param>
		/// <param name="special">true if page is special. </param>
		/// <param name="hot">true if hot. </param>
		/// <param name="pressed">true if pressed. </param>
		/// <param name="style">true if using the rendering style. </param>
		/// <param name="color">Background color.</param>
		public abstract void DrawPageTitleBackground(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool hot, bool pressed, bool style, Color color);
		/// <summary>
		/// Draws the body background of a page.
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle. </param>
		/// <param name="clip">Clip Rectangle. </param>
		/// <param name="special">true if page is special. </param>
		/// <param name="style">true if using the rendering style. </param>
		/// <param name="color">Background color.</param>
		public abstract void DrawPageBodyBackground(C1TopicBar bar, Graphics g, Rectangle r, Rectangle clip, bool special, bool style, Color color);
		/// <summary>
		/// Draws the border of a page.
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle. </param>
		/// <param name="special">true if page is special. </param>
		/// <param name="style">true if using the rendering style. </param>
		/// <param name="color">Border color.</param>
		public abstract void DrawPageBorder(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool style, Color color);
		/// <summary>
		/// Draws the current page indicator of a page.
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle.</param>
		/// <param name="special">true if page is special. </param>
		/// <param name="collapsed">true if collapsed. </param>
		/// <param name="hot">true if hot. </param>
		/// <param name="style">true if using the rendering style. </param>
		/// <param name="color">Indicator color.</param>
		public abstract void DrawPageIndicator(C1TopicBar bar, Graphics g, Rectangle r, bool special, bool collapsed, bool hot, bool style, Color color);
		/// <summary>
		/// Draws the description text of a page. 
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle.</param>
		/// <param name="text">Text to draw.</param>
		/// <param name="font">Font with which to draw text.</param>
		/// <param name="color">Text color.</param>
		/// <param name="sf">StringFormat with which to draw text.</param>
		/// <param name="special">true if page is special. </param>
		/// <param name="hover">true if mouse is over.</param>
		public abstract void DrawPageTitleText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool special, bool hover);

		/// <summary>
		/// Draws the link text of a page. 
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle.</param>
		/// <param name="text">Text to draw.</param>
        /// <param name="font">Font with which to draw text.</param>
		/// <param name="color">Text color.</param>
		/// <param name="sf">StringFormat with which to draw text.</param>
		/// <param name="hover">true if mouse is over.</param>
		/// <param name="enabled">true if link is enabled.</param>
		public abstract void DrawLinkText(C1TopicBar bar, Graphics g, Rectangle r, string text, Font font, Color color, StringFormat sf, bool hover, bool enabled);
		#endregion
		
		#region Ctor
		internal TopicBarRenderer( VisualStyle vs )
			:base( vs )
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Draws the background of a control.
		/// </summary>
		/// <param name="bar">C1TopicBar.</param>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="r">Background Rectangle. </param>
		public virtual bool DrawControlBackground( C1TopicBar bar, Graphics g, Rectangle r )
		{
			// Returns false when a background image is set, so the caller paints the image itself.
			if( bar.BackgroundImage != null )
				return false;

			VisualStyleDescriptor vsd = GetStyleDescriptorAndCheck( bar );
			Brush brush;

			// A custom back color is used when it differs from either default. The workspace color
			// is used only when it matches both the descriptor color and the control default.
			if( !bar.BackColor.Equals( vsd.BackColor ) || !bar.BackColor.Equals( Control.DefaultBackColor ) )
				brush = vsd.CreateBrush( bar.BackColor );
			else
				brush = vsd.CreateBrush( SystemColors.AppWorkspace );

			g.FillRectangle( brush, r );
			return true;
		}

		
		/// <summary>
		/// Draws the image of a page.
		/// </summary>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="page">A page.</param>
		/// <param name="r">Image Rectangle.</param>
		public virtual void DrawPageImage( Graphics g, C1TopicPage page, Rectangle r )
		{
			if( page.TitleImage == null )
				return;

			Rectangle rect = r;
            // The transparent color comes from the bar's image list, so this assumes the page
            // belongs to a bar that has one.
            Color color = page.TopicBar.ImageList.TransparentColor;
			Image img = VisualStyleRenderer.FitImageToRectangle( page.TitleImage, color, ref rect );

			if( img != null && !rect.IsEmpty )
				g.DrawImage( img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
		}
		
		/// <summary>
		/// Draws the image of a link.
		/// </summary>
		/// <param name="g">Graphics for drawing.</param>
		/// <param name="link">A link.</param>
		/// <param name="r">Image Rectangle.</param>
		public virtual void DrawLinkImage( Graphics g, C1TopicLink link, Rectangle r )
		{
			if( link.ImageFromList == null )
				return;

			Rectangle rect = r;
			// The transparent color here comes from the link's page image list, not from the
			// bar's.
			Color color = link.TopicPage.ImageList.TransparentColor;
			Image img = VisualStyleRenderer.FitImageToRectangle( link.ImageFromList, color, ref rect );

			if( img != null && !rect.IsEmpty )
			{
				if( link.Enabled )
					g.DrawImage( img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel );
				else
					CommandBarRenderer.DrawDisabledImage( g, rect, img );
			}
		}
		#endregion
	}

	#endregion
}
