/*
 * Runs the whole game in-process for tests. Run builds the engine and window, blocks in the
 * window's message loop, and plays the script on a second thread once the window is shown. The
 * input helpers push each message onto the window's thread with a blocking Invoke, so when Click,
 * Key or Send returns, the message has been handled. Until polls game state from the script
 * thread. A script exception is carried back and rethrown after the loop ends, so it fails the
 * calling test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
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
            // With no border, the client area sits at the form's location, the screen origin,
            // which the DirectDraw screen rectangle takes for granted.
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
                        // The script starts only once the engine runs, or fails after Until's
                        // default 10 seconds.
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
                            // Close is posted rather than invoked from this thread, and
                            // Application.Run returns once the window has closed.
                            game.Window.BeginInvoke((MethodInvoker)game.Window.Close);
                        }
                    }
                }).Start();
            };
            Application.Run(game.Window);
            game.Window.ReleaseDDraw();
            // The failure is read only after the message loop has ended and is rethrown wrapped on
            // the test's thread, so the test fails with the script's exception inside.
            if (failure != null)
            {
                throw new Exception("script failed", failure);
            }
        }

        public void Send(int msg, int wParam, Point pt)
        {
            Invoke(() =>
            {
                Message m = Message.Create(Window.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
                Os.WndProc(ref m, pt);
            });
        }

        public void Invoke(Action action)
        {
            Window.Invoke((MethodInvoker)delegate { action(); });
        }

        /// <summary>
        /// A left button press and release at a screen point, in one go: the window's own messages
        /// carry the real pointer's position and would cancel a press in between.
        /// </summary>
        public void Click(int x, int y)
        {
            Invoke(() =>
            {
                Message m = Message.Create(Window.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
                Os.WndProc(ref m, new Point(x, y));
                m.Msg = 0x0202;
                Os.WndProc(ref m, new Point(x, y));
            });
        }

        /// <summary>A private field of the program's own objects.</summary>
        public static T Get<T>(object obj, string name)
        {
            // Only fields declared on the object's runtime type are found; a wrong name gives null
            // and then a NullReferenceException, and a wrong T gives an InvalidCastException.
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        public void Key(Keys key, bool down)
        {
            // The key code goes in wParam, and the point is empty because key messages carry none.
            Send(down ? 0x0100 : 0x0101, (int)key, Point.Empty);
        }

        public void Until(Func<bool> condition, int seconds = 10, [CallerLineNumber] int line = 0)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 20 ms, and a condition that is true at once returns without waiting;
            // with the default 10 it gives up once more than 10000 ms have passed, naming the
            // caller's line.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > seconds * 1000)
                {
                    throw new TimeoutException("condition at line " + line + " not met in " + seconds + " s");
                }
                Thread.Sleep(20);
            }
        }
    }
}
