/*
 * Starts the game by loading saved user settings, or creating defaults with a first-run notice,
 * and then showing the launch dialog. Only if the dialog returns OK does it build the engine, the
 * input translator and a borderless 800 by 600 window. Settings are saved after the window closes
 * and DirectDraw is released.
 */
using System;
using System.Windows.Forms;

namespace Ixdaren.War
{
	/// <summary>
	/// 程序的主类
	/// </summary>
	internal static class Program 
	{
        /// <summary>
        /// 游戏的引擎。
        /// </summary>
		public static GameEngine s_gameEngine;

        /// <summary>
        /// 包含用户所有信息的类，唯一
        /// </summary>
        public static UserData s_userData;

        /// <summary>
        /// 游戏的入口函数
        /// </summary>
		[STAThread]
		static void Main() 
		{
			
			s_userData = UserDataManagment.LoadUserData();
			if(s_userData == null)
			{
				s_userData = new UserData();
                MessageBox.Show("你好,示例工作室提醒您。第一次运行需要进行设置!\r\n程序运行需要安装directX9.0c 以上版本!");
			}
			
			LauchForm f= new LauchForm(s_userData);
			if(f.ShowDialog()==DialogResult.OK)
			{
                s_gameEngine = new GameEngine();
                GameOperatingSystem os = new GDIGameOperatingSystem(s_gameEngine);
                GameWindow gw = new GameWindow(os);

                gw.FormBorderStyle = FormBorderStyle.None;
                if (gw.InitDDraw(800, 600))
                {
                    Application.Run(gw);
                    s_gameEngine.Release();
                }
                else
                {
                    MessageBox.Show("Please install directx!", "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here skips ReleaseDDraw and the settings save, so choices made in
                    // the launch dialog are not stored when DirectDraw initialization fails.
                    return;
                }
                gw.ReleaseDDraw();
	            UserDataManagment.SaveUserData(s_userData);
	        }
        }
    }
}
