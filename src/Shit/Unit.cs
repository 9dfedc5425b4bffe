/*
 * A grid-bound game unit. The constructors load per-type stats from the ResourceManager's
 * UnitStructure and register the unit as the m_tagObject of its MapCell2. SetSiteCell moves that
 * registration from cell to cell and uses up any pickup effect stored on the cell it enters.
 * IsDestory marks the unit destroyed when its cell is dangerous, and some units leave a random
 * effect behind. Twelve private step methods, three for each direction, move m_centerPos by
 * m_moveSpeed pixels through the flat, row-major m_cells array; any cell whose m_tagObject is
 * non-null blocks, and SetSiteCell takes over once the centre crosses a cell boundary.
 */
#region
using System.Drawing;
using Ixdaren.War.MetaData;
using Ixdaren.War.Net;
#endregion
namespace Ixdaren.War.Shit
{
    /// <summary>
    /// A placed unit and its cell point at each other: m_siteCell names the cell, and that cell's
    /// m_tagObject names the unit. The step methods read only m_tagObject of neighbouring cells, so
    /// any tagged object, another Unit included, counts as an obstacle.
    /// </summary>
    public class Unit : GameObject
    {
        /// <summary>
        /// Defaults to 8 and is replaced only by the two cell-based constructors; a unit built from
        /// a Point keeps 8.
        /// </summary>
        public int m_playerIndex = 8;
        /// <summary>
        /// This value and m_frameForStand are only fallbacks: every public constructor replaces
        /// them with the UnitStructure's move and stand frame counts.
        /// </summary>
        public int m_frameForAction = 2;
        public int m_frameForStand = 4;
        public int m_moveDirect;
        public int m_actionIndex;
        public int m_actionType;
        /// <summary>
        /// Pixels added to m_centerPos per step. It starts from m_originalSpeed and rises by 1 for
        /// each effect-12 pickup, up to 15. The second and third step variants also use it as the
        /// distance from an edge or centre that still counts as "at" that point.
        /// </summary>
        public int m_moveSpeed = 6;
        public int m_frameCounter;
        /// <summary>
        /// Starts at m_originalBombCount and grows by 2 for each effect-10 pickup, with no upper
        /// limit.
        /// </summary>
        public int m_maxBmbCount = 1;
        /// <summary>
        /// Starts at m_originalPower and grows by 2 for each effect-11 pickup, with no upper limit.
        /// </summary>
        public int m_bombPower = 1;
        /// <summary>
        /// Among the constructors, only the one with an ownerUnit parameter changes this, copying
        /// maxPower into it; the others keep 1.
        /// </summary>
        public int m_maxExecution = 1;
        public int m_bombTick = 150;
        public int m_fireSpeed = 5;
        public bool m_tFire = true;
        public bool m_lFire = true;
        public bool m_bFire = true;
        public bool m_rFire = true;
        /// <summary>
        /// Set to exactly 1000, not increased, when the unit enters a cell carrying effect 13.
        /// </summary>
        public int m_iSpeedX2Frames;
        public bool m_isSetBomb;
        public int m_bombCount;
        public bool m_isDia;
        /// <summary>
        /// The per-unitNumber stat record from the ResourceManager singleton. The private
        /// constructor leaves it null.
        /// </summary>
        public UnitStructure m_structure;
        /// <summary>
        /// Built as new Buff(0, this) by the private constructor and the two cell-based
        /// constructors; the Point constructor leaves it null.
        /// </summary>
        public Buff m_buffArray;
        public int m_curExecution;
        public int m_fireFrameCounter;
        public bool m_isBombing;
        /// <summary>
        /// Of the constructors, only the one taking ownerUnit assigns this; the others leave it
        /// null.
        /// </summary>
        public Unit m_ownerUnit; /// 을??가진 개체
        /// <summary>
        /// Builds a unit with objectType 1 and unitNumber 0. It creates only the buff holder, so it
        /// has no structure and no site cell.
        /// </summary>
        private Unit()
            : base(1, 0)
        {
            this.m_buffArray = new Buff(0, this);
        }

        /// <summary>
        /// Copies the structure's starting stats, then places the unit on cell. It assigns
        /// m_siteCell directly instead of calling SetSiteCell, so a pickup effect already on the
        /// spawn cell is not used up.
        /// </summary>
        public Unit(int playerIndex, Unit ownerUnit, MapCell2 cell, int unitNumber, int objectType, int maxPower, string text)
            : base(objectType, unitNumber)
        {
            this.m_playerIndex = playerIndex;
            this.m_ownerUnit = ownerUnit;
            this.m_text = text;
            // Fields of the returned structure are read on the next lines, so GetUnitStructure
            // must return a record for every unitNumber passed in.
            this.m_structure = ResourceManager.GetInstance().GetUnitStructure(unitNumber);
            this.m_frameForAction = this.m_structure.m_moveFrameCount;
            this.m_frameForStand = this.m_structure.m_standFrameCount;
            this.m_moveSpeed = this.m_structure.m_originalSpeed;
            this.m_maxBmbCount = this.m_structure.m_originalBombCount;
            this.m_bombPower = this.m_structure.m_originalPower;
            this.m_siteCell = cell;
            // Tags the cell without checking it, so any object already tagged there is replaced as
            // the cell's occupant.
            this.m_siteCell.m_tagObject = this;
            this.m_maxExecution = maxPower;
            // The unit starts exactly on the cell centre, which already meets the centre-line
            // alignment the UpdateUp/Down/Left/Right methods wait for before moving.
            this.m_centerPos = this.m_siteCell.m_centerPos;
            this.m_buffArray = new Buff(0, this);
        }
        /// <summary>
        /// Same placement as the owner constructor, without an owner: m_ownerUnit stays null and
        /// m_maxExecution stays 1.
        /// </summary>
        public Unit(int playerIndex, MapCell2 cell, int unitNumber, int objectType, string text)
            : base(objectType, unitNumber)
        {
            this.m_playerIndex = playerIndex;
            this.m_text = text;
            this.m_structure = ResourceManager.GetInstance().GetUnitStructure(unitNumber);
            this.m_frameForAction = this.m_structure.m_moveFrameCount;
            this.m_frameForStand = this.m_structure.m_standFrameCount;
            this.m_moveSpeed = this.m_structure.m_originalSpeed;
            this.m_maxBmbCount = this.m_structure.m_originalBombCount;
            this.m_bombPower = this.m_structure.m_originalPower;
            this.m_siteCell = cell;
            this.m_siteCell.m_tagObject = this;
            this.m_centerPos = this.m_siteCell.m_centerPos;
            this.m_buffArray = new Buff(0, this);
        }
        /// <summary>
        /// Places the unit by pixel position only. No cell is assigned or tagged and no buff holder
        /// is made, so the first SetSiteCell call meets a null m_siteCell. The object type is fixed
        /// at 1.
        /// </summary>
        public Unit(Point centerPosition, int unitNumber) : base(1, unitNumber)
        {
            this.m_centerPos = centerPosition;
            this.m_structure = ResourceManager.GetInstance().GetUnitStructure(unitNumber);
            this.m_frameForAction = this.m_structure.m_moveFrameCount;
            this.m_frameForStand = this.m_structure.m_standFrameCount;
            this.m_moveSpeed = this.m_structure.m_originalSpeed;
            this.m_maxBmbCount = this.m_structure.m_originalBombCount;
            this.m_bombPower = this.m_structure.m_originalPower;
        }
        /// <summary>
        /// The single hand-off point between cells, used by every step method when the centre
        /// crosses a boundary. It also applies and clears the new cell's pickup effect, so entering
        /// a cell can change the unit's stats.
        /// </summary>
        internal void SetSiteCell(MapCell2 cell)
        {
            // The old tag is cleared only while it still points at this unit, so an object tagged
            // on the old cell since then is kept. The null test covers units built from a Point,
            // which have no cell yet.
            if ((this.m_siteCell != null) && (this.m_siteCell.m_tagObject == this))
            {
                this.m_siteCell.m_tagObject = null;
            }
            this.m_siteCell = cell;
            // The new cell's tag is overwritten whatever it held before.
            this.m_siteCell.m_tagObject = this;
            // Only one effect code is checked per cell. Codes 10 to 13 are the same range
            // IsDestory can leave behind.
            if (10 == this.m_siteCell.m_addEffect)
            {
                this.m_maxBmbCount = this.m_maxBmbCount + 2;
            }
            else if (11 == this.m_siteCell.m_addEffect)
            {
                this.m_bombPower = this.m_bombPower + 2;
            }
            else if (12 == this.m_siteCell.m_addEffect)
            {
                this.m_moveSpeed = this.m_moveSpeed + 1;
                // Caps speed at 15. For example, a speed of 15 stays 15 after another effect-12
                // pickup.
                if (this.m_moveSpeed > 15)
                {
                    this.m_moveSpeed = 15;
                }
            }
            else if (13 == this.m_siteCell.m_addEffect)
            {
                // An assignment, not an increment, so a second effect-13 pickup restarts the value
                // at 1000.
                this.m_iSpeedX2Frames = 1000;
            }

            // Runs for every code, known or not, so the effect is used up once and does not apply
            // again when the unit re-enters the cell.
            this.m_siteCell.m_addEffect = 0;
        }
        /// <summary>
        /// Only stores the value; none of the step methods here read m_moveDirect.
        /// </summary>
        public void SetMoveDirect(int moveDirect)
        {
            this.m_moveDirect = moveDirect;
        }
        /// <summary>
        /// Does nothing at this level, so a derived type must override it for a unit to act each
        /// tick.
        /// </summary>
        public virtual void Update(GameData gameData)
        {

        }
        // 해당 Unit 소멸 여부 판단. 해당 Unit 의 소멸에 대하여 소멸되는 위침의 MapCell2 에 개체가 추가 된다.(ex: Item)
        public virtual bool IsDestory(GameData gameData)
        {
            // The flag never resets here, so a destroyed unit keeps returning true without its
            // cell being checked again.
            if (this.m_isDestory)
            {
                return this.m_isDestory;
            }
            // Units of type 7 are never destroyed by this check, whatever their cell holds.
            if (7 == this.m_unitType)
            {
                return false;
            }
            if (this.m_siteCell.m_isDangerous)
            {
                if (9 == this.m_unitType)
                {
                    // Next(0, 2) returns 0 or 1, so half of the type-9 units destroyed here leave
                    // an effect. Next(10, 14) returns 10 to 13, exactly the codes SetSiteCell
                    // handles.
                    if (gameData.m_gameRandom.Next(0, 2) == 1)
                    {
                        this.m_siteCell.m_addEffect = gameData.m_gameRandom.Next(10, 14);
                    }
                }
                // The tag is cleared without checking whose it is, so the cell stops blocking
                // movement at once. Any effect written above stays until a unit enters the cell
                // through SetSiteCell.
                this.m_siteCell.m_tagObject = null;
                this.m_isDestory = true;
                return this.m_isDestory;
            }
            return false;
        }
        /// <summary>
        /// Moves up along the column centre line. A neighbour's index is Column + Row * m_colCount.
        /// For example, with 15 columns, cell (row 2, column 3) is index 33, the cell above is 18
        /// and the cell up-left is 17.
        /// </summary>
        private void UpdateUp(GameData map)
        {
            // In the top row there is no cell above, so the unit only moves up until it reaches
            // the centre of its own cell and is then held there.
            if (0 == this.m_siteCell.Row)
            {
                if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    return;
                }
                this.m_centerPos.Y -= this.m_moveSpeed;
                if (this.m_centerPos.Y < (this.m_siteCell.Row * this.m_siteCell.Height))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                }
                return;
            }
            // The cell above is blocked and the unit is still at or below its own centre. Y is
            // snapped to the centre, and if X is off-centre the unit slides sideways toward that
            // side, so it can get around the corner of the obstacle.
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject != null && this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X)
                {
                    // The slide goes left only if the up-left cell is free. It keeps moving away
                    // from the centre, and once X passes the cell's left edge (Column * Width) the
                    // unit moves onto the left neighbour.
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) - 1].m_tagObject == null)
                    {
                        this.m_centerPos.X -= this.m_moveSpeed;
                        if (this.m_centerPos.X < (this.m_siteCell.Column * this.m_siteCell.Width))
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                - 1]);
                        }
                    }
                    return;
                }
                if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X)
                {
                    // The same slide to the right, checked against the up-right cell, moving onto
                    // the right neighbour once X passes (Column + 1) * Width.
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) + 1].m_tagObject == null)
                    {
                        this.m_centerPos.X += this.m_moveSpeed;
                        if (this.m_centerPos.X > ((this.m_siteCell.Column + 1) * this.m_siteCell.Width))
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                + 1]);
                        }
                    }
                    return;
                }
                // Blocked above with X exactly centred: the unit does not move this tick.
                return;
            }
            // Pulls X toward the centre by a full step. With speed 6 and X = 36 against a centre
            // of 48, it takes two ticks (42, then 48), and on the second tick the unit also moves
            // up.
            if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X += this.m_moveSpeed;
            }
            else if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
            }
            // Vertical movement needs X to be exactly on the centre, not just near it.
            if (this.m_centerPos.X == this.m_siteCell.m_centerPos.X && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject == null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                // Once Y goes above the top edge (Row * Height), the cell above becomes the site
                // cell.
                if (this.m_centerPos.Y < (this.m_siteCell.Row * this.m_siteCell.Height))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column
                        + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                }
            }
        }
        /// <summary>
        /// Second upward variant: the unit may move up while off-centre. It slides sideways only
        /// when it is within one step of a cell edge, and it steers back only when a diagonal cell
        /// blocks its path.
        /// </summary>
        private void UpdateUp2(GameData map)
        {
            // In the top row it moves up until it reaches the cell centre, then is held there; the
            // site cell never changes here.
            if (0 == this.m_siteCell.Row)
            {
                if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    return;
                }
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // The cell above is blocked. Within one step of the left or right edge, the unit tries
            // to slip into the side column.
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject != null)
            {
                // For example, with m_left = 0 and speed 6, an X of 6 or less counts as being at
                // the left edge.
                if (this.m_centerPos.X <= this.m_siteCell.m_left + this.m_moveSpeed)
                {
                    if (0 == this.m_siteCell.Column)
                    {
                        return;
                    }
                    // Sliding left needs both the left cell and the up-left cell to be free. In
                    // column 0 the method returns at once, so it never indexes outside the row.
                    if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1].m_tagObject == null 
                        && map.m_cells[(this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount))
                        - 1].m_tagObject == null)
                    {
                        this.m_centerPos.X -= this.m_moveSpeed;
                        // Handing off to the left cell ends the tick. If X is still inside this
                        // cell, the unit falls through and also moves Y toward the centre below.
                        if (this.m_centerPos.X < this.m_siteCell.m_left)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                - 1]);
                            return;
                        }
                    }
                }
                else if (this.m_centerPos.X >= this.m_siteCell.m_right - this.m_moveSpeed)
                {
                    if (this.m_siteCell.Column == (map.m_colCount - 1))
                    {
                        return;
                    }
                    if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                        + 1].m_tagObject == null
                        && map.m_cells[(this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount))
                        + 1].m_tagObject == null)
                    {
                        // Mirror of the left case, using m_right, the right cell and the up-right
                        // cell, and stopping in the last column.
                        this.m_centerPos.X += this.m_moveSpeed;
                        if (this.m_centerPos.X > this.m_siteCell.m_right)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                + 1]);
                            return;
                        }
                    }
                }
                // Against a blocked cell above, the unit moves up no further than its own centre.
                if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    return;
                }
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // The path above is open. If X is right of centre and the up-right cell is occupied, X
            // is pulled back one step with no snapping, so the unit does not clip that corner.
            // Left of centre is handled the same way.
            if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)
                    + 1].m_tagObject != null)
                {
                    this.m_centerPos.X -= this.m_moveSpeed;
                    return;
                }
            }
            else if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row
                - 1) * map.m_colCount) - 1].m_tagObject != null)
            {
                this.m_centerPos.X += this.m_moveSpeed;
                return;
            }
            // Otherwise it moves up at whatever X offset it has, and takes over the cell above
            // once Y goes above m_top.
            this.m_centerPos.Y -= this.m_moveSpeed;
            if (this.m_centerPos.Y < this.m_siteCell.m_top)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
            }
        }
        /// <summary>
        /// Third upward variant: it moves first and clamps afterwards. It corrects X only when the
        /// offset is at least one full step and the diagonal cell on that side is occupied.
        /// </summary>
        private void UpdateUp3(GameData map)
        {
            // Moving and then clamping at the centre means a Y already above the centre in the top
            // row is pulled back onto it.
            if (0 == this.m_siteCell.Row)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            // A blocked cell above gives the same move-then-clamp stop at the cell's centre.
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject != null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            // An offset smaller than one step is ignored. With speed 6 and a centre of 48, an X of
            // 44 skips both branches and the unit moves straight up while 4 pixels off-centre.
            if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X - this.m_moveSpeed)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) 
                    - 1].m_tagObject != null)
                {
                    this.m_centerPos.X += this.m_moveSpeed;
                    // Snaps once the remaining gap is less than a step. For example, X = 40 with
                    // speed 6 moves to 46, the gap of 2 is below 6, so X becomes 48.
                    if ((this.m_siteCell.m_centerPos.X - this.m_centerPos.X) < this.m_moveSpeed)
                    {
                        this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            else if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X + this.m_moveSpeed
                && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)
                + 1].m_tagObject != null)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                if ((this.m_centerPos.X - this.m_siteCell.m_centerPos.X) < this.m_moveSpeed)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            // Moves up, and takes over the cell above once Y goes above m_top.
            this.m_centerPos.Y -= this.m_moveSpeed;
            if (this.m_centerPos.Y < this.m_siteCell.m_top)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
            }
        }
        /// <summary>
        /// Downward version of UpdateUp: it snaps to the centre line and slides around blocking
        /// corners. The cell below has index Column + (Row + 1) * m_colCount.
        /// </summary>
        private void UpdateDown(GameData map)
        {
            if (this.m_siteCell.Row == (map.m_rowCount - 1))
            {
                // The bottom-row stop is the centre of the last row. With Height 48 and 13 rows it
                // is 13 * 48 - 24 = 600.
                if (this.m_centerPos.Y >= ((map.m_rowCount * this.m_siteCell.Height) - (this.m_siteCell.Height / 2)))
                {
                    this.m_centerPos.Y = (map.m_rowCount * this.m_siteCell.Height) - (this.m_siteCell.Height 
                        / 2);
                    return;
                }
                this.m_centerPos.Y += this.m_moveSpeed;
                if (this.m_centerPos.Y < (this.m_siteCell.Row * this.m_siteCell.Height))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column
                        + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
                }
                return;
            }
            // Blocked below and the unit is at or above its centre: Y is snapped to the centre and
            // the unit slides toward a free down-left or down-right cell.
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)].m_tagObject != null
                && this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X)
                {
                    if (map.m_cells[this.m_siteCell.Column
                        + ((this.m_siteCell.Row + 1) * map.m_colCount)
                        - 1].m_tagObject == null)
                    {
                        this.m_centerPos.X -= this.m_moveSpeed;
                        if (this.m_centerPos.X < (this.m_siteCell.Column * this.m_siteCell.Width))
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                - 1]);
                        }
                    }
                    return;
                }
                // Sliding right needs X right of centre and the down-right cell free. Otherwise
                // the method returns without moving.
                if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X && map.m_cells[this.m_siteCell.Column
                    + ((this.m_siteCell.Row + 1) * map.m_colCount)
                    + 1].m_tagObject == null)
                {
                    this.m_centerPos.X += this.m_moveSpeed;
                    if (this.m_centerPos.X > ((this.m_siteCell.Column + 1)
                        * this.m_siteCell.Width))
                    {
                        this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                            + 1]);
                    }
                }
                return;
            }
            // Unlike UpdateUp, each X alignment step returns, so the descent starts only on a
            // later tick, once X is exactly centred.
            if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X += this.m_moveSpeed;
                return;
            }
            if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                return;
            }
            // Moves down into a free cell, and takes over that cell once Y passes the bottom edge
            // ((Row + 1) * Height).
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row
                + 1) * map.m_colCount)].m_tagObject == null)
            {
                this.m_centerPos.Y += this.m_moveSpeed;
                if (this.m_centerPos.Y > ((this.m_siteCell.Row + 1) * this.m_siteCell.Height))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1)
                        * map.m_colCount)]);
                }
            }
        }
        /// <summary>
        /// Downward version of UpdateUp2: it moves while off-centre and slips sideways near the
        /// left or right edge when the cell below is blocked. Both the side cell and its lower
        /// diagonal must be free.
        /// </summary>
        private void UpdateDown2(GameData map)
        {
            // In the bottom row it moves down until it reaches the cell centre, then is held
            // there.
            if (this.m_siteCell.Row == (map.m_rowCount - 1))
            {
                if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    return;
                }
                this.m_centerPos.Y += this.m_moveSpeed;
                return;
            }
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)].m_tagObject != null)
            {
                if (this.m_centerPos.X <= this.m_siteCell.m_left + this.m_moveSpeed)
                {
                    if (0 == this.m_siteCell.Column)
                    {
                        return;
                    }
                    // Sliding left needs the left cell and the down-left cell free. Column 0
                    // returns first.
                    if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                        - 1].m_tagObject == null 
                        && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1)
                        * map.m_colCount)
                        - 1].m_tagObject == null)
                    {
                        this.m_centerPos.X -= this.m_moveSpeed;
                        // Passing m_left hands the unit to the left cell and ends the tick.
                        // Otherwise it falls through and moves Y toward the centre below.
                        if (this.m_centerPos.X < this.m_siteCell.m_left)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1]);
                            return;
                        }
                    }
                }
                else if (this.m_centerPos.X >= this.m_siteCell.m_right - this.m_moveSpeed)
                {
                    if (this.m_siteCell.Column == (map.m_colCount - 1))
                    {
                        return;
                    }
                    // Mirror of the left case on the right side, stopping in the last column.
                    if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                        + 1].m_tagObject == null 
                        && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)
                        + 1].m_tagObject == null)
                    {
                        this.m_centerPos.X += this.m_moveSpeed;
                        if (this.m_centerPos.X > this.m_siteCell.m_right)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                                + 1]);
                            return;
                        }
                    }
                }
                // Against a blocked cell below, the unit moves down no further than its own
                // centre.
                if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    return;
                }
                this.m_centerPos.Y += this.m_moveSpeed;
                return;
            }
            // The path below is open. X is pulled one step back toward the centre only when the
            // lower diagonal on its side is occupied.
            if (this.m_centerPos.X > this.m_siteCell.m_centerPos.X)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) 
                    + 1].m_tagObject != null)
                {
                    this.m_centerPos.X -= this.m_moveSpeed;
                    return;
                }
            }
            else if (this.m_centerPos.X < this.m_siteCell.m_centerPos.X && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) - 1].m_tagObject != null)
            {
                this.m_centerPos.X += this.m_moveSpeed;
                return;
            }
            // Moves down, and takes over the cell below once Y goes past m_bottom.
            this.m_centerPos.Y += this.m_moveSpeed;
            if (this.m_centerPos.Y > this.m_siteCell.m_bottom)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column
                    + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
            }
        }
        /// <summary>
        /// Downward version of UpdateUp3: it moves and then clamps, and corrects X only for offsets
        /// of at least one step toward an occupied lower diagonal.
        /// </summary>
        private void UpdateDown3(GameData map)
        {
            // Moving and then clamping at the centre means a Y already below the centre in the
            // bottom row is pulled back up onto it.
            if (this.m_siteCell.Row == (map.m_rowCount - 1))
            {
                this.m_centerPos.Y += this.m_moveSpeed;
                if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            // A blocked cell below gives the same move-then-clamp stop at the cell's centre.
            if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)].m_tagObject != null)
            {
                this.m_centerPos.Y += this.m_moveSpeed;
                if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X - this.m_moveSpeed)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) - 1].m_tagObject != null)
                {
                    // Steps X toward the centre and snaps it there once the remaining gap is below
                    // one step.
                    this.m_centerPos.X += this.m_moveSpeed;
                    if ((this.m_siteCell.m_centerPos.X - this.m_centerPos.X) < this.m_moveSpeed)
                    {
                        this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    }
                    return;
                }
            }
            else if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X + this.m_moveSpeed
                && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) + 1].m_tagObject != null)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                if ((this.m_centerPos.X - this.m_siteCell.m_centerPos.X) < this.m_moveSpeed)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            // Moves down, and takes over the cell below once Y goes past m_bottom.
            this.m_centerPos.Y += this.m_moveSpeed;
            if (this.m_centerPos.Y > this.m_siteCell.m_bottom)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
            }
        }
        /// <summary>
        /// Leftward version of UpdateUp with the axes swapped: it aligns Y to the row centre, then
        /// moves left. The left neighbour has index Column + Row * m_colCount - 1.
        /// </summary>
        private void UpdateLeft(GameData map)
        {
            // In column 0 the unit moves left only until it reaches the centre of its own cell.
            if (0 == this.m_siteCell.Column)
            {
                if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    return;
                }
                this.m_centerPos.X -= this.m_moveSpeed;
                if (this.m_centerPos.X < (this.m_siteCell.Column * this.m_siteCell.Width))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                        - 1]);
                }
                return;
            }
            // Blocked on the left and the unit is at or right of its centre: X is snapped to the
            // centre.
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                - 1].m_tagObject != null && this.m_centerPos.X >= this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                // Y above centre keeps moving up, with no check on any neighbouring cell, and the
                // cell above takes over once Y goes above Row * Height. The lower case mirrors
                // this with (Row + 1) * Height.
                if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y -= this.m_moveSpeed;
                    if (this.m_centerPos.Y < (this.m_siteCell.Row * this.m_siteCell.Height))
                    {
                        this.SetSiteCell(map.m_cells[this.m_siteCell.Column
                            + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                    }
                }
                else if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y += this.m_moveSpeed;
                    if (this.m_centerPos.Y > ((this.m_siteCell.Row + 1) * this.m_siteCell.Height))
                    {
                        this.SetSiteCell(map.m_cells[this.m_siteCell.Column
                            + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
                    }
                }
                return;
            }
            // Pulls Y toward the centre one step at a time, returning each time. Moving left waits
            // until Y is exactly centred.
            if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y += this.m_moveSpeed;
                return;
            }
            if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // Moves left into a free cell, and takes over that cell once X goes past Column *
            // Width.
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1].m_tagObject == null)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                if (this.m_centerPos.X < (this.m_siteCell.Column * this.m_siteCell.Width))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount)
                        - 1]);
                }
            }
        }
        /// <summary>
        /// Leftward version of UpdateUp2: it moves while off-centre and slips up or down near the
        /// top or bottom edge when the left cell is blocked.
        /// </summary>
        private void UpdateLeft2(GameData map)
        {
            if (0 == this.m_siteCell.Column)
            {
                if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    return;
                }
                this.m_centerPos.X -= this.m_moveSpeed;
                return;
            }
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1].m_tagObject != null)
            {
                // Within one step of m_top, it slides up only if the cell above and the up-left
                // cell are both free. Row 0 returns first.
                if (this.m_centerPos.Y <= this.m_siteCell.m_top + this.m_moveSpeed)
                {
                    if (0 == this.m_siteCell.Row)
                    {
                        return;
                    }
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject == null 
                        && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)
                        - 1].m_tagObject == null)
                    {
                        this.m_centerPos.Y -= this.m_moveSpeed;
                        // Passing m_top hands the unit to the cell above and ends the tick.
                        // Otherwise it falls through and moves X toward the centre.
                        if (this.m_centerPos.Y < this.m_siteCell.m_top)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                            return;
                        }
                    }
                }
                else if (this.m_centerPos.Y >= this.m_siteCell.m_bottom - this.m_moveSpeed)
                {
                    // Mirror of the upper case near m_bottom, using the cell below and the
                    // down-left cell, and stopping in the last row.
                    if (this.m_siteCell.Row == (map.m_rowCount - 1))
                    {
                        return;
                    }
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)].m_tagObject == null 
                        && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) - 1].m_tagObject == null)
                    {
                        this.m_centerPos.Y += this.m_moveSpeed;
                        if (this.m_centerPos.Y > this.m_siteCell.m_bottom)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
                            return;
                        }
                    }
                }
                // Against a blocked left cell, the unit moves left no further than its own centre.
                if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    return;
                }
                this.m_centerPos.X -= this.m_moveSpeed;
                return;
            }
            // The path left is open. Y is pulled one step back toward the centre only when the
            // upper or lower left diagonal on its side is occupied.
            if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) - 1].m_tagObject != null)
                {
                    this.m_centerPos.Y += this.m_moveSpeed;
                    return;
                }
            }
            else if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) - 1].m_tagObject != null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // Moves left, and takes over the left cell once X goes past m_left.
            this.m_centerPos.X -= this.m_moveSpeed;
            if (this.m_centerPos.X < this.m_siteCell.m_left)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1]);
            }
        }
        /// <summary>
        /// Leftward version of UpdateUp3: it moves and then clamps, and corrects Y only when it is
        /// at least one step off-centre toward an occupied left diagonal.
        /// </summary>
        private void UpdateLeft3(GameData map)
        {
            // Moving and then clamping at the centre means an X already left of the centre in
            // column 0 is pulled back onto it.
            if (0 == this.m_siteCell.Column)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1].m_tagObject != null)
            {
                this.m_centerPos.X -= this.m_moveSpeed;
                if (this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y - this.m_moveSpeed)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)
                    - 1].m_tagObject != null)
                {
                    // Steps Y down toward the centre and snaps it there once the remaining gap is
                    // below one step.
                    this.m_centerPos.Y += this.m_moveSpeed;
                    if ((this.m_siteCell.m_centerPos.Y - this.m_centerPos.Y) < this.m_moveSpeed)
                    {
                        this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            else if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y + this.m_moveSpeed
                && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)
                - 1].m_tagObject != null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                if ((this.m_centerPos.Y - this.m_siteCell.m_centerPos.Y) < this.m_moveSpeed)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            // Moves left, and takes over the left cell once X goes past m_left.
            this.m_centerPos.X -= this.m_moveSpeed;
            if (this.m_centerPos.X < this.m_siteCell.m_left)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) - 1]);
            }
        }
        /// <summary>
        /// Rightward version of UpdateLeft: it aligns Y to the row centre, then moves right. The
        /// right neighbour has index Column + Row * m_colCount + 1.
        /// </summary>
        private void UpdateRight(GameData map)
        {
            if (this.m_siteCell.Column == (map.m_colCount - 1))
            {
                // The last-column stop is the centre of that column. With Width 48 and 15 columns
                // it is 15 * 48 - 24 = 696.
                if (this.m_centerPos.X >= ((map.m_colCount * this.m_siteCell.Width) - (this.m_siteCell.Width 
                    / 2)))
                {
                    this.m_centerPos.X = (map.m_colCount * this.m_siteCell.Width) - (this.m_siteCell.Width
                        / 2);
                    return;
                }
                this.m_centerPos.X += this.m_moveSpeed;
                if (this.m_centerPos.X > ((this.m_siteCell.Column + 1) * this.m_siteCell.Width))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1]);
                }
                return;
            }
            // Blocked on the right and the unit is at or left of its centre: X is snapped to the
            // centre and Y keeps moving away from the centre, with no neighbour check, handing off
            // across the row edges.
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1].m_tagObject != null && this.m_centerPos.X <= this.m_siteCell.m_centerPos.X)
            {
                this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y -= this.m_moveSpeed;
                    if (this.m_centerPos.Y < (this.m_siteCell.Row * this.m_siteCell.Height))
                    {
                        this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                    }
                }
                else if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y)
                {
                    this.m_centerPos.Y += this.m_moveSpeed;
                    if (this.m_centerPos.Y > ((this.m_siteCell.Row + 1) * this.m_siteCell.Height))
                    {
                        this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
                    }
                }
                return;
            }
            // Each Y alignment step returns, so moving right starts only on a tick where Y is
            // exactly centred.
            if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y += this.m_moveSpeed;
                return;
            }
            if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // Moves right into a free cell, and takes over that cell once X goes past (Column + 1)
            // * Width.
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1].m_tagObject == null)
            {
                this.m_centerPos.X += this.m_moveSpeed;
                if (this.m_centerPos.X > ((this.m_siteCell.Column + 1) * this.m_siteCell.Width))
                {
                    this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1]);
                }
            }
        }
        /// <summary>
        /// Rightward version of UpdateUp2: it moves while off-centre and slips up or down near the
        /// top or bottom edge when the right cell is blocked. Both the cell above or below and its
        /// right diagonal must be free.
        /// </summary>
        private void UpdateRight2(GameData map)
        {
            if (this.m_siteCell.Column == (map.m_colCount - 1))
            {
                if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    return;
                }
                this.m_centerPos.X += this.m_moveSpeed;
                return;
            }
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1].m_tagObject != null)
            {
                if (this.m_centerPos.Y <= this.m_siteCell.m_top + this.m_moveSpeed)
                {
                    if (0 == this.m_siteCell.Row)
                    {
                        return;
                    }
                    // Sliding up needs the cell above and the up-right cell free. Passing m_top
                    // hands the unit to the cell above.
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)].m_tagObject == null && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) + 1].m_tagObject == null)
                    {
                        this.m_centerPos.Y -= this.m_moveSpeed;
                        if (this.m_centerPos.Y < this.m_siteCell.m_top)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount)]);
                            return;
                        }
                    }
                }
                else if (this.m_centerPos.Y >= this.m_siteCell.m_bottom - this.m_moveSpeed)
                {
                    if (this.m_siteCell.Row == (map.m_rowCount - 1))
                    {
                        return;
                    }
                    // Sliding down needs the cell below and the down-right cell free. Passing
                    // m_bottom hands the unit to the cell below.
                    if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)].m_tagObject == null && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) + 1].m_tagObject == null)
                    {
                        this.m_centerPos.Y += this.m_moveSpeed;
                        if (this.m_centerPos.Y > this.m_siteCell.m_bottom)
                        {
                            this.SetSiteCell(map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount)]);
                            return;
                        }
                    }
                }
                // Against a blocked right cell, the unit moves right no further than its own
                // centre.
                if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                    return;
                }
                this.m_centerPos.X += this.m_moveSpeed;
                return;
            }
            // The path right is open. Y is pulled one step back toward the centre only when the
            // right diagonal on its side is occupied.
            if (this.m_centerPos.Y < this.m_siteCell.m_centerPos.Y)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) + 1].m_tagObject != null)
                {
                    this.m_centerPos.Y += this.m_moveSpeed;
                    return;
                }
            }
            else if (this.m_centerPos.Y > this.m_siteCell.m_centerPos.Y && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) + 1].m_tagObject != null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                return;
            }
            // Moves right, and takes over the right cell once X goes past m_right.
            this.m_centerPos.X += this.m_moveSpeed;
            if (this.m_centerPos.X > this.m_siteCell.m_right)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1]);
            }
        }
        /// <summary>
        /// Rightward version of UpdateUp3: it moves and then clamps, and corrects Y only when it is
        /// at least one step off-centre toward an occupied right diagonal.
        /// </summary>
        private void UpdateRight3(GameData map)
        {
            // Moving and then clamping at the centre means an X already right of the centre in the
            // last column is pulled back onto it.
            if (this.m_siteCell.Column == (map.m_colCount - 1))
            {
                this.m_centerPos.X += this.m_moveSpeed;
                if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1].m_tagObject != null)
            {
                this.m_centerPos.X += this.m_moveSpeed;
                if (this.m_centerPos.X >= this.m_siteCell.m_centerPos.X)
                {
                    this.m_centerPos.X = this.m_siteCell.m_centerPos.X;
                }
                return;
            }
            if (this.m_centerPos.Y <= this.m_siteCell.m_centerPos.Y - this.m_moveSpeed)
            {
                if (map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row - 1) * map.m_colCount) + 1].m_tagObject != null)
                {
                    // Steps Y toward the centre and snaps it there once the remaining gap is below
                    // one step. For example, Y = 40 with speed 6 and a centre of 48 moves to 46
                    // and then snaps to 48.
                    this.m_centerPos.Y += this.m_moveSpeed;
                    if ((this.m_siteCell.m_centerPos.Y - this.m_centerPos.Y) < this.m_moveSpeed)
                    {
                        this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                    }
                    return;
                }
            }
            else if (this.m_centerPos.Y >= this.m_siteCell.m_centerPos.Y + this.m_moveSpeed
                && map.m_cells[this.m_siteCell.Column + ((this.m_siteCell.Row + 1) * map.m_colCount) + 1].m_tagObject != null)
            {
                this.m_centerPos.Y -= this.m_moveSpeed;
                if ((this.m_centerPos.Y - this.m_siteCell.m_centerPos.Y) < this.m_moveSpeed)
                {
                    this.m_centerPos.Y = this.m_siteCell.m_centerPos.Y;
                }
                return;
            }
            // Moves right, and takes over the right cell once X goes past m_right.
            this.m_centerPos.X += this.m_moveSpeed;
            if (this.m_centerPos.X > this.m_siteCell.m_right)
            {
                this.SetSiteCell(map.m_cells[this.m_siteCell.Column + (this.m_siteCell.Row * map.m_colCount) + 1]);
            }
        }
    }
}
