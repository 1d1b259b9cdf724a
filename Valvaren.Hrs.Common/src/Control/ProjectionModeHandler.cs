namespace Valvaren.Hrs.Common.Control
{
  using System;

  using Valvaren.Hrs.Common.Message;
  using Valvaren.Hrs.Framework.Message;

  /// <summary>
  /// Handles messages regarding the projection mode of a display protocol.
  /// </summary>
  public class ProjectionModeHandler
  {
    /// <summary>
    /// Reference to the projection mode.
    /// </summary>
    private IReadWriteState<ProjectionMode> _projectionMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectionModeHandler"/> class.
    /// </summary>
    /// <param name="projectionMode">The projection mode state.</param>
    public ProjectionModeHandler(IReadWriteState<ProjectionMode> projectionMode)
    {
      if (projectionMode == null)
      {
        throw new ArgumentNullException("projectionMode");
      }

      _projectionMode = projectionMode;
    }

    /// <summary>
    /// Handle the incoming message to set the projection mode.
    /// </summary>
    /// <param name="message">Message to set the projection mode.</param>
    public void HandleSetProjectionMode(SetProjectionModeMessage message)
    {
      // No check is made on the mode; any value in the message is written to the state, and that
      // state relays it back out as a notification.
      _projectionMode.Value = message.ProjectionMode;
    }
  }
}
