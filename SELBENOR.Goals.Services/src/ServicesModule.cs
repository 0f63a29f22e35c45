/*
 * Registers the services assembly as a Prism module through MEF; Initialize does nothing.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace SELBENOR.Goals.Services
{
    [ModuleExport(typeof(ServicesModule))]
    public class ServicesModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
