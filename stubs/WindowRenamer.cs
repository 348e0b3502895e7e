// Stand-in for the native window renamer: the stand-in engine has no native window to rename.
public static class WindowRenamer
{
	public static void Init()
	{
	}
}
