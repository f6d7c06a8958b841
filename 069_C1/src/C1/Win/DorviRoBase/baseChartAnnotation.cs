/*
 * Turns chart values into annotation label text and finds where a rotated label sits. The
 * two-argument getAnnoFormatString builds exponent labels such as "e**5" for logarithmic axes when
 * it can. Otherwise it falls back to the one-argument version, which maps AnnoFormat to a .NET
 * format code and applies it to the value as a number, a hexadecimal integer or an OLE Automation
 * date. getAnnoExtents combines AnnotationRotation with a baseAnnoTextRectData to place the
 * rotated text's bounding box around its rotation center.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase {
	public class baseChartAnnotation 
	{
		#region rotation property
		// the angle of anno text rotation
		private int annoRotation = 0;

		/// <summary>
		/// The C# remainder keeps the sign of the value, so the stored angle stays strictly between
		/// -360 and 360: 370 becomes 10 and -370 becomes -10.
		/// </summary>
		public int AnnotationRotation {
			get { return annoRotation; }
			set { annoRotation = (value % 360); }
		}
		#endregion
		
		#region format
		private AnnotationFormatEnum numfmt 
											= AnnotationFormatEnum.NumericGeneral;
		/// <summary>
		/// Gets or sets the format of the anno label.
		/// </summary>
		public virtual AnnotationFormatEnum AnnoFormat {
			get { return numfmt; }
			set { numfmt = value; }
		}
		
		private string anfmt = "";

		/// <summary>
		/// Gets or sets the format string to use when styling Anno Text.
		/// </summary>
		public virtual string AnnoFormatString {
			get { return anfmt; }
			set { anfmt = value; }
		}

		private string defaultAnnoFormatString = "";
		
		public virtual string DefaultAnnoFormatString {
			get { return defaultAnnoFormatString; }
			set { defaultAnnoFormatString = value; }
		}

		/// <summary>
		/// A negative logbase means the axis is not logarithmic, and the plain formatter is used. A
		/// logbase of 1 or less, or exactly e, counts as the natural logarithm.
		/// </summary>
		public virtual string getAnnoFormatString(double av, 
													double logbase) {
			string fs = null;
			if (logbase >= 0.0) {
				string fmt = "e**{0}";
				bool isNaturalLog = (logbase <= 1.0)
					|| (logbase == 2.718281828459045);

				bool isNumericManual
					= (numfmt == AnnotationFormatEnum.NumericManual);

				bool hasValidFmt 
					= isNumericManual
						&& anfmt != null
						&& anfmt.Length > 0;

				// A manual format containing {0} receives the rounded exponent, not the value:
				// "10^{0}" on base 10 with av 1000 gives "10^3". If String.Format throws, only a
				// natural-log axis gets the fallback text built from logbase and "**{0}".
				if (isNumericManual && hasValidFmt) {
					if (anfmt.IndexOf("{0}") >= 0) {
						int e = (int)Math.Round((isNaturalLog) 
										? Math.Log(av) : Math.Log(av, logbase));
						
						try {
							fs = String.Format(anfmt, e);
						} catch {
							if (isNaturalLog) {
								fs = String.Format(logbase.ToString()
													+ fmt.Substring(1), e);
							}
						}
					} else {
						// A manual format without {0} clears fmt, which blocks the "e**" label
						// below, so the value itself is later formatted with that manual string.
						fmt = null;
					}
				}

				// Natural-log default: av 100 gives ln 100 ≈ 4.6, rounded to 5, so the label is
				// "e**5".
				if (isNaturalLog && fs == null && fmt != null) {
					int e = (int)Math.Round(Math.Log(av));
					fs = String.Format(fmt, e);
				} else if (!hasValidFmt 
					&& logbase != Math.Round(logbase) && fs == null) {
					// Only a non-integer base without a usable manual format reaches here: av
					// 15.625 on base 2.5 gives exponent 3 and "2.5**3". Integer bases such as 10
					// skip this and show the value itself.
					int e = (int)Math.Round(Math.Log(av, logbase));
					fs = String.Format(
							"{0}**{1}"
								, logbase, e);
				}
			}
			if (fs == null)
				fs = getAnnoFormatString(av);
			return fs;
		}

		public virtual string getAnnoFormatString(float av) {
			return getAnnoFormatString((double)av);
		}

		/// <summary>
		/// The first switch picks a format code, with manual formats using AnnoFormatString, then
		/// DefaultAnnoFormatString, then "g". The second switch decides whether the value is
		/// formatted as a double, a long or a date. The same letter can differ by type: "r" is
		/// round-trip for numbers but RFC1123 for dates.
		/// </summary>
		public virtual string getAnnoFormatString(double av) {
			AnnotationFormatEnum numfmt = this.numfmt;
			string fmt = "g";
			switch (numfmt) {
				case AnnotationFormatEnum.NumericManual:
				case AnnotationFormatEnum.DateManual:
					if (this.anfmt.Length > 0) {
						fmt = this.anfmt;
					} else if (this.defaultAnnoFormatString.Length > 0) {
						fmt = this.defaultAnnoFormatString;
					}
					break;

				case AnnotationFormatEnum.NumericCurrency:
					fmt = "c"; break;
				case AnnotationFormatEnum.NumericGeneral:
					fmt = "g"; break;
				case AnnotationFormatEnum.NumericExponential:
					fmt = "e"; break;
				case AnnotationFormatEnum.NumericPercentage:
					fmt = "p"; break;
				case AnnotationFormatEnum.NumericRoundtrip:
					fmt = "r"; break;
				case AnnotationFormatEnum.NumericHexadecimal:
					fmt = "x"; break;

				case AnnotationFormatEnum.DateShort:
					fmt = "d"; break; 
				case AnnotationFormatEnum.DateLong:
					fmt = "D"; break;
				case AnnotationFormatEnum.DateFullShortTime:
					fmt = "f"; break;
				case AnnotationFormatEnum.DateFull:
					fmt = "F"; break;
				case AnnotationFormatEnum.DateGeneralShortTime:
					fmt = "g"; break;
				case AnnotationFormatEnum.DateGeneral:
					fmt = "G"; break;
				case AnnotationFormatEnum.DateMonth:
					fmt = "m"; break;
				case AnnotationFormatEnum.DateRFC1123:
					fmt = "r"; break; //RFC1123
				case AnnotationFormatEnum.DateSortable:
					fmt = "s"; break;
				case AnnotationFormatEnum.DateShortTime:
					fmt = "t"; break;
				case AnnotationFormatEnum.DateLongTime:
					fmt = "T"; break;
				case AnnotationFormatEnum.DateUniversalSortable:
					fmt = "u"; break;
				case AnnotationFormatEnum.DateUniversal:
					fmt = "U"; break;
				case AnnotationFormatEnum.DateYear:
					fmt = "y"; break;
			}
			// Hexadecimal codes only work on integer types, so a manual format starting with x or
			// X is routed to the long branch.
			if (numfmt == AnnotationFormatEnum.NumericManual
					&& "xX".IndexOf(fmt.Substring(0, 1)) >= 0) {
				numfmt = AnnotationFormatEnum.NumericHexadecimal;
			}
			
			switch (numfmt) {
				case AnnotationFormatEnum.NumericManual:
				case AnnotationFormatEnum.NumericCurrency:
				case AnnotationFormatEnum.NumericGeneral:
				case AnnotationFormatEnum.NumericExponential:
				case AnnotationFormatEnum.NumericPercentage:
				case AnnotationFormatEnum.NumericRoundtrip:
					// An invalid custom format falls back to the value's default ToString.
					try {
						fmt = av.ToString(fmt);
					} catch (Exception) {
						fmt = av.ToString();
					}
					break;
				case AnnotationFormatEnum.NumericHexadecimal:
					// The cast truncates toward zero, so 255.9 with format "x" prints "ff".
					long lav = (long)av;
					try {
						fmt = lav.ToString(fmt);
					} catch (Exception) {
						fmt = av.ToString();
					}
					break;
				case AnnotationFormatEnum.DateManual:
				case AnnotationFormatEnum.DateShort:
				case AnnotationFormatEnum.DateLong:
				case AnnotationFormatEnum.DateFullShortTime:
				case AnnotationFormatEnum.DateFull:
				case AnnotationFormatEnum.DateGeneralShortTime:
				case AnnotationFormatEnum.DateGeneral:
				case AnnotationFormatEnum.DateMonth:
				case AnnotationFormatEnum.DateRFC1123:
				case AnnotationFormatEnum.DateSortable:
				case AnnotationFormatEnum.DateShortTime:
				case AnnotationFormatEnum.DateLongTime:
				case AnnotationFormatEnum.DateUniversalSortable:
				case AnnotationFormatEnum.DateUniversal:
				case AnnotationFormatEnum.DateYear:
					try {
						// The value is read as an OLE Automation date in days; values outside
						// DateTime's range throw and yield the localized "InvalidDate" text.
						DateTime v = DateTime.FromOADate(av);
						fmt = v.ToString(fmt);
					} catch (Exception) {
						fmt = LocalizationManager.GetString("InvalidDate");
					}
					break;
			}
			return fmt;
		}
		#endregion

		/// <summary>
		/// This rotates the text rectangle about the cordinate of anno center
		/// 
		/// data.atStart has its scaning direction from area start to end
		/// data.TextRectangle is the RectangleF filled in by GDI+ using the scaning text 
		///			direction from left to right regardless of the anno direction
		/// 
		/// </summary>
		/// <param name="atd">the text rectangle data with its rotation center</param>
		/// <returns></returns>
		public RectangleF getAnnoExtents(baseAnnoTextRectData atd) {
			// Matrix.Elements is [M11, M12, M21, M22, OffsetX, OffsetY], and only M11 and M12 are
			// used; for a pure rotation they are the cosine and sine. The box is
			// width·|cos|+height·|sin| wide and width·|sin|+height·|cos| tall, so 100×20 text
			// turned 90° gives 20×100.
			float[] me = atd.Matrix.Elements;
			SizeF ssize = atd.TextRectangle.Size;
			float matxax = (ssize.Width)*me[0]; 
			float matyax = (ssize.Width)*me[1];

			float matxay = (ssize.Height)*me[0];
			float matyay = (ssize.Height)*me[1];

			// it is actually the outer extents of those points post-ratated
			RectangleF rf = new RectangleF(
						atd.pfRot.X, atd.pfRot.Y,
						Math.Abs(matxax) + Math.Abs(matyay),
                        Math.Abs(matyax) + Math.Abs(matxay));

			// anno reaches its rotation center by its first textline if atStart
			// anno reaches its rotation center by its last textline if !atStart
			if (atd.atStart) {
				// The box starts at the rotation center and is shifted by half the rotated line
				// height. The shifts depend on the angle's sign because the sine changes sign with
				// it, which changes which corner of the rotated text is leftmost or topmost.
				if (annoRotation >= 0) {
					rf.X -= matyay / 2.0f;
					rf.Y -= matxay / 2.0f;
				} else {
					rf.X += matyay / 2.0f;
					rf.Y += matyax - matxay / 2.0f;
				}
			} else {
				// When not atStart, the text ends at the rotation center, so the rotated width
				// (matxax, matyax) is also subtracted to move the box back along the text
				// direction.
				if (annoRotation >= 0) {
					rf.X -= matxax + matyay / 2.0f;
					rf.Y -= matyax + matxay / 2.0f;
				} else {
					rf.X -= matxax - matyay / 2.0f;
					rf.Y += matxay / 2.0f;
				}
			}
			return rf;
		}

		#region baseAnnoTextRect
		/// <summary>
		/// Copying this struct copies the Matrix reference, so all copies share one Matrix, and
		/// calling Dispose on any copy releases it for all of them.
		/// </summary>
		public struct baseAnnoTextRectData {
			public bool atStart;
			public PointF pfRot;
			public RectangleF TextRectangle;
			public System.Drawing.Drawing2D.Matrix Matrix;
			public baseAnnoTextRectData(bool atStart, PointF pfRot,
											RectangleF rf)	{
				this.atStart = atStart;
				this.pfRot = pfRot;
				this.TextRectangle = rf;
				this.Matrix = new System.Drawing.Drawing2D.Matrix();
			}
			public void Dispose() {
				if (this.Matrix != null)
					this.Matrix.Dispose();
			}
		}
		#endregion
	}
}
