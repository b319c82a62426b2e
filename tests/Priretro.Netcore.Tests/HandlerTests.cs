/*
 * Drives the bridge end to end through Interpreter.Execute over the in-memory channel and checks
 * each response. The theories pair a command either with the value its Value response must carry
 * or with the exception type name its Exception response carries first. The facts cover
 * serialization round trips, reference lifetimes, type allow-lists, field and array writes, loaded
 * modules, ref and out holders, events and DTOs. Commands nest, so an inner command, such as a
 * GetType built by T, is resolved before the outer one uses its result.
 */
using System.Reflection.Emit;
using Priretro.Netcore.Core;
using Priretro.Netcore.Core.Handlers;
using Priretro.Netcore.Core.Interpreters;
using Priretro.Netcore.Core.Protocol;
using Priretro.Netcore.Utils.ConnectionData;

namespace Priretro.Netcore.Tests;

public class HandlerTests
{
    /// <summary>
    /// These are unsent commands reused as nested arguments, so each test that sends them resolves
    /// them anew; Friday names the DayOfWeek member whose value is 5.
    /// </summary>
    private static readonly Command Math = T("System.Math"), Task = T("System.Threading.Tasks.Task"), Friday = C(GetEnumItem, T("System.DayOfWeek"), "Friday");
    /// <summary>
    /// Grid is a 2 by 3 int array, which gives size 6 and rank 2; Abs picks the Math.Abs overload
    /// that takes an int.
    /// </summary>
    private static readonly Command Grid = C(InvokeStaticMethod, T("System.Array"), "CreateInstance", Int, 2, 3), Abs = C(GetStaticMethodAsDelegate, Math, "Abs", Int);
    /// <summary>
    /// Builder starts as a StringBuilder holding "ab", and each send of Probe constructs a new
    /// Probe.
    /// </summary>
    private static readonly Command Builder = C(CreateClassInstance, T("System.Text.StringBuilder"), "ab"), Probe = C(CreateClassInstance, ProbeType);

    /// <summary>
    /// Add with one argument gives 12 because b defaults to 10. Names with no argument gives
    /// "Int32!" through its default suffix. The inline Exception command yields an object whose
    /// Message is "boom". AsKwargs pairs names with values, so get_Item("b") gives 2. A mixed array
    /// of 1 and "a" becomes object[].
    /// </summary>
    public static TheoryData<Command, object> Values => new TheoryData<Command, object>
    {
        { C(InvokeStaticMethod, ProbeType, "Add", 2), 12 },
        { C(InvokeInstanceMethod, C(CommandType.Exception, "E", "boom"), "get_Message"), "boom" },
        { C(GetResultType, C(CreateClassInstance, T("System.Collections.Generic.List`1", Int))), typeof(List<int>).FullName! },
        { C(OptimizedRoute, C(SetStaticField, ProbeType, "Counter", 5), C(GetStaticField, ProbeType, "Counter")), 5 },
        { C(GetResultType, C(InvokeGenericStaticMethod, T("System.Array"), "Empty", Int)), "System.Int32[]" },
        { C(InvokeGenericMethod, Probe, "Names", Int), "Int32!" },
        { C(InvokeGenericMethod, Probe, "Pair", C(CommandType.Array, Int, T("System.String"))), "Int32String" },
        { C(CreateNull), null! },
        { C(Cast, Int, 1), 1 },
        { C(ConvertType, T("System.Int64"), "5"), 5L },
        { C(InvokeStaticMethod, T("System.Linq.Enumerable"), "Sum", C(CommandType.Array, 1, 2, 3)), 6 },
        { C(GetResultType, C(CommandType.Array, 1, "a")), "System.Object[]" },
        { C(ArrayGetSize, Grid), 6 },
        { C(ArrayGetRank, Grid), 2 },
        { C(GetEnumName, Friday), "Friday" },
        { C(GetEnumValue, Friday), 5 },
        { C(InvokeDelegate, Abs, -5), 5 },
        { C(InvokeDelegate, C(GetInstanceMethodAsDelegate, Builder, "ToString")), "ab" },
        { C(InvokeStaticMethod, ProbeType, "Apply", C(PassDelegate, T("System.Converter`2", Int, Int), Abs), -3), 3 },
        { C(GetAsyncOperationResult, C(InvokeGenericStaticMethod, Task, "FromResult", Int, 3)), 3 },
        { C(GetAsyncOperationResult, C(InvokeStaticMethod, Task, "Delay", 1)), 0 },
        { C(InvokeInstanceMethod, C(AsKwargs, "a", 1, "b", 2), "get_Item", "b"), 2 },
    };

    /// <summary>
    /// Each expected name is compared with the first payload item of the Exception response;
    /// calling Math with no method name is expected to fail on mismatched arguments.
    /// </summary>
    public static TheoryData<Command, string> Errors => new TheoryData<Command, string>
    {
        { C(InvokeStaticMethod, Math, "Nope"), "MissingMethodException" },
        { C(InvokeStaticMethod, Math), "RalvevexArgumentMismatchException" },
        { C(HeartBeat), "NotImplementedException" },
        { C(InvokeGlobalFunction), "NotImplementedException" },
        { C(GetInstanceField, Builder, "Nope"), "MissingFieldException" },
        { C(Cast, Int, "a"), "InvalidCastException" },
        { C(GetEnumItem, T("System.DayOfWeek"), "Nope"), "ArgumentException" },
    };

    [Theory]
    [MemberData(nameof(Values))]
    public void GivesTheValue(Command command, object expected) => Assert.Equal(expected, ValueOf(command));

    [Theory]
    [MemberData(nameof(Errors))]
    public void GivesTheException(Command command, string exceptionType) => Assert.Equal(exceptionType, Send(command).Payload[0]);

    [Fact]
    public void ValuesAndNestedCommandsRoundTripThroughReceiverOrTransmitter()
    {
        // Null and every type listed in TypesHandler, non-ASCII char and text included, must come
        // back unchanged, both from Receiver directly and through Interpreter.Process.
        foreach (var value in new object[] { null!, true, (byte)1, 'ż', -2, 3L, 4u, 5ul, 1.5f, 2.5, "zß" })
        {
            var bytes = CommandSerializer.Serialize(C(OptimizedRoute, C(Value, value)), new InMemoryConnectionData());
            Assert.Equal(value, CommandDeserializer.Deserialize(Receiver.SendCommand(bytes)).Payload[0]);
            Assert.Equal(value, Interpreter.Process(bytes).Payload[0]);
        }

        // The test expects a response to keep the runtime name of the command it answers, here
        // Python rather than CNode.
        Assert.Equal(RuntimeName.Python, Send(new Command(RuntimeName.Python, Value, 1)).RuntimeName);
    }

    [Fact]
    public void ReferencesResolveUntilDestructed()
    {
        // A Guid is not carried as a value, so NewGuid comes back as a reference whose first
        // payload item is its id, and Ref wraps that id in ResolveInstance.
        var guid = Send(C(InvokeStaticMethod, T("System.Guid"), "NewGuid"));
        // A Guid's default ToString form has 36 characters.
        Assert.Equal(36, ((string)ValueOf(C(InvokeInstanceMethod, Ref(guid), "ToString"))).Length);
        Assert.Equal(true, ValueOf(C(DestructReference, guid.Payload[0])));
        // Once destructed, the id no longer resolves, so the lookup fails with
        // KeyNotFoundException.
        Assert.Equal("KeyNotFoundException", Send(Ref(guid)).Payload[0]);
    }

    [Fact]
    public void OnlyEnabledTypesResolve()
    {
        // With a namespace and a type enabled, GetType refuses anything outside both: System.Guid
        // is refused, StringBuilder passes by namespace and Math by name.
        Send(C(EnableNamespace, "System.Text"));
        Send(C(EnableType, "System.Math"));
        var refused = Send(T("System.Guid")).CommandType;
        // OptimizedRoute runs its commands in order and answers with the last one's result, as the
        // Counter case in Values also shows.
        var allowed = Send(C(OptimizedRoute, T("System.Text.StringBuilder"), Math)).CommandType;
        // The lists are static, so they are cleared before asserting; otherwise later tests would
        // be refused.
        GetTypeHandler.EnabledNamespaces.Clear();
        GetTypeHandler.EnabledTypes.Clear();
        Assert.Equal((CommandType.Exception, ResolveInstance), (refused, allowed));
    }

    [Fact]
    public void InstanceFieldsAndArrayItemsAreWritten()
    {
        var probe = Ref(Send(Probe));
        Send(C(SetInstanceField, probe, "Field", 8));
        Assert.Equal(8, ValueOf(C(GetInstanceField, probe, "Field")));
        var array = Ref(Send(C(ArrayReference, C(CommandType.Array, 1, 2))));
        // Setting item 1 of [1, 2] to 9 gives [1, 9].
        Send(C(ArraySetItem, array, 1, 9));
        Assert.Equal(9, ValueOf(C(ArrayGetItem, array, 1)));
        Assert.Equal(new object[] { 1, 9 }, Send(C(RetrieveArray, array)).Payload);
        // RetrieveArray returns primitive items as values but gives a Probe item as a
        // ResolveInstance reference.
        Assert.Equal(ResolveInstance, ((Command)Send(C(RetrieveArray, C(CommandType.Array, Probe))).Payload[0]).CommandType);
    }

    [Fact]
    public void LoadedModulesGiveGlobalFieldsAndLibraries()
    {
        // Saves to a temp file an assembly whose module holds two bytes of global initialized
        // data, then loads it and finds the module by its file name.
        var assembly = new PersistedAssemblyBuilder(new AssemblyName("Globals"), typeof(object).Assembly);
        var module = assembly.DefineDynamicModule("globals");
        module.DefineInitializedData("Data", new byte[] { 1, 2 }, FieldAttributes.Public | FieldAttributes.Static);
        module.CreateGlobalFunctions();
        var path = Path.GetTempFileName();
        assembly.Save(path);
        var field = C(GetGlobalField, C(OptimizedRoute, C(Load, path), C(GetModule, Path.GetFileName(path))), "Data");
        // The expected type name reflects the two-byte size of the data.
        Assert.Equal("$ArrayType$2", ValueOf(C(GetResultType, field)));
        // GenerateLib on this library's own file is expected to list Command by its full name.
        Assert.Contains("Priretro.Netcore.Utils.Command", Send(C(GenerateLib, typeof(Command).Assembly.Location)).Payload);
    }

    [Fact]
    public void RefOutHoldersAndEventListeners()
    {
        // These are holders passed by reference: TryParse writes 42 into the out holder, and
        // Interlocked.Increment turns 21 into 22.
        var result = Ref(Send(C(CreateOut, Int)));
        var value = Ref(Send(C(CreateRef, 21)));
        Assert.Equal(true, ValueOf(C(InvokeStaticMethod, Int, "TryParse", "42", result)));
        Send(C(InvokeStaticMethod, T("System.Threading.Interlocked"), "Increment", value));
        Assert.Equal((42, 22), (ValueOf(C(GetRefValue, result)), ValueOf(C(GetRefValue, value))));
        var probe = Ref(Send(Probe));
        // Record is bound as an (object, int) delegate and added to Raised, so Raise(7) stores 7
        // in the static Counter.
        Send(C(AddEventListener, probe, "Raised", C(GetStaticMethodAsDelegate, ProbeType, "Record", T("System.Object"), Int)));
        Send(C(InvokeInstanceMethod, probe, "Raise", 7));
        Assert.Equal(7, Counter);
    }

    [Fact]
    public void DtosProjectCopyAndUpdate()
    {
        // Builds a Probe DTO with X = 3 and Name = "p"; projecting the projection again must give
        // the same text.
        var original = Ref(Send(C(AsDto, ProbeType, C(DtoProperty, "X", 3), C(DtoProperty, "Name", "p"))));
        var projected = Send(C(ProjectResultAsDto, original));
        Assert.Equal(projected.ToString(), Send(C(ProjectResultAsDto, projected)).ToString());
        // PassByValue makes an independent copy, so setting the copy's X to 9 leaves the original
        // at 3.
        var copy = Ref(Send(C(PassByValue, original)));
        Send(C(InvokeInstanceMethod, copy, "set_X", 9));
        Assert.Equal((3, 9), (ValueOf(C(InvokeInstanceMethod, original, "get_X")), ValueOf(C(InvokeInstanceMethod, copy, "get_X"))));
        // RegisterForUpdate makes the response carry an update command as its second payload item;
        // sending that command's payload as ValueForUpdate gives 1.
        var update = (Command)Send(C(InvokeStaticMethod, ProbeType, "Add", C(RegisterForUpdate, 1, "key"))).Payload[1];
        Assert.Equal(1, ValueOf(C(ValueForUpdate, update.Payload)));
        // After a failing call with a registered update, the test expects the next plain Value
        // response to carry only one payload item.
        Send(C(InvokeStaticMethod, Math, "Nope", C(RegisterForUpdate, 1, "key")));
        Assert.Single(Send(C(Value, 1)).Payload);
    }
}
