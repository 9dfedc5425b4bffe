/*
 * Runs a two-player match on map 0 through GameData.Update, tick by tick, and inspects cells and
 * units to check the bomb and power-up rules. The static constructor loads the shared resources
 * once, and each test builds its own match through NewMatch.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ixdaren.War;
using Ixdaren.War.Net;
using Ixdaren.War.Shit;
using Xunit;

namespace EggKillYou.Tests
{
    /// <summary>The host's match rules: GameData.Update over map 0 with one player on each side.</summary>
    public class RuleTests
    {
        static RuleTests()
        {
            Ddraw ddraw = new Ddraw();
            ddraw.InitDDrawWindow(new Form(), 800, 600);
            ResourceManager.GetInstance(ddraw).LoadResource();
        }

        /// <summary>
        /// Each call returns a fresh GameData, so tests share no match state; map and unit numbers
        /// stay at their default 0.
        /// </summary>
        static GameData NewMatch()
        {
            Room room = new Room();
            room.m_homeTeam[0] = new PlayerData { m_playerName = "a", m_playerIp = "10.0.0.1" };
            room.m_enemyTeam[0] = new PlayerData { m_playerName = "b", m_playerIp = "10.0.0.2" };
            GameData data = new GameData();
            data.Initialize(room, null);
            return data;
        }

        [Fact]
        public void BombBurnsAfterItsFuseAsFarAsItsPowerAndStopsAtAnOccupiedCell()
        {
            GameData data = NewMatch();
            Unit player = data.m_playerUnitList[0]; // row 6, column 6
            player.m_bombPower = 2;
            player.m_isSetBomb = true;
            // This one Update places the bomb under the player at cell 96 and raises its bomb
            // count to 1.
            data.Update();
            Unit bomb = (Unit)data.m_cells[96].m_tagObject;
            Assert.Equal(ObjectType.UT_BOMB, bomb.m_unitType);
            Assert.Equal(1, player.m_bombCount);

            Unit turtle = (Unit)data.m_cells[81].m_tagObject; // row 5, column 6
            Assert.Equal(ObjectType.UT_DESTORIED, turtle.m_unitType);
            HashSet<int> burnt = new HashSet<int>();
            int firstFire = 0;
            // Ticks count from the placing Update, so firstFire is the fuse length in ticks; burnt
            // gathers every cell dangerous on any tick.
            for (int tick = 1; tick < 200; tick++)
            {
                data.Update();
                for (int i = 0; i < data.m_cells.Length; i++)
                {
                    if (data.m_cells[i].m_isDangerous && burnt.Add(i) && firstFire == 0)
                    {
                        firstFire = tick;
                    }
                }
            }
            Assert.True(firstFire >= 150, "burnt at tick " + firstFire);
            // Left along row 6 two cells, not three; up and down the turtles' cells burn and the
            // fire goes no further, nor past the enemy player on the right.
            Assert.Superset(new HashSet<int> { 96, 95, 94, 97, 98, 81, 111 }, burnt);
            // Superset with burnt second means burnt may hold only those seven cells. The cells
            // asserted here lie one past each end: 93 left, 66 up, 126 down and 99 right.
            Assert.DoesNotContain(93, burnt);
            Assert.DoesNotContain(66, burnt);
            Assert.DoesNotContain(126, burnt);
            Assert.DoesNotContain(99, burnt);

            // The destroyed turtle is cleared from cell 81, which is left with one of the effect
            // codes 10 to 13 that the power-up test uses.
            Assert.True(turtle.m_isDestory);
            Assert.Null(data.m_cells[81].m_tagObject);
            Assert.InRange(data.m_cells[81].m_addEffect, 10, 13);
            // The player stood on its own bomb's cell, so it burns too, and the spent bomb returns
            // its bomb count to 0.
            Assert.True(player.m_isDestory);
            Assert.True(bomb.m_isDestory);
            Assert.Equal(0, player.m_bombCount);
        }

        [Fact]
        public void PowerUpsRaiseTheirStatUpToTheUnitsMaximum()
        {
            GameData data = NewMatch();
            Unit player = data.m_playerUnitList[0];
            int direct = ActionType.MOVERIGHT;
            int cell = 97;
            // Walks into the next cell along row 6, between columns 6 and 7, where the effect lies.
            System.Action<int> pickUp = effect =>
            {
                data.m_cells[cell].m_addEffect = effect;
                player.SetMoveDirect(direct);
                // The 500-tick cap ends the walk if the player never arrives, and the assert below
                // then fails.
                for (int tick = 0; tick < 500 && player.m_siteCell != data.m_cells[cell]; tick++)
                {
                    data.Update();
                }
                Assert.Same(data.m_cells[cell], player.m_siteCell);
                Assert.Equal(0, data.m_cells[cell].m_addEffect);
                // Swapping the direction and target between cells 97 and 96 makes each call walk
                // back to the cell just left.
                direct = direct == ActionType.MOVERIGHT ? ActionType.MOVELEFT : ActionType.MOVERIGHT;
                cell = cell == 97 ? 96 : 97;
            };

            // Each stat starts one below its maximum, so the first pick-up reaches it and the
            // second shows the cap: a maximum of 5 goes 4, 5, 5.
            player.m_maxBmbCount = player.m_structure.m_maxBombCount - 1;
            pickUp(10);
            Assert.Equal(player.m_structure.m_maxBombCount, player.m_maxBmbCount);
            pickUp(10);
            Assert.Equal(player.m_structure.m_maxBombCount, player.m_maxBmbCount);

            player.m_bombPower = player.m_structure.m_maxPower - 1;
            pickUp(11);
            Assert.Equal(player.m_structure.m_maxPower, player.m_bombPower);
            pickUp(11);
            Assert.Equal(player.m_structure.m_maxPower, player.m_bombPower);

            player.m_moveSpeed = player.m_structure.m_maxSpeed - 1;
            pickUp(12);
            Assert.Equal(player.m_structure.m_maxSpeed, player.m_moveSpeed);
            pickUp(12);
            Assert.Equal(player.m_structure.m_maxSpeed, player.m_moveSpeed);

            // Effect 13 is checked only after one more Update, by the values it leaves.
            pickUp(13);
            data.Update();
            Assert.Equal(999, player.m_iSpeedX2Frames);
            Assert.Equal(0, player.m_frameForAction);
        }
    }
}
