/*
 * Brings an angle into the range -360 to 360 by whole turns, then clamps it to min..max; for
 * example, 725 becomes 365 and then 5.
 */
using UnityEngine;

public static class Helper {
	public static float ClampAngle(float angle, float min, float max)
	{
		
		while(angle < -360 || angle > 360)
		{
			if(angle < -360 ) angle += 360;
			if(angle > 360 ) angle -=360;
		}
		return Mathf.Clamp(angle, min, max);
	}
}
