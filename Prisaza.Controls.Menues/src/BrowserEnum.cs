/*
 * Names three browser levels; Null is zero, so an unset field reads as Null.
 */
namespace Prisaza.Controls.Menues
{
	public enum BrowserEnum
	{
		Null = 0,
		Uplevel = 1,
		Downlevel = 2
	}
}
