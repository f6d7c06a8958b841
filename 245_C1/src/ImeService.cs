/*
 * Queries a COM text-conversion service through the IFELanguage interface for conversion
 * candidates, readings and romaji of a phrase. The static constructor initializes COM the first
 * time the type is used and uninitializes it when the application exits. Each query creates a
 * fresh instance from a ProgID, opens it, and calls DoConversionModeless repeatedly until a call
 * returns a non-zero HRESULT. It then closes the instance and releases it in a finally block. The
 * Convert wrappers fix the ProgID, query kind and flags and go through QueryIme, which turns each
 * native result block into an ImeComposition with one ImeClause per attributed phrase.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

internal class ImeService
{
    #region ** Initialize and Cleanup

    private const string CLSID_IFELanguage = "019F7152-E6DB-11d0-83C3-00C04FDDB82E";

    // static constructor that initializes and finalizes COM by Application object.
    static ImeService()
    {
        // Initialize OLE.
        ImeNativeMethods.CoInitialize(IntPtr.Zero);
        Application.ApplicationExit += new EventHandler(ImeService_ApplicationExit);
    }

    private static void ImeService_ApplicationExit(object sender, EventArgs e)
    {
        ImeNativeMethods.CoUninitialize();
    }

    /// <summary>
    /// Resolves the ProgID to a class ID and creates an in-process instance; returns null when
    /// CoCreateInstance returns a non-zero HRESULT or anything throws, and every caller treats null
    /// as no result.
    /// </summary>
    private IFELanguage CreateIFELanguage(string imeName)
    {
        Guid ime = default(Guid);
        IFELanguage ifeLanguage = null;

        try
        {
            ImeNativeMethods.CLSIDFromProgID(imeName, ref ime);
            IntPtr pUnknow;
            if (ImeNativeMethods.CoCreateInstance(ime, null, ImeInteropEnums.ClassContext.InprocServer, new Guid(CLSID_IFELanguage), out pUnknow) == 0)
            {
                ifeLanguage = Marshal.GetObjectForIUnknown(pUnknow) as IFELanguage;
            }
        }
        catch (Exception)
        {
        }
        return ifeLanguage;
    }
    #endregion

    #region ** IME setting
    /// <summary>
    /// Returns the conversion mode capabilities reported by the instance, or -1 when it cannot be
    /// created.
    /// </summary>
    public int GetConversionStatus(string imeName) 
    {
        IFELanguage languageSupport = CreateIFELanguage(imeName);

        int convSetting = -1;
        if (languageSupport != null)
        {
            try
            {
                languageSupport.Open();
                languageSupport.get_ConversionModeCaps(out convSetting);
                languageSupport.Close();
            }
            finally
            {
                Marshal.ReleaseComObject(languageSupport);
            }
        }
        return convSetting;
    }
    #endregion

    #region ** Word Conversion
    /// <summary>
    /// Function of IFELanguage.DoConversionModeless method.
    /// </summary>
    /// <param name="imeName">[in] String format ime name.</param>
    /// <param name="conversionMode">[in] The kind of query.</param>
    /// <param name="requestMode">[in] <see cref="ImeInteropEnums.ImeQueryFlags"/>.</param>
    /// <param name="request">[in] The string to convert.</param>
    /// <returns>[out] The converted strings. If the method fails, return an empty array.</returns>
    public string[] GetCompletions(string imeName, ImeInteropEnums.ImeQueryKind conversionMode, ImeInteropEnums.ImeQueryFlags requestMode, string request) 
    {
        List<string> huList = new List<string>();
        IFELanguage languageSupport = CreateIFELanguage(imeName);

        if (languageSupport != null)
        {
            try
            {
                languageSupport.Open();
                IntPtr pResult;
                int hr = languageSupport.DoConversionModeless((int)(uint)conversionMode, (int)(uint)requestMode, request.Length, Marshal.StringToBSTR(request), IntPtr.Zero, out pResult);
                while (hr == 0)
                {
                    // Reads a string pointer and a character count from fixed offsets in the
                    // returned block, cuts the string to that count, and frees the block before
                    // asking for the next result.
                    IntPtr ppString = Marshal.ReadIntPtr(pResult, 4);
                    short iState = Marshal.ReadInt16(pResult, 4 + IntPtr.Size);
                    huList.Add(Marshal.PtrToStringAuto(ppString).Substring(0, iState));
                    Marshal.FreeCoTaskMem(pResult);
                    pResult = IntPtr.Zero;
                    // Later calls pass a zero length and a null string, which asks for the next
                    // result of the same request; the loop ends on the first non-zero HRESULT.
                    hr = languageSupport.DoConversionModeless((int)(uint)conversionMode, (int)(uint)requestMode, 0, IntPtr.Zero, IntPtr.Zero, out pResult);
                }
                languageSupport.Close();
            }
            finally
            {
                Marshal.ReleaseComObject(languageSupport);
            }
        }
        // Empty when the instance cannot be created or the first call fails.
        return huList.ToArray();
    }
    #endregion

    #region ** Convert
    /// <summary>
    /// Runs the query with the Nuance flag added and returns only the first composition, or null
    /// when there is none.
    /// </summary>
    public ImeComposition GetFirstCandidate(string phrase)
    {
        IList<ImeComposition> list = GetCandidatesWithReadings(phrase, true);
        if ((list != null) && (list.Count > 0))
        {
            return list[0];
        }
        return null;
    }

    public IList<ImeComposition> GetCandidates(string phrase)
    {
        return GetCandidatesWithReadings(phrase, false);
    }

    /// <summary>
    /// Issues a Conversion query with the Convert, Word and Phrase flags, and adds Nuance on
    /// request.
    /// </summary>
    public IList<ImeComposition> GetCandidatesWithReadings(string phrase, bool includeNuance)
    {
        string imeName = "MSIME.Japan";
        ImeInteropEnums.ImeQueryKind conversionMode = ImeInteropEnums.ImeQueryKind.Conversion;
        ImeInteropEnums.ImeQueryFlags requestMode = ImeInteropEnums.ImeQueryFlags.Convert | ImeInteropEnums.ImeQueryFlags.Word | ImeInteropEnums.ImeQueryFlags.Phrase;
        if (includeNuance)
        {
            requestMode |= ImeInteropEnums.ImeQueryFlags.Nuance;
        }
        IList<ImeComposition> compositions = QueryIme(imeName, conversionMode, requestMode, phrase);
        if (compositions != null)
        {
            // The reading and the output are exchanged.
            foreach (ImeComposition composition in compositions)
            {
                string text = composition.ReadingString;
                composition.ReadingString = composition.OutputString;
                composition.OutputString = text;
                // Clauses are swapped as well, so each clause's strings keep the same roles as
                // those of its composition.
                foreach (ImeClause clause in composition.Clauses)
                {
                    string clauseText = clause.ReadingString;
                    clause.ReadingString = clause.OutputString;
                    clause.OutputString = clauseText;
                }
            }
        }
        return compositions;
    }

    /// <summary>
    /// Same first-or-null pattern as GetFirstCandidate, applied to reading queries.
    /// </summary>
    public ImeComposition GetFirstReading(string phrase)
    {
        IList<ImeComposition> list = QueryReadings(phrase, true);
        if ((list != null) && (list.Count > 0))
        {
            return list[0];
        }
        return null;
    }

    public IList<ImeComposition> GetReadings(string phrase)
    {
        return QueryReadings(phrase, false);
    }

    /// <summary>
    /// Reading queries use only the Word and Phrase flags, without the Convert flag that candidate
    /// queries add.
    /// </summary>
    private IList<ImeComposition> QueryReadings(string phrase, bool includeNuance)
    {
        string imeName = "MSIME.Japan";
        ImeInteropEnums.ImeQueryKind conversionMode = ImeInteropEnums.ImeQueryKind.Reading;
        ImeInteropEnums.ImeQueryFlags requestMode = ImeInteropEnums.ImeQueryFlags.Word | ImeInteropEnums.ImeQueryFlags.Phrase;
        if (includeNuance)
        {
            requestMode |= ImeInteropEnums.ImeQueryFlags.Nuance;
        }
        return QueryIme(imeName, conversionMode, requestMode, phrase);
    }

    /// <summary>
    /// Same first-or-null pattern, applied to romaji queries.
    /// </summary>
    public ImeComposition GetFirstRomaji(string phrase)
    {
        IList<ImeComposition> list = QueryRomaji(phrase, true);
        if ((list != null) && (list.Count > 0))
        {
            return list[0];
        }
        return null;
    }

    public IList<ImeComposition> GetRomajiList(string phrase)
    {
        return QueryRomaji(phrase, false);
    }

    /// <summary>
    /// Uses the same flags as reading queries and differs only in the query kind.
    /// </summary>
    private IList<ImeComposition> QueryRomaji(string phrase, bool includeNuance)
    {
        string imeName = "MSIME.Japan";
        ImeInteropEnums.ImeQueryKind conversionMode = ImeInteropEnums.ImeQueryKind.Romaji;
        ImeInteropEnums.ImeQueryFlags requestMode = ImeInteropEnums.ImeQueryFlags.Word | ImeInteropEnums.ImeQueryFlags.Phrase;
        if (includeNuance)
        {
            requestMode |= ImeInteropEnums.ImeQueryFlags.Nuance;
        }
        return QueryIme(imeName, conversionMode, requestMode, phrase);
    }
    #endregion

    #region ** Internal conversion function
    /// <summary>
    /// Function of IFELanguage.DoConversionModeless method.
    /// Convert a string, it will group return object.
    /// </summary>
    /// <param name="imeName">[in] String format ime name.</param>
    /// <param name="conversionMode">[in] The kind of query.</param>
    /// <param name="requestMode">[in] <see cref="ImeInteropEnums.ImeQueryFlags"/>.</param>
    /// <param name="phrase">[in] The string to convert.</param>
    /// <returns>[out] Grouped string set. If the conversion fails, return an empty list.</returns>
    public IList<ImeComposition> QueryIme(string imeName, ImeInteropEnums.ImeQueryKind conversionMode, ImeInteropEnums.ImeQueryFlags requestMode, string phrase)
    {

        // Stays empty, not null, when the instance cannot be created or the first call fails.
        List<ImeComposition> huList = new List<ImeComposition>();
        IFELanguage languageSupport = CreateIFELanguage(imeName);

        if (languageSupport != null)
        {
            try
            {
                languageSupport.Open();

                IntPtr pResult;
                // The first call passes the phrase; the call at the end of the loop passes a zero
                // length and a null string to fetch the next result.
                int hr = languageSupport.DoConversionModeless((int)(uint)conversionMode, (int)(uint)requestMode, phrase.Length, Marshal.StringToBSTR(phrase), IntPtr.Zero, out pResult);

                while (hr == 0)
                {
                    // Copies the native result header into a managed struct, whose counts bound
                    // the string lengths and array sizes read below.
                    ImeInteropEnums.FeClauseResult feClauseResult = (ImeInteropEnums.FeClauseResult)Marshal.PtrToStructure(pResult, typeof(ImeInteropEnums.FeClauseResult));

                    // Each string is read up to its terminator and then cut to the declared
                    // character count.
                    string yomiText = Marshal.PtrToStringAuto(feClauseResult.pYomi).Substring(0, (int)feClauseResult.cYomi);
                    string resultText = Marshal.PtrToStringAuto(feClauseResult.pNativeResult).Substring(0, (int)feClauseResult.cNativeResult);

                    ImeInteropEnums.FeAttributedPhrase[] feAttributedPhrase = new ImeInteropEnums.FeAttributedPhrase[feClauseResult.cAttrPhrase];
                    int szAttributedPhrase = Marshal.SizeOf(typeof(ImeInteropEnums.FeAttributedPhrase));
                    for (int i = 0; i < feClauseResult.cAttrPhrase; i++)
                    {
                        // The attributed phrases form a contiguous array, so element i lies at
                        // pAttrPhrase plus i times the struct size.
                        IntPtr ppAttributedPhrase = new IntPtr(((IntPtr)feClauseResult.pAttrPhrase).ToInt64() + i * szAttributedPhrase);
                        feAttributedPhrase[i] = (ImeInteropEnums.FeAttributedPhrase)Marshal.PtrToStructure(ppAttributedPhrase, typeof(ImeInteropEnums.FeAttributedPhrase));
                    }

                    // Holds one 16-bit entry per reading character, read at byte offset i * 2. An
                    // entry of -1 marks a reading position that starts no new piece; any other
                    // value is a start offset into phrase.
                    short[] cbNumberOfClause = new short[yomiText.Length];
                    for (int i = 0; i < yomiText.Length; i++)
                    {
                        cbNumberOfClause[i] = Marshal.ReadInt16(feClauseResult.cbNumberOfClause, i * 2);
                    }

                    // Splits phrase into pieces indexed by the reading position where each piece
                    // starts. Example: with phrase "abcd", three reading characters and entries
                    // [0, -1, 2], step i = 2 takes the piece at 0 of length 2 - 0, so split[0] =
                    // "ab" and index1 becomes 2. After the loop, split[2] = "cd", and split[1]
                    // stays null.
                    string[] resultSplitText = new string[yomiText.Length];
                    int index1 = 0;
                    for (int i = 1; i < resultSplitText.Length; i++)
                    {
                        if (cbNumberOfClause[i] != -1)
                        {
                            int sp = cbNumberOfClause[index1];
                            int secondSp = cbNumberOfClause[i] - sp;
                            resultSplitText[index1] = phrase.Substring(sp, secondSp);
                            index1 = i;
                        }
                    }
                    resultSplitText[index1] = phrase.Substring((int)cbNumberOfClause[index1]);

                    // Freed only after all fields read from the block have been copied into
                    // managed strings and arrays.
                    Marshal.FreeCoTaskMem(pResult);
                    ImeComposition result = new ImeComposition();
                    result.OutputString = resultText;
                    result.ReadingString = yomiText;
                    result.InputString = phrase;

                    // Each attributed phrase becomes a clause. Its output and reading are cut from
                    // the whole strings by start and length, and its input joins the split pieces
                    // at its reading positions. With the split above, cbYomi 0 and cbYomiLength 2
                    // join "ab" and a null piece, giving "ab".
                    foreach (ImeInteropEnums.FeAttributedPhrase phr in feAttributedPhrase)
                    {
                        string subResultText = resultText.Substring((int)phr.cbPhraseStart, (int)phr.cbPhraseLength);
                        string subYomiText = yomiText.Substring((int)phr.cbYomi, (int)phr.cbYomiLength);

                        StringBuilder builder = new StringBuilder();
                        for (int i = 0; i < phr.cbYomiLength; i++)
                        {
                            builder.Append(resultSplitText[phr.cbYomi + i]);
                        }
                        ImeClause item = new ImeClause();
                        item.OutputString = subResultText;
                        item.ReadingString = subYomiText;
                        item.InputString = builder.ToString();
                        result.Clauses.Add(item);
                    }
                    huList.Add(result);
                    pResult = IntPtr.Zero;
                    hr = languageSupport.DoConversionModeless((int)(uint)conversionMode, (int)(uint)requestMode, 0, IntPtr.Zero, IntPtr.Zero, out pResult);
                }
                languageSupport.Close();
            }
            finally
            {
                Marshal.ReleaseComObject(languageSupport);
            }
        }
        return huList;
    }
    #endregion
}
