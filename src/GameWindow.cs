/*
 * Hosts the game in a form. The constructor creates the DirectDraw wrapper, and the caller must
 * initialize it before the form runs. OnShown then hands the window and wrapper to the static
 * engine in Program and starts it, and closing releases that engine before the form finishes
 * closing. Each window message goes first to the input translator, then to normal form handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using Microsoft.DirectX.DirectDraw;

namespace Ixdaren.War
{
	internal class GameWindow : System.Windows.Forms.Form
	{
		private GDIGameOperatingSystem m_gdiOs;
        public System.Windows.Forms.PictureBox pictureBox1;
		private Ddraw ddraw;
		public Ddraw Ddraw
		{
			get{return ddraw;}
		}
        /// <summary>
        /// 游戏窗体构造函数
        /// </summary>
        /// <param name="os">建立游戏操作系统的类，以便传递各种鼠标和键盘消息</param>
		public GameWindow(GameOperatingSystem os)
		{		
			Text = "EggKillYou - build by 示例工作室 2017";
			ShowIcon = false;
			CheckForIllegalCrossThreadCalls = false;
			ddraw = new Ddraw();
			// If os is not a GDIGameOperatingSystem this stays null; the resulting exceptions in
			// WndProc are swallowed by its catch.
			m_gdiOs = os as GDIGameOperatingSystem;
		}

		/// <summary>
		/// 在窗体显示是启动一个游戏
		/// </summary>
		/// <param name="e"></param>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown (e);
			Program.s_gameEngine.Setting(this,ddraw);
			Program.s_gameEngine.Start();
		}

		/// <summary>
		/// 在窗体 关闭之前要释放游戏
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			Program.s_gameEngine.Release();
			base.OnClosing (e);
		}
		
        /// <summary>
        /// 初始化DirectDraw
        /// </summary>
        /// <param name="widthPix">宽度</param>
        /// <param name="heightPix">高度</param>
		public bool InitDDraw(int widthPix,int heightPix)
		{
			// A run mode of 0 selects InitDDrawWindow; any other value selects InitDDraw.
			if(Program.s_userData.m_runMode==0)
				return ddraw.InitDDrawWindow(this,widthPix,heightPix); 
			else
				return ddraw.InitDDraw(this,widthPix,heightPix);
		}

        /// <summary>
        /// 释放DirectDraw相关的资源
        /// </summary>
		public void ReleaseDDraw()
		{
			ddraw.ReleaseDDraw();
		}

		/// <summary>
		/// 可以截取这个窗口下的鼠标消息全部在这里
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			try	
			{
				// Cursor.Position is in screen coordinates, not client coordinates.
				m_gdiOs.WndProc(ref m,new Point(Cursor.Position.X,Cursor.Position.Y));
			}
			catch(System.Exception)
			{
			}
			base.WndProc (ref m);
		}
    }
}
