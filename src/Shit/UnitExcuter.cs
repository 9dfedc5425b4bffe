/*
 * Advances and draws the game's units and bombs on a grid of map cells that is stored row by row.
 * Update runs the walk or idle animation timer and hands movement to one of four direction
 * routines. Those routines slide the unit, stop it at edges or occupied cells, and move it into
 * the next cell through SetSiteCell. Update then turns a pending bomb request into a new bomb and,
 * for bombs, counts down the fuse and spreads fire outward. IsDestory reads the dangerous flag on
 * a unit's cell to destroy units or set off bombs, and gives the owner's bomb slot back when a
 * blast ends. Cells are found as m_cells[Row * m_colCount + Column], and a cell's m_tagObject
 * marks what occupies it.
 */
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Ixdaren.War.MetaData;
using Ixdaren.War.Net;

namespace Ixdaren.War.Shit
{
    /// <summary>
    /// Holds no state of its own: every method is static and works on the Unit and GameData passed
    /// in.
    /// </summary>
    class UnitExcuter
    {
        #region Static Mothod
        /// <summary>
        /// Called once per tick for a unit, and the step order matters. The frame budget is set
        /// before the counter test that reads it. Movement may change m_siteCell before a bomb is
        /// placed there. A bomb's fuse and fire advance last.
        /// </summary>
        public static void Update(Unit unit, GameData gameData)
        {
            #region Step 1 : 是否加速
            // While the boost countdown runs, the wait between steps drops to zero. A step fires
            // when m_frameCounter exceeds m_frameForAction, and the counter then restarts at 0, so
            // a unit steps once every m_frameForAction + 2 calls. With m_moveFrameCount 3 that is
            // every 5 calls, and every 2 calls while boosted. SetSiteCell sets the countdown to
            // 1000 when a unit picks up effect 13.
            if (unit.m_iSpeedX2Frames > 0)
            {
                unit.m_frameForAction = 0;
                unit.m_iSpeedX2Frames--;
            }
            else
            {
                unit.m_frameForAction = unit.m_structure.m_moveFrameCount;
            }
            #endregion

            #region Step 2 : Move or stand
            // A moving unit changes its walk frame and position only on a step. A standing unit
            // cycles its idle frames on its own threshold. Both paths share m_frameCounter and
            // m_actionIndex.
            if (unit.m_moveDirect != ActionType.NOTMOVE)
            {
                if (unit.m_frameCounter > unit.m_frameForAction)
                {
                    unit.m_actionType = ActionType.Move;
                    // The facing changes only when a step is taken, so a standing unit keeps the
                    // last direction it moved in.
                    unit.m_currentDirect = unit.m_moveDirect;
                    // The walk frame wraps to 0 at m_moveResetFrame; with a reset of 4 it runs 0,
                    // 1, 2, 3, 0.
                    unit.m_actionIndex++;
                    if (unit.m_actionIndex >= unit.m_structure.m_moveResetFrame)
                    {
                        unit.m_actionIndex = 0;
                    }

                    if (unit.m_moveDirect == ActionType.MOVEUP)
                    {
                        UpdateUp3(unit, gameData);
                    }
                    else if (unit.m_moveDirect == ActionType.MOVEDOWN)
                    {
                        UpdateDown3(unit, gameData);
                    }
                    else if (unit.m_moveDirect == ActionType.MOVELEFT)
                    {
                        UpdateLeft3(unit, gameData);
                    }
                    else if (unit.m_moveDirect == ActionType.MOVERIGHT)
                    {
                        UpdateRight3(unit, gameData);
                    }
                    unit.m_frameCounter = 0;
                }
                else
                {
                    unit.m_frameCounter++;
                }
            }
            else if (unit.m_frameCounter > unit.m_structure.m_standFrameCount)
            {
                // The idle path waits m_standFrameCount and wraps the frame index at
                // m_standResetFrame, the same way walking does.
                unit.m_actionType = ActionType.Stand;
                unit.m_actionIndex++;
                if (unit.m_actionIndex >= unit.m_structure.m_standResetFrame)
                {
                    unit.m_actionIndex = 0;
                }
                unit.m_frameCounter = 0;
            }
            else
            {
                unit.m_frameCounter++;
            }
            #endregion

            #region Step 3 : Set bomb
            // A bomb is created only if the owner is under its bomb limit and its cell is still
            // tagged with the owner. The flag is cleared in both branches, so a request that
            // cannot be met is dropped, not retried on later ticks.
            if (unit.m_isSetBomb)
            {
                if (unit.m_bombCount < unit.m_maxBmbCount && (unit.m_siteCell.m_tagObject as Unit) == unit)
                {
                    // The bomb goes on the owner's current cell, belongs to the owner's player and
                    // takes the owner's current m_bombPower.
                    Unit bomb = new Unit(unit.m_playerIndex, unit, unit.m_siteCell, 10, ObjectType.UT_BOMB, unit.m_bombPower, "Bomb");
                    gameData.AddBarrier(bomb);
                    // IsDestory gives this count back when the bomb's blast has finished.
                    unit.m_bombCount++;
                    unit.m_isSetBomb = false;
                }
                else
                {
                    unit.m_isSetBomb = false;
                }
            }
            #endregion

            #region Step 4 : 是否燃烧
            // Until m_isBombing is set, m_bombTick counts down once per call. After that, the
            // blast grows one ring at a time until m_curExecution passes m_maxExecution.
            if (unit.m_unitType == ObjectType.UT_BOMB)
            {
                if (unit.m_isBombing && unit.m_curExecution <= unit.m_maxExecution)
                {
                    // m_fireFrameCounter must exceed m_fireSpeed before the first ring. It is not
                    // reset here, so later rings follow on consecutive calls.
                    if (unit.m_fireFrameCounter > unit.m_fireSpeed)
                    {
                        // Ring 0 is the bomb's own cell; ring k lights the cell k steps away in
                        // each of the four directions.
                        if (unit.m_curExecution == 0)
                        {
                            unit.m_siteCell.OnFire();
                        }
                        else
                        {
                            int index;
                            #region top
                            // Each arm is bounds-checked against the grid and gated by its own
                            // flag. The flag takes OnFire's result, so once an arm gets false it
                            // stays stopped for the rest of the blast. Example with 15 columns, a
                            // bomb at row 3 column 4, and ring 2: the top cell is row 1, index 4 +
                            // 1 * 15 = 19.
                            index = unit.m_siteCell.Row - unit.m_curExecution;
                            if (index >= 0 && unit.m_tFire)
                            {
                                unit.m_tFire = gameData.m_cells[unit.m_siteCell.Column + index * gameData.m_colCount].OnFire();
                            }
                            #endregion

                            #region Bottom
                            index = unit.m_siteCell.Row + unit.m_curExecution;
                            if (index < gameData.m_rowCount && unit.m_bFire)
                            {
                                unit.m_bFire = gameData.m_cells[unit.m_siteCell.Column + index * gameData.m_colCount].OnFire();
                            }
                            #endregion

                            #region Left
                            // The left and right arms move along the row, so only the column part
                            // of the index changes.
                            index = unit.m_siteCell.Column - unit.m_curExecution;
                            if (index >= 0 && unit.m_lFire)
                            {
                                unit.m_lFire = gameData.m_cells[unit.m_siteCell.Row * gameData.m_colCount + index].OnFire();
                            }
                            #endregion

                            #region Right
                            index = unit.m_siteCell.Column + unit.m_curExecution;
                            if (index < gameData.m_colCount && unit.m_rFire)
                            {
                                unit.m_rFire = gameData.m_cells[unit.m_siteCell.Row * gameData.m_colCount + index].OnFire();
                            }
                            #endregion
                        }
                        // With m_maxExecution 2, rings 0, 1 and 2 are lit and the counter ends at
                        // 3, which IsDestory treats as the end of the blast.
                        unit.m_curExecution++;


                    }
                    else
                    {
                        unit.m_fireFrameCounter++;

                    }
                }
                else
                {
                    // When the fuse reaches zero, the bomb starts burning on the next call. Its
                    // cell tag is cleared, so the direction routines no longer treat the cell as
                    // occupied. After the last ring the outer test fails and this branch runs
                    // again, repeating the same assignments.
                    unit.m_bombTick--;
                    if (unit.m_bombTick <= 0)
                    {
                        unit.m_isBombing = true;
                        unit.m_siteCell.m_tagObject = null;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Draws the frame chosen by action, facing and frame index; a null surface means nothing
        /// is drawn. The frame's top-left corner is the unit's center minus the GetToLeft and
        /// GetToTop offsets. For example, center (100, 80) with offsets 16 and 24 draws at (84,
        /// 56).
        /// </summary>
        public static void Render(Ddraw ddraw, Unit unit)
        {
            UnitStructure structure = unit.m_structure;

            Surface gameGraph = structure.GetSurface(unit.m_actionType, unit.m_currentDirect, unit.m_actionIndex);

            if (gameGraph == null)
            {
                return;
            }

            int frameWidth = structure.GetFrameWidth(unit.m_actionType);
            int frameHeight = structure.GetFrameHeight(unit.m_actionType);

            int xLeft = structure.GetToLeft(unit.m_actionType);
            int yTop = structure.GetToTop(unit.m_actionType);

            // Each frame is its own surface, so the source is always its top-left frameWidth by
            // frameHeight area.
            ddraw.DrawImageColorKey(gameGraph, new Point(unit.m_centerPos.X - xLeft, unit.m_centerPos.Y - yTop),
                new Rectangle(0, 0, frameWidth, frameHeight));

        }
        #endregion

        #region Instance Method
        /// <summary>
        /// An already destroyed unit is skipped at once, so the owner's bomb count is given back at
        /// most once per bomb.
        /// </summary>
        public static void IsDestory(Unit unit, GameData gameData)
        {

            if (unit.m_isDestory)
            {
                return;
            }

            if (unit.m_unitType == ObjectType.UT_BOMB)
            {
                // A bomb on a dangerous cell starts burning at once and skips the rest of its
                // fuse, so one blast can set off another.
                if (unit.m_siteCell.m_isDangerous && !unit.m_isBombing)
                {
                    unit.m_isBombing = true;
                    unit.m_siteCell.m_tagObject = null;
                }
                // Once every ring has been lit, the bomb is destroyed and its owner may place
                // another bomb.
                if (unit.m_curExecution > unit.m_maxExecution)
                {
                    if (!unit.m_isDestory)
                    {
                        unit.m_ownerUnit.m_bombCount--;
                    }
                    unit.m_isDestory = true;
                }
            }
            else if (unit.m_unitType == ObjectType.UT_UNIT || unit.m_unitType == ObjectType.UT_DESTORIED)
            {
                // A unit on a dangerous cell is removed and leaves an effect on the cell for the
                // next unit that enters it. Next(0, 5) returns 0 to 4, so effect 13 is picked one
                // time in five. Otherwise Next(10, 13) gives 10, 11 or 12 with equal chance.
                if (unit.m_siteCell.m_isDangerous)
                {
                    if (gameData.m_gameRandom.Next(0, 5) == 1)
                    {
                        unit.m_siteCell.m_addEffect = 13;
                    }
                    else
                    {
                        unit.m_siteCell.m_addEffect = gameData.m_gameRandom.Next(10, 13);
                    }

                    unit.m_siteCell.m_tagObject = null;
                    unit.m_isDestory = true;
                }
            }
        }



        #region Private Method

        /// <summary>
        /// Moves the unit onto cell and applies any effect lying there. The old cell is cleared
        /// only if it still holds this unit, so anything else now tagged there keeps its tag.
        /// </summary>
        private static void SetSiteCell(Unit unit, MapCell2 cell)
        {
            if (unit.m_siteCell != null && (unit.m_siteCell.m_tagObject as Unit) == unit)
            {
                unit.m_siteCell.m_tagObject = null;
            }

            unit.m_siteCell = cell;
            unit.m_siteCell.m_tagObject = unit;

            // Effects 10, 11 and 12 raise the bomb limit, bomb power and speed by one, each capped
            // at the structure's maximum; m_bombPower 4 with m_maxPower 4 stays 4. Effect 13
            // starts the 1000-call boost that Update reads.
            if (unit.m_siteCell.m_addEffect == 10)
            {
                unit.m_maxBmbCount++;
                if (unit.m_maxBmbCount > unit.m_structure.m_maxBombCount)
                {
                    unit.m_maxBmbCount = unit.m_structure.m_maxBombCount;
                }
            }
            else if (unit.m_siteCell.m_addEffect == 11)
            {
                unit.m_bombPower++;
                if (unit.m_bombPower > unit.m_structure.m_maxPower)
                {
                    unit.m_bombPower = unit.m_structure.m_maxPower;
                }
            }
            else if (unit.m_siteCell.m_addEffect == 12)
            {
                unit.m_moveSpeed++;
                if (unit.m_moveSpeed > unit.m_structure.m_maxSpeed)
                {
                    unit.m_moveSpeed = unit.m_structure.m_maxSpeed;
                }

            }
            else if (unit.m_siteCell.m_addEffect == 13)
            {
                unit.m_iSpeedX2Frames = 1000;
            }

            // The effect is reset so it is used once and not picked up again when a unit re-enters
            // the cell.
            unit.m_siteCell.m_addEffect = 0;
        }

        /// <summary>
        /// Moves the unit one step down. At the bottom row, or when the cell below is occupied, the
        /// unit only slides toward its own cell's center and stops there. If it is off center
        /// sideways by at least m_moveSpeed and the diagonal cell it would clip is occupied, it is
        /// nudged back toward center instead, which lets it round corners into a free lane.
        /// Otherwise it moves down and changes cell once its center passes m_bottom.
        /// </summary>
        private static void UpdateDown3(Unit unit, GameData map)
        {
            if (unit.m_siteCell.Row == map.m_rowCount - 1)
            {
                unit.m_centerPos.Y += unit.m_moveSpeed;
                if (unit.m_centerPos.Y >= unit.m_siteCell.m_centerPos.Y)
                {
                    unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                }
                return;
            }

            if (map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column].m_tagObject != null)
            {
                unit.m_centerPos.Y += unit.m_moveSpeed;
                if (unit.m_centerPos.Y >= unit.m_siteCell.m_centerPos.Y)
                {
                    unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                }
                return;
            }

            // Example: m_moveSpeed 2, cell center X 40, unit X 37. Since 37 <= 38 and the
            // lower-left cell is occupied, X becomes 39. Then 40 - 39 = 1 is under 2, so X snaps
            // to 40 and the unit can go down on the next step.
            if (unit.m_centerPos.X <= unit.m_siteCell.m_centerPos.X - unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column - 1].m_tagObject != null)
                {
                    unit.m_centerPos.X += unit.m_moveSpeed;
                    if (unit.m_siteCell.m_centerPos.X - unit.m_centerPos.X < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            else if (unit.m_centerPos.X >= unit.m_siteCell.m_centerPos.X + unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column + 1].m_tagObject != null)
                {
                    unit.m_centerPos.X -= unit.m_moveSpeed;
                    if (unit.m_centerPos.X - unit.m_siteCell.m_centerPos.X < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            // The cell changes only once the center crosses the bottom edge, so a unit belongs to
            // one cell until then.
            unit.m_centerPos.Y += unit.m_moveSpeed;
            if (unit.m_centerPos.Y > unit.m_siteCell.m_bottom)
            {
                SetSiteCell(unit, map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column]);
            }
        }

        /// <summary>
        /// Mirror of UpdateDown3 toward the row above. Row 0 is the edge, the diagonal checks use
        /// the upper-left and upper-right cells, and the cell changes once the center passes m_top.
        /// </summary>
        private static void UpdateUp3(Unit unit, GameData map)
        {
            if (unit.m_siteCell.Row == 0)
            {
                unit.m_centerPos.Y -= unit.m_moveSpeed;
                if (unit.m_centerPos.Y <= unit.m_siteCell.m_centerPos.Y)
                {
                    unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                }
                return;
            }

            if (map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column].m_tagObject != null)
            {
                unit.m_centerPos.Y -= unit.m_moveSpeed;
                if (unit.m_centerPos.Y <= unit.m_siteCell.m_centerPos.Y)
                {
                    unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                }
                return;
            }

            if (unit.m_centerPos.X <= unit.m_siteCell.m_centerPos.X - unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column - 1].m_tagObject != null)
                {
                    unit.m_centerPos.X += unit.m_moveSpeed;
                    if (unit.m_siteCell.m_centerPos.X - unit.m_centerPos.X < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            else if (unit.m_centerPos.X >= unit.m_siteCell.m_centerPos.X + unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column + 1].m_tagObject != null)
                {
                    unit.m_centerPos.X -= unit.m_moveSpeed;
                    if (unit.m_centerPos.X - unit.m_siteCell.m_centerPos.X < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            unit.m_centerPos.Y -= unit.m_moveSpeed;
            if (unit.m_centerPos.Y < unit.m_siteCell.m_top)
            {
                SetSiteCell(unit, map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column]);
            }
        }

        /// <summary>
        /// The same scheme, turned sideways. Column 0 is the edge, the off-center test uses Y
        /// against the upper-left and lower-left cells, and the cell changes once the center passes
        /// m_left.
        /// </summary>
        private static void UpdateLeft3(Unit unit, GameData map)
        {
            if (unit.m_siteCell.Column == 0)
            {
                unit.m_centerPos.X -= unit.m_moveSpeed;
                if (unit.m_centerPos.X <= unit.m_siteCell.m_centerPos.X)
                {
                    unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (map.m_cells[unit.m_siteCell.Row * map.m_colCount + unit.m_siteCell.Column - 1].m_tagObject != null)
            {
                unit.m_centerPos.X -= unit.m_moveSpeed;
                if (unit.m_centerPos.X <= unit.m_siteCell.m_centerPos.X)
                {
                    unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                }
                return;
            }

            if (unit.m_centerPos.Y <= unit.m_siteCell.m_centerPos.Y - unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column - 1].m_tagObject != null)
                {
                    unit.m_centerPos.Y += unit.m_moveSpeed;
                    if (unit.m_siteCell.m_centerPos.Y - unit.m_centerPos.Y < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            else if (unit.m_centerPos.Y >= unit.m_siteCell.m_centerPos.Y + unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column - 1].m_tagObject != null)
                {
                    unit.m_centerPos.Y -= unit.m_moveSpeed;
                    if (unit.m_centerPos.Y - unit.m_siteCell.m_centerPos.Y < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            unit.m_centerPos.X -= unit.m_moveSpeed;
            if (unit.m_centerPos.X < unit.m_siteCell.m_left)
            {
                SetSiteCell(unit, map.m_cells[unit.m_siteCell.Row * map.m_colCount + unit.m_siteCell.Column - 1]);
            }
        }

        /// <summary>
        /// The same scheme toward the last column, with diagonal checks on the upper-right and
        /// lower-right cells and a cell change past m_right.
        /// </summary>
        private static void UpdateRight3(Unit unit, GameData map)
        {
            if (unit.m_siteCell.Column == map.m_colCount - 1)
            {
                unit.m_centerPos.X += unit.m_moveSpeed;
                if (unit.m_centerPos.X >= unit.m_siteCell.m_centerPos.X)
                {
                    unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (map.m_cells[unit.m_siteCell.Row * map.m_colCount + unit.m_siteCell.Column + 1].m_tagObject != null)
            {
                unit.m_centerPos.X += unit.m_moveSpeed;
                if (unit.m_centerPos.X >= unit.m_siteCell.m_centerPos.X)
                {
                    unit.m_centerPos.X = unit.m_siteCell.m_centerPos.X;
                }
                return;
            }

            if (unit.m_centerPos.Y <= unit.m_siteCell.m_centerPos.Y - unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row - 1) * map.m_colCount + unit.m_siteCell.Column + 1].m_tagObject != null)
                {
                    unit.m_centerPos.Y += unit.m_moveSpeed;
                    if (unit.m_siteCell.m_centerPos.Y - unit.m_centerPos.Y < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            else if (unit.m_centerPos.Y >= unit.m_siteCell.m_centerPos.Y + unit.m_moveSpeed)
            {
                if (map.m_cells[(unit.m_siteCell.Row + 1) * map.m_colCount + unit.m_siteCell.Column + 1].m_tagObject != null)
                {
                    unit.m_centerPos.Y -= unit.m_moveSpeed;
                    if (unit.m_centerPos.Y - unit.m_siteCell.m_centerPos.Y < unit.m_moveSpeed)
                    {
                        unit.m_centerPos.Y = unit.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            unit.m_centerPos.X += unit.m_moveSpeed;
            if (unit.m_centerPos.X > unit.m_siteCell.m_right)
            {
                SetSiteCell(unit, map.m_cells[unit.m_siteCell.Row * map.m_colCount + unit.m_siteCell.Column + 1]);
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Codes stored in Unit.m_unitType. Update runs bomb logic only for UT_BOMB. IsDestory handles
    /// UT_BOMB, and treats UT_UNIT and UT_DESTORIED alike, leaving UT_BARRIER untouched.
    /// </summary>
    class ObjectType
    {
        #region Constants
        public const int UT_UNIT = 0;
        public const int UT_BARRIER = 1;
        public const int UT_BOMB = 2;
        public const int UT_DESTORIED = 3;

        #endregion
    }
}
