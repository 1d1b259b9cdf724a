using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Message
{
    /// <summary>
    ///     Base class to use as the foundation fordata items in the data flow system.  A message has a body (the <see cref="MainMessage" /> property,
    ///     typed to <typeparamref name="TMainMessage" />) and a collection of extensions.  Each extension is itself a
    ///     message (implementing the <see cref="IMessageExtension" /> interface).
    ///     When a message has not been frozen (the <see cref="IsFrozen" /> property returns false), it may be modified by adding extensions to it.  Once frozen, it
    ///     cannot be modified.
    ///     Logic that only wants to interact with the main message may choose to only deal with the <see cref="IMessage" />
    ///     interface, avoiding generic methods.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "LINQ drives up class coupling measures")]
    public class Message<TMainMessage> : IMessage
        where TMainMessage : class, IMainMessage
    {
        /// <summary>
        /// Once set, this never returns to false. It decides whether extensions are read from the
        /// frozen or the unfrozen store.
        /// </summary>
        private bool _isFrozen;

        /// <summary>
        /// Stays null after Freeze when no extension was ever added; Extensions then returns the
        /// shared empty collection.
        /// </summary>
        private ImmutableCollection<IMessageExtension> _frozenExtensions;

        /// <summary>
        /// Allocated lazily on the first AddExtension and cleared on Freeze, so at most one of the
        /// two stores is non-null.
        /// </summary>
        private List<IMessageExtension> _unfrozenExtensions;

        /// <summary>
        ///     Creates a new instance of a message.
        /// </summary>
        /// <param name="mainMessage">
        ///     The main message. Cannot be null.
        /// </param>
        /// <exception cref="System.ArgumentNullException">The main message is null.</exception>
        public Message(TMainMessage mainMessage)
        {
            if (mainMessage == null)
            {
                throw new ArgumentNullException("mainMessage");
            }

            MainMessage = mainMessage;
        }

        #region IMessage Members

        /// <summary>
        ///     Gets the main message.
        /// </summary>
        public IMainMessage GenericMainMessage
        {
            get { return MainMessage; }
        }

        /// <summary>
        ///     Once the message is frozen, this property returns true.  It is important to recognize when the message is frozen,
        ///     since you cannot add extensions to it.
        /// </summary>
        public bool IsFrozen
        {
            get { return _isFrozen; }
        }

        /// <summary>
        ///     Gets the main message.  If <see cref="GenericMainMessage" /> and <see cref="MainMessage" /> are equal, this property
        ///     is typed to
        ///     the <typeparamref name="TMainMessage" /> type.
        /// </summary>
        public TMainMessage MainMessage { get; private set; }

        /// <summary>
        ///     Adds an extension to the message.  You cannot add an extension to a frozen message.
        /// </summary>
        /// <param name="extension">The extension to add.</param>
        /// <exception cref="InvalidOperationException">
        ///     Cannot add an extension to a frozen message:  when <see cref="IsFrozen" />
        ///     is true, an exception is thrown.
        /// </exception>
        /// <seealso cref="Freeze" />
        /// <seealso cref="IsFrozen" />
        public void AddExtension(IMessageExtension extension)
        {
            // A null extension is not rejected here and will be stored like any other.
            if (_isFrozen)
            {
                throw new InvalidOperationException("Cannot add an extension to a frozen message");
            }

            // This design is justified by the existence of objects which do not want to allocate memory
            // if they don't have any message extensions added to them, which is mostly what happens.
            // However, for those that do have extensions added, they typically have a couple of them.
            // The use of a List<T> as a backing store is more expensive, but doesn't use double allocation
            // - only memory allocation.  However, the design also needs to freeze the backing store to a
            // collection that is storage efficient, and the act of freezing a collection to an immutable
            // colleciton is performed using the ImmutableCollection<T>(ICollection<T>).  That is a copy constructor,
            // and hence double-allocates memory.  However, it should only be allocated once, when Freeze is
            // called, so it shouldn't cause heap fragmentation.
            if (_unfrozenExtensions == null)
            {
                _unfrozenExtensions = new List<IMessageExtension>();
            }

            _unfrozenExtensions.Add(extension);
        }

        /// <summary>
        ///     Gets the message extensions associated with the message.
        /// </summary>
        public ImmutableCollection<IMessageExtension> Extensions
        {
            get
            {
                // When frozen, the stored collection is returned as is, so repeated reads after
                // Freeze allocate nothing.
                if (_isFrozen)
                {
                    return _frozenExtensions ?? ImmutableCollection<IMessageExtension>.Empty;
                }
                if (_unfrozenExtensions != null)
                {
                    // Before freezing, each read builds a new snapshot, so a caller's copy does
                    // not change with later AddExtension calls.
                    return new ImmutableCollection<IMessageExtension>(_unfrozenExtensions);
                }
                return ImmutableCollection<IMessageExtension>.Empty;
            }
        }

        /// <summary>
        ///     Freezes the message, preventing any changes to the message. Always freeze the message, since once you return it from the function
        ///     you are AFC (Absolved from Change).  Also, not freezing the message could result in it missing invocation of its handler.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        ///     <see cref="IsFrozen" /> is true: you cannot freeze a message which is
        ///     already frozen.
        /// </exception>
        public void Freeze()
        {
            // Freezing twice throws rather than being ignored, so callers must check IsFrozen if
            // they are unsure.
            if (_isFrozen)
            {
                throw new InvalidOperationException("Cannot freeze a message which is already frozen");
            }

            // The flag is set before the list is copied, so AddExtension throws from this point
            // on.
            _isFrozen = true;
            if (_unfrozenExtensions != null)
            {
                // The list is copied once into the immutable store and then released. For example,
                // a message with two extensions allocates the list and then one two-element
                // collection at this point.
                _frozenExtensions = new ImmutableCollection<IMessageExtension>(_unfrozenExtensions);
                _unfrozenExtensions = null;
            }
        }

        #endregion

        /// <summary>
        ///     Gets a <see cref="string" /> that represents this message.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Message(");
            // MainMessage is printed first, followed by the extensions, each with a two-space
            // indent.
            AppendObjectString(sb, MainMessage, "", ImmutableCollection<object>.Empty);
            ImmutableCollection<IMessageExtension> ext = Extensions;
            if (ext.Any())
            {
                sb.AppendLine(",");
                sb.Append(" Extensions=(");
                bool isFirstValue = true;
                foreach (IMessageExtension value in ext)
                {
                    sb.AppendLine(isFirstValue ? string.Empty : ",");
                    isFirstValue = false;
                    sb.Append("  ");
                    AppendObjectString(sb, value, "  ", ImmutableCollection<object>.Empty);
                }
            }
            sb.Append(")");
            return sb.ToString();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only used for debugging")]
        private void AppendObjectString(StringBuilder sb, object obj, string indentPrefix, ImmutableCollection<object> objectsVisited)
        {
            if (obj == null)
            {
                sb.Append("null");
                return;
            }

            // Sometimes when debugging, the message extensions are left as strings.  So add that support to the debug output
            var asString = obj as string;
            if (asString != null)
            {
                sb.Append(asString);
                return;
            }

            // The visited set holds the chain of enclosing objects only, so an object that appears
            // twice in sibling positions is printed both times; only a cycle is cut short.
            if (objectsVisited.Contains(obj))
            {
                sb.Append("<Recursive Reference>");
                return;
            }

            // Each nesting level adds one space, so the indent grows with depth.
            indentPrefix += " ";

            // This check runs before the ToString check, so collections are always printed element
            // by element even when they override ToString. Strings were already handled above
            // because string is itself IEnumerable.
            var enumerable = obj as IEnumerable;
            if (enumerable != null)
            {
                sb.Append("[");
                var isFirstCheck = true;
                foreach (object o in enumerable)
                {
                    sb.AppendLine(isFirstCheck ? string.Empty : ",");
                    isFirstCheck = false;
                    sb.Append(indentPrefix);
                    AppendObjectString(sb, o, indentPrefix, objectsVisited.WithAdded(obj));
                }
                sb.Append("]");
                return;
            }

            Type type = obj.GetType();

            MethodInfo toStringMethod = type.GetMethod("ToString", new Type[] {});
            // Only a type whose public parameterless ToString is declared above object is trusted
            // to describe itself; otherwise its public properties are dumped.
            if (toStringMethod.DeclaringType != typeof (object))
            {
                // If the type implements its own toString, respect it.
                sb.Append(obj.ToString());
            }
            else
            {
                sb.Append(obj.GetType().Name);
                sb.Append("(");
                bool isFirstCheck = true;
                // A property named Source is listed first, and the other properties follow in
                // their reflection order. Indexers are skipped because they cannot be read without
                // arguments.
                IEnumerable<PropertyInfo> properties =
                    type.GetProperties(BindingFlags.Instance | BindingFlags.Public).OrderBy(p => (p.Name == "Source") ? 0 : 1).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
                foreach (PropertyInfo property in properties)
                {
                    sb.AppendLine(isFirstCheck ? string.Empty : ",");
                    isFirstCheck = false;
                    sb.Append(indentPrefix);
                    string name = property.Name;
                    object value;
                    try
                    {
                        value = property.GetValue(obj, null);
                    }
                    catch (TargetInvocationException tie)
                    {
                        // A getter that throws is shown as the exception type name in angle
                        // brackets, for example "<NullReferenceException>", so one failing
                        // property does not stop the whole dump.
                        Exception innerException = tie.InnerException ?? tie;
                        value = (string.Format(CultureInfo.InvariantCulture, "<{0}>", innerException.GetType().Name));
                    }
                    sb.Append(name);
                    sb.Append('=');
                    AppendObjectString(sb, value, indentPrefix, objectsVisited.WithAdded(obj));
                }
                sb.Append(")");
            }

            return;
        }
    }
}
