/*
 * Holds the state for a user password screen: an owner text and four on/off flags for the set,
 * delete and change actions and for editing the owner. Each setter writes its field and passes the
 * property's own name to base.OnPropertyChanged only when the new value differs from the stored
 * one, so reassigning the same value does nothing. All four flags start true and the owner text
 * starts empty, so a new instance reports everything enabled until a caller turns parts off.
 */
namespace IXDEMEX.Model
{
    using IXDEMEX.Base;

    public class UserPasswordModel : PasswordModelBase
    {
        /// <summary>
        /// Starts as an empty string rather than null, so readers get an empty string before any
        /// owner is assigned.
        /// </summary>
        private string ownerString = string.Empty;
        private bool isSetUPassButtonEnabled = true;
        private bool isDeleteUPassButtonEnabled = true;
        private bool isChangeUPassButtonEnabled = true;
        private bool isOwnerEditEnabled = true;

        public UserPasswordModel()
        {
        }

        public bool IsChangeUPassButtonEnabled
        {
            get
            {
                return this.isChangeUPassButtonEnabled;
            }
            set
            {
                if (this.isChangeUPassButtonEnabled != value)
                {
                    this.isChangeUPassButtonEnabled = value;
                    base.OnPropertyChanged("IsChangeUPassButtonEnabled");
                }
            }
        }

        public bool IsDeleteUPassButtonEnabled
        {
            get
            {
                return this.isDeleteUPassButtonEnabled;
            }
            set
            {
                if (this.isDeleteUPassButtonEnabled != value)
                {
                    this.isDeleteUPassButtonEnabled = value;
                    base.OnPropertyChanged("IsDeleteUPassButtonEnabled");
                }
            }
        }

        public bool IsOwnerEditEnabled
        {
            get
            {
                return this.isOwnerEditEnabled;
            }
            set
            {
                if (this.isOwnerEditEnabled != value)
                {
                    this.isOwnerEditEnabled = value;
                    base.OnPropertyChanged("IsOwnerEditEnabled");
                }
            }
        }

        public bool IsSetUPassButtonEnabled
        {
            get
            {
                return this.isSetUPassButtonEnabled;
            }
            set
            {
                if (this.isSetUPassButtonEnabled != value)
                {
                    this.isSetUPassButtonEnabled = value;
                    base.OnPropertyChanged("IsSetUPassButtonEnabled");
                }
            }
        }

        public string OwnerString
        {
            get
            {
                return this.ownerString;
            }
            set
            {
                // String != compares text, so assigning an equal string held in a different object
                // raises no notification.
                if (this.ownerString != value)
                {
                    this.ownerString = value;
                    base.OnPropertyChanged("OwnerString");
                }
            }
        }
    }
}
