/*
 * Declares what a ribbon designer exposes for floatie forms, drop-downs and in-place text editing,
 * along with an enumeration that names which labelled part, check mark or pane a selection hover
 * refers to.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace C1.Win.Ribbon.Design
{
    internal interface IRibbonDesigner
    {
        bool FloatieFormShown { get; set; }
        bool DropDownVisible { get; set; }
        bool InplaceFormVisible { get; set; }
        InplaceTextForm InplaceForm { get; }

        void UpdateFloatieDeactivated();
        void HideMainFloatie();
        void ShowError(Exception e);
        /// <summary>
        /// Takes the floatie, a tool strip item and the form used to display them.
        /// </summary>
        void ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form);
        void CloseFloatieForm();
        void BeforeShowFloatieForm();
        void AfterHideFloatieForm();
    }

    internal enum SelectionHoverInfo
    {
        /// <summary>
        /// None means that no labelled part is hovered.
        /// </summary>
        None,
        TabLabel,
        GroupLabel,
        TabGroupLabel,
        ItemLabel,
        ItemText,
        CheckMark,
        LeftPane,
        RightPane,
    }
}
