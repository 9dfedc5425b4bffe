/*
 * Converts between the game's objects and the fixed-layout byte arrays carried in UDP datagrams.
 * Every message starts with a 33-byte header from GetMessageFlagData: a command byte plus the
 * sender IP, zero-padded. ComponseData appends the payload after the header and repeats the
 * command byte at the end. Rooms and players use fixed slots of NUL-padded UTF-8 text and single
 * bytes, and a player slot is 68 bytes, so a zero-filled slot decodes back to null. Per-tick game
 * state uses a denser layout of packed 4-bit pairs and 16-bit little-endian numbers, and the
 * reader takes grid size and player count from its own GameData, so both sides must agree on them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Net.Sockets;
using Ixdaren.War.Shit;
using Ixdaren.War.Maps;

namespace Ixdaren.War.Net
{
    class DataParser
    {
        /// <summary>
        /// All members are static, so instances are never needed.
        /// </summary>
        private DataParser() { }

        #region 메시지 플래그와 플레이어 정보가 결합된 데이터 조작
        /// <summary>
        /// Builds [33-byte header][content][cmd]. The trailing copy of the command byte lets the
        /// receiver check that the last received byte matches the header, as MessageReceiver does
        /// for NC_GAMEDATA. Example: 100 bytes of content give a 134-byte array with the command
        /// again at index 133.
        /// </summary>
        public static byte[] ComponseData(MessageFlag flag, byte[] content)
        {
            byte[] dataToSend = new byte[content.Length + MessageFlag.DataLength+1];
            byte[] flagData = GetMessageFlagData(flag);
            Array.Copy(flagData, 0, dataToSend, 0, MessageFlag.DataLength);
            Array.Copy(content, 0, dataToSend, MessageFlag.DataLength, content.Length);
            dataToSend[content.Length + MessageFlag.DataLength] = flag.m_cmd;

            return dataToSend;
        }
        /// <summary>
        /// Same layout, but copies only the first contentLength bytes, so a larger reusable buffer,
        /// such as the 2048-byte one returned by GetGameDataData2, can be sent with just its
        /// meaningful length.
        /// </summary>
        public static byte[] ComponseData(MessageFlag flag, byte[] content,int contentLength)
        {
            byte[] dataToSend = new byte[contentLength + MessageFlag.DataLength+1];
            byte[] flagData = GetMessageFlagData(flag);
            Array.Copy(flagData, 0, dataToSend, 0, MessageFlag.DataLength);
            Array.Copy(content, 0, dataToSend, MessageFlag.DataLength, contentLength);
            dataToSend[contentLength + MessageFlag.DataLength] = flag.m_cmd;

            return dataToSend;
        }

        /// <summary>
        /// Writes the command at byte 0 and the UTF-8 IP from byte 1; unused bytes stay zero, and
        /// Trim strips them on reading. The IP must encode to at most 32 bytes, otherwise CopyTo
        /// throws.
        /// </summary>
        public static byte[] GetMessageFlagData(MessageFlag flag)
        {
            byte[] flagData = new byte[MessageFlag.DataLength];
            flagData[0] = flag.m_cmd;
            byte[] ipData = Encoding.UTF8.GetBytes(flag.m_ip);
            ipData.CopyTo(flagData, 1);

            return flagData;
        }
        /// <summary>
        /// Reads the 33-byte header at startIndex; the IP text loses its NUL padding through Trim.
        /// </summary>
        public static MessageFlag GetMessageFlag(byte[] data, int startIndex)
        {
            MessageFlag flag = new MessageFlag();
            flag.m_cmd = data[startIndex];
            byte[] ip = new byte[32];
            Array.Copy(data, startIndex + 1, ip, 0, 32);
            flag.m_ip = Trim(Encoding.UTF8.GetString(ip));

            return flag;
        }
        #endregion

        #region 룸과 플레이어 정보들을 조작
        /// <summary>
        /// Decodes a room laid out, relative to startIndex, as host name 0-31, host IP 32-62, map
        /// number 63, room name 64-95, then 68-byte home-team player slots from 96 and enemy slots
        /// from 368 (96 + 4*68). Empty slots come back as null from GetPlayer.
        /// </summary>
        public static Room GetRoom(byte[] data, int startIndex)
        {
            Room room = new Room();
            //host name (32)
            byte[] hostName = new byte[32];
            Array.Copy(data, startIndex, hostName, 0, 32);

            //host ip (31)
            byte[] hostIp = new byte[31];
            Array.Copy(data, startIndex + 32, hostIp, 0, 31);

            //map number (1)
            room.m_mapNumber = Convert.ToInt32(data[startIndex + 63]);

            //room name (32)
            byte[] roomName = new byte[32];
            Array.Copy(data, startIndex + 64, roomName, 0, 32);

            room.m_hostName = Trim(Encoding.UTF8.GetString(hostName));
            room.m_hostIp = Trim(Encoding.UTF8.GetString(hostIp));
            room.m_roomName = Trim(Encoding.UTF8.GetString(roomName));

            //home team (4*68)
            for (int i = 0; i < room.m_homeTeam.Length; i++)
            {
                PlayerData player = DataParser.GetPlayer(data, startIndex + 96 + i * 68);
                room.m_homeTeam[i] = player;
            }

            //enemy team (4*68)
            for (int i = 0; i < room.m_enemyTeam.Length; i++)
            {
                PlayerData player = DataParser.GetPlayer(data, startIndex + 368 + i * 68);
                room.m_enemyTeam[i] = player;
            }

            return room;
        }

        /// <summary>
        /// Inverse of GetRoom, producing 640 bytes (96 + 2*4*68), a buffer sized for four players
        /// per team. Text must fit its 32- or 31-byte field, unused bytes stay zero, and a null
        /// player leaves its slot zeroed.
        /// </summary>
        public static byte[] GetRoomData(Room room)
        {
            byte[] roomData = new byte[96+4*68+4*68];

            //host name (32)
            byte[] hostName = Encoding.UTF8.GetBytes(room.m_hostName);
            hostName.CopyTo(roomData,0);

            //host ip (31)
            byte[] hostIp = Encoding.UTF8.GetBytes(room.m_hostIp);
            hostIp.CopyTo(roomData, 32);

            //map number (1)
            roomData[63] = Convert.ToByte(room.m_mapNumber);

            //room name (32)
            byte[] roomName = Encoding.UTF8.GetBytes(room.RoomName);
            roomName.CopyTo(roomData, 64);

            //home team (4*68)
            for (int i = 0; i < room.m_homeTeam.Length; i++)
            {
                byte[] playerData = DataParser.GetPlayerData(room.m_homeTeam[i]);
                playerData.CopyTo(roomData, 96 + i * 68);
            }

            //enemy team (4*68)
            for (int i = 0; i < room.m_enemyTeam.Length; i++)
            {
                byte[] playerData = DataParser.GetPlayerData(room.m_enemyTeam[i]);
                playerData.CopyTo(roomData, 96 + 4*68 + i * 68);
            }

            return roomData;
        }

        /// <summary>
        /// Reads a 68-byte player slot: name 0-31, IP 32-62, unit number 63, then wins and losses
        /// as two 16-bit little-endian values at 64-67 through GetPoint.
        /// </summary>
        public static PlayerData GetPlayer(byte[] data, int startIndex)
        {
            PlayerData player = new PlayerData();
            //playerName (32)
            byte[] playerName = new byte[32];
            Array.Copy(data, startIndex, playerName, 0, 32);

            //player ip (31)
            byte[] playerIp = new byte[31];
            Array.Copy(data, startIndex + 32, playerIp, 0, 31);

            //unit number (1)
            player.m_unitNumber = Convert.ToInt32(data[startIndex + 63]);

            player.m_playerName = Trim(Encoding.UTF8.GetString(playerName));
            player.m_playerIp = Trim(Encoding.UTF8.GetString(playerIp));
            
            Point win_lose = DataParser.GetPoint(data, startIndex + 64);
            player.m_winCount = win_lose.X;
            player.m_loseCount = win_lose.Y;

            // A slot whose name and IP are both empty after trimming stands for no player and
            // yields null; the all-zero slot GetPlayerData writes for null is such a slot.
            if (string.IsNullOrEmpty(player.m_playerIp) && string.IsNullOrEmpty(player.m_playerName))
                player = null;

            return player;
        }

        /// <summary>
        /// Writes a player into a zeroed buffer of ConstValue.PlayerDataLength bytes in the layout
        /// GetPlayer reads, and a null player leaves it all zeros. The unit number must be 0-255 or
        /// Convert.ToByte throws, and the win and loss counts keep only their low 16 bits.
        /// </summary>
        public static byte[] GetPlayerData(PlayerData player)
        {
            byte[] playerData = new byte[ConstValue.PlayerDataLength];
            if (player != null)
            {
                //playerName (32)
                byte[] playerName = Encoding.UTF8.GetBytes(player.m_playerName);
                playerName.CopyTo(playerData, 0);

                //playerIp (31)
                byte[] playerIp = Encoding.UTF8.GetBytes(player.m_playerIp);
                playerIp.CopyTo(playerData, 32);

                //unitNumber (1)
                playerData[63] = Convert.ToByte(player.m_unitNumber);

                Point win_lose = new Point(player.m_winCount, player.m_loseCount); 
                byte[] win_loseData = GetPointData(win_lose);
                Array.Copy(win_loseData, 0, playerData, 64, win_loseData.Length);
            }


            return playerData;
        }
        #endregion

        #region 데이터 파서 툴
        /// <summary>
        /// Encodes value as up to three bytes of decimal text: 42 becomes '4','2',0 and -7 becomes
        /// '-','7',0. Values outside -99..999 would need more than three characters, so they give
        /// three zero bytes instead.
        /// </summary>
        public static byte[] GetIntegerData(int value)
        {
            byte[] data = new byte[3];
            if (value > 999 || value < -99)
                return data;

            string text = value.ToString();
            byte[] textData = Encoding.UTF8.GetBytes(text);
            textData.CopyTo(data, 0);
            
            return data;
        }

        /// <summary>
        /// Reads three bytes of decimal text written by GetIntegerData. Three zero bytes, which is
        /// also how an out-of-range value was encoded, read as 0; the value 0 itself is stored as
        /// the text "0".
        /// </summary>
        public static int GetInteger(byte[] data, int startIndex)
        {
            byte[] textData = new byte[3];
            Array.Copy(data, startIndex, textData, 0, 3);
            string intText = Encoding.UTF8.GetString(textData);
            if (textData[0] == 0 && textData[1] == 0 && textData[2] == 0)
                return 0;

            int value = Convert.ToInt32(intText);

            return value;
        }
        #endregion

        /// <summary>
        /// Serializes the per-tick state into a 2048-byte scratch buffer and reports the used size
        /// through length. Layout: two bytes per cell, seven bytes per player unit, one count byte,
        /// eight bytes per occupied barrier slot, then a two-byte game tick.
        /// </summary>
        public static byte[] GetGameDataData2(GameData gameData,out int length)
        {
            // Size of the cell section. Example: a 15x15 grid gives 450 bytes, so player data
            // starts at 450.
            int offset = gameData.m_rowCount* gameData.m_colCount* 2;
            int playerCount = gameData.m_playerUnitList.Count;
            int offset2 = playerCount * 7;  //캐릭터정보는 7byte
            int unitCount = 0;
            int extraCount = 0;
            byte[] tempData = new byte[2048];

            #region 맵셀정보
            for (int i = 0; i < gameData.m_rowCount; i++)
            {
                for (int j = 0; j < gameData.m_colCount; j++)
                {
                    MapCell2 cell = gameData.m_cells[i * gameData.m_colCount + j];
                    // The first byte of a cell is its value, which must be 0-255 or Convert.ToByte
                    // throws. The second packs the dangerous flag in the high nibble and the
                    // add-effect in the low nibble, so the effect must be 0-15.
                    tempData[(i * gameData.m_colCount + j) * 2] = Convert.ToByte(cell.Value);
                    int isD = Convert.ToInt32(cell.m_isDangerous);
                    int value = cell.m_addEffect;
                    tempData[(i * gameData.m_colCount + j) * 2+1] = DataParser.GetTwoIntData(isD, value);
                }
            }
            #endregion

            #region 캐릭터정보
            for (int i = 0; i < playerCount; i++)
            {
                Unit player = gameData.m_playerUnitList[i];
                // Player bytes 0-3 hold the center position. Bytes 4-6 each pack two 4-bit values,
                // so index, speed, direction, action index, bomb count and bomb power must each be
                // 0-15 to survive GetGameData2.
                byte[] centerPosData = GetPointData(player.m_centerPos);
                Array.Copy(centerPosData, 0, tempData, offset + i * 7, centerPosData.Length);

                int playerIndex = player.m_playerIndex;
                int moveSpeed = player.m_moveSpeed;
                tempData[offset + i * 7 + 4] = DataParser.GetTwoIntData(playerIndex, moveSpeed);

                int currentDirect = player.m_currentDirect;
                int actionIndex = player.m_actionIndex;
                tempData[offset + i * 7 + 5] = DataParser.GetTwoIntData(currentDirect, actionIndex);

                int maxBmbCount = player.m_maxBmbCount;
                int bombPower = player.m_bombPower;
                tempData[offset + i * 7 + 6] = DataParser.GetTwoIntData(maxBmbCount, bombPower);

            }
            #endregion

            #region 장애물정보
            // Only occupied slots are written, compacted in slot order. Each record carries its
            // own slot index so the reader can put it back in the same m_barrierArray position.
            // Records start one byte past the count byte, hence the +1 in every offset.
            for (int i = 0; i < gameData.m_barrierArray.Length; i++)
            {
                Unit unit = gameData.m_barrierArray[i];
                if (unit != null)
                {
                    tempData[offset + offset2 + extraCount * 8+1] = Convert.ToByte(i);
                    int isDestory = Convert.ToInt32(unit.m_isDestory);
                    int actType = unit.m_actionType;
                    tempData[offset + offset2 + extraCount * 8 + 2] = DataParser.GetTwoIntData(isDestory, actType);
                    tempData[offset + offset2 + extraCount * 8 + 3] = Convert.ToByte(unit.m_unitNumber);

                    byte[] pos = DataParser.GetPointData(unit.m_centerPos);
                    Array.Copy(pos, 0, tempData, offset + offset2 + extraCount * 8 + 4, pos.Length);

                    int currntDirect = unit.m_currentDirect;
                    int actIndex = unit.m_actionIndex;
                    tempData[offset + offset2 + extraCount * 8 + 8] = DataParser.GetTwoIntData(currntDirect, actIndex);
                    extraCount++;
                }
            }
            #endregion
            // The count byte comes before the barrier records but is only known after the loop, so
            // it is filled in last.
            tempData[offset + offset2] = Convert.ToByte(extraCount);
            unitCount = extraCount * 8;

            // Example: a 15x15 grid, 8 players and 3 barriers give 450 + 56 + 24 + 1 = 531, so the
            // tick goes to bytes 531-532 and length ends at 533.
            length = offset + offset2  + unitCount +1;

            // The tick is stored as 16-bit little-endian; the starting value of 12000 fits.
            byte[] gt = GetIntData2(gameData.m_gameTick);
            Array.Copy(gt, 0, tempData, length, 2);

            length += 2;
            return tempData;
        }

        /// <summary>
        /// Applies a packet from GetGameDataData2 to an already loaded gameData in place and
        /// returns the same object. The offsets come from the receiver's own row, column and player
        /// counts, so they must match the sender's or every field after the cells is misread.
        /// </summary>
        public static GameData GetGameData2(ref GameData gameData, byte[] data, int startIndex)
        {
            int offset = gameData.m_rowCount * gameData.m_colCount * 2;
            int playerCount = gameData.m_playerUnitList.Count;
            int offset2 = playerCount * 7;  //캐릭터정보는 7byte
            // Number of barrier records, stored just after the player section.
            int extraUnitCount = Convert.ToInt32(data[startIndex+offset + offset2]);

            #region 맵셀정보
            for (int i = 0; i < gameData.m_rowCount; i++)
            {
                for (int j = 0; j < gameData.m_colCount; j++)
                {
                    int value = Convert.ToInt32(data[startIndex+(i*gameData.m_colCount+j)*2]);
                    int isD = 0;
                    int addEft=0;
                    // Unpacks the dangerous flag from the high nibble and the add-effect from the
                    // low nibble; any non-zero flag becomes true.
                    DataParser.GetTwoInt(data[startIndex + (i * gameData.m_colCount + j) * 2 + 1], out isD, out addEft);
                    gameData.m_cells[i * gameData.m_colCount + j].Value = value;
                    gameData.m_cells[i * gameData.m_colCount + j].m_isDangerous = Convert.ToBoolean(isD);
                    gameData.m_cells[i * gameData.m_colCount + j].m_addEffect = addEft;
                }
            }
            #endregion

            #region 캐릭터정보
            for (int i = 0; i < playerCount; i++)
            {
                Point curPos = GetPoint(data, startIndex + offset + i*7);
                int playerIndex=0;
                int moveSpeed=0;
                DataParser.GetTwoInt(data[startIndex + offset + i * 7 + 4],out playerIndex,out moveSpeed);

                int currentDirect = 0;
                int actionIndex = 0;
                DataParser.GetTwoInt(data[startIndex + offset + i * 7 + 5], out currentDirect, out actionIndex);

                int maxBmbCount=0;
                int bombPower=0;
                DataParser.GetTwoInt(data[startIndex + offset + i * 7 + 6], out maxBmbCount,out bombPower);

                // Players are matched by list position, not by the decoded index, so both sides
                // must hold their player units in the same order.
                gameData.m_playerUnitList[i].m_centerPos = curPos;
                gameData.m_playerUnitList[i].m_playerIndex = playerIndex;
                gameData.m_playerUnitList[i].m_moveSpeed = moveSpeed;
                gameData.m_playerUnitList[i].m_currentDirect = currentDirect;
                gameData.m_playerUnitList[i].m_actionIndex = actionIndex;
                gameData.m_playerUnitList[i].m_maxBmbCount = maxBmbCount;
                gameData.m_playerUnitList[i].m_bombPower = bombPower;
            }
            #endregion

            #region 장애물정보
            // Only listed slots change. A record flagged destroyed empties its slot, and any other
            // record updates the unit in that slot or creates one if the slot is empty.
            for (int i = 0; i < extraUnitCount; i++)
            {
                int unitIndex = Convert.ToInt32(data[startIndex + offset + offset2 + i * 8 +1]);
                int isD = 0;
                int actType=0;
                DataParser.GetTwoInt(data[startIndex + offset + offset2 + i * 8 + 2], out isD, out actType);
                bool isDestory = Convert.ToBoolean(isD);
                int unitNumber = Convert.ToInt32(data[startIndex + offset + offset2 + i * 8 + 3]);
                Point centerPos = GetPoint(data, startIndex + offset + offset2 + i * 8 + 4);

                int currentDirect = 0;
	            int actionIndex =0;
                DataParser.GetTwoInt(data[startIndex + offset + offset2 + i * 8 + 8],out currentDirect,out actionIndex);

                if (isDestory)
                {
                    gameData.RemoveBarrier(unitIndex);
                }
                else
                {
                    gameData.UpdateBarrier(unitIndex, unitNumber, centerPos, actType,currentDirect, actionIndex);
                }
            }
            #endregion
            // The tick follows the last barrier record, which sits past the count byte.
            int gt = GetInt2(data, startIndex + offset + offset2 + extraUnitCount*8+1);
            gameData.m_gameTick = gt;

            return gameData;

        }

        #region 데이터 파서 툴


        /// <summary>
        /// Removes leading and trailing NUL characters left by zero-padded fixed-width fields;
        /// other whitespace is kept.
        /// </summary>
        private static string Trim(string srcString)
        {
            return srcString.Trim(new char[] { (char)0 });
        }

        /// <summary>
        /// Packs v1 into the high nibble and v2 into the low nibble: (1, 3) gives 0x13 = 19. Both
        /// must be 0-15, because a larger v2 spills into v1's bits and v1 above 15 is cut off by
        /// the byte cast.
        /// </summary>
        public static byte GetTwoIntData(int v1,int v2)
        {
            return (byte)(v1 << 4 | v2);
        }
        /// <summary>
        /// Inverse of GetTwoIntData: 19 gives v1 = 1 and v2 = 3.
        /// </summary>
        public static void GetTwoInt(byte value, out int v1,out int v2)
        {
            v2 = value & 15;
            v1 = value >> 4;
        }

        public static byte[] GetStringData(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// dataLength is an exclusive end index, not a count, so the decoded span runs from
        /// startIndex up to dataLength - 1.
        /// </summary>
        public static string GetString(byte[] data, int startIndex,int dataLength)
        {
            return Encoding.UTF8.GetString(data, startIndex, dataLength - startIndex);
        }

        /// <summary>
        /// Low byte first, then bits 8-15; anything beyond 16 bits is dropped. Example: 12000 =
        /// 0x2EE0 becomes [0xE0, 0x2E].
        /// </summary>
        public static byte[] GetIntData2(int value)
        {
            byte[] one = new byte[2];
            one[0] = (byte)(value & 255);
            one[1] = (byte)(value >> 8);

            return one;
        }

        /// <summary>
        /// Reverse of GetIntData2. The result is always 0-65535, so negative values do not come
        /// back.
        /// </summary>
        public static int GetInt2(byte[] data, int startIndex)
        {
            return data[startIndex + 1] << 8 | data[startIndex];
        }

        /// <summary>
        /// Writes X and then Y, each as 16-bit little-endian in the same way as GetIntData2.
        /// </summary>
        public static byte[] GetPointData(System.Drawing.Point pt)
        {
            byte[] poi = new byte[4];
            poi[0] = (byte)(pt.X & 255);
            poi[1] = (byte)(pt.X >> 8);
            poi[2] = (byte)(pt.Y & 255);
            poi[3] = (byte)(pt.Y >> 8);

            return poi;
        }

        /// <summary>
        /// Coordinates read back as 0-65535, so a coordinate of -1 would come back as 65535.
        /// </summary>
        public static Point GetPoint(byte[] data, int startIndex)
        {
            Point sp = new Point();
            sp.X = data[startIndex + 1] << 8 | data[startIndex];
            sp.Y = data[startIndex + 3] << 8 | data[startIndex + 2];

            return sp;
        }
        #endregion

    }
}
