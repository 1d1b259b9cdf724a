using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.PresentationModel.WindowInfrastructure;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Policies
{
  /// <summary>
  /// Creates VolumePropertiesAndServices instances for the HRS. It is intended that composite or multi-view classes 
  /// (e.g. object/table layout classes) should use this factory to create reliable VPS instances to assign to their
  /// contained views. 
  /// </summary>
  /// <remarks>
  /// The classic case is the MammoX view types, which allow ADs (external SPRs) to be moved to/from from the 
  /// monitor, and therefore need to understand how many VPS instances exist or need to be created to support
  /// the socked view type collection they manage. 
  /// </remarks>
  public class VolumePropertiesAndServicesFactory
  {
    private readonly Func<IContextCommon, IVolume3d> _getVolume;
    private readonly Func<IContextCommon, ISequence> _getSequence;
    private readonly Func<IContextApplication,GantryTiltValidationSettings> _getGantryTiltValidationSettings;
    private readonly Func<IVolume3d, VolumePropertiesAndServices> _getExistingInstanceForVolume;
    private Reference<VolumePropertiesAndServices> _createdInstance;

    private VolumePropertiesAndServicesFactory(Func<IContextCommon, IVolume3d> getVolume, 
      Func<IContextCommon, ISequence> getSequence,
      Func<IContextApplication, GantryTiltValidationSettings> getGantryTiltValidationSettings,
      Func<IVolume3d, VolumePropertiesAndServices> getExistingInstanceForVolume)
    {
      _getVolume = getVolume;
      _getSequence = getSequence;
      _getGantryTiltValidationSettings = getGantryTiltValidationSettings;
      _getExistingInstanceForVolume = getExistingInstanceForVolume;
    }

    /// <summary>
    /// Create a factory that will retrieve volumes and sequences for assiocated IContextCommon instances. Presumes
    /// that the view types specified are used across the same set of volumes. 
    /// </summary>
    /// <remarks>
    /// Relies on the XAML having declared volume and sequence in the IContextCommon hierarchy. 
    /// </remarks>
    /// <exception cref="ArgumentException">One of the supplied types may exist as a member of a compound or swappable
    /// view but is not supported by VolumePropertiesAndServicesFactory. </exception>
    public static VolumePropertiesAndServicesFactory CreateForViewTypes(IEnumerable<ViewType> socketViewTypes,
      Func<IVolume3d, VolumePropertiesAndServices> getExistingInstanceForVolume)
    {
      // An SPR view must be the only view type in the group, because it needs its own gantry tilt
      // validation settings.
      if (socketViewTypes.Contains(ViewTypes.Spr))
      {
        var otherTypes = from viewType in socketViewTypes
          where !viewType.Equals(ViewTypes.Spr)
          select viewType;
        // Duplicate types are removed so the error message names each incompatible type once.
        var otherViewStrings = (from type in otherTypes.Distinct() select type.Id).ToArray();
        if (otherViewStrings.Any())
        {
          throw new ArgumentException(
            String.Format(CultureInfo.InvariantCulture,
              "A group of views cannot contain other view types ({0}) if it contains a {1} view " +
              "(the volume validation rules are incompatible).", string.Join(",", otherViewStrings),
              ViewTypes.Spr.Id),
            "socketViewTypes");
        }
        return CreateForSelectedVolume(GantryTiltValidationSettings.CreateForSpr, getExistingInstanceForVolume);
      }
      return CreateForSelectedVolume(GantryTiltValidationSettings.Create, getExistingInstanceForVolume);
    }

    /// <summary>
    /// Create a factory that will return the described volume and sequence for any IContextCommon instance. 
    /// Views created should reference the same VPS instance.
    /// </summary>
    /// <remarks>
    /// Relies on the XAML having declared volume and sequence in the IContextCommon hierarchy. 
    /// </remarks>
    public static VolumePropertiesAndServicesFactory CreateForSelectedVolume(IVolume3d volume, ISequence sequence)
    {
      PreconditionHelper.CheckNotNull(volume, "volume");
      PreconditionHelper.CheckNotNull(sequence, "sequence");
      // The volume and sequence are held through Reference wrappers rather than captured directly
      // in the lambdas.
      var weakVolume = new Reference<IVolume3d>(volume);
      var weakSequence = new Reference<ISequence>(sequence);
      // This factory reuses the instance its last GetOrCreate call built, while a view keeps it.
      VolumePropertiesAndServicesFactory factory = null;
      factory = new VolumePropertiesAndServicesFactory(unused => weakVolume.RefersTo, unused => weakSequence.RefersTo,
        GantryTiltValidationSettings.Create, unused => factory._createdInstance.RefersTo);
      return factory;
    }

    /// <summary>
    /// For the volume as defined by IContextCommon, returns the VPS instance to use. Presumes that an IParentContext
    /// hierarchy has been declared in XAML or code appropriately, such that appropriate bindings exist for the volume
    /// and sequence as these are required to construct a VPS instance. 
    /// </summary>
    /// <exception cref="ArgumentException">View context does not have a volume or sequence declared/bound. </exception>
    public VolumePropertiesAndServices GetOrCreate<TViewContext>(TViewContext viewContext) where TViewContext:IContextCommon,IContextApplication
    {
      return GetOrCreate(viewContext, viewContext);
    }

    /// <summary>
    /// For the volume as defined by IContextCommon, returns the VPS instance to use. Presumes that an IParentContext
    /// hierarchy has been declared in XAML or code appropriately, such that appropriate bindings exist for the volume
    /// and sequence as these are required to construct a VPS instance. 
    /// </summary>
    /// <remarks>
    /// Generally this is identical to <see cref="GetOrCreate{TViewContext}"/>, but where the volume is an 
    /// argument to the window, there is not a useful application binding related to application context. 
    /// </remarks>
    /// <exception cref="ArgumentException">View context does not have a volume or sequence declared/bound. </exception>
    public VolumePropertiesAndServices GetOrCreate(IContextCommon volumeContext, IContextApplication applicationContext)
    {
      // The volume is resolved first because it is the key used to look up an instance already in
      // use.
      IVolume3d volume = _getVolume(volumeContext);
      VolumePropertiesAndServices existingVps = _getExistingInstanceForVolume(volume);
      if (existingVps != null)
      {
        return existingVps;
      }
      // A newly created instance is recorded here only weakly, so reuse depends on the
      // getExistingInstanceForVolume delegate and on a view keeping the instance.
      var createdInstance = VolumePropertiesAndServices.CreateForSelectedVolume(volume, _getSequence(volumeContext),
        _getGantryTiltValidationSettings(applicationContext), GetSegmentationThreadCount(applicationContext), 
        GetHuDimmingInterval(applicationContext));
      _createdInstance = new Reference<VolumePropertiesAndServices>(createdInstance);
      return createdInstance;
    }

    /// <summary>
    /// Volume and sequence are read from the context bindings at call time, so the result follows
    /// whatever the view context currently holds.
    /// </summary>
    private static VolumePropertiesAndServicesFactory CreateForSelectedVolume(
      Func<IContextApplication, GantryTiltValidationSettings> getGantryTiltValidationSettings, 
      Func<IVolume3d, VolumePropertiesAndServices> getExistingInstanceForVolume)
    {
      return new VolumePropertiesAndServicesFactory(GetVolumeStateValue, GetSequenceStateValue,
        getGantryTiltValidationSettings, getExistingInstanceForVolume);
    }

    private static IVolume3d GetVolumeStateValue(IContextCommon volumeContext)
    {
      PreconditionHelper.CheckNotNull(volumeContext, "volumeContext");
      // Gives back whatever the binding holds at this moment, so it can return a different volume
      // on a later call.
      return volumeContext.Volume3d.Value;
    }

    private static ISequence GetSequenceStateValue(IContextCommon volumeContext)
    {
      PreconditionHelper.CheckNotNull(volumeContext, "volumeContext");
      return volumeContext.Sequence.Value;
    }

    private static int GetSegmentationThreadCount(IContextApplication applicationContext)
    {
      PreconditionHelper.CheckNotNull(applicationContext, "applicationContext");
      return applicationContext.SegmentationThreadCount;
    }

    private static Range GetHuDimmingInterval(IContextApplication applicationContext)
    {
      PreconditionHelper.CheckNotNull(applicationContext, "applicationContext");
      return applicationContext.HuDimmingInterval;
    }
  }
}
