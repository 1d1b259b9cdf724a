namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///   Annotation overlay widgets typically provide functionality by maintaining a local set
    ///   of annotation properties, such as location, size, and shape. However, changes made to widget
    ///   state are of no use unless committed to the annotation instance which the widget isassociated
    ///   with. Such changes are commonly associated with a transaction, whereby the overlay widget
    ///   must commit changes to the underlying annotation, or cancel changes from being made.
    ///   This interface defines a transaction that allows for widget state changes which must be as
    ///   an atomic unit (committed all or wholly canceled), independent of the internal state of
    ///   the overlay widget. For example, it could be that only a completely defined widget state is
    ///   defined to be a valid state change to the annotation. If a user canceled the creation of an
    ///   annotation before its full definition was complete, the completion of a transaction would
    ///   be based on the definition of a valid state change (tpically validated by an associated
    ///   ITool instance) which is independent of the state of the overlay widget. For an implicit
    ///   transaction, the viewState is considered to be immutable. Any attempt to modify viewState
    ///   for an implict transaction should be met with an appropriate delegate call.
    ///   Transactions can be nested. It is important to consider nested transactions in the
    ///   the context of nested overlays widgets. For example, a transaction at parent context
    ///   that stores the state of all child widget states, may need to store the entire state tranfsaction history. 
    /// </summary>
    public interface IAnnotationTransaction
    {
        /// <summary>
        /// Starts a transaction; Complete and Cancel throw InvalidOperationException if no
        /// transaction is underway.
        /// </summary>
        void StartTransaction();

        /// <summary>
        ///   Issues the provided state changes resulting from an interative tool operation to
        ///   the annotation. If a transaction is currently underway, that transaction is terminated.
        ///   All other active transactions of this type registered with this context are terminated.
        ///   Throws an InvalidOperationException if no transaction is currently underway.
        /// </summary>
        void CompleteTransaction();

        /// <summary>
        ///   Cancels the current transaction. Throws an InvalidOperationException if no transaction
        ///   is currently underway.
        /// </summary>
        void CancelTransaction();

        /// <summary>
        ///   Indicates the current state of the instance. Will return true after any call to StartTransaction and until
        ///   the transaction is completed through a call to either CommitTransation or CancelTransation.
        /// </summary>
        bool InTransaction { get; }
    }
}
