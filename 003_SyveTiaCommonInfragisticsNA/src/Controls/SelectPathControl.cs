/*
 * Declares the handler signature for selected-path change notifications and a flags enum of drop
 * positions relative to a tree node.
 */
using System;


namespace SyveTia.Common.InfragisticsNA.Controls
{
    public delegate void SelectedPathChangedEventHandler(object sender, SelectedPathChangedEventArgs args);
}


namespace SyveTia.Common.InfragisticsNA.UltraWinTree
{
    [Flags]
    public enum DropLinePositionEnum
    {
        None = 0x000,
        OnNode = 0x0001,
        AboveNode = 0x0002,
        BelowNode = 0x0004,
        /// <summary>
        /// All combines the three bits (1|2|4 = 7); the names below are aliases for those same
        /// values.
        /// </summary>
        All = OnNode | AboveNode | BelowNode,
        On = OnNode,
        Above = AboveNode,
        Before = AboveNode,
        Below = BelowNode,
        After = BelowNode
    }
}
