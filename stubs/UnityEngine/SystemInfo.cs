// Stand-in for Unity's SystemInfo: a fixed description of the stand-in device (an Android phone).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem => "Android OS 4.4.2 / API-19";

		public static string deviceModel => "Stand-in Android Phone";

		public static string deviceUniqueIdentifier => "00000000000000000000000000000001";

		public static DeviceType deviceType => DeviceType.Handheld;

		public static string graphicsDeviceName => "Stand-in GPU";

		public static int graphicsMemorySize => 256;

		public static string processorType => "ARMv7 VFPv3 NEON";

		public static int processorCount => 2;

		public static int systemMemorySize => 1024;
	}
}
