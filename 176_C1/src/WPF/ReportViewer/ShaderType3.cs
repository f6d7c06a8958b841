/*
 * Renders a shading between two circles, read from a PDF shading dictionary, into a bitmap image.
 * parse fills in the circles, the parameter domain, the extend flags and the colour functions.
 * GetShaderFill then sizes a bitmap from the bounding box and asks GetColor for each pixel.
 * GetColor flips the pixel, stores per-pixel values in shared fields, and calls
 * calculateInputValues, which reads those fields to solve for the circle parameter t. The chosen t
 * is mapped into the domain and fed to the functions, whose outputs become the pixel colour.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.ReportViewer
{
	internal class ShaderType3 : PdfShader
	{
		private ShaderType3.Circle startCircle;

		private ShaderType3.Circle endCircle;

		/// <summary>
		/// Parameter domain; without a /Domain entry it stays 0..1.
		/// </summary>
		private float minT;

		private float maxT = 1f;

		private bool extendStart;

		private bool extendEnd;

		private PdfFunction[] functions;

		/// <summary>
		/// Scratch values for the current pixel: the centre and radius differences between the
		/// circles, the start radius squared, and the quadratic's leading coefficient. GetColor
		/// sets them before calculateInputValues reads them.
		/// </summary>
		internal double dx1x0;

		internal double dy1y0;

		internal double dr1r0;

		internal double sqr0;

		internal double denom;

		/// <summary>
		/// Bitmap size set by GetShaderFill; height also drives the vertical flip in GetColor, so
		/// GetShaderFill must run first.
		/// </summary>
		internal int width;

		internal int height;

		public ShaderType3() : base(3)
		{
		}

		/// <summary>
		/// /Coords and /Function are required, and a missing key throws PdfParserException; /Domain
		/// and /Extend are optional. /Coords holds six numbers: start centre x and y, start radius,
		/// then end centre x and y, end radius. Numbers are parsed with the invariant culture, so
		/// '0.5' reads the same under any locale.
		/// </summary>
		public override void parse(Dictionary<string, object> dic)
		{
			object obj = null;
			if (dic.TryGetValue("/Coords", out obj) && obj is List<object>)
			{
				List<object> list = (List<object>)obj;
				ShaderType3.Circle circle = new ShaderType3.Circle()
				{
					Center = new Point(double.Parse(list[0].ToString(), CultureInfo.InvariantCulture), double.Parse(list[1].ToString(), CultureInfo.InvariantCulture)),
					Radius = double.Parse(list[2].ToString(), CultureInfo.InvariantCulture)
				};
				ShaderType3.Circle circle2 = new ShaderType3.Circle()
				{
					Center = new Point(double.Parse(list[3].ToString(), CultureInfo.InvariantCulture), double.Parse(list[4].ToString(), CultureInfo.InvariantCulture)),
					Radius = double.Parse(list[5].ToString(), CultureInfo.InvariantCulture)
				};
				this.StartCircle = circle;
				this.EndCircle = circle2;
			}
			else
			{
				throw new PdfParserException("No coordinates found!");
			}
			object obj2 = null;
			if (dic.TryGetValue("/Domain", out obj2) && obj2 is List<object>)
			{
				List<object> list2 = (List<object>)obj2;
				this.MinT = float.Parse(list2[0].ToString(), CultureInfo.InvariantCulture);
				this.MaxT = float.Parse(list2[1].ToString(), CultureInfo.InvariantCulture);
			}
			object obj3 = null;
			if (dic.TryGetValue("/Function", out obj3))
			{
				PdfFunction function;
				if (obj3 is List<object>)
				{
					// An entry without a dictionary leaves its slot null.
					List<object> list4 = (List<object>)obj3;
					this.functions = new PdfFunction[list4.Count];
					for (int i = 0; i < list4.Count; i++)
					{
						if (ShaderType3.TryReadFunction(list4[i], out function))
						{
							this.functions[i] = function;
						}
					}
				}
				// A PdfObject whose content is not a dictionary leaves the functions unchanged.
				else if (ShaderType3.TryReadFunction(obj3, out function))
				{
					this.functions = new PdfFunction[] { function };
				}
			}
			else
			{
				throw new PdfParserException("No function defined for shader!");
			}
			object obj4 = null;
			if (dic.TryGetValue("/Extend", out obj4) && obj4 is List<object>)
			{
				List<object> list3 = (List<object>)obj4;
				// bool.Parse accepts only true or false text (in any case), so any other entry
				// value throws FormatException.
				this.ExtendStart = bool.Parse(list3[0].ToString());
				this.ExtendEnd = bool.Parse(list3[1].ToString());
			}
		}

		/// <summary>
		/// Reads the function of a /Function entry: a PdfObject whose content is the function's dictionary, or a bare
		/// dictionary. A sampled (type 0) function held by a PdfObject reads its samples from the object's stream.
		/// Returns false, with a null function, when the entry has no dictionary.
		/// </summary>
		private static bool TryReadFunction(object obj, out PdfFunction function)
		{
			PdfObject pdfObject = obj as PdfObject;
			Dictionary<string, object> dictionary = pdfObject != null ? pdfObject.Content as Dictionary<string, object> : obj as Dictionary<string, object>;
			if (dictionary == null)
			{
				function = null;
				return false;
			}
			function = PdfFunction.getFunction(dictionary);
			if (function is FunctionType0 && pdfObject != null)
			{
				(function as FunctionType0).readSamples(pdfObject.GetStreamData());
			}
			return true;
		}

		public virtual ShaderType3.Circle StartCircle
		{
			get
			{
				return this.startCircle;
			}
			set
			{
				this.startCircle = value;
			}
		}

		public virtual ShaderType3.Circle EndCircle
		{
			get
			{
				return this.endCircle;
			}
			set
			{
				this.endCircle = value;
			}
		}

		public virtual float MinT
		{
			get
			{
				return this.minT;
			}
			set
			{
				this.minT = value;
			}
		}

		public virtual float MaxT
		{
			get
			{
				return this.maxT;
			}
			set
			{
				this.maxT = value;
			}
		}

		public virtual bool ExtendStart
		{
			get
			{
				return this.extendStart;
			}
			set
			{
				this.extendStart = value;
			}
		}

		public virtual bool ExtendEnd
		{
			get
			{
				return this.extendEnd;
			}
			set
			{
				this.extendEnd = value;
			}
		}

		public virtual PdfFunction[] Functions
		{
			get
			{
				return this.functions;
			}
			set
			{
				this.functions = value;
			}
		}

        /// <summary>
        /// Scales c, m and y to 0..1, raises each by k as v(1-k)+k, then inverts and rounds. Cyan
        /// 255 with m, y and k at 0 gives (0, 255, 255), and k 255 gives black whatever the other
        /// values are.
        /// </summary>
        private Color GetCMYK(byte c, byte m, byte y, byte k)
        {
            double num = c;
            double num2 = m;
            double num3 = y;
            double num4 = k;
            num /= 255.0;
            num2 /= 255.0;
            num3 /= 255.0;
            num4 /= 255.0;
            double num5 = num * (1.0 - num4) + num4;
            double num6 = num2 * (1.0 - num4) + num4;
            double num7 = num3 * (1.0 - num4) + num4;
            return Color.FromArgb(255, (byte)((1.0 - num5) * 255.0 + 0.5), (byte)((1.0 - num6) * 255.0 + 0.5), (byte)((1.0 - num7) * 255.0 + 0.5));
        }

        /// <summary>
        /// The size is the box size plus one, truncated, so a box 99.6 wide gives 100 columns. Only
        /// RGB (3 components) and CMYK (4) produce an image; every other colour space returns null.
        /// </summary>
        public Image GetShaderFill(Rect bBox)
		{
			this.width = (int)(bBox.Width + 1.0);
			this.height = (int)(bBox.Height + 1.0);
            int numComponents = 0;
            switch (ColorSpace)
            {
                case ColorSpace.DeviceN:
                case ColorSpace.Indexed:
                case ColorSpace.Pattern:
                case ColorSpace.Separation:
                case ColorSpace.Undefined:
                case ColorSpace.Unknown:
                case ColorSpace.Unsupported:
                case ColorSpace.YCbCr:
                case ColorSpace.YCbCrK:
                case ColorSpace.Gray:
                    break;
                case ColorSpace.RGB:
                    numComponents = 3;
                    break;
                case ColorSpace.CMYK:
                    numComponents = 4;
                    break;
            }

            if (numComponents == 0)
            {
                return null;
            }
            Bitmap bitmap = new Bitmap(width, height);
			for (int x = 0; x < this.width; x++)
			{
				for (int y = 0; y < this.height; y++)
				{	
					bitmap.SetPixel(x, y, this.GetColor(x, y, numComponents));
				}
			}
			return new Image
			{
				Source = bitmap.ImageSource
			};
		}

		/// <summary>
		/// Pixel (x, y) becomes (x, height + start radius − y), so with height 100 and start radius
		/// 10, pixel (5, 0) maps to (5, 110). Where no acceptable t exists, the result is
		/// transparent: alpha 0 for RGB, and Color.FromArgb(0, 0, 0, 0) for CMYK.
		/// </summary>
		public Color GetColor(int x, int y, int numComponents)
		{
			this.dx1x0 = this.EndCircle.Center.X - this.StartCircle.Center.X;
			this.dy1y0 = this.EndCircle.Center.Y - this.StartCircle.Center.Y;
			this.dr1r0 = this.EndCircle.Radius - this.StartCircle.Radius;
			this.sqr0 = this.StartCircle.Radius * this.StartCircle.Radius;
			this.denom = this.dx1x0 * this.dx1x0 + this.dy1y0 * this.dy1y0 - this.dr1r0 * this.dr1r0;
			PdfFunction[] functions = this.Functions;
			double[] inputs = new double[]
			{
				(double)x,
				(double)y
			};
			double[] inputOuput = new double[1];
			double[] outputs = new double[numComponents];
			float num = float.PositiveInfinity;
			float num2 = PdfShader.TOLERANCE * (this.MaxT - this.MinT);
			byte[] array = new byte[numComponents + 1];
			MatrixTransform matrixTransform = new MatrixTransform
			{
				Matrix = new Matrix(1.0, 0.0, 0.0, -1.0, 0.0, (double)this.height + this.StartCircle.Radius)
			};
			Point point = matrixTransform.Transform(new Point((double)x, (double)y));
			inputs[0] = point.X;
			inputs[1] = point.Y;
			bool flag = true;
			double[] tmpValues = this.calculateInputValues(inputs[0], inputs[1]);
			// Roots are tried in order: the larger t if it lies in 0..1; the larger t past 1 when
			// ExtendEnd is set and its radius r0 + t·dr is not negative; the smaller t if it lies
			// in 0..1; then, with ExtendStart, a non-positive larger t or a smaller t up to 1 with
			// a non-negative radius. A NaN root fails every test and leaves flag false.
			if (tmpValues[1] >= 0.0 && tmpValues[1] <= 1.0)
			{
				tmpValues[1] = tmpValues[1];
			}
			else if (this.ExtendEnd && tmpValues[1] >= 0.0 && this.StartCircle.Radius + tmpValues[1] * this.dr1r0 >= 0.0)
			{
				tmpValues[1] = tmpValues[1];
			}
			else if (tmpValues[0] >= 0.0 && tmpValues[0] <= 1.0)
            {
                tmpValues[1] = tmpValues[0];
            }
			else if (this.ExtendStart && tmpValues[1] <= 0.0 && this.StartCircle.Radius + tmpValues[1] * this.dr1r0 >= 0.0)
			{
				tmpValues[1] = tmpValues[1];
			}
			else if (this.ExtendStart && tmpValues[0] <= 1.0 && this.StartCircle.Radius + tmpValues[0] * this.dr1r0 >= 0.0)
			{
				tmpValues[1] = tmpValues[0];
			}
			else
			{
				flag = false;
			}
			if (flag)
			{
				// Maps t linearly into the domain, so t 0.5 with domain 2..4 gives 3.
				float num3 = (float)(this.MinT + tmpValues[1] * (this.MaxT - this.MinT));
				inputOuput[0] = (double)num3;
				if ((double)Math.Abs(num - num3) > (double)num2)
				{
					// A single function is given every output; with several functions, each is
					// passed an output offset equal to its index.
					if (functions.Length == 1)
					{
						functions[0].NumOutputs = numComponents;
						functions[0].calculate(inputOuput, 0, outputs, 0);
					}
					else
					{
						for (int i = 0; i < functions.Length; i++)
						{
							functions[i].NumOutputs = numComponents;
							functions[i].calculate(inputOuput, 0, outputs, i);
						}
					}
					num = num3;
				}
				for (int j = 0; j < numComponents; j++)
				{
					// Outputs are read as 0..1 and truncated, so 0.5 becomes 127. The last byte is
					// set to 255, which becomes the alpha on the RGB path.
					array[j] = (byte)(outputs[j] * 255.0);
				}
				array[numComponents] = 255;
			}
            if(ColorSpace == ColorSpace.CMYK)
            {
                if (!flag)
                    return Color.FromArgb(0, 0, 0, 0);
                return GetCMYK(array[0], array[1], array[2], array[3]);
            }
			else
            {
                return Color.FromArgb(array[3], array[0], array[1], array[2]);
            }    
        }

		/// <summary>
		/// Solves for t where the point lies on the interpolated circle with centre c0 + t·(c1 −
		/// c0) and radius r0 + t·dr. This gives a quadratic with leading coefficient denom,
		/// half-linear term num5, and constant num9 (the squared distance to the start centre minus
		/// r0²). The roots come back smaller first for either sign of denom. A negative
		/// discriminant gives NaN roots, and a zero denom gives infinities or NaN.
		/// </summary>
		internal virtual double[] calculateInputValues(double x, double y)
		{
			double num = x;
			double num2 = y;
			Point center = this.StartCircle.Center;
			double num3 = -(num - center.X) * this.dx1x0;
			double num4 = num2;
			Point center2 = this.StartCircle.Center;
			double num5 = num3 - (num4 - center2.Y) * this.dy1y0 - this.StartCircle.Radius * this.dr1r0;
			double num6 = x;
			Point center3 = this.StartCircle.Center;
			double num7 = Math.Pow(num6 - center3.X, 2.0);
			double num8 = y;
			Point center4 = this.StartCircle.Center;
			double num9 = num7 + Math.Pow(num8 - center4.Y, 2.0) - this.sqr0;
			double num10 = Math.Sqrt(num5 * num5 - this.denom * num9);
			float item = (float)((-num5 + num10) / this.denom);
			float item2 = (float)((-num5 - num10) / this.denom);
			if (this.denom < 0.0)
			{
				return new double[]
				{
					(double)item,
					(double)item2
				};
			}
			return new double[]
			{
				(double)item2,
				(double)item
			};
		}

        /// <summary>
        /// A centre and radius, used for the start and end circles of the shading.
        /// </summary>
        internal class Circle
        {
            private Point _center;

            public Point Center
            {
                get
                {
                    return _center;
                }
                set
                {
                    _center = value;
                }
            }

            private double _radius;

            public double Radius
            {
                get
                {
                    return _radius;
                }
                set
                {
                    _radius = value;
                }
            }
        }
    }
}
