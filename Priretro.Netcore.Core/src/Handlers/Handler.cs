/*
 * Routes each incoming Command to the handler registered for its CommandType and turns the result
 * into a response Command. HandleCommand checks the command type against whether a receiving
 * plugin is registered, peels off a PluginWrapper layer and then a ContextMetadata layer, and
 * dispatches what remains through the static Handlers table. ParseResponse returns primitives and
 * null as values, passes Commands through, caches other objects as references, and appends one
 * ValueForUpdate command per pending invocation context. Any exception becomes a serialized
 * exception response, and the per-call registries are cleared after every call.
 */
using System.Collections.Concurrent;
using Priretro.Netcore.Core.Handlers.Abstracts;
using Priretro.Netcore.Core.ReferenceCaches;
using Priretro.Netcore.Plugins.ExecutionContexts;
using Priretro.Netcore.Plugins.Registries;
using Priretro.Netcore.Utils;
using Priretro.Netcore.Utils.Exceptions;

namespace Priretro.Netcore.Core.Handlers;

/// <summary>
/// Provides a central handler for processing various commands, reflection operations, and results within the Priretro system.
/// </summary>
public static class Handler
{
    /// <summary>
    /// Built once on first use and only read afterwards; a command type with no entry makes the
    /// indexer throw KeyNotFoundException, which HandleCommand catches and returns as an exception
    /// response.
    /// </summary>
    internal static Dictionary<CommandType, AbstractHandler> Handlers { get; } = CreateHandlers();

    /// <summary>
    /// Processes a given command and returns the appropriate response.
    /// </summary>
    /// <param name="command">The command to be processed.</param>
    /// <returns>A response command.</returns>
    public static Command HandleCommand(Command command)
    {
        try
        {
            // With no receiving plugin registered, a wrapped command has nowhere to go, so it is
            // rejected.
            if (!PluginRegistry.HasReceivingPlugin && command.CommandType == CommandType.PluginWrapper)
            {
                throw new InvalidOperationException("Received a PluginWrapper command, but no receiving plugin is registered.");
            }

            // Once a receiving plugin is registered every command must arrive wrapped, and Load is
            // the only type accepted unwrapped.
            if (PluginRegistry.HasReceivingPlugin && command.CommandType != CommandType.PluginWrapper && command.CommandType != CommandType.Load)
            {
                throw new InvalidOperationException("Receiving plugin is registered, but the command is not PluginWrapper.");
            }

            if (PluginRegistry.HasReceivingPlugin && command.CommandType == CommandType.PluginWrapper)
            {
                // The wrapper handler yields the inner command, which replaces the original for
                // the rest of the call, including the RuntimeName used for the response.
                command = (Command)Handlers[CommandType.PluginWrapper].Process(command);
            }

            // Checked after unwrapping, so a ContextMetadata command inside a PluginWrapper is
            // handled too; its handler runs only for its effect, and the real command is the
            // second payload item.
            if (command.CommandType == CommandType.ContextMetadata)
            {
                Handlers[CommandType.ContextMetadata].Process(command);
                command = (Command)command.Payload[1];
            }

            var response = Handlers[command.CommandType].HandleCommand(command);
            return ParseResponse(response, command.RuntimeName);
        }
        catch (Exception e)
        {
            // If the failure came after one of the reassignments above, command here is already
            // the inner command.
            return ResolveException(e, command);
        }
        finally
        {
            // Clearing in finally keeps result, plugin and update contexts from one call out of
            // the next, whether the call returned or threw.
            ExecutionResultContextRegistry.Clear();
            ReceivingPluginsExecutionContextRegistry.Clear();
            RegisterForUpdateHandler._invocationContexts.Value!.Clear();
        }
    }

    /// <summary>
    /// One handler instance per command type, shared by every call; a repeated key in this
    /// initializer would throw ArgumentException during class initialization.
    /// </summary>
    private static Dictionary<CommandType, AbstractHandler> CreateHandlers()
    {
        return new Dictionary<CommandType, AbstractHandler>
        {
            { CommandType.Value, new ValueHandler() },
            { CommandType.Load, new LoadLibraryHandler() },
            { CommandType.InvokeStaticMethod, new InvokeStaticMethodHandler() },
            { CommandType.GetStaticField, new GetStaticFieldHandler() },
            { CommandType.SetStaticField, new SetStaticFieldHandler() },
            { CommandType.CreateClassInstance, new CreateClassInstanceHandler() },
            { CommandType.GetType, new GetTypeHandler() },
            { CommandType.ResolveInstance, new ResolveInstanceHandler() },
            { CommandType.GetModule, new GetModuleHandler() },
            { CommandType.InvokeInstanceMethod, new InvokeInstanceMethodHandler() },
            { CommandType.Exception, new ExceptionHandler() },
            { CommandType.HeartBeat, new HeartBeatHandler() },
            { CommandType.Cast, new CastHandler() },
            { CommandType.GetInstanceField, new GetInstanceFieldHandler() },
            { CommandType.OptimizedRoute, new OptimizedRouteHandler() },
            { CommandType.GenerateLib, new GenerateLibHandler() },
            { CommandType.InvokeGlobalFunction, new InvokeGlobalFunctionHandler() },
            { CommandType.DestructReference, new DestructReferenceHandler() },
            { CommandType.ArrayReference, new ArrayReferenceHandler() },
            { CommandType.ArrayGetItem, new ArrayGetItemHandler() },
            { CommandType.ArrayGetSize, new ArrayGetSizeHandler() },
            { CommandType.ArrayGetRank, new ArrayGetRankHandler() },
            { CommandType.ArraySetItem, new ArraySetItemHandler() },
            { CommandType.Array, new ArrayHandler() },
            { CommandType.RetrieveArray, new RetrieveArrayHandler() },
            { CommandType.SetInstanceField, new SetInstanceFieldHandler() },
            { CommandType.InvokeGenericStaticMethod, new InvokeGenericStaticMethodHandler() },
            { CommandType.InvokeGenericMethod, new InvokeGenericMethodHandler() },
            { CommandType.GetEnumItem, new GetEnumItemHandler() },
            { CommandType.GetEnumName, new GetEnumNameHandler() },
            { CommandType.GetEnumValue, new GetEnumValueHandler() },
            { CommandType.CreateRef, new CreateRefHandler() },
            { CommandType.CreateOut, new CreateOutHandler() },
            { CommandType.GetRefValue, new GetRefValueHandler() },
            { CommandType.EnableNamespace, new EnableNamespaceHandler() },
            { CommandType.EnableType, new EnableTypeHandler() },
            { CommandType.CreateNull, new CreateNullHandler() },
            { CommandType.GetStaticMethodAsDelegate, new GetStaticMethodAsDelegateHandler() },
            { CommandType.GetInstanceMethodAsDelegate, new GetInstanceMethodAsDelegateHandler() },
            { CommandType.PassDelegate, new PassDelegateHandler() },
            { CommandType.InvokeDelegate, new InvokeDelegateHandler() },
            { CommandType.ConvertType, new ConvertTypeHandler() },
            { CommandType.AddEventListener, new AddEventListenerHandler() },
            { CommandType.PluginWrapper, new PluginWrapperHandler() },
            { CommandType.GetAsyncOperationResult, new GetAsyncOperationResultHandler() },
            { CommandType.AsKwargs, new AsKwargsHandler() },
            { CommandType.GetResultType, new GetResultTypeHandler() },
            { CommandType.GetGlobalField, new GetGlobalFieldHandler() },
            { CommandType.RegisterForUpdate, new RegisterForUpdateHandler() },
            { CommandType.ValueForUpdate, new ValueForUpdateHandler() },
            { CommandType.AsDto, new AsDtoHandler() },
            { CommandType.DtoProperty, new DtoPropertyHandler() },
            { CommandType.ProjectResultAsDto, new ProjectResultAsDtoHandler() },
            { CommandType.PassByValue, new PassByValueHandler() },
            { CommandType.ContextMetadata, new ContextMetadataHandler() }
        };
    }

    /// <summary>
    /// Only one level of InnerException is unwrapped: a method that throws under MethodInfo.Invoke
    /// surfaces as a TargetInvocationException, so the method's own exception is the one
    /// serialized.
    /// </summary>
    private static Command ResolveException(Exception ex, Command command)
    {
        if (ex.InnerException != null)
        {
            return ExceptionSerializer.SerializeException(ex.InnerException, command);
        }

        return ExceptionSerializer.SerializeException(ex, command);
    }

    /// <summary>
    /// Chooses the response shape from the handler result: an int or null becomes a plain response,
    /// a Command is returned unchanged, and any other object becomes a reference.
    /// </summary>
    private static Command ParseResponse(object response, RuntimeName runtime)
    {
        Command responseCmd;

        if (TypesHandler.IsPrimitiveTypeOrNull(response))
        {
            responseCmd = Command.CreateResponse(response, runtime);
        }
        else if (response is Command cmd)
        {
            responseCmd = cmd;
        }
        else
        {
            // The object stays in ReferencesCacheStore and only the id returned by CacheReference
            // goes back to the caller.
            responseCmd = Command.CreateReference(ReferencesCacheStore.Instance.CacheReference(response), runtime);
        }

        // Each pending context is cached like any other reference and appended to the response as
        // a ValueForUpdate command holding the key as a string and the cached id.
        var invocationContexts = RegisterForUpdateHandler._invocationContexts.Value;
        if (invocationContexts != null && !invocationContexts.IsEmpty)
        {
            var cache = ReferencesCacheStore.Instance;
            foreach (var context in invocationContexts)
            {
                var contextId = cache.CacheReference(context.Value);
                var updatedMetadataCmd = new Command(runtime, CommandType.ValueForUpdate, new object[] { context.Key.ToString(), contextId });
                responseCmd = responseCmd.AddArgToPayload(updatedMetadataCmd);
            }
            // Emptied here so the same contexts are not appended twice.
            invocationContexts.Clear();
        }

        return responseCmd;
    }

}
