/*
 * Runs the game's render loop on its own thread and holds the scenes that loop draws. Setting must
 * come first: it stores the form and drawing object, loads resources, builds the five scenes and
 * starts on the wait-start scene. Start then creates the exit handle and launches Run, which
 * renders CurrentScene again and again until the exit flag is set, then clears IsRunning and
 * signals the handle. Exit and Release set that flag and block on the handle, so both need Start
 * to have run first. Scenes change screens by assigning CurrentScene, which the loop reads on
 * every frame.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Ixdaren.War.UI;
using Ixdaren.War.Net;
using Ixdaren.War.Scenes;

namespace Ixdaren.War
{
    public class GameEngine
    {
        #region ********************************************* Fields ************************************************
        Ddraw m_ddraw;
        public bool m_isStopRender;
        bool m_isGameExit;
        bool m_isRunning;
        GameStatus m_status;
        UDPHelper m_udpHelper;

        Scene m_waitStartSence;
        Scene m_runningSence;

        Scene m_multGameHallScene;
        Scene m_multGameRoomScene;
        Scene m_multCreatingGameScene;

        Scene m_currentSence;

        int m_frames; // 每个周期针数    
        int m_fps; // 1秒内的真正针数            
        long m_lastTicks, m_currentTicks, m_endTicks;

        internal ResourceManager m_res;
        
        Thread m_thread;
        EventWaitHandle m_hExitGameEngine;
        Form m_form;
        #endregion

        #region ********************************************* Properties ************************************************
        public Ddraw Ddraw
        {
            get { return m_ddraw; }
        }
        public bool IsRunning
        {
            get { return m_isRunning; }
            set { m_isRunning = value; }
        }
        public GameStatus Status
        {
            get { return m_status; }
            set { m_status = value; }
        }
        internal UDPHelper UdpHelper
        {
            get { return m_udpHelper; }
            set { m_udpHelper = value; }
        }
        public Scene RunningSence
        {
            get { return m_runningSence; }
        }
        public Scene WaitStartSence
        {
            get { return m_waitStartSence; }
        }

        public Scene MultGameHallScene
        {
            get { return m_multGameHallScene; }
        }
        public Scene MultGameRoomScene
        {
            get { return m_multGameRoomScene; }
        }

        public Scene MultCreatingGameScene
        {
            get { return m_multCreatingGameScene;}
        }

        public Scene CurrentScene
        {
            get { return m_currentSence; }
            set { m_currentSence = value; }
        }
        #endregion

        #region ********************************************* Operation ************************************************
        public void Setting(Form form, Ddraw ddraw)
        {
            this.m_form = form;
            this.m_ddraw = ddraw;
            // Resources are loaded once here, before any scene is built or drawn, because the
            // scenes draw from m_res.
            m_res = ResourceManager.GetInstance(m_ddraw);
            m_res.LoadResource();

            m_waitStartSence = new WaitStartScene(this);
            m_multGameRoomScene = new MultGameRoomScene(this);
            m_runningSence = new MultGameScene(this);
            m_multGameHallScene = new MultGameHallScene(this);
            m_multCreatingGameScene = new MultGameCreatingRoomScene(this);

            m_currentSence = m_waitStartSence;
        }
        public void Start()
        {
            // AutoReset, so each Set from Run releases one waiting Exit or Release call.
            m_hExitGameEngine = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_thread = new Thread(Run);
            m_thread.Start();
        }
        public void Exit()
        {
            m_isGameExit = true;
            m_hExitGameEngine.WaitOne();

            Application.Exit();
        }
        public void Release()
        {
            // When the loop is not running nothing would ever set the handle, so the wait only
            // happens while it runs.
            if (m_isRunning)
            {
                m_isGameExit = true;
                m_hExitGameEngine.WaitOne();
            }
        }
        public void Render()
        {
            m_currentSence.Render();
            m_ddraw.Flush();
        }
        public void Run()
        {
            m_isRunning = true;

            while (!m_isGameExit)
            {

                m_currentTicks = DateTime.Now.Ticks;
                // DateTime ticks are 100 ns, so this renders once more than one microsecond has
                // passed. m_lastTicks starts at 0, so the first pass always renders.
                if ((m_currentTicks - m_lastTicks) > 10)
                {
                    // Any exception from a scene's Render is dropped, so a failing frame does not
                    // end the loop thread.
                    try
                    {
                        Render();
                    }catch(Exception)
                    {
                    }

                    m_frames++;
                    m_lastTicks = m_currentTicks;
                    // m_endTicks also starts at 0, so the first frame passes this check and sets
                    // m_fps to 1. After that, m_fps holds the number of renders in each window of
                    // just over one second; for example, 60 renders in a window give 60.
                    if (m_lastTicks - m_endTicks > TimeSpan.TicksPerSecond) //计算FPS
                    {
                        m_endTicks = m_lastTicks;
                        m_fps = m_frames;
                        m_frames = 0;
                    }
                }
            }
            // Cleared before Set, so a caller woken by the handle already sees IsRunning as false.
            m_isRunning = false;
            m_hExitGameEngine.Set();
        }
        #endregion        
    }
}
