/*
 * Static broadcast point for engine log events. Handlers join through the synchronized event
 * accessors, or through Advise and Unadvise, which wrap an ILogsEvents instance's NextEventLog.
 * GenerateEvent calls every attached handler in order with the same arguments, and does nothing
 * when none are attached.
 */
using System;
using System.Runtime.CompilerServices;

namespace AutomaticPartsID
{
    public static class LogEvents
    {
        static EngineLogEventHandler eventList;

        static public event EngineLogEventHandler logEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { eventList = eventList + value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { eventList = eventList - value; }
        }

        public static void Advise(ILogsEvents itfImpl)
        {
            eventList = eventList + new EngineLogEventHandler(itfImpl.NextEventLog);
        }
        public static void Unadvise(ILogsEvents itfImpl)
        {
            // Delegate removal matches target and method, so this removes one entry added by
            // Advise with the same instance.
            eventList = eventList - new EngineLogEventHandler(itfImpl.NextEventLog);
        }
        public static void GenerateEvent(pluginEventType eventType, String eventBody, String extInfo)
        {
            if (eventList != null) eventList(eventType, eventBody, extInfo);
        }

        public static bool haveSigners()
        {
            if (eventList == null) { return false; }
            return true;
        }
    }
}
