using System;
using System.Text;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace DailySentenceLib
{
    public class Share
    {
        /// <summary>
        /// Any failure, including the 10000 ms timeout, is printed and yields an empty string, so
        /// callers cannot tell failure from an empty page.
        /// </summary>
        public static string GetSource(string PageUrl)
        {
            try
            {
                System.Net.WebRequest request = System.Net.WebRequest.Create(PageUrl);
                request.Timeout = 10000;
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream resStream = response.GetResponseStream();
                // The body is always decoded as UTF-8, whatever charset the server declares.
                Encoding encoding = Encoding.GetEncoding("utf-8");
                System.IO.StreamReader sr = new System.IO.StreamReader(resStream, encoding);
                string html = sr.ReadToEnd();
                resStream.Close();
                sr.Close();
                return html;
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                return "";
            }
        }



        public static string GetValue(string str, string s, string e)
        {
            // s and e are inserted as regex patterns, not literal text, and the lazy match stops
            // at the first e after s. Neither is included in the result. With no match, Value is
            // an empty string.
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return rg.Match(str).Value;
        }
    }
}
