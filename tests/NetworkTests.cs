/*
 * Plays host and guest through the real scenes by clicking fixed points of the 800 by 600 window
 * and waiting on engine state, while a RemotePlayer sends the other player's commands. HostRoom,
 * StartMatch and LeaveMatch run in that order in the host tests. They open a room where the remote
 * joins and changes sides, then start the match and hand back the host's game data, then leave
 * from the result screen. Each test finishes by leaving the hall with 取消.
 */
using System.Windows.Forms;
using Ixdaren.War;
using Ixdaren.War.Net;
using Ixdaren.War.Scenes;
using Ixdaren.War.Shit;
using Ixdaren.War.UI;
using Xunit;

namespace EggKillYou.Tests
{
    /// <summary>
    /// The hall, room and match over the program's own UDPHelper; run by tests/run inside a network
    /// namespace, with a remote player at the second namespace's address.
    /// </summary>
    [Trait("Category", "Network")]
    public class NetworkTests
    {
        static EditBox Chat(Scene scene)
        {
            return GameRunner.Get<EditBox>(scene, "m_editOutput");
        }

        static bool ChatHas(Scene scene, string line)
        {
            // Needs an exact match of a whole line; Array.IndexOf gives -1 when the line is
            // absent.
            return System.Array.IndexOf(GameRunner.Get<string[]>(Chat(scene), "m_textList"), line) >= 0;
        }

        /// <summary>
        /// From the start scene: 网络对战, 创建游戏, the map chosen, 确定; the remote player joins
        /// and asks to go to the other side.
        /// </summary>
        static void HostRoom(GameRunner game, RemotePlayer remote, int mapNumber)
        {
            game.Click(100, 470); // 网络对战
            Assert.IsType<MultGameHallScene>(game.Engine.CurrentScene);
            game.Click(90, 550); // 创建游戏
            Assert.IsType<MultGameCreatingRoomScene>(game.Engine.CurrentScene);
            // Map 0 needs no click, and one click on 更换地图 picks map 1; any other number fails the
            // check below.
            if (mapNumber == 1)
            {
                game.Click(390, 370); // 更换地图
            }
            game.Click(90, 550); // 确定
            // Polled rather than asserted, since the room scene may not be current yet when the
            // click returns.
            game.Until(() => game.Engine.CurrentScene is MultGameRoomScene);
            Room room = game.Engine.UdpHelper.Room;
            Assert.Equal(mapNumber, room.m_mapNumber);
            // The host itself holds the first home slot.
            Assert.Same(game.Engine.UdpHelper.Me, room.m_homeTeam[0]);

            remote.Send(NetCmd.NC_PLAYERJOINING, remote.Me);
            // The joining remote takes home slot 1, which is checked by its address.
            game.Until(() => room.m_homeTeam[1] != null);
            Assert.Equal(remote.Player.m_playerIp, room.m_homeTeam[1].m_playerIp);

            // The side change moves the remote from home slot 1 to enemy slot 0, as the wait and
            // the assert confirm.
            remote.Send(NetCmd.NC_CHANGEFORCEING, new byte[] { DataParser.GetTwoIntData(1, 0) }, remote.Me);
            game.Until(() => room.m_enemyTeam[0] != null);
            Assert.Null(room.m_homeTeam[1]);
        }

        /// <summary>开始游戏; the host's own game data.</summary>
        static GameData StartMatch(GameRunner game)
        {
            game.Click(710, 520); // 开始游戏
            game.Until(() => game.Engine.CurrentScene is MultGameScene);
            // Reaches the host's game data through two private fields, UdpHelper.m_gameHost and
            // then its m_gameData; the scene reads its own m_gameData, which the match test
            // compares with this one.
            return GameRunner.Get<GameData>(GameRunner.Get<GameHost>(game.Engine.UdpHelper, "m_gameHost"), "m_gameData");
        }

        /// <summary>Once the result shows: 退出游戏 back to the hall, then 取消 to the start scene.</summary>
        static void LeaveMatch(GameRunner game)
        {
            // Waits for the exit button to become visible, which marks the result screen, before
            // clicking it.
            game.Until(() => GameRunner.Get<TextButton>(game.Engine.CurrentScene, "m_exitButton").IsVisibled);
            game.Click(310, 390); // 退出游戏
            // The hall is the engine's single MultGameHallScene, so it is compared by reference.
            game.Until(() => game.Engine.CurrentScene == game.Engine.MultGameHallScene);
            game.Click(660, 550); // 取消
        }

        [Fact]
        public void HallListsRemoteRoomJoinsItAndGoesBack()
        {
            RemotePlayer remote = new RemotePlayer("host");
            UserData userData = RemotePlayer.NewUserData();
            GameRunner.Run(userData, game =>
            {
                game.Click(100, 470); // 网络对战
                Scene hall = game.Engine.MultGameHallScene;
                Assert.Same(hall, game.Engine.CurrentScene);
                GameListView list = GameRunner.Get<GameListView>(hall, "m_lstGame");

                // The remote advertises room 0, and the hall's list fills from that broadcast, so
                // its item count is polled.
                Room room = remote.NewRoom(0);
                remote.Broadcast(NetCmd.NC_GAMECREATE, DataParser.GetRoomData(room));
                game.Until(() => GameRunner.Get<System.Collections.IList>(list, "m_items").Count == 1);
                // With one item listed, the click at 100,20 selects it, as the name check shows.
                game.Click(100, 20);
                Assert.Equal(room.m_roomName, list.SelectedGame.m_roomName);
                game.Click(240, 550); // 加入游戏

                PlayerData me = game.Engine.UdpHelper.Me;
                // The remote answers the join as a host would: it adds the local player to its
                // room and broadcasts both the room and the player.
                room.AddPlayer(me);
                remote.Broadcast(NetCmd.NC_PLAYERJOINED, DataParser.GetRoomData(room), DataParser.GetPlayerData(me));
                game.Until(() => game.Engine.CurrentScene is MultGameRoomScene);
                Assert.Equal(remote.Player.m_playerIp, game.Engine.UdpHelper.Room.m_hostIp);
                // A guest gets no start button.
                Assert.False(GameRunner.Get<TextButton>(game.Engine.CurrentScene, "m_btnStartGame").IsVisibled);

                game.Click(710, 570); // 取消
                room.RemovePlayer(me);
                // Leaving is answered the same way, with the player removed from the remote's room
                // before the broadcast.
                remote.Broadcast(NetCmd.NC_PLAYERLEAVED, DataParser.GetRoomData(room), DataParser.GetPlayerData(me));
                game.Until(() => game.Engine.CurrentScene == hall);

                game.Click(90, 550); // 创建游戏
                game.Click(710, 550); // 取消
                // Cancelling room creation returns to the hall at once, so this is asserted
                // without polling.
                Assert.Same(hall, game.Engine.CurrentScene);
                game.Click(90, 550); // 创建游戏
                game.Click(90, 550); // 确定
                game.Until(() => game.Engine.CurrentScene is MultGameRoomScene);
                game.Click(710, 570); // 取消: the host's leaving closes the room
                Assert.Same(hall, game.Engine.CurrentScene);
                Assert.Null(game.Engine.UdpHelper.Room);

                // The win count set on the network player appears in userData after 取消, so leaving
                // the hall writes it back.
                me.m_winCount = 4;
                game.Click(660, 550); // 取消
                Assert.IsType<WaitStartScene>(game.Engine.CurrentScene);
                Assert.Equal(4, userData.m_winCount);
            });
        }

        [Fact]
        public void HostCreatesRoomChatsChangesSidesAndStarts()
        {
            RemotePlayer remote = new RemotePlayer("guest");
            GameRunner.Run(RemotePlayer.NewUserData(), game =>
            {
                HostRoom(game, remote, 1);
                Scene roomScene = game.Engine.CurrentScene;
                Room room = game.Engine.UdpHelper.Room;
                // The remote's join is announced in the chat under the name it was made with,
                // guest.
                game.Until(() => ChatHas(roomScene, "guest join in the game!"));

                // Each key goes through the window procedure, and Enter sends the typed line,
                // which shows as "me:hi".
                game.Key(Keys.H, true);
                game.Key(Keys.I, true);
                game.Key(Keys.Enter, true);
                game.Until(() => ChatHas(roomScene, "me:hi"));
                // The remote's text shows as its name, a colon and the text, giving "guest:hello".
                remote.Send(NetCmd.NC_GAMETEXT, remote.Me, DataParser.GetStringData("hello"));
                game.Until(() => ChatHas(roomScene, "guest:hello"));

                // The remote, now in enemy slot 0, asks for unit 5.
                remote.Send(NetCmd.NC_CHANGEUNITING, new byte[] { 5 }, remote.Me);
                game.Until(() => room.m_enemyTeam[0].m_unitNumber == 5);
                // 改变角色 is placed beside your own row when the room is drawn.
                TextButton changeUnit = GameRunner.Get<TextButton>(roomScene, "m_btnChangeUnit");
                game.Until(() => changeUnit.Rect.Location == new System.Drawing.Point(225, 58));
                // The point 288,77 lies inside the button once it sits at 225,58; a click before
                // then could miss it.
                game.Click(288, 77);
                // One click changes the host's own unit to 1.
                game.Until(() => game.Engine.UdpHelper.Me.m_unitNumber == 1);

                StartMatch(game);
                Assert.True(game.Engine.UdpHelper.m_isGaming);

                // ExitGame runs on the window's thread, so the scene change and the cleared
                // m_isGaming are in place when Invoke returns.
                game.Invoke(() => game.Engine.UdpHelper.ExitGame()); // the host leaves the match
                Assert.Same(game.Engine.MultGameHallScene, game.Engine.CurrentScene);
                Assert.False(game.Engine.UdpHelper.m_isGaming);
                game.Click(660, 550); // 取消
            });
        }

        [Fact]
        public void MatchMovesRemotePlayerBombsItAndEndsInVictory()
        {
            RemotePlayer remote = new RemotePlayer("guest");
            GameRunner.Run(RemotePlayer.NewUserData(), game =>
            {
                HostRoom(game, remote, 0);
                GameData hostData = StartMatch(game);
                Scene scene = game.Engine.CurrentScene;
                // The remote's unit is second in the host's list and has player index 4.
                Unit hostRemote = hostData.m_playerUnitList[1];
                Assert.Equal(4, hostRemote.m_playerIndex);
                int startX = hostRemote.m_centerPos.X;

                Unit hostMe = hostData.m_playerUnitList[0];
                game.Key(Keys.Left, true);
                // Holding Left moves the host's unit until it reaches column 5; releasing the key
                // stops it, and its direction goes back to 0.
                game.Until(() => hostMe.m_siteCell.Column == 5);
                game.Key(Keys.Left, false);
                game.Until(() => hostMe.m_moveDirect == 0);

                // With all four held, the first released and pressed again, it is the newest.
                Keys[] arrows = { Keys.Up, Keys.Down, Keys.Left, Keys.Right };
                foreach (Keys key in arrows)
                {
                    game.Key(key, true);
                }
                game.Key(Keys.Up, false);
                // Right, pressed last and still held, takes over when Up is released.
                game.Until(() => hostMe.m_moveDirect == ActionType.MOVERIGHT);
                game.Key(Keys.Up, true);
                game.Until(() => hostMe.m_moveDirect == ActionType.MOVEUP);
                foreach (Keys key in arrows)
                {
                    game.Key(key, false);
                }
                game.Until(() => hostMe.m_moveDirect == 0);

                // A one-byte action code moves the remote as a held key would: MOVERIGHT (4) takes
                // it to column 9, and NOTMOVE (0) stops it.
                remote.Send(NetCmd.NC_PLAYERACTION, new byte[] { ActionType.MOVERIGHT }, remote.Me);
                game.Until(() => hostRemote.m_siteCell.Column == 9);
                Assert.True(hostRemote.m_centerPos.X > startX);
                remote.Send(NetCmd.NC_PLAYERACTION, new byte[] { ActionType.NOTMOVE }, remote.Me);
                game.Until(() => hostRemote.m_moveDirect == 0);
                GameData sceneData = GameRunner.Get<GameData>(scene, "m_gameData");
                // The scene's own copy catches up with the host's position.
                game.Until(() => sceneData.m_playerUnitList[1].m_centerPos == hostRemote.m_centerPos);

                remote.Send(NetCmd.NC_PLAYERACTION, new byte[] { ActionType.ATTCK }, remote.Me);
                // ATTCK (5) lays one bomb, which becomes the object tagged on the remote's cell.
                game.Until(() => hostRemote.m_bombCount == 1);
                Assert.Equal(ObjectType.UT_BOMB, ((Unit)hostRemote.m_siteCell.m_tagObject).m_unitType);

                // The bomb burns its owner; the match ends once ten seconds have passed.
                game.Until(() => game.Engine.UdpHelper.Me.m_winCount == 1, 20);
                Assert.True(hostRemote.m_isDestory);
                // 1 is the scene's result for this victory.
                Assert.Equal(1, GameRunner.Get<int>(scene, "m_result"));
                LeaveMatch(game);
            });
        }

        [Fact]
        public void MatchEndsInFailureForAllWhenTimeRunsOut()
        {
            RemotePlayer remote = new RemotePlayer("guest");
            GameRunner.Run(RemotePlayer.NewUserData(), game =>
            {
                HostRoom(game, remote, 0);
                GameData hostData = StartMatch(game);
                // Lowering the host's tick counter to 10 brings the time-out close, so the match
                // ends without any bomb being laid.
                hostData.m_gameTick = 10;

                // Running out of time counts a loss, and no win, for the host.
                game.Until(() => game.Engine.UdpHelper.Me.m_loseCount == 1);
                game.Until(() => hostData.m_isGameOver);
                Assert.Equal(0, game.Engine.UdpHelper.Me.m_winCount);
                // The host has sent its last game data; once it has arrived the timer reads 0.
                System.Threading.Thread.Sleep(500);
                // Read from the scene's own data rather than the host's.
                Assert.Equal(0, GameRunner.Get<GameData>(game.Engine.CurrentScene, "m_gameData").m_gameTick);
                LeaveMatch(game);
            });
        }
    }
}
