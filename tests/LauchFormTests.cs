using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ixdaren.War;
using Xunit;

namespace EggKillYou.Tests
{
    public class LauchFormTests
    {
        static T Get<T>(Form form, string name)
        {
            return (T)typeof(LauchForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void BlankNameIsRefusedAndChosenSettingsAreSavedAndLoaded()
        {
            UserData userData = new UserData();
            LauchForm form = new LauchForm(userData);
            bool stayedOpen = false;
            form.Shown += delegate
            {
                Get<Button>(form, "m_btnOK").PerformClick();
                stayedOpen = form.DialogResult == DialogResult.None && form.Visible;

                Get<TextBox>(form, "m_editName").Text = " 蛋 ";
                Get<RadioButton>(form, "m_rbtnOpB").Checked = true;
                Get<RadioButton>(form, "m_rbtnFullScreen").Checked = true;
                Get<ComboBox>(form, "ipAddress").SelectedIndex = 0;
                Get<Button>(form, "m_btnOK").PerformClick();
            };
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.True(stayedOpen);
            Assert.Equal("蛋", userData.m_userName);
            Assert.Equal((int)Keys.Up, userData.m_upKey);
            Assert.Equal((int)Keys.Right, userData.m_rightKey);
            Assert.Equal((int)Keys.Space, userData.m_bombKey);
            Assert.Equal(1, userData.m_runMode);
            Assert.Equal(Get<ComboBox>(form, "ipAddress").Items[0], LauchForm.CurrentIPAddress);

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string oldFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            try
            {
                Assert.Null(UserDataManagment.LoadUserData());
                userData.m_winCount = 3;
                UserDataManagment.SaveUserData(userData);
                Assert.True(File.Exists(Path.Combine(folder, "Ixdaren.War.dat2")));
                UserData loaded = UserDataManagment.LoadUserData();
                Assert.Equal("蛋", loaded.m_userName);
                Assert.Equal(3, loaded.m_winCount);
                Assert.Equal((int)Keys.Down, loaded.m_downKey);
                Assert.Equal(1, loaded.m_runMode);

                LauchForm second = new LauchForm(loaded);
                Assert.False(Get<TextBox>(second, "m_editName").Enabled);
                Assert.True(Get<RadioButton>(second, "m_rbtnOpB").Checked);
                Assert.True(Get<RadioButton>(second, "m_rbtnFullScreen").Checked);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldFolder);
                Directory.Delete(folder, true);
            }
        }
    }
}
