/*
 * Defining CODE_ANALYSIS keeps the SuppressMessage attribute below in the compiled metadata. The
 * collection is an observable list of annotations that raises change notifications as items are
 * added or removed.
 */
#define CODE_ANALYSIS

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    public class AnnotationCollection : ObservableCollection<Annotation>
    {
        public AnnotationCollection()
            : base()
        {
        }
        /// <summary>
        /// Seeds the collection from an existing list; the List parameter matches what the base
        /// constructor accepts.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Converting 'Collection' parameter into a 'List' object in order to pass to base class has negative performance impacts")]
        public AnnotationCollection(List<Annotation> list)
            : base(list)
        {
        }
    }
}
