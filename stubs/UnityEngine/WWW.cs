// Stand-in for the Unity engine's WWW and WWWForm: real HTTP (GET, and POST with the form's
// fields), yieldable in a coroutine; the coroutine goes on once the reply has come.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(byte[] body, string error)> request;
        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Send(url, form);
        }

        static async Task<(byte[], string)> Send(string url, WWWForm form)
        {
            try
            {
                var reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                var body = await reply.Content.ReadAsByteArrayAsync();
                return (body, reply.IsSuccessStatusCode ? null : (int)reply.StatusCode + " " + reply.ReasonPhrase);
            }
            catch (Exception ex) { return (new byte[0], ex.GetBaseException().Message); }
        }

        public override bool keepWaiting { get { request.Wait(); return false; } }
        public string error { get { return request.Result.error; } }
        public byte[] bytes { get { return request.Result.body; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(request.Result.body); } }
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); t.LoadImage(bytes); t.name = url; return t; }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Navigation: the game imports the namespace and uses nothing from it.</summary>
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.Purchasing
{
    /// <summary>In-app purchases: the game imports the namespace and uses nothing from it.</summary>
    public enum PurchaseProcessingResult { Complete, Pending }
}
