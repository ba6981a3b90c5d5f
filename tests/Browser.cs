using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

// LoggedInController holds the logged-in customer in a static field: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnlinePharmacy.Tests
{
    // One visitor of the started site, with its own cookies; follows redirects as a browser does.
    public class Browser
    {
        static readonly string site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8090";
        static int counter;

        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(site) };

        public string Path { get; private set; }

        // A name no other test has used.
        public static string Unique(string prefix)
        {
            return prefix + DateTime.Now.Ticks % 100000000 + Interlocked.Increment(ref counter);
        }

        public string Get(string path)
        {
            return Read(client.GetAsync(path).Result);
        }

        public string Post(string path, params (string, string)[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (var (name, value) in fields)
                form.Add(new KeyValuePair<string, string>(name, value));
            return Read(client.PostAsync(path, new FormUrlEncodedContent(form)).Result);
        }

        public string Post(string path, HttpContent content)
        {
            return Read(client.PostAsync(path, content).Result);
        }

        string Read(HttpResponseMessage response)
        {
            Path = response.RequestMessage.RequestUri.AbsolutePath;
            return response.Content.ReadAsStringAsync().Result;
        }

        public string SignUp(string name, string password = "abc")
        {
            return Post("/Home/SaveUser", ("name", name), ("password", password), ("email", name + "@example.com"), ("num", "555"), ("address", "1 Main St"));
        }

        public string LogIn(string name, string pass)
        {
            return Post("/Home/Verify", ("name", name), ("pass", pass));
        }
    }
}
