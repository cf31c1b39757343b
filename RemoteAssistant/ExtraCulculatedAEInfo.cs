/*
 * Defines named single-bit UInt32 masks for an extra calculated AE info value. Because every
 * constant sets a different bit, several can be combined with bitwise OR, and each can be tested
 * with a bitwise AND against the value.
 */
using System;

namespace RemoteAssistant {
    /// <summary>
    /// Being static with only const members, the class is never instantiated, and its values are
    /// compiled into the code that uses them.
    /// </summary>
    internal static class ExtraCulculatedAEInfo {
        /// <summary>
        /// For example, a value of 0x0000000A has TvOutOfLinkedRange and AELock set, since 0x2 |
        /// 0x8 = 0xA.
        /// </summary>
        public const UInt32   TvOutOfLinkedRange                        = 0x00000002;
        public const UInt32   AvOutOfLinkedRange                        = 0x00000004;
        public const UInt32   AELock                                    = 0x00000008;
        public const UInt32   FlashRequest                              = 0x00000010;
        public const UInt32   ApertureOpened                            = 0x00000080;
        public const UInt32   TvNotChangeable                           = 0x00000100;
        public const UInt32   AvNotChangeable                           = 0x00000200;
        public const UInt32   ProgramShift                              = 0x00000400;
        public const UInt32   SvOutOfLinkedRange                        = 0x00000800;
        /// <summary>
        /// ApertureOperationFixed and ApertureOperationFixedDisabled are separate bits, so a value
        /// may carry both, and each must be tested on its own.
        /// </summary>
        public const UInt32   ApertureOperationFixed                    = 0x00001000;
        public const UInt32   ApertureOperationFixedDisabled            = 0x00002000;
        public const UInt32   AT3MovementDetectionFailed                = 0x00004000;
        public const UInt32   AT3ExposureTimeTooLong                    = 0x00008000;
    }
}
