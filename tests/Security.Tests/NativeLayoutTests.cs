using System;
using System.Runtime.InteropServices;
using TPUDLLLib;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Every call to the password library passes these structs by layout: one int per field, in
    /// the order the native side declares.
    /// </summary>
    public class NativeLayoutTests
    {
        [Theory]
        [InlineData(typeof(UserPolicy), new[] { "nPermitSetUPass", "nPermitDelUPass", "nPermitChgUPass", "nPermitOpenTSS", "nPermitUpdateBIOS", "nPermitSetDelHPass", "nPermitChgHPass", "nPermitOnOffTpm", "nPermitOwnClrTpm" })]
        [InlineData(typeof(CTLStatus), new[] { "IsSetPassButtonEnabled", "IsDeletePassButtonEnabled", "IsChangePassButtonEnabled", "IsOwnerEditEnabled", "IsChangeUPolicyButtonEnabled" })]
        public void FieldsAreIntsInDeclaredOrder(Type type, string[] fields)
        {
            Assert.Equal(fields.Length * sizeof(int), Marshal.SizeOf(type));
            for (int i = 0; i < fields.Length; i++)
            {
                Assert.Equal(typeof(int), type.GetField(fields[i]).FieldType);
                Assert.Equal(i * sizeof(int), (int)Marshal.OffsetOf(type, fields[i]));
            }
        }
    }
}
