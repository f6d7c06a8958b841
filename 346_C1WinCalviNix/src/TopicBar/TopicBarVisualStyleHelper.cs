/*
 * Builds the link and page style objects for a topic bar, either from a defaults object chosen by
 * the bar's base visual style or from a supplied theme descriptor. Each method picks one defaults
 * class, calls Reset on it where that branch does, copies its colors and fonts into new style
 * objects, and then binds the result to the bar with SetBar. Link styles and page styles group the
 * visual styles differently, so one style can be served by different defaults classes in each.
 */
using C1.Win.CalviNix;
using System.Drawing;

namespace C1.Win.CalviNix.TopicBar
{
	internal class TopicBarVisualStyleHelper
	{
		/// <summary>
		/// Link text has four states; each branch fills the normal, hot, disabled and pressed color
		/// and font from a single defaults object.
		/// </summary>
		public TopicBarStyle GetLinkStyle( C1TopicBar topicBar )
		{
			Color defHot, defNorm;
			Color disabled, pressed;
			Font defHotF, defNormF;
			Font disabledF, pressedF;
			// Only System, Custom and WindowsXP get their own branch; every other base style,
			// including the Office2007 and Office2010 values listed in GetPageStyle, takes the
			// Office 2003 defaults in the default branch.
			switch( topicBar.VisualStyleBase )
			{
				case VisualStyle.System:
					VsdOffice2010System vsdSys = new VsdOffice2010System( topicBar );
					// Reset is called on the System defaults before any value is read; the other
					// two branches here read their defaults without it.
					vsdSys.Reset();

					// Normal, hot and pressed share one color, so in this branch hover shows only
					// through the hot font.
					defNorm = defHot = pressed = vsdSys.DefaultTopicLinkTextColor;
					disabled = vsdSys.DefaultTopicLinkTextColorDisabled;

					// In every branch, disabled and pressed text reuse the normal font; only hot
					// text gets its own font.
					defNormF = disabledF = pressedF = vsdSys.DefaultTopicLinkTextFont;
					defHotF = vsdSys.DefaultTopicLinkTextFontHot;
					break;
				// Custom shares the WindowsXP defaults here, whereas GetPageStyle sends Custom to
				// the classic defaults.
				case VisualStyle.Custom:
				case VisualStyle.WindowsXP:
					VsdWindowsXP vsdXP = new VsdWindowsXP( topicBar );

					defNorm = defHot = pressed = vsdXP.DefaultTopicLinkTextColor;
					// Overrides the chained assignment above, making WindowsXP the only branch
					// with a distinct hot color.
					defHot = vsdXP.DefaultTopicLinkTextColorHot;
					disabled = vsdXP.DefaultTopicLinkTextColorDisabled;

					defNormF = disabledF = pressedF = vsdXP.DefaultTopicLinkTextFont;
					defHotF = vsdXP.DefaultTopicLinkTextFontHot;
					break;
				// The Office 2003 defaults, like the XP ones here, are read without Reset.
				default:
					VsdOffice2003 vsdOff = new VsdOffice2003( topicBar );
					defNorm = defHot = pressed = vsdOff.DefaultTopicLinkTextColor;
					disabled = vsdOff.DefaultTopicLinkTextColorDisabled;

					defNormF = disabledF = pressedF = vsdOff.DefaultTopicLinkTextFont;
					defHotF = vsdOff.DefaultTopicLinkTextFontHot;
					break;
			}
			// Argument order is font then color for each state: normal, hot, disabled, pressed.
			TopicBarStyle style = new TopicBarStyle( defNormF, defNorm, defHotF, defHot, 
				disabledF, disabled, pressedF, pressed );
			// Binds the new style to this bar after construction; both overloads of both methods
			// end this way.
			style.SetBar( topicBar );
			return style;

		}

		/// <summary>
		/// Maps the descriptor's link fonts and colors one-to-one, with no visual-style switch and
		/// no defaults object, so every state can differ.
		/// </summary>
		public TopicBarStyle GetLinkStyle( C1TopicBar topicBar, C1TopicBar.ThemeDescriptor theme )
		{
			TopicBarStyle style = new TopicBarStyle( theme.LinkDefaultFont, theme.LinkDefaultForeColor, theme.LinkHotFont, theme.LinkHotForeColor,
				theme.LinkDisabledFont, theme.LinkDisabledForeColor, theme.LinkPressedFont, theme.LinkPressedForeColor );
			style.SetBar( topicBar );
			return style;
		}

		/// <summary>
		/// Pages have a normal and a focused look, each made of three caption states (normal, hot,
		/// pressed) plus a page back color and border color; the focused set is read from the
		/// defaults' Special properties.
		/// </summary>
		public TopicBarPagesStyle GetPageStyle( C1TopicBar topicBar )
		{
			TopicPageCaptionStyle normCap, hotCap, pressedCap, focusedCap, focusedHotCap, focusedPressedCap;
			TopicPageStyle norm, focused;
			// Example: Office2010Silver enters the Office group, the inner switch builds
			// VsdOffice2007Silver, Reset runs, and all six caption styles come from it; Custom
			// matches no case and lands in the VsdClassic default branch.
			switch( topicBar.VisualStyleBase )			
			{
				// WindowsXP reads its defaults without calling Reset, as does the classic default
				// branch.
				case VisualStyle.WindowsXP:
					
					VsdWindowsXP vsdXP = new VsdWindowsXP( topicBar );
					normCap = new TopicPageCaptionStyle( vsdXP.DefaultPageCaptionForeColor, vsdXP.DefaultPageCaptionFont, vsdXP.DefaultPageCaptionBackColor, vsdXP.DefaultPageArrowColor );
					hotCap = new TopicPageCaptionStyle( vsdXP.DefaultPageCaptionForeColorHot, vsdXP.DefaultPageCaptionFontHot, vsdXP.DefaultPageCaptionBackColorHot, vsdXP.DefaultPageArrowColorHot );
					pressedCap = new TopicPageCaptionStyle( vsdXP.DefaultPageCaptionForeColorPressed, vsdXP.DefaultPageCaptionFontPressed, vsdXP.DefaultPageCaptionBackColorPressed, vsdXP.DefaultPageArrowColorPressed );
					focusedCap = new TopicPageCaptionStyle( vsdXP.SpecialPageCaptionForeColor, vsdXP.SpecialPageCaptionFont, vsdXP.SpecialPageCaptionBackColor, vsdXP.SpecialPageArrowColor );
					focusedHotCap = new TopicPageCaptionStyle( vsdXP.SpecialPageCaptionForeColorHot, vsdXP.SpecialPageCaptionFontHot, vsdXP.SpecialPageCaptionBackColorHot, vsdXP.SpecialPageArrowColorHot );
					focusedPressedCap = new TopicPageCaptionStyle( vsdXP.SpecialPageCaptionForeColorPressed, vsdXP.SpecialPageCaptionFontPressed, vsdXP.SpecialPageCaptionBackColorPressed, vsdXP.SpecialPageArrowColorPressed );
					norm = new TopicPageStyle( normCap, hotCap, pressedCap, vsdXP.DefaultPageBackColor, vsdXP.DefaultPageBorderColor );
					focused = new TopicPageStyle( focusedCap, focusedHotCap, focusedPressedCap, vsdXP.SpecialPageBackColor, vsdXP.SpecialPageBorderColor );
					break;

				// All six Office 2007 and 2010 values share one branch; the inner switch only
				// chooses which defaults class feeds the identical reads below.
				case VisualStyle.Office2007Black:
				case VisualStyle.Office2007Blue:
				case VisualStyle.Office2007Silver:
				case VisualStyle.Office2010Blue:
				case VisualStyle.Office2010Silver:
				case VisualStyle.Office2010Black:
					VsdOffice2007 vsdOffice2007;
					// The outer case has already narrowed the value to these six, so the inner
					// default is reached only by Office2010Black.
					switch( topicBar.VisualStyleBase )
					{
						case VisualStyle.Office2007Black:
							vsdOffice2007 = new VsdOffice2007Black( topicBar );
							break;
						case VisualStyle.Office2007Blue:
							vsdOffice2007 = new VsdOffice2007Blue( topicBar );
							break;
						case VisualStyle.Office2007Silver:
							vsdOffice2007 = new VsdOffice2007Silver( topicBar );
							break;
						// Office2010Blue and Office2010Silver reuse the 2007 Blue and Silver
						// classes.
						case VisualStyle.Office2010Blue:
							vsdOffice2007 = new VsdOffice2007Blue( topicBar );
							break;
						case VisualStyle.Office2010Silver:
							vsdOffice2007 = new VsdOffice2007Silver( topicBar );
							break;
						// Office2010Black is the only value in this group with its own 2010 class.
						default:
							vsdOffice2007 = new VsdOffice2010Black( topicBar );
							break;
					}
					// Reset runs once on whichever class was chosen, before any property is read.
					vsdOffice2007.Reset();
					// Caption style argument order is fore color, font, back color, arrow color.
					normCap = new TopicPageCaptionStyle( vsdOffice2007.DefaultPageCaptionForeColor, vsdOffice2007.DefaultPageCaptionFont, vsdOffice2007.DefaultPageCaptionBackColor, vsdOffice2007.DefaultPageArrowColor );
					hotCap = new TopicPageCaptionStyle( vsdOffice2007.DefaultPageCaptionForeColorHot, vsdOffice2007.DefaultPageCaptionFontHot, vsdOffice2007.DefaultPageCaptionBackColorHot, vsdOffice2007.DefaultPageArrowColorHot );
					pressedCap = new TopicPageCaptionStyle( vsdOffice2007.DefaultPageCaptionForeColorPressed, vsdOffice2007.DefaultPageCaptionFontPressed, vsdOffice2007.DefaultPageCaptionBackColorPressed, vsdOffice2007.DefaultPageArrowColorPressed );
					focusedCap = new TopicPageCaptionStyle( vsdOffice2007.SpecialPageCaptionForeColor, vsdOffice2007.SpecialPageCaptionFont, vsdOffice2007.SpecialPageCaptionBackColor, vsdOffice2007.SpecialPageArrowColor );
					focusedHotCap = new TopicPageCaptionStyle( vsdOffice2007.SpecialPageCaptionForeColorHot, vsdOffice2007.SpecialPageCaptionFontHot, vsdOffice2007.SpecialPageCaptionBackColorHot, vsdOffice2007.SpecialPageArrowColorHot ); ;
					focusedPressedCap = new TopicPageCaptionStyle( vsdOffice2007.SpecialPageCaptionForeColorPressed, vsdOffice2007.SpecialPageCaptionFontPressed, vsdOffice2007.SpecialPageCaptionBackColorPressed, vsdOffice2007.SpecialPageArrowColorPressed );
					// TopicPageStyle takes the normal, hot and pressed captions followed by the
					// page back and border colors.
					norm = new TopicPageStyle( normCap, hotCap, pressedCap, vsdOffice2007.DefaultPageBackColor, vsdOffice2007.DefaultPageBorderColor );
					focused = new TopicPageStyle( focusedCap, focusedHotCap, focusedPressedCap, vsdOffice2007.SpecialPageBackColor, vsdOffice2007.SpecialPageBorderColor );
					break;
				// The three Office 2003 values share one VsdOffice2003 built from the same bar;
				// nothing in this branch passes the chosen variant to it.
				case VisualStyle.Office2003Blue:
				case VisualStyle.Office2003Olive:
				case VisualStyle.Office2003Silver:
					VsdOffice2003 vsdOffice2003 = new VsdOffice2003( topicBar );
					vsdOffice2003.Reset();
					normCap = new TopicPageCaptionStyle( vsdOffice2003.DefaultPageCaptionForeColor, vsdOffice2003.DefaultPageCaptionFont, vsdOffice2003.DefaultPageCaptionBackColor, vsdOffice2003.DefaultPageArrowColor );
					hotCap = new TopicPageCaptionStyle( vsdOffice2003.DefaultPageCaptionForeColorHot, vsdOffice2003.DefaultPageCaptionFontHot, vsdOffice2003.DefaultPageCaptionBackColorHot, vsdOffice2003.DefaultPageArrowColorHot );
					pressedCap = new TopicPageCaptionStyle( vsdOffice2003.DefaultPageCaptionForeColorPressed, vsdOffice2003.DefaultPageCaptionFontPressed, vsdOffice2003.DefaultPageCaptionBackColorPressed, vsdOffice2003.DefaultPageArrowColorPressed );
					focusedCap = new TopicPageCaptionStyle( vsdOffice2003.SpecialPageCaptionForeColor, vsdOffice2003.SpecialPageCaptionFont, vsdOffice2003.SpecialPageCaptionBackColor, vsdOffice2003.SpecialPageArrowColor );
					focusedHotCap = new TopicPageCaptionStyle( vsdOffice2003.SpecialPageCaptionForeColorHot, vsdOffice2003.SpecialPageCaptionFontHot, vsdOffice2003.SpecialPageCaptionBackColorHot, vsdOffice2003.SpecialPageArrowColorHot ); ;
					focusedPressedCap = new TopicPageCaptionStyle( vsdOffice2003.SpecialPageCaptionForeColorPressed, vsdOffice2003.SpecialPageCaptionFontPressed, vsdOffice2003.SpecialPageCaptionBackColorPressed, vsdOffice2003.SpecialPageArrowColorPressed );
					norm = new TopicPageStyle( normCap, hotCap, pressedCap, vsdOffice2003.DefaultPageBackColor, vsdOffice2003.DefaultPageBorderColor );
					focused = new TopicPageStyle( focusedCap, focusedHotCap, focusedPressedCap, vsdOffice2003.SpecialPageBackColor, vsdOffice2003.SpecialPageBorderColor );
					break;
				// System uses VsdOffice2010System, the same class GetLinkStyle uses for System,
				// and resets it first.
				case VisualStyle.System:
					VsdOffice2010System vsdSys = new VsdOffice2010System( topicBar );
					vsdSys.Reset();
					normCap = new TopicPageCaptionStyle( vsdSys.DefaultPageCaptionForeColor, vsdSys.DefaultPageCaptionFont, vsdSys.DefaultPageCaptionBackColor, vsdSys.DefaultPageArrowColor );
					hotCap = new TopicPageCaptionStyle( vsdSys.DefaultPageCaptionForeColorHot, vsdSys.DefaultPageCaptionFontHot, vsdSys.DefaultPageCaptionBackColorHot, vsdSys.DefaultPageArrowColorHot );
					pressedCap = new TopicPageCaptionStyle( vsdSys.DefaultPageCaptionForeColorPressed, vsdSys.DefaultPageCaptionFontPressed, vsdSys.DefaultPageCaptionBackColorPressed, vsdSys.DefaultPageArrowColorPressed );
					focusedCap = new TopicPageCaptionStyle( vsdSys.SpecialPageCaptionForeColor, vsdSys.SpecialPageCaptionFont, vsdSys.SpecialPageCaptionBackColor, vsdSys.SpecialPageArrowColor );
					focusedHotCap = new TopicPageCaptionStyle( vsdSys.SpecialPageCaptionForeColorHot, vsdSys.SpecialPageCaptionFontHot, vsdSys.SpecialPageCaptionBackColorHot, vsdSys.SpecialPageArrowColorHot ); ;
					focusedPressedCap = new TopicPageCaptionStyle( vsdSys.SpecialPageCaptionForeColorPressed, vsdSys.SpecialPageCaptionFontPressed, vsdSys.SpecialPageCaptionBackColorPressed, vsdSys.SpecialPageArrowColorPressed );
					norm = new TopicPageStyle( normCap, hotCap, pressedCap, vsdSys.DefaultPageBackColor, vsdSys.DefaultPageBorderColor );
					focused = new TopicPageStyle( focusedCap, focusedHotCap, focusedPressedCap, vsdSys.SpecialPageBackColor, vsdSys.SpecialPageBorderColor );
					break;

				// Reached by Custom and by any other value not listed above.
				default:
					VsdClassic vsdClass = new VsdClassic( topicBar );
					normCap = new TopicPageCaptionStyle( vsdClass.DefaultPageCaptionForeColor, vsdClass.DefaultPageCaptionFont, vsdClass.DefaultPageCaptionBackColor, vsdClass.DefaultPageArrowColor );
					hotCap = new TopicPageCaptionStyle( vsdClass.DefaultPageCaptionForeColorHot, vsdClass.DefaultPageCaptionFontHot, vsdClass.DefaultPageCaptionBackColorHot, vsdClass.DefaultPageArrowColorHot );
					pressedCap = new TopicPageCaptionStyle( vsdClass.DefaultPageCaptionForeColorPressed, vsdClass.DefaultPageCaptionFontPressed, vsdClass.DefaultPageCaptionBackColorPressed, vsdClass.DefaultPageArrowColorPressed );
					focusedCap = new TopicPageCaptionStyle( vsdClass.SpecialPageCaptionForeColor, vsdClass.SpecialPageCaptionFont, vsdClass.SpecialPageCaptionBackColor, vsdClass.SpecialPageArrowColor );
					focusedHotCap = new TopicPageCaptionStyle( vsdClass.SpecialPageCaptionForeColorHot, vsdClass.SpecialPageCaptionFontHot, vsdClass.SpecialPageCaptionBackColorHot, vsdClass.SpecialPageArrowColorHot ); ;
					focusedPressedCap = new TopicPageCaptionStyle( vsdClass.SpecialPageCaptionForeColorPressed, vsdClass.SpecialPageCaptionFontPressed, vsdClass.SpecialPageCaptionBackColorPressed, vsdClass.SpecialPageArrowColorPressed );
					norm = new TopicPageStyle( normCap, hotCap, pressedCap, vsdClass.DefaultPageBackColor, vsdClass.DefaultPageBorderColor );
					focused = new TopicPageStyle( focusedCap, focusedHotCap, focusedPressedCap, vsdClass.SpecialPageBackColor, vsdClass.SpecialPageBorderColor );
					break;						
			}

			// The normal page style goes first, the focused one second.
			TopicBarPagesStyle res = new TopicBarPagesStyle( norm, focused );
			res.SetBar( topicBar );
			return res;
		}

		/// <summary>
		/// Builds the same nested structure straight from the descriptor, with its Special
		/// properties feeding the focused caption states and page colors.
		/// </summary>
		public TopicBarPagesStyle GetPageStyle( C1TopicBar topicBar, C1TopicBar.ThemeDescriptor theme )
		{
			// The descriptor's Title values fill the caption fore color, font and back color, and
			// each state carries its own arrow color.
			TopicPageCaptionStyle normCap = new TopicPageCaptionStyle( theme.PageDefaultTitleForeColor, theme.PageDefaultTitleFont, theme.PageDefaultTitleBackColor, theme.PageDefaultArrowColor );
			TopicPageCaptionStyle hotCap = new TopicPageCaptionStyle( theme.PageHotTitleForeColor, theme.PageHotTitleFont, theme.PageHotTitleBackColor, theme.PageHotArrowColor );
			TopicPageCaptionStyle pressedCap = new TopicPageCaptionStyle( theme.PagePressedTitleForeColor, theme.PagePressedTitleFont, theme.PagePressedTitleBackColor, theme.PagePressedArrowColor );
			TopicPageCaptionStyle focusedNormCap = new TopicPageCaptionStyle( theme.PageSpecialTitleForeColor, theme.PageSpecialTitleFont, theme.PageSpecialTitleBackColor, theme.PageSpecialArrowColor );
			TopicPageCaptionStyle focusedHotCap = new TopicPageCaptionStyle( theme.PageSpecialHotTitleForeColor, theme.PageSpecialHotTitleFont, theme.PageSpecialHotTitleBackColor, theme.PageSpecialHotArrowColor );
			TopicPageCaptionStyle focusedPressedCap = new TopicPageCaptionStyle( theme.PageSpecialPressedTitleForeColor, theme.PageSpecialPressedTitleFont, theme.PageSpecialPressedTitleBackColor, theme.PageSpecialPressedArrowColor );
			TopicPageStyle norm = new TopicPageStyle( normCap, hotCap, pressedCap, theme.PageDefaultBackColor, theme.PageDefaultBorderColor ) ;
			TopicPageStyle focused = new TopicPageStyle( focusedNormCap, focusedHotCap, focusedPressedCap, theme.PageSpecialBackColor, theme.PageSpecialBorderColor );
			TopicBarPagesStyle res = new TopicBarPagesStyle( norm, focused );
			res.SetBar( topicBar );
			return res;
		}
	}
}
