/*
 * Runs the networked lobby and match over one UDP socket. Each outgoing packet is a MessageFlag
 * header, holding a NetCmd and this machine's address, joined by DataParser to a serialized body
 * and handed to MessageSender as a broadcast, a unicast to one address, or a send to the room. The
 * host owns the authoritative Room: clients send joining, leaving, force and unit requests to the
 * host's address, and the host applies them and sends out the resulting room snapshot, which other
 * peers adopt. A null m_room means the local player is in the hall, and rooms are matched by
 * m_hostIp. Release stops the receiver and closes the socket.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Ixdaren.War.Scenes;

namespace Ixdaren.War.Net
{
    /// <summary>
    /// UDP操作帮助类
    /// </summary>
    public class UDPHelper//操作完成,或者终止，或者失败 都返回相应的消息
    {
        /// <summary>
        /// 消息发送器
        /// </summary>
        private MessageSender m_messageSender;
        /// <summary>
        /// 消息收集器
        /// </summary>
        private MessageReceiver m_messageReceiver;
        /// <summary>
        /// udp广播消息发送终端
        /// </summary>
        private IPEndPoint m_udpBroadcastEndPoint;
        /// <summary>
        /// udp消息发送终端
        /// </summary>
        private IPEndPoint m_udpEndPoint;
        /// <summary>
        /// udp socket
        /// </summary>
        private Socket m_udpSocket;
        /// <summary>
        /// udp网络通讯使用的ip
        /// </summary>
        private string m_udpIp;
        /// <summary>
        /// udp网络通讯使用的端口
        /// </summary>
        private int m_udpPort;
        /// <summary>
        /// 游戏大厅的界面控制者
        /// </summary>
        private IHallController m_hallController;
        /// <summary>
        /// 房间界面控制者
        /// </summary>
        private IRoomController m_roomController;
        /// <summary>
        /// 游戏界面控制者
        /// </summary>
        private IGameController m_gameController;
        /// <summary>
        /// 当前所在的房间
        /// </summary>
        private Room m_room;
        /// <summary>
        /// 我的信息
        /// </summary>
        private PlayerData m_me;
        /// <summary>
        /// 是否正在游戏状态
        /// </summary>
        public bool m_isGaming;
        /// <summary>
        /// 是否已经有玩家胜利或者失败了
        /// </summary>
        public bool m_isGameOver = false;
        /// <summary>
        /// 游戏逻辑服务器
        /// </summary>
        private GameHost m_gameHost;
        /// <summary>
        /// MultGameCreatingRoomScene stores this as a new room's m_hostIp, which IsHost later
        /// compares against m_me.m_playerIp.
        /// </summary>
        public string UDPIp
        {
            get
            {
                return m_udpIp;
            }
        }
        /// <summary>
        /// Every peer must use the same port, because messages to the host and to single players go
        /// to their address with this local port number.
        /// </summary>
        public int UDPPort
        {
            get
            {
                return m_udpPort;
            }
        }
        /// <summary>
        /// 当前房间对象
        /// </summary>
        public Room Room
        {
            get
            {
                return m_room;
            }
        }
        /// <summary>
        /// For the host, this is the same PlayerData object that CreateGame places in
        /// m_homeTeam[0], so seat changes made in place also reach it.
        /// </summary>
        public PlayerData Me
        {
            get
            {
                return m_me;
            }
        }
        public UDPHelper(IHallController hallController,  IRoomController roomController, IGameController gameController, int port)
        {
            m_hallController = hallController;
            m_roomController = roomController;
            m_gameController = gameController;
            string strHostName = Dns.GetHostName();
            IPHostEntry iphostentry = Dns.GetHostEntry(strHostName);
            UserDataManagment.LoadUserData();

            // LauchForm.CurrentIPAddress must equal the text of one of this machine's DNS
            // addresses; if none matches, currentIp stays null and the ToString call below throws.
            // With several matches the last one wins.
            IPAddress currentIp = null;
            foreach (IPAddress item in iphostentry.AddressList)
            {
                if (item.ToString() == LauchForm.CurrentIPAddress)//ipAddress
                {
                    currentIp = item;
                }
            }

            m_udpIp = currentIp.ToString();
            m_udpPort = port;

            m_me = new PlayerData();
            m_me.m_playerIp = m_udpIp;
            m_me.m_playerName = Environment.MachineName;

            // Broadcasts go to the same port this socket binds, so every peer hears them on the
            // port it also listens on.
            m_udpBroadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, port);
            m_udpEndPoint = new IPEndPoint(currentIp, m_udpPort);
            m_udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Linux delivers a broadcast only to a socket bound to the any-address.
            m_udpSocket.Bind(new IPEndPoint(IPAddress.Any, m_udpPort));
            // Without SO_BROADCAST the socket refuses sends to IPAddress.Broadcast, which
            // CreateGame, SearchGame and the host's join and leave replies use.
            m_udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            //socket设置广播选项
            m_messageSender = new MessageSender(m_udpSocket, m_udpPort);
            // The receiver is started last, once the socket that ReceiveDataByUDP reads from is
            // bound.
            m_messageReceiver = new MessageReceiver(this);
            m_messageReceiver.Start();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Stops the receiver before closing the socket it reads from; nothing here reopens the
            // socket afterwards.
            m_messageReceiver.Stop();
            m_udpSocket.Close();
        }
        /// <summary>
        /// 创建一个游戏,即作为房主发送创建游戏房间信息
        /// </summary>
        /// <param name="room"></param>
        public void CreateGame(Room room)
        {
            // The host always sits in home seat 0. OnGameCreated runs locally before the
            // broadcast, and because IsHost is true for this room it tells the hall controller the
            // creation finished instead of listing the room.
            m_room = room;
            m_room.m_homeTeam[0] = m_me;
            byte[] dataBody = DataParser.GetRoomData(room);
            MessageFlag mf = new MessageFlag(NetCmd.NC_GAMECREATE, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, dataBody);
            OnGameCreated(m_room);
            m_messageSender.SendData(data, m_udpBroadcastEndPoint);
        }
        /// <summary>
        /// 离开房间,作为退出房间客户端发送退出房间消息
        /// </summary>
        public void LeaveGame()
        {
            if (m_room == null)
                return;
            // The host's departure ends the room for everyone: it clears its own m_room through
            // OnGameDestoried, then broadcasts NC_GAMEDESTORY. A client only asks the host, and
            // its m_room stays set until the host's NC_PLAYERLEAVED names this player and
            // OnPlayerLeaved clears it.
            if (IsHost(m_room))//如果房主退出，就销毁房间
            {
                byte[] dataBody = DataParser.GetRoomData(m_room);
                MessageFlag mf = new MessageFlag(NetCmd.NC_GAMEDESTORY, m_udpIp);
                byte[] data = DataParser.ComponseData(mf, dataBody);
                OnGameDestoried(m_room);
                m_messageSender.SendData(data, m_udpBroadcastEndPoint);
            }
            else
            {
                byte[] angentData = DataParser.GetPlayerData(m_me);
                MessageFlag mf = new MessageFlag(NetCmd.NC_PLAYERLEAVING, m_udpIp);
                byte[] data = DataParser.ComponseData(mf, angentData);
                IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(m_room.m_hostIp), m_udpPort);
                m_messageSender.SendData(data, hostEndPoint);
            }
        }
        /// <summary>
        /// 加入一个游戏，作为加入游戏客户端发送加入游戏信息
        /// </summary>
        /// <param name="room">游戏房间</param>
        public void JoinGame(Room room)
        {
            // Only asks the host. m_room is set later, in OnPlayerJoined, when the host's
            // NC_PLAYERJOINED names this machine. If the host's room is full, AddPlayer fails
            // there and no answer comes back.
            byte[] dataBody = DataParser.GetPlayerData(m_me);
            MessageFlag mf = new MessageFlag(NetCmd.NC_PLAYERJOINING, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, dataBody);
            IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(room.m_hostIp), m_udpPort);
            m_messageSender.SendData(data, hostEndPoint);//发送加入到对方
        }
        /// <summary>
        /// 在房间界面发送消息
        /// </summary>
        /// <param name="text">发送的消息内容</param>
        public void SendTextInGame(string text)
        {
            if (m_room == null)
            {
                return;
            }
            byte[] playerData = DataParser.GetPlayerData(m_me);
            byte[] textData = DataParser.GetStringData(text);
            // The body is the sender's player data followed by the text. The text is copied at
            // offset ConstValue.PlayerDataLength, which lines up with the buffer size only while
            // GetPlayerData returns exactly that many bytes.
            byte[] data = new byte[playerData.Length + textData.Length];
            Array.Copy(playerData, 0, data, 0, playerData.Length);
            Array.Copy(textData, 0, data, ConstValue.PlayerDataLength, textData.Length);
            MessageFlag mf = new MessageFlag(NetCmd.NC_GAMETEXT, m_udpIp);
            byte[] sendData = DataParser.ComponseData(mf, data);
            m_messageSender.SendData(sendData,m_room);
        }

        /// <summary>
        /// 开始游戏,作为房主发送开始游戏信息，同时初始化并开始游戏逻辑服务器
        /// </summary>
        public void StartGame()
        {
            // Host only. m_isGaming is set before the local OnGameStart and the broadcast, so room
            // chat arriving from then on is dropped by OnReceiveGameText. The GameHost is created
            // with this room only after the start message has gone out.
            byte[] data = DataParser.GetRoomData(m_room);
            MessageFlag mf = new MessageFlag(NetCmd.NC_GAMESTART, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, data);
            m_isGaming = true;
            OnGameStart(m_room);
            m_messageSender.SendData(dataPackage, m_udpBroadcastEndPoint);
            m_gameHost = new GameHost(this, m_room);
            m_gameHost.Start();
        }
        /// <summary>
        /// 改变进攻防守方,发送改变进攻防守方信息
        /// </summary>
        /// <param name="targetForce">改变的目标方</param>
        /// <param name="currentForce">当前所属方</param>
        /// <param name="player">要改变进攻防守方的玩家</param>
        public void ChangeForce(int targetForce, int currentForce, PlayerData player)
        {
            // Body layout: byte 0 holds the target and current force packed by
            // DataParser.GetTwoIntData, followed by m_me's player data. The request goes only to
            // the host's address.
            byte[] dataBodyOne = DataParser.GetPlayerData(m_me);
            byte forceByte = DataParser.GetTwoIntData(targetForce, currentForce);

            byte[] dataBodyAll = new byte[dataBodyOne.Length + 1];
            dataBodyAll[0] = forceByte;
            Array.Copy(dataBodyOne, 0, dataBodyAll, 1, dataBodyOne.Length);

            MessageFlag mf = new MessageFlag(NetCmd.NC_CHANGEFORCEING, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, dataBodyAll);

            IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(m_room.m_hostIp), m_udpPort);//发送给房主
            m_messageSender.SendData(data, hostEndPoint);
        }
        /// <summary>
        /// 更换国家
        /// </summary>
        /// <param name="nextUnitNumber"></param>
        /// <param name="player"></param>
        public void ChangeUnit(int nextUnitNumber,PlayerData player)
        {
            byte[] dataBodyOne = DataParser.GetPlayerData(m_me);
            // Convert.ToByte throws OverflowException for a unit number outside 0 to 255. The byte
            // goes first, followed by m_me's player data, and the request goes only to the host.
            byte forceByte = Convert.ToByte(nextUnitNumber);

            byte[] dataBodyAll = new byte[dataBodyOne.Length + 1];
            dataBodyAll[0] = forceByte;
            Array.Copy(dataBodyOne, 0, dataBodyAll, 1, dataBodyOne.Length);

            MessageFlag mf = new MessageFlag(NetCmd.NC_CHANGEUNITING, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, dataBodyAll);

            IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(m_room.m_hostIp), m_udpPort);//发送给房主
            m_messageSender.SendData(data, hostEndPoint);

        }
        /// <summary>
        /// 玩家退出游戏
        /// </summary>
        public void ExitGame()
        {
            // The body is the first ConstValue.RoomDataLength bytes of the room data followed by
            // the first ConstValue.PlayerDataLength bytes of m_me's data, the same layout the host
            // uses for joined, leaved, force and unit replies.
            byte[] dataOne = DataParser.GetRoomData(m_room);
            byte[] dataTwo = DataParser.GetPlayerData(m_me);
            byte[] dataData = new byte[ConstValue.RoomDataLength + ConstValue.PlayerDataLength];
            Array.Copy(dataOne, 0, dataData, 0, ConstValue.RoomDataLength);
            Array.Copy(dataTwo, 0, dataData, ConstValue.RoomDataLength, ConstValue.PlayerDataLength);
            MessageFlag mf = new MessageFlag(NetCmd.NC_EXITGAME, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, dataData);
            // Sent before the local handling because OnPlayerExitGame sets m_room to null for the
            // exiting player.
            m_messageSender.SendData(dataPackage, m_room,m_me);
            OnPlayerExitGame(m_room, m_me);
        }
        /// <summary>
        /// 当收到房间聊天消息时调用
        /// </summary>
        public void OnReceiveGameText(PlayerData sender, string text)
        {
            // Chat is shown only on the room screen and is ignored once m_isGaming is set.
            if (m_isGaming)
            {
                return;
            }
            m_roomController.OnReceiveGameText(sender,text);
        }
        /// <summary>
        /// 用于广播自己的ip和端口
        /// </summary>
        public void SendEmptyDataToMySelf()
        {
            // Sends a one-byte NC_NONE packet to this machine's own address and port, not to the
            // broadcast address.
            byte[] tmp = { 1 };
            MessageFlag mf = new MessageFlag(NetCmd.NC_NONE, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, tmp);
            m_messageSender.SendData(data, m_udpEndPoint);

        }
        /// <summary>
        /// 发送游戏数据,游戏数据包括此刻的游戏状态，包括 主要的兵种的位置和状态(不发送地图建筑的状态)和运动，和两方现有的兵数
        /// </summary>
        /// <param name="gameData">游戏数据类</param>
        public void SendGameData(GameData gameData)
        {
            int realLength;
            // realLength, filled in by GetGameDataData2, is passed to ComponseData together with
            // the returned buffer.
            byte[] dataBodySend = DataParser.GetGameDataData2(gameData, out  realLength);
            MessageFlag mf = new MessageFlag(NetCmd.NC_GAMEDATA, m_udpIp);
            byte[] data = DataParser.ComponseData(mf, dataBodySend,realLength);
            m_messageSender.SendData(data, m_room);
        }
        /// <summary>
        /// 发送玩家动作
        /// </summary>
        /// <param name="action">玩家动作类</param>
        public void SendAction(ActionData action)
        {
            byte[] player = DataParser.GetPlayerData(m_me);
            // Fixed 69-byte body: byte 0 is the action type, and from offset 1 come
            // ConstValue.PlayerDataLength bytes of m_me's data, which must be at most 68 for the
            // copy to fit; any remaining bytes stay zero. It goes to the host, where
            // OnReceiveAction hands it to the GameHost.
            byte[] tmp = new byte[69];
            tmp[0] = Convert.ToByte(action.m_actionType);
            Array.Copy(player, 0, tmp, 1, ConstValue.PlayerDataLength);
            MessageFlag mf = new MessageFlag(NetCmd.NC_PLAYERACTION, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, tmp);
            IPEndPoint hostEndPoint = new IPEndPoint(IPAddress.Parse(m_room.m_hostIp), m_udpPort);
            m_messageSender.SendData(dataPackage, hostEndPoint);
        }
        /// <summary>
        /// 搜索游戏房间
        /// </summary>
        public void SearchGame()
        {
            // The one-byte body carries nothing. Each host still at the room stage answers in
            // OnSearchGame with a unicast NC_GAMECREATE.
            byte[] tmp = { 1 };
            MessageFlag mf = new MessageFlag(NetCmd.NC_SEARCHGAME, m_udpIp);
            byte[] data = DataParser.ComponseData(mf,tmp);
            m_messageSender.SendData(data, m_udpBroadcastEndPoint);
        }
        /// <summary>
        /// 我方基地被摧毁
        /// </summary>
        public void GameFailure(PlayerData player)
        {
            // Sent to the losing player's own address rather than to the room; OnGameFailure is
            // the handler that sets m_isGameOver on the receiving side.
            byte[] data = DataParser.GetPlayerData(player);
            MessageFlag mf = new MessageFlag(NetCmd.NC_FAILURE, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, data);
            IPEndPoint iep = new IPEndPoint(IPAddress.Parse(player.m_playerIp), m_udpPort);
            m_messageSender.SendData(dataPackage, iep);

        }
        /// <summary>
        /// 敌方基地被摧毁
        /// </summary>
        public void GameVictory(PlayerData player)
        {
            // Addressed to one player only, like GameFailure; OnGameVictory is the handler that
            // sets m_isGameOver on the receiving side.
            byte[] data = DataParser.GetPlayerData(player);
            MessageFlag mf = new MessageFlag(NetCmd.NC_VICTORY, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, data);
            IPEndPoint iep = new IPEndPoint(IPAddress.Parse(player.m_playerIp), m_udpPort);
            m_messageSender.SendData(dataPackage, iep);
        }
        /// <summary>
        /// 当收到游戏创建消息时调用
        /// </summary>
        /// <param name="room">房间</param>
        public void OnGameCreated(Room room)
        {
            // Three cases: the creator moves on to the room screen, a peer in the hall lists the
            // room, and a peer already inside a room ignores it. Replies from OnSearchGame use the
            // same NC_GAMECREATE command.
            if (IsHost(room))
            {
                m_hallController.OnCreateGameFinish(room);
                return;
            }
            if (m_room == null)
            {
                m_hallController.OnGameCreated(room);
                return;
            }
        }
        /// <summary>
        /// 当收到游戏销毁消息时调用
        /// </summary>
        /// <param name="room">被销毁游戏房间</param>
        public void OnGameDestoried(Room room)
        {
            // m_room is cleared before the controller is notified, so the local player counts as
            // being in the hall again from then on. The host gets OnDestoryGameFinish and a guest
            // gets OnGameDestoried.
            if (m_room != null && m_room.m_hostIp == room.m_hostIp)
            {
                m_room = null;
                if (IsHost(room))
                {
                    m_roomController.OnDestoryGameFinish(room);
                }
                else
                {
                    m_roomController.OnGameDestoried(room);
                }
                return;
            }
            // A peer in the hall drops the room from its list; one sitting in a different room
            // ignores it.
            if (m_room == null)
            {
                m_hallController.OnGameDestoried(room);
            }
        }
        /// <summary>
        /// 当收到玩家离开消息时调用
        /// </summary>
        /// <param name="leaver">离开的玩家</param>
        public void OnPlayerLeaving(PlayerData leaver)
        {
            // Host side, so m_room must be set. The host removes the leaver, broadcasts the
            // updated room with the leaver, then applies the same message to itself through
            // OnPlayerLeaved. Since the leaver is not the host, that keeps m_room and updates the
            // room screen.
            m_room.RemovePlayer(leaver);
            byte[] dataOne = DataParser.GetRoomData(m_room);
            byte[] dataTwo = DataParser.GetPlayerData(leaver);
            byte[] dataData = new byte[ConstValue.RoomDataLength + ConstValue.PlayerDataLength];
            Array.Copy(dataOne, 0, dataData, 0, ConstValue.RoomDataLength);
            Array.Copy(dataTwo, 0, dataData, ConstValue.RoomDataLength, ConstValue.PlayerDataLength);
            MessageFlag mf = new MessageFlag(NetCmd.NC_PLAYERLEAVED, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, dataData);
            m_messageSender.SendData(dataPackage, m_udpBroadcastEndPoint);
            OnPlayerLeaved(m_room, leaver);
        }
        /// <summary>
        /// 当收到玩家加入信息时调用
        /// </summary>
        /// <param name="joiner">要加入的玩家</param>
        public void OnPlayerJoining(PlayerData joiner)
        {
            // When every seat is taken, the request is dropped with no reply. On success the host
            // broadcasts room and joiner, then updates its own screen through OnPlayerJoined.
            if (m_room.AddPlayer(joiner) == true)
            {
                byte[] dataOne = DataParser.GetRoomData(m_room);
                byte[] dataTwo = DataParser.GetPlayerData(joiner);
                byte[] dataData = new byte[ConstValue.RoomDataLength + ConstValue.PlayerDataLength];
                Array.Copy(dataOne, 0, dataData, 0, ConstValue.RoomDataLength);
                Array.Copy(dataTwo, 0, dataData, ConstValue.RoomDataLength, ConstValue.PlayerDataLength);
                MessageFlag mf = new MessageFlag(NetCmd.NC_PLAYERJOINED, m_udpIp);
                byte[] dataPackage = DataParser.ComponseData(mf, dataData);
                m_messageSender.SendData(dataPackage, m_udpBroadcastEndPoint);
                OnPlayerJoined(m_room, joiner);
            }
        }
        /// <summary>
        /// 当玩家有离开消息时调用
        /// </summary>
        /// <param name="room">离开的房间</param>
        /// <param name="leaver">离开的玩家</param>
        public void OnPlayerLeaved(Room room, PlayerData leaver)
        {
            // For members of this room: if the leaver is this machine, it goes back to the hall;
            // otherwise it adopts the received room snapshot. Peers in the hall only reach
            // OnUpdateGame.
            if (m_room != null && m_room.m_hostIp == room.m_hostIp)
            {
                if (m_me.m_playerIp == leaver.m_playerIp)
                {
                    m_room = null;
                    m_hallController.OnLeaveGameFinish(room);
                    return;
                }
                m_room = room;
                m_roomController.OnPlayerLeaved(room, leaver);
                return;
            }
            if (m_room == null)
            {
                m_hallController.OnUpdateGame(room);
            }
        }
        /// <summary>
        /// 当有玩家加入时调用
        /// </summary>
        /// <param name="room">加入的房间</param>
        /// <param name="joiner">加入的玩家</param>
        public void OnPlayerJoined(Room room, PlayerData joiner)
        {
            // Members adopt the snapshot. In the hall, the host's reply naming this machine is
            // what completes JoinGame: m_room is set here and the hall controller switches to the
            // room screen.
            if (m_room != null && m_room.m_hostIp == room.m_hostIp)
            {
                m_room = room;
                m_roomController.OnPlayerJoined(room, joiner);
                return;
            }
            if (m_room == null)
            {
                if (m_me.m_playerIp == joiner.m_playerIp)
                {
                    m_room = room;
                    m_hallController.OnJoinGameFinish(room);
                    return;
                }
                m_hallController.OnUpdateGame(room);
            }
        }
        /// <summary>
        /// 有玩家更换进政防守方时调用
        /// </summary>
        /// <param name="targetForce">玩家欲加入的进攻防守方</param>
        /// <param name="currentForce">玩家当前所在的进攻防守方</param>
        /// <param name="player">要改变进攻防守方的玩家</param>
        public void OnPlayerChangeForceing(int targetForce, int currentForce, PlayerData player)
        {
            // Host side. Room.ChangeForce has already changed m_room in place, so a refused change
            // sends nothing, and a successful one sends the room and player to the room members.
            if (m_room.ChangeForce(targetForce, currentForce, player) == true)
            {
                byte[] dataOne = DataParser.GetRoomData(m_room);
                byte[] dataTwo = DataParser.GetPlayerData(player);
                byte[] dataData = new byte[ConstValue.RoomDataLength + ConstValue.PlayerDataLength];
                Array.Copy(dataOne, 0, dataData, 0, ConstValue.RoomDataLength);
                Array.Copy(dataTwo, 0, dataData, ConstValue.RoomDataLength, ConstValue.PlayerDataLength);
                MessageFlag mf = new MessageFlag(NetCmd.NC_CHANGEFORCED, m_udpIp);
                byte[] dataPackage = DataParser.ComponseData(mf, dataData);
                m_messageSender.SendData(dataPackage, m_room);
            }
        }
        /// <summary>
        /// 当有玩家进政防守方改变时调用
        /// </summary>
        /// <param name="room">改变的房间</param>
        /// <param name="player">已改变的玩家</param>
        public void OnPlayerChangeForced(Room room, PlayerData player)
        {
            // Guests adopt the host's snapshot. The host skips it, because its own Room was
            // already changed by ChangeForce.
            if (m_room != null && m_room.m_hostIp == room.m_hostIp )
            {
                if (m_room.m_hostIp !=m_me.m_playerIp)
                {
                    m_room = room;
                }
            }
        }
        /// <summary>
        /// 有玩家更换国家时调用
        /// </summary>
        /// <param name="unitNumber"></param>
        /// <param name="player"></param>
        public void OnPlayerChangeUniting(int unitNumber, PlayerData player)
        {
            //寻找这个玩家
            PlayerData p = null;
            // Host side. The player is looked up by address, home team first, and an address found
            // in no seat ends the method with no reply. The unit number is written into the seated
            // PlayerData itself, which is m_me when the host changes its own unit.
            for(int i = 0;i < m_room.m_homeTeam.Length;i++)
            {
                if( m_room.m_homeTeam[i] != null && m_room.m_homeTeam[i].m_playerIp == player.m_playerIp)
                {
                    p = m_room.m_homeTeam[i];
                    break;
                }
            }
            if( p == null)
            {
                for (int i = 0; i < m_room.m_enemyTeam.Length; i++)
                {
                    if (m_room.m_enemyTeam[i] != null && m_room.m_enemyTeam[i].m_playerIp == player.m_playerIp)
                    {
                        p = m_room.m_enemyTeam[i];
                        break;
                    }
                }
            }
            if( p== null)
            {
                return;
            }
            p.m_unitNumber = unitNumber;
     
            byte[] dataOne = DataParser.GetRoomData(m_room);
            byte[] dataTwo = DataParser.GetPlayerData(p);
            byte[] dataData = new byte[ConstValue.RoomDataLength + ConstValue.PlayerDataLength];
            Array.Copy(dataOne, 0, dataData, 0, ConstValue.RoomDataLength);
            Array.Copy(dataTwo, 0, dataData, ConstValue.RoomDataLength, ConstValue.PlayerDataLength);
            MessageFlag mf = new MessageFlag(NetCmd.NC_CHANGEUNITED, m_udpIp);
            byte[] dataPackage = DataParser.ComponseData(mf, dataData);
            m_messageSender.SendData(dataPackage, m_room);
        }
        public void OnPlayerChangeUnited(Room room, PlayerData player)
        {
            // Guests take the host's snapshot. The player whose address matches also copies the
            // new unit number into m_me, which adopting a snapshot does not update.
            if (m_room != null)
            {
                if (m_room.m_hostIp == room.m_hostIp && m_room.m_hostIp != m_me.m_playerIp)
                {
                    m_room = room;
                }
                if( m_me.m_playerIp == player.m_playerIp)
                {
                    m_me.m_unitNumber = player.m_unitNumber;
                }
            }
        }
        /// <summary>
        /// 当游戏开始时调用
        /// </summary>
        /// <param name="room">开始的房间</param>
        public void OnGameStart(Room room)
        {
            // In this machine's own room, the start resets m_isGameOver and opens the game; for
            // peers in the hall the room is removed from the list through OnGameDestoried.
            if (m_room != null && m_room.m_hostIp == room.m_hostIp)
            {

                m_isGameOver = false;
                m_roomController.OnGameStart(room);
                return;
            }
            if (m_room == null)
            {
                m_hallController.OnGameDestoried(room);
            }
        }
        /// <summary>
        /// 有玩家在游戏状态中退出时调用
        /// </summary>
        /// <param name="exiter">退出的玩家</param>
        public void OnPlayerExitGame(Room room,PlayerData exiter)
        {
            // When this machine exits, a host also stops its GameHost and clears m_isGaming, then
            // the game screen closes and m_room is dropped; both branches do this the same way.
            // Another player's exit differs: during play, a host exit ends the game here through
            // OnHostExit, but after a victory or defeat the host is removed like any other player.
            if (m_isGameOver)
            {
                if (exiter.m_playerIp == m_me.m_playerIp)
                {
                    if (exiter.m_playerIp == room.m_hostIp)
                    {
                        m_gameHost.Stop();
                        m_isGaming = false;
                    }
                    m_gameController.OnExit();
                    m_room = null;
                }
                else
                {
                    m_room.RemovePlayer(exiter);
                    m_gameController.OnPlayerExit(exiter);
                }
            }
            else
            {
                if (exiter.m_playerIp == m_me.m_playerIp)//退出游戏的是本机
                {
                    if (exiter.m_playerIp == room.m_hostIp)
                    {
                        m_gameHost.Stop();
                        m_isGaming = false;
                    }
                    m_gameController.OnExit();
                    m_room = null;
                }
                else//退出游戏的客户端
                {
                    if (exiter.m_playerIp == room.m_hostIp)//退出游戏的房主
                    {
                        m_gameController.OnHostExit(exiter);
                        m_room = null;
                    }
                    else
                    {
                        m_room.RemovePlayer(exiter);
                        m_gameController.OnPlayerExit(exiter);
                    }
                }
            }

        }
        /// <summary>
        /// 在游戏状态时收到游戏数据消息时调用
        /// </summary>
        /// <param name="data">游戏数据</param>
        public void OnReceiveGameData(byte[] data,int startIndex)
        {
            // Passes the received buffer and offset through unchanged.
            m_gameController.OnReceiveGameData(data, startIndex);
        }
        /// <summary>
        /// 在游戏状态时收到玩家动作消息时调用
        /// </summary>
        /// <param name="player">玩家</param>
        /// <param name="action">动作数据</param>
        public void OnReceiveAction(PlayerData player,ActionData action)
        {
            // m_gameHost exists only on the machine that ran StartGame, which is why SendAction
            // addresses the host.
            m_gameHost.OnReceiveAction(player,action);
        }
        /// <summary>
        /// 收到搜索游戏房间请求时响应
        /// </summary>
        /// <param name="targetIp"></param>
        public void OnSearchGame(string targetIp)
        {
            // Only a host whose room has not started answers, and only to the asking address, with
            // the same NC_GAMECREATE message that CreateGame broadcasts.
            if (m_room != null && m_room.m_hostIp == m_me.m_playerIp && !m_isGaming)
            {
                byte[] dataBody = DataParser.GetRoomData(m_room);
                MessageFlag mf = new MessageFlag(NetCmd.NC_GAMECREATE, m_udpIp);
                byte[] data = DataParser.ComponseData(mf, dataBody);
                IPEndPoint iep = new IPEndPoint(IPAddress.Parse(targetIp), m_udpPort);
                m_messageSender.SendData(data, iep);
                
            }
        }
        /// <summary>
        /// 游戏失利
        /// </summary>
        public void OnGameFailure(PlayerData player)
        {
            // Exits that follow are handled by the game-over branch of OnPlayerExitGame.
            m_isGameOver = true;
            m_gameController.OnFailure();
            
        }
        /// <summary>
        /// 游戏胜利
        /// </summary>
        public void OnGameVictory(PlayerData player)
        {
            m_isGameOver = true;
            m_gameController.OnVictory();
        }
        /// <summary>
        /// 消息收集线程中使用
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal int ReceiveDataByUDP(ref byte[] data)
        {
            // Blocks on the shared socket until a datagram arrives and returns the number of bytes
            // read into the caller's buffer.
            return m_udpSocket.Receive(data);
        }
        /// <summary>
        /// 判断是否是房主
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public bool IsHost(Room room)
        {
            // Hosting is decided purely by address: a room belongs to this machine when its
            // m_hostIp equals m_me.m_playerIp. A null room is never hosted.
            if (room == null)
            {
                return false;
            }
            if (room.m_hostIp == m_me.m_playerIp)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 判断是否是房主
        /// </summary>
        /// <returns></returns>
        public bool IsHost()
        {
            // Checks the current room, so it is false while in the hall.
            return IsHost(m_room);
        }
    }
}
