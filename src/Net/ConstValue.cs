namespace Ixdaren.War.Net
{
   class ConstValue
    {
       public const int MessageFlagLength = 33;

       public const int RoomDataLength = 640;

       /// <summary>
       /// 68 bytes: a 4-byte field followed by two 32-byte fields.
       /// </summary>
       public const int PlayerDataLength = 4 + 32 + 32;
    }
}
