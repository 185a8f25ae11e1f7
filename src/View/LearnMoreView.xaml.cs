/*
 * Shows a modal dialog, owned by the main window, that displays an RTF document read from a folder
 * beside the running executable in the current application language. The bool constructor first
 * chains to the parameterless one, which wires focus, keyboard, drag and touch handling. It then
 * picks the folder, relabels the buttons Yes and No when a cancel choice is offered, and loads the
 * text. Once the window has loaded, every item of its system menu is removed. Confirm gives a
 * DialogResult of true; cancel, close and Escape give false.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using IXDEMEX.Base;
using System.Windows.Interop;
using IXDEMEX.ViewModel;
using IXDEMEX.LanguageTableFactory;
using System.IO.Compression;

namespace IXDEMEX.View
{
    /// <summary>
    /// LearnMoreView.xaml 的交互逻辑
    /// </summary>
    public partial class LearnMoreView : Window
    {
        /// <summary>
        /// Names of the content folders beside the executable; the bool constructor copies one of
        /// them into fileName before the content is loaded.
        /// </summary>
        private const string HDDNOTICE = "HDDNotice";
        private const string LEARNMORE = "LearnMore";
        /// <summary>
        /// Win32 MF_BYPOSITION flag: DeleteMenu reads its second argument as a zero-based item
        /// position rather than a command id.
        /// </summary>
        private const uint MF_BYPOSITION = 0x400;
        /// <summary>
        /// Stays empty when only the parameterless constructor is used, since that path never calls
        /// ToLoadContentData.
        /// </summary>
        string fileName = string.Empty;


        public LearnMoreView()
        {

            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.setBtn.Loaded += new RoutedEventHandler((e, o) =>
            {
                setBtn.Focus();
            });

            // The system-menu removal runs on Loaded, by which point the window handle that
            // WindowInteropHelper returns already exists.
            this.Loaded += new RoutedEventHandler((sendre, e) =>
            {
                Window_SourceInitialized(sendre, e);
            });

            this.PreviewKeyDown += new KeyEventHandler((sendre, e) =>
            {
                // Escape closes with false only while the cancel button is enabled; Enter confirms
                // only when cancel is hidden, which is the LearnMore mode.
                if (e.Key == Key.Escape)
                {
                    if (this.cancel.IsEnabled)
                    {
                        this.DialogResult = false;
                        e.Handled = true;
                        this.Close();
                    }
                }
                else if (e.Key == Key.Enter)
                {
                    if (!this.cancel.IsVisible)
                    {
                        set_Click(sendre, e);
                    }
                }
            });
            // Both pointer movement and focus set the outline brush from the LearnMoreOuteLine
            // resource; nothing here restores the earlier brush.
            this.richTxt.MouseMove += new MouseEventHandler((e, o) =>
            {
                richTxt.BorderBrush = (Brush)this.TryFindResource("LearnMoreOuteLine");
            });

            this.richTxt.GotFocus += new RoutedEventHandler((e, o) =>
            {
                richTxt.BorderBrush = (Brush)this.TryFindResource("LearnMoreOuteLine");
            });
            this.titlebar.MouseLeftButtonDown += new MouseButtonEventHandler((e, o) =>
            {
                this.DragMove();
            });
            // Touch enter, move and down on the title bar are marked handled, so they do not
            // bubble on to handlers further up the tree.
            this.titlebar.AddHandler(TouchEnterEvent, new EventHandler<TouchEventArgs>(LearnMoreDialog_TouchEnter));
            this.titlebar.AddHandler(TouchMoveEvent, new EventHandler<TouchEventArgs>(LearnMoreDialog_TouchEnter));
            this.titlebar.AddHandler(TouchDownEvent, new EventHandler<TouchEventArgs>(LearnMoreDialog_TouchEnter));
        }

        private void LearnMoreDialog_TouchEnter(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="IsShowCancel"></param>
        public LearnMoreView(bool IsShowCancel)
            : this()
        {
            // True selects the HDDNotice folder with Yes and No labels and a visible cancel
            // button; false selects LearnMore and collapses cancel.
            if (IsShowCancel)
            {
                fileName = HDDNOTICE;
                setBtn.Content = Application.Current.TryFindResource("Common_Yes").ToString();
                cancel.Content = Application.Current.TryFindResource("Common_No").ToString();
            }
            else
            {
                fileName = LEARNMORE;
            }
            cancel.Visibility = IsShowCancel ? Visibility.Visible : Visibility.Collapsed;
            // Must run after fileName is set, because the file path is built from it.
            ToLoadContentData();
        }
        /// <summary>
        /// 加载文件中数据内容
        /// </summary>
        /// <param name="richTextBox"></param>
        /// <param name="filename"></param>
        private static void LoadTextFile(RichTextBox richTextBox, string filename)
        {
            try
            {
                // A missing file returns quietly and leaves the box with whatever content it
                // already has. Only FileNotFoundException is caught below, so other load errors
                // reach the caller.
                if (!File.Exists(filename))
                    return;
                TextRange textRange = new TextRange(
                    // IntPos of start of total content
                    richTextBox.Document.ContentStart,
                    // IntPos at end of total content
                   richTextBox.Document.ContentEnd);
                // The file is opened read-only with FileShare.ReadWrite, so it can be read even
                // while another process has it open for writing. TextRange.Load then replaces the
                // whole document with the parsed RTF.
                using (FileStream fStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    textRange.Load(fStream, DataFormats.Rtf);
                }

            }
            catch (FileNotFoundException ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void ToLoadContentData()
        {
            string exePath = Process.GetCurrentProcess().MainModule.FileName;
            string directoryPath = Directory.GetParent(exePath).FullName;
            // Produces the path exe folder, then fileName, then the current language followed by
            // .rtf, so each content folder holds one RTF file per language value.
            string fileItem = directoryPath + "\\" + fileName + "\\" + App.CurrentLanguage + ".rtf";
            LoadTextFile(richTxt, fileItem);
        }

        /// <summary>
        /// 按下[我知道了]确认按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void set_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = false;
            this.Close();
        }
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                IntPtr hWnd = wih.Handle;

                IntPtr sysMenu = App.GetSystemMenu(hWnd, 0);

                int count = App.GetMenuItemCount(sysMenu);

                // Deletes by position from the last item down to 0, so each deletion leaves the
                // positions of the items still to be removed unchanged; counting upward would skip
                // items.
                for (int i = count - 1; i >= 0; i--)
                {
                    App.DeleteMenu(sysMenu, (uint)i, MF_BYPOSITION);
                }
            }
            catch (Exception error)
            {
                LogHelper.WriteException(error);
            }
        }
    }
}
