/*
 * Runs the main window and keeps it sized and centred on the screen's work area. At construction
 * InitWindowsPosition reads the screen scale into App.dDpi and shrinks the window and viewBox when
 * MaxWidth or MaxHeight, in physical pixels, would not fit. Later, settings and display change
 * messages reach WndProc, which posts message 0x4F9 back to the window. That message's handler,
 * like StateChanged, calls UpdateWindowsPosition, which re-measures the work area, resizes if it
 * moved by more than a pixel, recentres, and then recentres any other open windows over this one.
 * WndProc also shuts down on suspend and switches input language to en-US, and the previous
 * language is restored on close.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using IXDEMEX.Base;
using IXDEMEX.ViewModel;


namespace IXDEMEX
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Holds the window's HWND source once OnSourceInitialized runs, so WndProc can be hooked
        /// into it.
        /// </summary>
        private HwndSource hwndSource;
        /// <summary>
        /// Last valid list selection, used to put the selection back when the list box is cleared
        /// to -1.
        /// </summary>
        private int currentSelectIndex;
        private const int ENUM_CURRENT_SETTINGS = -1;

        private bool settinghaschange = false;

        //X 轴缩放比例
        private double LastDisplayX;
        //Y 轴缩放比例
        private double LastDisplayY;
        /// <summary>
        /// Window handle that WndProc posts message 0x4F9 to; it is filled in by the Loaded
        /// handler, so it is zero before then.
        /// </summary>
        private IntPtr MainwindowHandle;

        //系统桌面区域
        Rectangle gLastWorkArea;

        public MainWindow()
        {
            LogHelper.WriteWithMethod();
            InitializeComponent();
            this.DataContext = MainWindowViewModel.Instance;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MainWindow_MouseLeftButtonDown);
            // Stops the list from being left with no selection: a deselect sets SelectedIndex back
            // to the remembered index, which raises SelectionChanged again with a valid index that
            // is then stored.
            this.listbox.SelectionChanged += delegate(object e, SelectionChangedEventArgs o)
            {
                if (this.listbox.SelectedIndex == -1)
                {
                    this.listbox.SelectedIndex = this.currentSelectIndex;
                }
                this.currentSelectIndex = this.listbox.SelectedIndex;
            };
            // By Loaded the window has a handle, so the system menu can be emptied and the process
            // main window handle read for later PostMessage calls.
            this.Loaded += delegate(object sendre, RoutedEventArgs e)
            {
                LogHelper.WriteWithMethod();
                if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                {
                    // Sends WM_INPUTLANGCHANGE, so the WndProc branch for it below switches input
                    // to en-US.
                    App.SendMessage(Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                }

                Window_SourceInitialized(sendre, e);
                MainwindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            };
            // DragMove throws when the left button is no longer down, so the exception is
            // swallowed to keep a quick click from crashing the window.
            this.titlebar.MouseLeftButtonDown += delegate(object e, MouseButtonEventArgs o)
            {
                try
                {
                    this.DragMove();
                }
                catch (Exception)
                {
                }
            };
            // Touch enter, move and down on the title bar are marked handled so they stop routing
            // there.
            this.titlebar.AddHandler(UIElement.TouchEnterEvent, new EventHandler<TouchEventArgs>(this.TPUMainDialog_TouchEnter));
            this.titlebar.AddHandler(UIElement.TouchMoveEvent, new EventHandler<TouchEventArgs>(this.TPUMainDialog_TouchEnter));
            this.titlebar.AddHandler(UIElement.TouchDownEvent, new EventHandler<TouchEventArgs>(this.TPUMainDialog_TouchEnter));

            //  捕获DPI变化消息
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += delegate(object sender, EventArgs e)
            {
                int dpix, dpiy, x;
                App.GetDPI(Process.GetCurrentProcess().MainWindowHandle, out dpix, out dpiy, out x);

                // Width and MaxWidth are raised by one and lowered again, so both end at their old
                // values after two changes to the window's size.
                this.MaxWidth += 1;
                this.Width += 1;
                this.Width -= 1;
                this.MaxWidth -= 1;
            };

            // A maximized state is turned straight back to Normal, so the window keeps the size
            // chosen by the positioning code, and it is then recentred.
            this.StateChanged += delegate(object e, EventArgs o)
            {
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    this.WindowState = System.Windows.WindowState.Normal;
                }
                UpdateWindowsPosition();
            };

            // Runs at the end of construction, before the window is shown, so the first display
            // already uses the fitted size and centred position.
            InitWindowsPosition();
        }

        private void TPUMainDialog_TouchEnter(object sender, TouchEventArgs e)
        {
            LogHelper.WriteWithMethod();
            e.Handled = true;
        }

        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LogHelper.WriteWithMethod();
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            LogHelper.WriteWithMethod();
            base.OnSourceInitialized(e);
            this.hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (this.hwndSource != null)
            {
                // The hook is attached as soon as the HWND exists, so WndProc sees messages from
                // then on, including the WM_INPUTLANGCHANGE sent from Loaded.
                this.hwndSource.AddHook(new HwndSourceHook(WndProc));
            }
        }

        //根据hDC取DPI,屏幕的，不是窗口的。
        private void GetDisplayDPI(ref double dDPI)
        {
            //  DPI感知，取消Windows缩放对本程序的影响
            App.SetProcessDPIAware();
            IntPtr _hdc = App.GetDC(IntPtr.Zero);
            dDPI = App.GetDeviceCaps(_hdc, 88);
            App.ReleaseDC(IntPtr.Zero, _hdc);
            // Dividing the value read at capability index 88 by 96 gives a scale factor: a reading
            // of 144 becomes 1.5, and 96 becomes 1.
            dDPI = dDPI / 96 ;
        }

        //得到系统桌面区域
        void GetCurWorkArea(ref Rectangle workAreaRect)
        {
            // Takes the working area, in physical pixels, of the screen holding the process main
            // window; Screen.WorkingArea leaves out the taskbar.
            workAreaRect = System.Windows.Forms.Screen.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }

        //判断桌面区域是否变化
        bool isWorkAreaChanged(Rectangle lastWorkArea, Rectangle currWorkArea)
        {
            bool ret = false;
            double x = lastWorkArea.Width - currWorkArea.Width;
            double y = lastWorkArea.Height - currWorkArea.Height;
            double z = lastWorkArea.Left - currWorkArea.Left;

            // Differences of at most one pixel in width, height or left edge count as no change;
            // the top edge is not compared, so a move that changes only Top reports false.
            if (Math.Abs(x) <= 1 && Math.Abs(y) <= 1 && Math.Abs(z) <= 1)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        //判断是否被缩放
        bool isZoomView(Rectangle workArea, double dDPI, ref double zoomRate)
        {
            bool ret = false;
            double x = 0;
            double y = 0;
            zoomRate = 0;
            // Each axis's shrink factor is its overflow plus a 40-pixel margin, divided by the
            // needed size. With MaxWidth 800 at scale 1.5 (1200 px) and a 1000 px work area, x =
            // (1200 - 1000 + 40) / 1200 = 0.2, so the fitted 960 px leaves 40 px spare.
            if (this.MaxWidth*dDPI > workArea.Width)
            {
                x = (this.MaxWidth*dDPI - workArea.Width + 40)/(this.MaxWidth*dDPI);
                ret = true;
            }

            if (this.MaxHeight*dDPI > workArea.Height)
            {
                y = (this.MaxHeight*dDPI - workArea.Height + 40)/(this.MaxHeight*dDPI);
                ret = true;
            }
            // The larger factor is used for both axes, so width and height shrink by the same
            // rate; an axis that fits contributes 0.
            zoomRate = x > y ? x : y;

            return ret;
        }

        //初始可视区域大小和位置
        void InitWindowsPosition()
        {
            LogHelper.WriteWithMethod();
            double dZoomRate = 0;

            // Reads the scale into the shared App.dDpi, which UpdateWindowsPosition then reuses
            // without reading it again.
            GetDisplayDPI(ref App.dDpi);
            GetCurWorkArea(ref gLastWorkArea);
            if (isZoomView(this.gLastWorkArea, App.dDpi, ref dZoomRate))
            {
                // The scaled size goes to both the viewBox and the window, and the Min values are
                // set to match, so the window is not made smaller than the fitted size.
                viewBox.MinWidth = this.MaxWidth * (1 - dZoomRate);
                viewBox.Width = this.MaxWidth * (1 - dZoomRate);
                viewBox.MinHeight = this.MaxHeight * (1 - dZoomRate);
                viewBox.Height = this.MaxHeight * (1 - dZoomRate);

                this.MinWidth = this.MaxWidth * (1 - dZoomRate);
                this.Width = this.MaxWidth * (1 - dZoomRate);
                this.MinHeight = this.MaxHeight * (1 - dZoomRate);
                this.Height = this.MaxHeight * (1 - dZoomRate);
            }

            //初始化Window位置
            
            this.Top = this.gLastWorkArea.Top / App.dDpi + (this.gLastWorkArea.Height / App.dDpi - this.MinHeight) / 2;
            // Work area values are physical pixels, so they are divided by App.dDpi to get WPF
            // units before centring on MinHeight and MinWidth. Example: top 0, height 1040, scale
            // 1.5 gives 693.3 units, and with MinHeight 480 the top is (693.3 - 480) / 2, about
            // 106.7.
            this.Left = this.gLastWorkArea.Left / App.dDpi + (this.gLastWorkArea.Width / App.dDpi - this.MinWidth) / 2;

        }

        void UpdateWindowsPosition()
        {
            LogHelper.WriteWithMethod();
            // A minimized window is left alone, so its size and position are not recalculated
            // while hidden.
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                return;
            }
            double dZoomRate = 0;
            Rectangle currDesktopArea = new Rectangle();
            GetCurWorkArea(ref currDesktopArea);  //每次都取一下桌面大小

            // Size is recalculated only when the work area moved by more than a pixel, and the new
            // area becomes the reference for the next check; recentring below happens either way.
            if (isWorkAreaChanged(gLastWorkArea, currDesktopArea))
            {
                gLastWorkArea = currDesktopArea;
                if (isZoomView(currDesktopArea, App.dDpi, ref dZoomRate))
                {
                    viewBox.MinWidth = this.MaxWidth * (1 - dZoomRate);
                    viewBox.Width = this.MaxWidth * (1 - dZoomRate);
                    viewBox.MinHeight = this.MaxHeight * (1 - dZoomRate);
                    viewBox.Height = this.MaxHeight * (1 - dZoomRate);

                    this.MinWidth = this.MaxWidth * (1 - dZoomRate);
                    this.Width = this.MaxWidth * (1 - dZoomRate);
                    this.MinHeight = this.MaxHeight * (1 - dZoomRate);
                    this.Height = this.MaxHeight * (1 - dZoomRate);
                }
                else   //这里需要还原成最大尺寸，请注意
                {
                    viewBox.Width = this.MaxWidth;
                    viewBox.MinWidth = this.MaxWidth;
                    viewBox.Height = this.MaxHeight;
                    viewBox.MinHeight = this.MaxHeight;

                    this.Width = this.MaxWidth;            //这里需要还原宽度，显示不再被缩放，请注意
                    this.MinWidth = this.MaxWidth;
                    this.Height = this.MaxHeight;            //这里需要还原高度，显示不再被缩放，请注意
                    this.MinHeight = this.MaxHeight;
                }
            }
            //Window居中显示
            this.Top = currDesktopArea.Top / App.dDpi + (currDesktopArea.Height / App.dDpi - this.MinHeight) / 2;
            this.Left = currDesktopArea.Left / App.dDpi + (currDesktopArea.Width / App.dDpi - this.MinWidth) / 2;

            // A Windows count above one means another window of this application is open, and
            // those windows are recentred over this one.
            if (Application.Current.Windows.Count > 1)
            {
                UpdateChildWindowsPosition();
            }
        }

        private void UpdateChildWindowsPosition()
        {
            LogHelper.WriteWithMethod();
            foreach (Window childWindow in Application.Current.Windows)
            {
                LogHelper.WriteObject(childWindow);
                if (childWindow != null && !(childWindow is MainWindow))
                {
                    // Offsets centre the child over the main window using the main window's
                    // rendered ActualWidth and ActualHeight and the child's set Width and Height.
                    double left = (Application.Current.MainWindow.ActualWidth - childWindow.Width) / 2.0;
                    double top = (Application.Current.MainWindow.ActualHeight - childWindow.Height) / 2.0;
                    childWindow.Left = Application.Current.MainWindow.Left + left;
                    childWindow.Top = Application.Current.MainWindow.Top + top;
                    
                    // Raising and lowering MaxWidth and Width by one ends at the child's original
                    // values.
                    childWindow.MaxWidth += 1;
                    childWindow.Width += 1;
                    childWindow.Width -= 1;
                    childWindow.MaxWidth -= 1;
                }
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero in every branch except the suspend query; handled stays false only
        /// for unlisted messages and WM_SYSCOMMAND, so default processing runs for those.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr winParam, IntPtr ptrParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)Message.WM_POWERBROADCAST:
                    // On a suspend query the app shuts down and returns 1; on the suspend itself
                    // it shuts down and passes the wParam value to App.PasswordCom.ForceQuit.
                    if (winParam == new IntPtr((int)Message.PBT_APMQUERYSUSPEND))
                    {
                        App.Current.Shutdown();
                        return new IntPtr(1);
                    }
                    else if (winParam == new IntPtr((int)Message.PBT_APMSUSPEND))
                    {
                        App.Current.Shutdown();
                        App.PasswordCom.ForceQuit((uint)(int)winParam);
                    }
                    break;

                case (int)Message.WM_INPUTLANGCHANGE:
                    // The non-en-US language is saved in App.previousCulture for ButtonClose_Click
                    // to restore. The switch to en-US is queued on the dispatcher rather than made
                    // inside the hook, and it is skipped when App.needchangepreviousCulture is
                    // set.
                    if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                    {
                        App.previousCulture = InputLanguageManager.Current.CurrentInputLanguage;
                        if (!App.needchangepreviousCulture)
                        {
                            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new ThreadStart(() =>
                                {
                                    InputLanguageManager.Current.CurrentInputLanguage = new CultureInfo("en-US");
                                }));
                        }
                        handled = true;
                    }
                    break;
                //Window 还原到正常时
                case (int)Message.WM_SETFORCE:
                    this.WindowState = System.Windows.WindowState.Normal;
                    break;

                //缩放响应
                case 0x4F9:
                    UpdateWindowsPosition();
                    handled = true;
                    break;

                case (int)Message.WM_SETTINGCHANGE:
                case (int)Message.WM_DISPLAYCHANGE:
                    // Instead of resizing inside this message, a 0x4F9 message is posted, so
                    // UpdateWindowsPosition runs later from the queue after the settings or
                    // display change has been handled.
                    App.PostMessage(MainwindowHandle, 0x4F9, 0);
                    handled = true;
                    return IntPtr.Zero;

                //捕获关闭消息
                case (int)Message.WM_SYSCOMMAND:
                    // settinghaschange is cleared on every system command, and returning without
                    // setting handled lets default handling run.
                    if (this.settinghaschange)
                    {
                        App.PostMessage(MainwindowHandle, 0x4F9, 0);
                    }
                    this.settinghaschange = false;
                    return IntPtr.Zero;

                default:
                    return IntPtr.Zero;
            }
            handled = true;
            return IntPtr.Zero;
        }

        #region Button_Event
        private void ButtonMinimize_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod();
            this.RightContentScrollViewer.Focus();
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod();
            this.Close();
            // The input language is put back after Close if one was saved when WM_INPUTLANGCHANGE
            // switched to en-US.
            if (App.previousCulture != null)
            {
                InputLanguageManager.Current.CurrentInputLanguage = App.previousCulture;
            }
        }
        #endregion

        #region DisableMax
        /// <summary>
        /// Empties the window's system menu; any error is logged rather than thrown.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            LogHelper.WriteWithMethod();
            try
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                IntPtr hwnd = helper.Handle;

                IntPtr oldMenu = App.GetSystemMenu(hwnd, 0);
                int count = App.GetMenuItemCount(oldMenu);
                // Items are deleted from the last position down, because each deletion by position
                // shifts the later items up; going upward from 0 would skip every other item.
                for (int i = count - 1; i >= 0; i--)
                {
                    App.DeleteMenu(oldMenu, (uint)i, App.MF_BYPOSITION);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
        #endregion
    }
}
