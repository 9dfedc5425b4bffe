/*
 * Runs the host's match simulation on its own thread. Start builds and initializes a GameData for
 * the room, then starts Runing. Whenever more than 10 ms have passed, Runing updates the state,
 * broadcasts it through the UDPHelper, removes destroyed barriers and lowers the tick counter. The
 * loop ends when the game is over or when Stop clears m_isRuuning, and on exit it sets m_hStopRun,
 * which Stop waits on. Player actions arriving from the network go straight to the GameData.
 */
using System;
using Ixdaren.War.Shit;
using System.Threading;
using System.Net.Sockets;

namespace Ixdaren.War.Net
{
    class GameHost
    {
        UDPHelper m_udpClient;
        public Room m_room;

        /// <summary>
        /// Loop flag: set by Start, and cleared by Stop or by Runing when the game ends.
        /// </summary>
        bool m_isRuuning;
        EventWaitHandle m_hStopRun;
        Thread m_runingThread;
        long m_lastTicks;
        long m_currentTicks;
        GameData m_gameData;

        public GameHost(UDPHelper client,Room room)
        {
            m_udpClient = client;
            m_room = room;
        }

        public void Start()
        {
            m_gameData = new GameData();
            m_gameData.Initialize(m_room, m_udpClient);

            m_isRuuning = true;
            // Created before the thread starts, so Stop has a handle to wait on whenever
            // m_isRuuning is true.
            m_hStopRun = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_runingThread = new Thread(new ThreadStart(Runing));
            m_runingThread.Start();
        }
        /// <summary>
        /// Returns at once if the loop never started or already ended on game over; otherwise it
        /// waits until Runing signals that it has left the loop.
        /// </summary>
        public void Stop()
        {
            if (m_isRuuning == false)
                return;

            m_isRuuning = false;
            m_hStopRun.WaitOne();
        }

        private void Runing()
        {
            System.Console.WriteLine("GameHost.Runing - Enter");
            while (m_isRuuning)
            {
                if (m_gameData == null)
                    break;
                m_currentTicks = DateTime.Now.Ticks;
                // DateTime ticks are 100 ns, so 100000 is 10 ms. The loop polls without sleeping,
                // and because m_lastTicks starts at 0 the first pass runs immediately.
                if ((m_currentTicks - m_lastTicks) > (100000))
                {
                    m_lastTicks = m_currentTicks;
                    m_gameData.Update();
                    this.m_udpClient.SendGameData(m_gameData);
                    // Removal comes after sending so that clients receive each destroyed barrier's
                    // flag once.
                    m_gameData.RemoveDestoriedObject();
                    m_gameData.m_gameTick--;
                    if (m_gameData.m_isGameOver)
                    {
                        System.Console.WriteLine("GameHost.Runing - Leave : game over");
                        m_isRuuning = false;
                        m_hStopRun.Set();
                        return;
                    }
                }
            }
            System.Console.WriteLine("GameHost.Runing - Leave");
            m_hStopRun.Set();
        }

        #region 플레이어로부터 정보 업데이트

        public void OnReceiveAction(PlayerData player, ActionData action)
        {
            m_gameData.OnReceiveAction(player, action);
        }
        public void OnPlayerExit(PlayerData player)
        { 
        }
        #endregion
    }
}
