/*
 * App link result carrying a url, a target url, a ref, and extras with string keys.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppLinkResult : IResult
	{
		string Url { get; }

		string TargetUrl { get; }

		string Ref { get; }

		IDictionary<string, object> Extras { get; }
	}
}
