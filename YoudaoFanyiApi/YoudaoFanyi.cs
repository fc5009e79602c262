/*
 * Looks up a word through an HTTP translation service that answers in XML, and flattens the answer
 * into four newline-separated strings. Fanyi builds the query URL, fetches the body through
 * GetSource, then joins the inner text of the matching XML nodes. It returns these strings in a
 * dictionary and also stores them in the four properties, which each call overwrites. Any request
 * failure passes out of Fanyi.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace YoudaoFanyiApi
{
    public class YoudaoFanyi
    {
        /// <summary>
        /// The escaped word is appended right after "q=", so that parameter must stay last in this
        /// string.
        /// </summary>
        private string ApiUrl = "http://fanyi.youdao.com/openapi.do?keyfrom=YOUR_KEYFROM&key=YOUR_API_KEY&type=data&doctype=xml&version=1.1&q=";

        public Dictionary<string, string> Fanyi(string word)
        {
            // EscapeDataString percent-encodes the word, so "hello world" becomes "hello%20world";
            // a null word throws before any request is made.
            string url = string.Format("{0}{1}", ApiUrl, System.Uri.EscapeDataString(word));
            XmlDocument xml = new XmlDocument();
            // A null resolver stops LoadXml from fetching external DTDs or entities named in the
            // response.
            xml.XmlResolver = null;
            xml.LoadXml(GetSource(url));
            XmlNodeList phrases = xml.SelectNodes("//paragraph");
            XmlNodeList phonetics = xml.SelectNodes("//phonetic");
            XmlNodeList basic_exs = xml.SelectNodes("//explains//ex");
            XmlNodeList web_exs_keys = xml.SelectNodes("//explain");
            Dictionary<string, string> kvs = new Dictionary<string, string>();
            string phrase = "";
            string phonetic = "";
            string basic_ex = "";
            string web_ex = "";
            foreach (XmlNode item in phrases)
            {
                phrase += item.InnerText + System.Environment.NewLine;
            }

            foreach (XmlNode item in phonetics)
            {
                phonetic += item.InnerText + System.Environment.NewLine;
            }

            foreach (XmlNode item in basic_exs)
            {
                basic_ex += item.InnerText + System.Environment.NewLine;
            }

            foreach (XmlNode item in web_exs_keys)
            {
                XmlNodeList children = item.ChildNodes;
                string key = null;
                // Concatenating onto a null string treats it as empty, so value needs no starting
                // value; if there is no value child it stays null and formats as nothing.
                string value = null;
                foreach (XmlNode child in children)
                {
                    if (child.Name == "key")
                    {
                        key = child.InnerText;
                    }

                    if (child.Name == "value")
                    {
                        foreach (XmlNode vchild in child.ChildNodes)
                        {
                            value += vchild.InnerText + " ";
                        }
                    }
                }

                // Key "apple" with value children "pomme" and "fruit" gives "apple:pomme fruit "
                // trimmed to "apple:pomme fruit"; a missing key gives ":pomme fruit".
                web_ex += string.Format("{0}:{1}", key, value).TrimEnd() + System.Environment.NewLine;
            }
            // TrimEnd drops the newline left after the last entry; a section with no matching
            // nodes becomes an empty string.
            kvs["翻译"] = phrase.TrimEnd();
            kvs["音标"] = phonetic.TrimEnd();
            kvs["基本释义"] = basic_ex.TrimEnd();
            kvs["网络释义"] = web_ex.TrimEnd();

            this.翻译 = phrase.TrimEnd();
            this.音标 = phonetic.TrimEnd();
            this.基本释义 = basic_ex.TrimEnd();
            this.网络释义 = web_ex.TrimEnd();

            return kvs;
        }

        public string 翻译 { get; set; }

        public string 音标 { get; set; }

        public string 基本释义 { get; set; }

        public string 网络释义 { get; set; }

        /// <summary>
        /// On any request or read failure, the message is written to the console and the
        /// exception is thrown on to the caller.
        /// </summary>
        static string GetSource(string PageUrl)
        {
            try
            {
                WebRequest wrq = WebRequest.Create(PageUrl);
                // The timeout is in milliseconds, so GetResponse waits up to 10 seconds.
                wrq.Timeout = 10000;
                using (WebResponse wrp = wrq.GetResponse())
                {
                    Stream wst = wrp.GetResponseStream();
                    // The body is always decoded as UTF-8, whatever the response headers declare.
                    Encoding code = Encoding.GetEncoding("utf-8");
                    StreamReader streamReader = new StreamReader(wst, code);
                    string szBuffer = streamReader.ReadToEnd();
                    wst.Close();
                    streamReader.Close();
                    return szBuffer;
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                throw;
            }
        }
    }
}
