/*
 * Copies a list into a new ObservableCollection, adding each item in list order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SELBENOR.Utilities.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns the wrapped observable collection.
        /// </summary> 
        /// <returns>An ObservableCollection on the list.</returns> 
        public static ObservableCollection<T> ToObservableCollection<T>(this List<T> list)
        {

            ObservableCollection<T> wrappedCollection = new ObservableCollection<T>();
            // The null check comes before Any() so a null list never reaches it; a null or empty
            // list returns an empty collection, never null.
            if (list != null && list.Any())
            {
                foreach (T item in list)
                {
                    wrappedCollection.Add(item);
                }
            }

            return wrappedCollection;
        }
    }
}
