/*
 * Runs the dialog that sets, changes or deletes a user or supervisor password, and adapts its
 * title, texts and visible sections to the mode chosen at construction. Input in the two password
 * boxes is filtered in layers: key-down handlers block paste, numeric-keypad keys and typing past
 * 50 characters, while text-input handlers reject non-ASCII text and characters that
 * App.PasswordCom does not accept, and right-click and the menu key are swallowed. When a language
 * other than en-US is active, a WM_INPUTLANGCHANGE message lets WndProc switch the focused box
 * back to en-US. The Set button, or Enter when no other control claims it, validates the two
 * entries and may require confirmation through LearnMoreView for the HDD option. It then passes
 * the view model to a supervisor or user save method chosen from the view model's flags, and on
 * load the window fits its root border to its visible parts and empties its system menu.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IXDEMEX.ViewModel;
using IXDEMEX.View;
using IXDEMEX.Base;
using System.Windows.Interop;
using System.Windows.Markup;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Media;


namespace IXDEMEX
{
    /// <summary>
    /// SetPasswordView.xaml 的交互逻辑：設置、修改、刪除密碼對話框
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class SetPasswordView : Window
    {
        #region 变量
        /// <summary>
        /// True when the dialog was built for the supervisor password. It is set only by the
        /// two-argument constructor and read in set_Click to skip the LearnMoreView confirmation
        /// for the HDD option.
        /// </summary>
        private bool isSuper;
        /// <summary>
        /// Set at the start of set_Click and cleared again when validation fails or the HDD
        /// confirmation is declined, so it stays true only if every check passed; the delete
        /// branches set it again explicitly.
        /// </summary>
        private Boolean isUseSetCommand;
        #endregion
        #region 属性
        /// <summary>
        /// Read-only view of isUseSetCommand for the code that shows this dialog.
        /// </summary>
        public Boolean IsUseSetCommand
        {
            get { return this.isUseSetCommand; }
        }
        #endregion

        /// <summary>
        /// SetPasswordView構造函數
        /// </summary>
        public SetPasswordView()
        {
            // InitializeComponent must run first, because every handler below is attached to named
            // elements such as input, inputAgain, bor and borAgain that it creates.
            InitializeComponent();
            // Touch enter, move and down anywhere in the window are marked handled by
            // TPUPasswordDialog_TouchEnter, so they are not processed further; in WPF a handled
            // touch event is not promoted to mouse input.
            this.AddHandler(FrameworkElement.TouchEnterEvent, new EventHandler<TouchEventArgs>(this.TPUPasswordDialog_TouchEnter));
            this.AddHandler(FrameworkElement.TouchMoveEvent, new EventHandler<TouchEventArgs>(this.TPUPasswordDialog_TouchEnter));
            this.AddHandler(FrameworkElement.TouchDownEvent, new EventHandler<TouchEventArgs>(this.TPUPasswordDialog_TouchEnter));
            //the part of  input box and inputagain box
            input.PreviewKeyUp += (a, b) =>
            {
                // The Apps (context menu) key is swallowed on key-up, and together with the
                // right-click block below this keeps the box's context menu from opening.
                if (b.Key == Key.Apps)
                {
                    b.Handled = true;
                }
            };

            // Same menu-key block for the confirmation box.
            inputAgain.PreviewKeyUp += (a, b) =>
            {
                if (b.Key == Key.Apps)
                {
                    b.Handled = true;
                }
            };

            input.PreviewKeyDown += (a, b) =>
            {
                // Enter is left untouched here so that the window-level PreviewKeyDown decides
                // what it does.
                if (b.Key == Key.Return)
                {
                    return;
                }

                if (b.Key == Key.V)
                {
                    // Ctrl+V with either Ctrl key is swallowed, so a password cannot be pasted and
                    // has to be typed.
                    if (b.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || b.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                    {
                        b.Handled = true;
                        return;
                    }
                }

                // Numeric keypad digits and operators, plus Oem102, are rejected outright, so only
                // the main keyboard can enter characters.
                if (b.Key == Key.NumPad0 || b.Key == Key.NumPad1 || b.Key == Key.NumPad2 ||
                    b.Key == Key.NumPad3 || b.Key == Key.NumPad4 || b.Key == Key.NumPad5 ||
                    b.Key == Key.NumPad6 || b.Key == Key.NumPad7 || b.Key == Key.NumPad8 ||
                    b.Key == Key.NumPad9 || b.Key == Key.Add || b.Key == Key.Multiply ||
                    b.Key == Key.Divide || b.Key == Key.Subtract || b.Key == Key.Decimal || b.Key == Key.Oem102)
                {
                    b.Handled = true;
                    return;
                }

                // At the 50-character limit, any key that would add a character is swallowed and
                // plays Ding.wav: the OEM punctuation range, D0 to Z (digits and letters) and
                // Space. Backspace, Delete and the arrow keys lie outside these ranges and still
                // work. For example, with 50 characters typed, pressing A beeps and adds nothing.
                if (input.Password.Length == 50)
                {
                    if ((b.Key >= Key.OemSemicolon && b.Key <= Key.OemBackslash) ||
                        (b.Key >= Key.D0 && b.Key <= Key.Z) || b.Key == Key.Space)
                    {
                        // The sound path is built from the running executable's folder, so
                        // Ding.wav must be placed next to it; SoundPlayer.Play returns without
                        // waiting for the sound to finish.
                        SoundPlayer prompt = new SoundPlayer(Directory.GetParent(Process.GetCurrentProcess().MainModule.FileName).FullName + Path.DirectorySeparatorChar + "Ding.wav");
                        prompt.Play();

                        b.Handled = true;
                    }
                }
            };

            // Second filter, which checks the text a key produces rather than the key itself.
            input.PreviewTextInput += (a, b) =>
            {
                int legalResult = 0;

                // If the active input language is not en-US, WM_INPUTLANGCHANGE is sent to the main
                // window so that WndProc below switches the language before more text arrives.
                if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                {
                    App.SendMessage(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                }

                // Empty text has no character to check and is left alone.
                if (b.Text == string.Empty)
                {
                    return;
                }

                // Only the first character is tested, and any code above 127 (outside ASCII) is
                // rejected, so accented or IME-composed characters never reach the password.
                if (b.Text.ToArray()[0] > 127)
                {
                    b.Handled = true;
                    return;
                }

                // IsLegalChar reports through legalResult, and only the value 1 lets the character
                // through. legalResult starts at 0, so a call that leaves it untouched counts as
                // illegal.
                App.PasswordCom.IsLegalChar(b.Text, ref legalResult);
                if (legalResult != 1)
                {
                    b.Handled = true;
                    return;
                }
                else
                {
                    // Handled false lets the character into the box.
                    b.Handled = false;
                }
            };

            // Right-click is swallowed on release in both boxes, so no context menu opens from the
            // mouse.
            input.PreviewMouseRightButtonUp += (sender, e) =>
            {
                e.Handled = true;
            };

            inputAgain.PreviewMouseRightButtonUp += (sender, e) =>
            {
                e.Handled = true;
            };
            // Same key filtering as the handler on input, including the 50-character limit and the
            // beep, applied to the confirmation box.
            inputAgain.PreviewKeyDown += (a, b) =>
            {
                if (b.Key == Key.Return)
                {
                    return;
                }

                if (b.Key == Key.V)
                {
                    if (b.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || b.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                    {
                        b.Handled = true;
                        return;
                    }
                }

                if (b.Key == Key.NumPad0 || b.Key == Key.NumPad1 || b.Key == Key.NumPad2 ||
                    b.Key == Key.NumPad3 || b.Key == Key.NumPad4 || b.Key == Key.NumPad5 ||
                    b.Key == Key.NumPad6 || b.Key == Key.NumPad7 || b.Key == Key.NumPad8 ||
                    b.Key == Key.NumPad9 || b.Key == Key.Add || b.Key == Key.Multiply ||
                    b.Key == Key.Divide || b.Key == Key.Subtract || b.Key == Key.Decimal || b.Key == Key.Oem102)
                {
                    b.Handled = true;
                    return;
                }

                if (this.inputAgain.Password.Length == 50)
                {
                    if ((b.Key >= Key.OemSemicolon && b.Key <= Key.OemBackslash) ||
                        (b.Key >= Key.D0 && b.Key <= Key.Z) || b.Key == Key.Space)
                    {
                        SoundPlayer prompt = new SoundPlayer(Directory.GetParent(Process.GetCurrentProcess().MainModule.FileName).FullName + Path.DirectorySeparatorChar + "Ding.wav");
                        prompt.Play();

                        b.Handled = true;
                    }
                }
            };
            // Mirrors the text filter on input: the language check runs, empty text passes,
            // non-ASCII is rejected, and then IsLegalChar must report 1.
            inputAgain.PreviewTextInput += (a, b) =>
            {
                int legalResult = 0;
                if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                {
                    App.SendMessage(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                }

                if (b.Text == string.Empty)
                {
                    return;
                }

                if (b.Text.ToArray()[0] > 127)
                {
                    b.Handled = true;
                    return;
                }

                App.PasswordCom.IsLegalChar(b.Text, ref legalResult);
                if (legalResult != 1)
                {
                    b.Handled = true;
                    return;
                }
                else
                {
                    b.Handled = false;
                }
            };

            // The dialog is owned by the application's main window and opens centred on it; Owner
            // is set here, before the dialog is shown.
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // A left-button press that no child handles starts a window drag, so the dialog can be
            // moved from any free spot.
            this.MouseLeftButtonDown += (a, b) => this.DragMove();
            // Enter is routed by focus. On Cancel it cancels, on LearnMore it runs the view
            // model's learn-more action, and on the HDD check box it toggles the box. Otherwise it
            // runs Set when that button is enabled. Because Preview events tunnel from the window
            // down, this handler sees the key before the password boxes do.
            this.PreviewKeyDown += (sendre, e) =>
            {
                if (e.Key == Key.Return)
                {
                    e.Handled = true;
                    if (this.cancel.IsFocused)
                    {
                        this.cancel_Click(this, e);
                    }
                    else if (this.LearnMore.IsFocused)
                    {
                        SetPasswordViewModel context = this.DataContext as SetPasswordViewModel;
                        context.LearnMoreHDD(false);
                    }
                    else if (this.isSurpotHDD.IsFocused)
                    {
                        // IsChecked is nullable, and any value other than true (false or null)
                        // becomes checked.
                        if (this.isSurpotHDD.IsChecked == true)
                        {
                            this.isSurpotHDD.IsChecked = false;
                        }
                        else
                        {
                            this.isSurpotHDD.IsChecked = true;
                        }
                    }
                    else if (this.set.IsEnabled)
                    {
                        this.set_Click(this, e);
                        e.Handled = true;
                    }
                }

                // Escape closes with DialogResult false, but only while Cancel is enabled, which
                // is the same condition a click on Cancel would need.
                if (e.Key == Key.Escape && this.cancel.IsEnabled)
                {
                    DialogResult = false;
                    e.Handled = true;
                    Close();
                }
            };
            // Keyboard focus starts in the first password box once it has loaded.
            input.Loaded += (e, o) => { input.Focus(); };
            // Each box's border uses the normal line brush when idle and the bold brush while
            // hovered or while keyboard focus is inside it; if the mouse leaves while focus
            // remains, the border stays bold.
            borAgain.Loaded += new RoutedEventHandler((e, o) => { borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush"); });
            borAgain.MouseEnter += new MouseEventHandler((e, o) => { borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold"); });
            borAgain.MouseLeave += new MouseEventHandler((e, o) =>
            {
                if (borAgain.IsKeyboardFocusWithin == false) borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush");
                else borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold");
            });

            bor.Loaded += new RoutedEventHandler((e, o) => { bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush"); });
            bor.MouseEnter += new MouseEventHandler((e, o) => { bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold"); });
            bor.MouseLeave += new MouseEventHandler((e, o) =>
            {
                if (bor.IsKeyboardFocusWithin == false) bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush");
                else bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold");
            });

            // Focus changes also update the brush, so the border follows keyboard focus and not
            // only the mouse.
            borAgain.LostKeyboardFocus += new KeyboardFocusChangedEventHandler((e, o) => { borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush"); });
            borAgain.IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler((e, o) =>
            {
                if (borAgain.IsKeyboardFocusWithin == false) borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush");
                else borAgain.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold");
            });
            bor.LostKeyboardFocus += new KeyboardFocusChangedEventHandler((e, o) => { bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush"); });
            bor.IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler((e, o) =>
            {
                if (bor.IsKeyboardFocusWithin == false) bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrush");
                else bor.BorderBrush = (Brush)TryFindResource("TextBoxLineColorBrushBold");
            });

            // On focus, the language check is queued on the dispatcher so that it runs after the
            // focus change completes. If a language other than en-US is active, WM_INPUTLANGCHANGE
            // is sent so that WndProc can switch back to en-US.
            inputAgain.GotFocus += new RoutedEventHandler(delegate(object sender, RoutedEventArgs e)
            {
                inputAgain.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {

                    if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                    {
                        App.SendMessage(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                    }

                }));
            });
            // Same deferred language check for the first box.
            input.GotFocus += new RoutedEventHandler(delegate(object sender, RoutedEventArgs e)
            {
                input.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                    {
                        App.SendMessage(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                    }

                }));
            });
            // Once the window is laid out, rootBorder.Height is rebuilt from zero as the sum of
            // each section's ActualHeight plus its top and bottom margins, and passwordBorder and
            // hddPassword count only when Visible. For example, a system bar of 30, a title of 40
            // with margins of 10 and 10, a description of 50, a password area of 120 and a bottom
            // bar of 60, with the HDD section collapsed, give 30 + 60 + 50 + 120 + 60 = 320. This
            // sum replaces the adjustments that SetUIShowContent made earlier.
            this.Loaded += (sendre, e) =>
            {
                this.rootBorder.Height = 0;
                this.rootBorder.Height += (this.SystemBar.ActualHeight + this.SystemBar.Margin.Top + this.SystemBar.Margin.Bottom);
                this.rootBorder.Height += (this.titleLab.ActualHeight + this.titleLab.Margin.Top + this.titleLab.Margin.Bottom);
                this.rootBorder.Height += (this.description.ActualHeight + this.description.Margin.Top + this.description.Margin.Bottom);
                if (this.passwordBorder.Visibility == Visibility.Visible)
                {
                    this.rootBorder.Height += (this.passwordBorder.ActualHeight + this.passwordBorder.Margin.Top + this.passwordBorder.Margin.Bottom);
                }
                if (this.hddPassword.Visibility == Visibility.Visible)
                {
                    this.rootBorder.Height += (this.hddPassword.ActualHeight + this.hddPassword.Margin.Top + this.hddPassword.Margin.Bottom);
                }
                this.rootBorder.Height += (this.BottomBar.ActualHeight + this.BottomBar.Margin.Top + this.BottomBar.Margin.Bottom);

                // The system menu is emptied at this point, when the native window handle already
                // exists.
                this.Window_SourceInitialized(sendre, e);
            };
        }
        /// <summary>
        /// Shared handler for the three touch events registered in the constructor; it only marks
        /// them handled.
        /// </summary>
        private void TPUPasswordDialog_TouchEnter(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// The hook can only be added once the native window exists, which is why it is installed
        /// here after the base call.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(new HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Reacts only to WM_INPUTLANGCHANGE; every other message passes through with handled left
        /// false, and the method always returns IntPtr.Zero.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)Message.WM_INPUTLANGCHANGE:
                    if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                    {
                        // The active language other than en-US is saved in App.previousCulture
                        // before it is replaced.
                        App.previousCulture = InputLanguageManager.Current.CurrentInputLanguage;
                        // The switch to en-US is queued on the dispatcher and happens only if one
                        // of the password boxes has focus. The message is marked handled either
                        // way, which stops its default processing.
                        if (this.input.IsFocused)
                        {
                            this.input.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                            {
                                InputLanguageManager.Current.CurrentInputLanguage = new CultureInfo("en-US");
                            }));
                        }
                        else if (this.inputAgain.IsFocused)
                        {
                            this.inputAgain.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                            {
                                InputLanguageManager.Current.CurrentInputLanguage = new CultureInfo("en-US");
                            }));
                        }
                        handled = true;
                    }
                    break;
            }
            return IntPtr.Zero;

        }


        #region
        /// <summary>
        /// SetPasswordView構造函數
        /// </summary>
        /// <param name="isSupervisor">是否是Supervisor密碼</param>
        /// <param name="isSetChgDel">設置、修改、刪除密碼</param>
        public SetPasswordView(EnumTrueFalse isSupervisor, EnumChgSetDel isSetChgDel)
            : this()
        {
            // Runs after the parameterless constructor through : this(), so every control and
            // handler already exists when the mode is applied.
            this.isSuper = isSupervisor == EnumTrueFalse.Enum_True;
            this.SetUIShowContent(isSupervisor, isSetChgDel);

            // The HDD option is hidden whenever the application reports no HDD support, including
            // the user Set mode, where SetUIShowContent leaves it visible.
            if (!App.IsSupportHDD)
            {
                this.hddPassword.Visibility = Visibility.Collapsed;
            }
            // Each change copies the password text into Tag, so Tag always matches the current
            // Password for anything that reads it.
            this.input.PasswordChanged += new RoutedEventHandler((e, o) => this.input.Tag = this.input.Password);
            this.inputAgain.PasswordChanged += new RoutedEventHandler((e, o) => this.inputAgain.Tag = this.inputAgain.Password);
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 根据密碼類型初始化UI
        /// </summary>
        /// <param name="isSupervisor">密码类型</param>
        /// <param name="isSetChgDel">Set、Change、Delete</param>
        private void SetUIShowContent(EnumTrueFalse isSupervisor, EnumChgSetDel isSetChgDel)
        {
            // Six branches cover each pairing of user or supervisor with set, change or delete.
            // Only user Set keeps the HDD section, and supervisor Set keeps the description and
            // button text from the markup.
            if (isSupervisor == EnumTrueFalse.Enum_False && isSetChgDel == EnumChgSetDel.Enum_Set)
            {
                int iPolicyFlags = 0;
                this.titleLab.Content = Application.Current.TryFindResource("SetPassword_User").ToString();
                TPUDLLLib.UserPolicy password = new TPUDLLLib.UserPolicy();
                // The user policy is read into password and iPolicyFlags. A nPermitSetUPass other
                // than 1 selects the "no right" description; only the text changes here.
                App.PasswordCom.GetPolicyStatus(ref password, ref iPolicyFlags);
                
                if (password.nPermitSetUPass != 1)
                {
                    this.labDescription.Text = Application.Current.TryFindResource("SetPassword_Description_No_Right").ToString();
                }
                else
                {
                    this.labDescription.Text = Application.Current.TryFindResource("SetPassword_Description").ToString();
                }
            }
            else if (isSupervisor == EnumTrueFalse.Enum_False && isSetChgDel == EnumChgSetDel.Enum_Chg)
            {
                this.titleLab.Content = Application.Current.TryFindResource("ChangePassword_User").ToString();
                this.labDescription.Text = Application.Current.TryFindResource("ChangePassword_Description").ToString();
                this.set.Content = Application.Current.TryFindResource("Common_Change").ToString();
                this.hddPassword.Visibility = Visibility.Collapsed;
            }
            else if (isSupervisor == EnumTrueFalse.Enum_False && isSetChgDel == EnumChgSetDel.Enum_Del)
            {
                this.titleLab.Content = Application.Current.TryFindResource("DeletePassword_User").ToString();
                this.labDescription.Text = Application.Current.TryFindResource("DeletePassword_Description").ToString();
                this.set.Content = Application.Current.TryFindResource("Common_Delete").ToString();
                this.hddPassword.Visibility = Visibility.Collapsed;
                // User delete also disables both boxes, and every delete mode collapses the
                // password area further below.
                this.input.IsEnabled = false;
                this.inputAgain.IsEnabled = false;
            }
            else if (isSupervisor == EnumTrueFalse.Enum_True && isSetChgDel == EnumChgSetDel.Enum_Set)
            {
                this.titleLab.Content = Application.Current.TryFindResource("SetPassword_Supervisor").ToString();
                this.hddPassword.Visibility = Visibility.Collapsed;
            }
            else if (isSupervisor == EnumTrueFalse.Enum_True && isSetChgDel == EnumChgSetDel.Enum_Chg)
            {
                this.titleLab.Content = Application.Current.TryFindResource("ChangePassword_Supervisor").ToString();
                this.labDescription.Text = Application.Current.TryFindResource("ChangePassword_Description").ToString();
                this.set.Content = Application.Current.TryFindResource("Common_Change").ToString();
                this.hddPassword.Visibility = Visibility.Collapsed;
            }
            else if (isSupervisor == EnumTrueFalse.Enum_True && isSetChgDel == EnumChgSetDel.Enum_Del)
            {
                this.titleLab.Content = Application.Current.TryFindResource("DeletePassword_Supervisor").ToString();
                this.labDescription.Text = Application.Current.TryFindResource("DeletePassword_Description").ToString();
                this.set.Content = Application.Current.TryFindResource("Common_Delete").ToString();
                this.hddPassword.Visibility = Visibility.Collapsed;
            }

            // These height cuts happen before layout; the Loaded handler later recomputes
            // rootBorder.Height from scratch, so the final height comes from that sum.
            if (this.hddPassword.Visibility != Visibility.Visible)
            {
                this.rootBorder.Height -= this.hddPassword.Height;
            }

            // Delete modes need no password entry, so the password area is collapsed, and
            // set_Click skips its input checks because it tests this visibility.
            if (isSetChgDel == EnumChgSetDel.Enum_Del)
            {
                this.rootBorder.Height -= this.passwordBorder.ActualHeight;
                this.passwordBorder.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Check the input and save the password
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void set_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Controls are disabled for the whole operation and re-enabled on every early return
            // and after the save.
            e.Handled = true;
            isUseSetCommand = true;
            UserPasswordViewModel.Instance.disableAllControl(this, true);
            // Input is validated only while the password area is shown, which rules out the delete
            // modes.
            if (passwordBorder.Visibility != System.Windows.Visibility.Collapsed)
            {
                // If the first entry is empty, a warning box is shown, then the flag and the
                // controls are restored and focus returns to the dialog.
                if (string.IsNullOrEmpty(this.input.Password))
                {
                    string strContent = Application.Current.TryFindResource("ERROR_PASS_NOINPUT") == null ? string.Empty : Application.Current.TryFindResource("ERROR_PASS_NOINPUT").ToString();
                    string strTitle = "WarningTemplate";
                    App.ShowMessageBox(strContent, true, false, strTitle);
                    isUseSetCommand = false;
                    UserPasswordViewModel.Instance.disableAllControl(this, false);
                    this.Focus();
                    return;
                }

                // Both entries must match exactly, using C#'s ordinal string comparison, so an
                // empty confirmation against a non-empty entry fails here.
                if (this.input.Password != this.inputAgain.Password)
                {
                    string strMessge = Application.Current.TryFindResource("ERROR_NOT_SAME") == null ? string.Empty : Application.Current.TryFindResource("ERROR_NOT_SAME").ToString();
                    string strTitle = "WarningTemplate";
                    App.ShowMessageBox(strMessge, true, false, strTitle);
                    UserPasswordViewModel.Instance.disableAllControl(this, false);
                    isUseSetCommand = false;
                    this.Focus();
                    return;
                }
                // A user (not supervisor) who ticks the HDD option must confirm in LearnMoreView,
                // and closing it with false or with no result cancels the save.
                if (this.isSurpotHDD.IsChecked.Value && !this.isSuper)
                {
                    LearnMoreView learnView = new LearnMoreView(true);
                    bool? ret = learnView.ShowDialog();
                    if (!ret.HasValue || ret.Value == false)
                    {
                        isUseSetCommand = false;
                        UserPasswordViewModel.Instance.disableAllControl(this, false);
                        return;
                    }
                }
                this.Focus();
            }

            // The save path comes from the view model's IsSupervisor, IsChange and IsDelete flags,
            // not from isSuper. IsChange is tested before IsDelete, and when neither is set a new
            // password is saved. If DataContext is not a SetPasswordViewModel, nothing is saved.
            SetPasswordViewModel context = this.DataContext as SetPasswordViewModel;
            if (this.DataContext is SetPasswordViewModel)
            {
                // The whole window is disabled while the chosen save method runs and is enabled
                // again after it returns; each save method receives this window and the view
                // model.
                this.IsEnabled = false;
                if (context.IsSupervisor && context.IsChange)
                {
                    SupervisorPasswordViewModel.Instance.SaveChgPassword(this, context);
                }
                else if (context.IsSupervisor && context.IsDelete)
                {
                    isUseSetCommand = true;
                    SupervisorPasswordViewModel.Instance.SaveDelPassword(this, context);
                }
                else if (context.IsSupervisor && !context.IsChange && !context.IsDelete)
                {
                    SupervisorPasswordViewModel.Instance.SaveSetPassword(this, context);
                }
                else if (!context.IsSupervisor && context.IsChange)
                {
                    UserPasswordViewModel.Instance.SaveChgPassword(this, context);
                }
                else if (!context.IsSupervisor && context.IsDelete)
                {
                    isUseSetCommand = true;
                    UserPasswordViewModel.Instance.SaveDelPassword(this, context);
                }
                else if (!context.IsSupervisor && !context.IsChange && !context.IsDelete)
                {
                    UserPasswordViewModel.Instance.SaveSetPassword(this, context);
                }
                UserPasswordViewModel.Instance.disableAllControl(this, false);
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Close the dialog and return flase
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult false tells the caller of ShowDialog that the dialog was cancelled.
            e.Handled = true;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Gives the same result as cancel_Click: it marks the event handled and closes with
        /// DialogResult false.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Removes every item from the window's system menu; any exception is logged and the dialog
        /// continues.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                IntPtr hWnd = new WindowInteropHelper(this).Handle;
                IntPtr SysMenu = App.GetSystemMenu(hWnd, 0);
                int count = App.GetMenuItemCount(SysMenu);
                // Deleting by position shifts later items down, so removal runs from the last
                // index to 0. With a count of 5 it deletes positions 4, 3, 2, 1 and 0, and each
                // index is still valid when it is used.
                for (int i = count - 1; i >= 0; i--)
                {
                    App.DeleteMenu(SysMenu, (uint)i, App.MF_BYPOSITION);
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
