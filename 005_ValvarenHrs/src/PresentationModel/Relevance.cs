using System;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// Represents the relevance of an invocation target for an event to be delivered.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="Relevance"/> class defines the relevance of an invocation target according to
    /// two ingredients: the <see cref="Local"/> since the presentation is an hierarchical structure,
    /// this relevance basically defines how close a subscriber and a publisher are to each other.
    /// Specialized controls are generally more relevant for an event than some encompassing or more
    /// generalized control in the presentation is.
    /// </para>
    /// <para>
    /// <em>Local</em> and <em>global</em> relevances are directly comparable in the sense that given
    /// two invocation lists, a given local relevance of one publisher may be greater than the
    /// local or global relevance of a subscriber registered with a different relevance.
    /// </para>
    /// <para>
    /// The second element of relevance is the <see cref="Context"/>. This allows modules in
    /// the application to only invoke those subscribers of the modules that are part of the same context.
    /// The framework uses this to pinpoint whether or not an invocation target is on the same
    /// <see cref="System.Windows.Application"/> domain as the publisher of the event. The context
    /// may define an edge of the presentation model such that publishers will not receive
    /// subscribers of different legacy systems, for instance.
    /// </para>
    /// <para>
    /// An invocation list is defined as the collection of subscribers to a publisher's event. The
    /// framework sorts this list based on the relevance of each subscriber to the publisher (highest
    /// relevance first).
    /// </para>
    /// <para>
    /// Note that the values of the <see cref="Local"/> and <see cref="Context"/> within a session
    /// may be changed. However, should the presentation model present a <see cref="PresentationControl"/>
    /// that is not the default value of <see cref="Relevance.None"/>, the framework will store the
    /// definition in parallel with the weak reference to the publisher.
    /// </para>
    /// <para>
    /// In other words, should a control publish an event prior to initialization of one or more of
    /// the local relevance and context of the relevance, the framework will still store these
    /// values with the weak reference. This has the effect that the framework will be aware of
    /// any values of relevance that have been supplied.
    /// </para>
    /// </remarks>
    public sealed class Relevance: IComparable, IComparable<Relevance>
    {
        /// <summary>
        /// None is built with the private constructor, which leaves Context null, and is then made
        /// its own context. This keeps Context non-null for every instance, including None.
        /// </summary>
        static Relevance()
        {
            None = new Relevance();

            // The self-reference ends the Context chain. CompareTo relies on it, because None
            // compared with None returns 0 by reference before any recursion.
            None.Context = None;
        }


        /// <summary>
        /// Creates an instance of the <see cref="Relevance"/> class.
        /// </summary>
        /// <param name="local">The local relevance.</param>
        /// <param name="context">The context to the relevance.</param>
        [CLSCompliant(false)]
        public Relevance(ulong local, Relevance context)
        {
            // A null context is rejected, so every instance built this way ends its context chain
            // at None. This throws ArgumentException, not ArgumentNullException.
            if (context == null)
            {
                throw new ArgumentException("The supplied context cannot be null.", "context");
            }

            Local   = local;
            Context = context;
        }


        /// <summary>
        /// Creates an instance of the <see cref="Relevance"/> class.
        /// </summary>
        /// <param name="local">The local relevance.</param>
        [CLSCompliant(false)]
        public Relevance(ulong local) : this(local, None)
        {

        }


        /// <summary>
        /// Private c-tor to create the default, no relevance, instance.
        /// </summary>
        private Relevance()
        {
            // Context is null only briefly, until the static constructor assigns None to it.
            Local = 0;
            Context = null;
        }

        /// <summary>
        /// Creates a new relevance similar to this instance of <see cref="Relevance"/>, but with
        /// the supplied context.
        /// </summary>
        /// <param name="context">The context to the new relevance.</param>
        /// <returns>
        /// A new instance of <see cref="Relevance"/> that contains the supplied context but the same
        /// <see cref="Local"/> value as this relevance.
        /// </returns>
        public Relevance WithContext(Relevance context)
        {
            // Returns a new instance. Relevance is never changed after construction, because the
            // setters are private and only the constructors use them.
            return new Relevance(Local, context);
        }


        /// <summary>
        /// Creates a new relevance similar to this instance of <see cref="Relevance"/>, but with
        /// the supplied local relevance.
        /// </summary>
        /// <param name="local">The local value of the new relevance.</param>
        /// <returns>
        /// A new instance of <see cref="Relevance"/> that contains the supplied local relevance but
        /// the same <see cref="Context"/> value as this relevance.
        /// </returns>
        [CLSCompliant(false)]
        public Relevance WithLocal(ulong local)
        {
            // Passes through the constructor, so the null-context check applies here too.
            return new Relevance(local, Context);
        }


        /// <summary>
        /// The context of the relevance.
        /// </summary>
        /// <remarks>
        /// The context of the relevance represents an invocation target's relevance that can not
        /// be compared to a local relevance. This allows modules in the applicatioon to partition
        /// themselves such that only presentation where two invocation targets interact may exchange
        /// events.
        /// </remarks>
        public Relevance Context { get; private set; }


        /// <summary>
        /// The value of the local relevance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The local relevance represents the relevance within its context, e.g. the local
        /// application domain. Whenever an object publishes an event, the framework invokes those
        /// subscribers where both local and context is valid.
        /// </para>
        /// </remarks>
        [CLSCompliant(false)]
        public ulong Local { get; private set; }


        /// <summary>
        /// The "zero" relevance; no local or context relevance.
        /// </summary>
        /// <remarks>
        /// Using this value may increase the cost of invokations since it may force the framework
        /// to calculate the relevance of a subscriber when the publisher is able to determine the
        /// relevance statically.
        /// </remarks>
        public static Relevance None { get; private set; }


        #region IComparable<Relevance> Members

        /// <summary>
        /// Implements the comparison of this instance and another of <see cref="Relevance"/>.
        /// </summary>
        /// <param name="other">The relevance to compare against.</param>
        /// <returns>
        /// A value less than 0 if this instance is less relevant than the other; 0 if the
        /// relevances are the same; and a value greater than 0 if this instance is more
        /// relevant than the supplied value.
        /// </returns>
        public int CompareTo(Relevance other)
        {
            // This is a reference comparison, since no == operator is defined. It also stops the
            // recursion at None.
            if (this == other)
            {
                return 0;
            }
            // Any instance ranks above null.
            if (other == null)
            {
                return 1;
            }
            // Contexts are compared first, recursively, and Local only breaks ties. With both
            // contexts None, Local values 5 and 3 give a positive result. A context with a higher
            // rank outweighs any Local value.
            int result = Context.CompareTo(other.Context);

            if (result != 0)
            {
                return result;
            }
            // Unsigned comparison, so 0 is the lowest Local value.
            return Local.CompareTo(other.Local);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Implements the comparison of this instance and another of <see cref="Relevance"/>.
        /// </summary>
        /// <param name="obj">The relevance to compare against, typed as an object.</param>
        /// <returns>
        /// A value less than 0 if this instance is less relevant than the other; 0 if the
        /// relevances are the same; and a value greater than 0 if this instance is more
        /// relevant than the supplied value.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the supplied <paramref name="obj"/> is not actually an instance of
        /// <see cref="Relevance"/>.
        /// </exception>
        public int CompareTo(object obj)
        {
            // A null argument also fails the "as" test and ends in the exception below.
            Relevance obj_relevance = obj as Relevance;

            if (obj_relevance != null)
            {
                return CompareTo(obj_relevance);
            }
            throw new ArgumentException("object is not a Relevance");
        }

        #endregion
    }
}
