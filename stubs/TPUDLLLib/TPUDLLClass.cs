// Stand-in for the native password library and the firmware behind it, a device that cannot be
// had here. It keeps the firmware's passwords, owner string and user policy in memory for the run
// and answers every call with the library's EnumTpudllRet codes. It cannot restart the machine.
using System.Linq;
using IXDEMEX.Base;

namespace TPUDLLLib
{
    public class TPUDLLClass
    {
        private const int MaxPasswordLength = 50;
        private const string LegalSymbols = "`-=[]\\;',./ ";

        private string supervisorPassword = string.Empty;
        private string userPassword = string.Empty;
        private string hddPassword = string.Empty;
        private string ownerString = string.Empty;
        private UserPolicy policy = new UserPolicy
        {
            nPermitSetUPass = 1,
            nPermitDelUPass = 1,
            nPermitChgUPass = 1,
            nPermitOpenTSS = 1,
            nPermitUpdateBIOS = 1,
            nPermitSetDelHPass = 1,
            nPermitChgHPass = 1,
            nPermitOnOffTpm = 1,
            nPermitOwnClrTpm = 1
        };

        public void IsLegalChar(string text, ref int result)
        {
            result = IsLegal(text) ? 1 : 0;
        }

        public void SetPassword(string password, int checkHDD, int isUser, ref int result)
        {
            bool user = isUser == (int)EnumIsUser.Enum_User;
            result = Check(password);
            if (result != 0)
            {
                return;
            }
            if (IsSet(user))
            {
                result = (int)(user ? EnumTpudllRet.Enum_ERROR_SETUPASS_FAILED : EnumTpudllRet.Enum_ERROR_SETPASS_FAILED);
            }
            else if (user && !UserPermitted(policy.nPermitSetUPass))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_VERIFY_NO_RIGHT;
            }
            else if (!user)
            {
                supervisorPassword = password;
                result = (int)EnumTpudllRet.Enum_SPASS_SETOK;
            }
            else
            {
                userPassword = password;
                hddPassword = checkHDD == 1 ? password : string.Empty;
                result = (int)(checkHDD == 1 ? EnumTpudllRet.Enum_HPASS_AND_UPASS_SETOK : EnumTpudllRet.Enum_UPASS_SETOK);
            }
        }

        public void ChangePassword(string password, int isUser, ref int result)
        {
            bool user = isUser == (int)EnumIsUser.Enum_User;
            result = Check(password);
            if (result != 0)
            {
                return;
            }
            if (!IsSet(user))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_CHGPASS_FAILED;
            }
            else if (user && !UserPermitted(policy.nPermitChgUPass))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_VERIFY_NO_RIGHT;
            }
            else if (!user)
            {
                supervisorPassword = password;
                result = (int)EnumTpudllRet.Enum_SPASS_CHGOK;
            }
            else
            {
                userPassword = password;
                if (hddPassword.Length > 0)
                {
                    hddPassword = password;
                }
                result = (int)EnumTpudllRet.Enum_UPASS_CHGOK;
            }
        }

        public void DeletePassword(int isUser, ref int result)
        {
            bool user = isUser == (int)EnumIsUser.Enum_User;
            if (!IsSet(user))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_VERIFY_FAILED;
            }
            else if (user && !UserPermitted(policy.nPermitDelUPass))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_VERIFY_NO_RIGHT;
            }
            else if (!user)
            {
                supervisorPassword = string.Empty;
                result = (int)EnumTpudllRet.Enum_SPASS_DELOK;
            }
            else
            {
                userPassword = string.Empty;
                hddPassword = string.Empty;
                result = (int)EnumTpudllRet.Enum_UPASS_DELOK;
            }
        }

        public void GetCTLStatus(int isUser, ref CTLStatus status)
        {
            bool user = isUser == (int)EnumIsUser.Enum_User;
            int isSet = IsSet(user) ? 1 : 0;
            status.IsSetPassButtonEnabled = 1 - isSet;
            status.IsDeletePassButtonEnabled = isSet;
            status.IsChangePassButtonEnabled = isSet;
            status.IsOwnerEditEnabled = 1;
            status.IsChangeUPolicyButtonEnabled = user ? 0 : isSet;
        }

        /// <summary>
        /// The library has no code of its own for a read, so result is left as it came.
        /// </summary>
        public void GetPolicyStatus(ref UserPolicy userPolicy, ref int result)
        {
            userPolicy = policy;
        }

        public void SetPolicy(UserPolicy userPolicy, ref int result)
        {
            if (supervisorPassword.Length == 0)
            {
                result = (int)EnumTpudllRet.Enum_ERROR_MODIFY_POLICY_FAILED;
                return;
            }
            policy = userPolicy;
            result = (int)EnumTpudllRet.Enum_MODIFY_POLICY_OK;
        }

        public void GetOwnerString(ref string owner, ref int result)
        {
            owner = ownerString;
            result = (int)EnumTpudllRet.Enum_OUTPUT_OWNERSTRING;
        }

        public void SetOwnerString(string owner, ref int result)
        {
            if (!IsLegal(owner))
            {
                result = (int)EnumTpudllRet.Enum_ERROR_UNSUPPORT_OWNERSTRING;
                return;
            }
            ownerString = owner;
            result = (int)EnumTpudllRet.Enum_OUTPUT_OWNERSTRING;
        }

        public void DoReboot()
        {
            LogHelper.WriteObject("TPUDLLClass.DoReboot: the stand-in cannot restart the machine");
        }

        public void ForceQuit(uint reason)
        {
            LogHelper.WriteObject("TPUDLLClass.ForceQuit(" + reason + "): the stand-in holds no hardware to release");
        }

        private static bool IsLegal(string text)
        {
            return text.All(c => (c < 128 && char.IsLetterOrDigit(c)) || LegalSymbols.IndexOf(c) >= 0);
        }

        /// <summary>
        /// 0 when the password may be written, else the error code for it.
        /// </summary>
        private static int Check(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return (int)EnumTpudllRet.Enum_ERROR_PASS_NOINPUT;
            }
            if (password.Length > MaxPasswordLength)
            {
                return (int)EnumTpudllRet.Enum_ERROR_PASS_LONG;
            }
            return IsLegal(password) ? 0 : (int)EnumTpudllRet.Enum_ERROR_PASS_ILLEGAL;
        }

        private bool IsSet(bool user)
        {
            return (user ? userPassword : supervisorPassword).Length > 0;
        }

        /// <summary>
        /// A user password job needs the supervisor's leave only while a supervisor password is set.
        /// </summary>
        private bool UserPermitted(int permit)
        {
            return supervisorPassword.Length == 0 || permit == 1;
        }
    }
}
