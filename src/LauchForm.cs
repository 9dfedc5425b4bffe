/*
 * Runs a settings dialog that loads a UserData into the controls, lets the player choose a
 * nickname, a key scheme, window or full-screen mode and one of this machine's IP addresses, and
 * writes the choices back when OK is clicked. OK writes into m_userData, which only the UserData
 * constructor sets. The chosen address goes to the static CurrentIPAddress, not into UserData.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Ixdaren.War
{
    public partial class LauchForm : Form
    {
        /// <summary>
        /// Static, so the address from the last confirmed dialog can still be read after the form
        /// is gone.
        /// </summary>
        public static string CurrentIPAddress { get; set; }
        UserData m_userData;

        public LauchForm()
        {
            InitializeComponent();
        }

        public LauchForm(UserData userData)
            : this()
        {
            m_userData = userData;
            // A name that is already stored is shown and locked, so a name can only be typed while
            // none is saved.
            if (!string.IsNullOrEmpty(m_userData.m_userName))
            {
                m_editName.Text = m_userData.m_userName;
                m_editName.Enabled = false;
            }

            //设置操作方式
            if (m_userData.m_upKey == (int)Keys.W)
            {
                // Only the up key is checked: W selects scheme A, and any other value selects
                // scheme B.
                m_rbtnOpA.Checked = true;
            }
            else
            {
                m_rbtnOpB.Checked = true;
            }

            //设置运行模式
            if (userData.m_runMode == 0)
            {
                m_rbtnWindow.Checked = true;
            }
            else
            {
                m_rbtnFullScreen.Checked = true;
            }

            //获取本机的ip地址
            string hostName = Dns.GetHostName();
            // Every address the host name resolves to is listed as text, IPv4 and IPv6 alike, and
            // none is preselected.
            IPHostEntry localMachine = Dns.GetHostEntry(hostName);
            foreach (IPAddress item in localMachine.AddressList)
            {
                ipAddress.Items.Add(item.ToString());
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // A blank or all-space name returns without saving anything or closing the dialog.
            if (string.IsNullOrEmpty(m_editName.Text.Trim()))
            {
                return;
            }
            m_userData.m_userName = m_editName.Text.Trim();

            //保存操作方式
            if (m_rbtnOpA.Checked)
            {
                m_userData.m_upKey = (int)Keys.W;
                m_userData.m_downKey = (int)Keys.S;
                m_userData.m_leftKey = (int)Keys.A;
                m_userData.m_rightKey = (int)Keys.D;
                m_userData.m_bombKey = (int)Keys.Space;
            }
            else
            {
                m_userData.m_upKey = (int)Keys.Up;
                m_userData.m_downKey = (int)Keys.Down;
                m_userData.m_leftKey = (int)Keys.Left;
                m_userData.m_rightKey = (int)Keys.Right;
                m_userData.m_bombKey = (int)Keys.Space;
            }
            //保存运行模式
            if (m_rbtnWindow.Checked)
            {
                m_userData.m_runMode = 0;
            }
            else
            {
                m_userData.m_runMode = 1;
            }

            // With no item picked, SelectedItem is null and ToString throws. The catch shows a
            // message and leaves DialogResult unset, so the dialog stays open. The name, keys and
            // mode above are already written to m_userData by then.
            try
            {
                CurrentIPAddress = ipAddress.SelectedItem.ToString();
                // Setting DialogResult closes the form when it was shown modally.
                DialogResult = DialogResult.OK;
            }
            catch (Exception)
            {
                MessageBox.Show("ip地址没有选择");
            }
            
        }
    }
}
