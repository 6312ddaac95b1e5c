using System;

namespace CALNORA.CatalogueVersion3.Attributes
{
    /// <summary>
    /// Marks code that the coverage measurement leaves out, such as steps that wait on threads or
    /// touch the installation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false, AllowMultiple = false)]
    public sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
    }
}
