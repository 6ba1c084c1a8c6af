using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Shared.Tracking.Models;
using Newtonsoft.Json;
using ReactiveUI;

namespace Lansato.Launcher.Tracking.Services
{
    /// <summary>
    /// Queues every TrackingEvent sent on the message bus; Flush posts the queue to the tracking URL as
    /// one JSON batch: {"serviceId", "trackingId", "events": [{"type": user event class name, "data": user event}]}.
    /// </summary>
    public class TrackingService : ITrackingService
    {
        private static readonly TimeSpan PostTimeout = TimeSpan.FromSeconds(5);

        private readonly ConcurrentQueue<TrackingEvent> _events = new ConcurrentQueue<TrackingEvent>();
        private readonly ITrackingConfiguration _configuration;
        private readonly NLog.ILogger _logger;

        public string TrackingId { get; set; }

        public TrackingService(ITrackingConfiguration configuration, ILoggerFactory loggerFactory)
        {
            _configuration = configuration;
            _logger = loggerFactory.GetCurrentClassLogger<TrackingService>();
            MessageBus.Current.Listen<TrackingEvent>().Subscribe(_events.Enqueue);
        }

        /// <summary>
        /// Returns once the batch is sent, or failed and logged; the events taken are not sent again.
        /// </summary>
        public void Flush()
        {
            var events = new List<TrackingEvent>();
            while (_events.TryDequeue(out var trackingEvent))
            {
                events.Add(trackingEvent);
            }

            if (events.Count == 0)
            {
                return;
            }

            var batch = JsonConvert.SerializeObject(new
            {
                serviceId = _configuration.ServiceId,
                trackingId = TrackingId,
                events = events.Select(e => new { type = e.UserEvent.GetType().Name, data = e.UserEvent })
            });
            try
            {
                using var client = new HttpClient { Timeout = PostTimeout };
                using var content = new StringContent(batch, Encoding.UTF8, "application/json");
                // Run off the caller's thread, so a UI caller's context is not awaited back into.
                Task.Run(() => client.PostAsync(_configuration.Url, content)).GetAwaiter().GetResult().EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Tracking events were not sent: " + batch);
            }
        }
    }
}
