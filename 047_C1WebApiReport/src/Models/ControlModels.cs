/*
 * Plain data holders that describe report layout and input: a rectangle, a bookmark's page and
 * area, a nested outline tree, and a report parameter with its type, allowed values and
 * dependents. They hold no logic; other code fills and reads them.
 */
using C1.Win.BeldaTor;
using System.Collections.Generic;

namespace C1.Web.Api.Report.Models
{
    internal class Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    internal class BookmarkPosition
    {
        public Rect PageBounds { get; set; }
        public int PageIndex { get; set; }
    }

    internal class OutlineNode
    {
        public string Caption { get; set; }
        /// <summary>
        /// Each child is itself an OutlineNode, so an outline forms a tree. Nothing here derives
        /// Level from the nesting depth, so whoever builds the tree must keep the two consistent.
        /// </summary>
        public List<OutlineNode> Children { get; set; }
        public int Level { get; set; }
        public BookmarkPosition Position { get; set; }
    }

    internal class Parameter
    {
        public string Name { get; set; }
        public ParameterType DataType { get; set; }
        public bool Nullable { get; set; }
        /// <summary>
        /// Pairs a string key with an object value for each permitted choice.
        /// </summary>
        public List<KeyValuePair<string, object>> AllowedValues { get; set; }
        public object Value { get; set; }
        public bool Hidden { get; set; }
        public bool MultiValue { get; set; }
        public string Prompt { get; set; }
        public List<string> DependentParameters { get; set; }
    }
}
