// Stand-in for the remote password service: answers each GET with a password made from its query.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace PasswordService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:5080/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            ThreadPool.QueueUserWorkItem(state =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    context.Response.Close(Encoding.ASCII.GetBytes(Password(context.Request.QueryString)), false);
                }
            });
        }

        private static string Password(NameValueCollection query)
        {
            var charset = query["charset"] ?? "";
            var upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var lower = upper.ToLower();
            var chars = (charset.StartsWith("MIXEDCASE") ? upper + lower : charset.StartsWith("UPPERCASE") ? upper : charset.StartsWith("LOWERCASE") ? lower : "")
                + (charset.EndsWith("NUMERIC") ? "0123456789" : "");
            var vowels = new string(chars.Where("AEIOUaeiou".Contains).ToArray());
            var consonants = new string(chars.Where(c => char.IsLetter(c) && !vowels.Contains(c)).ToArray());
            var mark = query["separator"] switch { "period" => ".", "exclamation" => "!", "question" => "?", _ => "-" };
            int.TryParse(query["length"], out var length);
            var password = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // Pronounceable: words of five letters, consonant and vowel in turn, joined by the mark.
                var set = query["type"] != "pronounceable" || vowels == "" ? chars : i % 6 == 5 && i < length - 1 ? mark : i % 2 == 0 ? consonants : vowels;
                password.Append(set[Random.Shared.Next(set.Length)]);
            }

            return password.ToString();
        }
    }
}
