/*
 * Draws anti-aliased lines into a Texture2D in the manner of Wu's line algorithm. DrawLine walks
 * along the line's major axis and, at each step, writes the two pixels straddling the ideal line
 * through DrawPixel, whose alpha carries that pixel's share of coverage. Pixels are written only
 * with SetPixel, so the texture shows them once the caller applies it.
 */
using UnityEngine;

/// <summary>
/// GUITools use for dynamically drawing on the screen and shapes over it.
/// </summary>
static public class GUITools
{
	public static void DrawPixel(Texture2D texture,  int x, int y, Color color, bool steep, float c)
	{
		if (steep)
			Utility.SwapValues(ref x, ref y);
		texture.SetPixel(x, y, new Color(color.r, color.g, color.b, color.a * c));
	}
	
	public static void DrawLine(Texture2D texture, Vector2 p1, Vector2 p2, Color color)
	{
		var x1 = p1.x;
		var x2 = p2.x;
		var y1 = p1.y;
		var y2 = p2.y;
		
		var steep = Mathf.Abs(y2 - y1) > Mathf.Abs(x2 - x1);
		// For a mostly vertical line the axes are swapped so the loop advances one step per row,
		// and DrawPixel swaps them back. For example, (0,0) to (2,10) becomes x running 0..10 with
		// a gradient of 0.2.
		if (steep) {
			x1 = p1.y;
			y1 = p1.x;
			x2 = p2.y;
			y2 = p2.x;
		}
		
		if (x1 > x2) {
			Utility.SwapValues(ref x1, ref x2);
			Utility.SwapValues(ref y1, ref y2);
		}
		
		var dx = x2 - x1;
		var dy = y2 - y1;
		var gradient = 1f * dy / dx;

		var xend = Mathf.Round(x1);
		var yend = y1 + gradient * (xend - x1);
		var xgap = MathUtility.RFractPart(x1 + 0.5f);
		var xpxl1 = xend;
		var ypxl1 = Mathf.Floor(yend);
		
		DrawPixel(texture, (int)xpxl1, (int)ypxl1, color, steep, MathUtility.RFractPart(yend) * xgap);
		DrawPixel(texture, (int)xpxl1, (int)ypxl1 + 1, color, steep, MathUtility.FractPart(yend) * xgap);
		
		xend = Mathf.Round(x2);
		yend = y2 + gradient * (xend - x2);
		xgap = MathUtility.FractPart(x2 + 0.5f);
		var xpxl2 = xend;
		var ypxl2 = Mathf.Floor(yend);
		DrawPixel(texture, (int)xpxl2, (int)ypxl2, color, steep, MathUtility.RFractPart(yend) * xgap);
		DrawPixel(texture, (int)xpxl2, (int)ypxl2 + 1, color, steep, MathUtility.FractPart(yend) * xgap);
		
		var intery = y1 + gradient * (xpxl1 + 1 - x1);
		
		for (var x = xpxl1 + 1; x < xpxl2; x++)
		{
			DrawPixel(texture, (int)x, (int)Mathf.Floor(intery), color, steep, MathUtility.RFractPart(intery));
			DrawPixel(texture, (int)x, (int)Mathf.Floor(intery) + 1, color, steep, MathUtility.FractPart(intery));
			intery += gradient;
		}
	}
}
