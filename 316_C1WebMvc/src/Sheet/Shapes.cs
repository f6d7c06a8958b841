using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Zero frozen rows and columns means no frozen pane.
    /// </summary>
    public class FrozenPane
    {
        private const int DefaultRows = 0;
        private const int DefaultColumns = 0;

        public FrozenPane()
        {
            this.Rows = DefaultRows;
            this.Columns = DefaultColumns;
        }


        [DefaultValue(DefaultRows)]
        public int Rows { get; set; }

        [DefaultValue(DefaultColumns)]
        public int Columns { get; set; }
    }


    /// <summary>
    /// The defaults set here match each DefaultValue, so a plain cell writes only its value.
    /// </summary>
    public class Cell
    {
        private const string DefaultFormula = "";
        private const int DefaultColSpan = 1;
        private const int DefaultRowSpan = 1;
        private const bool DefaultIsDate = false;

        public Cell()
        {
            this.Formula = DefaultFormula;
            this.ColSpan = DefaultColSpan;
            this.RowSpan = DefaultRowSpan;
            this.IsDate = DefaultIsDate;
            // Starts empty; a cell with only a Value has no rich-text runs.
            this.TextRuns = new System.Collections.Generic.List<TextRun>();
        }

        public object Value { get; set; }

        [DefaultValue(DefaultIsDate)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsDate { get; set; }

        [DefaultValue(DefaultFormula)]
        public string Formula { get; set; }

        public Style Style { get; set; }

        [DefaultValue(DefaultColSpan)]
        [C1.JsonNet.Json(false)]
        public int ColSpan { get; set; }

        [DefaultValue(DefaultRowSpan)]
        [C1.JsonNet.Json(false)]
        public int RowSpan { get; set; }

        public string Link { get; set; }

        public System.Collections.Generic.List<TextRun> TextRuns { get; private set; }
    }
    
    public class TextRun
    {
        public Font Font { get; set; }

        public string Text { get; set; }
    }
    
    public class CellPosition
    {
        public CellPosition(int col, int row)
        {
            this.Col = col;
            this.Row = row;
        }

        public int Row { get; set; }
        public int Col { get; set; }
    }

    public class Range
    {
        /// <summary>
        /// Uses counts, not end positions: (2, 3, 4, 5) covers columns 2 to 5 and rows 3 to 7. A
        /// count of 0 puts To before From.
        /// </summary>
        public Range(int leftCol, int topRow, int cols, int rows)
        {
            this.From = new CellPosition(leftCol, topRow);
            // Subtracts one because To is inclusive.
            this.To = new CellPosition(leftCol + cols - 1, topRow + rows - 1);
        }


        public CellPosition From { get; set; }
        public CellPosition To { get; set; }
    }
    
    public class Column
    {
        private const bool DefaultVisible = true;
        /// <summary>
        /// An empty width matches DefaultValue and leaves the width unset.
        /// </summary>
        private const string DefaultWidth = "";
        private const bool DefaultAutoWidth = false;

        public Column()
        {
            this.Visible = DefaultVisible;
            this.Width = DefaultWidth;
            this.AutoWidth = DefaultAutoWidth;
        }


        [DefaultValue(DefaultWidth)]
        public string Width { get; set; }

        [DefaultValue(DefaultVisible)]
        public bool Visible { get; set; }

        [DefaultValue(DefaultAutoWidth)]
        public bool AutoWidth { get; set; }

        public Style Style { get; set; }
    }
    public class Row
    {
        private const bool DefaultVisible = true;
        /// <summary>
        /// -1 means no explicit height, and equals DefaultValue so it is not written out.
        /// </summary>
        private const int DefaultHeight = -1;
        private const int DefaultGroupLevel = 0;
        private const bool DefaultCollapsed = false;


        public Row()
        {
            this.Visible = DefaultVisible;
            this.Height = DefaultHeight;
            this.GroupLevel = DefaultGroupLevel;
            this.Collapsed = DefaultCollapsed;
            this.Cells = new System.Collections.Generic.List<Cell>();
        }

        /// <summary>
        /// Makes one cell per argument in order; a null argument becomes a cell with a null Value.
        /// </summary>
        public Row(params object[] values)
            : this()
        {
            foreach (var v in values)
                this.Cells.Add(new Cell { Value = v });
        }


        [DefaultValue(DefaultHeight)]
        public int Height { get; set; }

        [DefaultValue(DefaultVisible)]
        public bool Visible { get; set; }

        [DefaultValue(DefaultGroupLevel)]
        public int GroupLevel { get; set; }

        [DefaultValue(DefaultCollapsed)]
        public bool Collapsed { get; set; }

        public Style Style { get; set; }


        [C1.JsonNet.Json(false)]
        public System.Collections.Generic.List<Cell> Cells { get; protected set; }
    }
    
    /// <summary>
    /// Each default below matches its DefaultValue attribute so unchanged settings are left out of
    /// the output.
    /// </summary>
    public class Style 
    {
        private const string DefaultFormatExcel = "";
        private const HAlignType DefaultHAlign = HAlignType.General;
        private const VAlignType DefaultVAlign = VAlignType.Top;
        private const int DefaultIndent = 0;
        private const int DefaultTextRotation = 0;
        private const TextDirectionType DefaultTextDirection = TextDirectionType.Context;
        private const bool DefaultWrapText = false;
        private const bool DefaultShrinkToFit = false;
        /// <summary>
        /// Cells start locked; this takes effect only when the sheet is protected.
        /// </summary>
        private const bool DefaultLocked = true;


        public Style()
        {
            this.Format = DefaultFormatExcel;
            this.HAlign = DefaultHAlign;
            this.VAlign = DefaultVAlign;
            this.Indent = DefaultIndent;
            this.TextRotation = DefaultTextRotation;
            this.TextDirection = DefaultTextDirection;
            this.WrapText = DefaultWrapText;
            this.ShrinkToFit = DefaultShrinkToFit;
            this.Locked = DefaultLocked;
        }


        /// <summary>
        /// Gets or sets style's number format.
        /// </summary>
        /// <remarks>
        /// Keeping this as DefaultValue so that the json is kept light-weight.
        /// </remarks>
        [DefaultValue(DefaultFormatExcel)]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets base style object respective to this Style instance.
        /// </summary>
        public Style BaseOn { get; set; }

        public Font Font { get; set; }


        /// <summary>
        /// Gets or sets cell's horizontal style.
        /// </summary>
        [DefaultValue(DefaultHAlign)]
        public HAlignType HAlign { get; set; }

        /// <summary>
        /// Gets or sets cell's vertical style.
        /// </summary>
        [DefaultValue(DefaultVAlign)]
        public VAlignType VAlign { get; set; }

        /// <summary>
        /// Gets or sets style's number of indents.
        /// </summary>
        [DefaultValue(DefaultIndent)]
        public int Indent { get; set; }

        /// <summary>
        /// Gets or sets cell's text rotation degree.
        /// </summary>
        /// <remarks>
        /// -1 means stacked letters instead of rotation, 0 - straight text without rotation, 
        /// 1 ... 90 - rotation counterclockwise, 91 ... 180 - rotation clockwise. 
        /// </remarks>
        [DefaultValue(DefaultTextRotation)]
        public int TextRotation { get; set; }

        /// <summary>
        /// Gets or sets cell's text direction.
        /// </summary>
        [DefaultValue(DefaultTextDirection)]
        public TextDirectionType TextDirection { get; set; }
        
        /// <summary>
        /// Gets or sets Fill object respective to this Style instance.
        /// </summary>
        public Fill Fill { get; set; }

        /// <summary>
        /// Gets or sets Border object respective to the style instance.
        /// </summary>
        public BorderCollection Border { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be displayed in several lines inside a cell.
        /// </summary>
        [DefaultValue(DefaultWrapText)]
        public bool WrapText { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be shrunk to fit into the cell.
        /// </summary>
        [DefaultValue(DefaultShrinkToFit)]
        public bool ShrinkToFit { get; set; }

        /// <summary>
        /// Gets or sets whether the cell should be locked.
        /// </summary>
        [DefaultValue(DefaultLocked)]
        public bool Locked { get; set; }   
    }

    public class Font
    {
        private const string DefaultFamily = "";
        /// <summary>
        /// Defaults to 15. The constant is an int but the property is a float, so it converts with
        /// no loss.
        /// </summary>
        private const int DefaultSize = 15;
        private const bool DefaultBold = false;
        private const bool DefaultItalic = false;
        private const bool DefaultUnderline = false;
        private const bool DefaultStrikethrough = false;
        private const bool DefaultSuperscript = false;
        private const bool DefaultSubscript = false;
        private const string DefaultColor = "";

        public Font()
        {
            this.Family = DefaultFamily;
            this.Size = DefaultSize;
            this.Bold = DefaultBold;
            this.Italic = DefaultItalic;
            this.Underline = DefaultUnderline;
            this.Strikethrough = DefaultStrikethrough;
            this.Superscript = DefaultSuperscript;
            this.Subscript = DefaultSubscript;
            this.Color = DefaultColor;
        }


        /// <summary>
        /// Gets or sets font's name.
        /// </summary>
        [DefaultValue(DefaultFamily)]
        public string Family { get; set; }

        /// <summary>
        /// Gets or sets font's size in points.
        /// </summary>
        [DefaultValue(DefaultSize)]
        public float Size { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be displayed in bold.
        /// </summary>
        [DefaultValue(DefaultBold)]
        public bool Bold { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be italic.
        /// </summary>
        [DefaultValue(DefaultItalic)]
        public bool Italic { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be drawn with a line below it.
        /// </summary>
        [DefaultValue(DefaultUnderline )]
        public bool Underline { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be drawn as if struck out. 
        /// This means a horizontal line is drawn through every character in the text.
        /// </summary>
        [DefaultValue(DefaultStrikethrough)]
        public bool Strikethrough { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be displayed as superscript.
        /// </summary>
        [DefaultValue(DefaultSuperscript)]
        public bool Superscript { get; set; }

        /// <summary>
        /// Gets or sets whether the text should be displayed as subscript.
        /// </summary>
        [DefaultValue(DefaultSubscript)]
        public bool Subscript { get; set; }

        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        [DefaultValue(DefaultColor)]
        public string Color { get; set; } // instead of System.Drawing.Color
    }
    public class BorderCollection
    {
        /// <summary>
        /// Gets or sets this Border object which is on the top of the cell.
        /// </summary>
        public Border Top { get; set; }

        /// <summary>
        /// Gets or sets this Border object which is on the bottom of the cell.
        /// </summary>
        public Border Bottom { get; set; }

        /// <summary>
        /// Gets or sets this Border object which is on the left of the cell.
        /// </summary>
        public Border Left { get; set; }

        /// <summary>
        /// Gets or sets this Border object which is on the right of the cell.
        /// </summary>
        public Border Right { get; set; }

        /// <summary>
        /// Gets or sets this Border object which in on the diagonal of the cell.
        /// </summary>
        public Border Diagonal { get; set; }

        public BorderCollection()
        {
        }

        /// <summary>
        /// Gives all five edges, diagonal included, the same color; an empty or null color makes
        /// every edge None.
        /// </summary>
        public BorderCollection(string color)
            : this()
        {
            this.Top = new Border(color);
            this.Bottom = new Border(color);
            this.Left = new Border(color);
            this.Right = new Border(color);
            this.Diagonal = new Border(color);
        }
    }
    public class Border
    {
        private const string DefaultColor = "";
        private const BorderLinetype DefaultType = BorderLinetype.None;

        public Border()
            : this(DefaultColor)
        {
        }

        public Border(string color)
        {
            this.Color = color;
            // The line type comes from the color: an empty or null color gives None, and any other
            // color gives Thin.
            this.Type = string.IsNullOrEmpty(color) ? BorderLinetype.None : BorderLinetype.Thin;
        }

        /// <summary>
        /// Gets or sets the border's color.
        /// </summary>
        [DefaultValue(DefaultColor)]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the border's type.
        /// </summary>
        [DefaultValue(DefaultType)]
        public BorderLinetype Type { get; set; }
    }
    
    public class Fill
    {
        private const string DefaultColor = "";
        /// <summary>
        /// None with an empty color means no fill.
        /// </summary>
        private const PatternStyle DefaultPattern = PatternStyle.None;

        public Fill()
        {
            this.Color = DefaultColor;
            this.Pattern = DefaultPattern;
        }


        /// <summary>
        /// Gets or sets the background color. Can be explicit names ("Red"), hex codes (#ff0000) or empty for no fill.
        /// </summary>
        [DefaultValue(DefaultColor)]
        public string Color { get; set; }

        /// <summary>
        /// Gets or sets the pattern, can be none (only background color) or solid (only foreground color).
        /// </summary>
        [DefaultValue(DefaultPattern)]
        public PatternStyle Pattern { get; set; }
    }
    
    /// <summary>
    /// Name, value and sheet name all start empty; an empty sheet name leaves the name unscoped to
    /// any sheet.
    /// </summary>
    public class DefinedName 
    {
        private const string DefaultName = "";
        private const string DefaultValue = "";
        private const string DefaultSheetName = "";

        public DefinedName()
        {
            this.Name = DefaultName;
            this.Value = DefaultValue;
            this.SheetName = DefaultSheetName;
        }


        /// <summary>
        /// Gets or sets this instance's defined name.
        /// </summary>
        [DefaultValue(DefaultName)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets this instance's value that it is bound to.
        /// </summary>
        [DefaultValue(DefaultValue)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the name of the sheet this defined name is declared at.
        /// </summary>
        [DefaultValue(DefaultSheetName)]
        public string SheetName { get; set; }
    }
}
