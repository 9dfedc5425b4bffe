/*
 * Holds the state shared by game objects; the constructor sets only the type and number passed in
 * and a starting facing of 1.
 */
using System.Drawing;
namespace Ixdaren.War
{
	/// <summary>
	/// GameObject的摘要说明。
	/// </summary>
	public abstract class GameObject
	{
        public bool m_isDestory;
        public string m_text;
        public MapCell2 m_siteCell;     //在地图中的位置
        public Point m_centerPos;
        public int m_currentDirect;//朝向用来计算第几行
		public int m_unitType;
		public int m_unitNumber;

		public GameObject(int unitType,int unitNumber)
		{
			m_currentDirect = 1;
			m_unitType = unitType;
			m_unitNumber = unitNumber;
		}
	}	
}
