/*
 * Callbacks the multiplayer hall receives when rooms are created, joined, left, updated or
 * destroyed.
 */
namespace Ixdaren.War.Net
{
	public interface IHallController
	{
		void OnCreateGameFinish(Room room);
		void OnGameCreated(Room room);
		void OnGameDestoried(Room room);
		void OnJoinGameFinish(Room room);
		void OnLeaveGameFinish(Room room);
		void OnUpdateGame(Room room);
	}
}
