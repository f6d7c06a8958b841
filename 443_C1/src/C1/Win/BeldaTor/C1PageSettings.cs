// Written from the callers (443's Layout (a page layout's settings, cloned and assigned), Export/Ssrs's exporter
// (IsLayoutEqual); 371's FlexReport layout, which makes the settings from its page size and margins and reads them
// back): a page's size, paper, orientation and margins. Setting a paper gives its size (turned when landscape); setting
// a size finds the paper of that size, else the page is custom; turning the page swaps the size and the margins.
using System;
using System.ComponentModel;
using System.Drawing.Printing;

namespace C1.Win.BeldaTor
{
    public class C1PageSettings : ICloneableObject, INotifyPropertyChanged
    {
        // portrait sizes in hundredths of an inch (PaperSize's unit)
        static readonly (PaperKind Kind, int Width, int Height)[] s_papers =
        {
            (PaperKind.Letter, 850, 1100), (PaperKind.Legal, 850, 1400), (PaperKind.Executive, 725, 1050),
            (PaperKind.Tabloid, 1100, 1700), (PaperKind.A3, 1169, 1654), (PaperKind.A4, 827, 1169),
            (PaperKind.A5, 583, 827), (PaperKind.B5, 717, 1012),
        };

        Unit _width = new Unit(8.5, UnitTypeEnum.Inch);
        Unit _height = new Unit(11, UnitTypeEnum.Inch);
        Unit _leftMargin = new Unit(1, UnitTypeEnum.Inch);
        Unit _topMargin = new Unit(1, UnitTypeEnum.Inch);
        Unit _rightMargin = new Unit(1, UnitTypeEnum.Inch);
        Unit _bottomMargin = new Unit(1, UnitTypeEnum.Inch);
        PaperKind _paperSize = PaperKind.Letter;
        bool _landscape;

        /// <summary>Letter, portrait, with margins of an inch.</summary>
        public C1PageSettings()
        {
        }

        /// <summary>Settings of a page of that (oriented) size, paper and orientation.</summary>
        public C1PageSettings(Unit width, Unit height, PaperKind paperSize, bool landscape)
        {
            CheckSize(width);
            CheckSize(height);
            _width = width;
            _height = height;
            _paperSize = paperSize;
            _landscape = landscape;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        static void CheckSize(Unit v)
        {
            if (!v.IsAbs || v.Value <= 0)
                throw new ArgumentException(string.Format(Strings.C1PageSettings.Errors.InvalidSize, v));
        }

        static void CheckMargin(Unit v)
        {
            if (!v.IsAbs || v.Value < 0)
                throw new ArgumentException(string.Format(Strings.C1PageSettings.Errors.InvalidMarginSize, v));
        }

        /// <summary>The paper whose portrait size, or turned size when <paramref name="landscape"/>, is that size (to a hundredth of an inch).</summary>
        static PaperKind FindPaper(Unit width, Unit height, bool landscape)
        {
            int w = (int)Math.Round(width.Convert(UnitTypeEnum.InHs));
            int h = (int)Math.Round(height.Convert(UnitTypeEnum.InHs));
            if (landscape)
            {
                int t = w; w = h; h = t;
            }
            foreach (var p in s_papers)
                if (p.Width == w && p.Height == h)
                    return p.Kind;
            return PaperKind.Custom;
        }

        void UpdatePaperSize()
        {
            var portrait = FindPaper(_width, _height, false);
            var turned = FindPaper(_width, _height, true);
            if (portrait != PaperKind.Custom)
            {
                _paperSize = portrait;
                _landscape = false;
            }
            else if (turned != PaperKind.Custom)
            {
                _paperSize = turned;
                _landscape = true;
            }
            else
            {
                _paperSize = PaperKind.Custom;
                _landscape = _width.Convert(UnitTypeEnum.InHs) > _height.Convert(UnitTypeEnum.InHs);
            }
        }

        public C1PageSettings Clone()
        {
            var result = new C1PageSettings();
            result.AssignFrom(this);
            return result;
        }

        /// <summary>Takes the size, paper, orientation and margins of <paramref name="source"/>.</summary>
        public void AssignFrom(C1PageSettings source)
        {
            if (source == null)
                return;
            _width = source._width;
            _height = source._height;
            _paperSize = source._paperSize;
            _landscape = source._landscape;
            _leftMargin = source._leftMargin;
            _topMargin = source._topMargin;
            _rightMargin = source._rightMargin;
            _bottomMargin = source._bottomMargin;
            OnPropertyChanged(null);
        }

        /// <summary>Whether the pages are laid out alike: the same paper, orientation, size and margins.</summary>
        public bool IsLayoutEqual(C1PageSettings pageSettings)
        {
            return _landscape == pageSettings._landscape && _paperSize == pageSettings._paperSize
                && _width == pageSettings._width && _height == pageSettings._height
                && _leftMargin == pageSettings._leftMargin && _topMargin == pageSettings._topMargin
                && _rightMargin == pageSettings._rightMargin && _bottomMargin == pageSettings._bottomMargin;
        }

        /// <summary>Turning the page swaps its width and height, the left and top and the right and bottom margins.</summary>
        public bool Landscape
        {
            get { return _landscape; }
            set
            {
                if (_landscape == value)
                    return;
                _landscape = value;
                Utils.Swap(ref _width, ref _height);
                Utils.Swap(ref _leftMargin, ref _topMargin);
                Utils.Swap(ref _rightMargin, ref _bottomMargin);
                OnPropertyChanged("Landscape");
            }
        }

        /// <summary>The paper; setting a known paper gives the page its size, Custom keeps the size.</summary>
        public PaperKind PaperSize
        {
            get { return _paperSize; }
            set
            {
                if (_paperSize == value)
                    return;
                if (value != PaperKind.Custom)
                {
                    int i = Array.FindIndex(s_papers, p => p.Kind == value);
                    if (i < 0)
                        throw new ArgumentException(string.Format(Strings.C1PageSettings.Errors.InvalidPaperSize, value));
                    var w = new Unit(s_papers[i].Width / 100.0, UnitTypeEnum.Inch);
                    var h = new Unit(s_papers[i].Height / 100.0, UnitTypeEnum.Inch);
                    _width = _landscape ? h : w;
                    _height = _landscape ? w : h;
                }
                _paperSize = value;
                OnPropertyChanged("PaperSize");
            }
        }

        public Unit Width
        {
            get { return _width; }
            set
            {
                CheckSize(value);
                _width = value;
                UpdatePaperSize();
                OnPropertyChanged("Width");
            }
        }

        public Unit Height
        {
            get { return _height; }
            set
            {
                CheckSize(value);
                _height = value;
                UpdatePaperSize();
                OnPropertyChanged("Height");
            }
        }

        public Unit LeftMargin
        {
            get { return _leftMargin; }
            set { CheckMargin(value); _leftMargin = value; OnPropertyChanged("LeftMargin"); }
        }

        public Unit TopMargin
        {
            get { return _topMargin; }
            set { CheckMargin(value); _topMargin = value; OnPropertyChanged("TopMargin"); }
        }

        public Unit RightMargin
        {
            get { return _rightMargin; }
            set { CheckMargin(value); _rightMargin = value; OnPropertyChanged("RightMargin"); }
        }

        public Unit BottomMargin
        {
            get { return _bottomMargin; }
            set { CheckMargin(value); _bottomMargin = value; OnPropertyChanged("BottomMargin"); }
        }

        object ICloneableObject.CreateSame() { return new C1PageSettings(); }
        void ICloneableObject.AssignFrom(object source) { AssignFrom((C1PageSettings)source); }
    }
}
