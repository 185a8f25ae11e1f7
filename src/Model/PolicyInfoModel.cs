/*
 * Holds nine integer permission flags for a policy. Each flag is kept in a private field and
 * exposed through a property whose setter calls OnPropertyChanged from PasswordModelBase only when
 * the new value differs from the stored one. The flags are plain ints with no range check.
 * SetPolicyViewModel copies them and treats the value 2 as the state that hides the matching
 * option or group.
 */
namespace IXDEMEX.Model
{
    /// <summary>
    /// Base class of SetPolicyViewModel, so the same property-change notifications serve both the
    /// plain policy data and the view model bound to the policy screen.
    /// </summary>
    public class PolicyInfoModel : PasswordModelBase
    {
        private int isPermitSet;
        public int IsPermitSet
        {
            get { return isPermitSet; }
            set
            {
                // Equal values are skipped, so reassigning a flag sends no change notification;
                // for example, copying a 0 onto a fresh instance, whose fields start at 0, raises
                // nothing.
                if (isPermitSet != value)
                {
                    isPermitSet = value;
                    this.OnPropertyChanged("IsPermitSet");
                }
            }
        }

        private int isPermitDelete;

        public int IsPermitDelete
        {
            get { return isPermitDelete; }
            set
            {
                if (isPermitDelete != value)
                {
                    isPermitDelete = value;
                    this.OnPropertyChanged("IsPermitDelete");
                }
            }
        }

        private int isPermitChange;
        public int IsPermitChange
        {
            get { return isPermitChange; }
            set
            {
                if (isPermitChange != value)
                {
                    isPermitChange = value;
                    this.OnPropertyChanged("IsPermitChange");
                }
            }
        }


        /// <summary>
        /// The string passed to OnPropertyChanged in each setter must match the property name
        /// exactly, or bound views will not refresh.
        /// </summary>
        private int isPermitBIOS;
        /// <summary>
        /// 允许进入BIOS菜单
        /// </summary>
        public int IsPermitBIOS
        {
            get { return isPermitBIOS; }
            set
            {
                if (isPermitBIOS != value)
                {
                    isPermitBIOS = value;
                    this.OnPropertyChanged("IsPermitBIOS");
                }
            }
        }

        private int isPermitTSS;
        /// <summary>
        /// 允许进入TSS菜单
        /// </summary>
        public int IsPermitTSS
        {
            get { return isPermitTSS; }
            set
            {
                if (isPermitTSS != value)
                {
                    isPermitTSS = value;
                    this.OnPropertyChanged("IsPermitTSS");
                }
            }
        }

        private int isPermitHDDSetDelete;

        public int IsPermitHDDSetDelete
        {
            get { return isPermitHDDSetDelete; }
            set
            {
                if (isPermitHDDSetDelete != value)
                {
                    isPermitHDDSetDelete = value;
                    this.OnPropertyChanged("IsPermitHDDSetDelete");
                }
            }
        }

        private int isPermitHDDChange;
        public int IsPermitHDDChange
        {
            get { return isPermitHDDChange; }
            set
            {
                if (isPermitHDDChange != value)
                {
                    isPermitHDDChange = value;
                    this.OnPropertyChanged("IsPermitHDDChange");
                }
            }
        }

        /// <summary>
        /// A value of 2 here makes SetPolicyViewModel collapse the TPM enable option through
        /// ShowTPMEnabled; any other value leaves it visible.
        /// </summary>
        private int isPermitTPMEnabled;
        public int IsPermitTPMEnabled
        {
            get { return isPermitTPMEnabled; }
            set
            {
                if (isPermitTPMEnabled != value)
                {
                    isPermitTPMEnabled = value;
                    this.OnPropertyChanged("IsPermitTPMEnabled");
                }
            }
        }

        private int isPermitTPMOwner;
        public int IsPermitTPMOwner
        {
            get { return isPermitTPMOwner; }
            set
            {
                if (isPermitTPMOwner != value)
                {
                    isPermitTPMOwner = value;
                    this.OnPropertyChanged("IsPermitTPMOwner");
                }
            }
        }
    }
}
