using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The tests share one site and its SQLite file: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnlinePharmacy.Tests
{
    // One visitor of the started site, with its own cookies; follows redirects as a browser does, unless told not to.
    public class Browser
    {
        static readonly string site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8090";
        static int counter;

        readonly HttpClient client;

        public Browser(bool followRedirects = true)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = followRedirects }) { BaseAddress = new Uri(site) };
        }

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
            return Post(path, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))));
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

        // A customer who has just signed up and logged in.
        public static Browser Customer()
        {
            var browser = new Browser();
            string name = Unique("cust");
            browser.SignUp(name);
            browser.LogIn(name, "abc");
            return browser;
        }

        public static Browser Admin()
        {
            var browser = new Browser();
            browser.LogIn("admin", "admin");
            return browser;
        }

        // Admin/Add's form: a medicine with an image file (a 1x1 PNG unless content is given).
        public static MultipartFormDataContent MedicineForm(string name, string category, int price, string fileName, byte[] content = null)
        {
            var form = new MultipartFormDataContent();
            foreach (var (field, value) in new[] { ("name", name), ("category", category), ("price", price.ToString()), ("potency", "5mg"), ("company", "Acme"), ("description", "for tests") })
                form.Add(new StringContent(value), field);
            form.Add(new ByteArrayContent(content ?? Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==")), "file", fileName);
            return form;
        }

        // Orders a medicine, leaving its price and the customer to the site, and answers the customer's Statuses page.
        public string PlaceOrder(int medid, int quantity)
        {
            Post("/LoggedIn/SaveOrder", ("medid", medid.ToString()), ("orddate", "2026-12-13"), ("count", "0"), ("quantity", quantity.ToString()));
            return Get("/LoggedIn/Statuses");
        }

        // One value from the site's database, which test.sh names in PHARMACY_DB.
        public static string Query(string sql)
        {
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", new[] { Environment.GetEnvironmentVariable("PHARMACY_DB"), sql }) { RedirectStandardOutput = true });
            string value = sqlite.StandardOutput.ReadToEnd().Trim();
            sqlite.WaitForExit();
            return value;
        }

        // Adds a medicine as the admin and answers its Id, read from a customer's search.
        public int AddMedicine(string name, string category, int price)
        {
            Admin().Post("/Admin/Add", MedicineForm(name, category, price, name + ".png"));
            return int.Parse(Regex.Match(Get("/LoggedIn/Search?search=" + name), "Meddet/(\\d+)").Groups[1].Value);
        }
    }
}
