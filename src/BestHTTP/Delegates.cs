/*
 * Callback signatures for the HTTP request lifecycle: connection recycling, sending headers,
 * redirects, progress, header enumeration and completion.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

	public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

	/// <summary>
	/// This one returns a bool to its caller; the other callbacks here return void.
	/// </summary>
	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

	/// <summary>
	/// Download progress is reported as int and upload progress as long.
	/// </summary>
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

	public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
