/*
 * A settings window for auto-start and a global hotkey, with the hotkey options kept in the
 * "DailySentenceCfg" section through Share.WIniFiles. On load, Ini reads the stored values and
 * selects the matching list items. Each later change is written back at once, then the owner's
 * _HotkeyD delegate is called so it can act on the new values. Auto-start is set through
 * Share.RunWhenStart with this assembly's path, not through the ini file. There is no save step,
 * since every change is stored as it is made.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DailySentenceLib;

namespace DailySentence
{
    /// <summary>
    ///     SetWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetWindow
    {
        /// <summary>
        /// Supplied by the owner and called after every write of a hotkey setting.
        /// </summary>
        public MainWindow.HotkeyD _HotkeyD;

        public SetWindow()
        {
            InitializeComponent();
        }


        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fills both lists from the settings file. Selecting the stored items here fires the
        /// SelectionChanged handlers, so each opening writes the keys back and calls _HotkeyD. It
        /// must therefore be set before the window loads.
        /// </summary>
        private void Ini()
        {
            // The auto-start state is read from Share, not from the ini file.
            ChkAutoRun.IsChecked = Share.IsAutoStartup("DailySentence");
            ChkHotkey.IsChecked = Share.WIniFiles.ReadBool("DailySentenceCfg", "IsHotkey", false);
            // When the keys are missing, the defaults give Alt+T.
            string controlKey = Share.WIniFiles.ReadString("DailySentenceCfg", "ControlKey", "Alt");
            string key = Share.WIniFiles.ReadString("DailySentenceCfg", "Key", "T");

            string[] controlKeys = {"Ctrl", "Alt", "Shift"};
            string[] keys =
            {
                "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U",
                "V", "W",
                "X", "Y", "Z"
            };
            CmbControlKey.ItemsSource = controlKeys;
            CmbKey.ItemsSource = keys;

            // Items are matched by exact string, so a stored value not in the list, such as
            // "ctrl", leaves the box unselected and fires no handler.
            foreach (var item in CmbControlKey.Items)
            {
                if (item.ToString() == controlKey)
                {
                    CmbControlKey.SelectedItem = item;
                }
            }
            foreach (var item in CmbKey.Items)
            {
                if (item.ToString() == key)
                {
                    CmbKey.SelectedItem = item;
                }
            }
        }

        private void SetWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            Ini();
        }

        /// <summary>
        /// Only a pressed left button starts DragMove, so any other click does not move the window.
        /// </summary>
        private void SetWindow_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            switch (e.LeftButton)
            {
                case MouseButtonState.Pressed:
                    DragMove();
                    break;
            }
        }

        private void ChkAutoRun_OnClick(object sender, RoutedEventArgs e)
        {
            if (ChkAutoRun.IsChecked == true)
            {
                // The startup entry is named "DailySentence" and points at this assembly's file
                // path.
                Share.RunWhenStart(true, "DailySentence",
                       Assembly.GetExecutingAssembly().Location);
            }
            else
            {
                Share.RunWhenStart(false, "DailySentence",
                        Assembly.GetExecutingAssembly().Location);
            }
        }

        private void CmbControlKey_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Any exception from the read, the write or the delegate is shown in a message box
            // instead of being thrown on.
            try
            {
                string val = CmbControlKey.SelectedItem.ToString();
                Share.WIniFiles.WriteString("DailySentenceCfg", "ControlKey", val);
                // The value is written before this call, so the delegate sees the new key.
                _HotkeyD();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void CmbKey_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                string val = CmbKey.SelectedItem.ToString();
                Share.WIniFiles.WriteString("DailySentenceCfg", "Key", val);
                _HotkeyD();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// This handler has no try block, so an exception from the write or the delegate is thrown
        /// on.
        /// </summary>
        private void ChkHotkey_OnClick(object sender, RoutedEventArgs e)
        {
            if (ChkHotkey.IsChecked == true)
            {
                Share.WIniFiles.WriteBool("DailySentenceCfg", "IsHotkey", true);
            }
            else
            {
                Share.WIniFiles.WriteBool("DailySentenceCfg", "IsHotkey", false);
            }
            // Called whether the box was checked or cleared, after the flag is written.
            _HotkeyD();
        }
    }
}
