using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using IXDEMEX.Base;
using IXDEMEX.LanguageTableFactory;
using IXDEMEX.View;
using Microsoft.Win32;
using TPUDLLLib;

namespace IXDEMEX
{
    /// <summary>
    /// Interaction logic for App.xaml: the password library, the settings read at start, the
    /// message boxes and the user32/gdi32 calls that the windows share.
    /// </summary>
    public partial class App : Application
    {
        public const uint MF_BYPOSITION = 0x400;
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        /// <summary>
        /// The one instance of the native password library.
        /// </summary>
        public static readonly TPUDLLClass PasswordCom = new TPUDLLClass();

        public static double dDpi;
        public static CultureInfo previousCulture;
        public static bool needchangepreviousCulture;

        public static bool IsSupportHDD { get; private set; }
        public static bool IsEnableHDD { get; private set; }
        public static string CurrentLanguage { get; set; }

        #region Win32
        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

        [DllImport("user32.dll")]
        public static extern int GetMenuItemCount(IntPtr hMenu);

        [DllImport("user32.dll")]
        public static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("user32.dll")]
        public static extern bool SetProcessDPIAware();

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam)
        {
            return SendMessage(hWnd, msg, new IntPtr(wParam), IntPtr.Zero);
        }

        public static bool PostMessage(IntPtr hWnd, int msg, int wParam)
        {
            return PostMessage(hWnd, msg, new IntPtr(wParam), IntPtr.Zero);
        }

        /// <summary>
        /// Reads the display's DPI; x is its scale in percent (96 DPI is 100).
        /// </summary>
        public static void GetDPI(IntPtr hWnd, out int dpix, out int dpiy, out int x)
        {
            IntPtr hdc = GetDC(hWnd);
            dpix = GetDeviceCaps(hdc, LOGPIXELSX);
            dpiy = GetDeviceCaps(hdc, LOGPIXELSY);
            ReleaseDC(hWnd, hdc);
            x = dpix * 100 / 96;
        }
        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            LogHelper.WriteWithMethod();
            IsSupportHDD = ReadSetting("IsSupportHDD");
            IsEnableHDD = ReadSetting("IsEnableHDD");
            // MainWindowViewModel reads the table in its constructor, so it is merged before
            // StartupUri makes the main window.
            LanguageTable.Load();
            base.OnStartup(e);
        }

        private static bool ReadSetting(string name)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[name], out value) && value;
        }

        public static bool ShowMessageBox(string text, bool isShowOk, bool isShowCancel, string imgStyle)
        {
            TPUMessageDialog dialog = new TPUMessageDialog(text, isShowOk, isShowCancel, imgStyle);
            return dialog.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the message for a library result: errors (below 100) with the warning mark,
        /// outcomes with the icon.
        /// </summary>
        public static void ResultMessBox(int code)
        {
            ShowMessageBox(MessageText((EnumTpudllRet)code), true, false, code < 100 ? "WarningTemplate" : "TpuIcon");
        }

        /// <summary>
        /// Asks a question with OK and Cancel. After an outcome (100 and above) its message is the
        /// first line and the question the second.
        /// </summary>
        public static bool QuestionMessBox(EnumQuestion question, int code)
        {
            TPUMessageDialog dialog = code >= 100
                ? new TPUMessageDialog(MessageText((EnumTpudllRet)code), MessageText(question), true, true, "TpuIcon")
                : new TPUMessageDialog(MessageText(question), true, true, "TpuIcon");
            return dialog.ShowDialog() == true;
        }

        /// <summary>
        /// The text named after an enum member less "Enum_"; a code with no message shows as itself.
        /// </summary>
        private static string MessageText(Enum member)
        {
            string key = member.ToString().Replace("Enum_", string.Empty);
            return Current.TryFindResource(key) as string ?? key;
        }

        public static void CreatePasswordFile(string password)
        {
            LogHelper.WriteWithMethod();
            SaveFileDialog fileDialog = new SaveFileDialog
            {
                Filter = "Text files (*.txt)|*.txt",
                DefaultExt = ".txt"
            };
            if (fileDialog.ShowDialog() != true)
            {
                return;
            }
            try
            {
                File.WriteAllText(fileDialog.FileName, password);
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                ResultMessBox((int)EnumTpudllRet.Enum_ERROR_CREATE_FILE);
                return;
            }
            ResultMessBox((int)EnumTpudllRet.Enum_CREATE_PASSWORD_FILE);
        }
    }
}
