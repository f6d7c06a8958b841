using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font {
	/// <summary>
	/// AfmInfo class.
	///  Wrap up font metrics for pdf predefined fonts.
	/// </summary>
	internal partial class AfmInfo {
		#region ** Fields
		/// <summary>
		/// PDF predefined font metrics.
		/// </summary>
		static Dictionary<string, AfmInfo>	s_Infos;
		#endregion ** Fields
		/// <summary>
		/// Create predefined pdf font metrics.
		/// </summary>
		static AfmInfo() {
			// Built once in the static constructor, before any member of AfmInfo is used. An
			// exception thrown by any Create method fails the type initializer, so every later use
			// of AfmInfo throws TypeInitializationException.
			s_Infos = new Dictionary<string, AfmInfo>();

			// Keys are the standard PDF base font names and are compared case-sensitively. Add
			// throws on a duplicate name, so each name may appear only once.
			s_Infos.Add("Courier-Bold", CreateCourierBold());	
			s_Infos.Add("Courier-BoldOblique", CreateCourierBoldOblique());	
			s_Infos.Add("Courier-Oblique", CreateCourierOblique());	
			s_Infos.Add("Courier", CreateCourier());	

			s_Infos.Add("Helvetica-Bold", CreateHelveticaBold());	
			s_Infos.Add("Helvetica-BoldOblique", CreateHelveticaBoldOblique());	
			s_Infos.Add("Helvetica-Oblique", CreateHelveticaOblique());	
			s_Infos.Add("Helvetica", CreateHelvetica());

			s_Infos.Add("Symbol", CreateSymbol());	

			s_Infos.Add("Times-Bold", CreateTimesBold());	
			s_Infos.Add("Times-BoldItalic", CreateTimesBoldItalic());	
			s_Infos.Add("Times-Italic", CreateTimesItalic());	
			s_Infos.Add("Times-Roman", CreateTimesRoman());	

			s_Infos.Add("ZapfDingbats", CreateZapfDingbats());	
		}

	}
}
