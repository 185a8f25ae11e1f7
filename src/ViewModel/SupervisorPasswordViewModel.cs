/*
 * Drives the supervisor-password pane. SetPassword, ChangePassword and DeletePassword open a
 * SetPasswordView set up for supervisor use. The matching Save methods take that dialog and its
 * view model, call App.PasswordCom, treat a result code of 100 or more as success, and then
 * re-read button states through RefreshControlStatus. SetPolicy loads the current user-password
 * policy into UserPolicyInfo before showing SetPolicyView, and SetValueToUserPolicyInfo compares
 * the edited values against that snapshot, so SetPolicy must run first. Button enablement is kept
 * in the static supervisorCtlStatus, which RefreshControlStatus overwrites and then maps onto the
 * SupervisorPasswordModel held in InfoModel.
 */
using System;
using System.Windows;
using System.Windows.Input;
using IXDEMEX.Base;
using IXDEMEX.Model;
using IXDEMEX.View;
using TPUDLLLib;

namespace IXDEMEX.ViewModel
{
  public  class SupervisorPasswordViewModel : PasswordViewModelBase
    {
        /// <summary>
        /// Snapshot of the user-password policy read in SetPolicy. SetValueToUserPolicyInfo uses it
        /// as the baseline for spotting edits, so until SetPolicy runs it holds whatever a fresh
        /// PolicyInfoModel starts with.
        /// </summary>
        public PolicyInfoModel UserPolicyInfo { get; set; }

        /// <summary>
        /// Static, so every instance shares it; each constructor replaces it, and
        /// RefreshControlStatus fills it by ref from GetCTLStatus.
        /// </summary>
        private static CTLStatus supervisorCtlStatus;

        private static SupervisorPasswordViewModel _instance;
        /// <summary>
        /// Creates a view model only on first access. The constructor also assigns _instance =
        /// this, so constructing another one anywhere replaces the object returned here.
        /// </summary>
        public static SupervisorPasswordViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SupervisorPasswordViewModel();
                }
                return SupervisorPasswordViewModel._instance;
            }
        }


        /// <summary>
        /// Built on the first read of SetPolicyCommand and reused after that; the lambda ignores
        /// its command parameter.
        /// </summary>
        private RelayCommand setPolicyCommand;

        public ICommand SetPolicyCommand
        {
            get
            {
                if (setPolicyCommand == null)
                {
                    setPolicyCommand = new RelayCommand(p => this.SetPolicy());
                }
                return setPolicyCommand;
            }
        }

        private void SetPolicy()
        {
            LogHelper.WriteWithMethod();

            UserPolicy userPolicy = new UserPolicy();
            int nResult = 0;

            // Fills userPolicy by ref; nResult is not examined, so the copy below runs whatever
            // code comes back.
            App.PasswordCom.GetPolicyStatus(ref userPolicy, ref nResult);

            // Each device-side flag is copied field for field into UserPolicyInfo, which later
            // serves as the before-image in SetValueToUserPolicyInfo.
            UserPolicyInfo.IsPermitSet = userPolicy.nPermitSetUPass;          //设置User密码
            UserPolicyInfo.IsPermitChange = userPolicy.nPermitChgUPass;   //修改User密码
            UserPolicyInfo.IsPermitDelete = userPolicy.nPermitDelUPass;  //删除User密码
            UserPolicyInfo.IsPermitTSS = userPolicy.nPermitOpenTSS;
            UserPolicyInfo.IsPermitBIOS = userPolicy.nPermitUpdateBIOS;          //升级BIOS
            UserPolicyInfo.IsPermitHDDSetDelete = userPolicy.nPermitSetDelHPass;      //设置/删除HDD密码
            UserPolicyInfo.IsPermitHDDChange = userPolicy.nPermitChgHPass;       //修改HDD密码
            UserPolicyInfo.IsPermitTPMEnabled = userPolicy.nPermitOnOffTpm;      //enable TPM
            UserPolicyInfo.IsPermitTPMOwner = userPolicy.nPermitOwnClrTpm;

            SetPolicyViewModel vm = new SetPolicyViewModel(UserPolicyInfo);
            SetPolicyView dialog = new SetPolicyView()
            {
                DataContext = vm
            };
            // Blocks until the policy dialog closes; this method itself writes nothing back to the
            // device.
            dialog.ShowDialog();
        }


        /// <summary>
        /// Applies an edited policy only when at least one of the nine flags differs from
        /// UserPolicyInfo. With no difference it closes the dialog with DialogResult true and makes
        /// no device call. Example: toggling only IsPermitBIOS makes the condition true, so the
        /// confirmation prompt appears.
        /// </summary>
        public void SetValueToUserPolicyInfo(SetPolicyView dialog, PolicyInfoModel userPolicy, SetPolicyViewModel setPolicy, SupervisorPasswordModel model)
        {
            LogHelper.WriteWithMethod();

            int nResult = 0;
            
            if (UserPolicyInfo.IsPermitSet != setPolicy.IsPermitSet
                || UserPolicyInfo.IsPermitChange != setPolicy.IsPermitChange
                || UserPolicyInfo.IsPermitDelete != setPolicy.IsPermitDelete
                || UserPolicyInfo.IsPermitTSS != setPolicy.IsPermitTSS
                || UserPolicyInfo.IsPermitBIOS != setPolicy.IsPermitBIOS
                || UserPolicyInfo.IsPermitHDDSetDelete != setPolicy.IsPermitHDDSetDelete
                || UserPolicyInfo.IsPermitHDDChange != setPolicy.IsPermitHDDChange
                || UserPolicyInfo.IsPermitTPMEnabled != setPolicy.IsPermitTPMEnabled
                || UserPolicyInfo.IsPermitTPMOwner != setPolicy.IsPermitTPMOwner)
            {

                bool bResult = App.QuestionMessBox(EnumQuestion.Enum_QUE_MODIFY_POLICY, nResult);

                // Declining the prompt sets the change-policy button on the passed model back to
                // enabled and leaves the dialog open.
                if (bResult == false)
                {
                    model.IsChangeUPolicyButtonEnabled = true;
                    return;
                }

                // The whole policy is rebuilt from the dialog's values, so unchanged flags are
                // written back as they were rather than left out.
                UserPolicy policy = new UserPolicy();

                policy.nPermitSetUPass = setPolicy.IsPermitSet;
                policy.nPermitChgUPass = setPolicy.IsPermitChange;
                policy.nPermitDelUPass = setPolicy.IsPermitDelete;
                policy.nPermitOpenTSS = setPolicy.IsPermitTSS;
                policy.nPermitUpdateBIOS = setPolicy.IsPermitBIOS;
                policy.nPermitChgHPass = setPolicy.IsPermitHDDChange;
                policy.nPermitSetDelHPass = setPolicy.IsPermitHDDSetDelete;
                policy.nPermitOnOffTpm = setPolicy.IsPermitTPMEnabled;
                policy.nPermitOwnClrTpm = setPolicy.IsPermitTPMOwner;
                App.PasswordCom.SetPolicy(policy, ref nResult);
                // The result message is shown on success and failure alike. Only a code of 100 or
                // more closes the dialog, so after a failure it stays open for another attempt.
                App.ResultMessBox(nResult);
                if (nResult >= 100)
                {
                    dialog.DialogResult = true;
                    dialog.Close();
                }
               
            }
            else
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

       

      


        /// <summary>
        /// Order matters: InfoModel and supervisorCtlStatus must exist before RefreshControlStatus
        /// runs, because it fills the static status and casts InfoModel to SupervisorPasswordModel.
        /// </summary>
        public SupervisorPasswordViewModel()
        {
            LogHelper.WriteWithMethod();
          
            InfoModel = new SupervisorPasswordModel();
            UserPolicyInfo = new PolicyInfoModel();
            supervisorCtlStatus = new CTLStatus();
            GetData();
           
            RefreshControlStatus();
           
            _instance = this;
        }

        /// <summary>
        /// Only logs. No data is loaded here; the button states come from RefreshControlStatus in
        /// the constructor.
        /// </summary>
        protected override void GetData()
        {
            LogHelper.WriteWithMethod();
            
        }


        #region 设置

        /// <summary>
        /// Returns true once the dialog closes, whatever the user did there. False comes only from
        /// an exception, for example a missing tooltip resource: TryFindResource then returns null
        /// and ToString throws.
        /// </summary>
        public override bool SetPassword()
        {
            LogHelper.WriteWithMethod();

            try
            {
                SetPasswordViewModel viewModel = new SetPasswordViewModel();
                viewModel.IsSupervisor = true;
                SetPasswordView dialog = new SetPasswordView(EnumTrueFalse.Enum_True, EnumChgSetDel.Enum_Set)
                {
                    DataContext = viewModel
                };
                dialog.Owner = System.Windows.Application.Current.MainWindow;

                viewModel.Input_ToolTip = Application.Current.TryFindResource("ToolTip_Input_SetChg_Spass").ToString();
                viewModel.Input_Again_ToolTip = Application.Current.TryFindResource("ToolTip_Input_Again").ToString();
                viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Spass_Set").ToString();
                viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Set_Cancel").ToString();

                dialog.ShowDialog();
                return true;
            }
            catch (Exception exp)
            {
                LogHelper.WriteException(exp);
                return false;
            }
        }


        /// <summary>
        /// Commits a new supervisor password from the dialog. On a code of 100 or more it keeps the
        /// password in PassWord, offers to write it to a password file, refreshes the buttons and
        /// closes the dialog with DialogResult false. Below 100 it only shows the result message,
        /// and the dialog stays open.
        /// </summary>
        public void SaveSetPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();
            
            //如果确认标志为false，直接退出
            if (dialog.IsUseSetCommand == false)
            {
                return;
            }

            int nResult = 0;

            // The supervisor member of EnumIsUser, cast to int, selects which password is set;
            // nResult carries the outcome back by ref.
            App.PasswordCom.SetPassword(viewModel.PassWord, 0, (int)EnumIsUser.Enum_Surpervisor, ref nResult);

            if (nResult >= 100)
            {
                this.PassWord = viewModel.PassWord;
                bool bResult = App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_SAVE, nResult);
                if (bResult)
                {
                    App.CreatePasswordFile(this.PassWord);
                }

                this.RefreshControlStatus();

                dialog.DialogResult = false;

                dialog.Close();
            }
            else
            {
                App.ResultMessBox(nResult);
            }


        }

        #endregion



        #region 删除

        /// <summary>
        /// Opens the dialog in delete mode with HDD-password checking switched off. Unlike
        /// SetPassword it has no try/catch, so a missing tooltip resource throws to the caller. It
        /// returns true regardless of outcome; the device call is made in SaveDelPassword.
        /// </summary>
        protected override bool DeletePassword()
        {
            LogHelper.WriteWithMethod();
            SetPasswordViewModel viewModel = new SetPasswordViewModel();
            viewModel.IsSupervisor = true;
            viewModel.IsDelete = true;
            viewModel.IsCheckHDDPassword = false;
            SetPasswordView dialog = new SetPasswordView(EnumTrueFalse.Enum_True, EnumChgSetDel.Enum_Del)
            {
                DataContext = viewModel
            };
            dialog.Owner = System.Windows.Application.Current.MainWindow;

            viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Spass_Del").ToString();
            viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Del_Cancel").ToString();

            dialog.ShowDialog();

            dialog.Close();

            return true;
            

        }

        public void SaveDelPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();
           
            if (dialog.IsUseSetCommand == false)
            {
                return;
            }

            int nResult = 0;

            App.PasswordCom.DeletePassword((int)EnumIsUser.Enum_Surpervisor, ref nResult);

            // A cancelled verification returns silently, with no message box and no refresh, and
            // the dialog stays open.
            if (nResult == (int)EnumTpudllRet.Enum_ERROR_VERIFY_CANCLE)
            {
                return;
            }

            // The result is shown for every code except a cancelled verification, and this happens
            // before success is checked.
            App.ResultMessBox(nResult);

            if (nResult >= 100)
            {

                this.RefreshControlStatus();
                // After a successful delete, the user pane is refreshed through
                // UserPasswordViewModel.Instance as well, so both panes re-read their button
                // states.
                UserPasswordViewModel.Instance.RefreshControlStatus();

                dialog.DialogResult = false;

                dialog.Close();
            }

        }
        #endregion


        /// <summary>
        /// Follows the same pattern as DeletePassword, in change mode: there is no try/catch around
        /// the resource lookups, and true is returned once the dialog closes whatever happened.
        /// </summary>
        public  override  bool ChangePassword()
        {
            LogHelper.WriteWithMethod();
            SetPasswordViewModel viewModel = new SetPasswordViewModel();
            viewModel.IsSupervisor = true;
            viewModel.IsChange = true;
            SetPasswordView dialog = new SetPasswordView(EnumTrueFalse.Enum_True, EnumChgSetDel.Enum_Chg)
            {
                DataContext = viewModel
            };
            dialog.Owner = System.Windows.Application.Current.MainWindow;
            viewModel.Input_ToolTip = Application.Current.TryFindResource("ToolTip_Input_SetChg_Spass").ToString();
            viewModel.Input_Again_ToolTip = Application.Current.TryFindResource("ToolTip_Input_Again").ToString();
            viewModel.OK_ToolTip = Application.Current.TryFindResource("ToolTip_Button_Spass_Chg").ToString();
            viewModel.Cancel_ToolTip = Application.Current.TryFindResource("ToolTip_Button_pass_Chg_Cancel").ToString();

            dialog.ShowDialog();

            return true;

        }


        /// <summary>
        /// Mirrors SaveSetPassword but calls ChangePassword. Only on a code of 100 or more is the
        /// new password stored, optionally saved to a file, and the dialog closed with DialogResult
        /// false.
        /// </summary>
        public void SaveChgPassword(SetPasswordView dialog, SetPasswordViewModel viewModel)
        {
            LogHelper.WriteWithMethod();

            if (dialog.IsUseSetCommand==false)
            {
                return;
            }

            int nResult = 0;

            App.PasswordCom.ChangePassword(viewModel.PassWord, (int)EnumIsUser.Enum_Surpervisor, ref nResult);

            // As with delete, a cancelled verification returns silently and leaves the dialog open.
            if (nResult == (int)EnumTpudllRet.Enum_ERROR_VERIFY_CANCLE)
            {
                return;
            }

            if (nResult>=100)
            {
                this.PassWord = viewModel.PassWord;
                bool bResult = App.QuestionMessBox(EnumQuestion.Enum_QUE_NEED_SAVE, nResult);
                if (bResult)
                {
                    App.CreatePasswordFile(this.PassWord);
                }

                this.RefreshControlStatus();

                dialog.DialogResult = false;

                dialog.Close();
            }
            else
            {
                App.ResultMessBox(nResult);
            }

        }


        #region 刷新界面

        /// <summary>
        /// Reads the supervisor control status into the shared static field, then turns each flag
        /// into a bool. Only a value of exactly 1 enables a button; 0, 2 or -1 all give false.
        /// </summary>
        public override void RefreshControlStatus()
        {
            LogHelper.WriteWithMethod();

            App.PasswordCom.GetCTLStatus((int)EnumIsUser.Enum_Surpervisor, ref supervisorCtlStatus);

            var model = InfoModel as SupervisorPasswordModel;

            model.IsSetSPassButtonEnabled = supervisorCtlStatus.IsSetPassButtonEnabled == 1;
            model.IsDeleteSPassButtonEnabled = supervisorCtlStatus.IsDeletePassButtonEnabled == 1;
            model.IsChangeSPassButtonEnabled = supervisorCtlStatus.IsChangePassButtonEnabled == 1;
            // This is the same property that SetValueToUserPolicyInfo sets back to true when the
            // policy prompt is declined; a refresh overwrites it with the device status.
            model.IsChangeUPolicyButtonEnabled = supervisorCtlStatus.IsChangeUPolicyButtonEnabled == 1;
        }

        #endregion
    }
}
