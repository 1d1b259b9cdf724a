using System;
using System.Windows.Threading;
using msclr._detail;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>
    /// SynchronizerBase: the element a synchronizer mirrors, its id and values, and
    /// the child synchronizers made for its children (on the application thread).
    /// </summary>
    internal abstract partial class SynchronizerBase
    {
        protected SynchronizerBase(msclr.com.SequenceViewport unmanagedNode)
        {
            _unmanagedNode = unmanagedNode;
        }

        internal static unsafe Guid ElementId(msclr.com.SequenceViewport node)
        {
            using (ElementPointerHandle handle = new ElementPointerHandle(node.GetInterface()))
            {
                return ElementId(handle.op_MemberSelection());
            }
        }

        internal static unsafe Guid ElementId(HRS.IRenterixPEPresentationElement* element)
        {
            Guid id;
            element->GetId(out id);
            return id;
        }

        /// <summary>A named value of the element; the type's default when it has none.</summary>
        internal static unsafe T ElementValue<T>(msclr.com.SequenceViewport node, string name)
        {
            using (ElementPointerHandle handle = new ElementPointerHandle(node.GetInterface()))
            {
                object value;
                return handle.op_MemberSelection()->GetValue(name, out value) >= 0 && value is T ? (T)value : default(T);
            }
        }

        /// <summary>A child the native side reports: its synchronizer is made on the application thread.</summary>
        protected virtual unsafe void CreateChildSynchronizer(HRS.IRenterixPEPresentationElement* child)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(CreateChildSynchronizer), new object[] { new msclr.com.SequenceViewport(child) });
        }

        /// <summary>A child the native side removed: its synchronizer goes, and memory is collected after.</summary>
        protected unsafe void RemoveChildSynchronizerWithCollect(HRS.IRenterixPEPresentationElement* child)
        {
            ApplicationThread.Execute(_InvocationMode, DispatcherPriority.Normal,
                new ApplicationThread.FunctionInvoke(RemoveChildSynchronizer), new object[] { ElementId(child), true });
        }

        /// <summary>Synchronizers for the children the element has now (on the application thread).</summary>
        protected unsafe void CreateChildrenSynchronizers()
        {
            using (ElementPointerHandle handle = new ElementPointerHandle(_unmanagedNode.GetInterface()))
            {
                int count;
                handle.op_MemberSelection()->GetChildCount(out count);
                for (int i = 0; i < count; i++)
                {
                    HRS.IRenterixPEPresentationElement* child;
                    if (handle.op_MemberSelection()->GetChild(i, &child) >= 0)
                    {
                        CreateChildSynchronizer(new object[] { new msclr.com.SequenceViewport(child) });
                        SAL.ComObject.Release(child);
                    }
                }
            }
        }

        /// <summary>Adds the synchronizer made for a child node unless one for its element exists.</summary>
        protected bool TryAddChildSynchronizer(msclr.com.SequenceViewport node, Func<SynchronizerBase> create)
        {
            Guid id = ElementId(node);
            if (ChildSynchronizerExists(id))
            {
                node.Dispose();
                return false;
            }
            AddChildSynchronizer(id, create());
            return true;
        }
    }
}
