/*
 * Defines the integer-backed enumerations used by the password screens: account kinds,
 * window-message constants, on/off and display states, set/change/delete operations, result codes
 * and confirmation questions. Every member has an explicit value, so casting an int to one of
 * these types depends on those exact numbers, not on the order of the members.
 */
using System.Windows;

namespace IXDEMEX.Base
{
    /// <summary>
    /// USER is 0 and SUPERVISOR is 1, the reverse of EnumIsUser, so converting between the two
    /// types through int swaps the account kind.
    /// </summary>
    public enum ItemNameEnum
    {
        USER = 0,
        SUPERVISOR = 1
    }

    /// <summary>
    /// Mixes Win32 message ids with WM_POWERBROADCAST wParam codes; PBT_APMQUERYSUSPEND and
    /// PBT_APMSUSPEND are event values to compare against wParam, not message ids.
    /// </summary>
    public enum Message
    {
        WM_SHOWWINDOW = 0x00000018,
        WM_POWERBROADCAST = 0x0000218,
        PBT_APMQUERYSUSPEND = 0x0000,
        PBT_APMSUSPEND = 0x0004,
        WM_INPUTLANGCHANGE = 0x0051,
        /// <summary>
        /// 0x8001 lies in the WM_APP range and WM_UPDATE_WINDOW's 0x04F1 in the WM_USER range, so
        /// both are application-defined messages rather than system ones.
        /// </summary>
        WM_SETFORCE = 0x8001,
        WM_DISPLAYCHANGE = 0x007E,
        WM_SETTINGCHANGE = 0x001A,
        WM_SYSCOMMAND = 0x112,
        WM_UPDATE_WINDOW = 0x04F1
    } 

    public enum EnumTrueFalse
    {
        Enum_False = 0,
        Enum_True = 1
    }

    public enum EnumDisplay
    {
        Enum_Check = 0, 
        Enum_NotCHeck = 1,
        Enum_Hidden = 2
    }

    public enum EnumEnableDisable
    {
        Enum_Disable = 0,
        Enum_Enable = 1
    }

    public enum EnumIsUser
    {
        Enum_Surpervisor = 0,
        Enum_User = 1
    }

    public enum EnumChgSetDel
    {
        Enum_Set = 0,
        Enum_Chg = 1,
        Enum_Del = 2
    }

    /// <summary>
    /// Values 1 to 24 are failures and 100 to 111 are success or informational outcomes, so the two
    /// groups can be told apart by range.
    /// </summary>
    public enum EnumTpudllRet
    {
        Enum_ERROR_GETOSVERSION = 1,
        Enum_ERROR_UNSUPPORTOS = 2,
        Enum_ERROR_LOADDLL = 3,
        Enum_ERROR_VERIFY_FAILED = 4,
        Enum_ERROR_VERIFY_LIMIT_NOLOCK = 5,
        Enum_ERROR_VERIFY_CANCLE = 6,
        Enum_ERROR_VERIFY_NO_RIGHT = 7,
        Enum_ERROR_UNSUPPORT_OWNERSTRING = 8,
        Enum_ERROR_MODIFY_POLICY_FAILED = 9,
        Enum_ERROR_SETUPASS_FAILED = 10,
        Enum_ERROR_SETHPASS_FAILED = 11,
        Enum_ERROR_SETUPASS_AND_HPASS_FAILED = 12,
        Enum_ERROR_CHGPASS_FAILED_VERIFY = 13,
        Enum_ERROR_CHGPASS_FAILED = 14,
        Enum_ERROR_CONNECT_FIRMWARE_FAILED = 15,
        Enum_ERROR_NOT_SUPPORT_SECURITY_CLASS = 16,
        Enum_ERROR_CHECKSECURITY_FAILED = 17,
        Enum_ERROR_PASS_NOINPUT = 18,
        Enum_ERROR_PASS_LONG = 19,
        Enum_ERROR_PASS_ILLEGAL = 20,
        Enum_ERROR_SETPASS_FAILED = 21,
        Enum_ERROR_METUX = 22,
        Enum_ERROR_CREATE_FILE = 23,
        Enum_ERROR_METUX_TSS = 24,
        Enum_UPASS_DELOK = 100,
        Enum_SPASS_DELOK = 101,
        Enum_UPASS_SETOK = 102,
        Enum_SPASS_SETOK = 103,
        Enum_HPASS_AND_UPASS_SETOK = 104,
        Enum_UPASS_CHGOK = 105,
        Enum_SPASS_CHGOK = 106,
        Enum_OUTPUT_OWNERSTRING = 107,
        Enum_MODIFY_POLICY_OK = 108,
        Enum_MODIFY_POLICY_REBOOT = 109,
        Enum_VERIFY_SKIP = 110,
        Enum_CREATE_PASSWORD_FILE = 111,
    }

    public enum EnumQuestion
    {
        Enum_QUE_NEED_SAVE = 0,
        Enum_QUE_MODIFY_POLICY = 1,
        Enum_QUE_NEED_DELETE = 2,
        Enum_QUE_NEED_CHANGE = 3,
        Enum_QUE_NEED_REBOOT = 4
    }
}
