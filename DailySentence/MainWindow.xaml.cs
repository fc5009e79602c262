using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using DailySentenceLib;

namespace DailySentence
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Registers the global hotkey again from the saved settings; SetWindow calls it after
        /// every change.
        /// </summary>
        public delegate void HotkeyD();

        private const int HotkeyId = 0x3000;

        private const int WM_HOTKEY = 0x0312;

        private MediaPlayer player = new MediaPlayer();

        private DailySentenceData dailySentence;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page is fetched on a worker task while the wait text shows; the fields are shown
        /// through the Dispatcher.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var task = new Task(() =>
            {
                dailySentence = new DailySentenceData();
                Dispatcher.Invoke(new Action(() =>
                {
                    TxtDate.Text = dailySentence.Date;
                    TxtEn.Text = dailySentence.EnDailySentence;
                    TxtCn.Text = dailySentence.CnDailySentence;
                    TxtDescription.Text = dailySentence.Description;
                    BtnVoice.IsEnabled = true;
                }));
            });
            task.Start();
        }

        /// <summary>
        /// The window handle exists from here on, so the hotkey hook is added and the hotkey
        /// registered.
        /// </summary>
        private void MainWindow_OnSourceInitialized(object sender, EventArgs e)
        {
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            RegisterHotkey();
        }

        /// <summary>
        /// Unregisters the hotkey, then registers ControlKey + Key when IsHotkey is set. The keys
        /// are read with the defaults SetWindow uses.
        /// </summary>
        private void RegisterHotkey()
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            UnregisterHotKey(handle, HotkeyId);
            if (!Share.WIniFiles.ReadBool("DailySentenceCfg", "IsHotkey", false)) return;
            string controlKey = Share.WIniFiles.ReadString("DailySentenceCfg", "ControlKey", "Alt");
            string key = Share.WIniFiles.ReadString("DailySentenceCfg", "Key", "T");
            // MOD_CONTROL 0x2, MOD_ALT 0x1, MOD_SHIFT 0x4; a letter's virtual-key code is its
            // character code.
            uint modifiers = controlKey == "Ctrl" ? 0x2u : controlKey == "Shift" ? 0x4u : 0x1u;
            RegisterHotKey(handle, HotkeyId, modifiers, key[0]);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && wParam.ToInt32() == HotkeyId)
            {
                new ToTranslateWindow().Show();
                handled = true;
            }
            return IntPtr.Zero;
        }

        private void BtnVoice_OnClick(object sender, RoutedEventArgs e)
        {
            player.Open(new Uri(dailySentence.Voice));
            player.Play();
        }

        private void BtnTranslate_OnClick(object sender, RoutedEventArgs e)
        {
            new ToTranslateWindow().Show();
        }

        private void BtnSet_OnClick(object sender, RoutedEventArgs e)
        {
            SetWindow win = new SetWindow();
            win._HotkeyD = RegisterHotkey;
            win.ShowDialog();
        }
    }
}
