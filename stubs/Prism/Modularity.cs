// A stand-in for Prism 5's Modularity and its MEF export, which the package registry does not serve.
// Only the members that this program calls are here.
using System;
using System.ComponentModel.Composition;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module that the bootstrapper initializes at start.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Called once, after the container is built.
        /// </summary>
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism.MefExtensions.Modularity
{
    using Microsoft.Practices.Prism.Modularity;

    /// <summary>
    /// Exports a module to MEF as an IModule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports the module type as an IModule.
        /// </summary>
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(IModule))
        {
        }
    }
}
