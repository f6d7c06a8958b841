using System;

namespace C1.DataEngine
{
    internal class Const
    {
        #region --- Common ---

        /// <summary>
        /// Counts and sizes below are in rows or bytes as used by the engine's columns.
        /// </summary>
        public const long MinCount = 1000;
        /// <summary>
        /// _minRange between 0 - 2^42, (=50M)
        /// </summary>
        public const long DoubleMaxCount = 50 * 1000 * 1000;

        public const long AutoResizeStepInPercent = 20;

        public const long Rows = 100 * 1000 * 1000;

        //  read/write count paras
        public const int BulkSize = 1000 * 100;

        #endregion

        #region --- Captions in code ---

        public class Filename
        {
            /// <summary>
            /// Separators used when building file names from several columns or from a table and
            /// column.
            /// </summary>
            public const string MultiColumnSeparator = "#";
            public const string TableSeparator = "\\";
        }

        #endregion

        #region --- Operations ---

        public class Operations
        {
            public const string Projection = "Projection";
            public const string IndexValues = "IndexValues";
            public const string IndexOids = "IndexOids";
            public const string Grouping = "Grouping";
            public const string String = "String";
            public const string UniqueString = "UniqueString";//  for caption

            public static readonly string[] Internal = { Projection, IndexValues, IndexOids, Grouping, String, UniqueString };
            public static readonly string[] Aggregate = { "Sum", "Avg", "First", "Last", "Count", "Max", "Min", "VarP", "Var", "StdP", "Std" };
        }

        #endregion

        #region --- Paths ---

        public class Paths
        {
            public const string Data = "Data";
            public const string ColumnExt = "data";
        }

        #endregion

        #region --- FileSize ---

        /// <summary>
        /// The storage file for VC2 is limit to max 4G
        /// To be safe and consider variable side size includes al flags 64 bits can be used 
        /// we limit the file size to 800M
        /// </summary>
        public const long FileSize = 800 * 1000 * 1000;

        /// <summary>
        /// Only files of at least this size get extra free space added when they grow.
        /// </summary>
        internal const long MinFileSizeForAddingFreeSpace = 1000;
        internal const long FreeSpaceToAdd = 10000;
        #endregion
    }
}
