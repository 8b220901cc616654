/*
 * Matches the Headers, UploadStringAsync and UploadStringCompleted signatures of WebClient, so a
 * WebClient subclass can implement it.
 */
using System;
using System.Net;

public interface IWebClientPool
{
	event UploadStringCompletedEventHandler UploadStringCompleted;

	WebHeaderCollection Headers { get; set; }

	void UploadStringAsync(Uri address, string method, string data, object userToken);
}
