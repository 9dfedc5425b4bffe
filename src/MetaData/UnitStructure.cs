/*
 * Describes one kind of unit: its sprites as DirectDraw surfaces, the frame sizes and drawing
 * offsets for standing and moving, and its starting and maximum bomb count, power and speed. Each
 * getter takes an ActionType value and returns the Stand or the Move variant. For any other action
 * it returns 0, and GetSurface returns null.
 */
using Microsoft.DirectX.DirectDraw;
using Ixdaren.War;

namespace Ixdaren.War.MetaData
{
    /// <summary>
    /// 描述单元的结构
    /// </summary>
    public class UnitStructure
    {
        public int m_unitNumber; //单元编号
        public string m_unitName; //单元名称

        public int m_moveResetFrame;//每个方向有几个栅格
        public int m_moveFrameWidth; //单元栅格宽度
        public int m_moveFrameHeight;//单元栅格高度
        public int m_standResetFrame;
        public int m_standFrameWidth;
        public int m_standFrameHeight;

        /// <summary>
        /// Both arrays hold frames grouped by direction, with one block per direction whose length
        /// is the matching reset-frame count.
        /// </summary>
        public Surface[] m_standSurfaces; // 单元图像
        public Surface[] m_moveSurfaces;

        public int m_moveFrameCount;//有多少个动作序列帧
        public int m_standFrameCount;//有多少个动作序列帧

        public int m_originalBombCount; //初始放置炸弹数
        public int m_maxBombCount; //最大放置炸弹数

        public int m_originalPower; //初始炸弹威力
        public int m_maxPower; //最大炸弹威力

        public int m_originalSpeed; //初始速度值
        public int m_maxSpeed; //最大速度值

        //偏移量
        public int m_standToLeft;
        public int m_standToTop;

        public int m_moveToLeft;
        public int m_moveToTop;

        public int GetFrameWidth(int actionType)
        {
            if (actionType == ActionType.Stand)
            {
                return m_standFrameWidth;
            }
            else if (actionType == ActionType.Move)
            {
                return m_moveFrameWidth;
            }
            return 0;
        }

        public int GetFrameHeight(int actionType)
        {
            if (actionType == ActionType.Stand)
            {
                return m_standFrameHeight;
            }
            else if (actionType == ActionType.Move)
            {
                return m_moveFrameHeight;
            }
            return 0;
        }

        public int GetToLeft(int actionType)
        {
            if (actionType == ActionType.Stand)
            {
                return m_standToLeft;
            }
            else if (actionType == ActionType.Move)
            {
                return m_moveToLeft;
            }
            return 0;
        }

        public int GetToTop(int actionType)
        {
            if (actionType == ActionType.Stand)
            {
                return m_standToTop;
            }
            else if (actionType == ActionType.Move)
            {
                return m_moveToTop;
            }
            return 0;
        }

       
        /// <summary>
        /// 获得播放图形
        /// </summary>
        public Surface GetSurface(int actionType, int currentDirect, int actionIndex)
        {
            if (actionType == ActionType.Stand)
            {
                // Directions count from 1, so direction d starts at (d - 1) times the frames per
                // direction. With m_standResetFrame 4, direction 3 and actionIndex 2, the index is
                // 2 * 4 + 2 = 10. An actionIndex at or above the per-direction count reads the
                // next direction's frames.
                return m_standSurfaces[(currentDirect - 1) * m_standResetFrame + actionIndex];
            }
            else if (actionType == ActionType.Move)
            {
                return m_moveSurfaces[(currentDirect - 1) * m_moveResetFrame + actionIndex];
            }
            return null;
        }
    }
}
