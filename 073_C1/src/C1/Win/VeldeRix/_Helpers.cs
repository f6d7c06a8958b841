using System;

namespace C1.Win.VeldeRix
{
	#region ** Z-sorting classes

	internal class EmptyEventArgs : EventArgs
	{
		#region ** constructor

		public EmptyEventArgs()
		{
		}
		#endregion
	}

	internal class DepthSortedPoint : IComparable
	{
		#region ** fields

		public Chart3DPoint Point;
		private double depth;	// Z-sorting value
		private int order;
		private float weight;
		private float scale;

		// if both sorting values are equal, we use the reversed track number
		internal int Priority;
		#endregion

		#region ** Implementation of IComparable
		public int CompareTo(object obj)
		{
			DepthSortedPoint n2 = (DepthSortedPoint) obj;

			if (depth > n2.depth)
				return -1;
			if (depth < n2.depth)
				return 1;
			if (Priority > n2.Priority)
				return -1;
			if (Priority < n2.Priority)
				return 1;
			return 0;
		}
		#endregion

		#region ** dynamic properties: X, Y, Z, ZOrderIndex
		public double PosX
		{
			set
			{
				Point.X = value;
			}
			get
			{
				return Point.X;
			}
		}

		public double PosY
		{
			set
			{
				Point.Y = value;
			}
			get
			{
				return Point.Y;
			}
		}

		public double PosZ
		{
			set
			{
				Point.Z = value;
			}
			get
			{
				return Point.Z;
			}
		}

		internal double Depth
		{
			set
			{
				depth = value;
			}

			get
			{
				return depth;
			}
		}

		internal float Weight
		{
			set
			{
				weight = value;
			}
			get
			{
				return  weight;
			}
		}

		internal float Scale
		{
			set
			{
				scale = value;
			}
			get
			{
				return scale;
			}
		}

		internal int Order
		{
			set
			{
				order = value;
			}
			get
			{
				return order;
			}
		}
		#endregion

		#region ** constructor

		public DepthSortedPoint(Chart3DPoint p)
		{
			Point = p;
		}

		public DepthSortedPoint()
		{
		}

		internal void CopyFrom(HomogeneousVector dP)
		{
			Point.X = dP.X;
			Point.Y = dP.Y;
			Point.Z = dP.Z;
		}

		internal void SetPosition(float x, float y, float z)
		{
			Point.X = x;
			Point.Y = y;
			Point.Z = z;
		}

		internal void SetPosition(double x, double y, double z)
		{
			Point.X = x;
			Point.Y = y;
			Point.Z = z;
		}

		#endregion
	}

	#endregion ** Z-sorting classes

	#region ** vector and transformation matrix

	internal struct HomogeneousVector
	{
		public double X;
		public double Y;
		public double Z;
		public double W;

		// array operator
		public double this[int index]
		{
			set
			{
				switch(index)
				{
					case 0:
						X = value;
						break;
					case 1:
						Y = value;
						break;
					case 2:
						Z = value;
						break;
					case 3:
						W = value;
						break;
					default:
						throw new ArgumentOutOfRangeException(ResourceStrings.a("veldeRixVector"));
						
				}
			}

			get
			{
				switch(index)
				{
					case 0:
						return X;
					case 1:
						return Y;
					case 2:
						return Z;
					case 3:
						return W;
					default:
						throw new ArgumentOutOfRangeException(ResourceStrings.a("veldeRixVector"));
				}
			}
		}


		public void Subtract(HomogeneousVector vec)	// A -= B
		{
			X -= vec.X;
			Y -= vec.Y;
			Z -= vec.Z;
		}

		// constructors
		public HomogeneousVector(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public HomogeneousVector(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
			W = 1;
		}

		public HomogeneousVector(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
			W = 1;
		}

		public HomogeneousVector(HomogeneousVector v)
		{
			X = v.X;
			Y = v.Y;
			Z= v.Z;
			W = v.W;
		}

		// initializers
		public void SetComponents(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
			W = 1;
		}

		public void SetComponents(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
			W = 1;
		}

		public void SetFromPoint(DepthSortedPoint p)
		{
			X = p.PosX;
			Y = p.PosY;
			Z = p.PosZ;
			W = 1;
		}

		// transforms a vector to the perspective tranform matrix
		public void Transform(Matrix4 m)
		{
			double w = 1;
			HomogeneousVector tmp;
			tmp = new HomogeneousVector();
	
			if (W == 1)
			{
				tmp.X = m.Elements[0, 0] * X + m.Elements[0, 1] * Y + m.Elements[0, 2] * Z + m.Elements[0, 3]; 
				tmp.Y = m.Elements[1, 0] * X + m.Elements[1, 1] * Y + m.Elements[1, 2] * Z + m.Elements[1, 3]; 
				tmp.Z = m.Elements[2, 0] * X + m.Elements[2, 1] * Y + m.Elements[2, 2] * Z + m.Elements[2, 3]; 
				tmp.W = m.Elements[3, 0] * X + m.Elements[3, 1] * Y + m.Elements[3, 2] * Z + m.Elements[3, 3]; 
			}
			else
			{
				tmp.X = m.Elements[0, 0] * X + m.Elements[0, 1] * Y + m.Elements[0, 2] * Z + m.Elements[0, 3] * W; 
				tmp.Y = m.Elements[1, 0] * X + m.Elements[1, 1] * Y + m.Elements[1, 2] * Z + m.Elements[1, 3] * W; 
				tmp.Z = m.Elements[2, 0] * X + m.Elements[2, 1] * Y + m.Elements[2, 2] * Z + m.Elements[2, 3] * W; 
				tmp.W = m.Elements[3, 0] * X + m.Elements[3, 1] * Y + m.Elements[3, 2] * Z + m.Elements[3, 3] * W; 
			}
			w = 1 / tmp.W;

			X = tmp.X * w;
			Y = tmp.Y * w;
			Z = tmp.Z * w;

			W = 1;

		}

		// CalculateDistance distance, dist
		public double DistanceTo(HomogeneousVector v)		// CalculateDistance
		{
			double diffx = X - v.X;
			double diffy = Y - v.Y;
			double diffz = Z - v.Z;

			return System.Math.Sqrt(diffx * diffx + diffy * diffy + diffz * diffz);
		}

		public double SquaredDistanceTo(HomogeneousVector v)		// CalculateDistance
		{
			double diffx = X - v.X;
			double diffy = Y - v.Y;
			double diffz = Z - v.Z;
			return diffx * diffx + diffy * diffy + diffz * diffz;
		}

		public double DistanceToPoint(DepthSortedPoint p)	// CalculateDistance
		{
			double diffx = X - p.PosX;
			double diffy = Y - p.PosY;
			double diffz = Z - p.PosZ;

			return System.Math.Sqrt(diffx * diffx + diffy * diffy + diffz * diffz);
		}

		public void CopyFrom(HomogeneousVector vec)
		{
			X = vec.X;
			Y = vec.Y;
			Z = vec.Z;
			W = vec.W;
		}

		// calculate vector length
		public double Length()
		{
			return System.Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		// this method calculates the angle between two vectors
		// formula: a@b = ( |a|*|b| ) * cos
		public double AngleCosineWith(HomogeneousVector v)
		{
			return (X * v.X + Y * v.Y + Z * v.Z ) / (Length() * v.Length());
		}

		public override string ToString()
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			string format = "{0} {1} {2}";
			object[] args = new object[3];
			args[0] = X;
			args[1] = Y;
			args[2] = Z;
			return string.Format(culture, format, args);
		}

	}

	// transformation matrix
	internal class Matrix4
	{
		public double[,] Elements;

		// constructors
		public Matrix4()
		{
			Elements = (double[,]) System.Array.CreateInstance(typeof(double), new int[2] { 4, 4 });

			Elements[0, 0] = 1;	
			Elements[1, 1] = 1;	
			Elements[2, 2] = 1;	
			Elements[3, 3] = 1;	
		}

		public Matrix4(Matrix4 M)
		{
			Elements = (double[,]) System.Array.CreateInstance(typeof(double), new int[2] { 4, 4 });

			System.Array.Copy(M.Elements, Elements, 16);
		}

		// array operator
		public double this[int i, int j]
		{
			get
			{
				return Elements[i, j];
			}
			set
			{
				Elements[i, j] = value;
			}
		}

		//initialize Identity matrix
		public void SetIdentity()
		{
			Elements[0, 0] = 1;
			Elements[1, 0] = 0;
			Elements[2, 0] = 0; 
			Elements[3, 0] = 0; 

			Elements[0, 1] = 0;
			Elements[1, 1] = 1;
			Elements[2, 1] = 0; 
			Elements[3, 1] = 0; 

			Elements[0, 2] = 0;
			Elements[1, 2] = 0;
			Elements[2, 2] = 1; 
			Elements[3, 2] = 0; 

			Elements[0, 3] = 0;
			Elements[1, 3] = 0;
			Elements[2, 3] = 0; 
			Elements[3, 3] = 1; 
		}

		// rotates around the given axis
		public void RotateAroundAxis(AxisTypeEnum axis, double theta)
		{
			double s, c;

			Matrix4 myMatrix = new Matrix4();

			s = System.Math.Sin(theta);
			c = System.Math.Cos(theta);

			switch (axis)
			{
				case AxisTypeEnum.AxisX:
					myMatrix.Elements[1, 1] = c;
					myMatrix.Elements[1, 2] = -s;

					myMatrix.Elements[2, 1] = s;
					myMatrix.Elements[2, 2] = c;
					break;
				
				case AxisTypeEnum.AxisY:
					myMatrix.Elements[0, 0] = c;
					myMatrix.Elements[0, 2] = s;

					myMatrix.Elements[2, 0] = -s;
					myMatrix.Elements[2, 2] = c;
					break;
				
				case AxisTypeEnum.AxisZ:
					myMatrix.Elements[0, 0] = c;
					myMatrix.Elements[0, 1] = -s;

					myMatrix.Elements[1, 0] = s;
					myMatrix.Elements[1, 1] = c;
					break;
			}

			Multiply(myMatrix);
		}

		// translate moves view point, from pos to pos+ pos
		public void Translate(float x, float y, float z)
		{
			Matrix4 myMatrix = new Matrix4();

			myMatrix.Elements[0, 3] = x;
			myMatrix.Elements[1, 3] = y;
			myMatrix.Elements[2, 3] = z;

			Multiply(myMatrix);
		}

		// translate moves view point, from pos to pos+ pos
		public void Translate(double x, double y, double z)
		{
			Matrix4 myMatrix = new Matrix4();

			myMatrix.Elements[0, 3] = x;
			myMatrix.Elements[1, 3] = y;
			myMatrix.Elements[2, 3] = z;

			Multiply(myMatrix);
		}

		// scales view size
		public void Scale(float x, float y, float z)
		{
			Matrix4 myMatrix = new Matrix4();

			myMatrix.Elements[0, 0] = x;
			myMatrix.Elements[1, 1] = y;
			myMatrix.Elements[2, 2] = z;

			Multiply(myMatrix);
		}

		// scales view size
		public void Scale(double x, double y, double z)
		{
			Matrix4 myMatrix = new Matrix4();

			myMatrix.Elements[0, 0] = x;
			myMatrix.Elements[1, 1] = y;
			myMatrix.Elements[2, 2] = z;

			Multiply(myMatrix);
		}

		// multiplies this matrix by matrix m
		public void Multiply(Matrix4 m)
		{
			double[,] tempMat = (double[,]) System.Array.CreateInstance(typeof(double), new int[2] { 4, 4 });

			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					tempMat[i, j] = Elements[i, 0] * m.Elements[0, j] + Elements[i, 1]
						* m.Elements[1, j] + Elements[i, 2] * m.Elements[2, j] 
						+ Elements[i, 3] * m.Elements[3, j];

			System.Array.Copy(tempMat, Elements, 16);
		}

		// set perspective matrix (d is focus value)
		public void SetPerspective(double d)
		{
			Elements[3, 2] = - 0.5 / d;
		}
	}

	#endregion ** vector and transformation matrix

	#region ** GDI+ image extension methods

	internal class MetafileExporter
	{
		public MetafileExporter(System.Windows.Forms.Control c)
		{
			this.control = c;
		}

		public MetafileExporter(System.Windows.Forms.Control c, System.Drawing.Size si)
		{
			this.control = c;
			size = si;
		}

		public MetafileExporter(System.Windows.Forms.Control c, System.Drawing.Size si, System.Drawing.Imaging.EmfType ea)
		{
			this.control = c;
			size = si;
			emfType = ea;
		}

		public System.Drawing.Size FrameSize
		{
			set
			{
				size = value;
			}
			get
			{
				return size;
			}
		}

		public System.Drawing.Imaging.EmfType MetafileType
		{
			set
			{
				emfType = value;
			}

			get
			{
				return emfType;
			}
		}

		private System.Drawing.Imaging.Metafile CreateMetafile(System.IO.Stream stream, System.Drawing.Rectangle bounds)
		{
			System.Drawing.Imaging.Metafile metafile = null;
			System.Drawing.Graphics grx = null;
			System.IntPtr hdc = new System.IntPtr(0);

			// First, create a device context for the metafile,
			// using the control's graphics context.
			try
			{
				grx = control.CreateGraphics();
			}
			catch
			{
				return metafile;
			}

			try
			{
				// Get the device context handle.
				hdc = grx.GetHdc();

			}
			catch
			{
				try
				{
					if (grx != null) grx.Dispose();
				}
				catch{}

				return metafile;
			}

			// Create a new metafile.
			try
			{
				if (stream != null)
				{
					metafile = new System.Drawing.Imaging.Metafile(stream, hdc, bounds, System.Drawing.Imaging.MetafileFrameUnit.Pixel, emfType);
				}
				else
				{
					metafile = new System.Drawing.Imaging.Metafile(hdc, bounds, System.Drawing.Imaging.MetafileFrameUnit.Pixel, emfType);
				}
			}
			catch
			{
			}
			finally
			{
				// Release the device context.
				try
				{
					grx.ReleaseHdc(hdc);
				}
				catch
				{
				}

				// Delete the graphics object.
				try
				{
					grx.Dispose();
				}
				catch
				{
				}
			}

			return metafile;
		}

		public System.Drawing.Image RenderImage(PaintCallback paint)
		{
			if (size.Width == 0 || size.Height == 0) 
				return null;

			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, size);
			System.Drawing.Imaging.Metafile metafile = CreateMetafile(null, rect);

			if (metafile != null)
			{
				System.Drawing.Graphics grx = null;
				// Draw on the metafile.
				try
				{
					grx = System.Drawing.Graphics.FromImage(metafile);
					paint(grx, rect);
				}
				catch
				{
				}
				finally
				{
					// Release metafile's graphics context.
					try
					{
						if (grx != null)
							grx.Dispose();
					}
					catch
					{
					}
				}
			}

			return metafile;
		}

		public System.Drawing.Image RenderImage(PaintCallback paint, System.Drawing.Imaging.ImageFormat format)
		{
			if (size.Width == 0 || size.Height == 0) 
				return null;

			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, size);
			System.Drawing.Image img = null;

			if (format.Equals(System.Drawing.Imaging.ImageFormat.Emf) || format.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
			{
				img = CreateMetafile(null, rect);
			}
			else
			{ 
				img = new System.Drawing.Bitmap(size.Width, size.Height);
			}

			if (img != null)
			{
				System.Drawing.Graphics grx = null;
				// Draw on the image.
				try
				{
					grx = System.Drawing.Graphics.FromImage(img);
					paint(grx, rect);
				}
				catch
				{
				}
				finally
				{
					// Release image's graphics context.
					try
					{
						if (grx != null)
							grx.Dispose();
					}
					catch
					{
					}
				}
			}

			return img;
		}

		public void SaveTo(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat format, PaintCallback paint)
		{
			if (size.Width == 0 || size.Height == 0) 
				return;

			if (format.Equals(System.Drawing.Imaging.ImageFormat.Emf) || format.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
			{
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(System.Drawing.Point.Empty, size);
				System.Drawing.Imaging.Metafile metafile = CreateMetafile(stream, rect);

				if (metafile != null)
				{
					System.Drawing.Graphics grx = null;
					// Draw on the metafile.
					try
					{
						grx = System.Drawing.Graphics.FromImage(metafile);
						paint(grx, rect);
						metafile.Dispose();
						grx.Dispose();
						grx = null;

						stream.Flush();
					}
					catch (System.Exception ex)
					{
						try
						{
							metafile.Dispose();
						}
						catch
						{}

						// Release metafile's graphics context.
						try
						{
							if (grx != null)
								grx.Dispose();
						}
						catch
						{
						}

						throw ex;
					}
				}
			}
			else
			{
				System.Drawing.Image img = RenderImage(paint);
			
				if (img != null)
				{
					try
					{
						img.Save(stream, format);
					}
					finally
					{
						img.Dispose();
					}
				}
			}
		}

		public void SaveToFile(string fileName, System.Drawing.Imaging.ImageFormat format, PaintCallback paint)
		{
			System.IO.FileStream fs = null;

			try
			{
				fs = System.IO.File.Create(fileName);
				SaveTo(fs, format, paint);
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		public void SaveToBytes(ref byte[] data, System.Drawing.Imaging.ImageFormat format, PaintCallback paint)
		{
			data = null;

			if (size.Width == 0 || size.Height == 0) 
				return;

			System.IO.MemoryStream ms = null;

			try
			{
				ms = new System.IO.MemoryStream();

				SaveTo(ms, format, paint);

				ms.Seek(0, System.IO.SeekOrigin.Begin);
				int iLen = (int) ms.Length;

				byte[] buffer = new byte[iLen];
				ms.Read(buffer, 0, iLen);

				ms.Close();
				ms = null;

				data = buffer;
			}
			finally
			{
				if (ms != null)
					ms.Close();
			}
		}
	
		public delegate void PaintCallback(System.Drawing.Graphics grx, System.Drawing.Rectangle rect);

		private System.Windows.Forms.Control control;
		private System.Drawing.Imaging.EmfType emfType = System.Drawing.Imaging.EmfType.EmfPlusDual;
		private System.Drawing.Size size = System.Drawing.Size.Empty;
	}

	#endregion GDI+ image extension methods

	#region ** License validator
#if (!WCF)
	internal class LicenseChecker
	{
		#region ** fields

		private string licenseLevel = "none";
		private System.ComponentModel.License license = null;
		private bool evaluation = true;
		private bool productionWeb = false;
		#endregion

		#region ** constructor
		internal LicenseChecker()
		{
		}

		internal LicenseChecker(bool evaluation_license)
		{
			evaluation = evaluation_license;
		}

		internal LicenseChecker(string licenseLevelString)
		{
			licenseLevel = licenseLevelString;
		}
		#endregion

		#region ** Properties

		internal bool IsLicensed
		{
			get
			{
				return evaluation;
			}
		}

		internal bool IsRestricted
		{
			get
			{
				return productionWeb;
			}
		}

		#endregion

		#region ** public methods

		internal void Validate(System.Type cultureType, object C1reference)
		{
			System.Security.Permissions.ReflectionPermission rfp = 
				new System.Security.Permissions.ReflectionPermission(System.Security.Permissions.PermissionState.Unrestricted);
			rfp.Assert();

			license = System.ComponentModel.LicenseManager.Validate(cultureType, C1reference);

			if (license != null)
			{
				// Intepret license key
				LicenseInfo pInfo = C1.Win.ProviderInfo.a(license.LicenseKey);

				evaluation = pInfo.b.Equals(LicenseKinds.b) || pInfo.b.Equals(LicenseKinds.a);
				productionWeb = pInfo.i;
			}
			else
				evaluation = true;
		}

		internal string GetLicenseKey()
		{
			return licenseLevel;
		}

		internal void Release()
		{
			if (license != null)
			{
				license.Dispose();
				license = null;
			}
		}

		#endregion
	}
#endif
	#endregion ** License validator

	#region ** Math Utility classes

	internal class ShiftHelpers
	{
		#region ** Inner classes

		internal class ShiftOps
		{
			// Shifts v right n times
			public static int ShiftRight(int v, int n)
			{
				for (; n > 0; n--)
					v /= 2;
				return v;
			}

			// Shifts v left n times
			public static int ShiftLeft(int v, int n)
			{
				for (;n > 0; n--)
					v *= 2;
				return v;
			}
		}
		#endregion	// Inner classes

		#region constructor
		public ShiftHelpers()
		{
		}
		#endregion	// consructor
	}
	#endregion // Math Utility classes

}
