/*
 * Holds the bindable state of the supervisor password page: three permission strings and four
 * button-enabled flags. Every property works the same way: the setter compares the new value with
 * its backing field and, only when they differ, stores it and calls the base class's
 * OnPropertyChanged with the property's own name. Assigning an equal value therefore raises
 * nothing. The button flags start as true, so every button is enabled until a caller clears it,
 * while the permission strings start as null.
 */
using IXDEMEX.Base;

namespace IXDEMEX.Model
{
    public class SupervisorPasswordModel : PasswordModelBase
    {
        private bool isSetSPassButtonEnabled = true;
        private bool isDeleteSPassButtonEnabled = true;
        private bool isChangeSPassButtonEnabled = true;
        private bool isChangeUPolicyButtonEnabled = true;

        /// <summary>
        /// Null until first assigned, so the first non-null assignment always counts as a change
        /// and notifies.
        /// </summary>
        private string permitSet;
        private string permitDelete;
        private string permitChange;

        public string PermitSet
        {
            get { return permitSet; }
            set 
            {
                // String != compares contents, so assigning an equal but separate string instance
                // does not notify.
                if (permitSet != value)
                {
                    permitSet = value;
                    // The literal must match the property name exactly; renaming the property
                    // without updating it would report a name that no longer exists on the class.
                    OnPropertyChanged("PermitSet");
                }
            }
        }
        public string PermitDelete
        {
            get { return permitDelete; }
            set 
            {
                if (permitDelete != value)
                {
                    permitDelete = value;
                    OnPropertyChanged("PermitDelete");
                }
            }
        }
        public string PermitChange
        {
            get { return permitChange; }
            set 
            {
                if (permitChange != value)
                {
                    permitChange = value;
                    OnPropertyChanged("PermitChange");
                }
            }
        }
        /// <summary>
        /// Enabled state for the supervisor Set button.
        /// </summary>
        public bool IsSetSPassButtonEnabled
        {
            get { return isSetSPassButtonEnabled; }
            set
            {
                if (isSetSPassButtonEnabled != value)
                {
                    isSetSPassButtonEnabled = value;
                    OnPropertyChanged("IsSetSPassButtonEnabled");
                }
            }
        }

        public bool IsDeleteSPassButtonEnabled
        {
            get { return isDeleteSPassButtonEnabled; }
            set
            {
                if (isDeleteSPassButtonEnabled != value)
                {
                    isDeleteSPassButtonEnabled = value;
                    OnPropertyChanged("IsDeleteSPassButtonEnabled");
                }
            }
        }

        public bool IsChangeSPassButtonEnabled
        {
            get { return isChangeSPassButtonEnabled; }
            set
            {
                if (isChangeSPassButtonEnabled != value)
                {
                    isChangeSPassButtonEnabled = value;
                    OnPropertyChanged("IsChangeSPassButtonEnabled");
                }
            }
        }

        public bool IsChangeUPolicyButtonEnabled
        {
            get { return isChangeUPolicyButtonEnabled; }
            set
            {
                if (isChangeUPolicyButtonEnabled != value)
                {
                    isChangeUPolicyButtonEnabled = value;
                    OnPropertyChanged("IsChangeUPolicyButtonEnabled");
                }
            }
        }

    }
}
