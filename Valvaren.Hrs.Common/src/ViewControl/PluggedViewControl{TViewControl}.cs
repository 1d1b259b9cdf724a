/*
 * Gives a plugged view control typed access to the view control it wraps, so callers get a
 * TViewControl back without casting; the constructor passes each argument unchanged to the base
 * class.
 */
namespace Valvaren.Hrs.Common.ViewControl
{
  using System;

  using Valvaren.Hrs.Common.Policies;

  using Framework.Message;
  using Framework.ViewControl;

  public class PluggedViewControl<TViewControl> : PluggedViewControl where TViewControl : IViewControl
  {
    public PluggedViewControl(
     Func<MessageSource> createMessageSource,
     Func<MessageReceiver> createAndAttachLoopbackMessageReceiver,
     Func<MessageReceiver> createAndAttachExternalMessageReceiver,
     VolumePropertiesAndServices volumePropertiesAndServices,
     TViewControl viewControl )
      : base(
      createMessageSource,
      createAndAttachLoopbackMessageReceiver,
      createAndAttachExternalMessageReceiver,
      volumePropertiesAndServices,
      viewControl )
    {
    }

    /// <summary>
    /// Hides the base ViewControl property rather than overriding it, so a caller holding the
    /// non-generic base type still gets the untyped value.
    /// </summary>
    public new TViewControl ViewControl
    {
      get
      {
        // Throws InvalidCastException if the base returns an object that is not a TViewControl.
        return (TViewControl)base.ViewControl;
      }
    }
  }
}
