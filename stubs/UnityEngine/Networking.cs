// Stand-in of the Unity engine (UnityEngine.Networking): plain, only what the game's scripts call. A real, synchronous form POST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends the form POST at once, blocking up to five seconds, and returns a finished operation,
    /// whereas Unity's SendWebRequest returns while the request still runs.
    /// </summary>
    public class UnityWebRequest
    {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        string _url;
        Dictionary<string, string> _form;

        public bool chunkedTransfer { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) =>
            new UnityWebRequest { _url = uri, _form = formFields };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var message = new HttpRequestMessage(HttpMethod.Post, _url) { Content = new FormUrlEncodedContent(_form) };
                message.Headers.TransferEncodingChunked = chunkedTransfer;
                using var response = Http.Send(message);
                using var reader = new StreamReader(response.Content.ReadAsStream());
                downloadHandler.text = response.IsSuccessStatusCode ? reader.ReadToEnd() : "";
            }
            catch (Exception)
            {
                downloadHandler.text = "";
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1 };
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
