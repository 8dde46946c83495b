/*
 * An OnGUI label whose text may carry #RRGGBBAA colour codes. Drawn plain: the codes are taken out
 * and the rest of the text is drawn with GUI.Label in the given rect.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class FancyLabelClass
{
	private static readonly Regex colorCode = new Regex("#[0-9A-Fa-f]{8}");

	public static void FancyLabel(Rect rect, string text, Font normalFont, Font boldFont, Font italicFont, TextAlignment alignment)
	{
		GUI.Label(rect, colorCode.Replace(text, ""));
	}
}
