/*
 * Groups FaceLabelProperties into a collection of inner collections. Each of the three
 * constructors passes its argument straight to the ImmutableCollection base, so callers can supply
 * an array, an ICollection or any enumerable.
 */
using CollectionExtensions;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Model
{
    public class FaceLabelPropertiesCollection : ImmutableCollection<ImmutableCollection<FaceLabelProperties>>
    {
        public FaceLabelPropertiesCollection(params ImmutableCollection<FaceLabelProperties>[] items)
            : base(items)
        { }

        public FaceLabelPropertiesCollection(ICollection<ImmutableCollection<FaceLabelProperties>> collection) : base(collection)
        { }

        public FaceLabelPropertiesCollection(IEnumerable<ImmutableCollection<FaceLabelProperties>> enumerable) : base(enumerable)
        { }
    }
}
