/*
 * Extension that copies each item of a List, in order, into a new ObservableCollection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SELBENOR.Goals.Infrastructure.Extensions
{
    public static class ExtensionMethods
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this List<T> list)
        {
            var observableCollection = new ObservableCollection<T>();

            // A null or empty list still yields a new, empty collection rather than null, so
            // callers never get null back.
            if (list != null && list.Any())
            {
                foreach(T item in list)
                {
                    observableCollection.Add(item);
                }
            }

            return observableCollection;
        }
    }
}
