using System;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
#else
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Defines a simple field.
    /// </summary>
    public class ImageField : FieldBase
    {
        const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
        const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;

        PictureHolder _picture;

        PictureAlignEnum _pictureAlign;
        PictureScaleEnum _pictureScale;

        void InitStyle()
        {
            // PictureAlign and PictureScale are part of the key, so fields that differ only in
            // these get separate cached styles.
            ImageStyleKey sk = new ImageStyleKey();
            BuildStyleKey(sk);
            sk.PictureAlign = PictureAlign;
            sk.PictureScale = PictureScale;
            m_StyleCache.BuildStyle(sk);
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            if (_picture != null)
            {
                _picture.AfterRender();
            }
        }

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            ImageBrick brick = new ImageBrick(this);

            brick.RenderObject = new RenderImage();
            brick.RenderFragment = new RenderImageFragment(brick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            // The style is built lazily; a null cached style means ResetStyle cleared it after a
            // property change.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }

            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            // With PictureScale Hide, no image is attached, but the brick is still created and
            // sized.
            if (_picture != null && _pictureScale != PictureScaleEnum.Hide)
            {
                _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                // A named image takes precedence over the image object; only one of the two is set
                // on the render object.
                if (!string.IsNullOrEmpty(_picture.ImageName))
                {
                    brick.RenderObject.ImageName = _picture.ImageName;
                }
                else if (_picture.Image != null)
                {
                    brick.RenderObject.Image = new C1Image(_picture.Image);
                }
            }

            brick.Bounds = m_RenderBounds;

            return brick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoW, autoH;
            GetContentAutoSize(width, null, out autoW, out autoH);
            return autoH;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoW, autoH;
            GetContentAutoSize(null, height, out autoW, out autoH);
            return autoW;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        /// <summary>
        /// The picture is loaded only when at least one dimension is missing, and a given dimension
        /// passes through unchanged. Given width 100 and a 40x30 picture, the result is 100 by 30.
        /// With no picture or no image, missing dimensions are 0.
        /// </summary>
        void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
#if WINFORMS
            Size size = C1.Win.FlexReport.Utils.ZeroSize;
#else
            Size size = C1.Xaml.FlexReport.Utils.ZeroSize;
#endif

            if (!width.HasValue || !height.HasValue)
            {
                if (_picture != null)
                {
                    // Requires ParentReport and its RenderDocument to be set.
                    _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);
                    if (_picture.Image != null)
                    {
                        size = Utils.GetImageSize(_picture.Image);
                    }
                }
            }

            autoWidth = width.HasValue ? width.Value : size.Width;
            autoHeight = height.HasValue ? height.Value : size.Height;
        }

        /// <summary>
        /// Gets or sets the image that is to be displayed.
        /// </summary>
        public object Picture
        {
            get
            {
                return _picture;
            }
            set
            {
                // Setting an equivalent picture returns early, so no change notification is
                // raised.
                if (PictureHolder.IsSameAs(_picture, value))
                {
                    return;
                }
                // The base path is taken from the current parent report at assignment time.
                // Relative paths resolve against it.
                _picture = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(ParentReport));
                OnPropertyChanged();
            }
        }

        bool ShouldSerializePicture()
        {
            return _picture != null && _picture.ShouldSerialize();
        }

        void Reset()
        {
            _picture = null;
        }

        /// <summary>
        /// Gets or sets the picture alignment.
        /// </summary>
        [System.ComponentModel.DefaultValue(PictureAlignEnum.LeftTop)]
        public PictureAlignEnum PictureAlign
        {
            get
            {
                return _pictureAlign;
            }
            set
            {
                if (_pictureAlign == value)
                {
                    return;
                }
                _pictureAlign = value;
                // Drops the cached style, because alignment and scaling are baked into it through
                // ImageStyleKey.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the picture scaling.
        /// </summary>
        [System.ComponentModel.DefaultValue(PictureScaleEnum.Clip)]
        public PictureScaleEnum PictureScale
        {
            get
            {
                return _pictureScale;
            }
            set
            {
                if (_pictureScale == value)
                {
                    return;
                }
                _pictureScale = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigns the object from another object.
        /// </summary>
        /// <param name="source">The source object to assign from.</param>
        /// <param name="assignName">Whether to assign the object's name.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The source must be an ImageField; its fields are copied directly, without raising
            // change notifications or resetting the style.
            base.AssignFrom(source, assignName);

            ImageField field = source as ImageField;

            PictureHolder.Assign(ref _picture, field._picture);
            
            _pictureAlign = field._pictureAlign;
            _pictureScale = field._pictureScale;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : PropsTable<ImageField>
        {
            const string c_Picture = "Picture";
            const string c_PictureAlign = "PictureAlign";
            const string c_PictureScale = "PictureScale";

            public PropsTable()
            {
                RegisterProp(
                    c_PictureAlign,
                    (w, o) => { w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign); },
                    (r, o) => { o._pictureAlign = r.ReadEnum<PictureAlignEnum>(); });
                RegisterProp(
                    c_PictureScale,
                    (w, o) => { w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale); },
                    (r, o) => { o._pictureScale = r.ReadEnum<PictureScaleEnum>(); });
                RegisterProp(
                    c_Picture,
                    (w, o) => 
                    {
                        if (o.ShouldSerializePicture())
                        {
                            w.WriteObject(c_Picture, o._picture);
                        }
                    },
                    (r, o) => 
                    {
                        // Reading replaces any existing picture with a fresh holder.
                        o._picture = new PictureHolder();
                        r.ReadObject(o._picture);
                    });
            }
        }

        internal class ImageStyleKey : StyleKey
        {
            public PictureAlignEnum PictureAlign;
            public PictureScaleEnum PictureScale;

            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                ImageAlign imageAlign = (ImageAlign)Utils.PicturePropsToImageAlign(PictureScale, PictureAlign);
                style.ImageAlign = imageAlign;
            }

            public override bool Equals(object obj)
            {
                ImageStyleKey ik = obj as ImageStyleKey;
                if (ik == null)
                {
                    return false;
                }
                return base.Equals(obj) && 
                    PictureAlign == ik.PictureAlign && 
                    PictureScale == ik.PictureScale;
            }

            public override int GetHashCode()
            {
                // Swapping the align and scale values can give the same hash; Equals still tells
                // such keys apart.
                return base.GetHashCode() ^
                    (int)PictureAlign ^ 
                    (int)PictureScale;
            }
        }
    }
}
