/*
 * Defines two internal enums for the HTML event interfaces: HTMLEventType, a plain category list,
 * and HTMLEventDispIds, the dispatch ids that the DispId attributes on the event interface methods
 * cast to int. Because calls through IDispatch are matched by these numbers, the values must stay
 * exactly as the COM event source sends them.
 */
namespace C1.Win.NormeRel.Internal.HTML
{
    /// <summary>
    /// Members carry implicit values 0 to 4 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    internal enum HTMLEventType
    {
        /// <summary>
        /// Being 0, HTMLEventNone is what default(HTMLEventType) and an unassigned field of this
        /// type hold.
        /// </summary>
        HTMLEventNone,
        HTMLDocumentEvent,
        HTMLWindowEvent,
        HTMLElementEvent,
        HTMLSelectElementEvent
    }

    /// <summary>
    /// The underlying type is int, matching the cast in the DispId attributes; entries are in no
    /// numeric order and many are negative.
    /// </summary>
    internal enum HTMLEventDispIds
    {
        ID_ONMOUSEOVER = -2147418104,
        ID_ONMOUSEOUT = -2147418103,
        ID_ONMOUSEDOWN = -605,
        ID_ONMOUSEUP = -607,
        ID_ONMOUSEMOVE = -606,
        ID_ONKEYDOWN = -602,
        ID_ONKEYUP = -604,
        ID_ONKEYPRESS = -603,
        ID_ONCLICK = -600,
        ID_ONDBLCLICK = -601,
        ID_ONSELECT = 1006,
        ID_ONSUBMIT = 1007,
        ID_ONRESET = 1015,
        ID_ONHELP = -2147418102,
        ID_ONFOCUS = -2147418111,
        ID_ONBLUR = -2147418112,
        ID_ONROWEXIT = -2147418106,
        ID_ONROWENTER = -2147418105,
        ID_ONBOUNCE = -2147418103,
        ID_ONBEFOREUPDATE = -2147418108,
        ID_ONAFTERUPDATE = -2147418107,
        ID_ONREADYSTATECHANGE = -609,
        ID_ONFINISH = 1010,
        ID_ONSTART = 1011,
        ID_ONABORT = 1000,
        ID_ONERROR = 1002,
        ID_ONCHANGE = 1001,
        ID_ONSCROLL = 1014,
        ID_ONLOAD = 1003,
        ID_ONUNLOAD = 1008,
        ID_ONLAYOUT = 1013,
        ID_ONDRAGSTART = -2147418101,
        ID_ONRESIZE = 1016,
        ID_ONSELECTSTART = -2147418100,
        ID_ONERRORUPDATE = -2147418099,
        ID_ONBEFOREUNLOAD = 1017,
        ID_ONDATASETCHANGED = -2147418098,
        ID_ONDATAAVAILABLE = -2147418097,
        ID_ONDATASETCOMPLETE = -2147418096,
        ID_ONFILTER = -2147418095,
        ID_ONCHANGEFOCUS = 1018,
        ID_ONCHANGEBLUR = 1019,
        ID_ONLOSECAPTURE = -2147418094,
        ID_ONPROPERTYCHANGE = -2147418093,
        ID_ONPERSISTSAVE = 1021,
        ID_ONDRAG = -2147418092,
        ID_ONDRAGEND = -2147418091,
        ID_ONDRAGENTER = -2147418090,
        ID_ONDRAGOVER = -2147418089,
        ID_ONDRAGLEAVE = -2147418088,
        ID_ONDROP = -2147418087,
        ID_ONCUT = -2147418086,
        ID_ONCOPY = -2147418085,
        ID_ONPASTE = -2147418084,
        ID_ONBEFORECUT = -2147418083,
        ID_ONBEFORECOPY = -2147418082,
        ID_ONBEFOREPASTE = -2147418081,
        ID_ONPERSISTLOAD = 1022,
        ID_ONROWSDELETE = -2147418080,
        ID_ONROWSINSERTED = -2147418079,
        ID_ONCELLCHANGE = -2147418078,
        ID_ONCONTEXTMENU = 1023,
        ID_ONBEFOREPRINT = 1024,
        ID_ONAFTERPRINT = 1025,
        ID_ONSTOP = 1026,
        ID_ONBEFOREEDITFOCUS = 1027,
        ID_ONMOUSEHOVER = 1028,
        ID_ONCONTENTREADY = 1029,
        ID_ONLAYOUTCOMPLETE = 1030,
        ID_ONPAGE = 1031,
        ID_ONLINKEDOVERFLOW = 1032,
        ID_ONMOUSEWHEEL = 1033,
        ID_ONBEFOREDEACTIVATE = 1034,
        ID_ONMOVE = 1035,
        ID_ONCONTROLSELECT = 1036,
        ID_ONSELECTIONCHANGE = 1037,
        ID_ONMOVESTART = 1038,
        ID_ONMOVEEND = 1039,
        ID_ONRESIZESTART = 1040,
        ID_ONRESIZEEND = 1041,
        ID_ONMOUSEENTER = 1042,
        ID_ONMOUSELEAVE = 1043,
        ID_ONACTIVATE = 1044,
        ID_ONDEACTIVATE = 1045,
        ID_ONMULTILAYOUTCLEANUP = 1046,
        ID_ONBEFOREACTIVATE = 1047,
        ID_ONFOCUSIN = 1048,
        ID_ONFOCUSOUT = 1049,

        /// <summary>
        /// These two share values with ID_ONPROPERTYCHANGE and ID_ONDRAG, so each pair compares
        /// equal: a switch cannot list both names of a pair as case labels, and ToString may print
        /// either name.
        /// </summary>
        ID_HTMLOBJECTELEMENTEVENTS2_ONERROR = -2147418093,
        ID_HTMLOBJECTELEMENTEVENTS2_ONREADYSTATECHANGE = -2147418092,
        /// <summary>
        /// Zero is also the enum's default value, so an uninitialized HTMLEventDispIds variable
        /// equals ID_IME_EVENT.
        /// </summary>
        ID_IME_EVENT = 0x0000
    }
}
