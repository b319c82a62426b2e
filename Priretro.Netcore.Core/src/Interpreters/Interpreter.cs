/*
 * Sends commands from the calling side to another runtime and returns the deserialized reply, and
 * on the called side turns received bytes into a command for the handler. Execute may first wrap
 * the command in a PluginWrapper command when plugins are registered for the runtime context. It
 * then serializes the command with the connection data and picks a transport by connection type:
 * WebSocket, HTTP/2, or otherwise Receiver or Transmitter. Debug tracing on both sides is
 * controlled by one flag that is read once.
 */
using Priretro.Netcore.Core.Handlers;
using Priretro.Netcore.Core.Http2Client;
using Priretro.Netcore.Core.PluginInjection;
using Priretro.Netcore.Core.Protocol;
using Priretro.Netcore.Core.WebSocketClient;
using Priretro.Netcore.Plugins.Registries;
using Priretro.Netcore.Utils;
using Priretro.Netcore.Utils.ConnectionData;
using Priretro.Netcore.Utils.Settings;

namespace Priretro.Netcore.Core.Interpreters;

public static class Interpreter
{
    /// <summary>
    /// Read once when the class is initialized, so changing the setting later does not switch
    /// tracing on or off.
    /// </summary>
    private static readonly bool _debugMode = GlobalSettingsStore.IsDebug();

    public static Command Execute(Guid runtimeContextId, Command command, IConnectionData connectionData)
    {
        if (PluginRegistry.ArePluginsRegistredForRuntime(runtimeContextId))
        {
            var payload = PluginPayloadBuilder.BuildPluginsPayload(runtimeContextId);
            // The original command becomes the last payload element, so the receiver gets the
            // plugin payload plus the untouched command.
            command = new Command(command.RuntimeName, CommandType.PluginWrapper,
                payload, command);
        }

        if (_debugMode)
        {
            Debug("Command sent from calling side: ", command.ToString());
        }

        var command_serialized = CommandSerializer.Serialize(command, connectionData);
        byte[] command_response_serialized;
        if (connectionData is WsConnectionData wsConnectionData)
        {
            command_response_serialized = WebSocketClient.WebSocketClient.SendMessage(wsConnectionData, command_serialized);
        }
        else
        {
            if (connectionData is Http2ConnectionData http2ConnectionData)
            {
                command_response_serialized = Http2Client.Http2Client.SendMessage(http2ConnectionData, command_serialized);
            }
            else
            {
                // Header metadata is attached only on this fallback path; WebSocket and HTTP/2
                // sends never wrap the command in a ContextMetadata command.
                if (connectionData.GetHeaders().Count > 0)
                {
                    var contextPayload = BuildContextMetadataPayload(command, connectionData);
                    command = new Command(command.RuntimeName,
                        CommandType.ContextMetadata,
                        contextPayload, command);
                    // Serialization must run again because the bytes from before the wrap would
                    // leave the headers out.
                    command_serialized = CommandSerializer.Serialize(command, connectionData);
                }

                // The Receiver path is used only when both conditions hold: a CNode runtime and an
                // in-memory connection. Every other combination goes to Transmitter.
                command_response_serialized =
                    command.RuntimeName == RuntimeName.CNode && connectionData is InMemoryConnectionData
                        ? Receiver.SendCommand(command_serialized)
                        : Transmitter.SendCommand(command_serialized);
            }
        }
        
        var command_response = CommandDeserializer.Deserialize(command_response_serialized);
        if (_debugMode)
        {
            Debug("Command received on calling side: ", command_response.ToString());
        }

        return command_response;
    }

    public static Command Process(byte[] byteArray)
    {
        var command = CommandDeserializer.Deserialize(byteArray);
        if (_debugMode)
        {
            Debug("Command received on called side: ", command.ToString());
        }

        var command_response = Handler.HandleCommand(command);
        if (_debugMode)
        {
            Debug("Response sent from called side: ", command_response.ToString());
        }

        return command_response;
    }

    private static bool IsPluginRequiredForCommand(CommandType commandType)
    {
        return commandType != CommandType.EvalWithResult && commandType != CommandType.Plugin &&
               commandType != CommandType.DebugSnapshot && commandType != CommandType.Eval &&
               commandType != CommandType.Value;
    }

    private static void Debug(string message, string details)
    {
        Console.WriteLine(message + ": " + details);
        // The send is not awaited. A fault is only written to the console and never reaches the
        // caller of Execute or Process.
        _ = MessageHelper.GetInstance().SendMessageToAppInsights(message, details).ContinueWith(t =>
        {
            if (t.Exception != null)
            {
                Console.WriteLine($"Exception thrown {t.Exception.Message}. Inner exception: {t.Exception.InnerException}");
            }
        }, TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Flattens the headers into alternating key and value entries, so {A: "1", B: "2"} becomes
    /// ["A", "1", "B", "2"] inside an Evaluate command. The caller adds the original command as a
    /// separate element.
    /// </summary>
    private static Command BuildContextMetadataPayload(Command command, IConnectionData connectionData)
    {
        var contextPayload = new List<object>();
        foreach (var header in connectionData.GetHeaders())
        {
            contextPayload.Add(header.Key);
            contextPayload.Add(header.Value);
        }

        return new Command(command.RuntimeName, CommandType.Evaluate, contextPayload.ToArray());
    }
}
