using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ixdaren.War;

namespace EggKillYou.Tests
{
    /// <summary>
    /// Builds the engine, input system and game window as Program.Main does, runs the window, and
    /// plays a script on another thread that sends input through GDIGameOperatingSystem.WndProc.
    /// </summary>
    class GameRunner
    {
        public GameEngine Engine;
        public GDIGameOperatingSystem Os;
        public GameWindow Window;

        public static void Run(UserData userData, Action<GameRunner> script)
        {
            GameRunner game = new GameRunner();
            Program.s_userData = userData;
            Program.s_gameEngine = game.Engine = new GameEngine();
            game.Os = new GDIGameOperatingSystem(game.Engine);
            game.Window = new GameWindow(game.Os);
            game.Window.FormBorderStyle = FormBorderStyle.None;
            if (!game.Window.InitDDraw(800, 600))
            {
                throw new Exception("InitDDraw failed");
            }
            Exception failure = null;
            game.Window.Shown += delegate
            {
                new Thread(() =>
                {
                    try
                    {
                        game.Until(() => game.Engine.IsRunning);
                        script(game);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    finally
                    {
                        if (game.Engine.IsRunning)
                        {
                            game.Window.BeginInvoke((MethodInvoker)game.Window.Close);
                        }
                    }
                }).Start();
            };
            Application.Run(game.Window);
            game.Window.ReleaseDDraw();
            if (failure != null)
            {
                throw new Exception("script failed", failure);
            }
        }

        public void Send(int msg, int wParam, Point pt)
        {
            Window.Invoke((MethodInvoker)delegate
            {
                Message m = Message.Create(Window.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
                Os.WndProc(ref m, pt);
            });
        }

        /// <summary>A left button press and release at a screen point.</summary>
        public void Click(int x, int y)
        {
            Send(0x0201, 0, new Point(x, y));
            Send(0x0202, 0, new Point(x, y));
        }

        public void Key(Keys key, bool down)
        {
            Send(down ? 0x0100 : 0x0101, (int)key, Point.Empty);
        }

        public void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 10000)
                {
                    throw new TimeoutException("condition not met in 10 s");
                }
                Thread.Sleep(20);
            }
        }
    }
}
