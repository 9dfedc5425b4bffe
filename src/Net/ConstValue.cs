namespace Ixdaren.War.Net
{
   class ConstValue
    {
       public const int MessageFlagLength = 33;

       public const int RoomDataLength = 640;

       /// <summary>
       /// 68 bytes: name (32), ip (31), unit number (1), then wins and losses (2 each).
       /// </summary>
       public const int PlayerDataLength = 4 + 32 + 32;
    }
}
