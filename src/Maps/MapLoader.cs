/*
 * Builds the 15 by 15 grid in GameData for one of two layouts and places the room's players on it.
 * LoadMap picks a layout by number, and any number other than 0 or 1 leaves gameData untouched.
 * Each layout first creates every cell, then adds obstacle units, then the home and enemy players,
 * so each Unit is given an existing cell. Cells are stored row by row at index row * 15 + column,
 * and both layouts use the same spawn cells in row 6.
 */
using Ixdaren.War.Net;
using Ixdaren.War.Shit;

namespace Ixdaren.War.Maps
{
    class MapLoader
    {
        public void LoadMap(int mapNumber, GameData gameData)
        {
            if (mapNumber == 0)
            {
                LoadMap0(gameData);
            }
            else if (mapNumber == 1)
            {
                LoadMap1(gameData);
            }
        }

        /// <summary>
        ///  网络游戏默认地图
        /// </summary>
        private void LoadMap0(GameData gameData)
        {
            int rowCount = 15;
            int colCount = 15;
            gameData.m_rowCount = rowCount;
            gameData.m_colCount = colCount;
            gameData.m_cells = new MapCell2[colCount * rowCount];
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    // Cell values form a checkerboard: 0 where row plus column is even and 1 where
                    // it is odd, so (0,0) holds 0 and (0,1) holds 1.
                    if ((i + j) % 2 == 0)
                    {
                        gameData.m_cells[i * colCount + j] = new MapCell2(0, i, j);
                    }
                    else
                    {
                        gameData.m_cells[i * colCount + j] = new MapCell2(1, i, j);
                    }
                }
            }

            //设置围墙和石块
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    if ((i + j) % 2 == 0)
                    {
                        // An odd row with an even sum means an odd column, so these fixed
                        // obstacles sit where both row and column are odd, such as (1,1), (1,3)
                        // and (3,5). Even rows get no obstacles at all.
                        if (i % 2 == 1)
                        {
                            Unit unit = new Unit(8, gameData.m_cells[i * colCount + j], 11, ObjectType.UT_BARRIER, "树");
                            gameData.AddBarrier(unit);
                        }
                    }
                    else
                    {
                        //内部乌龟
                        if (i % 2 == 1 && i > 0 && j > 0 && j < colCount - 1)
                        {
                            // Here the column is even and limited to 2 through 12, so odd rows get
                            // destructible units at columns 2 to 12 in steps of 2, alternating
                            // with the fixed ones.
                            Unit unit = new Unit(8, gameData.m_cells[i * colCount + j], 12, ObjectType.UT_DESTORIED, "乌龟");
                            gameData.AddBarrier(unit);
                        }
                    }
                }
            }

            //设置己方玩家
            for (int i = 0; i < gameData.m_room.m_homeTeam.Length; i++)
            {
                // Empty team slots are skipped. Home slot i goes to cell 96 - i with team number
                // i: slot 0 lands at cell 96 (row 6, column 6) and slot 3 at cell 93 (row 6,
                // column 3).
                if (null != gameData.m_room.m_homeTeam[i])
                {
                    Unit unit = new Unit(i,    //self team number
                                         gameData.m_cells[96 - i],
                                         gameData.m_room.m_homeTeam[i].m_unitNumber,
                                         ObjectType.UT_UNIT,
                                         gameData.m_room.m_homeTeam[i].m_playerName);
                    // Each player goes into the player list and is also passed to AddBarrier, the
                    // same as the obstacles.
                    gameData.m_playerUnitList.Add(unit);
                    gameData.AddBarrier(unit);
                }
            }
            //敌方玩家
            for (int i = 0; i < gameData.m_room.m_enemyTeam.Length; i++)
            {
                // Enemy slot i goes to cell 98 + i with team number 4 + i: slot 0 lands at row 6,
                // column 8 and slot 3 at cell 101 (row 6, column 11), leaving column 7 between the
                // two teams.
                if (null != gameData.m_room.m_enemyTeam[i])
                {
                    Unit unit = new Unit(4 + i,    //self team number
                                         gameData.m_cells[98 + i],
                                         gameData.m_room.m_enemyTeam[i].m_unitNumber,
                                         ObjectType.UT_UNIT,
                                         gameData.m_room.m_enemyTeam[i].m_playerName);
                    gameData.m_playerUnitList.Add(unit);
                    gameData.AddBarrier(unit);
                }
            }
        }

        /// <summary>
        /// 网络游戏默认地图
        /// </summary>
        private void LoadMap1(GameData gameData)
        {
            int rowCount = 15;
            int colCount = 15;
            gameData.m_rowCount = rowCount;
            gameData.m_colCount = colCount;
            gameData.m_cells = new MapCell2[colCount * rowCount];
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    if ((i + j) % 2 == 0)
                    {
                        gameData.m_cells[i * colCount + j] = new MapCell2(0, i, j);
                    }
                    else
                    {
                        gameData.m_cells[i * colCount + j] = new MapCell2(1, i, j);
                    }
                }
            }

            //设置围墙和石块
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    // The outer ring, rows 0 and 14 and columns 0 and 14, becomes fixed obstacles.
                    if (i == 0 || i == rowCount - 1 || j == 0 || j == colCount - 1)
                    {
                        Unit unit = new Unit(8, gameData.m_cells[i * colCount + j], 11, ObjectType.UT_BARRIER, "树");
                        gameData.AddBarrier(unit);
                    }
                    else
                    {
                        //内部乌龟
                        if ((i + j) % 2 == 1 && i != 6 && i != 7)
                        {
                            // Inside the ring, destructible units fill every odd-sum cell except
                            // those in rows 6 and 7, so the spawn row and the row below it stay
                            // open.
                            Unit unit = new Unit(8, gameData.m_cells[i * colCount + j], 12, ObjectType.UT_DESTORIED, "乌龟");
                            gameData.AddBarrier(unit);
                        }
                    }
                }
            }

            //设置本家树
            Unit tree;
            // Adds six more fixed units of another kind. Cells 64, 66 and 68 are row 4, columns 4,
            // 6 and 8; cells 140, 142 and 144 are row 9, columns 5, 7 and 9. All have an even
            // row-plus-column sum, so none shares a cell with a destructible unit.
            tree = new Unit(8, gameData.m_cells[64], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);
            tree = new Unit(8, gameData.m_cells[66], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);
            tree = new Unit(8, gameData.m_cells[68], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);

            tree = new Unit(8, gameData.m_cells[140], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);
            tree = new Unit(8, gameData.m_cells[142], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);
            tree = new Unit(8, gameData.m_cells[144], 8, ObjectType.UT_BARRIER, "树"); gameData.AddBarrier(tree);

            //设置己方玩家
            for (int i = 0; i < gameData.m_room.m_homeTeam.Length; i++)
            {
                if (null != gameData.m_room.m_homeTeam[i])
                {
                    // Spawn cells are the same as in LoadMap0, and the open rows 6 and 7 keep
                    // every player off a destructible unit.
                    Unit unit = new Unit(i,    //self team number
                                         gameData.m_cells[96 - i],
                                         gameData.m_room.m_homeTeam[i].m_unitNumber,
                                         ObjectType.UT_UNIT,
                                         gameData.m_room.m_homeTeam[i].m_playerName);
                    gameData.m_playerUnitList.Add(unit);
                    gameData.AddBarrier(unit);
                }
            }
            //敌方玩家
            for (int i = 0; i < gameData.m_room.m_enemyTeam.Length; i++)
            {
                if (null != gameData.m_room.m_enemyTeam[i])
                {
                    Unit unit = new Unit(4 + i,    //self team number
                                         gameData.m_cells[98 + i],
                                         gameData.m_room.m_enemyTeam[i].m_unitNumber,
                                         ObjectType.UT_UNIT,
                                         gameData.m_room.m_enemyTeam[i].m_playerName);
                    gameData.m_playerUnitList.Add(unit);
                    gameData.AddBarrier(unit);
                }
            }
        }
    }
}
