namespace Priretro.Netcore.Utils.Settings
{
    /// <summary>
    /// Settings read from the environment.
    /// </summary>
    public static class GlobalSettingsStore
    {
        public static bool IsDebug()
        {
            return Environment.GetEnvironmentVariable("PRIRETRO_DEBUG") == "true";
        }
    }
}
