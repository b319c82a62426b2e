namespace Priretro.Netcore.Core.Manipulator;

/// <summary>
/// The manipulators that every reflected call runs through.
/// </summary>
public static class ManipulatorsStore
{
    public static List<IManipulator> Manipulators { get; } = new List<IManipulator> { new RefArgumentsManipulator() };
}
