// STAND-IN, not a real service. The outside web servers that DailySentence calls (the iciba daily
// sentence page and the Youdao, Google, Baidu and Microsoft translation APIs) can't be reached
// here, so this loopback HttpListener answers for them. It takes proxy-style requests, so the
// parts keep their own URLs and reach it through WebRequest.DefaultWebProxy, and answers by host,
// computing each answer from the request and the small word table below: text is translated word
// by word, and unknown words stay as they are. Anything else gets 404.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace DailySentence.Stubs
{
    public class StandInServer : IDisposable
    {
        /// <summary>
        /// The placeholder key that BaiduTranslator ships; a sign made with any other is refused.
        /// </summary>
        public const string BaiduSecretKey = "YOUR_SECRET_KEY";

        private class Word
        {
            public string English, Chinese, Phonetic;
            public string[] Meanings, Web;
        }

        private static readonly Word[] Words =
        {
            new Word { English = "hello", Chinese = "你好", Phonetic = "həˈləʊ", Meanings = new[] { "int. 喂；哈罗", "n. 招呼" }, Web = new[] { "你好", "您好" } },
            new Word { English = "world", Chinese = "世界", Phonetic = "wɜːld", Meanings = new[] { "n. 世界", "n. 领域" }, Web = new[] { "世界", "天下" } },
            new Word { English = "book", Chinese = "书", Phonetic = "bʊk", Meanings = new[] { "n. 书籍", "v. 预订" }, Web = new[] { "书", "图书" } },
            new Word { English = "morning", Chinese = "早上", Phonetic = "ˈmɔːnɪŋ", Meanings = new[] { "n. 早晨；上午" }, Web = new[] { "早上", "早安" } },
        };

        /// <summary>English, Chinese and the editor's note of each daily sentence.</summary>
        public static readonly string[][] Sentences =
        {
            new[] { "Every day is a new beginning.", "每一天都是新的开始。", "新的一天，从一句话开始。" },
            new[] { "Knowledge is power.", "知识就是力量。", "读书让人走得更远。" },
            new[] { "Where there is a will, there is a way.", "有志者，事竟成。", "坚持下去，路就在脚下。" },
        };

        private readonly HttpListener listener = new HttpListener();

        public StandInServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://*:{Port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public static string[] SentenceOf(DateTime day)
        {
            return Sentences[day.DayOfYear % Sentences.Length];
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Uri url = context.Request.Url;
                string body = Answer(url.Host + url.AbsolutePath, HttpUtility.ParseQueryString(url.Query));
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not Found");
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Answer(string hostAndPath, NameValueCollection query)
        {
            switch (hostAndPath)
            {
                // The real page carries its content in the body, but this one has only the meta
                // tags and title, with an empty body.
                case "news.iciba.com/dailysentence":
                    DateTime today = DateTime.Now;
                    string[] sentence = SentenceOf(today);
                    return "<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\" />\n" +
                           "<meta name=\"keywords\" content=\"每日一句\" />\n" +
                           $"<meta name=\"description\" content=\"金山词霸每日一句 {today:yyyy-MM-dd} {sentence[0]} {sentence[1]} 词霸小编：{sentence[2]}\" />\n" +
                           "<title>每日一句</title>\n</head>\n<body></body>\n</html>";
                // The keyfrom and key parameters are never read, and every answer has errorCode 0,
                // unlike the real Youdao open API, which checks them.
                case "fanyi.youdao.com/openapi.do":
                    return Youdao(query["q"] ?? "");
                case "translate.google.cn/translate_a/t":
                    string text = query["text"] ?? "";
                    return $"[[[{Quote(Translate(text, query["tl"] == "zh-CN"), false)},{Quote(text, false)},\"\",\"\"]],,{Quote(query["sl"] ?? "", false)}]";
                case "api.fanyi.baidu.com/api/trans/vip/translate":
                    string q = query["q"] ?? "";
                    // Only the sign is checked here, so any appid passes as long as the sign
                    // matches, whereas the real Baidu service also refuses an appid that is not
                    // registered.
                    if (Md5(query["appid"] + q + query["salt"] + BaiduSecretKey) != query["sign"])
                    {
                        return "{\"error_code\":\"54001\",\"error_msg\":\"Invalid Sign\"}";
                    }
                    // The direction comes only from to, and from is ignored.
                    bool toChinese = query["to"] == "zh";
                    var results = q.Split('\n').Select(line =>
                        $"{{\"src\":{Quote(line, true)},\"dst\":{Quote(Translate(line, toChinese), true)}}}");
                    return $"{{\"from\":\"{(toChinese ? "en" : "zh")}\",\"to\":\"{query["to"]}\",\"trans_result\":[{string.Join(",", results)}]}}";
                // The appId and from parameters are ignored, unlike the real Microsoft Translator
                // service, which refuses a request whose appId is not valid.
                case "api.microsofttranslator.com/v2/Http.svc/Translate":
                    XNamespace serialization = "http://schemas.microsoft.com/2003/10/Serialization/";
                    return new XElement(serialization + "string",
                        Translate(query["text"] ?? "", query["to"] == "zh-CHS")).ToString();
                default:
                    return null;
            }
        }

        private static string Youdao(string q)
        {
            var answer = new XElement("youdao-fanyi",
                new XElement("errorCode", 0),
                new XElement("query", q),
                new XElement("translation",
                    new XElement("paragraph", Translate(q, !Regex.IsMatch(q, "[\u4e00-\u9fa5]")))));
            Word word = Find(q.Trim());
            if (word != null)
            {
                answer.Add(
                    new XElement("basic",
                        new XElement("phonetic", word.Phonetic),
                        new XElement("explains", word.Meanings.Select(m => new XElement("ex", m)))),
                    new XElement("web",
                        new XElement("explain",
                            new XElement("key", word.English),
                            new XElement("value", word.Web.Select(w => new XElement("ex", w))))));
            }
            return answer.ToString();
        }

        private static Word Find(string english)
        {
            return Words.FirstOrDefault(w => string.Equals(w.English, english, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Word by word: English words found in the table become Chinese, or the table's Chinese
        /// words become English, and anything else stays as it is.
        /// </summary>
        private static string Translate(string text, bool toChinese)
        {
            if (toChinese)
            {
                return Regex.Replace(text, "[A-Za-z]+", m => Find(m.Value)?.Chinese ?? m.Value);
            }
            string english = Words.Aggregate(text, (s, w) => s.Replace(w.Chinese, " " + w.English + " "));
            return Regex.Replace(english, " +", " ").Trim();
        }

        private static string Quote(string s, bool asciiOnly)
        {
            var quoted = new StringBuilder("\"");
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') quoted.Append('\\').Append(c);
                else if (c < ' ' || (asciiOnly && c > '~')) quoted.AppendFormat("\\u{0:x4}", (int)c);
                else quoted.Append(c);
            }
            return quoted.Append('"').ToString();
        }

        private static string Md5(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
            }
        }
    }
}
