/*
 * Log levels stored as bytes, rising in order from All (0) to None (5).
 */
namespace BestHTTP.Logger
{
	public enum Loglevels : byte
	{
		All,
		Information,
		Warning,
		Error,
		Exception,
		None
	}
}
