/*
 * Base for input sources: OnOperatingMessage hands each message, point and time to the engine's
 * current scene, and drops it while the loop isn't running or no scene is set.
 */
using System.Drawing;

namespace Ixdaren.War
{
    public abstract class GameOperatingSystem
    {
        protected GameEngine m_game;

        public GameOperatingSystem(GameEngine game)
        {
            m_game = game;
        }
        public void OnOperatingMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            if (m_game.IsRunning && m_game.CurrentScene != null)
            {
                m_game.CurrentScene.TranseMessage(msg, pt, eventTime);
            }
        }
    }
}
