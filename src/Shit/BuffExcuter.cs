/*
 * Advances a buff's animation frame and wraps it to 0 on reaching the reset index; with the
 * default 20, frame 19 goes to 0.
 */
namespace Ixdaren.War.Shit
{
    /// <summary>
    /// 增益药水执行者类，用于执行增益药水类提供的数据中的操作
    /// </summary>
    class BuffExcuter
    {
        //更新屏幕
        internal static void Update(Buff buff)
        {
            buff.m_frameIndex++;
            if (buff.m_frameIndex >= buff.m_resetFrameIndex)
            {
                buff.m_frameIndex = 0;
            }
        }

        //渲染动作
        internal static void Render(GameEngine game, Buff buff)
        {
        }
    }
}
