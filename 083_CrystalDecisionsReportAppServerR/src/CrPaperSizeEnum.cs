/*
 * Names printer paper and envelope sizes as fixed integers. Sizes 1 to 41 run without gaps,
 * Default is 0 and User sits apart at 256.
 */
namespace CrystalDecisions.ReportAppServer.ReportDefModel
{
	using System;
	using System.Runtime.InteropServices;

	[Guid("B2A0067A-1D7B-4714-ACFF-A7D1B0F916F2")]
	public enum CrPaperSizeEnum
	{
		/// <summary>
		/// Default (0) means that no specific paper size has been chosen.
		/// </summary>
		crPaperSizeDefault = 0,
		crPaperSizePaperLetter = 1,
		crPaperSizePaperLetterSmall = 2,
		crPaperSizePaperTabloid = 3,
		crPaperSizePaperLedger = 4,
		crPaperSizePaperLegal = 5,
		crPaperSizePaperStatement = 6,
		crPaperSizePaperExecutive = 7,
		crPaperSizePaperA3 = 8,
		crPaperSizePaperA4 = 9,
		crPaperSizePaperA4Small = 10,
		crPaperSizePaperA5 = 11,
		crPaperSizePaperB4 = 12,
		crPaperSizePaperB5 = 13,
		crPaperSizePaperFolio = 14,
		crPaperSizePaperQuarto = 15,
		/// <summary>
		/// Entries such as 10x14 and 11x17 name sizes only by their labels. The enum carries no
		/// units or measurements.
		/// </summary>
		crPaperSizePaper10x14 = 16,
		crPaperSizePaper11x17 = 17,
		crPaperSizePaperNote = 18,
		crPaperSizePaperEnvelope9 = 19,
		crPaperSizePaperEnvelope10 = 20,
		crPaperSizePaperEnvelope11 = 21,
		crPaperSizePaperEnvelope12 = 22,
		crPaperSizePaperEnvelope14 = 23,
		crPaperSizePaperCsheet = 24,
		crPaperSizePaperDsheet = 25,
		crPaperSizePaperEsheet = 26,
		crPaperSizePaperEnvelopeDL = 27,
		crPaperSizePaperEnvelopeC5 = 28,
		crPaperSizePaperEnvelopeC3 = 29,
		crPaperSizePaperEnvelopeC4 = 30,
		crPaperSizePaperEnvelopeC6 = 31,
		crPaperSizePaperEnvelopeC65 = 32,
		crPaperSizePaperEnvelopeB4 = 33,
		crPaperSizePaperEnvelopeB5 = 34,
		crPaperSizePaperEnvelopeB6 = 35,
		crPaperSizePaperEnvelopeItaly = 36,
		crPaperSizePaperEnvelopeMonarch = 37,
		crPaperSizePaperEnvelopePersonal = 38,
		crPaperSizePaperFanfoldUS = 39,
		crPaperSizePaperFanfoldStdGerman = 40,
		crPaperSizePaperFanfoldLegalGerman = 41,
		/// <summary>
		/// User sits at 256, outside the 0 to 41 run, so a loop over 0 to 41 would miss it.
		/// </summary>
		crPaperSizeUser = 256,
	}
}
