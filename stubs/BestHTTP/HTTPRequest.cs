// Replacement of BestHTTP's HTTPRequest: sends its fields as a form with HttpClient, without waiting for the answer.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType)
        {
            this.uri = uri;
            this.methodType = methodType;
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Returns nothing, whereas BestHTTP's Send returns the request itself.
        /// </summary>
        public void Send()
        {
            var message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri)
            {
                Content = new FormUrlEncodedContent(fields)
            };
            client.SendAsync(message);
        }
    }
}
