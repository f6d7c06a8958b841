/*
 * Records and reapplies a preset made from the chart's first chart group and its view. The preset
 * holds eight flag bits for chart type, mesh, shading, contour, zone, drop lines and 2D
 * projection, plus a saved view state. CaptureFlags reads the bits from a chart, and PackFlags
 * turns them into an int. LoadFlags and Describe turn such an int back into bits or into localized
 * text. ApplyFlags and Restore write the preset back between SuspendUpdate and
 * ResumeAndInvalidate.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Design = System.ComponentModel.Design;

using C1.Util.Localization;
using System.Text;

namespace C1.Win.VeldeRix
{
    internal class ChartSnapshot
    {
        /// <summary>
        /// Bit layout: 0 scatter, 1 bar (neither set means surface), 2 meshed, 3 shaded, 4
        /// contoured, 5 zoned, 6 drop lines, 7 the XY_2D_Pos view.
        /// </summary>
        private BitArray m_flags = new BitArray(8, false);
        private Chart3DData m_data;
        private Chart3DViewState m_ViewConfig;
        private VeldeRix m_chart;

        public ChartSnapshot(VeldeRix chart)
        {
            Flags = CaptureFlags(chart);
            // Holds a reference to the first group's data; the data is not copied here.
            m_data = chart.ChartGroups[0].ChartData;
            m_chart = chart;
            ViewState = chart.ChartArea.View.Save();
        }

        //option property
        public BitArray Flags
        {
            get
            {
                return this.m_flags;
            }
            set
            {
                this.m_flags = value;
            }
        }

        public void LoadFlags(int i)
        {
            // The BitArray built from one int has 32 bits, of which only the low 8 are read. For
            // example, 5 sets bits 0 and 2.
            int[] intArray = new int[] { i };
            m_flags = new BitArray(intArray);
        }

        //option text representation
        public String Describe(int i)
        {
            String s = "";
            // For i = 42 (binary 101010), bits 1, 3 and 5 are set, which gives the bar, shaded and
            // zoned texts followed by a period. When bit 0 is set, the type, mesh, shade and
            // contour parts are skipped.
            BitArray bitArr = new BitArray(new int[] { i });
            if (bitArr[0])
            {
                s += LocalizationManager.GetString("Scatter chart");
            }
            else
            {
                if (bitArr[1])
                    s += LocalizationManager.GetString("Bar chart");
                else
                    s += LocalizationManager.GetString("Surface chart");
                if (bitArr[2])
                    s += LocalizationManager.GetString(", meshed");
                if (bitArr[3])
                    s += LocalizationManager.GetString(", shaded");
                if (bitArr[4])
                    s += LocalizationManager.GetString(", contoured");
            }
            if (bitArr[5])
                s += LocalizationManager.GetString(", zoned");
            if (bitArr[6])
                s += LocalizationManager.GetString(", drop lines");
            if (bitArr[7])
                s += LocalizationManager.GetString(", 2D projection");

            return s + ".";
        }

        //view config
        public Chart3DViewState ViewState
        {
            get
            {
                return this.m_ViewConfig;
            }
            set
            {
                this.m_ViewConfig = value;
            }
        }

        //some data
        public Chart3DData ChartData
        {
            get
            {
                return this.m_data;
            }
        }

        public VeldeRix Chart
        {
            get
            {
                return this.m_chart;
            }
        }

        //option as int
        public static int PackFlags(BitArray bitArr)
        {
			// Bit i adds 2 to the power i. With bits 1 and 3 set, the result is 2 + 8 = 10, the
			// same value LoadFlags reads back.
			int n=0;
			int power = 1;
			for (int i=0; i<bitArr.Length; i++)
			{
				if (bitArr[i])
					n += power;
				power *= 2;
			}
            return n;
        }

        //read the option from the chart properties
        public static BitArray CaptureFlags(VeldeRix chart)
        {
            BitArray bitArr = new BitArray(8, false);
            // Bit 1 is set only when the type is not scatter; any other type leaves bits 0 and 1
            // both clear.
            if (chart.ChartGroups[0].ChartType == Chart3DTypeEnum.Scatter)
                bitArr[0] = true;
            else if (chart.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
                bitArr[1] = true;
            bitArr[2] = chart.ChartGroups[0].Elevation.IsMeshed;
            bitArr[3] = chart.ChartGroups[0].Elevation.IsShaded;
            bitArr[4] = chart.ChartGroups[0].Contour.IsContoured;
            bitArr[5] = chart.ChartGroups[0].Contour.IsZoned;
            bitArr[6] = chart.ChartGroups[0].Elevation.DropLines;
            bitArr[7] = chart.ChartArea.View.View3D == View3DEnum.XY_2D_Pos;
            return bitArr;
        }

        //replace chart config from the preset
        public void Restore(VeldeRix chart)
        {
            // ApplyFlags runs its own SuspendUpdate and ResumeAndInvalidate nested inside this
            // pair. The view is restored only when a view state was saved.
            if (chart == null) return;
            chart.SuspendUpdate();
            ApplyFlags(chart); //apply preset
			if (m_ViewConfig != null)
				chart.ChartArea.View.Restore(m_ViewConfig); //restore view setting from the preset
            chart.ResumeAndInvalidate();
        }

        //replace chart config from the preset
        internal void ApplyFlags(VeldeRix chart)
        {
            chart.SuspendUpdate();
            if (Flags[0])
                chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Scatter;
            else if (Flags[1])
                chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Bar;
            else
                chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Surface;
            chart.ChartGroups[0].Elevation.IsMeshed = Flags[2];
            chart.ChartGroups[0].Elevation.IsShaded = Flags[3];
            chart.ChartGroups[0].Contour.IsContoured = Flags[4];
            chart.ChartGroups[0].Contour.IsZoned = Flags[5];
            chart.ChartGroups[0].Elevation.DropLines = Flags[6];
            // A clear bit 7 resets the view to Default only if the view is currently XY_2D_Pos, so
            // other 3D view settings are kept.
            if (Flags[7])
                chart.ChartArea.View.View3D = View3DEnum.XY_2D_Pos;
            else if (chart.ChartArea.View.View3D == View3DEnum.XY_2D_Pos)
                chart.ChartArea.View.View3D = View3DEnum.Default;
            chart.ResumeAndInvalidate();
        }
    }
}
