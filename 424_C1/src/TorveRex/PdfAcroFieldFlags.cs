using System;

namespace C1.TorveRex
{
    /// <summary>
    /// Options for acrofield
    /// </summary>
    [Flags]
    internal enum PdfAcrofieldFlags
    {
        /// <summary>
        /// Bits 1 to 3 are common to all fields; the rest are read according to the field type, so
        /// different names can share a value.
        /// </summary>
        None = 0x0,
        ReadOnly = 0x1,
        Required = 0x2,
        NoExport = 0x4,
        
        Multiline = 4096,
        Password = 8192,
        
        NoToggleToOff = 16384,
        Radio = 32768,
        PushButton = 65536,// 0x10000
      
        Combo = 131072,// 0x20000
        Edit = 262144,// 0x40000
        
        /// <summary>
        /// Sort shares its bit value with DoNotSpellCheck's meaning on other field types only by
        /// type context; combine flags only with the field's type.
        /// </summary>
        Sort = 524288,
        
        FileSelect = 1048576,// 0x100000
        Multiselect = 2097152,// 0x200000
        
        DoNotSpellCheck = 4194304,// 0x400000
        DoNotScroll = 8388608,// 0x800000
        
        Comb = 16777216,// 0x1000000

        /// <summary>
        /// Radio without unison
        /// </summary>
        RadioSinUnison = 33554432,// 0x2000000
        
        CommitOnSelChange = 67108864,
        RichText = 134217728,
    }
}
