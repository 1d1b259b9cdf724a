/*
 * Models orientation labels for the four sides of a view. Each PatientOrientationLabel holds
 * display text, up to three PatientOrientation values and a caution flag, and
 * PatientOrientationLabels groups one label per side. PatientOrientationLabelsService only stores
 * a provider factory in a static field that callers set and read.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Valvaren.Hrs.DomainObjects
{
  /// <summary>
  /// 3d space patient posture.
  /// </summary>
  public class PatientOrientationLabel
  {
    /// <summary>
    /// Default label: empty text, a one-element list whose element is Unknown (the enum's zero
    /// value), and IsCaution set to true.
    /// </summary>
    public PatientOrientationLabel() : this("", new List<PatientOrientation>(new PatientOrientation[1]), true)
    {
    }

    public PatientOrientationLabel(string label, IList<PatientOrientation> orientation) : this(label, orientation, false)
    {
    }

    public PatientOrientationLabel(string label, IList<PatientOrientation> orientation, bool isCaution)
    {
      if(orientation == null)
      {
        throw new ArgumentNullException("orientation");
      }
      // Empty lists are accepted; only null and lists with more than three entries are rejected.
      // The list is stored as given, not copied.
      if(orientation.Count > 3)
      {
        throw new ArgumentOutOfRangeException("orientation", "The orientation parameter should have a maximum of 3 elements");
      }
      Label = label;
      IsCaution = isCaution;
      Orientation = orientation;
    }

    public String Label { get; private set; }

    public Boolean IsCaution { get; private set; }

    public IList<PatientOrientation> Orientation { get; private set; }
  }

  public class PatientOrientationLabels
  {
    /// <summary>
    /// Four separate default labels, so every side starts with empty text and caution set.
    /// </summary>
    public PatientOrientationLabels() : this(new PatientOrientationLabel(), new PatientOrientationLabel(), new PatientOrientationLabel(), new PatientOrientationLabel())
    {
    }

    public PatientOrientationLabels(PatientOrientationLabel left, PatientOrientationLabel top, PatientOrientationLabel right, PatientOrientationLabel bottom)
    {
      Left = left;
      Top = top;
      Right = right;
      Bottom = bottom;
    }

    public PatientOrientationLabel Left { get; private set; }

    public PatientOrientationLabel Right { get; private set; }

    public PatientOrientationLabel Top { get; private set; }

    public PatientOrientationLabel Bottom { get; private set; }
  }

  public static class PatientOrientationLabelsService
  {
    private static IPatientOrientationLabelsProviderFactory _factory;
    public static IPatientOrientationLabelsProviderFactory ProviderFactory
    {
      get { return _factory; }

      set { _factory = value; }
    }
  }
}
