using System;
using System.Linq;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.ClinicalLogic
{
  /// <summary>
  /// Combines a ViewType and optionally a View Context (i.e. an IViewContext object which is the data context for a view
  /// of given ViewType) to form a hashable and equatable pair that can be used with collections, e.g. in Dictionaries.
  /// </summary>
  public class ViewContextTypePair : IEquatable<ViewContextTypePair>
  {
    /// <summary>
    /// ViewContext may be null to key by view type alone; such a pair hashes and compares with a
    /// null context.
    /// </summary>
    public ViewContextTypePair(ViewType viewType, IViewContext viewContext)
    {
      ViewType = viewType;
      ViewContext = viewContext;
    }

    public ViewType ViewType { get; private set; }
    public IViewContext ViewContext { get; private set; }

    public override bool Equals(object obj)
    {
      return Equals(obj as ViewContextTypePair);
    }

    public bool Equals(ViewContextTypePair other)
    {
      // ViewContext is compared by reference, so two distinct context objects never match even if
      // they are equivalent.
      return other != null && ViewType == other.ViewType && ViewContext == other.ViewContext;
    }

    public override int GetHashCode()
    {
      return (13 + (17 * ViewType.GetHashCode())) + (19 * (ViewContext == null ? 0 : ViewContext.GetHashCode()));
    }

    public override string ToString()
    {
      return string.Join(", ", ViewType.ToString(), ViewContext == null ? string.Empty : ViewContext.Id.ToString());
    }

    public static bool operator ==(ViewContextTypePair first, ViewContextTypePair second)
    {
      // object.Equals handles either side being null before calling the virtual Equals.
      return object.Equals(first, second);
    }

    public static bool operator !=(ViewContextTypePair first, ViewContextTypePair second)
    {
      return !(first == second);
    }
  }
}
