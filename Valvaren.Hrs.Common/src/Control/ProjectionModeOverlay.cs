namespace Valvaren.Hrs.Common.Control
{
  using System;

  using Valvaren.Hrs.Common.Dictionary.Control;
  using Valvaren.Hrs.Common.Message;
  using Valvaren.Hrs.Framework.Control;
  using Valvaren.Hrs.Framework.Message;

  /// <summary>
  /// An <see cref="Overlay"/> that handles tools to change a display protocol's projection mode.
  /// </summary>
  public class ProjectionModeOverlay : Overlay
  {
    /// <summary>
    /// Tools implemented by this overlay.
    /// </summary>
    private static Tool[] _Tools =
    {
      CommonTools.ProjectionModeMIP,
      CommonTools.ProjectionModeAveIP,
      CommonTools.ProjectionModeMinIP
    };

    /// <summary>
    /// State indicating that the slab thickness is not the thinnest possible.
    /// </summary>
    private readonly IReadOnlyState<bool> _slabIsNotMinimum;

    /// <summary>
    /// The current projection mode of the display protocol.
    /// </summary>
    private readonly IReadOnlyState<ProjectionMode> _projectionMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectionModeOverlay"/> class.
    /// </summary>
    /// <param name="projectionMode">The current projection mode of the display protocol.</param>
    /// <param name="slabIsNotMinimum">A value indicating whether or not the slab is less than the minimum thickness.</param>
    public ProjectionModeOverlay(IReadOnlyState<ProjectionMode> projectionMode, IReadOnlyState<bool> slabIsNotMinimum)
      : base(_Tools)
    {
      if (projectionMode == null)
      {
        throw new ArgumentNullException("projectionMode");
      }

      if (slabIsNotMinimum == null)
      {
        throw new ArgumentNullException("slabIsNotMinimum");
      }

      _projectionMode = projectionMode;
      _slabIsNotMinimum = slabIsNotMinimum;

      // Tool availability follows this state, as the activation test reads it.
      AcceptInput("SlabIsNotMinimum", _slabIsNotMinimum);
      // Each change to the mode state is broadcast again, so listeners learn the mode the handler
      // actually applied.
      AcceptRelayInput(_projectionMode, RelayProjectionModeNotification);
    }

    /// <summary>
    /// Override adding test to determine if tool can be activated.
    /// </summary>
    /// <param name="tool">Tool to test.</param>
    /// <returns>If the slab is not the minimum thickness.</returns>
    protected override bool OnTestImperativeEventInternal(Tool tool)
    {
      // All three modes are refused at the thinnest slab, where a projection over one slice would
      // look the same.
      return _slabIsNotMinimum.Value;
    }

    /// <summary>
    /// Handle the activation of one of the projection mode tools.
    /// </summary>
    /// <param name="tool">The activated tool.</param>
    /// <returns>True if the tool was activated.</returns>
    protected override bool OnImperativeEventInternal(Tool tool)
    {
      // Determine the appropriate request to broadcast
      ProjectionMode projectionMode;

      if (tool.Id == ToolIds.ProjectionModeMIP)
      {
        projectionMode = ProjectionMode.Maximum;
      }
      else if (tool.Id == ToolIds.ProjectionModeAveIP)
      {
        projectionMode = ProjectionMode.Average;
      }
      else if (tool.Id == ToolIds.ProjectionModeMinIP)
      {
        projectionMode = ProjectionMode.Minimum;
      }
      else
      {
        // If we somehow get getting an unexpected tool, then throw an exception.
        throw new ArgumentException("Unsupported tool: " + tool.Id);
      }

      // Request the change
      MessageBroadcaster.Instance.Broadcast(new SetProjectionModeMessage(this.CreateMessageSource(), projectionMode));

      return true;
    }

    /// <summary>
    /// Relays a notification about the projection mode that was handled by the display protocol handler.
    /// </summary>
    private void RelayProjectionModeNotification()
    {
      MessageBroadcaster.Instance.Broadcast(new SetProjectionModeMessage(this.CreateMessageSource(), _projectionMode.Value));
    }
  }
}
