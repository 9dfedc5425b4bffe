/*
 * Turns window messages forwarded by the game window into engine input events. WndProc compares
 * the message code against the standard Win32 mouse and key message codes. It calls the inherited
 * OnOperatingMessage once per message, passing the event kind, a point and a millisecond
 * timestamp. Codes that match none of them are still reported, as None.
 */
using System;
using System.Drawing;

namespace Ixdaren.War
{
	/// <summary>
	/// GDIGameOperatingSystem 的摘要说明。
	/// </summary>
	public class GDIGameOperatingSystem:GameOperatingSystem
	{
		const int WM_MOUSEMOVE = 0x0200;
		const int WM_LBUTTONDOWN = 0x0201;
		const int WM_LBUTTONUP = 0x0202;
		const int WM_LBUTTONDBLCLK = 0x0203;
		const int WM_RBUTTONDOWN = 0x0204;
		const int WM_KEYDOWN = 0x0100;
		const int WM_KEYUP = 0x0101;

		public GDIGameOperatingSystem(GameEngine game):base(game)
		{
		}
        
        /// <summary>
        /// 由GameWindow中转过来的消息
        /// </summary>
        /// <param name="m">包含消息的类</param>
        /// <param name="pt">当前鼠标的位置</param>
		public void WndProc(ref System.Windows.Forms.Message m,Point pt)
		{
			if(m.Msg == WM_MOUSEMOVE)	//鼠标移动
			{
				// The timestamp divides 100-nanosecond ticks by 10,000, so 25,000,000 ticks
				// becomes 2,500 ms, counted in local time from the start of the DateTime range.
				OnOperatingMessage(OperatingMessage.MouseMove,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);			
				return;
			}		  
			if(m.Msg == WM_LBUTTONDOWN)	//鼠标左键按下
			{
				OnOperatingMessage(OperatingMessage.LButtonDown,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}	
			if(m.Msg == WM_LBUTTONUP)	//鼠标左键抬起
			{
				OnOperatingMessage(OperatingMessage.LButtonUp,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}	
			if(m.Msg == WM_LBUTTONDBLCLK)	//鼠标左键双击
			{
				OnOperatingMessage(OperatingMessage.LButtonDBClick,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}
			if(m.Msg == WM_RBUTTONDOWN)	//鼠标右键按下
			{
				OnOperatingMessage(OperatingMessage.RButtonDown,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}
			if(m.Msg == WM_KEYDOWN)	//键盘按键按下
			{
              // For key messages the point carries the key code from WParam in X instead of a
              // position; Point is a struct, so the caller's point is unchanged.
              pt.X = (int)m.WParam;
				OnOperatingMessage(OperatingMessage.KeyDown,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}
			if(m.Msg == WM_KEYUP)	//键盘按键松开
			{
                pt.X = (int)m.WParam;
				OnOperatingMessage(OperatingMessage.KeyUp,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
				return;
			}
			OnOperatingMessage(OperatingMessage.None,pt,DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
		}
	}
}
