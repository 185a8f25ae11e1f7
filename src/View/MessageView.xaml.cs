/*
 * Shows a modal message dialog with one or two text lines, optional OK and Cancel buttons and an
 * optional icon chosen by resource key. The four-argument constructor fills in the text and button
 * visibility and hides both icons; the overloads that take an image key then show at most one
 * icon. Height is set first in the constructor and again on Loaded, from the measured sections.
 * Loaded also gives the buttons equal widths and empties the system menu. OK gives a DialogResult
 * of true; Cancel, close and Escape give false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using IXDEMEX.ViewModel;
using IXDEMEX.Base;
using System.Windows.Interop;
using IXDEMEX.LanguageTableFactory;
using System.Windows.Input;


namespace IXDEMEX.View
{
    /// <summary>
    /// MessageView.xaml 的交互逻辑
    /// </summary>
    public partial class TPUMessageDialog : Window
    {
        private const uint MF_BYPOSITION = 0x400;

        public TPUMessageDialog()
        {
            InitializeComponent();

            // Cleared here and rebuilt on Loaded from the measured heights of the header, content
            // and button bar.
            rootBorder.Height = 0;
            this.PreviewKeyDown += new KeyEventHandler((sendre,e) => {
                // Enter confirms when Cancel is hidden or OK has focus, and cancels when Cancel
                // has focus; the key is marked handled in each case.
                if (e.Key == Key.Enter)
                {
                    if (this.Cancel.Visibility != System.Windows.Visibility.Visible)
                    {
                        ButtonOK_Click(this, e);
                    }
                    else if (OK.IsFocused)
                    {
                        ButtonOK_Click(this, e);
                    }
                    if (Cancel.IsFocused)
                    {
                        ButtonCancel_Click(this, e);
                    }
                    e.Handled = true;
                }

                // Escape always closes with false, whichever buttons are shown.
                if (e.Key == Key.Escape)
                {
                    this.DialogResult = false;
                    e.Handled = true;
                    this.Close();
                }
            
            });
            this.AddHandler(TouchEnterEvent, new EventHandler<TouchEventArgs>(TPUMessageDialog_TouchEnter));
            this.AddHandler(TouchMoveEvent, new EventHandler<TouchEventArgs>(TPUMessageDialog_TouchEnter));
            this.AddHandler(TouchDownEvent, new EventHandler<TouchEventArgs>(TPUMessageDialog_TouchEnter));

            this.Loaded += new RoutedEventHandler((sendre,e) => {
                // OK gets focus first, so with both buttons shown Enter confirms until focus moves
                // to Cancel.
                OK.Focus();
                SetViewHeight();
                // Both buttons take the wider measured width; for example, OK at 60 and Cancel at
                // 84 both become 84. A collapsed button measures 0, so it never wins.
                if (OK.ActualWidth > Cancel.ActualWidth)
                {
                    OK.Width = Cancel.Width = OK.ActualWidth;
                }
                else
                {
                    Cancel.Width = OK.Width = Cancel.ActualWidth;
                }

                // With neither icon shown, both text blocks are fixed at 389 wide.
                if (imgBorderIcon.Visibility == System.Windows.Visibility.Collapsed && imgBorder.Visibility == System.Windows.Visibility.Collapsed)
                {
                    txtMsg.Width = 389;
                    txtMsg2.Width = 389;
                }
                // Rebuilds the border height as the sum of the header, content and button bar
                // heights plus their top and bottom margins; for example, 40+4+4, 120+10+10 and
                // 50+0+6 give 244. The window Height keeps the value from the SetViewHeight call
                // above.
                this.rootBorder.Height = 0;
                this.rootBorder.Height += this.headPanel.ActualHeight + this.headPanel.Margin.Top + this.headPanel.Margin.Bottom;
                this.rootBorder.Height += this.Content.ActualHeight + this.Content.Margin.Top + this.Content.Margin.Bottom;
                this.rootBorder.Height += this.BottonBar.ActualHeight + this.BottonBar.Margin.Top + this.BottonBar.Margin.Bottom;
                // Runs last, once the handle exists, to strip the system menu.
                Window_SourceInitialized(sendre, e);
            });

            this.MouseLeftButtonDown += new MouseButtonEventHandler((e, o) =>
            {
                this.DragMove();
            });
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            
                // The main window becomes owner only once it has loaded. A null MainWindow throws
                // NullReferenceException on IsLoaded; this is logged, and the dialog then has no
                // owner.
                try
                {
                    if (App.Current.MainWindow.IsLoaded)
                    {
                        this.Owner = App.Current.MainWindow;
                    }
                }

                catch (NullReferenceException ep)
                {
                    LogHelper.WriteException(ep);
                }
        }

        private void TPUMessageDialog_TouchEnter(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="msg"></param>
        public TPUMessageDialog(string msg, string msg2, bool isShowOk, bool isShowCancle) : this()
        {
            this.txtMsg.Text = msg;
            // Only an exact string.Empty collapses the second line; null is not equal to
            // string.Empty, so it is assigned as the text and the block stays visible.
            if (msg2 != string.Empty)
            {
                this.txtMsg2.Text = msg2;
            }
            else
            {
                this.txtMsg2.Visibility = System.Windows.Visibility.Collapsed;
            }
            this.OK.Visibility = isShowOk ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.Cancel.Visibility = isShowCancle ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // Both icons start hidden; the image overloads then show at most one of them.
            this.imgBorderIcon.Visibility = System.Windows.Visibility.Collapsed;
            this.imgBorder.Visibility = System.Windows.Visibility.Collapsed;
            SetViewHeight();
        
        }

        /// <summary>
        /// 重载一个构造函数  只有一个ok按钮时 imgStyle=null
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isShowOk"></param>
        /// <param name="isShowCancle"></param>
        /// <param name="imgStyleString"></param>
        public TPUMessageDialog(string msg, string msg2, bool isShowOk, bool isShowCancle, string imgStyleString)
            : this(msg, msg2, isShowOk, isShowCancle)
        {
            try
            {
                // The key TpuIcon is loaded as an ImageBrush for the icon border's background. Any
                // other non-blank key is loaded as a ControlTemplate for the image border, and a
                // null or blank key hides both and also collapses Space. A failed cast is caught
                // and logged, and the dialog is still constructed.
                if (!string.IsNullOrWhiteSpace(imgStyleString) && imgStyleString == "TpuIcon")
                {
                    this.imgBorderIcon.Background = (ImageBrush)this.TryFindResource(imgStyleString);
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Visible;
                    this.imgBorder.Visibility = System.Windows.Visibility.Collapsed;

                }
                else if (!string.IsNullOrWhiteSpace(imgStyleString) && imgStyleString != "TpuIcon")
                {
                    this.imgBorder.Template = (ControlTemplate)TryFindResource(imgStyleString);

                    this.imgBorder.Visibility = System.Windows.Visibility.Visible;
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.imgBorder.Visibility = System.Windows.Visibility.Collapsed;
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Collapsed;
                    Space.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

     
        /// <summary>
        /// 根据imgStyleString的不同  显示不同的
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isShowOk"></param>
        /// <param name="isShowCancle"></param>
        /// <param name="imgStyleString"></param>
        public TPUMessageDialog(string msg, bool isShowOk, bool isShowCancle, string imgStyleString)
            : this(msg, string.Empty, isShowOk, isShowCancle)
        {
            // Same icon selection as the five-argument overload, for a single message line: msg2
            // is string.Empty, so the second text block is collapsed.
            try
            {
                if (!string.IsNullOrWhiteSpace(imgStyleString) && imgStyleString == "TpuIcon")
                {
                    this.imgBorderIcon.Background = (ImageBrush)this.TryFindResource(imgStyleString);
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Visible;
                    this.imgBorder.Visibility = System.Windows.Visibility.Collapsed;

                }
                else if (!string.IsNullOrWhiteSpace(imgStyleString) && imgStyleString != "TpuIcon")
                {
                    this.imgBorder.Template = (ControlTemplate)TryFindResource(imgStyleString);

                    this.imgBorder.Visibility = System.Windows.Visibility.Visible;
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.imgBorder.Visibility = System.Windows.Visibility.Collapsed;
                    this.imgBorderIcon.Visibility = System.Windows.Visibility.Collapsed;
                    Space.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void SetViewHeight()
        {
            // Adds the two text blocks' measured heights to the border's current ActualHeight and
            // copies the result to the window; before the first layout pass these measured values
            // are 0.
            this.rootBorder.Height = this.rootBorder.ActualHeight + txtMsg.ActualHeight + txtMsg2.ActualHeight;
            this.Height = this.rootBorder.Height;
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a ShowDialog call with that result; it throws
            // InvalidOperationException if the window was opened with Show.
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// 确认事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Close button handler, with the same result as Cancel.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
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

                // Removes items from the last position down, so earlier positions do not shift
                // during the loop, leaving the system menu empty.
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
