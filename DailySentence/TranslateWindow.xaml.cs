/*
 * Shows a single Youdao lookup of TranslateWords, which the caller has to set before the window
 * loads because the Loaded handler reads it. On load, the handler clears the box, starts the
 * request on a thread-pool task and shows a wait notice. A continuation then goes back through the
 * Dispatcher and shows either the error message or a coloured FlowDocument built from the client's
 * fields. Opening the selected result text from the menu creates another TranslateWindow for that
 * selection, so lookups can nest.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using YoudaoFanyiApi;

namespace DailySentence
{
    /// <summary>
    /// TranslateWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TranslateWindow : Window
    {
        /// <summary>
        /// One client per window, used by the single lookup that runs on load.
        /// </summary>
        private YoudaoFanyi youdao = new YoudaoFanyi();

        private string _translateWords;
        public TranslateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before the window is shown, because ShowDialog raises Loaded, and Loaded
        /// starts the lookup with this value.
        /// </summary>
        public string TranslateWords { get => _translateWords; set => _translateWords = value; }

        /// <summary>
        /// Unlike YouDaoT in ToTranslateWindow, this does not cut the text to 200 characters.
        /// </summary>
        private void TranslateWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            RichTxtTranslate.Document.Blocks.Clear();
            var task = new Task<string>(() =>
            {
                youdao.Fanyi(TranslateWords);
                return $"{TranslateWords}{(string.IsNullOrEmpty(youdao.音标) ? "" : $"[{youdao.音标}]")}\r\n{youdao.翻译}\r\n{youdao.基本释义}";
            });
            task.Start();
            task.ContinueWith((Str) =>
            {
                // Invoke runs only after this handler returns, so the wait notice added below is
                // already showing when the result arrives, and this clear removes it.
                RichTxtTranslate.Dispatcher.Invoke(new Action(() =>
                {
                    RichTxtTranslate.Document.Blocks.Clear();
                    // A failed lookup shows its error in place of the wait notice.
                    if (Str.IsFaulted)
                    {
                        RichTxtTranslate.AppendText(Str.Exception.GetBaseException().Message);
                        return;
                    }
                    // When youdao.音标 is empty, the first paragraph shows only the looked-up text,
                    // without brackets.
                    FlowDocument flow = new FlowDocument();
                    flow.Blocks.Add(
                        new Paragraph(new Run()
                        {
                            Foreground = new SolidColorBrush(Colors.DodgerBlue),
                            Text =
                                $"{TranslateWords}{(string.IsNullOrEmpty(youdao.音标) ? "" : $"[{youdao.音标}]")}"
                        }));
                    flow.Blocks.Add(
                       new Paragraph(new Run()
                       {
                           Foreground = new SolidColorBrush(Colors.BlueViolet),
                           Text =
                               "翻译结果："
                       }));
                    flow.Blocks.Add(
                       new Paragraph(new Run()
                       {
                           Foreground = new SolidColorBrush(Colors.Black),
                           Text =
                               youdao.翻译
                       }));
                    flow.Blocks.Add(
                                      new Paragraph(new Run()
                                      {
                                          Foreground = new SolidColorBrush(Colors.BlueViolet),
                                          Text =
                                              "基本释义："
                                      }));
                    flow.Blocks.Add(
                       new Paragraph(new Run()
                       {
                           Foreground = new SolidColorBrush(Colors.Black),
                           Text =
                               youdao.基本释义
                       }));
                    flow.Blocks.Add(

                                      new Paragraph(new Run()
                                      {
                                          Foreground = new SolidColorBrush(Colors.BlueViolet),
                                          Text =
                                              "网络释义："
                                      }));
                    flow.Blocks.Add(
                       new Paragraph(new Run()
                       {
                           Foreground = new SolidColorBrush(Colors.Black),
                           Text =
                               youdao.网络释义
                       }));
                    // Replacing the document discards the cleared one.
                    RichTxtTranslate.Document = flow;
                }));
            });
            RichTxtTranslate.AppendText("翻译中,请稍后...");
        }

        /// <summary>
        /// Opens a nested modal window for the current selection, and an empty selection is passed
        /// as an empty string.
        /// </summary>
        private void MenTranslationWord_OnClick(object sender, RoutedEventArgs e)
        {
            TranslateWindow win = new TranslateWindow();
            win.TranslateWords = RichTxtTranslate.Selection.Text;
            win.ShowDialog();
        }
    }
}
