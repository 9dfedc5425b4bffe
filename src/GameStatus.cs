/*
 * Game screen states; multiplayer hall and room states start at 20.
 */
namespace Ixdaren.War
{
    public enum GameStatus
    {
        WaitStart = 0,
        Running = 1,
        Fighting = 2,
        SelectGameMode = 10,
		MultGameHall = 20,
		MultGameCreatingRoom = 21,
		MultGameRoom = 22,
    }
}
