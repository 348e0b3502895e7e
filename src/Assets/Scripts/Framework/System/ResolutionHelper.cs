/*
 * Sets the screen to Util.GetDefaultRes, truncated to whole pixels, windowed or full screen, then
 * calls each OnResolutionChanged subscriber; ClearInvocationList removes them all.
 */
using UnityEngine;

public static class ResolutionHelper
{
	public delegate void OnResolutionChangedDelegate();

	public static event OnResolutionChangedDelegate OnResolutionChanged;

	public static void ChangeResolution(bool fullScreen)
	{
		Vector2 res = Util.GetDefaultRes();
		Screen.SetResolution((int)res.x, (int)res.y, fullScreen);
		if (OnResolutionChanged != null)
		{
			OnResolutionChanged();
		}
	}

	public static void ClearInvocationList()
	{
		OnResolutionChanged = null;
	}
}
