/*
 * Declares contracts that outside code can implement to plug into the grid: a column filter and
 * its editor, an editor hosted in a cell, and a dictionary that also supplies display text. It
 * also declares a border style enum, plus internal style enums and a style event delegate, in
 * nested namespaces.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using C1.Win.BrateTra.Util;
using System.Collections.Generic;

namespace C1.Win.BrateTra
{
    #region
    /// <summary>
    /// Apply takes one cell value and returns a bool. GetEditor hands back the filter's editor
    /// contract, declared below.
    /// </summary>
    public interface IC1ColumnFilter
    {
        bool IsActive { get; }
        void Reset();
        bool Apply(object value);
        IC1ColumnFilterEditor GetEditor();
    }
    public interface IC1ColumnFilterEditor
    {
        /// <summary>
        /// The editor receives the grid, a column index and the filter it works on.
        /// </summary>
        void Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter);
        void ApplyChanges();
        bool KeepFormOpen { get; }
    }
    /// <summary>
    /// Every member carries the NormeRel prefix. Initialize takes the value and an attribute
    /// dictionary, and GetValue returns the value as object.
    /// </summary>
    public interface IC1EmbeddedEditor
    {
        void NormeRelInitialize(object value, IDictionary editorAttributes);
        object NormeRelGetValue();
        bool NormeRelValueIsValid();
        void NormeRelUpdateBounds(Rectangle rc);
        bool NormeRelKeyDownFinishEdit(KeyEventArgs e);
        string NormeRelFormat(object value, string mask);
        UITypeEditorEditStyle NormeRelGetStyle();
    }
    /// <summary>
    /// Implementers must satisfy all of IDictionary besides GetDisplayValue, which returns a string
    /// for a key.
    /// </summary>
    public interface IC1MultiColumnDictionary : IDictionary
    {
        string GetDisplayValue(object key);
    }
    #endregion
}

namespace C1.Win.BrateTra.Util.BaseControls
{
    /// <summary>
    /// None is 0 and is the default border style.
    /// </summary>
    public enum BorderStyleEnum
    {
        None = 0,
        FixedSingle = 1,
        Fixed3D = 2,
        Light3D = 3,
        XpThemes = 4
    }
}

namespace C1.Win.BrateTra.Util.Styles
{
    internal enum StyleMode
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4
    }
    internal enum StyleState
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2
    }
    /// <summary>
    /// All is 0xff, eight bits, while only three parts are named.
    /// </summary>
    [Flags]
    internal enum StyleParts
    {
        None = 0x0,
        Part1 = 0x1,
        Part2 = 0x2,
        Part4 = 0x4,
        All = 0xff
    }
    internal enum StyleSource
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4
    }
    internal enum StylePosition
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2
    }
    internal delegate void StyleEventHandler(object sender, StyleEventArgs e);
    internal enum StyleAnchor
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2
    }
}
