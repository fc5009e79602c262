using System;
using System.Windows.Forms;

using System.Web;
using System.Text;

using WindowInfoLib;

namespace GoogleTranslator
{
    /// <summary>
    /// Google translate
    /// </summary>
    public class GoogleTranslatorLib
    {
        /// <summary>
        /// fenleliaLib is called here for both the HTTP fetch and the regex extraction; one
        /// instance serves every request made through this object.
        /// </summary>
        private fenleliaLib fenlelia = new fenleliaLib();

        /// <summary>
        /// translate string: from specific lang to specific lang.
        /// </summary>
        /// <param name="strToTranslate">string to translate</param>
        /// <param name="fromLanguage">from language</param>
        /// <param name="toLanguage">to language</param>
        /// <returns>the string of translated result</returns>
        public string translateString(string strToTranslate, string fromLanguage, string toLanguage) {
            // Stays empty when the fetch throws or the pattern does not match, so callers cannot
            // tell a failure from an empty translation.
            string translatedResult = "";
            string googleTranslateUrlRespHtml = "";

            // Encoded so spaces, ampersands and non-ASCII characters cannot break the query
            // string.
            string encodedStr = HttpUtility.UrlEncode(strToTranslate);
            
            string googleTranslateUrl = "http://translate.google.cn/translate_a/t?";
            
            googleTranslateUrl += "&client=" + "t";
            
            googleTranslateUrl = googleTranslateUrl + "&text=" + encodedStr;
            googleTranslateUrl += "&hl=zh-CN";
            googleTranslateUrl = googleTranslateUrl + "&sl=" + fromLanguage;
            googleTranslateUrl = googleTranslateUrl + "&tl=" + toLanguage;
            googleTranslateUrl = googleTranslateUrl + "&ie=UTF-8";
            googleTranslateUrl = googleTranslateUrl + "&oe=UTF-8";
            
            try {
				googleTranslateUrlRespHtml = fenlelia.getUrlRespHtml(googleTranslateUrl);
                // Only the first lazy match of the first quoted string in the nested array is
                // kept; a reply split into several segments yields only the first segment.
                if (fenlelia.extractSingleStr("\\[\\[\\[\"(.+?)\",\".+?\",", googleTranslateUrlRespHtml, out translatedResult)) {
                }
            } catch {
            }
            
            return translatedResult;
        }
        
        public bool WordsIScn(string words) {
            int i;
            String word;

            // Scans one UTF-16 unit at a time and stops at the first hit; an empty string returns
            // false and so goes to English-to-Chinese.
            for (i = 0; i < words.Length; i ++){
                word = words.Substring(i, 1);
                // Any character that encodes to two bytes in GB2312 counts as Chinese, including
                // full-width punctuation; characters GB2312 cannot map fall back to a single byte.
                Encoding gb2312 = Encoding.GetEncoding("gb2312");
                byte[] byte2312 = gb2312.GetBytes(word);

                if (byte2312.Length == 2) //[zh-CN]
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// automatically translate string between chinese <-> english
        /// </summary>
        /// <param name="strToTranslate"></param>
        /// <returns>translated result</returns>
        public string TransAuto(string strToTranslate){
            if (WordsIScn(strToTranslate)){
                return TransZhcnToEn(strToTranslate);    
            } else {
                return TransEnToZhcn(strToTranslate);
            }
        }
        
        /// <summary>
        /// translate: zh-cn => en
        /// </summary>
        /// <param name="strToTranslate"></param>
        /// <returns>translated result</returns>
        public string TransZhcnToEn(string strToTranslate){
          return translateString(strToTranslate, "zh-CN", "en");
        }

        /// <summary>
        /// translate: en => zh-cn
        /// </summary>
        /// <param name="strToTranslate"></param>
        /// <returns>translated result</returns>
        public string TransEnToZhcn(string strToTranslate){
          return translateString(strToTranslate, "en", "zh-CN");
        }
    }
}
