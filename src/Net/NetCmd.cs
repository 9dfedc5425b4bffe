/*
 * Values for the command byte at the start of every message header, and MessageReceiver picks its
 * handler by them. Room and lobby commands use 1 to 13, in-game commands use 51 to 55, and 0
 * matches no handler.
 */
namespace Ixdaren.War.Net
{
    class NetCmd
    {
        public const byte NC_NONE = 0;
        public const byte NC_GAMECREATE = 1;
        public const byte NC_GAMEDESTORY = 2;
        public const byte NC_PLAYERJOINING = 3;
        public const byte NC_PLAYERJOINED = 4;
        public const byte NC_PLAYERLEAVING = 5;
        public const byte NC_PLAYERLEAVED = 6;
        public const byte NC_GAMESTART = 7;
        public const byte NC_SEARCHGAME = 8;
        public const byte NC_CHANGEFORCEING = 9;
        public const byte NC_CHANGEFORCED = 10;
        public const byte NC_GAMETEXT = 11;
        public const byte NC_CHANGEUNITING = 12;
        public const byte NC_CHANGEUNITED = 13;

        public const byte NC_EXITGAME = 51;
        public const byte NC_GAMEDATA = 52;
        public const byte NC_PLAYERACTION = 53;
        public const byte NC_FAILURE = 54;
        public const byte NC_VICTORY = 55;

        public NetCmd() { }
    }
}
