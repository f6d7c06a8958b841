// Written from its callers: the enums that the report engine's files use and no file of this part declares. The
// members and values of the report enums that the older report engine (155_C1, C1.TalleRen) also has are taken
// from there; the others hold only the members that the callers name.
#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>Alignment of a picture within its field or section.</summary>
    public enum PictureAlignEnum
    {
        LeftTop, CenterTop, RightTop, LeftBottom, CenterBottom, RightBottom, LeftMiddle, CenterMiddle, RightMiddle,
        Clip, Zoom, Stretch, Tile
    }

    /// <summary>Type of a report section.</summary>
    public enum SectionTypeEnum
    {
        Undefined = -1, Detail = 0, Header = 1, Footer = 2, PageHeader = 3, PageFooter = 4,
        GroupHeader1 = 5, GroupFooter1 = 6, GroupHeader2 = 7, GroupFooter2 = 8,
        GroupHeader3 = 9, GroupFooter3 = 10, GroupHeader4 = 11, GroupFooter4 = 12
    }

    /// <summary>Where page (or column) breaks are inserted around a section or field.</summary>
    public enum ForcePageBreakEnum
    {
        None, Before, After, BeforeAndAfter, PageBefore = 0x0101, PageAfter = 0x0102, PageBeforeAndAfter = 0x0103
    }

    /// <summary>Sorting of a group or a sort definition.</summary>
    public enum SortEnum
    {
        NoSort, Ascending, Descending
    }

    /// <summary>Alignment of a field's content.</summary>
    public enum FieldAlignEnum
    {
        General = -1, LeftTop = 0, CenterTop = 1, RightTop = 2, LeftBottom = 3, CenterBottom = 4, RightBottom = 5,
        LeftMiddle = 6, CenterMiddle = 7, RightMiddle = 8, JustTop = 9, JustBottom = 10, JustMiddle = 11
    }

    /// <summary>How a field moves when the fields above it grow or shrink.</summary>
    public enum AnchorEnum
    {
        None, Top, Bottom, TopAndBottom
    }

    /// <summary>How a picture is scaled within its field.</summary>
    public enum PictureScaleEnum
    {
        Clip, Stretch, Scale, Tile, Hide
    }

    /// <summary>Which part of a group is kept on one page.</summary>
    public enum KeepTogetherEnum
    {
        KeepNothing, KeepWholeGroup, KeepFirstDetail
    }

    /// <summary>How growing and shrinking fields move the fields around them.</summary>
    public enum GrowShrinkModeEnum
    {
        TalleRen, Access, Shrink
    }

    /// <summary>On which pages the page header and footer are shown.</summary>
    public enum HdrFtrEnum
    {
        AllPages, NotWithReportHdr, NotWithReportFtr, NotWithReportHdrFtr
    }

    /// <summary>Whether a field or section grows or shrinks to fit its content.</summary>
    public enum AutoSizeBehavior
    {
        None, CanGrow, CanShrink, GrowAndShrink
    }

#if !WINFORMS // Windows Forms: the document library's (443), which the style keeps
    /// <summary>How text that does not fit its field is fitted.</summary>
    public enum TextFitMode
    {
        None
    }
#endif

    /// <summary>How report parameters are passed to a data source's query.</summary>
    public enum ParameterPassingMode
    {
        Default
    }

    /// <summary>The kind of a data source's record source.</summary>
    public enum RecordSourceType
    {
        Auto
    }

    /// <summary>The syntax of a data source's filter expression.</summary>
    public enum FilterExpressionSyntax
    {
        DataView
    }

    /// <summary>The look of a check box field's check mark.</summary>
    public enum CheckMarkStyle
    {
        Standard, CheckBox, CrossBox, RadioButton, CustomImage, CustomSymbol
    }

    /// <summary>What a <see cref="PictureHolder"/> holds.</summary>
    public enum PictureHolderType
    {
        Empty, Image, Expression, File, Url, UnparsedString
    }
}
