using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declaring this attribute lets extension methods such as ListExtensions compile on .NET
    /// Framework 2.0, which lacks it.
    /// </summary>
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Method,
        AllowMultiple = false, // multiple not allowed.
        Inherited = false)]    // not inherited by derived methods. 
    public class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute()
        {
        }
    }
}
