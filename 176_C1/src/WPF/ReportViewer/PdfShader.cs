using System;
using System.Windows;
using System.Collections.Generic;

namespace C1.WPF.ReportViewer {
    /// <summary>
    /// This is the base class for all shaders in PDF.
    /// Currently types 2 and 3 are supported.
    /// Types 1 and 7 are not supported and will raise an
    /// exception if they are encountered.
    /// Types 4, 5 and 6 will raise an exception if they are found
    /// inside PDF files, as they are only used in stream objects.
    /// 
    /// See PDF Reference Version 1.7, Ch. 4.6.3
    /// </summary>
    abstract class PdfShader {
        public const int FUNCTION_SHADING = 1;
        public const int AXIAL_SHADING = 2;
        public const int RADIAL_SHADING = 3;
        public const int FREE_FORM_SHADING = 4;
        public const int LATTICE_SHADING = 5;
        public const int COONS_PATCH_MESH_SHADING = 6;
        public const int TENSOR_PRODUCTS_MESH_SHADING = 7;

        private int type;
        public static float TOLERANCE = 0.0001F;
        private ColorSpace colorSpace;

        public abstract void parse(Dictionary<string, object> dic);

        protected internal PdfShader(int type) {
            this.type = type;
        }

        /// <summary>
        /// Takes a PDF dictionary as input and creates an appropriate
        /// shader from it. According to the type the shader contains additional
        /// parameters defining its properties. The color space parameters are read as well.
        /// </summary>
        /// <param name="dic">The PDF data.</param>
        /// <exception cref="PdfParserException">If the dictionary does not define all required values.</exception>
        /// <returns>Shader object being read in.</returns>
        public static PdfShader GetShader(Dictionary<string, object> dic) {
            PdfShader shader = null;
            object o = null;
            double v;

            // The value is parsed as a double and truncated, so a stored "2" or "2.0" both select
            // the axial shader; types 1 and 4 to 7 reach the default branch and throw.
            if (dic.TryGetValue("/ShadingType", out o) && o != null && double.TryParse(o.ToString(), out v)) {
                int shadingType = (int)v;
                switch (shadingType) {
                    case PdfShader.AXIAL_SHADING: shader = new ShaderType2(); break;
                    case PdfShader.RADIAL_SHADING: shader = new ShaderType3(); break;
                    default: throw new PdfParserException("Unsupported shader type: " + v);
                }
            }
            o = null;
            if (dic.TryGetValue("/ColorSpace", out o)) {
                string cs = o.ToString();
                if (o is PdfObject) {
                    var ops = (o as PdfObject).Content as List<object>;
                    // An ICCBased entry must be a two-item array: the name followed by the profile
                    // stream.
                    if (ops != null && ops.Count == 2 && ops[0] is string && ((string)ops[0]).Equals("/ICCBased")) {
                        // this will be a stream object with Alternate colorspaces
                        var stream = ops[1] as PdfObject;
                        if (stream != null) {
                            var alt = stream.GetValue("/Alternate") as string;
                            var n = stream.GetValue("/N") as string;
                            int outn;
                            // Both /Alternate and /N must be present; the component count in /N
                            // picks the device space (1 gray, 3 RGB, 4 CMYK). Any other count
                            // leaves cs as the object's text, which matches no case below.
                            if (!string.IsNullOrEmpty(alt) && !string.IsNullOrEmpty(n) && int.TryParse(n, out outn)) {
                                switch (outn) { // switch over number
                                    case 1:
                                        cs = "/DeviceGray";
                                        break;
                                    case 3:
                                        cs = "/DeviceRGB";
                                        break;
                                    case 4:
                                        cs = "/DeviceCMYK";
                                        break;
                                    default:
                                        // do nothing
                                        break;
                                }
                            }
                        }
                    }
                    // Non-array content is taken as a color space name; if it is not a string, cs
                    // becomes null and the error below is raised.
                    if (ops == null) {
                        cs = (o as PdfObject).Content as string;
                    }
                }
                if (cs == null) {
                    throw new PdfParserException("No colorspace defined!");
                }

                // Names not listed here leave ColorSpace at its default value instead of failing.
                switch (cs) {
                    case "/Pattern":
                        shader.ColorSpace = ColorSpace.Pattern;
                        break;
                    case "/DeviceGray":
                        shader.ColorSpace = ColorSpace.Gray;
                        break;
                    case "/DeviceRGB":
                        shader.ColorSpace = ColorSpace.RGB;
                        break;
                    case "/DeviceCMYK":
                        shader.ColorSpace = ColorSpace.CMYK;
                        break;
                    default:
                        break;
                }
            }
            else {
                throw new PdfParserException("No colorspace defined!");
            }
            // The color space is assigned before the type-specific parse, so that parse can
            // already read it.
            shader.parse(dic);
            return shader;
        }

        public virtual int Type {
            get { return type; }
        }

        internal virtual ColorSpace ColorSpace {
            get { return colorSpace; }
            set { colorSpace = value; }
        }
    }
}
