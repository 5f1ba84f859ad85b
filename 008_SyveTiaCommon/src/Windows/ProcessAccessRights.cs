using System;

namespace SyveTia.Common.Windows {
    /// <summary>
    /// Flags lets these rights be OR-ed into one access mask for a native process-open call.
    /// </summary>
    [Flags]
    internal enum ProcessAccessRights {
            /// <summary>
            /// Required to duplicate a handle using DuplicateHandle.
            /// </summary>
            PROCESS_DUP_HANDLE = 0x40,
    }
}
