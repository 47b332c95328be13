/*
 * Deep-copies a list by calling Clone on each element, casting each result back to T, and
 * returning a new List. A null element throws.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ObservableExtension
    {
        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            return listToClone.Select(item =>
                                        {
                                            return (T) item.Clone();
                                        }).ToList();
        }
    }
}
