using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace BaiduTranslateAPI
{
    /// <summary>
    /// Baidu's general translation API, between Chinese and English.
    /// </summary>
    public class BaiduTranslator
    {
        private const string AppId = "YOUR_APPID";

        private const string SecretKey = "YOUR_SECRET_KEY";

        /// <summary>
        /// Text holding a Chinese character goes to English, other text to Chinese. Returns the
        /// translated lines joined by newlines, or "" when the answer has none (an error answer).
        /// A failed request throws.
        /// </summary>
        public static string TranslateAuto(string q)
        {
            string to = Regex.IsMatch(q, @"[\u4e00-\u9fa5]") ? "en" : "zh";
            string salt = new Random().Next(10000, 100000).ToString();
            string sign;
            using (MD5 md5 = MD5.Create())
            {
                sign = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(AppId + q + salt + SecretKey))
                    .Select(b => b.ToString("x2")));
            }
            string url = "http://api.fanyi.baidu.com/api/trans/vip/translate?q=" + Uri.EscapeDataString(q) +
                         "&from=auto&to=" + to + "&appid=" + AppId + "&salt=" + salt + "&sign=" + sign;
            string json;
            using (WebResponse response = WebRequest.Create(url).GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                json = reader.ReadToEnd();
            }
            var answer = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            object results;
            if (!answer.TryGetValue("trans_result", out results)) return "";
            return string.Join(Environment.NewLine,
                ((IEnumerable)results).Cast<Dictionary<string, object>>().Select(r => (string)r["dst"]));
        }
    }
}
