using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace MicrosoftTranslatorAPI
{
    /// <summary>
    /// The Microsoft Translator HTTP API, between Chinese and English.
    /// </summary>
    public class MicrosoftTranslator
    {
        private string AppId = "YOUR_APPID";

        /// <summary>
        /// Text holding a Chinese character goes to English, other text to Chinese. A failed
        /// request throws.
        /// </summary>
        public string TranslateAuto(string text)
        {
            string languages = Regex.IsMatch(text, @"[\u4e00-\u9fa5]") ? "&from=zh-CHS&to=en" : "&from=en&to=zh-CHS";
            string url = "http://api.microsofttranslator.com/v2/Http.svc/Translate?appId=" + AppId +
                         "&text=" + Uri.EscapeDataString(text) + languages;
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            using (WebResponse response = WebRequest.Create(url).GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                xml.LoadXml(reader.ReadToEnd());
            }
            return xml.DocumentElement.InnerText;
        }
    }
}
