/*
 * Restricts what can be typed into the control's Owner field by hooking its preview events in the
 * constructor. Text gets through only when its first character is in the 0 to 127 range and
 * App.PasswordCom.IsLegalChar reports 1. Right clicks, the menu key and Ctrl with X, C, V or Z are
 * swallowed. When the field gains focus, and on any input while the current input language is not
 * en-US, a WM_INPUTLANGCHANGE message is sent to the process's main window.
 */
namespace IXDEMEX
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using IXDEMEX.Base;

    public partial class UserPasswordControl : UserControl
    {
        public UserPasswordControl()
        {
            // Runs before any handler is attached, since every handler below is hooked onto
            // this.Owner.
            this.InitializeComponent();
            this.Owner.PreviewTextInput += delegate (object sender, TextCompositionEventArgs e) {
                int legalResult = 0;
                if (!InputLanguageManager.Current.CurrentInputLanguage.Name.Equals("en-US"))
                {
                    App.SendMessage(Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
                }
                // Empty text is left unhandled and passes on; the index into the character array
                // below would throw on an empty string.
                if (e.Text != string.Empty)
                {
                    // Only the first character is tested: for example 'é' (233) is rejected here
                    // without calling IsLegalChar, while 'a' (97) goes on to it.
                    if (e.Text.ToArray()[0] > 127)
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        // legalResult starts at 0 and only an out value of 1 lets the text through,
                        // so any other result, or no change, rejects it.
                        App.PasswordCom.IsLegalChar(e.Text, ref legalResult);
                        if (legalResult == 1)
                        {
                            e.Handled = false;
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                }
            };
            this.Owner.GotFocus += delegate (object sender, RoutedEventArgs e) {
                App.SendMessage(Process.GetCurrentProcess().MainWindowHandle, (int)Message.WM_INPUTLANGCHANGE, 0);
            };
            this.Owner.PreviewMouseRightButtonUp += delegate (object sender, MouseButtonEventArgs e) {
                e.Handled = true;
            };
            this.Owner.PreviewKeyDown += delegate (object sender, KeyEventArgs e) {
                // Ctrl on either side counts, so Ctrl+X, Ctrl+C, Ctrl+V and Ctrl+Z, the cut, copy,
                // paste and undo shortcuts, are stopped before the field sees them.
                if (e.Key == Key.X || e.Key == Key.C || e.Key == Key.V || e.Key == Key.Z)
                {
                    if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                    {
                        e.Handled = true;
                    }
                }
            };
            this.Owner.PreviewKeyUp += delegate (object sender, KeyEventArgs e) {
                if (e.Key == Key.Apps)
                {
                    e.Handled = true;
                }
            };
        }
    }
}
