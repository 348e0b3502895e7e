/// <summary>
/// Button-grid sizes for the front end: 15 buttons, 5 columns, at least 3 rows.
/// </summary>
public static class Consts
{
	public const int CountButtonsInFrontend = 15;
	public const int CountButtonColumnsInFrontend = 5;
	public const int CountButtonMinRowsInFrontend = 3;
}
