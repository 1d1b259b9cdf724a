using System;

namespace Valvaren.Hrs.Framework.Control {
  /// <summary>
  /// A helper class to make dealing with Focus values more streamlined and simpler. By default your "Handle" method's return
  /// value will be NoFocus. This means all events passed to your control but not captured by another control will
  /// continue to be passed to your control.
  /// 
  /// Return "HighlightFocus" (a.k.a. just focus) to specify that you "captured" this event, but you don't need the cursor in another
  /// position or wish to handle keyboard events. Use this for Hit testing events and the like.
  /// 
  /// Return KeyboardFocus to specify that you "captured" this event, but you don't need the cursor in another position.
  /// Use this to temporarily gain the ability to handle keyboard events until a later event.
  /// 
  /// Return FullFocus to specify that you "capture" this event, but you really need to guarantee the cursor to be 
  /// at a certain position, not even move outside of the view, until you release it. Use this for things like window
  /// leveling handling or interactng with a window's 3D control item handles.
  /// 
  /// Return ForceLoseKeyboardFocus to specify that you are releasing keyboard focus.  This flag is used along with KeyboardFocus.  
  /// (i.e. FeedbackMethods.KeyboardFocus | FeedbackMethods.ForceLoseKeyboardFocus)
  /// </summary>
  public class Feedback {
    /// <summary>
    /// Defaults to None, so a Feedback built with no arguments reports NotHandled.
    /// </summary>
    private FocusTypes _focusType;
    private Vector2? _newCursorPosition;
    /// <summary>
    /// Starts true, so a key is treated as consumed unless a handler clears it.
    /// </summary>
    private bool _keyConsumed = true;

    public Feedback() { }

    /// <summary>
    /// Asking for keyboard focus and losing it in the same flags throws InvalidOperationException.
    /// Either flag alone is fine.
    /// </summary>
    public Feedback(FocusTypes focusType) : this() {
      this._focusType = focusType;
      // Note: I separated the below logic out from the initialization above just in case the build get's troubled due
      // to field instantiations not having executed until their first use before the code in my method's body executes
      if (FocusTypeIncludes(FocusTypes.ForceLoseKeyboardFocus) && FocusTypeIncludes(FocusTypes.KeyboardFocus)) {
        throw new InvalidOperationException("You can't request keyboard focus and lose it at the same time");
      }

    }

    public Feedback(FocusTypes focusType, Vector2? newCursorPosition)
      : this(focusType) {
      this._newCursorPosition = newCursorPosition;
    }

    /// <summary>
    /// True when any bit of the argument is set in the focus type, not only when all of them are.
    /// Passing None always gives false.
    /// </summary>
    public bool FocusTypeIncludes(FocusTypes focusTypes) {
      return ((focusTypes & this._focusType) != 0);
    }

    public bool KeyConsumed {
      get { return _keyConsumed; }
      set { _keyConsumed = value; }
    }

    public FocusTypes FocusType {
      get { return _focusType; }
      // This setter skips the constructor's check, so conflicting keyboard flags can still be set
      // through it.
      set { _focusType = value; }
    }

    public static FocusTypes NoFocus {
      get { return FocusTypes.None; }
    }

    public static FocusTypes HighlightFocus {
      get { return FocusTypes.HighlightFocus; }
    }

    /// <summary>
    /// Same value as HighlightFocus, kept under a second name.
    /// </summary>
    public static FocusTypes ChangeCursor {
      get { return FocusTypes.HighlightFocus; }
    }

    public static FocusTypes KeyboardFocus {
      get { return FocusTypes.KeyboardFocus; }
    }

    /// <summary>
    /// Same value as KeyboardFocus.
    /// </summary>
    public static FocusTypes KeyHandled {
      get { return FocusTypes.KeyboardFocus; }
    }

    public static FocusTypes FullFocus {
      get { return FocusTypes.FullFocus; }
    }

    /// <summary>
    /// Same value as FullFocus.
    /// </summary>
    public static FocusTypes CaptureInput {
      get { return FocusTypes.FullFocus; }
    }

    public static FocusTypes ForceLoseKeyboardFocus {
      get { return FocusTypes.ForceLoseKeyboardFocus; }
    }


    /// <summary>
    /// True only for exactly None. Any flag at all counts as handled.
    /// </summary>
    public bool NotHandled {
      get { return _focusType == FocusTypes.None; }
    }

    /// <summary>
    /// Null means the cursor is left where it is.
    /// </summary>
    public Vector2? NewCursorPosition {
      get { return _newCursorPosition; }
      set { _newCursorPosition = value; }
    }
  }
}
