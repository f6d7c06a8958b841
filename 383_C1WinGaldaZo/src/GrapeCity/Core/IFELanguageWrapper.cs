/*
 * Wraps the COM IFELanguage engine to convert Japanese text and split the results into sentence
 * and word descriptors. Each public call creates a new engine through CreateIFELan, opens it, and
 * pulls results one at a time from GetJMorphResult until the call stops returning 0. It then
 * closes the engine and releases the COM object in a finally block. The first GetJMorphResult call
 * carries the input; later calls pass zero length and no input to fetch the next result. The typed
 * wrappers fix the ProgID, request kind and mode flags and delegate to GetSentenceDescriptorList;
 * reverse requests then swap reading and output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using C1.Win.GaldaZo.GrapeCity.Platform;
using C1.Win.GaldaZo.GrapeCity.Platform.NativeMethods;
using C1.Win.GaldaZo.GrapeCity.Views;

namespace C1.Win.GaldaZo.GrapeCity.Core
{
    internal class IFELanguageWrapper
    {
        /// <summary>
        /// Runs once, before the type is first used, initializing COM. The matching CoUninitialize
        /// is deferred to ApplicationExit so COM stays initialized for the life of the program.
        /// </summary>
        static IFELanguageWrapper()
        {
            UnsafeNativeMethods.CoInitialize(IntPtr.Zero);
            System.Windows.Forms.Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            UnsafeNativeMethods.CoUninitialize();
        }

        /// <summary>
        /// Interface ID requested from CoCreateInstance; the returned pointer is wrapped as
        /// IFELanguage.
        /// </summary>
        const string IID_IFELANGUAGE = "019F7152-E6DB-11d0-83C3-00C04FDDB82E";
        /// <summary>
        /// Turns the ProgID or CLSID string into a GUID and creates the engine with CLSCTX_SERVER.
        /// Returns null when CoCreateInstance reports a nonzero HRESULT or anything throws, so the
        /// callers here check for null before use.
        /// </summary>
        private IFELanguage CreateIFELan(string imeMode)
        {
            Guid guid = new Guid();
            IFELanguage instance = null;
            try
            {
                IntPtr ptr;
                UnsafeNativeMethods.CLSIDFromString(imeMode, ref guid);
                if (UnsafeNativeMethods.CoCreateInstance(guid, null, CLSCTX.CLSCTX_SERVER, new Guid(IID_IFELANGUAGE), out ptr) == 0)
                {
                    instance = Marshal.GetObjectForIUnknown(ptr) as IFELanguage;
                }
            }
            catch (Exception)
            { }
            return instance;
        }

        public int GetConversionModeCaps(string imeMode)
        {
            IFELanguage instance = this.CreateIFELan(imeMode);
            // Stays -1 when no engine could be created, so -1 tells the caller the capabilities
            // are unknown.
            int mode = -1;
            if (instance != null)
            {
                try
                {
                    instance.Open();
                    instance.GetConversionModeCaps(out mode);
                    instance.Close();
                }
                finally
                {
                    // Runs even if Open or GetConversionModeCaps throws, so the engine is released
                    // on every path.
                    Marshal.ReleaseComObject(instance);
                }
            }
            return mode;
        }

        public string[] GetConversionList(string imeMode, FELANG_REQUEST request, FELANG_CMODE mode, string strInput)
        {
            List<string> s = new List<string>();
            IFELanguage instance = this.CreateIFELan(imeMode);
            if (instance != null)
            {
            	try
            	{
	                IntPtr ptr;
	                instance.Open();
	                // The first call hands over the input as a BSTR with its length; a return of 0
	                // means a result block was written to ptr.
	                int hr = instance.GetJMorphResult((int)request, (int)mode, strInput.Length, Marshal.StringToBSTR(strInput), IntPtr.Zero, out ptr);
	                while (hr == 0)
	                {
	                    // Reads the output-string pointer and its character count from the result
	                    // block; the offsets IntPtr.Size and 2*IntPtr.Size step past the leading
	                    // size field, which occupies a pointer-sized slot on both 32-bit and
	                    // 64-bit.
	                    IntPtr p = Marshal.ReadIntPtr(ptr, IntPtr.Size);
	                    short length = Marshal.ReadInt16(ptr, 2 * IntPtr.Size);
	                    // Substring limits the text to the reported count, e.g. count 2 keeps only
	                    // the first two characters, rather than reading up to the next null
	                    // character.
	                    s.Add(Marshal.PtrToStringAuto(p).Substring(0, length));
	                    // Each result block is freed before the next call overwrites ptr.
	                    Marshal.FreeCoTaskMem(ptr);
	                    ptr = IntPtr.Zero;
	                    // Follow-up calls pass zero length and no input to get the next candidate
	                    // for the same input; the loop ends at the first nonzero HRESULT.
	                    hr = instance.GetJMorphResult((int)request, (int)mode, 0, IntPtr.Zero, IntPtr.Zero, out ptr);
	                }
	                instance.Close();
            	}
            	finally
            	{
            		Marshal.ReleaseComObject(instance);
            	}
            }
            return s.ToArray();
        }

        public SentenceDescriptor GetReversionSentenceDescriptor(string strInput)
        {
            // Requests the best-first list and takes its first entry; returns null when the engine
            // produced nothing.
            IList<SentenceDescriptor> sdList = this.GetReversionSentenceDescriptorList(strInput, true);
            if (sdList != null && sdList.Count > 0)
                return sdList[0];
            return null;
        }

        public IList<SentenceDescriptor> GetReversionSentenceDescriptorList(string strInput)
        {
            return this.GetReversionSentenceDescriptorList(strInput, false);
        }

        public IList<SentenceDescriptor> GetReversionSentenceDescriptorList(string strInput, bool bestFirst)
        {
            string imeMode = "MSIME.Japan";
            FELANG_REQUEST request = FELANG_REQUEST.FELANG_REQ_REV;
            // Reverse requests add NOPRUNING, which the conversion and reconversion modes leave
            // out.
            FELANG_CMODE mode = FELANG_CMODE.FELANG_CMODE_NOPRUNING | FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | FELANG_CMODE.FELANG_CMODE_MERGECAND;
            if (bestFirst)
                mode |= FELANG_CMODE.FELANG_CMODE_BESTFIRST;
            IList<SentenceDescriptor> sdList = this.GetSentenceDescriptorList(imeMode, request, mode, strInput);
            if (sdList != null)
            {
                // Swaps reading and output on each sentence and each word, so what the engine
                // returned as reading ends up in OutputString and its output in ReadingString.
                // InputString is left unchanged.
                foreach (SentenceDescriptor sd in sdList)
                {
                    string t = sd.ReadingString;
                    sd.ReadingString = sd.OutputString;
                    sd.OutputString = t;
                    foreach (WordDescriptor wd in sd.Words)
                    {
                        string ot = wd.ReadingString;
                        wd.ReadingString = wd.OutputString;
                        wd.OutputString = ot;
                    }
                }
            }
            return sdList;
        }

        public SentenceDescriptor GetConversionSentenceDescriptor(string strInput)
        {
            IList<SentenceDescriptor> sdList = this.GetConversionSentenceDescriptorList(strInput, true);
            if (sdList != null && sdList.Count > 0)
                return sdList[0];
            return null;
        }

        public IList<SentenceDescriptor> GetConversionSentenceDescriptorList(string strInput)
        {
            return this.GetConversionSentenceDescriptorList(strInput, false);
        }
        /// <summary>
        /// Differs from the reverse variant only in the request kind, the absence of NOPRUNING and
        /// the absence of the swap afterwards.
        /// </summary>
        private IList<SentenceDescriptor> GetConversionSentenceDescriptorList(string strInput, bool bestFirst)
        {
            string imeMode = "MSIME.Japan";
            FELANG_REQUEST request = FELANG_REQUEST.FELANG_REQ_CONV;
            FELANG_CMODE mode = FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | FELANG_CMODE.FELANG_CMODE_MERGECAND;
            if (bestFirst)
                mode |= FELANG_CMODE.FELANG_CMODE_BESTFIRST;
            return this.GetSentenceDescriptorList(imeMode, request, mode, strInput);
        }

        public SentenceDescriptor GetReconversionSentenceDescriptor(string strInput)
        {
            IList<SentenceDescriptor> sdList = this.GetReconversionSentenceDescriptorList(strInput, true);
            if (sdList != null && sdList.Count > 0)
                return sdList[0];
            return null;
        }

        public IList<SentenceDescriptor> GetReconversionSentenceDescriptorList(string strInput)
        {
            return this.GetReconversionSentenceDescriptorList(strInput, false);
        }
        /// <summary>
        /// Same as forward conversion except that the request is FELANG_REQ_RECONV.
        /// </summary>
        private IList<SentenceDescriptor> GetReconversionSentenceDescriptorList(string strInput, bool bestFirst)
        {
            string imeMode = "MSIME.Japan";
            FELANG_REQUEST request = FELANG_REQUEST.FELANG_REQ_RECONV;
            FELANG_CMODE mode = FELANG_CMODE.FELANG_CMODE_FULLWIDTHOUT | FELANG_CMODE.FELANG_CMODE_MERGECAND;
            if (bestFirst)
                mode |= FELANG_CMODE.FELANG_CMODE_BESTFIRST;
            return this.GetSentenceDescriptorList(imeMode, request, mode, strInput);
        }


        /// <summary>
        /// Builds one SentenceDescriptor per engine result and one WordDescriptor per word entry in
        /// it. Returns an empty list, not null, when the engine can't be created or yields nothing.
        /// </summary>
        public IList<SentenceDescriptor> GetSentenceDescriptorList(string imeMode, FELANG_REQUEST request, FELANG_CMODE mode, string strInput)
        {
            List<SentenceDescriptor> sdList = new List<SentenceDescriptor>();
            IFELanguage instance = this.CreateIFELan(imeMode);
            if (instance != null)
            {
            	try
            	{
	                IntPtr ptr;
	                instance.Open();
	                int hr = instance.GetJMorphResult((int)request, (int)mode, strInput.Length, Marshal.StringToBSTR(strInput), IntPtr.Zero, out ptr);
	                while (hr == 0)
	                {
	                    // The strings, word entries and input positions are all copied out of the
	                    // native block before it is freed below, so later steps use only managed
	                    // copies.
	                    MORRSLT moRsl = (MORRSLT)Marshal.PtrToStructure(ptr, typeof(MORRSLT));
	                    string output = Marshal.PtrToStringAuto(moRsl.pwchOutput).Substring(0, moRsl.cchOutput);
	                    // The reading's pointer and length come from the union field of the result
	                    // block.
	                    string reading = Marshal.PtrToStringAuto(moRsl.pUnionReadingString).Substring(0, moRsl.pUnionReadingStringLength);
	                    WDD[] wddlist = new WDD[moRsl.cWDD];
	                    int size = Marshal.SizeOf(typeof(WDD));
	                    for (int i = 0; i < moRsl.cWDD; i++)
	                    {
	                        // Word entries lie back to back, so entry i starts i times the
	                        // marshalled WDD size past pWDD; 64-bit arithmetic keeps the address
	                        // whole on either pointer size.
	                        IntPtr p = new IntPtr(((IntPtr)moRsl.pWDD).ToInt64() + (i * size));
	                        wddlist[i] = (WDD)Marshal.PtrToStructure(p, typeof(WDD));
	                    }

	                    //get the word-level input string mappings
	                    short[] pos = new short[reading.Length];
	                    for (int i = 0; i < reading.Length; i++)
	                    {
	                        // pchInputPos holds one 16-bit index into strInput per reading
	                        // character; -1 marks a character that starts no new input segment.
	                        pos[i] = Marshal.ReadInt16(moRsl.pchInputPos, i * 2);
	                    }
	                    string[] inputStringList = new string[reading.Length];
	                    int start = 0;
	                    // Each reading position with an index other than -1 closes the segment
	                    // begun at start. Example: input length 4, pos {0, 2, -1}. At i=1, entry 0
	                    // gets input[0..2); i=2 is skipped; after the loop, entry 1 gets input
	                    // from 2 to the end, and entry 2 stays null.
	                    for (int i = 1; i < inputStringList.Length; i++)
	                    {
	                        if (pos[i] != -1)
	                        {
	                            int index = pos[start];
	                            int length = pos[i] - index;
	                            inputStringList[start] = strInput.Substring(index, length);
	                            start = i;
	                        }
	                    }
	                    // The last open segment runs to the end of the input.
	                    inputStringList[start] = strInput.Substring(pos[start]);
	                    Marshal.FreeCoTaskMem(ptr);

	                    SentenceDescriptor sd = new SentenceDescriptor();
	                    sd.OutputString = output;
	                    sd.ReadingString = reading;
	                    sd.InputString = strInput;
	                    foreach (WDD wdd in wddlist)
	                    {
	                        // Display position and length slice the sentence output; read position
	                        // and length slice the reading and also choose which input segments
	                        // belong to the word.
	                        string wddOutput = output.Substring(wdd.wDispPos, wdd.cchDisp);
	                        string wddReading = reading.Substring(wdd.wReadPos, wdd.cchRead);
	                        StringBuilder sb = new StringBuilder();
	                        // Concatenates the input segments across the word's reading span; null
	                        // entries add nothing. In the example above, a word covering reading
	                        // positions 1 and 2 gets input[2..4).
	                        for (int i = 0; i < wdd.cchRead; i++)
	                            sb.Append(inputStringList[wdd.wReadPos + i]);
	                        WordDescriptor wd = new WordDescriptor();
	                        wd.OutputString = wddOutput;
	                        wd.ReadingString = wddReading;
	                        wd.InputString = sb.ToString();
	                        sd.Words.Add(wd);
	                    }
	                    sdList.Add(sd);

	                    ptr = IntPtr.Zero;
	                    // Fetches the next result for the same input; any nonzero HRESULT ends the
	                    // loop.
	                    hr = instance.GetJMorphResult((int)request, (int)mode, 0, IntPtr.Zero, IntPtr.Zero, out ptr);
	                }
	                instance.Close();
            	}
            	finally
            	{
            		Marshal.ReleaseComObject(instance);
            	}
            }
            return sdList;
        }
    }
}
