/*
 * Form encoding choices. Automatic is 0 and so is the default value.
 */
namespace BestHTTP.Forms
{
	public enum HTTPFormUsage
	{
		Automatic,
		UrlEncoded,
		Multipart,
		Unity
	}
}
