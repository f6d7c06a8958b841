/*
 * Builds the Office2010Blue tables from Windows system colours instead of fixed numeric values.
 * Every member that Office2010BlueBaseColors overrides is overridden again here without calling
 * base, so none of that class's fixed palette reaches these tables. VisualStyle still returns the
 * same Office2010Blue value. Each Fill method builds a new object from SystemColors, and where it
 * needs to, uses an object initializer to set properties the constructor does not take. The button
 * method stores six states and then gives three of them one common border.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
namespace C1.Win.CalviNix
{
	class Office2010BlueColors : Office2010BlueBaseColors
	{
		#region Constructor
		/// <summary>
		/// Passes the styled control up the chain through Office2010BlueBaseColors.
		/// </summary>
		public Office2010BlueColors(IC1StyledControl disign)
			: base(disign)
		{

		}
		#endregion Constructor

		#region Overridden Colors Infomation
		/// <summary>
		/// Gets the visual style.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get { return VisualStyle.Office2010Blue; }
		}
		#endregion Overridden color Infomation

		/// <summary>
		/// Builds a new nav bar set instead of adjusting the base one. The object initializer
		/// writes its four properties after the constructor has run.
		/// </summary>
		protected override VsdOffice2007.NavBarColors FillNavBarColorTable()
		{
			return new VsdOffice2007.NavBarColors(SystemColors.ActiveBorder,
			SystemColors.GradientActiveCaption,
			SystemColors.ActiveCaption,
			SystemColors.ActiveCaption,
			SystemColors.ActiveBorder,
			SystemColors.InactiveBorder,
			SystemColors.ControlText,
				new Color[] {SystemColors.ControlDark,
						SystemColors.Control,
						SystemColors.ControlDark},
				new float[] { 0.0f, 0.5f, 1.0f })
			{
				// CollapsedHeaderPressedBackColor is the only fixed colour here and equals the
				// value Office2010BlueBaseColors uses; the other three come from SystemColors.
				DraggerFirstLine=SystemColors.Control,
				CollapsedHeaderTextColor=SystemColors.ControlText,
				CollapsedHeaderHotBackColor = SystemColors.ButtonShadow,
				CollapsedHeaderPressedBackColor = Color.FromArgb(186,196,207)
			};
		}
		/// <summary>
		/// Both back colours come from the system control palette, unlike the fixed SolidColor
		/// values in the base class.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return SystemColors.Control;
			}
		}
		public override Color NavBackColor
		{
			get
			{
				return SystemColors.ControlLight;
			}
		}
		/// <summary>
		/// Builds a fresh menu set. The selection gradient keeps four stops on 0.0, 0.49, 0.50 and
		/// 1.0 instead of the base class's five, and its second array holds one system colour at
		/// every stop.
		/// </summary>
		protected override VsdOffice2007.MenuColors FillMenuColorTable()
		{
			return new VsdOffice2007.MenuColors(
				   SystemColors.InactiveBorder, 
				   SystemColors.Window,    
				  SystemColors.ActiveBorder,   
				  SystemColors.ActiveBorder,    
				 SystemColors.Window,         
				SystemColors.ControlText,    
			   SystemColors.Window,          
			  SystemColors.MenuText,         
			 SystemColors.GrayText,         
			SystemColors.ActiveCaption,    
			SystemColors.Window,           
			SystemColors.ControlText, 
				new Color[] {
						SystemColors.ControlLight, 
						SystemColors.ControlLightLight, 
						SystemColors.ControlLight, 
						SystemColors.ControlLightLight},
				new Color[] { 
						SystemColors.GradientActiveCaption, 
						SystemColors.GradientActiveCaption, 
						SystemColors.GradientActiveCaption, 
						SystemColors.GradientActiveCaption},
				new float[] { 0.0f, 0.49f, 0.50f, 1.0f })
			{
				// MainArea is set through the object initializer, after the constructor has run.
				MainArea = SystemColors.Control
			};


		}
		/// <summary>
		/// Three stops on 0.0, 0.3 and 1.0, matching the three entries in each colour array.
		/// </summary>
		protected override VsdOffice2007.TabColors FillTabColorTable()
		{
			return new VsdOffice2007.TabColors(
				SystemColors.Window,
			SystemColors.ControlLight,
			SystemColors.ControlText,
			SystemColors.ControlText,
			SystemColors.ActiveBorder,
			SystemColors.HotTrack,
			SystemColors.Control,
				new Color[] { 
						SystemColors.ControlLightLight,
						SystemColors.ControlLightLight,
						SystemColors.Control},
				new Color[] { 
						SystemColors.Control,
						SystemColors.ControlLight,
						SystemColors.ControlLight},
				new float[] { 0.0f, 0.3f, 1.0f });

		}

		/// <summary>
		/// The first four arguments are the same for every state, and the fifth differs only for
		/// TS_DISABLED (GrayText instead of ControlText). So the states differ mainly in their two
		/// gradient arrays.
		/// </summary>
		private protected override void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable)
		{

			// Every state here has three colours per array on 0.0, 0.3 and 1.0, one stop fewer
			// than in Office2010BlueBaseColors.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_DISABLED] = new VsdOffice2007.BtnColors(
				SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.GrayText,
				new Color[] {							   
							SystemColors.ControlLight ,
							SystemColors.ControlLightLight, 
							SystemColors.ControlLight},              
				new Color[] {							 
							SystemColors.Control,               
							SystemColors.Control,             
							SystemColors.Control              
						   },
				new float[] { 0.0f, 0.3f, 1.0f });

			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED] = new VsdOffice2007.BtnColors(
				SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.ControlText,
				new Color[] {							   
								SystemColors.ControlDark ,
								SystemColors.ControlDark, 
								SystemColors.ControlDark},              
				new Color[] {							  
								SystemColors.GradientActiveCaption,   
								SystemColors.GradientActiveCaption,     
								SystemColors.GradientActiveCaption       
						   },
				new float[] { 0.0f, 0.3f, 1.0f });

			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = new VsdOffice2007.BtnColors(
				SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.ControlText,
				new Color[] {							   
								SystemColors.InactiveCaption,             
								SystemColors.InactiveCaption,            
								SystemColors.InactiveCaption              
						   },
				new Color[] {							   
								SystemColors.ControlLight,               
								SystemColors.ControlLight,             
								SystemColors.ControlLight
						   },
				new float[] { 0.0f, 0.3f, 1.0f });

			btnColorTable[C1.Util.Win.TOOLBAR.TS_NORMAL] = new VsdOffice2007.BtnColors(
				SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.ControlText,
				new Color[] {							   
							SystemColors.ControlLight ,
							SystemColors.ControlLightLight, 
							SystemColors.ControlLight},               
				new Color[] {							   
							SystemColors.Control,             
							SystemColors.Control,             
							SystemColors.Control              
						   },
				new float[] { 0.0f, 0.3f, 1.0f });

			// TS_HOT fills its first array with Highlight, the same colour given to the shared
			// border below.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT] = new VsdOffice2007.BtnColors(
							SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.ControlText,
				new Color[] {							   
									SystemColors.Highlight            ,     
									SystemColors.Highlight          ,       
									SystemColors.Highlight         
						   },
				new Color[] {							   
								SystemColors.Control,              
								SystemColors.Control,              
								SystemColors.Control              
						   },
				new float[] { 0.0f, 0.3f, 1.0f });

			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED] = new VsdOffice2007.BtnColors(
							SystemColors.ActiveBorder,
				SystemColors.InactiveBorder,
			SystemColors.GrayText,
			SystemColors.ControlLight,
			SystemColors.ControlText,
				new Color[] {							   
								SystemColors.ActiveCaption,              
								SystemColors.ActiveCaption,             
								SystemColors.ActiveCaption            
						   },
				new Color[] {							   
								SystemColors.GradientActiveCaption,              
								SystemColors.GradientActiveCaption,              
								SystemColors.GradientActiveCaption              
						   },
				new float[] { 0.0f, 0.3f, 1.0f });
			// set overriden border for three state

			VsdOffice2007.BtnColors.ThemedBorder border =
				new VsdOffice2007.BtnColors.ThemedBorder()
				{
					Thickness = new Padding(1),
					Color = SystemColors.Highlight
				};

			// Chained assignment runs from the right, so TS_PRESSED, TS_HOTCHECKED and TS_HOT all
			// receive the same border, with a thickness of 1 on every side. All three keys were
			// stored above; otherwise reading them through the indexer would throw
			// KeyNotFoundException. TS_DISABLED, TS_CHECKED and TS_NORMAL are not given a Border
			// here.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].Border = btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED].Border =
				btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].Border = border;

		}

	}
}
