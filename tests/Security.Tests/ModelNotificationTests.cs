using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using IXDEMEX.Model;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The pages bind the models' properties by name, so a change must be raised under the
    /// property's own name or the bound control keeps its old state.
    /// </summary>
    public class ModelNotificationTests
    {
        [Theory]
        [InlineData(typeof(PasswordModelBase))]
        [InlineData(typeof(SupervisorPasswordModel))]
        [InlineData(typeof(UserPasswordModel))]
        [InlineData(typeof(PolicyInfoModel))]
        public void ChangeIsRaisedUnderPropertyName(Type type)
        {
            object model = Activator.CreateInstance(type);
            List<string> raised = new List<string>();
            ((INotifyPropertyChanged)model).PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object current = property.GetValue(model);
                object changed = property.PropertyType == typeof(bool) ? !(bool)current
                    : property.PropertyType == typeof(int) ? (object)((int)current + 1)
                    : current + "x";
                raised.Clear();
                property.SetValue(model, changed);
                Assert.Equal(new[] { property.Name }, raised);
            }
        }
    }
}
