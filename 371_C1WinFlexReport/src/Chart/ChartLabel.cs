/*
 * Holds a chart label's settings: text, name, offset, attachment method and data, compass
 * placement, rotation override, 3D plane, style and optional image. Each public setter ignores an
 * unchanged value and otherwise raises a property-changed notification. The nested style and
 * attach-data objects forward their own changes under their keys. Setting Parent links the label's
 * style to the owning collection's default label style. IsDefault, AssignFrom and one static props
 * table shared by all labels handle copying and keyed serialization, with most scalar values
 * written only when they differ from their defaults.
 */
using System;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Label of the chart.
    /// </summary>
    public class ChartLabel : ChartRect
    {
        #region Name/Defaults constants

        /// <summary>
        /// These keys name each value in the props table and are passed by most setters to
        /// OnPropertyChanged. The Connected and Name setters notify with literal property names
        /// instead.
        /// </summary>
        private const string c_Connected = "Connnected";
        private const string c_Name = "Nname";
        private const string c_Offset = "Offset";
        private const string c_Style = "Style";
        private const string c_Text = "Text";
        private const string c_AttachMethod = "AttachMethod";
        private const string c_AttachMethodData = "AttachMethodData";
        private const string c_Compass = "Compass";
        private const string c_RotationOverride = "RotationOverride";
        private const string c_View3D = "View3D";
        private const string c_Image = "Image";

        /// <summary>
        /// Defaults match the DefaultValue attributes below. IsDefault compares against them, and
        /// the props-table writers receive them as the default argument.
        /// </summary>
        private const bool c_DefConnected = false;
        private const string c_DefName = "";
        private const double c_DefOffset = 0;
        private const string c_DefText = "";
        private const ChartAttachMethod c_DefAttachMethod = ChartAttachMethod.Coordinate;
        private const ChartLabelCompass c_DefCompass = ChartLabelCompass.Auto;
        private const int c_DefRotationOverride = 0;
        private const ChartLabelView3D c_DefView3D = ChartLabelView3D.None;

        #endregion

        #region Fields

        private bool _connected;
        /// <summary>
        /// Starting at the empty string makes a new label equal c_DefName and c_DefText. A null set
        /// through the setter makes IsDefault false, since it compares with the empty string.
        /// </summary>
        private string _name = "";
        private double _offset;
        private string _text = "";

        private ChartAttachMethod _attachMethod;

        /// <summary>
        /// The instance lives as long as the label. AssignFrom and the reader fill it in place
        /// rather than replacing it, so the handler attached in Init stays connected.
        /// </summary>
        private readonly ChartAttachMethodData _attachMethodData = new ChartAttachMethodData();

        /// <summary>
        /// Starts at the same value as c_DefCompass, so a new label's compass passes the IsDefault
        /// check.
        /// </summary>
        private ChartLabelCompass _compass = ChartLabelCompass.Auto;
        private int _rotationOverride;
        private ChartLabelView3D _view3D;

        private ChartStyle _style;

        /// <summary>
        /// Null means no image; IsDefault and the image writer both treat null as absent.
        /// </summary>
        private PictureHolder _image;

        #endregion

        #region Ctors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartLabel"/> class.
        /// </summary>
        public ChartLabel()
        {
            Init();
        }

        #endregion

        #region Methods tools

        private void Init()
        {
            SetDefaultVisible(false);

            // The style must exist before Parent is set, because the Parent setter calls
            // _style.SetBaseStyle. Running Init from the constructor guarantees that order.
            _style = new ChartStyle();
            // Any change inside the style is reported as a change of this label's Style key. The
            // handler is anonymous and never stored, so it cannot be removed later.
            _style.PropertyChanged += delegate { OnPropertyChanged(c_Style); };

            _attachMethodData.PropertyChanged += delegate { OnPropertyChanged(c_AttachMethodData); };
        }

        #endregion

        #region Internal properties

        private ChartLabelsCollection _parent;
        internal ChartLabelsCollection Parent
        {
            get { return _parent; }
            set
            {
                _parent = value;
                // An attached label's style gets the owning collection's DefaultLabelStyle as its
                // base style. Setting Parent to null passes null, so the label keeps no base
                // style.
                _style.SetBaseStyle(_parent == null ? null : _parent.ChartLabels.DefaultLabelStyle);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Location is unused property in Label's case, use <see cref="ChartLabel.Offset"/> instead.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1.Win.Interop.Point Location
        {
            // The override only passes through to the base. Its attributes hide it from the
            // property grid and from editor browsing.
            get { return base.Location; }
            set { base.Location = value; }
        }

        /// <summary>
        /// Specifies if a line is drawn from label to data point.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
        [DefaultValue(c_DefConnected)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Connected
        {
            get { return _connected; }
            set
            {
                // This equality guard, repeated in every setter, means assigning the current value
                // raises no notification.
                if (_connected == value) return;
                _connected = value;
                OnPropertyChanged("Connected");
            }
        }

        /// <summary>
        /// Name of the label.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Name", "The label name.")]
        [DefaultValue(c_DefName)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Offset from the associated data point in twips.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Offset", "The offset distance from the associated data point in twips.")]
        [DefaultValue(c_DefOffset)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
        public double Offset
        {
            get { return _offset; }
            set
            {
                // The comparison uses exact double equality, so any difference at all, however
                // tiny, counts as a change.
                if (_offset == value) return;
                _offset = value;
                OnPropertyChanged(c_Offset);
            }
        }

        /// <summary>
        /// Contents of the label.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Text", "The label text.")]
        [DefaultValue(c_DefText)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                _text = value;
                OnPropertyChanged(c_Text);
            }
        }

        /// <summary>
        /// Specifies how label is attached.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.AttachMethod", "The label attachment method.")]
        [DefaultValue(c_DefAttachMethod)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAttachMethod AttachMethod
        {
            get { return _attachMethod; }
            set
            {
                if (_attachMethod == value) return;
                _attachMethod = value;
                OnPropertyChanged(c_AttachMethod);
            }
        }

        /// <summary>
        /// Specifies attachment data for label.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.AttachMethodData", "Gets the attachment data for the label.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAttachMethodData AttachMethodData
        {
            get { return _attachMethodData; }
        }

        /// <summary>
        /// The designer's serializer finds this method by name, and the Style writer's sibling in
        /// the props table calls it too. Attach data is written only when it is not default.
        /// </summary>
        private bool ShouldSerializeAttachMethodData()
        {
            return !_attachMethodData.IsDefault;
        }

        /// <summary>
        /// The position of the lable relative to its specified location.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Compass", "The position of the label relative to its specified location.")]
        [DefaultValue(c_DefCompass)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLabelCompass Compass
        {
            get { return _compass; }
            set
            {
                if (_compass == value) return;
                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        /// <summary>
        /// Rotation of the label.
        /// This property overrides chart label rotation.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.RotationOverride", "The rotation angle of the label, in degrees. Overrides the Rotation value set in the style.")]
        [DefaultValue(c_DefRotationOverride)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int RotationOverride
        {
            get { return _rotationOverride; }
            set
            {
                if (_rotationOverride == value) return;
                _rotationOverride = value;
                OnPropertyChanged(c_RotationOverride);
            }
        }

        /// <summary>
        /// The 3D-View plane of a label of a 3D chart.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.View3D", "The 3D-View plane of a label of a 3D chart.")]
        [DefaultValue(c_DefView3D)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLabelView3D View3D
        {
            get { return _view3D; }
            set
            {
                if (_view3D == value) return;
                _view3D = value;
                OnPropertyChanged(c_View3D);
            }
        }

        /// <summary>
        /// Style of the label.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Style", "The style of the label.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style
        {
            get { return _style; }
        }

        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
        }

        /// <summary>
        /// The chart label image.
        /// </summary>
        [C1Description(typeof(AttrStrings), "ChartLabel.Image", "The label's image")]
        [DefaultValue((string) null)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public object Image
        {
            get { return _image; }
            set
            {
                // The getter returns the PictureHolder that FromObject built, not the object that
                // was assigned. IsSameAs short-circuits before any conversion takes place.
                if (PictureHolder.IsSameAs(_image, value)) return;
                // The base path is resolved from the report that owns the chart. A label with no
                // parent passes a null report to GetActualBasePath.
                var report = _parent == null ? null : (C1.Win.FlexReport.BraneLia) _parent.ChartLabels.Chart.ParentReport;
                _image = PictureHolder.FromObject(value, C1.Win.FlexReport.BraneLia.GetActualBasePath(report));
                OnPropertyChanged(c_Image);
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Returns the label name, or the base string when no name is set.
        /// </summary>
        /// <returns>ChartLabel name if it specified or base's value</returns>
        public override string ToString()
        {
            // A name that is null or empty falls back to the base class's string.
            return string.IsNullOrEmpty(_name) ? base.ToString() : _name;
        }

        #endregion

        #region Overrides properties

        internal override bool IsDefault
        {
            get
            {
                // True only if every field equals its default and the base object is default too.
                // For example, a label whose only change is Text = "A" fails at the _text test and
                // returns false.
                return base.IsDefault &&
                    _connected == c_DefConnected && 
                    _name == c_DefName && 
                    _offset == c_DefOffset &&
                    _style.IsDefault &&
                    _text == c_DefText && 
                    _attachMethod == c_DefAttachMethod && 
                    _compass == c_DefCompass &&
                    _rotationOverride == c_DefRotationOverride && 
                    _view3D == c_DefView3D &&
                    _attachMethodData.IsDefault &&
                    _image == null;
            }
        }

        #endregion

        #region serialization

        /// <summary>
        /// The base state is copied first. When the source is not a ChartLabel, only that base
        /// state is taken.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var labelSource = source as ChartLabel;
            if (labelSource == null) return;

            // Scalar fields are written directly, bypassing the setters, so these assignments
            // raise no change notifications themselves.
            _connected = labelSource._connected;
            _name = labelSource._name;
            _offset = labelSource._offset;
            _text = labelSource._text;
            _attachMethod = labelSource._attachMethod;
            _compass = labelSource._compass;
            _rotationOverride = labelSource._rotationOverride;
            _view3D = labelSource._view3D;

            // Style and attach data are copied into the existing instances, which keeps the
            // handlers from Init attached.
            _style.AssignFrom(labelSource._style);
            _attachMethodData.AssignFrom(labelSource._attachMethodData);

            // Assign takes the field by reference, so it can replace _image with a value derived
            // from the source's holder.
            PictureHolder.Assign(ref _image, labelSource._image);
        }

        /// <summary>
        /// A single table is shared by every label. Each lambda receives the label as o and carries
        /// no per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : PropsTable<ChartLabel>
        {
            public PropsTable()
            {
                // Each registration pairs a key with a writer (w, label) and a reader (r, label).
                // Readers assign fields directly, so loading raises no per-property notifications.
                RegisterProp(c_Connected, (w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnected),
                    (r, o) => o._connected = r.ReadBool());

                // Name and text are written only when they are not null or empty. A key that is
                // missing when reading leaves the field at its initial empty string.
                RegisterProp(c_Name, (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name),
                    (r, o) => o._name = r.ReadString());

                RegisterProp(c_Text, (w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
                    (r, o) => o._text = r.ReadString());

                // Enum writers receive the default, just as the bool, double and int writers above
                // and below do.
                RegisterProp(c_AttachMethod, (w, o) => w.WriteEnum(c_AttachMethod, o._attachMethod, c_DefAttachMethod),
                    (r, o) => o._attachMethod = r.ReadEnum<ChartAttachMethod>());

                RegisterProp(c_Compass, (w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
                    (r, o) => o._compass = r.ReadEnum<ChartLabelCompass>());

                RegisterProp(c_Offset, (w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset),
                    (r, o) => o._offset = r.ReadDouble());

                RegisterProp(c_RotationOverride, (w, o) => w.WriteInt(c_RotationOverride, o._rotationOverride, c_DefRotationOverride),
                    (r, o) => o._rotationOverride = r.ReadInt());

                RegisterProp(c_View3D, (w, o) => w.WriteEnum(c_View3D, o._view3D, c_DefView3D),
                    (r, o) => o._view3D = r.ReadEnum<ChartLabelView3D>());

                // Style is written as a nested object only when it is not default. The reader
                // fills the existing _style in place instead of creating a new one.
                RegisterProp(c_Style, (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
                    (r, o) => r.ReadObject(o._style));

                // This follows the same pattern as Style: the data is written only when it is not
                // default and is read into the existing readonly instance.
                RegisterProp(c_AttachMethodData, 
                    (w, o) => { if (o.ShouldSerializeAttachMethodData()) w.WriteObject(c_AttachMethodData, o._attachMethodData); },
                    (r, o) => r.ReadObject(o._attachMethodData));

                RegisterProp(c_Image, (w, o) => {
                        // Only a label that has an image writes this key.
                        if (o._image != null) w.WriteObject(c_Image, o._image);
                    },
                    (r, o) => { 
                        // The reader builds a holder from null, fills it from the stream, and then
                        // replaces _image. No base path is supplied here, unlike in the Image
                        // setter.
                        var pictureHolder = PictureHolder.FromObject(null);
                        r.ReadObject(pictureHolder);
                        o._image = pictureHolder;
                    });
            }
        }

        #endregion
    }
}
