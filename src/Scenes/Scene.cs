/*
 * Base for screens: it owns the list of controls, passes input only to visible controls, and draws
 * visible controls in the order they were added. Subclasses draw their background before calling
 * base.Render, so controls appear on top of it, and each subclass must supply ReSet.
 */
using System.Collections.Generic;
using System.Drawing;
using Ixdaren.War.UI;

namespace Ixdaren.War.Scenes
{
    //一个游戏界面
    public abstract class Scene
    {
        //游戏引擎
        protected GameEngine m_game = null;
        //父界面
        protected Scene m_parentScene = null;
        //界面的控件
        List<Control> m_controls = null;
        //界面操作
        protected OperatingMessage m_operatingMessage;

        public List<Control> Controls
        {
            get { return m_controls; }
            set { m_controls = value; }
        }


        //界面初始化
        public Scene(GameEngine game)
            : this(game, null)
        { }

        public Scene(GameEngine game, Scene parentScene)
        {
            m_game = game;
            m_parentScene = parentScene;
            m_controls = new List<Control>();
        }
        //翻译鼠标键盘
        public virtual void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            // A None message reaches no control and leaves m_operatingMessage holding the last
            // real message.
            if (msg != OperatingMessage.None)
            {
                for (int i = 0; i < m_controls.Count; i++)
                {
                    if (m_controls[i].IsVisibled)
                    {
                        m_controls[i].TranseMessage(msg, pt, eventTime);
                    }
                }
                m_operatingMessage = msg;
            }
        }
        //渲染游戏
        public virtual void Render()
        {
            for (int i = 0; i < m_controls.Count; i++)
            {
                if (m_controls[i].IsVisibled)
                {
                    m_controls[i].Render();
                }
            }
        }
        public abstract void ReSet();

    }
}
