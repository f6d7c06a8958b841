/*
 * Builds the Office2010Blue colour tables by starting from Office2007BlueStyle and changing parts
 * of them. The nav bar, menu and tab methods first call the base method and then overwrite chosen
 * properties on the returned object, so any property they leave alone keeps the
 * Office2007BlueStyle value. FillBtnColorTable does not call the base method. It writes all six
 * toolbar-state entries itself, then adjusts the borders and background of three of them.
 * Office2010BlueColors derives from this class but overrides each of these members again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
namespace C1.Win.CalviNix
{
	/// <summary>
	/// Holds no fields; each override rebuilds or adjusts its colour object when called.
	/// </summary>
	class Office2010BlueBaseColors : Office2007BlueStyle
	{
		#region Constructor
		/// <summary>
		/// The styled control is passed to Office2007BlueStyle unchanged.
		/// </summary>
		public Office2010BlueBaseColors(IC1StyledControl disign)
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
			// Reports Office2010Blue, the same value Office2010BlueColors returns.
			get { return VisualStyle.Office2010Blue; }
		}
		#endregion Overridden color Infomation


		protected override VsdOffice2007.NavBarColors FillNavBarColorTable()
		{

			// Starting from the base result means every nav bar property not assigned below keeps
			// the Office2007BlueStyle colour.
			VsdOffice2007.NavBarColors vsd = base.FillNavBarColorTable();
			vsd.DraggerFirstLine = Color.FromArgb(133, 158, 191);
			vsd.DraggerGradientBegin = Color.FromArgb(219, 235, 255);
			vsd.DraggerGradientEnd = Color.FromArgb(198, 215, 237);
			vsd.TextColor = Color.Black;
			vsd.CollapsedHeaderTextColor = Color.FromArgb(21, 66, 139);

			// Three-argument FromArgb gives a fully opaque colour, so these header back colours
			// have no transparency.
			vsd.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
			vsd.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
			return vsd;
		}

		/// <summary>
		/// Numeric colours here go through the inherited SolidColor helper, while the FromArgb
		/// calls above give the red, green and blue parts directly.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return SolidColor(15726333);
			}
		}
		/// <summary>
		/// NavBackColor is overridden here but not in the Office2007 palette classes.
		/// </summary>
		public override Color NavBackColor
		{
			get
			{
				return SolidColor(12373475);
			}
		}
		/// <summary>
		/// Keeps the base menu colours and replaces only the selection gradient and the main area
		/// colour.
		/// </summary>
		protected override VsdOffice2007.MenuColors FillMenuColorTable()
		{
			VsdOffice2007.MenuColors vsd = base.FillMenuColorTable();
			// SelItemPositions, SelItemColors and SelItemBorder are replaced together with five
			// entries each, so their lengths stay equal. The border array repeats one colour at
			// all five stops, so the border is the same colour across the whole gradient.
			vsd.SelItemPositions = new float[] { 0.0f, 0.45f, 0.55f, 0.65f, 1.0f };
			vsd.SelItemColors = new Color[] {
									SolidColor(16641715), 
									SolidColor(16639116), 
									SolidColor(16639629), 
									SolidColor(16640673), 
									SolidColor(16645611)};
			vsd.SelItemBorder = new Color[] { 
									SolidColor(16242763), 
									SolidColor(16242763), 
									SolidColor(16242763), 
									SolidColor(16242763), 
									SolidColor(16242763)};


			// MainArea gets the same value as TabAreaBackColor in FillTabColorTable.
			vsd.MainArea = SolidColor(12308198);
			return vsd;
		}

		/// <summary>
		/// Keeps the base tab colours and replaces the area, border, text and gradient settings.
		/// </summary>
		protected override VsdOffice2007.TabColors FillTabColorTable()
		{
			VsdOffice2007.TabColors vsd = base.FillTabColorTable();
			vsd.TabAreaBackColor = SolidColor(12308198);
			vsd.TabBorderHiColor = SolidColor(11646394);
			vsd.TabBorderSelColor = SolidColor(12110299);
			vsd.TabBorderSelHiColor = SolidColor(12110299);
			// Tab text is black whether or not the tab is selected.
			vsd.TabForeColor = Color.Black;
			vsd.TabForeSelColor = Color.Black;
			// TabPositions, TabHiColors and TabSelColors are replaced together with three entries
			// each. The last TabSelColors entry equals DefaultBackColor's value.
			vsd.TabPositions = new float[] { 0.0f, 0.3f, 1.0f };
			vsd.TabHiColors = new Color[] { SolidColor(14082026),
                             SolidColor(13162474),
                            SolidColor(13162473)};
			vsd.TabSelColors = new Color[] { SolidColor(16120575),
                             SolidColor(16120575),
                            SolidColor(15726333)};
			return vsd;

		}

		/// <summary>
		/// Declared private protected, so only derived classes in the same assembly can override
		/// it. The base implementation is not called; all six states are built here from scratch.
		/// </summary>
		private protected override void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable)
		{

			// TS_DISABLED uses the same four-colour array for both gradients, on 0.0, 0.38, 0.42
			// and 1.0.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_DISABLED] = new VsdOffice2007.BtnColors(
				SolidColor(6656975),
				SolidColor(14214902),
				SolidColor(5668273),
				SolidColor(15397625),
				SolidColor(9276813),
				new Color[] {
									SolidColor(14938111),						 
									SolidColor(12967679),						 
									SolidColor(11391487),						 
									SolidColor(12704767),
								   },
				new Color[] {	
								SolidColor(14938111),                              
								SolidColor(12967679),                                      
								SolidColor(11391487),                                        
								SolidColor(12704767),
                            },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// TS_CHECKED puts its middle stops at 0.48 and 0.72, unlike the other states here. Its
			// borders and background are replaced at the end of this method.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED] = new VsdOffice2007.BtnColors(
				SolidColor(6656975),
				SolidColor(14214902),
				SolidColor(5668273),
				SolidColor(15397625),
				SolidColor(1393291),
				new Color[] {				 
									SolidColor(9339237),					    
									SolidColor(9339237),						   
									SolidColor(9339237),						    
									SolidColor(16766018)
								   },      
				new Color[] {		 
								SolidColor(16767084),                                                        
								SolidColor(16767596),
								SolidColor(16767596),                                                   
								SolidColor(16774272)
                            },
				new float[] { 0.0f, 0.48f, 0.72f, 1.0f });

			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOTCHECKED] = new VsdOffice2007.BtnColors(
			SolidColor(6656975),
				SolidColor(14214902),
				SolidColor(5668273),
				SolidColor(15397625),
				SolidColor(1393291),
				new Color[] {				 
									SolidColor(9339237),						   
									SolidColor(9339237),						    
									SolidColor(9339237),						   
									SolidColor(13944237)
								   },      
				new Color[] {	
							SolidColor(16101485),                                                             
							SolidColor(15242066),                                                       
							SolidColor(14777135),                                                        
							SolidColor(16774272)
                            },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// TS_NORMAL repeats one colour array for both gradients. Its third argument is
			// SolidColor(1393291), where TS_DISABLED, TS_CHECKED and TS_PRESSED use
			// SolidColor(5668273).
			btnColorTable[C1.Util.Win.TOOLBAR.TS_NORMAL] = new VsdOffice2007.BtnColors(
			SolidColor(6656975),
				SolidColor(14214902),
				SolidColor(1393291),
				SolidColor(15397625),
				SolidColor(1393291),
				new Color[] {							
                                    SolidColor(14411766),						   
									SolidColor(12111854),						  
									SolidColor(10930420),						    
									SolidColor(12177908)
								   },       
				new Color[] {
                                SolidColor(14411766),                                                  
								SolidColor(12111854),                                                  
								SolidColor(10930420),                                                    
								SolidColor(12177908)
                            },
				new float[] { 0.0f, 0.38f, 0.42f, 1.0f });

			// TS_HOT has its middle stops at 0.38 and 0.62; its OuterBorder, InnerBorder and
			// Background are overwritten below.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT] = new VsdOffice2007.BtnColors(
			SolidColor(14536603),
				SolidColor(16773818),
				SolidColor(1393291),
				SolidColor(15397625),
				SolidColor(1393291),
				new Color[] {							
                       SolidColor(14536603),						   
						SolidColor(12955261),						  
						SolidColor(12757625),						    
						SolidColor(13881276)
								   },                                       
				new Color[] {
                       SolidColor(16772768),                                                     
						SolidColor(16769383),                                                     
						SolidColor(16769902),                                                     
						SolidColor(16775096)
                            },
				new float[] { 0.0f, 0.38f, 0.62f, 1.0f });

			// Six colours per array on six positions, kept at equal length.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED] = new VsdOffice2007.BtnColors(
				SolidColor(6656975),
				SolidColor(16433249),
				SolidColor(5668273),
				SolidColor(15397625),
				SolidColor(2117001),
				new Color[] {							                
									SolidColor(9339237),				  	 
									SolidColor(9339237),						 
									SolidColor(9339237),						     
									SolidColor(9470824),						   
									SolidColor(9470824),						   
									SolidColor(16624913)						    
								   },
				new Color[] {
                                SolidColor(13407846),                                                    
								SolidColor(15181421),                                                      
								SolidColor(16560493),                                                   
								SolidColor(16755270),                                                        
								SolidColor(16747781),                                                         
								SolidColor(16761936)                                                    
                            },
				new float[] { 0.0f, 0.10f, 0.16f, 0.45f, 0.55f, 1.0f });

			// These assignments must run after the entries above are stored, because reading a
			// missing key through the Dictionary indexer throws KeyNotFoundException. Setting a
			// property through the indexer compiles only because BtnColors is a reference type, so
			// the stored entry itself is changed.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].OuterBorder = Color.FromArgb(133, 158, 191);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(247, 255, 255);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_HOT].Background = Color.FromArgb(212, 229, 246);

			// TS_CHECKED gets its own border and background colours, distinct from TS_HOT's.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(133, 158, 191);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(214, 227, 243);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_CHECKED].Background = Color.FromArgb(190, 210, 233);

			// TS_PRESSED gets a third set. TS_DISABLED, TS_HOTCHECKED and TS_NORMAL keep the
			// values passed to their constructors.
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(122, 147, 176);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(146, 170, 201);
			btnColorTable[C1.Util.Win.TOOLBAR.TS_PRESSED].Background = Color.FromArgb(159, 183, 214);
		}

	}
}
