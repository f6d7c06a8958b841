/*
 * Exchanges schema text, extra text and a one-int state through named file mappings, each named by
 * a fixed prefix plus an instance suffix. LoadSharedData reads the component-side mappings: the
 * component name with the schema length, then the schema, then the extra text. WriteSharedData
 * publishes the designer-side schema, its length and extra text. SaveState and LoadState pass a
 * ProcessCommand, and HasSharedState tests whether the component-name mapping exists. Every
 * mapping name is passed as a BSTR pointer that is freed right after the call using it.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace C1.Data.Design
{
    internal class SchemaProcess
    {
        /// <summary>
        /// Equals the 64 KB rounding step that WriteSharedData uses as a literal.
        /// </summary>
        internal const uint AllocationGranularity = 65536;
        /// <summary>
        /// Each prefix equals the literal in the matching Key method below. Those methods do not
        /// use these constants, so a rename must change both places.
        /// </summary>
        internal const string SchemaFromComponentPrefix = "C1DataSchemaDefDesignerSchemaFromComponent";

        internal const string ComponentNamePrefix = "C1DataSchemaDefDesignerComponentName";

        internal const string StatePrefix = "C1DataSchemaDefDesignerState";

        internal const string SchemaFromDesignerPrefix = "C1DataSchemaDefDesignerSchemaFromDesigner";

        internal const string SchemaFromDesignerLengthPrefix = "C1DataSchemaDefDesignerSchemaFromDesignerLength";

        internal const string ExtraInfoFromComponentPrefix = "C1DataSchemaDefDesignerSchemaExtraInformationFromComponent";

        internal const string ExtraInfoFromDesignerPrefix = "C1DataSchemaDefDesignerSchemaExtraInformationFromDesigner";

        internal const int MappingSize = 10384;


        private IntPtr _mapViewHandleFromC1DataSchemaDefDesignerComponentName = IntPtr.Zero;
        private IntPtr _mapViewHandleFromC1DataSchemaDefDesignerState = IntPtr.Zero;
        private IntPtr _mapViewHandleFromC1DataSchemaDefDesignerSchemaFromComponent = IntPtr.Zero;

        /// <summary>
        /// Appended to every mapping name, so each suffix gets its own set of mappings.
        /// </summary>
        private string _sharedMemIdentifier = "";
        #region Native methods
        // Windows' named file mappings can't be had here: the process-local stand-in in stubs/Kernel32 does their work.
        static IntPtr CreateFileMapping(uint hFile, uint lpFileMappingAttributes,
              uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, IntPtr lpName) =>
            Kernel32.CreateFileMapping(hFile, lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);

        static IntPtr OpenFileMapping(uint dwDesiredAccess, int bInheritHandle,
              IntPtr lpName) => Kernel32.OpenFileMapping(dwDesiredAccess, bInheritHandle, lpName);

        static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess,
           uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap) =>
            Kernel32.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);

        static int UnmapViewOfFile(IntPtr lpBaseAddress) => Kernel32.UnmapViewOfFile(lpBaseAddress);

        static int CloseHandle(IntPtr hObject) => Kernel32.CloseHandle(hObject);

        static IntPtr lstrcpyn(IntPtr lpString1, IntPtr lpString2, int count) => Kernel32.lstrcpyn(lpString1, lpString2, count);

        static IntPtr lstrcpy(IntPtr lpString1, IntPtr lpString2) => Kernel32.lstrcpy(lpString1, lpString2);
        #endregion

        /// <summary>
        /// SaveState stores the command as one int: Unset is 0 and the rest count up from it,
        /// Designing 1, NotRunning 2, Running 3, ActivateApp 4, Exit 5 and ExitSaved 6.
        /// </summary>
        internal enum ProcessCommand
        {
            Unset = 0,
            Designing,
            NotRunning,
            Running,
            // The commands the designer sends the host.
            ActivateApp,
            Exit,
            ExitSaved,
        }
        internal SchemaProcess()
        {
        }
        internal SchemaProcess(string instanceSuffix)
        {
            _sharedMemIdentifier = instanceSuffix;
        }
        /// <summary>
        /// Opens the component-name mapping read-only just to test that it exists, and closes the
        /// handle at once. The state and schema mappings are not checked.
        /// </summary>
        internal bool HasSharedState()
        {
            IntPtr strAddr = Marshal.StringToBSTR(ComponentNameKey());
            IntPtr hFileMap = OpenFileMapping(0x0004, 0, strAddr);//FILE_MAP_READ
            Marshal.FreeBSTR(strAddr);
            if (hFileMap != IntPtr.Zero)
            {
                CloseHandle(hFileMap);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Passes hFile 0xFFFFFFFF (-1), the Win32 value for a mapping without a file behind it,
        /// and a 64-byte size. The command is written as the first int of the view.
        /// </summary>
        internal void SaveState(SchemaProcess.ProcessCommand command)
        {
            IntPtr strAddr = Marshal.StringToBSTR(StateKey());
            IntPtr hMapFile = CreateFileMapping(unchecked((uint)(-1)), 0, 4,//PAGE_READWRITE
                0, 64, strAddr);
            Marshal.FreeBSTR(strAddr);
            IntPtr pView = MapViewOfFile(hMapFile, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
            int[] ints = { (int)command };
            Marshal.Copy(ints, 0, pView, 1);
            UnmapViewOfFile(pView);
        }

        /// <summary>
        /// Returns NotRunning when the state mapping cannot be opened. Otherwise it returns the
        /// first int cast to ProcessCommand with no range check, so a number outside 0 to 6 comes
        /// back as an unnamed enum value.
        /// </summary>
        internal SchemaProcess.ProcessCommand LoadState()
        {
            IntPtr strAddr = Marshal.StringToBSTR(StateKey());
            IntPtr hFileMap = OpenFileMapping(0xF001F, 0, strAddr);//FILE_MAP_ALL_ACCESS
            Marshal.FreeBSTR(strAddr);
            if (hFileMap == IntPtr.Zero)
                return ProcessCommand.NotRunning;
            IntPtr pView = MapViewOfFile(hFileMap, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
            int[] ints;
            ints = new int[1];
            Marshal.Copy(pView, ints, 0, 1);
            UnmapViewOfFile(pView);
            CloseHandle(hFileMap);
            return (ProcessCommand)ints[0];
        }
        /// <summary>
        /// The component-name mapping holds "name/length" as a null-terminated UTF-16 string. For
        /// example, "schemaDef1/1200" gives componentName "schemaDef1" and schemaLen 1200, and a
        /// non-numeric length part throws FormatException. With no mapping or a length of 0, schema
        /// stays null. extraInfo is assigned only when its mapping opens and maps; otherwise it
        /// keeps the caller's value.
        /// </summary>
        internal void LoadSharedData(ref string componentName, ref string schema, ref string extraInfo)
        {
            componentName = "";
            schema = null;
            int schemaLen = 0;
            IntPtr str = Marshal.StringToBSTR(ComponentNameKey());
            IntPtr hFileMap = OpenFileMapping(0xF001F, 0, str);//FILE_MAP_ALL_ACCESS
            Marshal.FreeBSTR(str);
            if (hFileMap != IntPtr.Zero)
            {
                IntPtr pView = MapViewOfFile(hFileMap, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
                if (pView != IntPtr.Zero)
                {
                    string s = Marshal.PtrToStringUni(pView);
                    string[] sa = s.Split('/');
                    if (sa.Length >= 1)
                    {
                        componentName = sa[0];
                    }
                    if (sa.Length >= 2)
                    {
                        schemaLen = Convert.ToInt32(sa[1], CultureInfo.InvariantCulture);
                    }
                    UnmapViewOfFile(pView);
                }
                CloseHandle(hFileMap);
            }
            if (schemaLen != 0)
            {
                str = Marshal.StringToBSTR(SchemaFromComponentKey());
                hFileMap = OpenFileMapping(0xF001F, 0, str);//FILE_MAP_ALL_ACCESS
                Marshal.FreeBSTR(str);
                if (hFileMap != IntPtr.Zero)
                {
                    IntPtr pView = MapViewOfFile(hFileMap, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
                    if (pView != IntPtr.Zero)
                    {
                        // Reads exactly schemaLen UTF-16 characters, so the schema text need not
                        // end with a null.
                        schema = Marshal.PtrToStringUni(pView, schemaLen);
                        UnmapViewOfFile(pView);
                    }
                    CloseHandle(hFileMap);
                }
            }
            str = Marshal.StringToBSTR(ExtraInfoFromComponentKey());
            hFileMap = OpenFileMapping(0xF001F, 0, str);//FILE_MAP_ALL_ACCESS
            Marshal.FreeBSTR(str);
            if (hFileMap != IntPtr.Zero)
            {
                IntPtr pView = MapViewOfFile(hFileMap, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
                if (pView != IntPtr.Zero)
                {
                    extraInfo = Marshal.PtrToStringUni(pView);
                    UnmapViewOfFile(pView);
                }
                CloseHandle(hFileMap);
            }
        }
        /// <summary>
        /// The size is the schema's UTF-16 byte count plus the terminator, rounded up to the next
        /// 64 KB step and always at least one full step above it. A 100-character schema needs 202
        /// bytes and gets 65536; a 32767-character schema needs exactly 65536 bytes and gets
        /// 131072.
        /// </summary>
        internal void WriteSharedData(string schema, string extraInfo)
        {
            uint size = (uint)(2 * (schema.Length + 1));
            size = size / 65536 * 65536 + 65536;
            // The size is part of the schema mapping's name, so a reader must know it to open the
            // mapping. The character count itself goes to the separate 64-byte length mapping.
            IntPtr str = Marshal.StringToBSTR(SchemaFromDesignerKey() + size.ToString(CultureInfo.InvariantCulture));
            IntPtr hMapFile = CreateFileMapping(unchecked((uint)(-1)), 0, 4, 0, size,//PAGE_READWRITE
                str);
            Marshal.FreeBSTR(str);
            IntPtr pView = MapViewOfFile(hMapFile, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
            IntPtr strXml = Marshal.StringToBSTR(schema);
            // The count of Length + 1 leaves room for the terminator within the 2 * (Length + 1)
            // bytes the size already covers.
            lstrcpyn(pView, strXml, schema.Length + 1);
            Marshal.FreeBSTR(strXml);
            UnmapViewOfFile(pView);

            str = Marshal.StringToBSTR(SchemaFromDesignerLengthKey());
            hMapFile = CreateFileMapping(unchecked((uint)(-1)), 0, 4,//PAGE_READWRITE
                0, 64, str);
            Marshal.FreeBSTR(str);
            pView = MapViewOfFile(hMapFile, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
            // Stores the character count, not the byte size, as the first int of the length
            // mapping.
            int[] ints = { schema.Length };
            Marshal.Copy(ints, 0, pView, 1);
            UnmapViewOfFile(pView);

            str = Marshal.StringToBSTR(ExtraInfoFromDesignerKey());
            // Reuses the size derived from the schema; lstrcpyn copies at most size / 2 - 1
            // characters and the terminator.
            hMapFile = CreateFileMapping(unchecked((uint)(-1)), 0, 4, 0, size,//PAGE_READWRITE
                str);
            Marshal.FreeBSTR(str);
            pView = MapViewOfFile(hMapFile, 0xF001F, 0, 0, 0);//FILE_MAP_ALL_ACCESS
            strXml = Marshal.StringToBSTR(extraInfo);
            lstrcpyn(pView, strXml, (int)(size / 2));
            Marshal.FreeBSTR(strXml);
            UnmapViewOfFile(pView);
        }

        #region Identifiers
        internal string SchemaFromComponentKey()
        {
            return "C1DataSchemaDefDesignerSchemaFromComponent" + _sharedMemIdentifier;
        }

        internal string ComponentNameKey()
        {
            return "C1DataSchemaDefDesignerComponentName" + _sharedMemIdentifier;
        }

        internal string StateKey()
        {
            return "C1DataSchemaDefDesignerState" + _sharedMemIdentifier;
        }

        internal string SchemaFromDesignerKey()
        {
            return "C1DataSchemaDefDesignerSchemaFromDesigner" + _sharedMemIdentifier;
        }

        internal string SchemaFromDesignerLengthKey()
        {
            return "C1DataSchemaDefDesignerSchemaFromDesignerLength" + _sharedMemIdentifier;
        }

        internal string ExtraInfoFromComponentKey()
        {
            return "C1DataSchemaDefDesignerSchemaExtraInformationFromComponent" + _sharedMemIdentifier;
        }

        internal string ExtraInfoFromDesignerKey()
        {
            return "C1DataSchemaDefDesignerSchemaExtraInformationFromDesigner" + _sharedMemIdentifier;
        }

        internal string GetInstanceSuffix()
        {
            return _sharedMemIdentifier;
        }
        #endregion

    }
}
