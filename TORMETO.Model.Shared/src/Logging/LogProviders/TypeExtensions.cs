/*
 * Returns the assembly of a type by way of its TypeInfo from System.Reflection.
 */
using System;
using System.Reflection;

namespace TORMETO.Model.Shared.Logging.LogProviders
{
    internal static class TypeExtensions
    {
        internal static Assembly GetAssemblyPortable(this Type type)
        {
            return type.GetTypeInfo().Assembly;
        }
    }
}
