namespace C1.FenleVelClient
{
	// Written from their callers (C1PrintDocument's Clear, PageLayout's comparison).
	internal partial class DocumentPageLayouts : NativeSerialization.IC1NativeSerializable
	{
		// the native form (C1PrintDocument writes the layouts as an object property): each layout that is set
		private const int PidDefault = 1;
		private const int PidFirstPage = 2;
		private const int PidEvenPages = 3;
		private const int PidOddPages = 4;
		private const int PidLastPage = 5;

		void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			writer.WriteObjectPropIfNotNull(PidDefault, Default, false, false);
			writer.WriteObjectPropIfNotNull(PidFirstPage, FirstPage, false, false);
			writer.WriteObjectPropIfNotNull(PidEvenPages, EvenPages, false, false);
			writer.WriteObjectPropIfNotNull(PidOddPages, OddPages, false, false);
			writer.WriteObjectPropIfNotNull(PidLastPage, LastPage, false, false);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				PageLayout layout = (PageLayout)reader.ReadObject(null, null, typeof(PageLayout));
				switch (reader.PropId)
				{
					case PidDefault: Default = layout; break;
					case PidFirstPage: FirstPage = layout; break;
					case PidEvenPages: EvenPages = layout; break;
					case PidOddPages: OddPages = layout; break;
					case PidLastPage: LastPage = layout; break;
				}
			}
		}

		/// <summary>Back to a new document's layouts: none for the first, odd, even and last pages, a new default.</summary>
		internal void Clear()
		{
			FirstPage = null;
			EvenPages = null;
			OddPages = null;
			LastPage = null;
			Default = new PageLayout();
		}
	}

	internal partial class C1PageSettings : NativeSerialization.IC1NativeSerializable
	{
		// the native form (a page layout writes its settings as an object property): paper, orientation,
		// colour and margins
		private const int PidPaperKind = 1;
		private const int PidLandscape = 2;
		private const int PidColor = 3;
		private const int PidUsePrinterPaperSize = 4;
		private const int PidWidth = 5;
		private const int PidHeight = 6;
		private const int PidLeftMargin = 7;
		private const int PidTopMargin = 8;
		private const int PidRightMargin = 9;
		private const int PidBottomMargin = 10;

		void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			writer.WriteEnumProp(PidPaperKind, (long)PaperKind);
			writer.WriteBoolProp(PidLandscape, Landscape);
			writer.WriteBoolProp(PidColor, Color);
			writer.WriteBoolProp(PidUsePrinterPaperSize, UsePrinterPaperSize);
			writer.WriteStructProp(PidWidth, Width);
			writer.WriteStructProp(PidHeight, Height);
			writer.WriteStructProp(PidLeftMargin, LeftMargin);
			writer.WriteStructProp(PidTopMargin, TopMargin);
			writer.WriteStructProp(PidRightMargin, RightMargin);
			writer.WriteStructProp(PidBottomMargin, BottomMargin);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				Unit u = Unit.Empty;
				switch (reader.PropId)
				{
					case PidPaperKind: PaperKind = (System.Drawing.Printing.PaperKind)reader.ReadEnum(); break;
					case PidLandscape: Landscape = reader.ReadBool(); break;
					case PidColor: Color = reader.ReadBool(); break;
					case PidUsePrinterPaperSize: UsePrinterPaperSize = reader.ReadBool(); break;
					case PidWidth: reader.ReadStruct(ref u); Width = u; break;
					case PidHeight: reader.ReadStruct(ref u); Height = u; break;
					case PidLeftMargin: reader.ReadStruct(ref u); LeftMargin = u; break;
					case PidTopMargin: reader.ReadStruct(ref u); TopMargin = u; break;
					case PidRightMargin: reader.ReadStruct(ref u); RightMargin = u; break;
					case PidBottomMargin: reader.ReadStruct(ref u); BottomMargin = u; break;
				}
			}
		}

		/// <summary>True when both are null or both hold the same paper, orientation, colour and margins.</summary>
		internal static bool Compare(C1PageSettings a, C1PageSettings b)
		{
			if (a == null || b == null)
				return a == b;
			return a.PaperKind == b.PaperKind && a.UsePrinterPaperSize == b.UsePrinterPaperSize
				&& a.Landscape == b.Landscape && a.Color == b.Color
				&& a.Width == b.Width && a.Height == b.Height
				&& a.LeftMargin == b.LeftMargin && a.TopMargin == b.TopMargin
				&& a.RightMargin == b.RightMargin && a.BottomMargin == b.BottomMargin;
		}
	}
}
