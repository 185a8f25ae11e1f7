/*
 * Declares the fixed-layout structs for platform invoke: user-policy permissions and
 * control-enabled states, each held as 32-bit int flags.
 */
using System.Runtime.InteropServices;

namespace TPUDLLLib
{
    #region 结构体

    /// <summary>
    /// Sequential layout makes field order the binary layout: nine 4-byte ints, 36 bytes, so fields
    /// must not be reordered or retyped.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct UserPolicy
    {
        public int nPermitSetUPass;
        public int nPermitDelUPass;
        public int nPermitChgUPass;
        public int nPermitOpenTSS;
        public int nPermitUpdateBIOS;
        public int nPermitSetDelHPass;
        public int nPermitChgHPass;
        public int nPermitOnOffTpm;
        public int nPermitOwnClrTpm;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CTLStatus
    {
        public int IsSetPassButtonEnabled;
        public int IsDeletePassButtonEnabled;
        public int IsChangePassButtonEnabled;
        public int IsOwnerEditEnabled;
        public int IsChangeUPolicyButtonEnabled;
    }
    #endregion
}
