/*
 * Saved player profile holding a name, a win and loss tally, key bindings and a run mode value.
 */
namespace Ixdaren.War
{
	public class UserData
	{
		public string m_userName;
		public int m_winCount;
		public int m_loseCount;
		public int m_upKey;
		public int m_downKey;
		public int m_leftKey;
		public int m_rightKey;
		public int m_bombKey;
		public int m_runMode;
		public UserData()
		{ }
	}
}
