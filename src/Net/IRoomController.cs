/*
 * Callbacks a room screen receives when players join or leave, the game starts, the room is
 * destroyed or text arrives.
 */
namespace Ixdaren.War.Net
{
	public interface IRoomController
	{
		void OnPlayerJoined(Room room, PlayerData joiner);
		void OnPlayerLeaved(Room room, PlayerData leaver);
		void OnGameStart(Room room);
		void OnDestoryGameFinish(Room room);
		void OnGameDestoried(Room room);
		void OnReceiveGameText(PlayerData sender, string text);
	}
}
