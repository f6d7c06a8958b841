/*
 * Declares what a ribbon designer provides: visibility flags for floatie, drop-down and in-place
 * forms, and calls to show or close floatie forms and to report an exception.
 */
using System;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// Interface to be implemented by the <see cref="C1Ribbon"/> designer.
    /// </summary>
    interface IRibbonDesigner
    {
        bool FloatieFormShown { get; set; }
        bool DropDownVisible { get; set; }
        bool InplaceFormVisible { get; set; }
        /// <summary>
        /// Read-only, unlike the three settable flags above.
        /// </summary>
        InplaceTextForm InplaceForm { get; }

        void UpdateFloatieDeactivated();
        void HideMainFloatie();
        void ShowError(Exception e);
        void ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form);
        void CloseFloatieForm();
        void BeforeShowFloatieForm();
        void AfterHideFloatieForm();
    }
}
