using UnityEngine;

/// <summary>
/// Values shared between components.
/// </summary>
public static class Globals
{
	// The colour last picked on the palette: ColorPaletteItem writes it, SelectedColorInfo shows it.
	public static Color	SelectedPaletteColor;
}
