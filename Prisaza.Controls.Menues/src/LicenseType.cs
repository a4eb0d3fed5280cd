/*
 * Lists license kinds with fixed numbers; NotSet is zero, the default of an unset field.
 */
namespace Prisaza.Controls.Menues
{
	public enum LicenseType 
	{
		NotSet = 0,
		Freeware = 1,
		Trial = 2,
		Professional = 3,
		Server5 = 4,
		Server10 = 5,
		Server20 = 6,
		Server50 = 7,
		Server100 = 8,
		ServerMore = 9,
		Distributable = 10,
		Developer1 = 11,
		Developer5 = 12,
		Enterprise = 13
	}
}
