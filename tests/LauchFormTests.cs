/*
 * Drives the launch dialog from a form timer whose ticks run inside ShowDialog's message loop. A
 * first OK with an empty name must be refused; then the fields are filled and OK closes the
 * dialog. The asserts check what the dialog wrote into UserData. They then save and load that data
 * through UserDataManagment in a fresh configuration folder and build a second dialog from what
 * was loaded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ixdaren.War;
using Xunit;

namespace EggKillYou.Tests
{
    public class LauchFormTests
    {
        [Fact]
        public void BlankNameIsRefusedAndChosenSettingsAreSavedAndLoaded()
        {
            UserData userData = new UserData();
            LauchForm form = new LauchForm(userData);
            bool stayedOpen = false;
            // Under Mono the dialog's loop ends after a message in which it began to close; steps
            // posted with BeginInvoke ran with no such check between them, so the refused click and
            // the next step are each a timer message of their own.
            Timer timer = new Timer();
            int ticks = 0;
            timer.Tick += delegate
            {
                if (++ticks == 1)
                {
                    GameRunner.Get<Button>(form, "m_btnOK").PerformClick();
                    return;
                }
                timer.Stop();
                // The refused click had a whole message to itself, so a dialog that had begun
                // closing would already be gone when this is sampled.
                stayedOpen = form.DialogResult == DialogResult.None && form.Visible;

                // Spaces around the name are trimmed, so " 蛋 " is saved as "蛋".
                GameRunner.Get<TextBox>(form, "m_editName").Text = " 蛋 ";
                GameRunner.Get<RadioButton>(form, "m_rbtnOpB").Checked = true;
                GameRunner.Get<RadioButton>(form, "m_rbtnFullScreen").Checked = true;
                GameRunner.Get<ComboBox>(form, "ipAddress").SelectedIndex = 0;
                GameRunner.Get<Button>(form, "m_btnOK").PerformClick();
            };
            form.Shown += delegate { timer.Start(); };
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.True(stayedOpen);
            Assert.Equal("蛋", userData.m_userName);
            // Choosing m_rbtnOpB gives Up, Right and Space here, and Down as checked after
            // loading; choosing full screen gives run mode 1.
            Assert.Equal((int)Keys.Up, userData.m_upKey);
            Assert.Equal((int)Keys.Right, userData.m_rightKey);
            Assert.Equal((int)Keys.Space, userData.m_bombKey);
            Assert.Equal(1, userData.m_runMode);
            Assert.Equal(GameRunner.Get<ComboBox>(form, "ipAddress").Items[0], LauchForm.CurrentIPAddress);

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string oldFolder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Saving writes Ixdaren.War.dat2 straight into the folder named by XDG_CONFIG_HOME, so
            // an empty temporary folder makes the first load give null and leaves any real
            // settings untouched.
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
                // A dialog built from saved data shows the saved choices and does not let the name
                // be edited.
                Assert.False(GameRunner.Get<TextBox>(second, "m_editName").Enabled);
                Assert.True(GameRunner.Get<RadioButton>(second, "m_rbtnOpB").Checked);
                Assert.True(GameRunner.Get<RadioButton>(second, "m_rbtnFullScreen").Checked);
            }
            finally
            {
                // Restores the old value, which may be null, and deletes the folder together with
                // its file.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldFolder);
                Directory.Delete(folder, true);
            }
        }
    }
}
