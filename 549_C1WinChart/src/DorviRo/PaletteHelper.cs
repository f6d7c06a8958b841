using System;

namespace DorviRo
{
    /// <summary>
    /// The colours of the chart's built-in palettes (the same tables as the UWP chart's, 038_C1UWPChart): Update picks
    /// a palette, GetColor(i) gives its i-th colour as an ARGB value, repeating after the last. Written from its
    /// callers (FlexChartBase and the other chart controls).
    /// </summary>
    internal class PaletteHelper : IPalette
    {
        private uint[] _clrs;

        private static readonly uint[] s_standard = { 4287151590u, 4294685272u, 4287679895u, 4294355657u, 4290749780u, 4290550215u, 4293778758u, 4293951086u, 4287401100u };
        private static readonly uint[] s_cocoa = { 4282805168u, 4291343394u, 4279535726u, 4290070582u, 4285421892u, 4287314034u, 4285772331u, 4290278176u, 4279505940u };
        private static readonly uint[] s_coral = { 4286894304u, 4294214230u, 4288006028u, 4293895638u, 4290413650u, 4289435074u, 4293781968u, 4293487485u, 4287137928u };
        private static readonly uint[] s_dark = { 4278214573u, 4293944320u, 4278227760u, 4293132465u, 4290140160u, 4285147036u, 4292190737u, 4292608295u, 4278190080u };
        private static readonly uint[] s_highcontrast = { 4294935216u, 4279097900u, 4278198699u, 4290572940u, 4279878203u, 4287171898u, 4284514045u, 4279990016u, 4278190080u };
        private static readonly uint[] s_light = { 4292725402u, 4286025195u, 4291534779u, 4290112226u, 4285690046u, 4289120167u, 4288583111u, 4288000199u, 4288387995u };
        private static readonly uint[] s_midnight = { 4286819018u, 4293097545u, 4279542890u, 4292909018u, 4288834900u, 4289037495u, 4292385876u, 4293421462u, 4281087035u };
        private static readonly uint[] s_modern = { 4281180103u, 4293695804u, 4287218229u, 4293097380u, 4289104177u, 4289098406u, 4291870785u, 4293089365u, 4285034602u };
        private static readonly uint[] s_organic = { 4288448729u, 4288927591u, 4287546304u, 4293510057u, 4287736630u, 4292136128u, 4284595160u, 4293056367u, 4286607706u };
        private static readonly uint[] s_slate = { 4285830093u, 4294547488u, 4285641862u, 4293174417u, 4291528763u, 4289627044u, 4290432092u, 4293227626u, 4283456869u };
        private static readonly uint[] s_zen = { 4286297518u, 4293055111u, 4287805658u, 4293575883u, 4286286781u, 4291285385u, 4290355400u, 4292850583u, 4289309097u };
        private static readonly uint[] s_cyborg = { 4280983510u, 4286034688u, 4288230348u, 4294936576u, 4291559424u, 4278242467u, 4282215884u, 4283585106u, 4278190080u };
        private static readonly uint[] s_superhero = { 4284266588u, 4293963086u, 4284203230u, 4292432719u, 4288633822u, 4282833804u, 4290164846u, 4283325804u, 4281024075u };
        private static readonly uint[] s_flatly = { 4279811228u, 4281637083u, 4294155282u, 4285317566u, 4288259401u, 4287583413u, 4293348412u, 4287273113u, 4281089616u };
        private static readonly uint[] s_darkly = { 4281817727u, 4278238348u, 4281637083u, 4294155282u, 4293348412u, 4287586739u, 4289759013u, 4283058505u, 4278190080u };
        private static readonly uint[] s_cerulean = { 4278402678u, 4287086664u, 4284056108u, 4283675627u, 4294731014u, 4292092707u, 4293114624u, 4291611852u, 4280427042u };

        public void Update(Palette palette)
        {
            switch (palette)
            {
                case Palette.Standard:
                    _clrs = s_standard;
                    break;
                case Palette.Cocoa:
                    _clrs = s_cocoa;
                    break;
                case Palette.Coral:
                    _clrs = s_coral;
                    break;
                case Palette.Dark:
                    _clrs = s_dark;
                    break;
                case Palette.Highcontrast:
                    _clrs = s_highcontrast;
                    break;
                case Palette.Light:
                    _clrs = s_light;
                    break;
                case Palette.Midnight:
                    _clrs = s_midnight;
                    break;
                case Palette.Modern:
                    _clrs = s_modern;
                    break;
                case Palette.Organic:
                    _clrs = s_organic;
                    break;
                case Palette.Slate:
                    _clrs = s_slate;
                    break;
                case Palette.Zen:
                    _clrs = s_zen;
                    break;
                case Palette.Cyborg:
                    _clrs = s_cyborg;
                    break;
                case Palette.Superhero:
                    _clrs = s_superhero;
                    break;
                case Palette.Flatly:
                    _clrs = s_flatly;
                    break;
                case Palette.Darkly:
                    _clrs = s_darkly;
                    break;
                case Palette.Cerulean:
                    _clrs = s_cerulean;
                    break;
                default:
                    // a custom palette: the chart gives its own brushes
                    _clrs = null;
                    break;
            }
        }

        public object GetColor(int i)
        {
            if (_clrs != null && _clrs.Length > 0)
                return unchecked((int)_clrs[i % _clrs.Length]);
            return unchecked((int)0xff000000);
        }
    }
}
