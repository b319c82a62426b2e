/*
 * Sends debug traces to Application Insights through one shared instance. The connection string is
 * read once, when that instance is created. If it is empty or missing, every call does nothing;
 * otherwise the telemetry client is built on first use and each trace is flushed at once.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;

namespace Priretro.Netcore.Utils
{
    /// <summary>
    /// Passes debug messages to Application Insights when its connection string is set.
    /// </summary>
    public class MessageHelper
    {
        private static readonly MessageHelper _instance = new MessageHelper();
        private readonly string? _connectionString = Environment.GetEnvironmentVariable("APPLICATIONINSIGHTS_CONNECTION_STRING");
        private TelemetryClient? _client;

        public static MessageHelper GetInstance() => _instance;

        public Task SendMessageToAppInsights(string message, string details)
        {
            if (string.IsNullOrEmpty(_connectionString))
            {
                return Task.CompletedTask;
            }

            _client ??= new TelemetryClient(new TelemetryConfiguration { ConnectionString = _connectionString });
            // The message and details are joined with no separator.
            _client.TrackTrace(message + details);
            return _client.FlushAsync(default);
        }
    }
}
