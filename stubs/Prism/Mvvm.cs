// A stand-in for Prism 5's Mvvm, which the package registry does not serve.
// Only the members that this program calls are here.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.Mvvm
{
    /// <summary>
    /// The base of the view models: raises PropertyChanged for a property named by an expression.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property that the expression reads, as in
        /// OnPropertyChanged(() => this.Name).
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            string propertyName = ((MemberExpression)propertyExpression.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
