using System;
using System.Management;
using Infragistics.Win.UltraWinTree;

namespace SyveTia.Common.InfragisticsNA.Controls
{
    /// <summary>
    /// The values mirror the DriveType codes 0 to 6 that WMI reports for Win32_LogicalDisk, so
    /// renumbering breaks that mapping.
    /// </summary>
    public enum DriveType
    {
        Unknown = 0, // Drive Type is unknown
        NoRootDirectory = 1, // Drive has no root directory
        RemoveableDisk = 2, // Drive is removable
        LocalDisk = 3, // Disk drives which are fixed in the computer
        NetworkDisk = 4, // Network mapped drives
        CompactDisk = 5, // CD ROM drives
        RamDisk = 6 // RAM Drives
    }
}
