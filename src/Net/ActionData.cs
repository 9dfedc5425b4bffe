/*
 * Wraps one action code, which is fixed when the object is created.
 */
namespace Ixdaren.War.Net
{
    public class ActionData
    {
        public int m_actionType;//动作类型

        public ActionData( int action)
        {
            m_actionType = action;
        }
    }
}
