/*
 * Passes a schema, a component name and extra text between two sides through named memory
 * mappings, each named with a fixed key plus an instance suffix. Register writes the component
 * side's three mappings and keeps two of the handles open until Release. IsComponentRegistered
 * checks whether the name mapping exists. ReadState and WriteState share a single integer state,
 * and ReadSchema reads the designer side's length, schema and extra text. Both sides must use the
 * same suffix, which Register replaces with a tick count.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace C1.Data.Design
{
	internal class RemotingSession
	{
        /// <summary>
        /// Stored as its int value in the state mapping; ReadState also reports Absent when no
        /// state mapping exists.
        /// </summary>
        internal enum RemotingState
        {
            Unset, Requested, Absent, Ready
        }
        /// <summary>
        /// The same value that ReadSchema uses to round the size of the schema mapping.
        /// </summary>
        internal const uint MappingGranularity = 65536;
        internal const string SchemaFromComponentKey = "C1DataSchemaDefDesignerSchemaFromComponent";
        internal const string ComponentNameKey = "C1DataSchemaDefDesignerComponentName";
        internal const string StateKey = "C1DataSchemaDefDesignerState";
        internal const string SchemaFromDesignerKey = "C1DataSchemaDefDesignerSchemaFromDesigner";
        internal const string SchemaFromDesignerLengthKey = "C1DataSchemaDefDesignerSchemaFromDesignerLength";
        internal const string SchemaExtraFromComponentKey = "C1DataSchemaDefDesignerSchemaExtraInformationFromComponent";
        internal const string SchemaExtraFromDesignerKey = "C1DataSchemaDefDesignerSchemaExtraInformationFromDesigner";
        /// <summary>
        /// Byte size of the extra-information mapping; half of it is the character limit for the
        /// copied text.
        /// </summary>
        internal const int ExtraInfoMappingSize = 10384;

        // Windows' named file mappings can't be had here: the process-local stand-in in stubs/Kernel32 does their work.
        private static IntPtr CreateFileMapping(uint hFile, uint lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, IntPtr lpName) =>
            Kernel32.CreateFileMapping(hFile, lpAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);

        private static IntPtr OpenFileMapping(uint dwDesiredAccess, int bInheritHandle, IntPtr lpName) => Kernel32.OpenFileMapping(dwDesiredAccess, bInheritHandle, lpName);

        private static IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap) =>
            Kernel32.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);

        private static int UnmapViewOfFile(IntPtr lpBaseAddress) => Kernel32.UnmapViewOfFile(lpBaseAddress);

        private static int CloseHandle(IntPtr hObject) => Kernel32.CloseHandle(hObject);

        private static IntPtr lstrcpyn(IntPtr lpString1, IntPtr lpString2, int iMaxLength) => Kernel32.lstrcpyn(lpString1, lpString2, iMaxLength);

        private static IntPtr lstrcpy(IntPtr lpString1, IntPtr lpString2) => Kernel32.lstrcpy(lpString1, lpString2);

        private IntPtr _schemaFromComponentMapping = IntPtr.Zero;
        private IntPtr _componentNameMapping = IntPtr.Zero;
        private IntPtr _extraInfoMapping = IntPtr.Zero;
        /// <summary>
        /// Appended to every mapping name; it stays empty unless set by the constructor or replaced
        /// by Register.
        /// </summary>
        private string _instanceSuffix = "";

        internal RemotingSession() {}

        internal RemotingSession(string instanceSuffix)
        {
            _instanceSuffix = instanceSuffix;
        }

        /// <summary>
        /// A zero handle is taken to mean that no component-name mapping exists under the current
        /// suffix; otherwise the handle is closed at once, because only its existence matters.
        /// </summary>
        internal bool IsComponentRegistered()
        {
            IntPtr name;
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(ComponentNamePrefix());
            IntPtr mapping = OpenFileMapping(4, 0, name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            if (mapping != IntPtr.Zero)
            {
                CloseHandle(mapping);
                return true;
            }
            return false;
        }

        internal void WriteState(RemotingState state)
        {
            IntPtr name;
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(StatePrefix());
            IntPtr mapping = CreateFileMapping(uint.MaxValue, 0, 4, 0, 0x40, name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            IntPtr view = MapViewOfFile(mapping, 983071, 0, 0, 0);
            int[] buffer;
            // The state is written as one int at the start of the view.
            buffer = new int[] { (int)state };
            System.Runtime.InteropServices.Marshal.Copy(buffer, 0, view, 1);
            UnmapViewOfFile(view);
        }

        internal RemotingState ReadState()
        {
            IntPtr name;
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(StatePrefix());
            IntPtr mapping = OpenFileMapping(983071, 0, name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            // A missing mapping reads as Absent rather than Unset.
            if (mapping == IntPtr.Zero)
                return RemotingState.Absent;
            IntPtr view = MapViewOfFile(mapping, 983071, 0, 0, 0);
            int[] buffer;
            buffer = new int[1];
            System.Runtime.InteropServices.Marshal.Copy(view, buffer, 0, 1);
            UnmapViewOfFile(view);
            CloseHandle(mapping);
            return (RemotingState)buffer[0];
        }

        internal string ReadSchema(ref string extraInformation)
        {
            string schema = "";
            int length = 0;
            IntPtr name;
            // The schema length, in characters, comes from a separate mapping; a zero length or a
            // missing mapping leaves the schema empty.
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(SchemaFromDesignerLengthPrefix());
            IntPtr mapping = OpenFileMapping(983071, 0, name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            if (mapping != IntPtr.Zero)
            {
                IntPtr lengthView = MapViewOfFile(mapping, 983071, 0, 0, 0);
                if (lengthView != IntPtr.Zero)
                {
                    int[] buffer;
                    buffer = new int[1];
                    System.Runtime.InteropServices.Marshal.Copy(lengthView, buffer, 0, 1);
                    length = buffer[0];
                    UnmapViewOfFile(lengthView);
                }
                CloseHandle(mapping);
            }
            if (length != 0)
            {
                // The schema mapping name carries its byte size, rounded up past the next 65536
                // boundary. Example: length 1000 gives 2002 bytes and size 65536; length 40000
                // gives 80002 and 131072; length 32767 gives exactly 65536 bytes and still 131072.
                uint size = (uint)(2 * (length + 1));
                size = (size / 65536 * 65536) + 65536;
                name = System.Runtime.InteropServices.Marshal.StringToBSTR(SchemaFromDesignerPrefix() + size.ToString(CultureInfo.InvariantCulture));
                mapping = OpenFileMapping(983071, 0, name);
                System.Runtime.InteropServices.Marshal.FreeBSTR(name);
                if (mapping != IntPtr.Zero)
                {
                    IntPtr schemaView = MapViewOfFile(mapping, 983071, 0, 0, 0);
                    if (schemaView != IntPtr.Zero)
                    {
                        // Exactly length characters are read, so the schema mapping needs no
                        // terminator.
                        schema = System.Runtime.InteropServices.Marshal.PtrToStringUni(schemaView, length);
                        UnmapViewOfFile(schemaView);
                    }
                    CloseHandle(mapping);
                }
            }
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(this.SchemaExtraFromDesignerPrefix());
            mapping = OpenFileMapping(983071, 0, name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            if (mapping != IntPtr.Zero)
            {
                IntPtr extraView = MapViewOfFile(mapping, 983071, 0, 0, 0);
                if (extraView != IntPtr.Zero)
                {
                    // extraInformation is overwritten only when both the mapping and the view
                    // exist; otherwise the caller's value stays. The text is read up to its first
                    // null character.
                    extraInformation = System.Runtime.InteropServices.Marshal.PtrToStringUni(extraView);
                    UnmapViewOfFile(extraView);
                }
                CloseHandle(mapping);
            }
            return schema;
        }

        /// <summary>
        /// Returns false without writing when a component is already registered under the current
        /// suffix. Otherwise it switches the suffix to the current tick count, so every later name
        /// uses the new suffix, including the names the reader must open.
        /// </summary>
        internal bool Register(string componentName, string schema, string extraInformation)
        {
            if (schema == null)
                schema = "";
            if (this.IsComponentRegistered())
                return false;
            _instanceSuffix = System.DateTime.Now.Ticks.ToString();
            IntPtr name;
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(SchemaFromComponentPrefix());
            // Sized for the schema's UTF-16 characters plus a terminator; for example, a
            // 1200-character schema needs 2402 bytes.
            _schemaFromComponentMapping = CreateFileMapping(
                uint.MaxValue,
                0,
                4,
                0,
                (uint)(2 * (schema.Length + 1)),
                name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            IntPtr view = MapViewOfFile(_schemaFromComponentMapping, 983071, 0, 0, 0);
            IntPtr schemaText = System.Runtime.InteropServices.Marshal.StringToBSTR(schema);
			// Copies schema.Length + 1 characters so that the terminator lands inside the mapping.
			lstrcpyn(view, schemaText, schema.Length + 1);
            System.Runtime.InteropServices.Marshal.FreeBSTR(schemaText);
            UnmapViewOfFile(view);
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(this.ComponentNamePrefix());
            // The 64 extra characters leave room for the slash and the length digits. Example:
            // component c1SchemaDef1 with a 1200-character schema stores c1SchemaDef1/1200 in a
            // 152-byte mapping.
            _componentNameMapping = CreateFileMapping(
                uint.MaxValue,
                0,
                4,
                0,
                (uint)(2 * (componentName.Length + 64)),
                name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            view = MapViewOfFile(_componentNameMapping, 983071, 0, 0, 0);
            string nameAndLength = componentName + "/" + schema.Length.ToString(CultureInfo.InvariantCulture);
            IntPtr nameAndLengthText = System.Runtime.InteropServices.Marshal.StringToBSTR(nameAndLength);
			lstrcpyn(view, nameAndLengthText, nameAndLength.Length + 1);
            System.Runtime.InteropServices.Marshal.FreeBSTR(nameAndLengthText);
            UnmapViewOfFile(view);
            name = System.Runtime.InteropServices.Marshal.StringToBSTR(this.SchemaExtraFromComponentPrefix());
            _extraInfoMapping = CreateFileMapping(
                uint.MaxValue,
                0,
                4,
                0,
                10384,
                name);
            System.Runtime.InteropServices.Marshal.FreeBSTR(name);
            view = MapViewOfFile(_extraInfoMapping, 983071, 0, 0, 0);
            IntPtr extraText = System.Runtime.InteropServices.Marshal.StringToBSTR(extraInformation);
            // The copy limit of 5192 characters, half of the 10384-byte mapping, keeps the text
            // within the mapping.
            lstrcpyn(view, extraText, ExtraInfoMappingSize / 2);
            System.Runtime.InteropServices.Marshal.FreeBSTR(extraText);
            UnmapViewOfFile(view);
            return true;
        }

        /// <summary>
        /// Closes the schema and component-name handles kept by Register and zeroes their fields,
        /// so a repeated call skips them.
        /// </summary>
        internal void Release()
        {
            if (_schemaFromComponentMapping != IntPtr.Zero)
                CloseHandle(_schemaFromComponentMapping);
            _schemaFromComponentMapping = IntPtr.Zero;
            if (_componentNameMapping != IntPtr.Zero)
                CloseHandle(_componentNameMapping);
            _componentNameMapping = IntPtr.Zero;
        }

        /// <summary>
        /// Each prefix method joins its key with _instanceSuffix; the literals repeat the key
        /// constants above.
        /// </summary>
        internal string SchemaFromComponentPrefix() { return "C1DataSchemaDefDesignerSchemaFromComponent" + _instanceSuffix; }

        internal string ComponentNamePrefix() { return "C1DataSchemaDefDesignerComponentName" + _instanceSuffix; }

        internal string StatePrefix() { return "C1DataSchemaDefDesignerState" + _instanceSuffix; }

        internal string SchemaFromDesignerPrefix() { return "C1DataSchemaDefDesignerSchemaFromDesigner" + _instanceSuffix; }

        internal string SchemaFromDesignerLengthPrefix() { return "C1DataSchemaDefDesignerSchemaFromDesignerLength" + _instanceSuffix; }

        internal string SchemaExtraFromComponentPrefix() { return "C1DataSchemaDefDesignerSchemaExtraInformationFromComponent" + _instanceSuffix; }

        internal string SchemaExtraFromDesignerPrefix() { return "C1DataSchemaDefDesignerSchemaExtraInformationFromDesigner" + _instanceSuffix; }

        internal string GetInstanceSuffix() { return _instanceSuffix; }
    }
}
