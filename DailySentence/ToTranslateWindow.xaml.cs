/*
 * Lets the user translate the text in TxtFrom with one of four services, picked by four toggle
 * buttons whose states are loaded from and saved to the DailySentenceCfg section through
 * WIniFiles. Translate copies the input into TranslateWords and calls YouDaoT, BaiduT or
 * MicrosoftT in that order of priority, falling back to GoogleT when none of those three is
 * checked. Each of those methods clears RichTxtTranslate, runs the request on a thread-pool task
 * and shows a wait notice. A continuation then goes back through the Dispatcher to replace the
 * notice with the outcome. Text selected in the result can be opened in a modal TranslateWindow.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BaiduTranslateAPI;
using GoogleTranslator;
using MicrosoftTranslatorAPI;
using static DailySentenceLib.Share;
using YoudaoFanyiApi;

namespace DailySentence
{
    public partial class ToTranslateWindow
    {
        /// <summary>
        /// Shared by every Microsoft request from this window, unlike the Youdao client, which
        /// YouDaoT creates per request.
        /// </summary>
        private MicrosoftTranslator microsoftTranslator = new MicrosoftTranslator();

        /// <summary>
        /// Shared in the same way by every Google request.
        /// </summary>
        private GoogleTranslatorLib googleTranslatorLib = new GoogleTranslatorLib();

        private string _translateWords;

        public ToTranslateWindow()
        {
            InitializeComponent();
            // Keeps the window above others; MenTranslationWord_OnClick turns this off before it
            // opens its dialog.
            Topmost = true;
            // Must run after InitializeComponent, because it sets toggle buttons that are created
            // there.
            Ini();
        }

        public string TranslateWords { get => _translateWords; set => _translateWords = value; }

        /// <summary>
        /// Restores the toggle states, and the defaults select Youdao when a key is missing.
        /// Nothing here makes the stored values exclusive, so if several are true, the priority
        /// order in Translate decides.
        /// </summary>
        private void Ini()
        {
            BtnYdApi.IsChecked = WIniFiles.ReadBool("DailySentenceCfg", "UseYdApi", true);
            BtnMicrosoftApi.IsChecked = WIniFiles.ReadBool("DailySentenceCfg", "UseMicrosoftApi", false);
            BtnGoogleApi.IsChecked = WIniFiles.ReadBool("DailySentenceCfg", "UseGoogleApi", false);
            BtnBaiduApi.IsChecked = WIniFiles.ReadBool("DailySentenceCfg", "UseBaiduApi", false);
        }

        private void ToTranslateWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Unlike the other services, the continuation does not show the task's string. It reads
        /// the client's fields directly and builds a coloured FlowDocument with the input, the
        /// phonetics and three labelled sections.
        /// </summary>
        private void YouDaoT()
        {
            RichTxtTranslate.Document.Blocks.Clear();
            // Each request has its own Youdao client, so a second click before the first finishes
            // cannot mix the two results' fields.
            YoudaoFanyi youdao = new YoudaoFanyi();
            string toTranslate = TranslateWords;
            // Only the first 200 characters are sent and echoed. For example, a 250-character
            // input becomes its first 200 characters, while an input of exactly 200 is kept whole.
            if (TranslateWords.Length > 200)
            {
                toTranslate = TranslateWords.Substring(0, 200);
            }
            // The task is created cold and started explicitly, so the request and its parsing run
            // on a thread-pool thread.
            var task = new Task<string>(() =>
            {
                youdao.Fanyi(toTranslate);
                // The continuation builds its display from youdao's fields, not from this returned
                // string, so Fanyi must have filled those fields before the task completes.
                return $"{toTranslate}{(string.IsNullOrEmpty(youdao.音标) ? "" : $"[{youdao.音标}]")}\r\n{youdao.翻译}\r\n{youdao.基本释义}";
            });
            task.Start();
            task.ContinueWith((Str) =>
            {
                // The continuation runs off the UI thread, so every RichTxtTranslate access goes
                // through its Dispatcher. Invoke waits until the UI thread is free, which is after
                // the click handler that started the task has returned.
                RichTxtTranslate.Dispatcher.Invoke(new Action(() =>
                {
                    // Clears the "please wait" text added below, which may already be showing when
                    // the result arrives; a failed request shows its error in its place.
                    RichTxtTranslate.Document.Blocks.Clear();
                    if (Str.IsFaulted)
                    {
                        RichTxtTranslate.AppendText(Str.Exception.GetBaseException().Message);
                        return;
                    }
                    // Each paragraph holds one Run. When youdao.音标 is empty, the brackets are left
                    // out, so an input of hello shows just hello.
                    FlowDocument flow = new FlowDocument();
                    flow.Blocks.Add(
                        new Paragraph(new Run()
                        {
                            Foreground = new SolidColorBrush(Colors.DodgerBlue),
                            Text =
                                $"{toTranslate}{(string.IsNullOrEmpty(youdao.音标) ? "" : $"[{youdao.音标}]")}"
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
                    // Swapping in the new document replaces the content of the cleared one.
                    RichTxtTranslate.Document = flow;
                }));
            });
            // Appended after the task starts. The result reaches the box only through the
            // Dispatcher, so this notice is always in place before the continuation clears it.
            RichTxtTranslate.AppendText("联网翻译中,请稍后...");
        }

        private void MenTranslationWord_OnClick(object sender, RoutedEventArgs e)
        {
            // Turned off so that this topmost window does not stay above the modal dialog opened
            // below.
            Topmost = false;
            TranslateWindow win = new TranslateWindow();
            // Only the selected part of the result is passed on; an empty selection gives an empty
            // string.
            win.TranslateWords = RichTxtTranslate.Selection.Text;
            win.ShowDialog();
        }

        private void BtnTranslate_OnClick(object sender, RoutedEventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// The priority is Youdao, then Baidu, then Microsoft. When none of these three is checked,
        /// including when no toggle is checked at all, Google is used.
        /// </summary>
        private void Translate()
        {
            // Copied once per click, so later edits to TxtFrom are not seen until Translate runs
            // again.
            TranslateWords = TxtFrom.Text;
            if (BtnYdApi.IsChecked == true)
            {
                YouDaoT();
            }
            else if (BtnBaiduApi.IsChecked == true)
            {
                BaiduT();
            }
            else if (BtnMicrosoftApi.IsChecked == true)
            {
                MicrosoftT();
            }
            else
            {
                GoogleT();
            }
        }

        /// <summary>
        /// Calls Baidu statically with the full input, which is not cut to 200 characters.
        /// </summary>
        private void BaiduT()
        {
            RichTxtTranslate.Document.Blocks.Clear();
            Task<string> task = new Task<string>(() =>
            {
                return BaiduTranslator.TranslateAuto(TranslateWords);
            });
            task.Start();
            task.ContinueWith((str) =>
            {
                // A failed request shows its error in place of the "please wait" text.
                string result = str.IsFaulted ? str.Exception.GetBaseException().Message : str.Result;
                RichTxtTranslate.Dispatcher.Invoke(new Action(() =>
                {
                    RichTxtTranslate.Document.Blocks.Clear();
                    RichTxtTranslate.AppendText(result);
                }));
            });
            RichTxtTranslate.AppendText("联网翻译中,请稍后...");
        }

        /// <summary>
        /// Same flow as BaiduT, but through the shared microsoftTranslator instance.
        /// </summary>
        private void MicrosoftT()
        {
            RichTxtTranslate.Document.Blocks.Clear();
            Task<string> task = new Task<string>(() =>
            {
                return microsoftTranslator.TranslateAuto(TranslateWords);
            });
            task.Start();
            task.ContinueWith((str) =>
            {
                string result = str.IsFaulted ? str.Exception.GetBaseException().Message : str.Result;
                RichTxtTranslate.Dispatcher.Invoke(new Action(() =>
                {
                    RichTxtTranslate.Document.Blocks.Clear();
                    RichTxtTranslate.AppendText(result);
                }));
            });
            RichTxtTranslate.AppendText("联网翻译中,请稍后...");
        }

        /// <summary>
        /// Same flow again, through the shared googleTranslatorLib instance.
        /// </summary>
        private void GoogleT()
        {
            RichTxtTranslate.Document.Blocks.Clear();
            Task<string> task = new Task<string>(() =>
            {
                return googleTranslatorLib.TransAuto(TranslateWords);
            });
            task.Start();
            task.ContinueWith((str) =>
            {
                string result = str.Result;
                RichTxtTranslate.Dispatcher.Invoke(new Action(() =>
                {
                    RichTxtTranslate.Document.Blocks.Clear();
                    RichTxtTranslate.AppendText(result);
                }));
            });
            RichTxtTranslate.AppendText("联网翻译中,请稍后...");
        }

        private void TxtFrom_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the placeholder only on an exact match, so text the user typed is kept.
            if (TxtFrom.Text == "Please input text!")
            {
                TxtFrom.Text = "";
            }
        }

        /// <summary>
        /// The four toggle handlers act as a radio group: checking one saves true for its key and
        /// false for the other three, and unchecks the other buttons. Unchecking a button writes
        /// nothing, so the stored choice stays as it was.
        /// </summary>
        private void BtnYdApi_OnClick(object sender, RoutedEventArgs e)
        {
            if (BtnYdApi.IsChecked == true)
            {
                WIniFiles.WriteBool("DailySentenceCfg", "UseYdApi", true);
                WIniFiles.WriteBool("DailySentenceCfg", "UseMicrosoftApi", false);
                WIniFiles.WriteBool("DailySentenceCfg", "UseGoogleApi", false);
                BtnMicrosoftApi.IsChecked = false;
                BtnGoogleApi.IsChecked = false;
                BtnBaiduApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseBaiduApi", false);
            }
        }

        /// <summary>
        /// Same exclusive update, with Microsoft as the chosen service.
        /// </summary>
        private void BtnMicrosoftApi_OnClick(object sender, RoutedEventArgs e)
        {
            if (BtnMicrosoftApi.IsChecked == true)
            {
                WIniFiles.WriteBool("DailySentenceCfg", "UseMicrosoftApi", true);
                BtnYdApi.IsChecked = false;
                BtnGoogleApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseYdApi", false);
                WIniFiles.WriteBool("DailySentenceCfg", "UseGoogleApi", false);
                BtnBaiduApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseBaiduApi", false);
            }
        }

        /// <summary>
        /// Same exclusive update, with Google as the chosen service.
        /// </summary>
        private void BtnGoogleApi_OnClick(object sender, RoutedEventArgs e)
        {
            if (BtnGoogleApi.IsChecked == true)
            {
                WIniFiles.WriteBool("DailySentenceCfg", "UseGoogleApi", true);
                BtnYdApi.IsChecked = false;
                BtnMicrosoftApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseYdApi", false);
                WIniFiles.WriteBool("DailySentenceCfg", "UseMicrosoftApi", false);
                BtnBaiduApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseBaiduApi", false);
            }
        }

        /// <summary>
        /// Same exclusive update, with Baidu as the chosen service.
        /// </summary>
        private void BtnBaiduApi_OnClick(object sender, RoutedEventArgs e)
        {
            if (BtnBaiduApi.IsChecked == true)
            {
                WIniFiles.WriteBool("DailySentenceCfg", "UseBaiduApi", true);
                BtnYdApi.IsChecked = false;
                BtnMicrosoftApi.IsChecked = false;
                BtnGoogleApi.IsChecked = false;
                WIniFiles.WriteBool("DailySentenceCfg", "UseGoogleApi", false);
                WIniFiles.WriteBool("DailySentenceCfg", "UseYdApi", false);
                WIniFiles.WriteBool("DailySentenceCfg", "UseMicrosoftApi", false);
            }
        }
    }
}
