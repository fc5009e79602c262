/*
 * Builds a bilingual daily sentence from a web page. The constructor stamps today's date, then
 * reads the page's description meta tag through an HTML parser. If that gives no English sentence,
 * it fetches the page again and cuts the description out by plain string search. Both paths pass
 * the text to Edit, which splits it into the English sentence, the Chinese sentence and a
 * description.
 */
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using System.Linq;

namespace DailySentenceLib
{
    public class DailySentenceData
    {
        #region Fields

        private string date;
        private string cnDailySentence;
        private string enDailySentence;
        private string dailyData;
        private string description;

        #endregion

        #region Constructors

        public DailySentenceData()
        {
            // Date must be set before Edit runs, because Edit strips this date text out of the
            // sentence part.
            Date = string.Format("{0:yyyy-MM-dd}", System.DateTime.Now);
            EditFromHtml();
            // Reached when parsing threw (EnDailySentence was reset to null) or when Edit returned
            // early without setting anything.
            if (string.IsNullOrEmpty(EnDailySentence))
            {
                string html = Share.GetSource(@"http://news.iciba.com/dailysentence");
                DailyData = Share.GetValue(html, "<meta name=\"description\" content=\"", "\" />");
                Edit(DailyData);
            }
        }

        #endregion

        public string Date
        {
            get { return date; }
            set
            {
                date = value;
                
            }
        }

        private string DailyData
        {
            get { return dailyData; }
            set
            {
                
                dailyData = value;
                
            }
        }

        public string EnDailySentence
        {
            get { return enDailySentence; }
            set
            {
                enDailySentence = value;
                
            }
        }

        public string CnDailySentence
        {
            get { return cnDailySentence; }
            set
            {
                
                cnDailySentence = value;
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                
                description = value;
                
            }
        }

        public string Voice
        {
            // Derived only from Date, so it follows any later change to Date.
            get { return string.Format("http://news.iciba.com/admin/tts/{0}.mp3", Date); }
        }

        /// <summary>
        /// 从字符串编辑实体
        /// </summary>
        private void Edit(string editStr)
        {
            string[] strArray = { "词霸小编：" };
            string[] str = editStr.Split(strArray, System.StringSplitOptions.RemoveEmptyEntries);
            // The text must split into exactly two non-empty pieces around the marker; otherwise
            // all fields stay as they were.
            if (!(str.Count() == 2)) return;
            
            string s = str[0].Replace(@"金山词霸每日一句 ", "").Replace(Date, "");
            // Takes the leading run of ASCII letters, digits and non-word characters, which stops
            // at the first CJK ideograph, since those count as word characters.
            Match match1 = Regex.Match(s, @"^[A-Za-z0-9\W]*");
            // Runs from the first CJK ideograph to the end of that line, because '.' does not
            // match a newline.
            Match match2 = Regex.Match(s, @"[\u4e00-\u9fa5]+.*");
            // Finds the trailing clause that starts with this marker so it can be dropped from the
            // Chinese sentence.
            Match match3 = Regex.Match(match2.Value, @"感谢.*");
            EnDailySentence = match1.Value.TrimStart();
            if (!string.IsNullOrEmpty(match3.Value))
            {
                CnDailySentence = match2.Value.Replace(match3.Value, "");
            }
            else
            {
                CnDailySentence = match2.Value;
            }
            Description = str[1];

        }

        /// <summary>
        /// 从iciba获取数据并编辑
        /// </summary>
        private void EditFromHtml()
        {
            try
            {
                string html = Share.GetSource(@"http://news.iciba.com/dailysentence");
                if (string.IsNullOrEmpty(html)) return;
                HtmlDocument htmlDocument = new HtmlDocument();
                htmlDocument.LoadHtml(html);
                // Takes the third meta element in the head. If it is missing, the null dereference
                // throws and the catch below handles it.
                string s =
                    htmlDocument.DocumentNode.SelectSingleNode("/html[1]/head[1]/meta[3]/@content[1]")
                        .OuterHtml.Replace("<meta name=\"description\" content=\"", "")
                        .Replace("\">", "");
                Edit(s);
            }
            catch (System.Exception)
            {
                // Null tells the constructor to use its string-search fallback.
                EnDailySentence = null;
            }
        }
    }
}
