using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using log4net;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.ViewControl;

namespace Valvaren.Hrs.Common.Cache
{
  /// <summary>
  /// Class that provides a primary visualizer error code with some prioritized logic.
  /// </summary>
  /// <remarks>
  /// We have to prioritize some other important errors.  Returning the first true
  /// error is a good approach here since we simply create the most important error
  /// cases first.
  /// </remarks>
  public class VisualizerError : SimpleDerivedStateCache<VisualizerErrorCode>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VisualizerError"/> class.
    /// </summary>
    /// <param name="errorCases">The dictionary of error cases.</param>
    public VisualizerError(ICollection<KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>> errorCases)
    {
      // The collection is kept as given, so its enumeration order is the priority order that
      // DoComputation relies on.
      _errorCases = errorCases;

      int errorInputIndex = 0;
      // Each key is registered as a separately named input so a change in any error condition
      // recomputes the derived state.
      foreach (IReadOnlyState<bool> errorInput in _errorCases.Select(o => o.Key))
      {
        // Input names are built from the position in the collection, for example errorCase0
        // through errorCase7 for eight cases.
        AcceptInput(string.Format(CultureInfo.InvariantCulture, "errorCase{0}", errorInputIndex), errorInput);
        ++errorInputIndex;
      }
    }

    /// <summary>
    /// Creates an instance of the <see cref="VisualizerError"/> class.
    /// </summary>
    /// <param name="viewControlException">The exception returned from the view control.</param>
    /// <param name="viewIsLicensed">Indicates whether or not the view is licensed.</param>
    /// <param name="volumeServiceIsAvailable">Indicates whether or not the volume service is available.</param>
    /// <param name="volumeServiceHasBeenReleasedDueToInsufficientResources">
    /// Indicates whether or not the volume service has been released due to insufficient resources.
    /// </param>
    /// <param name="resourcesAvailableForVolume">Indicates the status of the available resources.</param>
    /// <param name="resourceRequired">Indicates the required resources for the volume.</param>
    /// <returns>The <see cref="VisualizerError"/> for the given cases.</returns>
    public static VisualizerError Create(
      IReadOnlyState<Exception> viewControlException,
      IReadOnlyState<bool> viewIsLicensed,
      IReadOnlyState<bool> volumeServiceIsAvailable,
      IReadOnlyState<bool> volumeServiceHasBeenReleasedDueToInsufficientResources,
      IReadOnlyState<ResourcesStatus> resourcesAvailableForVolume,
      ResourcesStatus resourceRequired)
    {
      // Available only when every flag in resourceRequired is also set; None as the requirement is
      // always satisfied.
      IReadOnlyState<bool> hasAvailableResources = new DelegateDerivedState<ResourcesStatus, bool>(
        resourcesAvailableForVolume, resourceStatus => (resourceStatus & resourceRequired) == resourceRequired);
      // Any non-zero status counts as sufficient, so only ResourcesStatus.None raises the
      // insufficient-resources case.
      IReadOnlyState<bool> hasSufficientResources = new DelegateDerivedState<ResourcesStatus, bool>(
        resourcesAvailableForVolume, resourceStatus => resourceStatus != ResourcesStatus.None);

      // Each key is true when the condition is healthy and its code applies only when the key is
      // false. Entries are in priority order: licensing first, then exceptions, connection, and
      // resource checks last.
      var errorCases = new List<KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>>
      {
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          viewIsLicensed, VisualizerErrorCode.ViewUnlicensed),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          viewControlException.Derived(ex => ex == null || !(ex is ObjectPoolOutOfMemoryException)),
          VisualizerErrorCode.InsufficientResourcesForView),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          viewControlException.Derived(ex => ex == null || !(ex is VolumeServiceInsufficientResourcesException)),
          VisualizerErrorCode.InsufficientResourcesForVolume),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          volumeServiceHasBeenReleasedDueToInsufficientResources.Derived(o => !o),
          VisualizerErrorCode.InsufficientResourcesForVolume),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          volumeServiceIsAvailable, VisualizerErrorCode.ConnectionFailed),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          viewControlException.Derived(ex => ex == null), VisualizerErrorCode.UnhandledException),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          hasSufficientResources, VisualizerErrorCode.InsufficientResourcesForVolume),
        new KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>(
          hasAvailableResources,  VisualizerErrorCode.InsufficientResourcesForView)
      };
      // Passing a List keeps the insertion order that defines which error wins.
      return new VisualizerError(errorCases);
    }

    /// <summary>
    /// Computes the error required to display for visualizer service.
    /// </summary>
    /// <returns>The radiology workspace visualizer error code.</returns>
    protected override VisualizerErrorCode DoComputation()
    {
      // Cases whose key is false are failures; entries mapped to None are ignored even when their
      // key is false.
      var failedErrors = _errorCases.Where(o => !o.Key.Value && o.Value != VisualizerErrorCode.NoError).ToList();

      if (failedErrors.Any())
      {
        // The first failure in collection order wins, so only the highest-priority error is
        // reported and logged.
        VisualizerErrorCode errorCode = failedErrors.First().Value;
        _Log.ErrorFormat(CultureInfo.InvariantCulture, "Visualizer error: {0}", errorCode);
        return errorCode;
      }

      // Reached when every key is true or every failing entry maps to None.
      return VisualizerErrorCode.NoError;
    }

    #region private members

    private readonly ICollection<KeyValuePair<IReadOnlyState<bool>, VisualizerErrorCode>> _errorCases;
    private static readonly ILog _Log = LogManager.GetLogger(typeof(VisualizerError));

    #endregion
  }
}
