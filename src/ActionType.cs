namespace Ixdaren.War
{
    /// <summary>
    /// Frame sets (Stand, Move) and the action codes a player sends: 1 down, 2 left, 3 up,
    /// 4 right, 5 bomb, 0 no key held.
    /// </summary>
    class ActionType
    {
        #region Constants
        public const int Stand = 0;
        public const int Move = 1;

        public const int NOTMOVE = 0;
        public const int MOVEDOWN = 1;
        public const int MOVELEFT = 2;
        public const int MOVEUP = 3;
        public const int MOVERIGHT = 4;
        public const int ATTCK = 5;
        #endregion
    }
}
