// Stands in for the host's presentation-element COM objects (HRS), the display-protocol linker
// (LINK), the sequence identifier (SE), the selection control (DPControl) and their types (outside
// code): a tree of elements that holds the children it is given and tells a removed one, a child
// turned active or inactive, a moved child and an element shown or hidden on a monitor to the
// native sinks, a linker and a selection control that take what is sent to them (nothing here
// reads it), and the events the native sinks are advised to. A pointer to one of the interfaces
// leads to the managed object behind it (see SAL.ComObject).
using System;
using System.Collections.Generic;

namespace HRS
{
    /// <summary>One element of the presentation tree.</summary>
    public class PresentationElement
    {
        /// <summary>The host's root element: its children are the study contexts.</summary>
        public static readonly PresentationElement Root = new PresentationElement("Root");

        public Guid Id = Guid.NewGuid();
        public string Kind;
        public readonly List<PresentationElement> Children = new List<PresentationElement>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public event Action<PresentationElement> ChildAdded;
        public event Action<PresentationElement> ChildRemoved;
        public event Action<PresentationElement, PresentationElement> ChildReplaced;
        public event Action<Guid, PresentationElement> AddonBound;
        public event Action<Guid, PresentationElement> AddonUnbound;
        public event Action<Guid, bool> ChildActivated;
        public event Action<int> Moved;
        public event Action<bool, Guid> VisibilityChanged;

        public PresentationElement(string kind)
        {
            Kind = kind;
        }

        public void RemoveChild(PresentationElement child)
        {
            lock (this) { Children.Remove(child); }
            ChildRemoved?.Invoke(child);
        }

        public void ActivateChild(Guid id, bool active)
        {
            ChildActivated?.Invoke(id, active);
        }

        public void SetVisibility(bool visible, Guid monitor)
        {
            VisibilityChanged?.Invoke(visible, monitor);
        }

        /// <summary>Moves the child to a position (the end when past it); the child tells its new position.</summary>
        public void MoveChild(PresentationElement child, int position)
        {
            lock (this)
            {
                Children.Remove(child);
                position = Math.Min(Math.Max(0, position), Children.Count);
                Children.Insert(position, child);
            }
            child.Moved?.Invoke(position);
        }
    }

    public unsafe struct IRenterixPEPresentationElement
    {
        internal PresentationElement Object { get { fixed (IRenterixPEPresentationElement* self = &this) { return SAL.ComObject.Server<PresentationElement>(self); } } }

        public int GetId(out Guid id) { id = Object.Id; return 0; }
        public int GetKind(out string kind) { kind = Object.Kind; return 0; }

        public int GetChildCount(out int count)
        {
            PresentationElement element = Object;
            lock (element) { count = element.Children.Count; }
            return 0;
        }

        public int GetChild(int index, IRenterixPEPresentationElement** child)
        {
            PresentationElement element = Object;
            lock (element) { *child = index < element.Children.Count ? Pointer(element.Children[index]) : null; }
            return *child == null ? SAL.ComObject.E_FAIL : 0;
        }

        public int GetValue(string name, out object value)
        {
            PresentationElement element = Object;
            lock (element) { return element.Values.TryGetValue(name, out value) ? 0 : SAL.ComObject.E_FAIL; }
        }

        /// <summary>Adds a child element of the id and kind at a position (the end when past it).</summary>
        public int AddChild(Guid id, string kind, int position)
        {
            PresentationElement element = Object;
            PresentationElement child = new PresentationElement(kind) { Id = id };
            lock (element) { element.Children.Insert(Math.Min(Math.Max(0, position), element.Children.Count), child); }
            return 0;
        }

        /// <summary>Removes the child of the id (with its event); fails when there is none.</summary>
        public int RemoveChild(Guid id)
        {
            PresentationElement element = Object;
            PresentationElement child;
            lock (element) { child = element.Children.Find(c => c.Id == id); }
            if (child == null)
            {
                return SAL.ComObject.E_FAIL;
            }
            element.RemoveChild(child);
            return 0;
        }

        /// <summary>Turns the child of the id active or inactive (its event).</summary>
        public int ActivateChild(Guid id, bool active)
        {
            Object.ActivateChild(id, active);
            return 0;
        }

        /// <summary>Moves the child of the id to a position (with its event); fails when there is none.</summary>
        public int MoveChild(Guid id, int position)
        {
            PresentationElement element = Object;
            PresentationElement child;
            lock (element) { child = element.Children.Find(c => c.Id == id); }
            if (child == null)
            {
                return SAL.ComObject.E_FAIL;
            }
            element.MoveChild(child, position);
            return 0;
        }

        /// <summary>Shows or hides the element on a monitor (its event).</summary>
        public int SetVisibility(bool visible, Guid monitor)
        {
            Object.SetVisibility(visible, monitor);
            return 0;
        }

        public static IRenterixPEPresentationElement* Pointer(PresentationElement element)
        {
            return SAL.ComObject.Pointer<IRenterixPEPresentationElement>(element);
        }
    }

    /// <summary>What an add-on event tells: the add-on.</summary>
    public unsafe struct IRenterixPEAddonEventInfo
    {
        public IRenterixPEPresentationElement* Addon;
    }
}

/// <summary>A notification publisher of the plugboard (its elements' change source).</summary>
public unsafe struct IRenterixPBPublisher
{
}

namespace DPTypes
{
    public struct _SRenterixDPViewportPositionTAG
    {
    }
}

namespace LINK
{
    /// <summary>The display protocol's linker: the scroll requests its listeners are advised to.</summary>
    public class Linker
    {
        public event Action<string, ValueType> ScrollToPoint;
        public event Action<string, string, ValueType> MprScroll;
    }

    /// <summary>The linker's explicit interface: it takes the linked scroll, cross-reference lines and views sent to it.</summary>
    public unsafe struct IMcKDPLinkerExplicit
    {
        /// <summary>A linked 2D scroll to a plane (origin, x axis, y axis, width, height) of a frame of reference.</summary>
        public int Scroll2D(string frameOfReference, double[] plane, string description)
        {
            return 0;
        }

        /// <summary>The cross-reference lines: the target plane with the first and last plane of its stack.</summary>
        public int SetCrossReferenceLines(string frameOfReference, double[] target, double[] first, double[] last, string description)
        {
            return 0;
        }

        /// <summary>Binds a view to the linker.</summary>
        public int BindView(Guid view)
        {
            return 0;
        }

        /// <summary>The linked views changed: the display protocol is dirty.</summary>
        public int SetLinkedViewsDirty()
        {
            return 0;
        }
    }
}

namespace SE
{
    /// <summary>The sequence identifier add-on: the description changes its listeners are advised to.</summary>
    public class SequenceIdentifier
    {
        public event Action<string> DescriptionChanged;
    }

    public unsafe struct IMcKDPSequenceIdentifier
    {
    }
}

namespace DPControl
{
    /// <summary>The selection control add-on: the selection events its listeners are advised to.</summary>
    public class SelectionControl
    {
        /// <summary>kind: 0 active changed, 1 added, 2 removed, 3 active removed, 4 cleared, 5 changed.</summary>
        public event Action<int, HRS.PresentationElement, HRS.PresentationElement[], uint> SelectionEvent;
    }

    /// <summary>The selection control's interface: it takes the selection sent to it.</summary>
    public unsafe struct IMcKEXSelectionControl
    {
        /// <summary>Selects the elements of the ids with the first as active.</summary>
        public int SelectByIds(Guid[] ids)
        {
            return 0;
        }
    }
}
