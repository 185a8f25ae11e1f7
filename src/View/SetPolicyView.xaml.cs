/*
 * A supervisor policy dialog that is owned by the main window and centred over it. On Loaded it
 * sets rootBorder's height to the sum of five sections' heights plus their margins, then empties
 * the system menu. The set button disables the window while it passes this window, UserPolicyInfo,
 * its SetPolicyViewModel and the supervisor password model to SetValueToUserPolicyInfo. Cancel,
 * the other button and Escape close it with DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using IXDEMEX.Base;
using IXDEMEX.ViewModel;

namespace IXDEMEX.View
{
    /// <summary>
    /// Interaction logic for SetPolicyView.xaml
    /// </summary>
    public partial class SetPolicyView : Window
    {
        public SetPolicyView()
        {
            InitializeComponent();

            // Owner is set before the window is shown, so CenterOwner can place the dialog over
            // the main window.
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.titlebar.MouseLeftButtonDown += (o, e) =>
            {
                try
                {
                    this.DragMove();
                }
                catch (Exception)
                {
                }
            };

            // Focus goes to the set button once it is loaded; a failed Focus call is ignored.
            this.setBtn.Loaded += (e, o) =>
            {
                try
                {
                    this.setBtn.Focus();
                }
                catch (Exception)
                {
                }
            };
            // Escape closes the dialog with DialogResult false only while the cancel button is
            // enabled, and is marked handled so it goes no further.
            PreviewKeyDown += (sendre, e) => 
            {
                if (e.Key == Key.Escape && cancel.IsEnabled)
                {
                    this.DialogResult = false;
                    e.Handled = true;
                    Close();
                }
            };

            Loaded += new RoutedEventHandler(SetPolicyView_Loaded);
            this.titlebar.AddHandler(UIElement.TouchEnterEvent, new EventHandler<TouchEventArgs>(this.TPUPolicyDialog_TouchEnter));
            this.titlebar.AddHandler(UIElement.TouchMoveEvent, new EventHandler<TouchEventArgs>(this.TPUPolicyDialog_TouchEnter));
            this.titlebar.AddHandler(UIElement.TouchDownEvent, new EventHandler<TouchEventArgs>(this.TPUPolicyDialog_TouchEnter));
        }

        private void TPUPolicyDialog_TouchEnter(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }

        private void SetPolicyView_Loaded(object sender, RoutedEventArgs e)
        {
            // Height is reset to 0 first because each following line adds to it. Example: a
            // 30-unit SystemBar with 5-unit top and bottom margins adds 40.
            this.rootBorder.Height = 0;
            this.rootBorder.Height += (this.SystemBar.ActualHeight + this.SystemBar.Margin.Top + this.SystemBar.Margin.Bottom);
            this.rootBorder.Height += (this.Title.ActualHeight + this.Title.Margin.Top + this.Title.Margin.Bottom);
            this.rootBorder.Height += (this.Description.ActualHeight + this.Description.Margin.Top + this.Description.Margin.Bottom);
            this.rootBorder.Height += (this.PolicyPanel.ActualHeight + this.PolicyPanel.Margin.Top + this.PolicyPanel.Margin.Bottom);
            this.rootBorder.Height += (this.BottomBar.ActualHeight + this.BottomBar.Margin.Top + this.BottomBar.Margin.Bottom);
            this.Window_SourceInitialized(sender, e);
        }

        #region Button_Event
        private void set_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.IsEnabled = false;
            // The view model work runs only when the DataContext is a SetPolicyViewModel; in both
            // cases the window is enabled again afterwards.
            if (this.DataContext is SetPolicyViewModel)
            {
                // as yields null if InfoModel is not a SupervisorPasswordModel, and that null is
                // passed on.
                Model.SupervisorPasswordModel superPasswordModel = SupervisorPasswordViewModel.Instance.InfoModel as Model.SupervisorPasswordModel;
                SetPolicyViewModel mainViewModel = this.DataContext as SetPolicyViewModel;
                SupervisorPasswordViewModel.Instance.SetValueToUserPolicyInfo(this, SupervisorPasswordViewModel.Instance.UserPolicyInfo, mainViewModel, superPasswordModel);
            }
            this.IsEnabled = true;
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Setting DialogResult works only on a window opened with ShowDialog and closes that
            // dialog; Close follows it.
            this.DialogResult = false;
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.DialogResult = false;
            this.Close();
        }

        #endregion

        #region DisableMax
        /// <summary>
        /// Called at the end of the Loaded handler. It removes system menu items from the last
        /// position down because each deletion shifts the rest, and it logs any error instead of
        /// throwing.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                IntPtr hwnd = helper.Handle;

                IntPtr oldMenu = App.GetSystemMenu(hwnd, 0);
                int count = App.GetMenuItemCount(oldMenu);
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
