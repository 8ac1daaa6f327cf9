/*
 * Scales fractions of the screen to pixels. On an 800x600 screen, (0.5,0.25,0.5,0.5) becomes
 * (400,150,400,300).
 */
using UnityEngine;

public static class ScreenHelper {
	
	public static Rect screenRect(float tx, float ty, float tw, float th)
	{
		float rx = tx * Screen.width;
		float ry = ty * Screen.height;
		
		float rw = tw * Screen.width;
		float rh = th * Screen.height;
		
		return new Rect(rx,ry,rw,rh);
	}
}
