/*
 * Builds a URL-encoded form body from the parameters, posts it with a new HttpClient and blocks
 * the calling thread until the response arrives or the timeout passes; an empty URL returns null
 * without sending anything.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

/// <summary>
/// Posts an error report as a form (application/x-www-form-urlencoded) and waits for the answer
/// at most the timeout. A failed post is logged and answers null; the caller goes on.
/// </summary>
public class HttpErrorReport
{
    public static HttpResponseMessage CreatePostHttpResponse(string _url, IDictionary<string, string> _parameters, int _timeoutMs, string _userAgent, Encoding _requestEncoding)
    {
        if (string.IsNullOrEmpty(_url))
            return null;

        try
        {
            StringBuilder body = new StringBuilder();
            if (_parameters != null)
            {
                foreach (KeyValuePair<string, string> pair in _parameters)
                {
                    if (body.Length > 0)
                        body.Append('&');
                    // Keys and values are percent-escaped and joined as key=value pairs separated
                    // by '&'; a null value is sent as an empty string.
                    body.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
                }
            }

            Encoding encoding = _requestEncoding ?? Encoding.UTF8;
            using (HttpClient client = new HttpClient())
            {
                // Zero or a negative timeout falls back to 100000 ms, the HttpClient default.
                client.Timeout = TimeSpan.FromMilliseconds(_timeoutMs > 0 ? _timeoutMs : 100000);
                if (!string.IsNullOrEmpty(_userAgent))
                    client.DefaultRequestHeaders.UserAgent.ParseAdd(_userAgent);

                StringContent content = new StringContent(body.ToString(), encoding, "application/x-www-form-urlencoded");
                // Blocking on the async post turns a timeout or connection failure into an
                // exception that reaches the catch.
                return client.PostAsync(_url, content).GetAwaiter().GetResult();
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("HttpErrorReport post failed: " + e.Message);
            return null;
        }
    }
}
