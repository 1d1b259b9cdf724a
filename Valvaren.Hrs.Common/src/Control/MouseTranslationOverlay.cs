namespace Valvaren.Hrs.Common.Control
{
  using System;

  using Valvaren.Hrs.Framework;
  using Valvaren.Hrs.Framework.Control;
  using Valvaren.Hrs.Framework.Primitives;
  using Valvaren.Hrs.Framework.Primitives.Update;
  using Valvaren.Hrs.Input;
  using Valvaren.Hrs.PresentationModel;

  /// <summary>
  /// Represents an <see cref="Overlay"/> control that handles "Mouse Drag" tool events.
  /// </summary>
  public class MouseTranslationOverlay : Overlay
  {
    private static Tool[] _Tools =
    {
      CommonTools.GenericMouseDrag
    };

    private IViewContext _viewContext;
    private IUpdateResolutionMutator _updateResolutionMutator;
    /// <summary>
    /// Set when a drag starts and cleared after the first drag command, so only that first command
    /// carries true.
    /// </summary>
    private bool _beginDrag;
    private IReadOnlyState<bool> _forceFullResolution;

    /// <summary>
    /// Initializes a new instance of the <see cref="MouseTranslationOverlay"/> class.
    /// </summary>
    /// <param name="viewContext">Context of the view to be acted upon.</param>
    /// <param name="updateResolutionMutator">Changes the update resolution in the view when dragging.</param>
    /// <param name="forceFullResolution">Indicates the <see cref="MouseTranslationOverlay"/> should force a new update with the full resolution.</param>
    public MouseTranslationOverlay(
      IViewContext viewContext, 
      IUpdateResolutionMutator updateResolutionMutator,
      IReadOnlyState<bool> forceFullResolution)
      : base(_Tools)
    {
      if (viewContext == null)
      {
        throw new ArgumentNullException("viewContext");
      }

      if (updateResolutionMutator == null)
      {
        throw new ArgumentNullException("updateResolutionMutator");
      }
      
      if (forceFullResolution == null)
      {
        throw new ArgumentNullException("forceFullResolution");
      }

      _viewContext = viewContext;
      _updateResolutionMutator = updateResolutionMutator;
      _forceFullResolution = forceFullResolution;
    }

    /// <inheritdoc />
    /// <remarks>
    /// Show a clean view to the user, to intrude less while dragging.
    /// </remarks>
    protected override void OnBeginActive(InputEvent inputEvent, Tool tool)
    {
      base.OnBeginActive(inputEvent, tool);

      _beginDrag = true;

      // Hide the mouse cursor.
      this.HideCursor();
    }

    /// <inheritdoc />
    protected override void OnActive(InputEvent inputEvent, Tool tool)
    {
      // Freeze the mouse cursor to minimize the distraction to the user.
      this.HideCursor();

      // Move the mouse cursor the original place where user started dragging, so we can have finer control over the dragging delta.
      this.MoveMouse(this.InitialClickPoint);       

      // If a tool instructs a resolution change then we need to request a full resolution update.
      if (_forceFullResolution.Value)
      {
        // This runs on every drag event while the flag is true, not only once.
        _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
      }

      MouseCommands.MouseDragCommand.Execute(
        new object[]
        {
          _viewContext, 
          this.DragDelta, 
          inputEvent.Modifiers, 
          _beginDrag
        },
        null);

      // Must be cleared after the command runs, or every later move would be treated as the start
      // of a new drag.
      _beginDrag = false;
    }

    /// <inheritdoc />
    protected override void OnEndActive(InputEvent inputEvent, Tool tool)
    {
      base.OnEndActive(inputEvent, tool);

      // Show the mouse cursor.
      this.ShowCursor();
    }
  }
}
