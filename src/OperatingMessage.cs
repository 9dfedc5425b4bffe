/*
 * Input event kinds that scenes receive through TranseMessage, each with a point.
 */
namespace Ixdaren.War
{
    public enum OperatingMessage
    {
        None,
        MouseMove,
        LButtonDown,
        LButtonUp,
        LButtonDBClick,
        RButtonDown,
        KeyDown,
        KeyUp,
    }
}
