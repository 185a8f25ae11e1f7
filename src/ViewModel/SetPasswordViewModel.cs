/*
 * View model for the set-password dialog: it holds the confirmation entry, the change, delete and
 * supervisor mode flags and two flags for an HDD password option, and each setter notifies through
 * base.OnPropertyChanged only on a real change. The constructor ties the HDD option to the
 * App.IsEnableHDD and App.IsSupportHDD settings. Two lazily built commands open LearnMoreView
 * through LearnMoreHDD, one always and one only while the HDD option is checked. It derives from
 * PasswordModelBase, not PasswordViewModelBase, so it has none of that class's commands, and its
 * SetCommand is a plain settable property.
 */
namespace IXDEMEX.ViewModel
{
    using IXDEMEX;
    using IXDEMEX.Base;
    using IXDEMEX.Model;
    using IXDEMEX.View;

    public class SetPasswordViewModel : PasswordModelBase
    {
        private bool isChange = false;
        private bool isDelete = false;
        private RelayCommand learnMoreCommand = null;
        private string againpassWord = string.Empty;
        /// <summary>
        /// Defaults to true; the constructor clears it when the HDD settings rule it out, so
        /// otherwise the option starts checked.
        /// </summary>
        private bool isCheckHDDPassword = true;
        private bool isEnableCheckHDDPassword = true;
        private RelayCommand checkCommand;
        private bool isSupervisor = true;

        public string AgainPassWord
        {
            get
            {
                return this.againpassWord;
            }
            set
            {
                if (this.againpassWord != value)
                {
                    this.againpassWord = value;
                    base.OnPropertyChanged("AgainPassWord");
                }
            }
        }

        public RelayCommand CheckCommand
        {
            get
            {
                if (this.checkCommand == null)
                {
                    this.checkCommand = new RelayCommand(p => this.LearnMoreHDD(true));
                }
                return this.checkCommand;
            }
        }

        public bool IsCheckHDDPassword
        {
            get
            {
                return this.isCheckHDDPassword;
            }
            set
            {
                if (this.isCheckHDDPassword != value)
                {
                    this.isCheckHDDPassword = value;
                    base.OnPropertyChanged("IsCheckHDDPassword");
                }
            }
        }

        public bool IsEnableCheckHDDPassword
        {
            get
            {
                return this.isEnableCheckHDDPassword;
            }
            set
            {
                if (this.isEnableCheckHDDPassword != value)
                {
                    this.isEnableCheckHDDPassword = value;
                    base.OnPropertyChanged("IsEnableCheckHDDPassword");
                }
            }
        }

        public RelayCommand LearnMoreCommand
        {
            get
            {
                if (this.learnMoreCommand == null)
                {
                    this.learnMoreCommand = new RelayCommand(p => this.LearnMoreHDD(false));
                }
                return this.learnMoreCommand;
            }
        }

        /// <summary>
        /// Unlike the other commands, this one is not created on demand; it stays null until a
        /// caller assigns one.
        /// </summary>
        public RelayCommand SetCommand { get; set; }

        public SetPasswordViewModel()
        {
            LogHelper.WriteWithMethod();
            this.IsEnableCheckHDDPassword = App.IsEnableHDD;
            // The option stays checked only when both settings are true. For example, IsEnableHDD
            // true with IsSupportHDD false gives an enabled but unchecked option, and IsEnableHDD
            // false gives one that is both disabled and unchecked.
            if (!(this.IsEnableCheckHDDPassword && App.IsSupportHDD))
            {
                this.IsCheckHDDPassword = false;
            }
        }

        public bool IsSupervisor
        {
            get
            {
                return this.isSupervisor;
            }
            set
            {
                if (this.isSupervisor != value)
                {
                    this.isSupervisor = value;
                    base.OnPropertyChanged("IsSupervisor");
                }
            }
        }

        public bool IsChange
        {
            get
            {
                return this.isChange;
            }
            set
            {
                if (this.isChange != value)
                {
                    this.isChange = value;
                    base.OnPropertyChanged("IsChange");
                }
            }
        }

        public bool IsDelete
        {
            get
            {
                return this.isDelete;
            }
            set
            {
                if (this.isDelete != value)
                {
                    this.isDelete = value;
                    base.OnPropertyChanged("IsDelete");
                }
            }
        }

        public void LearnMoreHDD(bool isShowOk)
        {
            LogHelper.WriteWithMethod();
            // With isShowOk false, as from LearnMoreCommand, the view always opens; with true, as
            // from CheckCommand, it opens only while IsCheckHDDPassword is set. ShowDialog blocks
            // until the view closes.
            if (!isShowOk || this.IsCheckHDDPassword)
            {
                LearnMoreView view = new LearnMoreView(isShowOk);
                view.ShowDialog();
            }
        }
    }
}
