namespace IXDEMEX.ViewModel
{
    using System.Windows;
    using IXDEMEX.Base;
    using IXDEMEX.Model;
    using IXDEMEX.View;

    /// <summary>
    /// Abstract base for password view models: subclasses supply the set, change and delete
    /// operations, data loading and control refresh, and this class wraps the first three in
    /// commands. Each command is built on the first read of its property, and the same instance is
    /// returned afterwards. The command parameter and the operation's bool result are both ignored.
    /// </summary>
    public abstract class PasswordViewModelBase : PasswordModelBase
    {
        private RelayCommand setCommand = null;
        private RelayCommand deleteCommand = null;
        private RelayCommand changeCommand = null;

        protected PasswordViewModelBase()
        {
        }

        public abstract bool ChangePassword();
        protected abstract bool DeletePassword();
        /// <summary>
        /// Enables or disables the dialog's set and cancel controls together: true turns both off
        /// and false turns both on. The dialog's other controls are left as they are.
        /// </summary>
        public void disableAllControl(SetPasswordView dialog, bool IsDisable)
        {
            LogHelper.WriteWithMethod();
            if (IsDisable)
            {
                dialog.set.IsEnabled = false;
                dialog.cancel.IsEnabled = false;
            }
            else
            {
                dialog.set.IsEnabled = true;
                dialog.cancel.IsEnabled = true;
            }
        }

        protected abstract void GetData();
        /// <summary>
        /// Typed as object, so callers must cast it to whatever model a subclass stores there.
        /// </summary>
        public object InfoModel { get; set; }
        public RelayCommand SetCommand
        {
            get
            {
                if (this.setCommand == null)
                {
                    this.setCommand = new RelayCommand(p => this.SetPassword());
                }
                return this.setCommand;
            }
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                if (this.deleteCommand == null)
                {
                    this.deleteCommand = new RelayCommand(p => this.DeletePassword());
                }
                return this.deleteCommand;
            }
        }

        public RelayCommand ChangeCommand
        {
            get
            {
                if (this.changeCommand == null)
                {
                    this.changeCommand = new RelayCommand(p => this.ChangePassword());
                }
                return this.changeCommand;
            }
        }

        public abstract void RefreshControlStatus();
        public abstract bool SetPassword();
    }
}
