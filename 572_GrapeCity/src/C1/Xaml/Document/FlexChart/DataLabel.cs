/*
 * Adds a label position and an overlapping option to the shared label settings of DataLabelBase,
 * and exposes both sets through IDataLabel for the chart engine. Most interface members forward to
 * the base properties. Offset is converted between document units and whole chart units. The
 * remaining layout options are auto-properties that can be reached only through the interface.
 */
using System;
using DorviRo;

namespace C1.Xaml.Document.FlexChart
{
    /// <summary>Represents the FlexChart's data label.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    public class DataLabel : DataLabelBase, IDataLabel, IStyleProvider
    {
        /// <summary>
        /// The default position is the zero member of LabelPosition.
        /// </summary>
        private const LabelPosition c_DefPosition = default(LabelPosition);

        /// <summary>
        /// Intersecting labels are removed unless the engine sets another option through
        /// IDataLabel.OverlappingOptions, because no public property exposes this field.
        /// </summary>
        private LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.RemoveIntersected;
        private LabelPosition _position = c_DefPosition;

        /// <summary>Creates a new replication of the data label with the same parameters.</summary>
        /// <returns>New data label object.</returns>
        public override object CreateSame()
        {
            // Returns a label with default settings only, and this method copies no values.
            return new DataLabel();
        }

        /// <summary>Gets or sets position of the label relative to the data point.</summary>
        public LabelPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }

        }

        #region IDataLabel

        string IDataLabel.Content
        {
            get { return Content; }
            set { Content = value; }
        }


        LabelPosition IDataLabel.Position
        {
            get { return Position; }
            set { Position = value; }
        }

        bool IDataLabel.Border
        {
            get { return Border; }
            set { Border = value; }
        }

        bool IDataLabel.ConnectingLine
        {
            get { return ConnectingLine; }
            set { ConnectingLine = value; }
        }

        int IDataLabel.Offset
        {
            get 
            { 
                // Offset is kept in document units, but the engine sees it in chart units rounded
                // to an int. Math.Round rounds halves to even, so 2.5 becomes 2, and a value
                // written then read back through the interface comes back rounded.
                return (int)Math.Round(ChartBase.ToChartUnits(Offset)); 
            }
            set 
            { 
                Offset = ChartBase.FromChartUnits(value);
            }
        }

        /// <summary>
        /// These auto-properties have no public counterpart and hold only what the engine stores
        /// through IDataLabel.
        /// </summary>
        LabelOverlapping IDataLabel.Overlapping
        {
            get;
            set;
        }

        LabelOverlappingOptions IDataLabel.OverlappingOptions
        {
            get
            {
                return _overlappingOptions;
            }
            set
            {
                _overlappingOptions = value;
            }
        }

        ContentOptions IDataLabel.ContentOptions
        {
            get;
            set;
        }

        int IDataLabel.Angle
        {
            get;
            set;
        }

        int IDataLabel.MaxWidth
        {
            get;
            set;
        }

        int IDataLabel.MaxLines
        {
            get;
            set;
        }

        int IDataLabel.MaxAutoLabels
        {
            get;
            set;
        }
        #endregion
    }
}
