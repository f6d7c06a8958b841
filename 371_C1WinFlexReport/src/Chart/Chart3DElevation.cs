/*
 * Holds the 3D elevation settings of a chart: depth cue, drop lines, mesh and shading flags, four
 * mesh/shade colors and a transparency byte, all tied to the Chart3DGroup given at construction.
 * Each public setter ignores assignments that change nothing and otherwise raises
 * OnPropertyChanged with the same name string the serialization table uses as its key. A static
 * PropsTable registers one writer/reader pair per property so the BeldaTor serializer can persist
 * and restore the backing fields directly, without going through the setters or raising
 * notifications. IsDefault, the ShouldSerialize/Reset pairs, the field initializers and AssignFrom
 * all handle the same nine fields, so adding a property means updating every one of them.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
    public class Chart3DElevation : ChartObject
    {
        /// <summary>
        /// One table is shared by every instance and handed out by GetPropsTable. It is initialized
        /// before the default color fields declared below it, which works because the registered
        /// delegates read those defaults only when they are invoked, not when the table is built.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Being nested and generic over Chart3DElevation lets the registered delegates read and
        /// write the private backing fields directly.
        /// </summary>
        private sealed class PropsTable : C1.Win.BeldaTor.Serialization.C1PropsTable<C1.Win.FlexReport.Chart.Chart3DElevation>
        {

            /// <summary>
            /// Registers each of the nine persisted properties exactly once, keyed by its c_ name.
            /// Each writer receives the current field value together with the matching default
            /// constant, and each reader assigns the field directly.
            /// </summary>
            public PropsTable()
            : base()
            {
            // The reader sets _depthCur without calling the setter, so loading a document raises
            // no OnPropertyChanged.
            this.RegisterProp(c_DepthCur, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteBool(c_DepthCur, o._depthCur, c_DefDepthCur);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._depthCur = r.ReadBool();
            });
            this.RegisterProp(c_DropLines, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteBool(c_DropLines, o._dropLines, c_DefDropLines);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._dropLines = r.ReadBool();
            });
            this.RegisterProp(c_IsMeshed, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteBool(c_IsMeshed, o._isMeshed, c_DefIsMeshed);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._isMeshed = r.ReadBool();
            });
            this.RegisterProp(c_IsShaded, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteBool(c_IsShaded, o._isShaded, c_DefIsShaded);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._isShaded = r.ReadBool();
            });
            // Transparency is stored as a byte but written as an int. The reader casts the int
            // back to byte, so in an unchecked context a stored 300 would load as 44 (300 - 256).
            this.RegisterProp(c_Transparency, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteInt(c_Transparency, (int)o._transparency, (int)c_DefTransparency);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._transparency = (byte)r.ReadInt();
            });
            // The four color entries follow the same pattern, using WriteColor and ReadColor with
            // the static readonly color defaults.
            this.RegisterProp(c_MeshBottomColor, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteColor(c_MeshBottomColor, o._meshBottomColor, c_DefMeshBottomColor);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._meshBottomColor = r.ReadColor();
            });
            this.RegisterProp(c_MeshTopColor, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteColor(c_MeshTopColor, o._meshTopColor, c_DefMeshTopColor);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._meshTopColor = r.ReadColor();
            });
            this.RegisterProp(c_ShadedBottomColor, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteColor(c_ShadedBottomColor, o._shadedBottomColor, c_DefShadedBottomColor);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._shadedBottomColor = r.ReadColor();
            });
            this.RegisterProp(c_ShadedTopColor, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, Chart3DElevation o)
            {
                w.WriteColor(c_ShadedTopColor, o._shadedTopColor, c_DefShadedTopColor);
            }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, Chart3DElevation o)
            {
                o._shadedTopColor = r.ReadColor();
            });
            }
        }

        /// <summary>
        /// These strings serve both as serialization keys in PropsTable and as the names passed to
        /// OnPropertyChanged, so renaming one changes the persisted format as well.
        /// </summary>
        private const string c_DepthCur = "DepthCur";
        private const string c_DropLines = "DropLines";
        private const string c_IsMeshed = "IsMeshed";
        private const string c_IsShaded = "IsShaded";
        private const string c_MeshBottomColor = "MeshBottomColor";
        private const string c_MeshTopColor = "MeshTopColor";
        private const string c_ShadedBottomColor = "ShadedBottomColor";
        private const string c_ShadedTopColor = "ShadedTopColor";
        private const string c_Transparency = "Transparency";
        /// <summary>
        /// These boolean and byte defaults also feed the DefaultValue attributes, so the designer
        /// and the serializer agree on what counts as unchanged.
        /// </summary>
        private const bool c_DefDepthCur = false;
        private const bool c_DefDropLines = false;
        private const bool c_DefIsMeshed = true;
        private const bool c_DefIsShaded = true;
        /// <summary>
        /// Colors cannot be const, so their defaults are static readonly. For the same reason the
        /// color properties carry no DefaultValue attribute and rely on the ShouldSerialize/Reset
        /// methods instead.
        /// </summary>
        private static readonly Color c_DefMeshBottomColor = C1Colors.Black;
        private static readonly Color c_DefMeshTopColor = C1Colors.Black;
        private static readonly Color c_DefShadedBottomColor = C1Colors.FromRgb(169, 169, 169);
        private static readonly Color c_DefShadedTopColor = Interop.C1Colors.White;
        private const byte c_DefTransparency = 255;
        private bool _depthCur;
        private bool _dropLines;
        /// <summary>
        /// Set only by the constructor and exposed read-only through Group.
        /// </summary>
        private Chart3DGroup _group;
        /// <summary>
        /// These initializers repeat the defaults. _depthCur and _dropLines need none because false
        /// is already the bool default.
        /// </summary>
        private bool _isMeshed = true;
        private bool _isShaded = true;
        private Color _meshBottomColor = c_DefMeshBottomColor;
        private Color _meshTopColor = c_DefMeshTopColor;
        private Color _shadedBottomColor = c_DefShadedBottomColor;
        private Color _shadedTopColor = c_DefShadedTopColor;
        private byte _transparency = c_DefTransparency;

        /// <summary>
        /// Internal, so only code inside this assembly can create an elevation, and it always
        /// receives its owning group here.
        /// </summary>
        internal Chart3DElevation(Chart3DGroup group)
        {
            _group = group;
        }

        internal Chart3DGroup Group
        {
            get
            {
                return _group;
            }
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.DepthCur", "Indicates whether a scatter chart's point sizes are dependant upon their distance from the eye.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefDepthCur)]
        public bool DepthCur
        {
            get
            {
                return _depthCur;
            }
            set
            {
                // The guard means listeners hear only about real changes, so assigning the current
                // value again does no work.
                if (_depthCur == value)
                    return;
                _depthCur = value;
                OnPropertyChanged(c_DepthCur);
            }
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.DropLines", "Indicates whether a scatter chart's points should have drop lines.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefDropLines)]
        public bool DropLines
        {
            get
            {
                return _dropLines;
            }
            set
            {
                if (_dropLines == value)
                    return;
                _dropLines = value;
                OnPropertyChanged(c_DropLines);
            }
        }

        /// <summary>
        /// Surface meshing and bar outlining share this one flag, as the description states.
        /// </summary>
        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.IsMeshed", "Indicates whether surface charts are meshed, or whether bars in bar charts are outlined.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefIsMeshed)]
        public bool IsMeshed
        {
            get
            {
                return _isMeshed;
            }
            set
            {
                if (_isMeshed == value)
                    return;
                _isMeshed = value;
                OnPropertyChanged(c_IsMeshed);
            }
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.IsShaded", "Indicates whether surface or bar charts use shading.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefIsShaded)]
        public bool IsShaded
        {
            get
            {
                return _isShaded;
            }
            set
            {
                if (_isShaded == value)
                    return;
                _isShaded = value;
                OnPropertyChanged(c_IsShaded);
            }
        }

        /// <summary>
        /// Colors are compared with C1Colors.AreColorsEqual rather than ==, and the same comparison
        /// decides serialization and IsDefault.
        /// </summary>
        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.MeshBottomColor", "The bottom color of a mesh.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color MeshBottomColor
        {
            get
            {
                return _meshBottomColor;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_meshBottomColor, value))
                    return;
                _meshBottomColor = value;
                OnPropertyChanged(c_MeshBottomColor);
            }
        }

        /// <summary>
        /// Found by the designer through the ShouldSerializeX naming convention even though it is
        /// private. IsDefault also calls it to test this color.
        /// </summary>
        private bool ShouldSerializeMeshBottomColor()
        {
            return !C1Colors.AreColorsEqual(_meshBottomColor, c_DefMeshBottomColor);
        }

        /// <summary>
        /// Goes through the public setter, so a reset raises OnPropertyChanged only when the color
        /// actually differs from the default.
        /// </summary>
        private void ResetMeshBottomColor()
        {
            this.MeshBottomColor = c_DefMeshBottomColor;
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.MeshTopColor", "The top color of the mesh.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color MeshTopColor
        {
            get
            {
                return _meshTopColor;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_meshTopColor, value))
                    return;
                _meshTopColor = value;
                OnPropertyChanged(c_MeshTopColor);
            }
        }

        /// <summary>
        /// Same convention as the bottom mesh color, compared against its own default.
        /// </summary>
        private bool ShouldSerializeMeshTopColor()
        {
            return !C1Colors.AreColorsEqual(_meshTopColor, c_DefMeshTopColor);
        }

        private void ResetMeshTopColor()
        {
            this.MeshTopColor = c_DefMeshTopColor;
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.ShadedBottomColor", "The bottom color of the shaded surface.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ShadedBottomColor
        {
            get
            {
                return _shadedBottomColor;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_shadedBottomColor, value))
                    return;
                _shadedBottomColor = value;
                OnPropertyChanged(c_ShadedBottomColor);
            }
        }

        /// <summary>
        /// True whenever the shaded bottom color differs from its gray default.
        /// </summary>
        private bool ShouldSerializeShadedBottomColor()
        {
            return !C1Colors.AreColorsEqual(_shadedBottomColor, c_DefShadedBottomColor);
        }

        /// <summary>
        /// Restoring the default through the setter keeps change notification consistent with a
        /// normal assignment.
        /// </summary>
        private void ResetShadedBottomColor()
        {
            this.ShadedBottomColor = c_DefShadedBottomColor;
        }

        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.ShadedTopColor", "The top color of a shaded surface.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color ShadedTopColor
        {
            get
            {
                return _shadedTopColor;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_shadedTopColor, value))
                    return;
                _shadedTopColor = value;
                OnPropertyChanged(c_ShadedTopColor);
            }
        }

        /// <summary>
        /// Same pattern, compared against the white default.
        /// </summary>
        private bool ShouldSerializeShadedTopColor()
        {
            return !C1Colors.AreColorsEqual(_shadedTopColor, c_DefShadedTopColor);
        }

        private void ResetShadedTopColor()
        {
            this.ShadedTopColor = c_DefShadedTopColor;
        }

        /// <summary>
        /// The byte type limits values to 0..255, so no range check is needed. The default of 255
        /// means fully opaque.
        /// </summary>
        [C1Description(typeof(FlexReport.AttrStrings), "Chart3DElevation.Transparency", "The transparency of chart data, from 0 (transparent) to 255 (opaque). Used only for non-contoured and non-zoned charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(c_DefTransparency)]
        public byte Transparency
        {
            get
            {
                return _transparency;
            }
            set
            {
                if (_transparency == value)
                    return;
                _transparency = value;
                OnPropertyChanged(c_Transparency);
            }
        }

        /// <summary>
        /// True only when the base object is default and all nine fields equal their defaults.
        /// Colors are compared through the ShouldSerialize methods. _group is not considered.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return base.IsDefault
                    && _depthCur == c_DefDepthCur
                    && _dropLines == c_DefDropLines
                    && _isMeshed == c_DefIsMeshed
                    && _isShaded == c_DefIsShaded
                    && !ShouldSerializeMeshBottomColor()
                    && !ShouldSerializeMeshTopColor()
                    && !ShouldSerializeShadedBottomColor()
                    && !ShouldSerializeShadedTopColor()
                    && _transparency == c_DefTransparency;
            }
        }

        /// <summary>
        /// Copies base state first. If source is not a Chart3DElevation, only the base part is
        /// copied and this object's own fields stay as they were.
        /// </summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as Chart3DElevation;
            if (src == null)
                return;
            // Fields are assigned directly, so no OnPropertyChanged is raised for the copied
            // values. _group is not copied, which keeps the target attached to its own group.
            _depthCur = src._depthCur;
            _dropLines = src._dropLines;
            _isMeshed = src._isMeshed;
            _isShaded = src._isShaded;
            _meshBottomColor = src._meshBottomColor;
            _meshTopColor = src._meshTopColor;
            _shadedBottomColor = src._shadedBottomColor;
            _shadedTopColor = src._shadedTopColor;
            _transparency = src._transparency;
        }

        /// <summary>
        /// Returns the shared static table, through which the serializer reaches the registered
        /// delegates for this type.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
    }
}
