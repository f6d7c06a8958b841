/*
 * Integer constant sets naming Windows control classes, the parts of those classes, and the states
 * and drawing options of those parts. Every member has an explicit value, so reordering or
 * inserting members never changes a number already in use. State sets start at 1, while option
 * sets such as fill, alignment and sizing types start at 0. None of the enums has an access
 * modifier, so each is internal to the assembly.
 */
namespace C1.Util.Win
{
	/// <summary>
	/// Values 1 and 2 match those of STANDARD; the enums differ only in type, so mixing them needs
	/// an explicit cast.
	/// </summary>
	enum BALLOON
	{
		TTBS_NORMAL = 1,
		TTBS_LINK = 2,
	}
	/// <summary>
	/// The BT_ prefix is also used by BORDERTYPE; the names do not clash because C# members are
	/// scoped to their enum.
	/// </summary>
	enum BGTYPE
	{
		BT_IMAGEFILE = 0,
		BT_BORDERFILL = 1,
		BT_NONE = 2,
	}
	enum BORDERTYPE
	{
		BT_RECT = 0,
		BT_ROUNDRECT = 1,
		BT_ELLIPSE = 2,
	}
	enum BUTTONPARTS
	{
		BP_PUSHBUTTON = 1,
		BP_RADIOBUTTON = 2,
		BP_CHECKBOX = 3,
		BP_GROUPBOX = 4,
		BP_USERBUTTON = 5,
	}
	enum CAPTION
	{
		CS_ACTIVE = 1,
		CS_INACTIVE = 2,
		CS_DISABLED = 3,
	}
	enum CHEVRON
	{
		CHEVS_NORMAL = 1,
		CHEVS_HOT = 2,
		CHEVS_PRESSED = 3,
	}
	/// <summary>
	/// Class numbers run 1 to 26 without gaps; several members share a name with an enum type here,
	/// such as CLOCK, MENU or TOOLBAR, which resolves because such a member is reached through
	/// CLASSES.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	enum CLASSES
	{
		BUTTON = 1,
		CLOCK = 2,
		COMBOBOX = 3,
		EDIT = 4,
		EXPLORERBAR = 5,
		GLOBALS = 6,
		HEADER = 7,
		LISTVIEW = 8,
		MENU = 9,
		MENUBAND = 10,
		PAGE = 11,
		PROGRESS = 12,
		REBAR = 13,
		SCROLLBAR = 14,
		SPIN = 15,
		STARTPANEL = 16,
		STATUS = 17,
		TAB = 18,
		TASKBAND = 19,
		TASKBAR = 20,
		TOOLBAR = 21,
		TOOLTIP = 22,
		TRACKBAR = 23,
		TRAYNOTIFY = 24,
		TREEVIEW = 25,
		WINDOW = 26,
	}
	/// <summary>
	/// Single-member sets such as this one still use value 1, matching the numbering of the larger
	/// state sets.
	/// </summary>
	enum CLOCK
	{
		CLS_NORMAL = 1,
	}
	enum CLOCKPARTS
	{
		CLP_TIME = 1,
	}
	enum CLOSE
	{
		TTCS_NORMAL = 1,
		TTCS_HOT = 2,
		TTCS_PRESSED = 3,
	}
	/// <summary>
	/// As in the other state sets here, no member is 0, so a default-initialized variable of this
	/// type holds no named value.
	/// </summary>
	enum CLOSEBUTTON
	{
		CBS_NORMAL = 1,
		CBS_HOT = 2,
		CBS_PUSHED = 3,
		CBS_DISABLED = 4,
	}
	enum COMBOBOX
	{
		CBXS_NORMAL = 1,
		CBXS_HOT = 2,
		CBXS_PRESSED = 3,
		CBXS_DISABLED = 4,
	}
	enum COMBOBOXPATS
	{
		CP_DROPDOWNBUTTON = 1,
	}
	/// <summary>
	/// Option sets like this start at 0, so the default value of an uninitialized field is CA_LEFT
	/// rather than an unnamed number.
	/// </summary>
	enum CONTENTALIGNMENT
	{
		CA_LEFT = 0,
		CA_CENTER = 1,
		CA_RIGHT = 2,
	}
	enum DOWN
	{
		DNS_NORMAL = 1,
		DNS_HOT = 2,
		DNS_PRESSED = 3,
		DNS_DISABLED = 4,
	}
	enum DOWNHORZ
	{
		DNHZS_NORMAL = 1,
		DNHZS_HOT = 2,
		DNHZS_PRESSED = 3,
		DNHZS_DISABLED = 4,
	}
	enum EDITPARTS
	{
		EP_EDITTEXT = 1,
		EP_CARET = 2,
	}
	/// <summary>
	/// Gradient and image choices share one numbering from 0 to 4; a value outside that range casts
	/// without error but matches no member.
	/// </summary>
	enum FILLTYPE
	{
		FT_SOLID = 0,
		FT_VERTGRADIENT = 1,
		FT_HORZGRADIENT = 2,
		FT_RADIALGRADIENT = 3,
		FT_TILEIMAGE = 4,
	}
   enum FRAME
   {
      FS_ACTIVE = 1,
      FS_INACTIVE = 2,
   }
   enum GLYPH
   {
      GLPS_CLOSED = 1,
      GLPS_OPENED = 2,
   }
	/// <summary>
	/// Same 0-to-2 layout as IMAGESELECTTYPE, though the two are distinct types.
	/// </summary>
	enum GLYPHFONTSIZINGTYPE
	{
		GFST_NONE = 0,
		GFST_SIZE = 1,
		GFST_DPI = 2,
	}
   enum GLYPHTYPE
   {
      GT_NONE = 0,
      GT_IMAGEGLYPH = 1,
      GT_FONTGLYPH = 2,
   }
   enum GROUPBOX
   {
      GBS_NORMAL = 1,
      GBS_DISABLED = 2,
   }
   /// <summary>
   /// Identical values to CONTENTALIGNMENT; an explicit cast converts one to the other by number.
   /// </summary>
   enum HALIGN
   {
      HA_LEFT = 0,
      HA_CENTER = 1,
      HA_RIGHT = 2,
   }
   enum HEADERCLOSE
   {
      EBHC_NORMAL = 1,
      EBHC_HOT = 2,
      EBHC_PRESSED = 3,
   }
   enum HEADERITEM
   {
      HIS_NORMAL = 1,
      HIS_HOT = 2,
      HIS_PRESSED = 3,
   }
   enum HEADERITEMLEFT
   {
      HILS_NORMAL = 1,
      HILS_HOT = 2,
      HILS_PRESSED = 3,
   }
   enum HEADERITEMRIGHT
   {
      HIRS_NORMAL = 1,
      HIRS_HOT = 2,
      HIRS_PRESSED = 3,
   }
   /// <summary>
   /// HEADERITEM, HEADERITEMLEFT and HEADERITEMRIGHT above share the same 1 to 3 layout of normal,
   /// hot and pressed.
   /// </summary>
   enum HEADERPARTS
   {
      HP_HEADERITEM = 1,
      HP_HEADERITEMLEFT = 2,
      HP_HEADERITEMRIGHT = 3,
      HP_HEADERSORTARROW = 4,
   }
   /// <summary>
   /// Selected variants continue the numbering at 4 to 6 instead of reusing 1 to 3.
   /// </summary>
   enum HEADERPIN
   {
      EBHP_NORMAL = 1,
      EBHP_HOT = 2,
      EBHP_PRESSED = 3,
      EBHP_SELECTEDNORMAL = 4,
      EBHP_SELECTEDHOT = 5,
      EBHP_SELECTEDPRESSED = 6,
   }
   enum HEADERSORTARROW
   {
      HSAS_SORTEDUP = 1,
      HSAS_SORTEDDOWN = 2,
   }
   enum HELPBUTTON
   {
      HBS_NORMAL = 1,
      HBS_HOT = 2,
      HBS_PUSHED = 3,
      HBS_DISABLED = 4,
   }
   enum HORZSCROLL
   {
      HSS_NORMAL = 1,
      HSS_HOT = 2,
      HSS_PUSHED = 3,
      HSS_DISABLED = 4,
   }
   enum HORZTHUMB
   {
      HTS_NORMAL = 1,
      HTS_HOT = 2,
      HTS_PUSHED = 3,
      HTS_DISABLED = 4,
   }
   enum ICONEFFECT
   {
      ICE_NONE = 0,
      ICE_GLOW = 1,
      ICE_SHADOW = 2,
      ICE_PULSE = 3,
      ICE_ALPHA = 4,
   }
   enum IEBARMENU
   {
      EBM_NORMAL = 1,
      EBM_HOT = 2,
      EBM_PRESSED = 3,
   }
   enum IMAGELAYOUT
   {
      IL_VERTICAL = 0,
      IL_HORIZONTAL = 1,
   }
	enum IMAGESELECTTYPE
	{
		IST_NONE = 0,
		IST_SIZE = 1,
		IST_DPI = 2,
	}
	/// <summary>
	/// LIS_SELECTEDNOTFOCUS comes as 5 after the disabled state, leaving the earlier four numbers
	/// unchanged.
	/// </summary>
	enum LISTITEM
	{
		LIS_NORMAL = 1,
		LIS_HOT = 2,
		LIS_SELECTED = 3,
		LIS_DISABLED = 4,
		LIS_SELECTEDNOTFOCUS = 5,
	}
	enum LISTVIEWPARTS
	{
		LVP_LISTITEM = 1,
		LVP_LISTGROUP = 2,
		LVP_LISTDETAIL = 3,
		LVP_LISTSORTEDDETAIL = 4,
		LVP_EMPTYTEXT = 5,
	}
   enum LOGOFFBUTTONS
   {
      SPLS_NORMAL = 1,
      SPLS_HOT = 2,
      SPLS_PRESSED = 3,
   }
   enum MAXBUTTON
   {
      MAXBS_NORMAL = 1,
      MAXBS_HOT = 2,
      MAXBS_PUSHED = 3,
      MAXBS_DISABLED = 4,
   }
   enum MAXCAPTION
   {
      MXCS_ACTIVE = 1,
      MXCS_INACTIVE = 2,
      MXCS_DISABLED = 3,
   }
   enum MENU
   {
      MS_NORMAL = 1,
      MS_SELECTED = 2,
      MS_DEMOTED = 3,
   }
   enum MENUBAND
   {
      MDS_NORMAL = 1,
      MDS_HOT = 2,
      MDS_PRESSED = 3,
      MDS_DISABLED = 4,
      MDS_CHECKED = 5,
      MDS_HOTCHECKED = 6,
   }
   enum MENUBANDPARTS
   {
      MDP_NEWAPPBUTTON = 1,
      MDP_SEPERATOR = 2,
   }
   enum MENUPARTS
   {
      MP_MENUITEM = 1,
      MP_MENUDROPDOWN = 2,
      MP_MENUBARITEM = 3,
      MP_MENUBARDROPDOWN = 4,
      MP_CHEVRON = 5,
      MP_SEPARATOR = 6,
   }
   enum MINBUTTON
   {
      MINBS_NORMAL = 1,
      MINBS_HOT = 2,
      MINBS_PUSHED = 3,
      MINBS_DISABLED = 4,
   }
   enum MINCAPTION
   {
      MNCS_ACTIVE = 1,
      MNCS_INACTIVE = 2,
      MNCS_DISABLED = 3,
   }
   enum MOREPROGRAMSARROW
   {
      SPS_NORMAL = 1,
      SPS_HOT = 2,
      SPS_PRESSED = 3,
   }
   enum NORMALGROUPCOLLAPSE
   {
      EBNGC_NORMAL = 1,
      EBNGC_HOT = 2,
      EBNGC_PRESSED = 3,
   }
   enum NORMALGROUPEXPAND
   {
      EBNGE_NORMAL = 1,
      EBNGE_HOT = 2,
      EBNGE_PRESSED = 3,
   }
   /// <summary>
   /// Same four numbers and suffixes as SPINPARTS; the two remain separate types.
   /// </summary>
   enum PAGEPARTS
   {
      PGRP_UP = 1,
      PGRP_DOWN = 2,
      PGRP_UPHORZ = 3,
      PGRP_DOWNHORZ = 4,
   }
	enum PROGRESSPARTS
	{
		PP_BAR = 1,
		PP_BARVERT = 2,
		PP_CHUNK = 3,
		PP_CHUNKVERT = 4,
	}
	/// <summary>
	/// Adds a defaulted state at 5 beyond the usual normal, hot, pressed and disabled.
	/// </summary>
	enum PUSHBUTTON
	{
		PBS_NORMAL = 1,
		PBS_HOT = 2,
		PBS_PRESSED = 3,
		PBS_DISABLED = 4,
		PBS_DEFAULTED = 5,
	}
	enum REBARPARTS
	{
		RP_GRIPPER = 1,
		RP_GRIPPERVERT = 2,
		RP_BAND = 3,
		RP_CHEVRON = 4,
		RP_CHEVRONVERT = 5,
	}
   enum RESTOREBUTTON
   {
      RBS_NORMAL = 1,
      RBS_HOT = 2,
      RBS_PUSHED = 3,
      RBS_DISABLED = 4,
   }
   enum SCROLLBAR
   {
      SCRBS_NORMAL = 1,
      SCRBS_HOT = 2,
      SCRBS_PRESSED = 3,
      SCRBS_DISABLED = 4,
   }
   enum SIZEBOX
   {
      SZB_RIGHTALIGN = 1,
      SZB_LEFTALIGN = 2,
   }
   enum SIZINGTYPE
   {
      ST_TRUESIZE = 0,
      ST_STRETCH = 1,
      ST_TILE = 2,
   }
   enum SPECIALGROUPCOLLAPSE
   {
      EBSGC_NORMAL = 1,
      EBSGC_HOT = 2,
      EBSGC_PRESSED = 3,
   }
   enum SPECIALGROUPEXPAND
   {
      EBSGE_NORMAL = 1,
      EBSGE_HOT = 2,
      EBSGE_PRESSED = 3,
   }
	enum SPINPARTS
	{
		SPNP_UP = 1,
		SPNP_DOWN = 2,
		SPNP_UPHORZ = 3,
		SPNP_DOWNHORZ = 4,
	}
   enum STANDARD
   {
      TTSS_NORMAL = 1,
      TTSS_LINK = 2,
   }
	enum STATUSPARTS
	{
		SP_PANE = 1,
		SP_GRIPPERPANE = 2,
		SP_GRIPPER = 3,
	}
/// <summary>
/// Same four states and values as the other button state enums, with its own SBS_ prefix.
/// </summary>
enum SYSBUTTON
{
    SBS_NORMAL = 1,
    SBS_HOT = 2,
    SBS_PUSHED = 3,
    SBS_DISABLED = 4,
} 
   /// <summary>
   /// The tab item enums, including the TOPTABITEM group below, all use normal, hot, selected,
   /// disabled and focused as 1 to 5.
   /// </summary>
   enum TABITEM
    {
     TIS_NORMAL = 1,
     TIS_HOT = 2,
     TIS_SELECTED = 3,
     TIS_DISABLED = 4,
     TIS_FOCUSED = 5,
    }
   enum TABITEMBOTHEDGES
    {
     TIBES_NORMAL = 1,
     TIBES_HOT = 2,
     TIBES_SELECTED = 3,
     TIBES_DISABLED = 4,
     TIBES_FOCUSED = 5,
    }
   enum TABITEMLEFTEDGE
    {
     TILES_NORMAL = 1,
     TILES_HOT = 2,
     TILES_SELECTED = 3,
     TILES_DISABLED = 4,
     TILES_FOCUSED = 5,
    }
   enum TABITEMRIGHTEDGE
    {
     TIRES_NORMAL = 1,
     TIRES_HOT = 2,
     TIRES_SELECTED = 3,
     TIRES_DISABLED = 4,
     TIRES_FOCUSED = 5,
    }
    enum TASKBANDPARTS
    {
        TDP_GROUPCOUNT = 1,
        TDP_FLASHBUTTON = 2,
        TDP_FLASHBUTTONGROUPMENU = 3,
    }
	enum TEXTSHADOWTYPE
	{
		TST_NONE = 0,
		TST_SINGLE = 1,
		TST_CONTINUOUS = 2,
	}
/// <summary>
/// The TS_ prefix is shared with TOOLBAR members, and both enums give value 1 to different names,
/// TS_TRUE and TS_NORMAL.
/// </summary>
enum THEMESIZE
{
    TS_MIN = 0,
    TS_TRUE = 1,
    TS_DRAW = 2,
}
/// <summary>
/// Thumb state enums put focused at 4 and disabled at 5, the reverse of the tab item order.
/// </summary>
enum THUMB
    {
     TUS_NORMAL = 1,
     TUS_HOT = 2,
     TUS_PRESSED = 3,
     TUS_FOCUSED = 4,
     TUS_DISABLED = 5,
    }
enum THUMBBOTTOM
    {
     TUBS_NORMAL = 1,
     TUBS_HOT = 2,
     TUBS_PRESSED = 3,
     TUBS_FOCUSED = 4,
     TUBS_DISABLED = 5,
    }
enum THUMBLEFT
    {
     TUVLS_NORMAL = 1,
     TUVLS_HOT = 2,
     TUVLS_PRESSED = 3,
     TUVLS_FOCUSED = 4,
     TUVLS_DISABLED = 5,
    }
enum THUMBRIGHT
    {
     TUVRS_NORMAL = 1,
     TUVRS_HOT = 2,
     TUVRS_PRESSED = 3,
     TUVRS_FOCUSED = 4,
     TUVRS_DISABLED = 5,
    }
enum THUMBTOP
    {
     TUTS_NORMAL = 1,
     TUTS_HOT = 2,
     TUTS_PRESSED = 3,
     TUTS_FOCUSED = 4,
     TUTS_DISABLED = 5,
    }
enum THUMBVERT
    {
     TUVS_NORMAL = 1,
     TUVS_HOT = 2,
     TUVS_PRESSED = 3,
     TUVS_FOCUSED = 4,
     TUVS_DISABLED = 5,
    }
   /// <summary>
   /// TICS and TICSVERT each have only one member, value 1.
   /// </summary>
   enum TICS
    {
     TSS_NORMAL = 1,
    }
   enum TICSVERT
    {
     TSVS_NORMAL =  1,
    }
	/// <summary>
	/// Checked states 5 and 6 follow disabled, matching the MENUBAND layout.
	/// </summary>
	enum TOOLBAR
	{
		TS_NORMAL = 1,
		TS_HOT = 2,
		TS_PRESSED = 3,
		TS_DISABLED = 4,
		TS_CHECKED = 5,
		TS_HOTCHECKED = 6,
	}
	enum TOOLBARPARTS
	{
		TP_BUTTON = 1,
		TP_DROPDOWNBUTTON = 2,
		TP_SPLITBUTTON = 3,
		TP_SPLITBUTTONDROPDOWN = 4,
		TP_SEPARATOR = 5,
		TP_SEPARATORVERT = 6,
	}
	/// <summary>
	/// Part numbers 1 to 5 with no gap.
	/// </summary>
	enum TOOLTIPPARTS
	{
		TTP_STANDARD = 1,
		TTP_STANDARDTITLE = 2,
		TTP_BALLOON = 3,
		TTP_BALLOONTITLE = 4,
		TTP_CLOSE = 5,
	}
	enum TOPTABITEM
	{
		TTIS_NORMAL = 1,
		TTIS_HOT = 2,
		TTIS_SELECTED = 3,
		TTIS_DISABLED = 4,
		TTIS_FOCUSED = 5,
	}
	enum TOPTABITEMBOTHEDGES
	{
		TTIBES_NORMAL = 1,
		TTIBES_HOT = 2,
		TTIBES_SELECTED = 3,
		TTIBES_DISABLED = 4,
		TTIBES_FOCUSED = 5,
	}
	enum TOPTABITEMLEFTEDGE
	{
		TTILES_NORMAL = 1,
		TTILES_HOT = 2,
		TTILES_SELECTED = 3,
		TTILES_DISABLED = 4,
		TTILES_FOCUSED = 5,
	}
	enum TOPTABITEMRIGHTEDGE
	{
		TTIRES_NORMAL = 1,
		TTIRES_HOT = 2,
		TTIRES_SELECTED = 3,
		TTIRES_DISABLED = 4,
		TTIRES_FOCUSED = 5,
	}
	/// <summary>
	/// TRACK and TRACKBAR each hold a single member with value 1, separate from CLASSES.TRACKBAR,
	/// which is 23.
	/// </summary>
	enum TRACK
	{
		TRS_NORMAL = 1,
	}
	enum TRACKBAR
	{
		TKS_NORMAL = 1,
	}
}
