/*
 * Turns a shading dictionary into a shader object. GetShader reads /ShadingType to pick the
 * subclass: ShaderType2 for axial and ShaderType3 for radial shading, with PdfParserException for
 * other type numbers. It then maps /ColorSpace, including an ICCBased space via its /N count, to a
 * ColorSpace value. Finally it calls the subclass's parse to read the remaining keys.
 * ReadFunctions is the helper both subclasses use to turn /Function into PdfFunction objects.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.PdfViewer
{
    /**
 * A class that holds all the various shader definitions.
 */
    abstract class PdfShader
    {
        /// <summary>
        /// ShaderType3 multiplies this by the domain width to get its change threshold for t; for a
        /// domain of 0 to 1 that is 0.0001. As a public static field rather than a const, it can be
        /// changed at run time for all shaders.
        /// </summary>
        public static float TOLERANCE = 0.0001f;

        /// <summary>
        /// Values of /ShadingType; GetShader builds only AXIAL_SHADING and RADIAL_SHADING and
        /// throws for the rest.
        /// </summary>
        public const int FUNCTION_SHADING = 1;
        public const int AXIAL_SHADING = 2;
        public const int RADIAL_SHADING = 3;
        public const int FREE_FORM_SHADING = 4;
        public const int LATTICE_SHADING = 5;
        public const int COONS_PATCH_MESH_SHADING = 6;
        public const int TENSOR_PRODUCTS_MESH_SHADING = 7;

        private int type;
        /// <summary>
        /// Set by GetShader before parse runs; subclasses derive their component count from it.
        /// </summary>
        private ColorSpace colorSpace;

        public abstract void parse(Dictionary<string, object> dic);

        protected internal PdfShader(int type)
        {
            this.type = type;
        }

        /// <summary>
        /// Reads /Function: one function, as an indirect stream (a sampled function with its
        /// samples) or an inline dictionary, or an array of one function per colour component.
        /// Null for any other value.
        /// </summary>
        protected static PdfFunction[] ReadFunctions(object obj)
        {
            // Inside an array, entries that are not dictionaries leave null slots, so the result's
            // length always equals the list's count.
            List<object> list = obj as List<object>;
            if (list == null)
                return PdfObject.AsDict(obj) != null ? new PdfFunction[] { PdfFunction.FromObject(obj) } : null;
            PdfFunction[] functions = new PdfFunction[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                if (PdfObject.AsDict(list[i]) != null)
                    functions[i] = PdfFunction.FromObject(list[i]);
            }
            return functions;
        }
        /**
         * This will create the correct subclass of Shader based on the /ShadingType attribute.
         *
         * @param dic The dictionary that has the shader information in it.
         * @return A new instance of the correct subclass of Shader.
         * @throws PdfParserException If the shader type is unsupported or no colorspace is defined.
         */
        public static PdfShader GetShader(Dictionary<string, object> dic)
        {
            PdfShader shader = null;

            double type;
            Object typeObj = null;
            // The type is parsed from its text, so a value written as 2 or 2.0 selects axial
            // shading alike; the int cast drops any fraction.
            if (dic.TryGetValue("/ShadingType", out typeObj) && typeObj != null && double.TryParse(typeObj.ToString(), out type))
            {
                switch ((int)type)
                {
                    case FUNCTION_SHADING: throw new PdfParserException("Unsupported shader type: " + type);
                    case AXIAL_SHADING: shader = new ShaderType2();
                        break;
                    case RADIAL_SHADING: shader = new ShaderType3();
                        break;
                    case FREE_FORM_SHADING: throw new PdfParserException("Unsupported shader type: " + type);
                    case LATTICE_SHADING: throw new PdfParserException("Unsupported shader type: " + type);
                    case COONS_PATCH_MESH_SHADING: throw new PdfParserException("Unsupported shader type: " + type);
                    case TENSOR_PRODUCTS_MESH_SHADING: throw new PdfParserException("Unsupported shader type: " + type);
                    default: throw new PdfParserException("Unsupported shader type: " + type);
                }
            }

            Object csObj = null;
            if (dic.TryGetValue("/ColorSpace", out csObj))
            {
                // The name defaults to the object's text and is replaced below when the value is a
                // PdfObject.
                String csName = csObj.ToString();

                if (csObj is PdfObject)
                {
                    List<object> array = (csObj as PdfObject).Content as List<object>;
                    // An ICCBased space is swapped for a device space chosen by /N (1 gray, 3 RGB,
                    // 4 CMYK). This happens only when /Alternate and /N are both present and /N
                    // parses as an integer. Any other /N leaves csName as set above.
                    if (array != null && array.Count == 2 && array[0] is string && ((string)array[0]).Equals("/ICCBased"))
                    {
                        PdfObject ooo = array[1] as PdfObject;
                        if (ooo != null)
                        {
                            String alt = ooo.GetValue("/Alternate") as string;
                            String nnn = ooo.GetValue("/N") as string;

                            int n;
                            if (!String.IsNullOrEmpty(alt) && !String.IsNullOrEmpty(nnn) && Int32.TryParse(nnn, out n))
                            {
                                switch (n)
                                {
                                    case 1: csName = "/DeviceGray"; break;
                                    case 3: csName = "/DeviceRGB"; break;
                                    case 4: csName = "/DeviceCMYK"; break;
                                }
                            }
                        }
                    }

                    // A PdfObject holding a name rather than an array supplies the name directly;
                    // non-string content yields null and the exception below.
                    if (null == array)
                        csName = (csObj as PdfObject).Content as string;
                }

                if (null == csName)
                    throw new PdfParserException("No colorspace defined!");

                // Names other than these four leave ColorSpace as it was; ShaderType2 and
                // ShaderType3 then produce no colour for it, as they also do for Gray and Pattern.
                switch (csName)
                {
                    case "/Pattern": shader.ColorSpace = ColorSpace.Pattern; break;
                    case "/DeviceGray": shader.ColorSpace = ColorSpace.Gray; break;
                    case "/DeviceRGB": shader.ColorSpace = ColorSpace.RGB; break;
                    case "/DeviceCMYK": shader.ColorSpace = ColorSpace.CMYK; break;
                }
            }
            else { throw new PdfParserException("No colorspace defined!"); }

            // parse runs last and throws PdfParserException when /Coords or /Function is missing.
            shader.parse(dic);
            return shader;
        }

        public virtual int Type
        {
            get
            {
                return type;
            }
        }

        internal virtual ColorSpace ColorSpace
        {
            get
            {
                return colorSpace;
            }
            set
            {
                this.colorSpace = value;
            }
        }
    }
}
