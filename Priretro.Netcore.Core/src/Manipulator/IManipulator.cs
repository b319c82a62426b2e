namespace Priretro.Netcore.Core.Manipulator;

/// <summary>
/// Adjusts the arguments of a reflected call before and after it runs.
/// </summary>
public interface IManipulator
{
    void PreExecutionManipulation(object[] args, Type[] argsTypes, ParameterModifier modifier);
    void PostExecutionManipulation(object[] args);
}
