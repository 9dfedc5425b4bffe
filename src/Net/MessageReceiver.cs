/*
 * Runs a background loop that receives each datagram into a 2048-byte buffer, decodes its 33-byte
 * header and dispatches on the command byte to the matching UDPHelper callback. The payload after
 * the header is decoded with DataParser according to the command, as rooms, players, packed values
 * or game state. For room creation, room destruction and the joined and left notices, messages
 * whose header carries this machine's own IP are ignored. The other commands are passed on even
 * when this machine sent them. Stop clears the loop flag, wakes the blocking receive by sending an
 * empty datagram to itself, then waits for the loop to signal its exit.
 */
using System;
using System.Text;
using System.Threading;

namespace Ixdaren.War.Net
{
    /// <summary>
    /// 데이터 수신을 담당하는 클래스, 수신을 위한 스레드를 구동함.
    /// 발생된 이벤트는 UDPHelper로 전달됨
    /// </summary>
    class MessageReceiver
    {
        Thread m_receiveThread;
        EventWaitHandle m_hStopReceive;
        bool m_isReceiving;
        UDPHelper m_udpClient;

        public MessageReceiver(UDPHelper udpClient)
        {
            this.m_udpClient = udpClient;
        }

        public void Start()
        {
            m_isReceiving = true;
            m_hStopReceive = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_receiveThread = new Thread(new ThreadStart(Receiving));
            m_receiveThread.Start();
        }

        /// <summary>
        /// The flag must be cleared before the wake-up datagram is sent, otherwise the loop could
        /// go back to receiving and Stop would wait forever.
        /// </summary>
        public void Stop()
        {
            m_isReceiving = false;
            this.m_udpClient.SendEmptyDataToMySelf();
            m_hStopReceive.WaitOne();
        }

        //UDP로 데이터를 받아오는 루틴인데, 메시지 폼(데이터의 구성형식은
        //위를 참조)에 따라서 처리가 다르며 처리 내용은
        //명령어에 의해서 결정된다(cmd)
        //보통은 이벤트를 발생시켜서 처리한다. 이 이벤트는 UDPHelper에서 처리한다.
        bool NotMySelf(string ip)
        {
            // Compares the header IP with this machine's UDP IP string.
            if(m_udpClient.UDPIp == ip)
                return false;
            return true;
        }
        private void Receiving()
        {
            while (m_isReceiving)
            {
                byte[] data = new byte[2048];
                int dataLength=m_udpClient.ReceiveDataByUDP(ref data);

                #region 수신된 데이터 파싱
                //message flag(1+32)
                MessageFlag messageFlag = DataParser.GetMessageFlag(data, 0);
                // Command 0 (NC_NONE) matches no branch below, so such a message is dropped.
                byte cmd = messageFlag.m_cmd;

                #endregion

                #region 메시지 처리
                #region 게임데이터
                if (cmd == NetCmd.NC_GAMEDATA)
                {
                    // The last received byte must repeat the header command, as ComponseData
                    // appends it, and game state is only applied while a room is set. The state
                    // starts right after the header.
                    int p = data[dataLength - 1];
                    if (p == cmd && m_udpClient.Room != null)
                    {
                        m_udpClient.OnReceiveGameData(data, MessageFlag.DataLength);
                    }
                }
                #endregion

                #region 명령
                else if (cmd == NetCmd.NC_PLAYERACTION)
                {
                    // Layout: header, one action-type byte, then a 68-byte player slot.
                    int actionType = Convert.ToInt32(data[MessageFlag.DataLength]);
                    ActionData action = new ActionData(actionType);

                    PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + 1);

                    m_udpClient.OnReceiveAction(player, action);
                }
                #endregion

                #region 텍스트 데이터
                else if (cmd == NetCmd.NC_GAMETEXT)
                {
                    PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength);

                    // The text runs from after the player slot up to, but not including, the last
                    // received byte.
                    string gameText = DataParser.GetString(data, MessageFlag.DataLength + ConstValue.PlayerDataLength, dataLength - 1);

                    m_udpClient.OnReceiveGameText(player, gameText);

                }
                #endregion

                #region 패배
                else if (cmd == NetCmd.NC_FAILURE)
                {
                    PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength);

                    m_udpClient.OnGameFailure(player);
                }
                #endregion

                #region 승리
                else if (cmd == NetCmd.NC_VICTORY)
                {
                    PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength);

                    m_udpClient.OnGameVictory(player);
                }
                #endregion

                #region 떠나기
                else if (cmd == NetCmd.NC_EXITGAME)
                {
                    Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                    // Layout: header, room, then the leaving player right after the room data.
                    PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + ConstValue.RoomDataLength);

                    m_udpClient.OnPlayerExitGame(room,player);
                }
                #endregion

                #region 명령이 없는 데이터
                else
                {
                #region 게임 방 생성됨
                    if (cmd == NetCmd.NC_GAMECREATE)
                    {
                        if (NotMySelf(messageFlag.m_ip))
                        {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);

                       m_udpClient.OnGameCreated(room);
                        }
                    }
                #endregion

                #region 게임 방 파괴됨
                    else if (cmd == NetCmd.NC_GAMEDESTORY)
                    {
                        if (NotMySelf(messageFlag.m_ip))
                        {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);

                            m_udpClient.OnGameDestoried(room);
                        }
                    }
                #endregion

                #region 플레이어가 게임에 들어감(현재는 로컬에서 관리됨) 나도 돌려준다
                    else if (cmd == NetCmd.NC_PLAYERJOINING)
                    {
                            PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength);

                            m_udpClient.OnPlayerJoining(player);
                    }
                #endregion

                #region 플레이어가 게임에 들어옴 나는 빼고 다른 사람 모두에게 돌려준다.
                    else if (cmd == NetCmd.NC_PLAYERJOINED)
                    {
                        if (NotMySelf(messageFlag.m_ip))
                        {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                            PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + ConstValue.RoomDataLength);
                            m_udpClient.OnPlayerJoined(room,player);
                        }
                    }
                #endregion

                #region 플레이어가 게임에서 나감(현재는 로컬에서 관리됨) 나도 돌려준다.
                    else if (cmd == NetCmd.NC_PLAYERLEAVING)
                    {
                        PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength);
                       m_udpClient.OnPlayerLeaving(player);
                    }
                #endregion

                #region 플레이어가 게임에서 나감 나는 빼고 다른 사람 모두에게 돌려준다.
                    else if (cmd == NetCmd.NC_PLAYERLEAVED)
                    {
                        if (NotMySelf(messageFlag.m_ip))
                        {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                            PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + ConstValue.RoomDataLength);
                          m_udpClient.OnPlayerLeaved(room,player);
                        }
                    }
                #endregion

                #region 플레이어가 forcing 변경을 요청함(현재는 로컬에서 관리됨) 나도 돌려준다.
                    else if (cmd == NetCmd.NC_CHANGEFORCEING)
                    {
                        int targetForce;
                        int currentForce;

                        // The byte after the header packs the target force in the high nibble and
                        // the current force in the low nibble.
                        DataParser.GetTwoInt(data[MessageFlag.DataLength],out targetForce,out currentForce);

                        PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength+1);
                        m_udpClient.OnPlayerChangeForceing(targetForce, currentForce, player);
                    }
                #endregion

                #region 플레이어가 forcing 변경을 함
                    else if (cmd == NetCmd.NC_CHANGEFORCED)
                    {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                            PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + ConstValue.RoomDataLength);
                           m_udpClient.OnPlayerChangeForced(room, player);
                    }
                #endregion

                #region 플레이어가 uniting 변경을 요청함(현재는 로컬에서 관리됨) 나도 돌려준다.
                    else if (cmd == NetCmd.NC_CHANGEUNITING)
                    {
                        // The requested unit number is the single byte after the header, and the
                        // player slot follows it.
                        int unitNumber = Convert.ToInt32(data[MessageFlag.DataLength]);

                        PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + 1);
                       m_udpClient.OnPlayerChangeUniting(unitNumber, player);
                    }
                #endregion

                #region 플레이어가 uniting 변경을 함
                    else if (cmd == NetCmd.NC_CHANGEUNITED)
                    {
                            Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                            PlayerData player = DataParser.GetPlayer(data, MessageFlag.DataLength + ConstValue.RoomDataLength);
                           m_udpClient.OnPlayerChangeUnited(room, player);
                    }
                #endregion

                #region 게임이 시작됨
                    else if (cmd == NetCmd.NC_GAMESTART)
                    {

                        // The payload is only the room.
                        Room room = DataParser.GetRoom(data, MessageFlag.DataLength);
                       m_udpClient.OnGameStart(room);
                    }
                #endregion

                #region 게임이 검색됨
                    else if (cmd == NetCmd.NC_SEARCHGAME)
                    {
                       // A search carries no payload; only the sender IP from the header is passed
                       // on.
                       m_udpClient.OnSearchGame(messageFlag.m_ip);
                    }
                #endregion
                }
                #endregion

                #endregion
            }

           // Signals Stop, which waits on this handle after clearing the loop flag.
           m_hStopReceive.Set();
            

        }
    }
}
