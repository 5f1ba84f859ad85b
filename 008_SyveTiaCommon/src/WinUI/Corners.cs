using System;

namespace SyveTia.Common.WinUI
{
	/// <summary>
	/// Which corners of a gradient panel are rounded; Top, Bottom, Left and Right each name the
	/// two corners of that side.
	/// </summary>
	[Flags]
	public enum Corners
	{
		None = 0,
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 4,
		BottomRight = 8,
		Top = TopLeft | TopRight,
		Bottom = BottomLeft | BottomRight,
		Left = TopLeft | BottomLeft,
		Right = TopRight | BottomRight,
		All = TopLeft | TopRight | BottomLeft | BottomRight
	}

	/// <summary>
	/// How a gradient panel blends its colours; the Bump styles run to the middle and back.
	/// </summary>
	public enum GradientStyle
	{
		None,
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		HorizontalBump,
		VerticalBump
	}
}
