/*
 * Plain data for a buff on a target unit, with a 138 by 87 frame size and an animation frame
 * counter that BuffExcuter cycles from 0 to m_resetFrameIndex minus one.
 */
namespace Ixdaren.War.Shit
{
    /// <summary>
    /// 增益药水类，该类只存储数据，不包含方法.
    /// </summary>
    public class Buff
    {
        /// <summary>
        /// 构造一个Buff
        /// </summary>
        /// <param name="buffType">增益药水的种类标识，用于标识药水的种类，加强相应单位的属性。</param>
        public Buff(int buffType,Unit targetUnit)
        {
            m_buffType = buffType;
            m_targetUnit = targetUnit;
        }
        public Unit m_targetUnit;
        private int m_buffType;
        public int m_frameIndex;
        public int m_resetFrameIndex = 20;
        public int m_frameWidth = 138;
        public int m_frameHeight = 87;
    }
}
