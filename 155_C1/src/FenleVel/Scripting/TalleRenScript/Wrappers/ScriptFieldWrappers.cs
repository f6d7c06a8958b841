// In no part: the script-facing field of a report and its collection (C1.FenleVel.Scripting.TalleRenScript.Wrappers.
// Field and FieldCollection), written from their callers: 155's wrapper TalleRen (ParseRenderField, FieldsComparer,
// Fields, FieldList), wrapper Section (Fields) and TalleRenScriptEngine (the fields' fragments, lookup by name).
// As the wrapper Section does, every change is mirrored to the page-header twin and to the rendered fragment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.TalleRen;
using C1.FenleVel.Import;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    /// <summary>Script-facing field over a report's RenderField.</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class Field
    {
        private readonly RenderField _renderField;
        private readonly Section _section;
        private readonly TalleRen _subReport;
        private RenderFieldFragment _renderFragment;

        internal Field(RenderField renderField, Section section, TalleRen subReport)
        {
            _renderField = renderField;
            _section = section;
            _subReport = subReport;
        }

        internal RenderField RenderField
        {
            get { return _renderField; }
        }

        /// <summary>The field's twin in the page-header twin of its section (same place among its children).</summary>
        internal RenderField AdditionalField
        {
            get
            {
                RenderSection ars = _section != null ? _section.AdditionalSection : null;
                if (ars == null || !ars.HasChildren)
                    return null;
                int index = _section.RenderSection.Children.IndexOf(_renderField);
                return index >= 0 && index < ars.Children.Count ? ars.Children[index] as RenderField : null;
            }
        }

        internal RenderFieldFragment RenderFragment
        {
            get { return _renderFragment; }
            set { _renderFragment = value; }
        }

        public string Name
        {
            get { return _renderField.Name; }
            set
            {
                _renderField.Name = value;
                RenderField af = AdditionalField;
                if (af != null)
                    af.Name = value;
            }
        }

        public string Text
        {
            get { return _renderField.Text; }
            set
            {
                _renderField.Text = value;
                RenderField af = AdditionalField;
                if (af != null)
                    af.Text = value;
                if (_renderFragment != null)
                    ((RenderField)_renderFragment.RenderObject).Text = value;
            }
        }

        public bool Visible
        {
            get { return _renderField.Visibility == VisibilityEnum.Visible; }
            set
            {
                _renderField.Visibility = value ? VisibilityEnum.Visible : VisibilityEnum.Hidden;
                RenderField af = AdditionalField;
                if (af != null)
                    af.Visibility = _renderField.Visibility;
                if (_renderFragment != null)
                    _renderFragment.RenderObject.Visibility = _renderField.Visibility;
            }
        }

        /// <summary>The kind of the section the field is in.</summary>
        public SectionTypeEnum Section
        {
            get { return _section.Type; }
        }

        public Section ParentSection
        {
            get { return _section; }
        }

        public TalleRen Subreport
        {
            get { return _subReport; }
        }

        /// <summary>The field's place and size in twips, as the report's fields give them.</summary>
        public double Left
        {
            get { return _renderField.X.ConvertUnit(UnitTypeEnum.Twip); }
        }

        public double Top
        {
            get { return _renderField.Y.ConvertUnit(UnitTypeEnum.Twip); }
        }

        public double Width
        {
            get { return _renderField.Width.ConvertUnit(UnitTypeEnum.Twip); }
        }

        public double Height
        {
            get { return _renderField.Height.ConvertUnit(UnitTypeEnum.Twip); }
        }

        /// <summary>A field kept together is not split between pages unless it is larger than a page.</summary>
        public bool KeepTogether
        {
            get { return TalleRenImporter.SectionSplitBehaviorToKeepTogether(_renderField.SplitVertBehavior); }
            set
            {
                _renderField.SplitVertBehavior = TalleRenImporter.SectionKeepTogetherToSplitBehavior(value);
                RenderField af = AdditionalField;
                if (af != null)
                    af.SplitVertBehavior = _renderField.SplitVertBehavior;
            }
        }

        public int ZOrder
        {
            get { return _renderField.ZOrder; }
        }

        public AnchorEnum Anchor
        {
            get { return _renderField.Anchor; }
        }

        public Color BackColor
        {
            get { return _renderField.Style.GetBackColor(null); }
            set
            {
                _renderField.Style.BackColor = value;
                RenderField af = AdditionalField;
                if (af != null)
                    af.Style.BackColor = value;
                if (_renderFragment != null)
                    _renderFragment.RenderObject.Style.BackColor = value;
            }
        }

        public object Tag
        {
            get { return _renderField.UserData; }
            set
            {
                _renderField.UserData = value;
                RenderField af = AdditionalField;
                if (af != null)
                    af.UserData = value;
            }
        }
    }

    /// <summary>Script-facing list of fields: a report's (adding one registers it with its section and the
    /// report's sorted list) or a section's.</summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class FieldCollection : IEnumerable
    {
        private readonly List<Field> _list = new List<Field>();
        private readonly TalleRen _report;

        internal FieldCollection(TalleRen report)
        {
            _report = report;
        }

        internal FieldCollection(Section section)
        {
        }

        internal void Add(Field field)
        {
            _list.Add(field);
            if (_report == null)
                return;
            _report.FieldList.Add(field);
            if (field.ParentSection != null)
                field.ParentSection.Fields.Add(field);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public Field this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>The first field of the name (case ignored); an error where none has it.</summary>
        public Field this[string name]
        {
            get
            {
                foreach (Field field in _list)
                    if (string.Compare(field.Name, name, true, CultureInfo.CurrentCulture) == 0)
                        return field;
                throw new ArgumentException(string.Format("Field '{0}' does not exist.", name));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
