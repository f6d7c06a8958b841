// In no part: the members of the newer engine's Style that 015's Style (the built one, partial) lacks, written from
// their callers: the text direction the report fields and the report layout set (018's Field, 155's Layout),
// the script expressions the RDL importer gives a property or the background image (155's RdlImporter),
// the margins the index sets on its entries' paragraphs (519's RenderIndex: 015's spacing keys), the clearing of
// calculated values (519's RenderIndex and IndexEntry, 018's document), the style as the owner of the report
// script's default font (155's TalleRen script wrapper); a render object's resolving of a copy's styles from
// its original's (519's RenderIndex and IndexEntry), its hidden test (155's RenderField), the fragment of a table
// cell's object and the data-binding copy placed in a cell (015's RenderTable).
using System.Collections.Generic;
using C1.TalleRen.Util;

namespace C1.FenleVel
{
    public partial class Style : IFontOwner
    {
        // the text direction set on this style (null: the parent's, else left to right)
        private bool? _rightToLeft;
        // the properties given as script expressions (RDL), by property key
        private Dictionary<int, string> _propExprs;
        // the font holder a report script edits the style's font through (CreateFontHolder)
        private FontHolder _fontHolder;

        /// <summary>Whether the text runs right to left; unset, the parent style's direction (left to right at the
        /// root).</summary>
        public bool RightToLeft
        {
            get
            {
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                Style parent = Parent;
                return parent != null && parent != this && parent.RightToLeft;
            }
            set { _rightToLeft = value; }
        }

        /// <summary>Gives the property the script expression <paramref name="expression"/> (the RDL form "=...")
        /// in place of a value; a null or empty expression removes it.</summary>
        internal void SetPropExpr(int propKey, string expression)
        {
            if (string.IsNullOrEmpty(expression))
            {
                if (_propExprs != null)
                    _propExprs.Remove(propKey);
                return;
            }
            if (_propExprs == null)
                _propExprs = new Dictionary<int, string>();
            _propExprs[propKey] = expression;
        }

        /// <summary>The script expression the property was given, or null.</summary>
        internal string GetPropExpr(int propKey)
        {
            string expression;
            return _propExprs != null && _propExprs.TryGetValue(propKey, out expression) ? expression : null;
        }

        /// <summary>The background image as a script expression (an RDL image whose value is an expression).</summary>
        public string BackgroundImageExpr
        {
            get { return GetPropExpr(c_propBackgroundImage); }
            set { SetPropExpr(c_propBackgroundImage, value); }
        }

        /// <summary>The font size as a script expression (an RDL FontSize whose value is an expression).</summary>
        public string FontSizeExpr
        {
            get { return GetPropExpr(c_propFontSize); }
            set { SetPropExpr(c_propFontSize, value); }
        }

        /// <summary>Sets the spacing (the margins around the object) on the sides given; a null side keeps its
        /// value. The order is that of 519's RenderIndex, which sets the left indent second and the right side
        /// third.</summary>
        internal void SetMargins(LengthBase top, LengthBase left, LengthBase right, LengthBase bottom)
        {
            if (top != null)
                SetPropValue(c_propSpacingTop, top);
            if (left != null)
                SetPropValue(c_propSpacingLeft, left);
            if (right != null)
                SetPropValue(c_propSpacingRight, right);
            if (bottom != null)
                SetPropValue(c_propSpacingBottom, bottom);
        }

        /// <summary>Drops the values calculated for a generation. 015's Style resolves each property from its table
        /// when it is read and keeps no calculated value, so there is nothing to drop.</summary>
        internal void InternalClearCalculatedValues(bool clearDataBindingDependent)
        {
        }

        /// <summary>The document's form of InternalClearCalculatedValues.</summary>
        internal void ClearCalculatedValues(bool clearDataBindingDependent)
        {
            InternalClearCalculatedValues(clearDataBindingDependent);
        }

        /// <summary>519's recovered name of the index entries' clearing of their styles' calculated values.</summary>
        internal void _TagNoCode(bool clearDataBindingDependent)
        {
            InternalClearCalculatedValues(clearDataBindingDependent);
        }

        /// <summary>A font holder over the style's font, through which a report script sets it.</summary>
        internal FontHolder CreateFontHolder()
        {
            _fontHolder = new FontHolder(this, Font);
            return _fontHolder;
        }

        void IFontOwner.OnFontChanged()
        {
            if (_fontHolder != null && _fontHolder.Font != null)
                Font = _fontHolder.Font;
        }

        /// <summary>Takes the other style's own settings (values, parents, expressions, text direction).</summary>
        internal void AssignResolvedFrom(Style source)
        {
            AssignNonInheritedFrom(source);
            _rightToLeft = source._rightToLeft;
            _propExprs = source._propExprs == null ? null : new Dictionary<int, string>(source._propExprs);
        }
    }

    public abstract partial class RenderObject
    {
        /// <summary>Resolves a copy's style from its original's: <paramref name="dest"/> takes the settings of
        /// <paramref name="source"/> (nothing when either is missing or they are one style).</summary>
        internal void ResolveStyleProperties(Style source, Style dest)
        {
            if (source == null || dest == null || ReferenceEquals(source, dest))
                return;
            dest.AssignResolvedFrom(source);
        }

        /// <summary>Whether the object is not shown (hidden, or collapsed out of the flow).</summary>
        internal bool IsHidden()
        {
            return Visibility != VisibilityEnum.Visible;
        }

        /// <summary>Builds within <paramref name="mainFragment"/> a fragment of <paramref name="child"/> (a child or a
        /// table cell's object), unless the child is collapsed.</summary>
        internal void BuildMainFragmenForChild(RenderFragment mainFragment, RenderObject child)
        {
            if (child.Visibility == VisibilityEnum.Collapse)
                return;
            RenderFragment childFragment = child.InternalBuildFragment();
            if (childFragment != null)
                mainFragment.AddChild(childFragment);
        }

        /// <summary>Makes a data-binding copy of the object (kept in its Copies) and places it: in
        /// <paramref name="cell"/> where one is given (a table's cell repeated for a record), else among the children
        /// of <paramref name="copiesParent"/>.</summary>
        internal RenderObject AddDataBindingCopy(RenderObject copiesParent, TableCell cell, OutlineNode parentOutline)
        {
            RenderObject copy = CreateDataBindingCopy(parentOutline);
            if (cell != null)
                cell.RenderObject = copy;
            else if (copiesParent != null)
                copiesParent.Children.Add(copy);
            return copy;
        }
    }
}
