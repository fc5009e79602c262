using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowInfoLib
{
    /// <summary>
    /// The HTTP fetch and the regex extraction that GoogleTranslatorLib calls.
    /// </summary>
    public class fenleliaLib
    {
        /// <summary>
        /// GET through WebRequest, so the default proxy applies; the body is read as UTF-8. A
        /// failure throws.
        /// </summary>
        public string getUrlRespHtml(string url)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// On a match, group 1 goes out and it returns true; else out is "" and it returns false.
        /// </summary>
        public bool extractSingleStr(string pattern, string input, out string extracted)
        {
            Match match = Regex.Match(input, pattern);
            extracted = match.Success ? match.Groups[1].Value : "";
            return match.Success;
        }
    }
}
