/*
 * Loads the game's resources into an 800×600 DirectDraw window and checks them. It checks the
 * surfaces, the background image, the unit table from the embedded Objects.xml and the starting
 * cells on both maps.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Ixdaren.War;
using Ixdaren.War.MetaData;
using Ixdaren.War.Net;
using Microsoft.DirectX.DirectDraw;
using Xunit;

namespace EggKillYou.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void LoadResourceFillsSurfacesAndUnitsAndMapsBuild()
        {
            Form form = new Form();
            Ddraw ddraw = new Ddraw();
            // The init is asserted before GetInstance and LoadResource, so a failed window setup
            // fails here rather than later as null surfaces.
            Assert.True(ddraw.InitDDrawWindow(form, 800, 600));
            ResourceManager res = ResourceManager.GetInstance(ddraw);
            res.LoadResource();

            Assert.NotNull(res.FireSurface);
            Assert.NotNull(res.BgSurface);
            // The background is the in-game background image, za.JPG.
            using (Bitmap bg = new Bitmap(typeof(ResourceManager).Assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.za.JPG")))
            {
                // Only the top-left pixel is compared; GameRunner.Get reads the surface's bitmap
                // by name from its m_bitmap field.
                Assert.Equal(bg.GetPixel(0, 0), GameRunner.Get<Bitmap>(res.BgSurface, "m_bitmap").GetPixel(0, 0));
            }
            Assert.NotNull(res.AddShitSurface);
            Assert.NotNull(res.AddPowerSurface);
            Assert.NotNull(res.AddSpeedSurface);
            foreach (FieldInfo field in typeof(ResourceManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType == typeof(Surface))
                {
                    // With field.Name as the message, a failure names the empty field, including
                    // any public Surface field not asserted above.
                    Assert.True(field.GetValue(res) != null, field.Name);
                }
            }

            XmlDocument xml = new XmlDocument();
            xml.Load(typeof(ResourceManager).Assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Objects.xml"));
            XmlNodeList nodes = xml.SelectNodes("./Objects/Units/Unit");
            Assert.Equal(13, nodes.Count);
            Assert.Equal(13, res.m_unitStructures.Length);
            // Index i in Objects.xml is compared with GetUnitStructure(i), so the loaded order
            // must follow the file's order.
            for (int i = 0; i < 13; i++)
            {
                UnitStructure unit = res.GetUnitStructure(i);
                Assert.Equal(nodes[i].Attributes["name"].Value, unit.m_unitName);
                Assert.Equal(int.Parse(nodes[i].Attributes["maxSpeed"].Value), unit.m_maxSpeed);
                Assert.Equal(int.Parse(nodes[i].Attributes["originalBombCount"].Value), unit.m_originalBombCount);
                Assert.True(unit.m_maxSpeed <= 15 && unit.m_maxBombCount <= 15 && unit.m_maxPower <= 15);
                // Directions run 1 to 4 inclusive, and each unit's own reset frames bound the
                // frame loops, so a reset frame of 0 checks nothing for that action.
                for (int direct = 1; direct <= 4; direct++)
                {
                    for (int frame = 0; frame < unit.m_standResetFrame; frame++)
                    {
                        Assert.NotNull(res.GetSurface(i, ActionType.Stand, direct, frame));
                    }
                    for (int frame = 0; frame < unit.m_moveResetFrame; frame++)
                    {
                        Assert.NotNull(res.GetSurface(i, ActionType.Move, direct, frame));
                    }
                }
            }

            for (int map = 0; map < 2; map++)
            {
                Room room = new Room();
                room.m_mapNumber = map;
                room.m_homeTeam[0] = new PlayerData { m_playerName = "a", m_unitNumber = 0 };
                room.m_enemyTeam[0] = new PlayerData { m_playerName = "b", m_unitNumber = 7 };
                GameData data = new GameData();
                data.InitializeForClient(room);
                // 225 cells is a 15×15 grid indexed row × 15 + column, so 96 is row 6, column 6
                // and 98 is row 6, column 8.
                Assert.Equal(225, data.m_cells.Length);
                Assert.Equal(2, data.m_playerUnitList.Count);
                Assert.Same(data.m_playerUnitList[0], data.m_cells[96].m_tagObject);
                Assert.Same(data.m_playerUnitList[1], data.m_cells[98].m_tagObject);
            }
            ddraw.ReleaseDDraw();
        }
    }
}
