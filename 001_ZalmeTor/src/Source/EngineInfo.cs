/*
 * Shared static state holding the current screen index, monitor and level.
 */
namespace ZalmeTor.Source
{
    public static class EngineInfo
    {
        public static int CurrentScreen { get; set; }
        public static WindowsScreen CurrentMonitor;
        public static int CurrentLevel { get; set; }
       
    }
}
