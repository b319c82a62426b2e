/*
 * Unwraps StrongBox holders among the arguments so the call takes their values by reference, then
 * copies the changed arguments back into the holders.
 */
using System.Runtime.CompilerServices;

namespace Priretro.Netcore.Core.Manipulator;

/// <summary>
/// Passes the values of ref/out holders by reference and writes the results back into them.
/// </summary>
public class RefArgumentsManipulator : IManipulator
{
    /// <summary>
    /// Per thread, so PostExecutionManipulation must run on the thread that ran the matching
    /// PreExecutionManipulation.
    /// </summary>
    [ThreadStatic]
    private static IStrongBox?[]? _holders;

    public void PreExecutionManipulation(object[] args, Type[] argsTypes, ParameterModifier modifier)
    {
        _holders = args.Select(a => a as IStrongBox).ToArray();
        for (var i = 0; i < args.Length; i++)
        {
            if (_holders[i] != null)
            {
                // StrongBox<int> becomes int& in the types used to find the method.
                argsTypes[i] = args[i].GetType().GetGenericArguments()[0].MakeByRefType();
                args[i] = _holders[i]!.Value!;
            }
        }
    }

    public void PostExecutionManipulation(object[] args)
    {
        for (var i = 0; i < _holders!.Length; i++)
        {
            // Only holder positions are written back.
            _holders[i]?.Value = args[i];
        }
    }
}
