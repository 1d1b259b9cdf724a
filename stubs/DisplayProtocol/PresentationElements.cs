// Stands in for the host's presentation-element COM objects (HRS), the display-protocol linker
// (LINK), the sequence identifier (SE), the selection control (DPControl) and their types (outside
// code): a tree of elements that holds what it is given (children, add-ons bound under a role,
// named values), raises the events the native sinks pass on, and a linker that keeps the linked
// scroll, cross-reference and linked-view changes sent to it. A pointer to one of the interfaces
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
        public readonly Dictionary<Guid, PresentationElement> Addons = new Dictionary<Guid, PresentationElement>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public event Action<PresentationElement> ChildAdded;
        public event Action<PresentationElement> ChildRemoved;
        public event Action<PresentationElement, PresentationElement> ChildReplaced;
        public event Action<Guid, PresentationElement> AddonBound;
        public event Action<Guid, PresentationElement> AddonUnbound;

        public PresentationElement(string kind)
        {
            Kind = kind;
        }

        public void AddChild(PresentationElement child)
        {
            lock (this) { Children.Add(child); }
            ChildAdded?.Invoke(child);
        }

        public void RemoveChild(PresentationElement child)
        {
            lock (this) { Children.Remove(child); }
            ChildRemoved?.Invoke(child);
        }

        public void ReplaceChild(PresentationElement oldChild, PresentationElement newChild)
        {
            lock (this) { Children[Children.IndexOf(oldChild)] = newChild; }
            ChildReplaced?.Invoke(oldChild, newChild);
        }

        public void BindAddon(Guid role, PresentationElement addon)
        {
            lock (this) { Addons[role] = addon; }
            AddonBound?.Invoke(role, addon);
        }

        public void UnbindAddon(Guid role)
        {
            PresentationElement addon;
            lock (this) { Addons.TryGetValue(role, out addon); Addons.Remove(role); }
            AddonUnbound?.Invoke(role, addon);
        }

        /// <summary>The element of the id in this one's tree (children and add-ons), or null.</summary>
        public PresentationElement Find(Guid id)
        {
            if (Id == id)
            {
                return this;
            }
            List<PresentationElement> below;
            lock (this) { below = new List<PresentationElement>(Children); below.AddRange(Addons.Values); }
            foreach (PresentationElement element in below)
            {
                PresentationElement found = element.Find(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T Value<T>(string name)
        {
            object value;
            lock (this) { Values.TryGetValue(name, out value); }
            return value is T ? (T)value : default(T);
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

        /// <summary>The add-on bound under a role; fails when none is.</summary>
        public int GetAddon(Guid role, IRenterixPEPresentationElement** addon)
        {
            PresentationElement element = Object, found;
            lock (element) { element.Addons.TryGetValue(role, out found); }
            *addon = found == null ? null : Pointer(found);
            return found == null ? SAL.ComObject.E_FAIL : 0;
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

        public int SetValue(string name, object value)
        {
            PresentationElement element = Object;
            lock (element) { element.Values[name] = value; }
            return 0;
        }

        public static IRenterixPEPresentationElement* Pointer(PresentationElement element)
        {
            return SAL.ComObject.Pointer<IRenterixPEPresentationElement>(element);
        }
    }

    /// <summary>What an add-on event tells: the role and the add-on bound under it.</summary>
    public unsafe struct IRenterixPEAddonEventInfo
    {
        public Guid Role;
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
        public int Row;
        public int Column;
    }
}

namespace LINK
{
    /// <summary>
    /// The display protocol's linker: keeps the last linked scroll, cross-reference lines and
    /// linked-view change sent to it, and sends scroll requests to its listeners.
    /// </summary>
    public class Linker
    {
        public string ScrolledFrameOfReference;
        public string ScrollDescription;
        public double[] ScrollPlane;
        public string CrossReferenceFrameOfReference;
        public double[][] CrossReferencePlanes;
        public int LinkedViewsChanges;
        public readonly List<Guid> BoundViews = new List<Guid>();

        public event Action<string, ValueType> ScrollToPoint;
        public event Action<string, string, ValueType> MprScroll;

        public void RequestScrollToPoint(string id, ValueType target) { ScrollToPoint?.Invoke(id, target); }
        public void RequestMprScroll(string frameOfReference, string label, ValueType plane) { MprScroll?.Invoke(frameOfReference, label, plane); }
    }

    public unsafe struct IMcKDPLinkerExplicit
    {
        internal Linker Object { get { fixed (IMcKDPLinkerExplicit* self = &this) { return SAL.ComObject.Server<Linker>(self); } } }

        /// <summary>A linked 2D scroll to a plane (origin, x axis, y axis, width, height) of a frame of reference.</summary>
        public int Scroll2D(string frameOfReference, double[] plane, string description)
        {
            Linker linker = Object;
            lock (linker)
            {
                linker.ScrolledFrameOfReference = frameOfReference;
                linker.ScrollPlane = plane;
                linker.ScrollDescription = description;
            }
            return 0;
        }

        /// <summary>The cross-reference lines: the target plane with the first and last plane of its stack.</summary>
        public int SetCrossReferenceLines(string frameOfReference, double[] target, double[] first, double[] last, string description)
        {
            Linker linker = Object;
            lock (linker)
            {
                linker.CrossReferenceFrameOfReference = frameOfReference;
                linker.CrossReferencePlanes = new[] { target, first, last };
            }
            return 0;
        }

        /// <summary>Binds a view to the linker (once).</summary>
        public int BindView(Guid view)
        {
            Linker linker = Object;
            lock (linker)
            {
                if (!linker.BoundViews.Contains(view))
                {
                    linker.BoundViews.Add(view);
                }
            }
            return 0;
        }

        /// <summary>The linked views changed: the display protocol is dirty.</summary>
        public int SetLinkedViewsDirty()
        {
            Linker linker = Object;
            lock (linker) { linker.LinkedViewsChanges++; }
            return 0;
        }
    }
}

namespace SE
{
    /// <summary>The sequence identifier add-on: the description of the sequence a view shows.</summary>
    public class SequenceIdentifier
    {
        public long StudyId;
        public Guid SequenceId;
        public string Description;

        public event Action<string> DescriptionChanged;

        public void ChangeDescription(string description)
        {
            Description = description;
            DescriptionChanged?.Invoke(description);
        }
    }

    public unsafe struct IMcKDPSequenceIdentifier
    {
        internal SequenceIdentifier Object { get { fixed (IMcKDPSequenceIdentifier* self = &this) { return SAL.ComObject.Server<SequenceIdentifier>(self); } } }

        public int GetSequence(out long studyId, out Guid sequenceId, out string description)
        {
            SequenceIdentifier identifier = Object;
            studyId = identifier.StudyId;
            sequenceId = identifier.SequenceId;
            description = identifier.Description;
            return 0;
        }
    }
}

namespace DPControl
{
    /// <summary>The selection control add-on: the selected view elements and the active one.</summary>
    public class SelectionControl
    {
        public readonly List<HRS.PresentationElement> Selected = new List<HRS.PresentationElement>();
        public HRS.PresentationElement Active;
        public uint Version;

        /// <summary>kind: 0 active changed, 1 added, 2 removed, 3 active removed, 4 cleared, 5 changed.</summary>
        public event Action<int, HRS.PresentationElement, HRS.PresentationElement[], uint> SelectionEvent;

        public void Raise(int kind)
        {
            HRS.PresentationElement[] selected;
            uint version;
            lock (this) { selected = Selected.ToArray(); version = ++Version; }
            SelectionEvent?.Invoke(kind, Active, selected, version);
        }
    }

    public unsafe struct IMcKEXSelectionControl
    {
        internal SelectionControl Object { get { fixed (IMcKEXSelectionControl* self = &this) { return SAL.ComObject.Server<SelectionControl>(self); } } }

        /// <summary>Selects the elements of the ids (found in the host's tree) with the first as active.</summary>
        public int SelectByIds(Guid[] ids)
        {
            List<HRS.PresentationElement> elements = new List<HRS.PresentationElement>();
            foreach (Guid id in ids)
            {
                HRS.PresentationElement element = HRS.PresentationElement.Root.Find(id);
                if (element != null)
                {
                    elements.Add(element);
                }
            }
            return Select(elements.ToArray());
        }

        public int Select(HRS.PresentationElement[] elements)
        {
            SelectionControl control = Object;
            lock (control)
            {
                control.Selected.Clear();
                control.Selected.AddRange(elements);
                control.Active = elements.Length > 0 ? elements[0] : null;
            }
            return 0;
        }
    }
}
