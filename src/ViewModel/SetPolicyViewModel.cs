/*
 * Builds the view model for the policy screen by copying the nine permission flags from a
 * PolicyInfoModel and working out from them what to show. A flag equal to 2 hides its option. The
 * two TPM options each get their own Visibility. Each group of flags (user passwords, BIOS and
 * TSS, HDD, TPM) is shown when at least one of its flags is not 2.
 */
using System.Windows;
using IXDEMEX.Base;
using IXDEMEX.Model;

namespace IXDEMEX.ViewModel
{
    public class SetPolicyViewModel : PolicyInfoModel
    {
        /// <summary>
        /// The four group flags start true, so the constructor raises a change notification only
        /// for a group that ends up hidden.
        /// </summary>
        private bool isShowUserPassword = true;
        /// <summary>
        /// 是否展示管理和用户密码
        /// </summary>
        public bool IsShowUserPassword
        {
            get { return isShowUserPassword; }
            set
            {
                if (isShowUserPassword != value)
                {
                    isShowUserPassword = value;
                    this.OnPropertyChanged("IsShowUserPassword");
                }
            }
        }

        private bool isShowHardWare = true;
        public bool IsShowHardWare
        {
            get { return isShowHardWare; }
            set
            {
                if (isShowHardWare != value)
                {
                    isShowHardWare = value;
                    this.OnPropertyChanged("IsShowHardWare");
                }
            }
        }

        private bool isShowHDD = true;

        public bool IsShowHDD
        {
            get { return isShowHDD; }
            set
            {
                if (isShowHDD != value)
                {
                    isShowHDD = value;
                    this.OnPropertyChanged("IsShowHDD");
                }
            }
        }

        private bool isShowTPM = true;
        public bool IsShowTPM
        {
            get { return isShowTPM; }
            set
            {
                if (isShowTPM != value)
                {
                    isShowTPM = value;
                    this.OnPropertyChanged("IsShowTPM");
                }
            }
        }


        /// <summary>
        /// Starts as Visible, the zero value of Visibility, until the constructor sets it.
        /// </summary>
        private Visibility showTPMOwner;

        public Visibility ShowTPMOwner
        {
            get { return showTPMOwner; }
            set
            {
                if (showTPMOwner != value)
                {
                    showTPMOwner = value;
                    this.OnPropertyChanged("ShowTPMOwner");
                }
            }
        }

        private Visibility showTPMEnabled;

        public Visibility ShowTPMEnabled
        {
            get { return showTPMEnabled; }
            set
            {
                if (showTPMEnabled != value)
                {
                    showTPMEnabled = value;
                    this.OnPropertyChanged("ShowTPMEnabled");
                }
            }
        }

        /// <summary>
        /// info must not be null, since its properties are read directly. Each copy goes through
        /// the setter, which raises a notification only when the value differs from the inherited
        /// field, which starts at 0.
        /// </summary>
        public SetPolicyViewModel(PolicyInfoModel info)
        {
            LogHelper.WriteWithMethod();
            this.IsPermitBIOS = info.IsPermitBIOS;
            this.IsPermitChange = info.IsPermitChange;
            this.IsPermitDelete = info.IsPermitDelete;
            this.IsPermitHDDChange = info.IsPermitHDDChange;
            this.IsPermitHDDSetDelete = info.IsPermitHDDSetDelete;
            this.IsPermitSet = info.IsPermitSet;
            this.IsPermitTPMEnabled = info.IsPermitTPMEnabled;
            this.IsPermitTPMOwner = info.IsPermitTPMOwner;
            this.IsPermitTSS = info.IsPermitTSS;

            // Only the exact value 2 collapses a TPM option; 0, 1 or any other number leaves it
            // visible.
            this.ShowTPMEnabled = this.IsPermitTPMEnabled == 2
                ? Visibility.Collapsed
                : Visibility.Visible;
            this.ShowTPMOwner = this.IsPermitTPMOwner == 2
                ? Visibility.Collapsed
                : Visibility.Visible;

            // A group hides only when all its flags are 2; for example, Set 2, Delete 2 and Change
            // 1 keep IsShowUserPassword true, while all three at 2 make it false.
            this.IsShowUserPassword = (this.IsPermitSet != 2 || this.IsPermitDelete != 2 || this.IsPermitChange != 2);
            this.IsShowHardWare = (this.IsPermitTSS != 2 || this.IsPermitBIOS != 2);
            this.IsShowHDD = (this.IsPermitHDDChange != 2 || this.IsPermitHDDSetDelete != 2);
            this.IsShowTPM = (this.IsPermitTPMEnabled != 2 || this.IsPermitTPMOwner != 2);
        }

    }
}
