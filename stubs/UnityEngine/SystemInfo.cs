// Stand-in for UnityEngine.SystemInfo (device model set by StandIn.Host.DeviceModel), written from what src/ calls.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel => StandIn.Host.DeviceModel;
    }
}
