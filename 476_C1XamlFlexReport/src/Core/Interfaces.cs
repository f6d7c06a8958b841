// Written from their callers: the report engine's interfaces that its files implement and call and that no file of
// this part declares (only the members the callers use).
using System.Collections.Generic;
#if WINFORMS
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>An object whose script values are evaluated in the context it supplies.</summary>
    internal interface IScriptContextProvider
    {
        /// <summary>The script context of the report the object belongs to.</summary>
        ReportScriptContextBase ScriptContext { get; }

        /// <summary>Called when one of the object's script values changes.</summary>
        void OnChanged(object sender);
    }

    /// <summary>A level of the grouped data (the nodes of a group, or the records of the last level).</summary>
    internal interface IGroupNodeList
    {
        int Count { get; }
        int GetRecordCount();
        int GetFirstRecord();
        int GetLastRecord();
        GroupNode GetNode(int index);
    }

    /// <summary>A footer repeated at the bottom of each page its group spans.</summary>
    internal interface IRepeatedFooter
    {
        Section Section { get; }
        DataScope DataScope { get; }
    }

    /// <summary>A value rendered in the first pass and filled in the second, when the page count is known.</summary>
    internal interface ISecondPassRenderer
    {
        void Render(BraneLia masterReport);
    }

    /// <summary>The owner of a report rendered inside another one (the subreport field).</summary>
    internal interface ITalleRenOwner
    {
        BraneLia ParentReport { get; }
        bool RightToLeft { get; }
        void AddBrick(BrickBase sectionBrick);
        void PushOutline(OutlineInfo outline);
        void PopOutline();
    }

    /// <summary>An item of a vertical stack of bricks (a section), kept with or repeated after its neighbours.</summary>
    internal interface IExVertStackPanelItem
    {
        int KeepTogetherFor { get; }
        int RepeatFor { get; set; }
        void SetWidth(double width);
        void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound);
    }
}
