#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
#endif
using System;
using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  partial class BraneLia
  {
    /// <summary>
    /// An exception to stop document generation when MaxPages number is reached in preview mode.
    /// </summary>
    class MaxPagesException : BeldaTorSourceException
    {
      /// <summary>
      /// This carries no message. It only signals that generation should stop.
      /// </summary>
      public MaxPagesException() : base(null) { }
    }

    class DataRenderContextNonPaginated
    {
      public int ProcessedRecordCount;
      public int RecordCount;
      public DataHandler BaseDataHandler;
    }

    class DataRenderContextSubreport
    {
      public int BrickCount;
      public BrickCollection<SectionBrick> AcrossSectionRow;
      public GroupInfo CurrentGroupInfo;
      public DataHandler BaseDataHandler;

      /// <summary>
      /// This pushes a new level and records the current BrickCount as its start, so the group's
      /// bricks can later be found from that offset.
      /// </summary>
      public GroupInfo BeginGroup()
      {
        GroupInfo gi = new GroupInfo() { Parent = CurrentGroupInfo, StartBrickCount = BrickCount };
        CurrentGroupInfo = gi;
        return gi;
      }

      /// <summary>
      /// This must pair with BeginGroup. With no open group, CurrentGroupInfo is null and reading
      /// its Parent throws NullReferenceException. EndBrickCount is not set here.
      /// </summary>
      public GroupInfo EndGroup()
      {
        GroupInfo result = CurrentGroupInfo;
        CurrentGroupInfo = CurrentGroupInfo.Parent;
        return result;
      }

      public readonly List<KeepTogetherGroup> KeepTogetherGroups = new List<KeepTogetherGroup>();

      public class GroupInfo
      {
        public GroupInfo Parent;
        public int StartBrickCount;
        public int EndBrickCount;
      }

      public class KeepTogetherGroup
      {
        public SectionTypeEnum ToSection = SectionTypeEnum.Undefined;
        public SectionBrick StartSectionBrick;
        public int StartBrickCount;
      }
    }

    class DataRenderContext
    {
      #region ** fields

      public int ProcessedRecordCount;
      public int RecordCount;
      public DataHandler BaseDataHandler;
      public List<CachedSection> CachedSections
      {
        get
        {
          return _cachedSections;
        }
      }

      List<CachedSection> _cachedSections = new List<CachedSection>();

      public SectionTypeEnum KeepTogetherToSection = SectionTypeEnum.Undefined;

      #endregion

      public class CachedSection
      {
        public Section Section;
        public double Height;
        public bool Visible;
        public bool SectionPrintAtPageBottom;
        public bool HasSubSectionWithPrintAtPageBottom;
        public bool LastSubSectionPrintAtPageBottom;
        public DataScope DataScope;
        public DataHandler DataHandler;
        public int Bookmark;
        public GroupPageInfo GroupPageInfo;
        public int LevelInRenderGroupStack;
        public List<Tuple<FieldBase, object>> FieldStates;

        /// <summary>
        /// Takes a snapshot of the script data scope, the data position, the group page info and
        /// the render group level as they are at caching time, together with the field states.
        /// </summary>
        public CachedSection(
          BraneLia report, DataHandler dataHandler, Section section,
          List<Tuple<FieldBase, object>> fieldStates)
        {
          DataScope = report._scriptContext.DataScope;
          DataHandler = dataHandler;
          // DataHandler must be assigned first, because the bookmark is read through it.
          Bookmark = DataHandler.GetBookmark();
          GroupPageInfo = report._currentGroupPageInfo;
          LevelInRenderGroupStack = report._renderGroupStack.Level;
          FieldStates = fieldStates;
          Section = section;

          Visible = Section.Visible;
          if (Visible)
          {
            Height = Section.RenderHeight;

            // height = 0 will not help because section must be printed at the bottom of the page
            SectionPrintAtPageBottom = Section.PrintAtPageBottom;
            // Only visible subsections are considered. Has... becomes true if any visible one
            // prints at page bottom. Last... reflects only the last visible one. A hidden section
            // keeps both false and gets height 0.
            for (int i = 0; i < section.SubSections.Count; i++)
            {
              if (section.SubSections[i].Visible)
              {
                LastSubSectionPrintAtPageBottom = section.SubSections[i].PrintAtPageBottom;
                HasSubSectionWithPrintAtPageBottom |= LastSubSectionPrintAtPageBottom;
              }
            }
          }
          else
            Height = 0; 
        }
      }
    }

    class Content
    {
      /// <summary>
      /// BeldaTor, showing the current state of the report.
      /// </summary>
#if WINFORMS
      public C1.Win.BeldaTor.BeldaTor Document;
#else
      public BeldaTor Document;
#endif

      public List<C1Page> Pages;

      /// <summary>
      /// Specifies whether the document is older than the records set.
      /// </summary>
      public bool Dirty;

      public Content()
      {
#if WINFORMS
        Document = new C1.Win.BeldaTor.BeldaTor();
#else
        Document = new BeldaTor();
#endif
#if WINFORMS
        // the report lays its pages out in twips (BraneLia.MeasurementUnits)
        Document.MeasurementUnits = UnitTypeEnum.Twip;
#else
        Document.MeasurementUnits = UnitTypeEnum.InHs;
#endif
        Document.CompatibilityOptions.BordersMode = BordersModeEnum.TalleRen;
        
        Pages = new List<C1Page>();
        Dirty = true;
      }

      /// <summary>
      /// This re-applies the same document settings as the constructor. Keep the two in step, or a
      /// cleared document renders with different units or borders. Dirty set to true marks the
      /// content for regeneration.
      /// </summary>
      public void Clear()
      {
        Document.Clear();
#if WINFORMS
        // the report lays its pages out in twips (BraneLia.MeasurementUnits)
        Document.MeasurementUnits = UnitTypeEnum.Twip;
#else
        Document.MeasurementUnits = UnitTypeEnum.InHs;
#endif
        Document.CompatibilityOptions.BordersMode = BordersModeEnum.TalleRen;
        Pages.Clear();
        Dirty = true;
      }
    }

    class DocumentSourceFeatures : BeldaTorSourceFeatures
    {
      public override bool SupportsPaginated { get { return true; } }
      public override bool SupportsNonPaginated { get { return true; } }
      public override bool SupportsTextSearchInPaginatedMode { get { return true; } }
      public override bool SupportsTextSelectionInPaginatedMode { get { return true; } }
    }

    /// <summary>
    /// Represents horizontal row of output pages
    /// </summary>
    internal class PageRow
    {
      // page size and margins
      public int PageY;
      public double PageHeight;
      public double MarginTop;
      public double MarginBottom;

      // columns layout
      public int Columns;
      public double ColumnWidth;

      // current positions
      public double TopPosition;
      public double EstimateBottomPosition;
      public double EstimatePageBottomPosition;

      public bool RenderReportFooter;
      public bool RenderPageFooter;

      public List<PageDesc> Pages = new List<PageDesc>();

      /// <summary>
      /// The bottom estimate starts at page height minus bottom margin. For example, height 1100
      /// and bottom margin 100 give 1000. Content is laid out from TopPosition toward that limit.
      /// </summary>
      public void InitLayout( Layout layout )
      {
        // page size and margins
        PageHeight = layout.PageSize.Height;
        MarginTop = layout.MarginTop;
        MarginBottom = layout.MarginBottom;

        // columns
        Columns = layout.Columns;
        ColumnWidth = layout.Width;

        // positions
        TopPosition = MarginTop;
        EstimatePageBottomPosition = PageHeight - MarginBottom;
        EstimateBottomPosition = EstimatePageBottomPosition;
      }

      // unlimited page height for non paginated mode
      public void InitLayoutNonPaginated(Layout layout)
      {
        // page size and margins
        PageHeight = 0;
        MarginTop = 0;
        MarginBottom = 0;

        // columns
        Columns = layout.Columns;
        ColumnWidth = layout.Width;

        // positions
        TopPosition = MarginTop;
        EstimatePageBottomPosition = PageHeight - MarginBottom;
        EstimateBottomPosition = EstimatePageBottomPosition;
      }
    }

    /// <summary>
    /// Desribes single rendering page
    /// </summary>
    internal class PageDesc
    { 
      // page size
      public int PageX;
      public int PageNo;
      public int PageCount;
      public double PageWidth;
      public double MarginLeft;
      public double MarginRight;

      // list of rendered sections
      public List<SectionBrick> Sections = new List<SectionBrick>();

      public void InitLayout(Layout layout)
      {
        // pape size and margins
        PageWidth = layout.PageSize.Width;
        MarginLeft = layout.MarginLeft;
        MarginRight = layout.MarginRight;
      }

      // margins are already included in page width here
      public void InitLayoutNonPaginated(Layout layout)
      {
        // Only the left margin is subtracted. For example, page width 850 with left margin 100
        // gives 750, and both margins become 0.
        PageWidth = layout.PageSize.Width - layout.MarginLeft;
        MarginLeft = 0;
        MarginRight = 0;
      }
    }
  }
}
