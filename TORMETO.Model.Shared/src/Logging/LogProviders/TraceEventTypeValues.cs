/*
 * Looks up System.Diagnostics.TraceEventType by reflection and caches the integer values of its
 * members, so code can use them without referencing the type at compile time.
 */
using System;

namespace TORMETO.Model.Shared.Logging.LogProviders
{
    internal static class TraceEventTypeValues
    {
        internal static readonly Type Type;
        internal static readonly int Verbose;
        internal static readonly int Information;
        internal static readonly int Warning;
        internal static readonly int Error;
        internal static readonly int Critical;

        static TraceEventTypeValues()
        {
            Type = typeof(Uri).GetAssemblyPortable()?.GetType("System.Diagnostics.TraceEventType");
            // If the type is not found, Type stays null and every level keeps its default value of
            // zero.
            if (Type == null)
            {
                return;
            }
            Verbose = (int)Enum.Parse(Type, "Verbose");
            Information = (int)Enum.Parse(Type, "Information");
            Warning = (int)Enum.Parse(Type, "Warning");
            Error = (int)Enum.Parse(Type, "Error");
            Critical = (int)Enum.Parse(Type, "Critical");
        }
    }
}
