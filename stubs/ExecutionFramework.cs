// Stand-in for LabVIEW NXG's run-time execution framework (NationalInstruments.ExecutionFramework): how a control's
// event reaches the diagram; not the real SDK.
using System;
using System.Collections.Concurrent;

namespace NationalInstruments.ExecutionFramework
{
    /// <summary>
    /// The run time's queue of control events: an event raised here waits for the event structures registered for it.
    /// </summary>
    public static class DiagramEventQueue
    {
        private static readonly ConcurrentQueue<Tuple<string, uint, object[]>> _events = new ConcurrentQueue<Tuple<string, uint, object[]>>();

        /// <summary>
        /// Raises the control event with the given identity and data (the fields of its event type, in order).
        /// </summary>
        public static void Raise(string eventId, uint eventIndexId, object[] eventData)
        {
            _events.Enqueue(Tuple.Create(eventId, eventIndexId, eventData));
        }
    }
}
