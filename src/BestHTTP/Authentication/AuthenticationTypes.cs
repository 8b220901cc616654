/*
 * Authentication schemes. Unknown is 0 and so is the default value.
 */
namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown,
		Basic,
		Digest
	}
}
