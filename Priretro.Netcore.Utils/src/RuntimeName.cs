namespace Priretro.Netcore.Utils
{
    /// <summary>
    /// The runtimes a command can be meant for; CNode is this one.
    /// </summary>
    public enum RuntimeName : byte
    {
        CNode,
        Jvm,
        Python,
        Nodejs,
        Ruby,
        Perl
    }
}
