/*
 * HTTP verbs GET, POST and DELETE, with GET as 0.
 */
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
