/*
 * Keeps appointment elements as children of a panel and in step with a shared set of grid cells.
 * Adding offers an element to every cell, and removing detaches it from every cell and clears its
 * slot index. ResetLayout empties all cells before a new arrangement and can also drop the listed
 * elements from the children. The given dictionary and list are stored as they are, not built
 * here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
    internal class AppointmentPanel2 : BasePanel
    {
        #region --Data members--

        SortedDictionary<DateTime, TimeRangePanel> gridCells;
        List<AppointmentElement> appPanels;

        #endregion

        #region --Constructors and overrides--

        public AppointmentPanel2(SortedDictionary<DateTime, TimeRangePanel> gridCells, List<AppointmentElement> appPanels)
        {
            // Near alignment on both axes starts laid-out children from the top-left instead of
            // centring them.
            Style = new Style();
            Style.HorizontalAlignment = Alignment.Near;
            Style.VerticalAlignment = Alignment.Near;

            this.appPanels = appPanels;
            this.gridCells = gridCells;
        }

        #endregion

        #region --Public methods--

        /// <summary>
        /// Adds the specified AppointmentElement and passes it to all cells.
        /// </summary>
        /// <param name="panel">AppointmentElement to add.</param>
        public void AddAppointment(AppointmentElement panel)
        {
            // Guards against adding the same child twice, while every cell is still offered the
            // element so each cell decides itself whether it takes it.
            if (!Children.Contains(panel))
            {
                Children.Add(panel);
            }
            foreach (TimeRangePanel cell in gridCells.Values)
            {
                cell.TryAddAppointment(panel);
            }
        }

        /// <summary>
        /// Removes the specified AppointmentElement from collection.
        /// </summary>
        /// <param name="panel">Panel to remove</param>
        public void RemoveAppointment(AppointmentElement panel)
        {
            Children.Remove(panel);
            // -1 means no slot, the same value ResetLayout uses.
            panel.SetSlotIndex(-1);
            foreach (TimeRangePanel cell in gridCells.Values)
            {
                cell.RemoveAppointment(panel);
            }
        }
        #endregion

        #region --Internal methods--

        /// <summary>
        /// Clears appointment containers in all dayCells and optionally clear all panels.
        /// </summary>
        internal void ResetLayout(bool clearPanels)
        {
            foreach (TimeRangePanel cell in gridCells.Values)
            {
                cell.ClearAppointments();
            }
            // Slot indexes are cleared even when panels stay, so the next layout pass assigns them
            // afresh.
            foreach (AppointmentElement panel in appPanels)
            {
                panel.SetSlotIndex(-1);
            }
            if (clearPanels)
            {
                foreach (AppointmentElement panel in appPanels)
                {
                    Children.Remove(panel);
                }
            }
        }

        #endregion
    }
}
