/*
 * Contract for a bar that hosts command links. To its IBarStyle members it adds the link lists,
 * layout and show calls, references to parent and top bars, flags for design and customize mode,
 * and callbacks for measuring, laying out and drawing links and the bar.
 */
namespace C1.Win.CalviNix
{
    using C1.Win.CalviNix.Design;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal interface IBarHost: IBarStyle
    {
        CommandLinkList VisibleLinks { get; }

        CommandLinkList MoreLinks { get; }

        CalviNixLinks CommandLinks { get; }

        CalviNixHolder CommandHolder { get; }

        ISite Site { get; }

        void Refresh();

        void Rebuild();

        void Collapse();

        /// <summary>
        /// Layout receives the area inside the borders as a Rectangle, unlike the parameterless
        /// RecalcLayout inherited from IBarStyle.
        /// </summary>
        void Layout(Rectangle bordersArea);

        void Show();

        void SelectLink(IBarHost parentBar, CalviNixLink li);

        void SetActive(bool fadingLayout);

        Form MasterForm { get; set; }

        Control MasterParent { get; }

        void Attach(CalviNixHolder holder, Form newMaster);

        Form MenuForm { get; }

        IContainerControl ActivationMaster { get; }

        bool HitTest(Point clientPoint);

        /// <summary>
        /// Returns a bool like HitTest and also hands back a Control through its out parameter.
        /// </summary>
        bool HitTestControl(Point clientPoint, out Control containerControl);

        CommandBarController BarAddIn { get; }

        /// <summary>
        /// ParentBar and TopBar are typed as IBarHost, so a bar can refer to other bars of the same
        /// contract.
        /// </summary>
        IBarHost ParentBar { get; }

        IBarHost TopBar { get; }

        CalviNixLink ParentLink { get; }

        void CloseMenus();

        bool DesignMode { get; }

        bool CustomizeMode { get; set; }

        bool AllowDragDrop { get; }

        IBarDesigner BarDesigner { get; }

        void OnMeasureLink(object sender, MeasureLinkEventArgs args);

        void OnDrawLink(object sender, DrawLinkEventArgs args);

        void OnDrawBar(object sender, DrawBarEventArgs args);

        void OnLayoutLink(object sender, LayoutLinkEventArgs args);

        bool HideNonRecentLinks { get; set; }

        bool ShowToolTips { get; set; }

        void OnCommandLink(CommandLinkEventArgs args);
    }
}
