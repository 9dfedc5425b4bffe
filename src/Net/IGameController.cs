/*
 * Callbacks a running game receives for player exits, incoming game data and the game's outcome.
 */
namespace Ixdaren.War.Net
{
	public interface IGameController
	{
		void OnPlayerExit(PlayerData player);
		void OnHostExit(PlayerData host);
		void OnReceiveGameData(byte[] data, int startIndex);
		void OnExit();
		void OnVictory();
		void OnFailure();
	}
}
