/*
 * Exported to MEF with a parameterless constructor and no state beyond BindableBase's
 * property-change support.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;

namespace SELBENOR.Goals.ViewModels
{
    [Export(typeof(ShellWindowViewModel))]
    public class ShellWindowViewModel : BindableBase
    {
      
        #region Constructor
        public ShellWindowViewModel()
            :base()
        {

        }

        #endregion

 
    }
}
