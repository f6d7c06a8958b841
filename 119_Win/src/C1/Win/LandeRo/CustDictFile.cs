/*
 * Keeps a custom word list in a text file through the BaseIOFile helpers. OpenCustDictFile must
 * run first, because it creates the collection that ReadCustFile clears and refills with one
 * trimmed entry per line. WriteStringToFile writes a single trimmed word as a line.
 */
namespace C1.Win.LandeRo
{
	using System;
	using System.Windows.Forms;
	using System.Collections.Specialized;

	// Custom dictionary class
	internal class CustDictFile : BaseIOFile
	{
		private StringCollection _custWordCol;

		public CustDictFile(string filePath) : base(filePath)
		{
			_custWordCol = null;
		}

		public bool OpenCustDictFile()
		{
			// ReadCustFile calls Clear on this collection without a null check, so it must be
			// created here before any read.
			_custWordCol = new StringCollection();

			FileOpenResult result;
			result = OpenOrCreateFile(false);
				
			if(result != FileOpenResult.Ok)
				return false;

			return true;
		}

		public StringCollection ReadCustFile()
		{
			string newWord;
			_custWordCol.Clear();
			InitStreamReader();
			MoveToStreamBeginning();

			while(HasFurtherLine())
			{
				newWord = ReadNextLine();
				newWord = newWord.Trim();
				_custWordCol.Add(newWord);
			}

			CloseStreamReader();
			return _custWordCol;
		}

		public bool WriteStringToFile(string newWord)
		{
			newWord = newWord.Trim();
			// Whitespace-only input returns false without opening a writer; for example, "  word "
			// is written as "word".
			if(newWord.Length == 0)
				return false;

			InitStreamWriter();
			WriteLine(newWord);
			CloseStreamWriter();
			return true;
		}
	}
}
