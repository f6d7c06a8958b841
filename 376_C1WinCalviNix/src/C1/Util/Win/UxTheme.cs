/*
 * Numeric part and state identifiers for drawing Windows visual-style elements, one enum per part
 * family or state set. The names and values match those of the Windows visual styles API, so each
 * number only means something when it is passed to theme drawing or measuring calls as an integer.
 * Enums whose members are states start at 1. Enums that describe sizing, shadow or alignment
 * properties start at 0.
 */
using System.Security;

namespace C1.Util.Win
{
	/// <summary>
	/// The horizontal and vertical forms of bar and chunk are separate parts. A vertical progress
	/// bar uses 2 and 4 rather than 1 and 3.
	/// </summary>
	internal enum PROGRESSPARTS
	{
		PP_BAR = 1,
		PP_BARVERT = 2,
		PP_CHUNK = 3,
		PP_CHUNKVERT = 4
	}

	/// <summary>
	/// Push-button states are numbered 1 to 5. Defaulted is the fifth, after disabled.
	/// </summary>
	internal enum PUSHBUTTON
	{
		PBS_NORMAL = 1,
		PBS_HOT = 2,
		PBS_PRESSED = 3,
		PBS_DISABLED = 4,
		PBS_DEFAULTED = 5
	}

	/// <summary>
	/// Gripper and chevron each have a vertical variant numbered one above the horizontal part.
	/// </summary>
	internal enum REBARPARTS
	{
		RP_GRIPPER = 1,
		RP_GRIPPERVERT = 2,
		RP_BAND = 3,
		RP_CHEVRON = 4,
		RP_CHEVRONVERT = 5
	}

	internal enum RESTOREBUTTON
	{
		RBS_NORMAL = 1,
		RBS_HOT = 2,
		RBS_PUSHED = 3,
		RBS_DISABLED = 4
	}

	internal enum SCROLLBAR
	{
		SCRBS_NORMAL = 1,
		SCRBS_HOT = 2,
		SCRBS_PRESSED = 3,
		SCRBS_DISABLED = 4
	}

	internal enum SIZEBOX
	{
		SZB_RIGHTALIGN = 1,
		SZB_LEFTALIGN = 2
	}

	/// <summary>
	/// This is a zero-based property value, not a state, so 0 is a valid member.
	/// </summary>
	internal enum SIZINGTYPE
	{
		ST_TRUESIZE = 0,
		ST_STRETCH = 1,
		ST_TILE = 2
	}

	internal enum SPECIALGROUPCOLLAPSE
	{
		EBSGC_NORMAL = 1,
		EBSGC_HOT = 2,
		EBSGC_PRESSED = 3
	}

	internal enum SPECIALGROUPEXPAND
	{
		EBSGE_NORMAL = 1,
		EBSGE_HOT = 2,
		EBSGE_PRESSED = 3
	}

	internal enum SPINPARTS
	{
		SPNP_UP = 1,
		SPNP_DOWN = 2,
		SPNP_UPHORZ = 3,
		SPNP_DOWNHORZ = 4
	}

	internal enum STANDARD
	{
		TTSS_NORMAL = 1,
		TTSS_LINK = 2
	}

	internal enum STATUSPARTS
	{
		SP_PANE = 1,
		SP_GRIPPERPANE = 2,
		SP_GRIPPER = 3
	}

	internal enum SYSBUTTON
	{
		SBS_NORMAL = 1,
		SBS_HOT = 2,
		SBS_PUSHED = 3,
		SBS_DISABLED = 4
	}

	/// <summary>
	/// The four tab-item enums use the same numbers: disabled is 4 and focused is 5. One state
	/// number can therefore be used across the plain, left-edge, right-edge and both-edges parts.
	/// </summary>
	internal enum TABITEM
	{
		TIS_NORMAL = 1,
		TIS_HOT = 2,
		TIS_SELECTED = 3,
		TIS_DISABLED = 4,
		TIS_FOCUSED = 5
	}

	internal enum TABITEMBOTHEDGES
	{
		TIBES_NORMAL = 1,
		TIBES_HOT = 2,
		TIBES_SELECTED = 3,
		TIBES_DISABLED = 4,
		TIBES_FOCUSED = 5
	}

	internal enum TABITEMLEFTEDGE
	{
		TILES_NORMAL = 1,
		TILES_HOT = 2,
		TILES_SELECTED = 3,
		TILES_DISABLED = 4,
		TILES_FOCUSED = 5
	}

	internal enum TABITEMRIGHTEDGE
	{
		TIRES_NORMAL = 1,
		TIRES_HOT = 2,
		TIRES_SELECTED = 3,
		TIRES_DISABLED = 4,
		TIRES_FOCUSED = 5
	}

	internal enum TASKBANDPARTS
	{
		TDP_GROUPCOUNT = 1,
		TDP_FLASHBUTTON = 2,
		TDP_FLASHBUTTONGROUPMENU = 3
	}

	internal enum TEXTSHADOWTYPE
	{
		TST_NONE = 0,
		TST_SINGLE = 1,
		TST_CONTINUOUS = 2
	}

	internal enum THEMESIZE
	{
		TS_MIN = 0,
		TS_TRUE = 1,
		TS_DRAW = 2
	}

	/// <summary>
	/// The thumb enums put focused at 4 and disabled at 5, the reverse of the tab enums. Mapping a
	/// tab state to a thumb state by number would turn disabled into focused.
	/// </summary>
	internal enum THUMB
	{
		TUS_NORMAL = 1,
		TUS_HOT = 2,
		TUS_PRESSED = 3,
		TUS_FOCUSED = 4,
		TUS_DISABLED = 5
	}

	internal enum THUMBBOTTOM
	{
		TUBS_NORMAL = 1,
		TUBS_HOT = 2,
		TUBS_PRESSED = 3,
		TUBS_FOCUSED = 4,
		TUBS_DISABLED = 5
	}

	internal enum THUMBLEFT
	{
		TUVLS_NORMAL = 1,
		TUVLS_HOT = 2,
		TUVLS_PRESSED = 3,
		TUVLS_FOCUSED = 4,
		TUVLS_DISABLED = 5
	}

	internal enum THUMBRIGHT
	{
		TUVRS_NORMAL = 1,
		TUVRS_HOT = 2,
		TUVRS_PRESSED = 3,
		TUVRS_FOCUSED = 4,
		TUVRS_DISABLED = 5
	}

	internal enum THUMBTOP
	{
		TUTS_NORMAL = 1,
		TUTS_HOT = 2,
		TUTS_PRESSED = 3,
		TUTS_FOCUSED = 4,
		TUTS_DISABLED = 5
	}

	internal enum THUMBVERT
	{
		TUVS_NORMAL = 1,
		TUVS_HOT = 2,
		TUVS_PRESSED = 3,
		TUVS_FOCUSED = 4,
		TUVS_DISABLED = 5
	}

	/// <summary>
	/// This state set has only a normal member, value 1.
	/// </summary>
	internal enum TICS
	{
		TSS_NORMAL = 1
	}

	internal enum TICSVERT
	{
		TSVS_NORMAL = 1
	}

	internal enum TOOLBARPARTS
	{
		TP_BUTTON = 1,
		TP_DROPDOWNBUTTON = 2,
		TP_SPLITBUTTON = 3,
		TP_SPLITBUTTONDROPDOWN = 4,
		TP_SEPARATOR = 5,
		TP_SEPARATORVERT = 6
	}

	internal enum TOOLTIPPARTS
	{
		TTP_STANDARD = 1,
		TTP_STANDARDTITLE = 2,
		TTP_BALLOON = 3,
		TTP_BALLOONTITLE = 4,
		TTP_CLOSE = 5
	}

	internal enum TOPTABITEM
	{
		TTIS_NORMAL = 1,
		TTIS_HOT = 2,
		TTIS_SELECTED = 3,
		TTIS_DISABLED = 4,
		TTIS_FOCUSED = 5
	}

	internal enum TOPTABITEMBOTHEDGES
	{
		TTIBES_NORMAL = 1,
		TTIBES_HOT = 2,
		TTIBES_SELECTED = 3,
		TTIBES_DISABLED = 4,
		TTIBES_FOCUSED = 5
	}

	internal enum TOPTABITEMLEFTEDGE
	{
		TTILES_NORMAL = 1,
		TTILES_HOT = 2,
		TTILES_SELECTED = 3,
		TTILES_DISABLED = 4,
		TTILES_FOCUSED = 5
	}

	internal enum TOPTABITEMRIGHTEDGE
	{
		TTIRES_NORMAL = 1,
		TTIRES_HOT = 2,
		TTIRES_SELECTED = 3,
		TTIRES_DISABLED = 4,
		TTIRES_FOCUSED = 5
	}

	/// <summary>
	/// This is a single-state part, so normal is the only valid value.
	/// </summary>
	internal enum TRACK
	{
		TRS_NORMAL = 1
	}

	internal enum TRACKBAR
	{
		TKS_NORMAL = 1
	}

	internal enum TRACKVERT
	{
		TRVS_NORMAL = 1
	}

	internal enum TRAYNOTIFYPARTS
	{
		TNP_BACKGROUND = 1,
		TNP_ANIMBACKGROUND = 2
	}

	internal enum TREEITEM
	{
		TREIS_NORMAL = 1,
		TREIS_HOT = 2,
		TREIS_SELECTED = 3,
		TREIS_DISABLED = 4,
		TREIS_SELECTEDNOTFOCUS = 5
	}

	/// <summary>
	/// The tree item, glyph and branch parts are numbered 1 to 3.
	/// </summary>
	internal enum TREEVIEWPATS
	{
		TVP_TREEITEM = 1,
		TVP_GLYPH = 2,
		TVP_BRANCH = 3
	}

	/// <summary>
	/// This is zero-based like the other sizing enums; none is 0.
	/// </summary>
	internal enum TRUESIZESCALINGTYPE
	{
		TSST_NONE = 0,
		TSST_SIZE = 1,
		TSST_DPI = 2
	}

	internal enum UPHORZ
	{
		UPHZS_NORMAL = 1,
		UPHZS_HOT = 2,
		UPHZS_PRESSED = 3,
		UPHZS_DISABLED = 4
	}

	/// <summary>
	/// Top, center and bottom are 0 to 2, unlike the one-based state enums.
	/// </summary>
	internal enum VALIGN
	{
		VA_TOP = 0,
		VA_CENTER = 1,
		VA_BOTTOM = 2
	}

	/// <summary>
	/// Here the pressed state is named pushed, value 3, as in the restore and system-button sets.
	/// </summary>
	internal enum VERTSCROLL
	{
		VSS_NORMAL = 1,
		VSS_HOT = 2,
		VSS_PUSHED = 3,
		VSS_DISABLED = 4
	}

	internal enum VERTTHUMB
	{
		VTS_NORMAL = 1,
		VTS_HOT = 2,
		VTS_PUSHED = 3,
		VTS_DISABLED = 4
	}

}
