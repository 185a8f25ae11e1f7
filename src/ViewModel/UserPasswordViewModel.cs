/*
 * Backs the user-password panel: the constructor loads the owner string and the set, change,
 * delete and owner-edit enable flags through App.PasswordCom, then publishes itself as the shared
 * Instance. SetPassword, ChangePassword and DeletePassword each open a modal SetPasswordView in
 * user mode with tooltips from application resources. The matching Save method receives that
 * dialog and its view model and performs the operation. In each Save method a code of 100 or more
 * counts as success and closes the dialog after refreshing the flags, while a cancelled
 * verification returns without any message.
 */
namespace IXDEMEX.ViewModel
{
    using System.ComponentModel;
    using System.Windows;
    using IXDEMEX;
    using IXDEMEX.Base;
    using IXDEMEX.Model;
    using TPUDLLLib;

    public class UserPasswordViewModel : PasswordViewModelBase
    {
        /// <summary>
        /// Holds the most recently constructed view model; the constructor overwrites it, so
        /// creating another instance with new replaces what Instance returns.
        /// </summary>
        private static UserPasswordViewModel _instance;
        /// <summary>
        /// Static, so every instance shares one status buffer; the constructor resets it to default
        /// and RefreshControlStatus fills it through GetCTLStatus.
        /// </summary>
        private static CTLStatus userCtlStatus;

        public UserPasswordViewModel()
        {
            LogHelper.WriteWithMethod();
            base.InfoModel = new UserPasswordModel();
            userCtlStatus = default(CTLStatus);
            // GetData runs before the PropertyChanged handler below is attached, so loading the
            // owner string at startup cannot switch on the main window's Apply button; only later
            // changes of OwnerString can.
            GetData();
            RefreshControlStatus();
            _instance = this;
            UserPasswordModel model = base.InfoModel as UserPasswordModel;
            model.PropertyChanged += delegate (object sender, PropertyChangedEventArgs e) {
                if (e.PropertyName == "OwnerString")
                {
                    MainWindowViewModel.Instance.IsApplyEnable = true;
                }
            };
        }

        public override bool ChangePassword()
        {
            LogHelper.WriteWithMethod();
            SetPasswordViewModel viewModel = new SetPasswordViewModel {
                IsSupervisor = false,
                IsChange = true,
                IsCheckHDDPassword = false
            };
            SetPasswordView view = new SetPasswordView(EnumTrueFalse.Enum_False, EnumChgSetDel.Enum_Chg) {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow
            };
            // Each resource key must exist: TryFindResource returns null for a missing key, and
            // ToString on it would then throw before the dialog opens.
            viewModel.Input_ToolTip = Application.Current.TryFindResource("ToolTip_Input_SetChg_Upass").ToString();
            viewModel.Input_Again_ToolTip = Application.Current.TryFindResource("ToolTip_Input_Again").ToString();
            viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Upass_Chg").ToString();
            viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Chg_Cancel").ToString();
            // ShowDialog blocks until the dialog closes; its result is ignored and true is
            // returned whatever the outcome.
            view.ShowDialog();
            return true;
        }

        protected override bool DeletePassword()
        {
            LogHelper.WriteWithMethod();
            SetPasswordViewModel viewModel = new SetPasswordViewModel {
                IsSupervisor = false,
                IsDelete = true,
                IsCheckHDDPassword = false
            };
            SetPasswordView view = new SetPasswordView(EnumTrueFalse.Enum_False, EnumChgSetDel.Enum_Del) {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow
            };
            viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Upass_Del").ToString();
            viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Del_Cancel").ToString();
            view.ShowDialog();
            view.Close();
            return true;
        }

        public void SaveChgPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();
            // When the dialog's IsUseSetCommand flag is false the method does nothing, and
            // declining the confirmation question below likewise leaves the dialog open with no
            // call made.
            if (dialog.IsUseSetCommand)
            {
                bool isSaveFile;
                int code = 0;
                if (App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_CHANGE, 0))
                {
                    // The new password is sent with the user selector; code starts at 0, so if the
                    // call leaves it untouched it counts as a failure and goes to the result box.
                    App.PasswordCom.ChangePassword(viewModel.PassWord, (int)EnumIsUser.Enum_User, ref code);
                    // A cancelled verification returns quietly with the dialog still open.
                    if (code == (int)EnumTpudllRet.Enum_ERROR_VERIFY_CANCLE)
                    {
                        return;
                    }
                    // Codes of 100 and above are treated as success: code 100 stores the new
                    // password in the base class, passes 100 to the save question and may write
                    // the password file, while code 99 goes to the result box and keeps the dialog
                    // open for another try.
                    if (code >= 100)
                    {
                        base.PassWord = viewModel.PassWord;
                        isSaveFile = App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_SAVE, code);
                        if (isSaveFile)
                        {
                            App.CreatePasswordFile(base.PassWord);
                        }
                        this.RefreshControlStatus();
                        // DialogResult is false even on success, so ShowDialog in ChangePassword
                        // returns false; that method ignores the value, so this step only ends the
                        // modal dialog.
                        dialog.DialogResult = false;
                        dialog.Close();
                    }
                    else
                    {
                        App.ResultMessBox(code);
                    }
                }
            }
        }

        public void SaveDelPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();
            if (dialog.IsUseSetCommand)
            {
                int code = 0;
                if (App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_DELETE, 0))
                {
                    App.PasswordCom.DeletePassword((int)EnumIsUser.Enum_User, ref code);
                    if (code == (int)EnumTpudllRet.Enum_ERROR_VERIFY_CANCLE)
                    {
                        return;
                    }
                    // Unlike set and change, the result box is shown for every code except a cancelled
                    // verification, including success.
                    App.ResultMessBox(code);
                    // Deletion refreshes both this panel and the supervisor panel through
                    // SupervisorPasswordViewModel.Instance, whereas a change refreshes only this
                    // one.
                    if (code >= 100)
                    {
                        this.RefreshControlStatus();
                        SupervisorPasswordViewModel.Instance.RefreshControlStatus();
                        dialog.DialogResult = false;
                        dialog.Close();
                    }
                }
            }
        }

        public void SaveSetPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();
            if (dialog.IsUseSetCommand)
            {
                bool isSaveFile;
                bool isReboot;
                int code = 0;
                // The HDD check flag is passed to the password component as an integer, 1 for
                // checked and 0 otherwise.
                int bCheckHDDPassword = viewModel.IsCheckHDDPassword ? 1 : 0;
                // Setting asks no confirmation first, unlike change and delete, so the component
                // is called as soon as IsUseSetCommand is true.
                App.PasswordCom.SetPassword(viewModel.PassWord, bCheckHDDPassword, (int)EnumIsUser.Enum_User, ref code);
                if (code == (int)EnumTpudllRet.Enum_ERROR_VERIFY_CANCLE)
                {
                    return;
                }
                if (code >= 100)
                {
                    base.PassWord = viewModel.PassWord;
                    isSaveFile = App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_SAVE, code);
                    isReboot = false;
                    if (isSaveFile)
                    {
                        App.CreatePasswordFile(base.PassWord);
                    }
                    this.RefreshControlStatus();
                    SupervisorPasswordViewModel.Instance.RefreshControlStatus();
                    dialog.DialogResult = false;
                    dialog.Close();
                    // The reboot question comes only after the dialog has closed and only when the
                    // HDD check was requested; otherwise isReboot stays false, so DoReboot runs
                    // solely on an explicit yes.
                    if (bCheckHDDPassword == 1)
                    {
                        isReboot = App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_REBOOT, code);
                    }
                    if (isReboot)
                    {
                        App.PasswordCom.DoReboot();
                    }
                }
                else
                {
                    App.ResultMessBox(code);
                }
            }
        }

        public override bool SetPassword()
        {
            LogHelper.WriteWithMethod();
            SetPasswordViewModel viewModel = new SetPasswordViewModel {
                IsSupervisor = false
            };
            SetPasswordView view = new SetPasswordView(EnumTrueFalse.Enum_False, EnumChgSetDel.Enum_Set) {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow
            };
            viewModel.Input_ToolTip = Application.Current.TryFindResource("ToolTip_Input_SetChg_Upass").ToString();
            viewModel.Input_Again_ToolTip = Application.Current.TryFindResource("ToolTip_Input_Again").ToString();
            viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Upass_Set").ToString();
            viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Set_Cancel").ToString();
            view.ShowDialog();
            view.Close();
            return true;
        }

        protected override void GetData()
        {
            // The returned code is not inspected; OwnerString takes whatever the call leaves in
            // ownerPassword.
            int code = 0;
            string ownerPassword = string.Empty;
            UserPasswordModel infoModel = base.InfoModel as UserPasswordModel;
            App.PasswordCom.GetOwnerString(ref ownerPassword, ref code);
            infoModel.OwnerString = ownerPassword;
        }

        public override void RefreshControlStatus()
        {
            LogHelper.WriteWithMethod();
            // The component fills the shared static status for the user selector; each flag is an
            // integer and only the exact value 1 enables its control, so 0 or any other value such
            // as 2 disables it.
            App.PasswordCom.GetCTLStatus((int)EnumIsUser.Enum_User, ref userCtlStatus);
            UserPasswordModel infoModel = base.InfoModel as UserPasswordModel;
            infoModel.IsSetUPassButtonEnabled = userCtlStatus.IsSetPassButtonEnabled == 1;
            infoModel.IsDeleteUPassButtonEnabled = userCtlStatus.IsDeletePassButtonEnabled == 1;
            infoModel.IsChangeUPassButtonEnabled = userCtlStatus.IsChangePassButtonEnabled == 1;
            infoModel.IsOwnerEditEnabled = userCtlStatus.IsOwnerEditEnabled == 1;
        }

        /// <summary>
        /// Returns the shared view model, constructing one on first use; construction itself loads
        /// the owner string and refreshes the flags.
        /// </summary>
        public static UserPasswordViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserPasswordViewModel();
                }
                return _instance;
            }
        }
    }
}
