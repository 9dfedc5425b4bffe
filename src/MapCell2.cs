/*
 * Models one square of the grid map: its pixel bounds and centre, its row and column, a value, an
 * optional occupant in m_tagObject and a short-lived danger flag. OnFire marks the cell and tells
 * the caller whether fire may pass on through it. Update counts the danger down by one tick per
 * call and clears it when the count runs out.
 */
using System.Drawing;
 

namespace Ixdaren.War
{
    public class MapCell2
    {
        int m_maxFireTime = 15;

        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        int m_width = 40;
        public int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        int m_height = 40;
        private int m_fireTime;
        public bool m_isDangerous;

        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        int m_value;

        public int m_top;
        public int m_left;
        public int m_right;
        public int m_bottom;

        public Point m_centerPos;

        public int Row
        {
            get { return m_row; }
            set { m_row = value; }
        }
        int m_row;

        public int Column
        {
            get { return m_column; }
            set { m_column = value; }
        }
        int m_column;
        public int m_addEffect;//等于1放大炸弹, 2子弹增加,3 速度增加,4 绊倒

        GameEngine m_game;

        public MapCell2(int value, int row, int column)
        {
            this.m_row = row;
            this.m_column = column;
            this.m_value = value;

            // Bounds use the 40-pixel defaults at construction and are not recomputed if Width or
            // Height change later. For row 2, column 3 the cell spans left 120, top 80, right 160
            // and bottom 120, with its centre at (140, 100).
            m_centerPos = new Point(column * Width + Width / 2, row * Height + m_height / 2);
            m_left = column * Width;
            m_top = m_row * Height;
            m_right = m_left + m_width;
            m_bottom = m_top + m_height;
        }

        /// <summary>
        /// 如果有调用者注册了这个单元格，那么返回false用来阻止炸弹的传递。
        /// </summary>
        public bool OnFire()
        {
            this.m_isDangerous = true;
            // Calling OnFire again while the cell is still dangerous restarts the full count of 15
            // Update calls.
            m_fireTime = m_maxFireTime;
            m_addEffect = 0;
            if (null == m_tagObject)
            {
                return true;
            }
            return false;
        }

        internal void Update()
        {
            if (m_isDangerous)
            {
                m_fireTime--;
                // After OnFire the cell stays dangerous for exactly 15 Update calls.
                if (m_fireTime <= 0)
                {
                    this.m_isDangerous = false;
                }
            }
        }

        public object m_tagObject;
    }
}
