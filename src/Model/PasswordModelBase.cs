/*
 * A bindable model holding a password and four tooltip strings, all starting empty. Each setter
 * stores the new value and raises a change notification under its own property name only when the
 * value differs, so bindings refresh only on real changes.
 */
namespace IXDEMEX.Model
{
    public class PasswordModelBase : IXDEMEX.Base.ModelBase
    {
        /// <summary>
        /// The backing fields start as empty strings rather than null, so bound controls show blank
        /// text until a value is assigned.
        /// </summary>
        private string passWord = string.Empty;
        private string input_ToolTip = string.Empty;
        private string input_Again_ToolTip = string.Empty;
        private string ok_ToolTip = string.Empty;
        private string cancel_ToolTip = string.Empty;

        public string PassWord
        {
            get { return this.passWord; }
            set
            {
                // != on strings compares text, so assigning the same text raises nothing, while
                // replacing the initial empty string with null raises a notification. Each name
                // passed to OnPropertyChanged must match its property exactly for bindings to
                // refresh.
                if (this.passWord != value)
                {
                    this.passWord = value;
                    OnPropertyChanged("PassWord");
                }
            }
        }

        public string Input_ToolTip
        {
            get { return this.input_ToolTip; }
            set
            {
                if (this.input_ToolTip != value)
                {
                    this.input_ToolTip = value;
                    OnPropertyChanged("Input_ToolTip");
                }
            }
        }

        public string Input_Again_ToolTip
        {
            get { return this.input_Again_ToolTip; }
            set
            {
                if (this.input_Again_ToolTip != value)
                {
                    this.input_Again_ToolTip = value;
                    OnPropertyChanged("Input_Again_ToolTip");
                }
            }
        }

        public string OK_ToolTip
        {
            get { return this.ok_ToolTip; }
            set
            {
                if (this.ok_ToolTip != value)
                {
                    this.ok_ToolTip = value;
                    OnPropertyChanged("OK_ToolTip");
                }
            }
        }

        public string Cancel_ToolTip
        {
            get { return this.cancel_ToolTip; }
            set
            {
                if (this.cancel_ToolTip != value)
                {
                    this.cancel_ToolTip = value;
                    OnPropertyChanged("Cancel_ToolTip");
                }
            }
        }
    }
}
