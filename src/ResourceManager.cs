/*
 * Loads every image and unit definition the game draws from the assembly's embedded resources into
 * DirectDraw surfaces, and keeps them in one shared instance. GetInstance(Ddraw) must be called
 * first to create that instance with the drawing device. LoadResource then fills the surface
 * fields and the unit table. After that, drawing code reads surfaces through the properties, the
 * public fields, GetSurface and GetUnitStructure. Unit data comes from an embedded Objects.xml
 * whose Unit elements each name a set of numbered animation bitmaps, four directions per action.
 * Until LoadResource has run, or after it stops on an error, the fields it did not reach stay
 * null.
 */
using System;
using System.Drawing;
using System.Reflection;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Ixdaren.War.MetaData;
using System.Xml; //api가 들어잇는 네임스페이스


namespace Ixdaren.War
{
    /// <summary>
    /// ResourceManager에 대한 요약 설명입니다.
    /// </summary>
    internal class ResourceManager
    {
        #region 핸들
        /// <summary>
        /// 서피스
        /// </summary>
        private Surface m_fireSurface;
        /// <summary>
        /// 배경화면
        /// </summary>
        private Surface m_bgSurface;
        /// <summary>
        /// 똥 서피스
        /// </summary>
        private Surface m_shitSurface;
        /// <summary>
        /// 더 많은 똥
        /// </summary>
        private Surface m_addShitSurface;
        /// <summary>
        /// Power Add
        /// </summary>
        private Surface m_addPowerSurface;
        /// <summary>
        /// Add Speed
        /// </summary>
        private Surface m_addSpeedSurface;

        /// <summary>
        /// SpeedX2
        /// </summary>
        public Surface m_speedX2Surface;

        /// <summary>
        /// 다중 게임 홀 인터페이스
        /// </summary>
        public Surface m_multGameHallSurface;

        /// <summary>
        /// 게임 모드 선택한다.
        /// </summary>
        public Surface m_selectModeSurface;

        /// <summary>
        /// 방에 들어간 이미지 입니다.
        /// </summary>
        public Surface m_roomSurface;

        /// <summary>
        /// 텍스트 버튼
        /// </summary>
        public Surface m_textButtonSurface;
        /// <summary>
        /// 텍스트 버튼 안눌렀을 때
        /// </summary>
        public Surface m_textButtonUSurface;
        /// <summary>
        /// 게임시 이미지
        /// </summary>
        public Surface m_gameSurface;
        /// <summary>
        /// 버튼에 마우스가 올라갔을때 하이라이트 효과
        /// </summary>
        public Surface m_boxHLSurface;
        /// <summary>
        /// V 하이라이트
        /// </summary>
        public Surface m_boxBVHLSurface;
        /// <summary>
        /// 평행 하이라이트
        /// </summary>
        public Surface m_boxBHHLSurface;
        /// <summary>
        /// 승리
        /// </summary>
        public Surface m_victorySurface;
        /// <summary>
        /// 패배
        /// </summary>
        public Surface m_failureSurface; 
        /// <summary>
        /// 게임 종료
        /// </summary>
        public Surface m_gameoverSurface;
        /// <summary>
        /// 그림자 효과
        /// </summary>
        public Surface m_shadowSurface;
        /// <summary>
        /// 맵 미리보기
        /// </summary>
        public Surface m_mapPerviewSurface;
        /// <summary>
        /// 폭탄 갯수 차트
        /// </summary>
        public Surface m_bombChartSurface;
        /// <summary>
        /// 파워 갯수 차트
        /// </summary>
        public Surface m_powerChartSurface;
        /// <summary>
        /// spped 차트
        /// </summary>
        public Surface m_speedChartSurface;
        /// <summary>
        /// 유닛 특성치
        /// </summary>
        public UnitStructure[] m_unitStructures;
        /// <summary>
        /// ddraw 핸들
        /// </summary>
        private Ddraw m_ddraw;
        #endregion
        #region 속성
        /// <summary>
        /// Fire Surface
        /// </summary>
        public Surface FireSurface
        {
            // Like the other getters here, this returns null until LoadResource has assigned the
            // surface.
            get { return m_fireSurface; }
        }

        /// <summary>
        /// BgSurface
        /// </summary>
        public Surface BgSurface
        {
            get { return m_bgSurface; }
        }

        /// <summary>
        /// ShitSurface
        /// </summary>
        public Surface ShitSurface
        {
            get { return m_shitSurface; }
        }

        /// <summary>
        /// MoreShitSurface
        /// </summary>
        public Surface AddShitSurface
        {
            get { return m_addShitSurface; }
        }

        /// <summary>
        /// AddPowerSurface
        /// </summary>
        public Surface AddPowerSurface
        {
            get { return m_addPowerSurface; }
        }

        /// <summary>
        /// AddSpeedSurface
        /// </summary>
        public Surface AddSpeedSurface
        {
            get { return m_addSpeedSurface; }
        }
        #endregion
        #region 생성

        /// <summary>
        /// 생성자입니다.
        /// </summary>
        private ResourceManager(Ddraw ddraw)
        {
            // The stored Ddraw is what LoadResource uses to turn bitmaps into surfaces and to
            // reach the device, so it must be set before loading.
            m_ddraw = ddraw;
        }

        /// <summary>
        /// Single shared instance; it stays null until the first GetInstance(Ddraw) call.
        /// </summary>
        static ResourceManager m_res;

        /// <summary>
        /// ResourceManager의 인스턴스를 얻어옵니다.
        /// </summary>
        public static ResourceManager GetInstance(Ddraw ddraw)
        {
            // Only the first call creates the instance. Later calls return it and ignore their
            // ddraw argument, so the device passed first is the one used for all loading.
            if (m_res == null)
            {
                m_res = new ResourceManager(ddraw);
            }
            return m_res;
        }

        /// <summary>
        /// ResourceManager의 인스턴스를 얻어옵니다.
        /// </summary>
        public static ResourceManager GetInstance()
        {
            // Returns null if the overload taking a Ddraw has not been called yet.
            return m_res;
        }
        #endregion
        #region 메서드

        /// <summary>
        /// 리소스를 로드합니다.
        /// </summary>
        public void LoadResource()
        {
            // Every step sits in one try block whose catch discards the exception. A resource name
            // that is not embedded makes GetManifestResourceStream yield null and the Bitmap
            // constructor throw; a bad XML attribute or a failed surface also throws. Any of these
            // stops loading at that point with no error, leaving all later fields unassigned.
            try
            {
                //실행중인 객체의 매니페스트를 로드합니다.
                Assembly assembly = this.GetType().Assembly;

                //static surface 를 로드합니다.
                Bitmap bitmap = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.10.gif"));

                //불의 서피스를 로드합니다.
                Bitmap bitmapFire = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.fire.JPG"));


                //인게임 배경이미지를 로드합니다.
                Bitmap bitmapBg = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.za.JPG"));
                
                //더 많은 똥(플레이어의 cp를 늘려줌) 이미지를 로드합니다.
                Bitmap bitmapMoreShit = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.shit_add_1.bmp"));
                // Each item and interface image is turned into a surface through the Ddraw helper,
                // with Color.Black passed alongside the bitmap. The order of these blocks matters
                // only in that a failure in one skips all that follow.
                m_addShitSurface = m_ddraw.CraeteSurface(bitmapMoreShit, Color.Black);

                //폭탄 갯수 추가 이미지를 로드합니다.
                Bitmap bitmapPowerAdd = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.power_add_1.bmp"));
                m_addPowerSurface = m_ddraw.CraeteSurface(bitmapPowerAdd, Color.Black);

                //스피드 업 이미지를 로드합니다.
                Bitmap bitmapSpeedAdd = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.speed_add_1.bmp"));
                m_addSpeedSurface = m_ddraw.CraeteSurface(bitmapSpeedAdd, Color.Black);

                //SpeedX2 Item Image를 로드합니다.
                Bitmap bitmapSpeedX2Item = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.speed_x_2.bmp"));
                m_speedX2Surface = m_ddraw.CraeteSurface(bitmapSpeedX2Item, Color.Black);

                //다중 게임 홀 인터페이스를 로드합니다.
                Bitmap bitmapMultGameHall = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.MultGameHall.bmp"));
                m_multGameHallSurface = m_ddraw.CraeteSurface(bitmapMultGameHall, Color.Black);

                //게임모드 선택한다.
                Bitmap bitmapSelectMode = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.SelectMode.bmp"));
                m_selectModeSurface = m_ddraw.CraeteSurface(bitmapSelectMode, Color.Black);

                //방에 들어간 이미지입니다.
                Bitmap bitmapRoom = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Room.bmp"));
                m_roomSurface = m_ddraw.CraeteSurface(bitmapRoom, Color.Black);

                //텍스트 버튼 이미지입니다.
                Bitmap bitmapTextButton = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.TextButton.bmp"));
                m_textButtonSurface = m_ddraw.CraeteSurface(bitmapTextButton, Color.Black);

                //텍스트 버튼이 안눌려진 이미지 입니다.
                Bitmap bitmapTextButtonU = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.TextButton_U.bmp"));
                m_textButtonUSurface = m_ddraw.CraeteSurface(bitmapTextButtonU, Color.Black);

                //게임시 이미지 입니다.
                Bitmap bitmapGame = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Game.bmp"));
                m_gameSurface = m_ddraw.CraeteSurface(bitmapGame, Color.Black);

                //버튼에 마우스가 올라갔을때 하이라이트 효과입니다.
                Bitmap bitmapBoxHL = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Box.box_hightlight.bmp"));
                m_boxHLSurface = m_ddraw.CraeteSurface(bitmapBoxHL, Color.Black);

                //Box V 하이라이트 효과입니다.
                Bitmap bitmapBoxBVHL = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Box.box_borderV_hightlight.bmp"));
                m_boxBVHLSurface = m_ddraw.CraeteSurface(bitmapBoxBVHL, Color.Black);

                //Box H 히이라이트 효과입니다.
                Bitmap bitmapBoxBHHL = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Box.box_borderH_hightlight.bmp"));
                m_boxBHHLSurface = m_ddraw.CraeteSurface(bitmapBoxBHHL, Color.Black);

                //승리이미지입니다.
                Bitmap bitmapVictory = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.victory.bmp"));
                m_victorySurface = m_ddraw.CraeteSurface(bitmapVictory, Color.Black);

                //패배이미지입니다.
                Bitmap bitmapFailure = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.failure.bmp"));
                m_failureSurface = m_ddraw.CraeteSurface(bitmapFailure, Color.Black);

                //게임 종료 이미지 입니다.
                Bitmap bitmapGameover = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.gameover.bmp"));
                m_gameoverSurface = m_ddraw.CraeteSurface(bitmapGameover, Color.Black);

                //그림자 효과입니다.
                Bitmap bitmapShadow = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.shadow.bmp"));
                m_shadowSurface = m_ddraw.CraeteSurface(bitmapShadow, Color.Black);

                //맵 미리보기 이미지입니다.
                Bitmap bitmapMapPerview = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.map_preview.bmp"));
                m_mapPerviewSurface = m_ddraw.CraeteSurface(bitmapMapPerview, Color.Black);

                //Bomb Count Chart 입니다.
                Bitmap bitmapBombChart = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.BombCountChart.bmp"));
                m_bombChartSurface = m_ddraw.CraeteSurface(bitmapBombChart, Color.Black);

                //Power Count Chart 입니다.
                Bitmap bitmapPowerChart = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.PowerCountChart.bmp"));
                m_powerChartSurface = m_ddraw.CraeteSurface(bitmapPowerChart, Color.Black);

                //Speed Count Chart 입니다.
                Bitmap bitmapSpeedChart = new Bitmap(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.SpeedCountChart.bmp"));
                m_speedChartSurface = m_ddraw.CraeteSurface(bitmapSpeedChart, Color.Black);


                //리소스로 부터 로드한 이미지를 기준으로 DirectDraw Surface 를 만든다.
                SurfaceDescription description = new SurfaceDescription();
                // The 10.gif bitmap is never turned into a surface itself; only its height and
                // width are used, to size both the fire surface and the background surface below.
                description.Height = bitmap.Height;
                description.Width = bitmap.Width;

                // Built directly with the device instead of through the Ddraw helper, so no
                // Color.Black argument is given for this surface.
                m_fireSurface = new Surface(bitmapFire, description, m_ddraw.Device);

                // A fresh description is made for the background rather than reusing the one
                // handed to the fire surface; it again takes the 10.gif size, not the size of
                // za.JPG.
                description = new SurfaceDescription();
                description.Height = bitmap.Height;
                description.Width = bitmap.Width;
                
                // The background surface is built from the za.JPG bitmap loaded above.
                m_bgSurface = new Surface(bitmapBg, description, m_ddraw.Device);

                XmlDocument xmlObjectDoc = new XmlDocument();
                // Unit definitions come from the embedded Objects.xml; a load or parse error here
                // ends LoadResource through the catch, leaving m_unitStructures null.
                xmlObjectDoc.Load(assembly.GetManifestResourceStream("Ixdaren.War.Shit.Resources.Objects.xml"));

                //유닛의 개수입니다.
                XmlNodeList unitNodes = xmlObjectDoc.SelectNodes("./Objects/Units/Unit");
                // The unit table is sized from the number of Unit elements under Objects/Units.
                // With none, it is an empty array and the loop body never runs.
                int unitCount = unitNodes.Count;

                m_unitStructures = new UnitStructure[unitCount];
                for (int i = 0; i < unitCount; i++)
                {
                    // Each unit lands at its position in XML order, so GetSurface and
                    // GetUnitStructure look units up by that position. The number attribute is
                    // only stored in the structure and is not used as the index.
                    XmlNode unitNode = unitNodes[i];

                    // Every attribute read here is required. A missing one makes Attributes[...]
                    // null and the .Value access throws, and a non-numeric value makes
                    // Convert.ToInt32 throw; either ends the whole load through the catch below.
                    int number = Convert.ToInt32(unitNode.Attributes["number"].Value);
                    string name = unitNode.Attributes["name"].Value;
                    int moveResetFrame = Convert.ToInt32(unitNode.Attributes["moveResetFrame"].Value);
                    int moveFrameWidth = Convert.ToInt32(unitNode.Attributes["moveFrameWidth"].Value);
                    int moveFrameHeight = Convert.ToInt32(unitNode.Attributes["moveFrameHeight"].Value);
                    string moveSrcTag = unitNode.Attributes["moveSrcTag"].Value;
                    int standResetFrame = Convert.ToInt32(unitNode.Attributes["standResetFrame"].Value);
                    int standFrameWidth = Convert.ToInt32(unitNode.Attributes["standFrameWidth"].Value);
                    int standFrameHeight = Convert.ToInt32(unitNode.Attributes["standFrameHeight"].Value);
                    string standSrcTag = unitNode.Attributes["standSrcTag"].Value;
                    // The frame counts are stored but not used in this method; the surface arrays
                    // below are sized by the reset-frame values instead.
                    int moveFrameCount = Convert.ToInt32(unitNode.Attributes["moveFrameCount"].Value);
                    int standFrameCount = Convert.ToInt32(unitNode.Attributes["standFrameCount"].Value);
                    int originalBombCount = Convert.ToInt32(unitNode.Attributes["originalBombCount"].Value);
                    int maxBombCount = Convert.ToInt32(unitNode.Attributes["maxBombCount"].Value);
                    int originalPower = Convert.ToInt32(unitNode.Attributes["originalPower"].Value);
                    int maxPower = Convert.ToInt32(unitNode.Attributes["maxPower"].Value);
                    int originalSpeed = Convert.ToInt32(unitNode.Attributes["originalSpeed"].Value);
                    int maxSpeed = Convert.ToInt32(unitNode.Attributes["maxSpeed"].Value);
                    int standToLeft = Convert.ToInt32(unitNode.Attributes["standToLeft"].Value);
                    int standToTop = Convert.ToInt32(unitNode.Attributes["standToTop"].Value);
                    int moveToLeft = Convert.ToInt32(unitNode.Attributes["moveToLeft"].Value);
                    int moveToTop = Convert.ToInt32(unitNode.Attributes["moveToTop"].Value);

                    UnitStructure unit = new UnitStructure();

                    unit.m_unitName = name;
                    unit.m_unitNumber = number;
                    unit.m_moveResetFrame = moveResetFrame;
                    unit.m_moveFrameWidth = moveFrameWidth;
                    unit.m_moveFrameHeight = moveFrameHeight;
                    unit.m_standResetFrame = standResetFrame;
                    unit.m_standFrameWidth = standFrameWidth;
                    unit.m_standFrameHeight = standFrameHeight;
                    unit.m_moveFrameCount = moveFrameCount;
                    unit.m_standFrameCount = standFrameCount;
                    unit.m_originalBombCount = originalBombCount;
                    unit.m_maxBombCount = maxBombCount;
                    unit.m_originalPower = originalPower;
                    unit.m_maxPower = maxPower;
                    unit.m_originalSpeed = originalSpeed;
                    unit.m_maxSpeed = maxSpeed;
                    unit.m_standToLeft = standToLeft;
                    unit.m_standToTop = standToTop;
                    unit.m_moveToLeft = moveToLeft;
                    unit.m_moveToTop = moveToTop;
                    // Move frames are held in one flat array of four blocks, one per direction,
                    // each moveResetFrame long. For example, with moveResetFrame 3, direction
                    // block 2 occupies indexes 6 to 8.
                    unit.m_moveSurfaces = new Surface[moveResetFrame * 4];

                    #region 서피스 로드

                    // what runs from 0 to 3 and picks the direction block. The resource name uses
                    // 4 + what, so the four directions read files numbered 4 to 7.
                    for (int what = 0; what < 4; what++)
                    {
                        for (int j = 0; j < moveResetFrame; j++)
                        {
                            //방향에 맞는 프레임 로드
                            string path = String.Concat("Ixdaren.War.Shit.Resources.", moveSrcTag, 4 + what, "00", j.ToString(), ".bmp");

                            // The name is the prefix, the tag, 4 + what, the text 00 and the frame
                            // index. For a tag T, what 1 and j 2, this gives
                            // Ixdaren.War.Shit.Resources.T5002.bmp. From j 10 upward the index
                            // adds two digits, for example T40010.bmp.
                            Bitmap bitmapMove = new Bitmap(assembly.GetManifestResourceStream(path));
                            // what * moveResetFrame + j is the same flat index that GetSurface
                            // rebuilds from (currentDirect - 1) and actionIndex.
                            unit.m_moveSurfaces[what * moveResetFrame + j] = m_ddraw.CraeteSurface(bitmapMove, Color.Black);
                        }
                    }
                    // Stand frames use the same four-block layout, sized by standResetFrame
                    // instead.
                    unit.m_standSurfaces = new Surface[standResetFrame * 4];

                    for (int what = 0; what < 4; what++)
                    {
                        for (int j = 0; j < standResetFrame; j++)
                        {
                            //방향에 맞는 프레임 로드
                            string path = String.Concat("Ixdaren.War.Shit.Resources.", standSrcTag, 4 + what, "00", j.ToString(), ".bmp");

                            // Same naming rule as the move frames, but built from standSrcTag.
                            Bitmap bitmapMove = new Bitmap(assembly.GetManifestResourceStream(path));

                            // Stored at what * standResetFrame + j, matching the stand branch of
                            // GetSurface.
                            unit.m_standSurfaces[what * standResetFrame + j] = m_ddraw.CraeteSurface(bitmapMove, Color.Black);
                        }
                    }
                    #endregion

                    // The unit is stored only after all its surfaces have loaded. If any frame
                    // fails, this slot stays unfilled and the remaining units are not loaded.
                    m_unitStructures[i] = unit;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns one animation frame for a unit. currentDirect is expected to run from 1 to 4 and
        /// chooses the direction block; actionIndex chooses the frame inside it. An actionIndex at
        /// or above the reset-frame count reads a frame of the next direction, or runs past the
        /// array end at direction 4.
        /// </summary>
        public Surface GetSurface(int unitNumber, int actionType, int currentDirect, int actionIndex)
        {
            
            // Example: with standResetFrame 3, a Stand request for direction 2 and index 1 reads
            // m_standSurfaces[(2 - 1) * 3 + 1], which is index 4.
            if(actionType == ActionType.Stand)
            {
                // unitNumber is the unit's position in Objects.xml order; a value outside the
                // loaded table throws IndexOutOfRangeException.
                UnitStructure structure = m_unitStructures[unitNumber];
                return structure.m_standSurfaces[(currentDirect - 1) * structure.m_standResetFrame + actionIndex];
            }
            else if(actionType == ActionType.Move)
            {
                UnitStructure structure = m_unitStructures[unitNumber];
                // Same arithmetic as the stand branch, but with moveResetFrame. With
                // moveResetFrame 4, direction 3 and index 2 give (3 - 1) * 4 + 2, which is index
                // 10.
                return structure.m_moveSurfaces[(currentDirect - 1) * structure.m_moveResetFrame + actionIndex];
            }

            // Action types other than Stand and Move get null, so callers must handle a missing
            // surface.
            return null;
        }

        public UnitStructure GetUnitStructure(int unitNumber)
        {
            // Indexes the table by XML order, as GetSurface does. Before LoadResource has built
            // the table, it is null and this throws.
            return m_unitStructures[unitNumber];
        }

        #endregion
    }
}
