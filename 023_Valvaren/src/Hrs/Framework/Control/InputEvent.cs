using System;
using System.Windows.Input;

namespace Valvaren.Hrs.Framework.Control {
  /// <summary>
  /// Maps to System.Windows.Forms.KeyEventArgs.  This class allows us to override WPF controls
  /// while maintaining code in the Ok framework that was developed for Windows Forms.
  /// </summary>
  public class InputEvent {
    private ModifierKeys _modifiers;
    private Key _keyCode;
    private char _keyChar;
    private Vector2 _mousePosition;
    private EventType _eventType;
    private int _wheelDelta;

    /// <summary>
    /// Mouse and wheel constructor. The key code stays 0 and the char stays '\0', so HasKeyCode is
    /// false.
    /// </summary>
    public InputEvent(EventType eventType, Vector2 mousePosition, ModifierKeys modifiers, int wheelDelta) {
      _mousePosition = mousePosition;
      _modifiers = modifiers;
      _eventType = eventType;
      _wheelDelta = wheelDelta;
    }

    /// <summary>
    /// Keyboard constructor. The wheel delta stays 0.
    /// </summary>
    public InputEvent(EventType eventType, Vector2 mousePosition, Key keyCode, char key, ModifierKeys modifiers) {
      _mousePosition = mousePosition;
      _eventType = eventType;
      _keyCode = keyCode;
      _keyChar = key;
      _modifiers = modifiers;
    }


    /// <summary>
    /// Gets the key data and modifiers for combination keys such as Control+A for this event.
    /// </summary>
    public ModifierKeys Modifiers {
      get { return _modifiers; }
    }

    /// <summary>
    /// Gets the keyboard code for a KeyDown or KeyUp event.
    /// </summary>
    public Key KeyCode {
      get { return _keyCode; }
    }

    /// <summary>
    /// Gets the character value of keyboard code.
    /// </summary>
    public char KeyValue {
      get { return _keyChar; }
    }

    /// <summary>
    /// Without a key code, a mouse event yields the '\0' character as a one-character string.
    /// </summary>
    public string KeyAsString {
      get {
        if (!HasKeyCode) {
          return _keyChar.ToString();
        }
        else {
          return _keyCode.ToString();
        }
      }
    }

    /// <summary>
    /// Shows whether this is a special key (arrows, etc.) or a normal text-producing key.
    /// </summary>
    public bool IsTextKey {
      get { return (_eventType == EventType.KeyboardChar); }
    }

    /// <summary>
    /// If this event has a key code
    /// 
    /// Use KeyboardDown and KeyboardUp for events that don't produce chars for the true keycode if you need to
    /// </summary>
    public bool HasKeyCode {
      // A key code equal to 0 is treated as no key.
      get { return _keyCode != 0; }
    }

    /// <summary>
    /// Current mouse position if a mouse event;
    /// </summary>
    public Vector2 Point {
      get {
        return _mousePosition;
      }
    }

    public EventType EventType {
      get { return _eventType; }
    }

    public bool IsKeyboardEvent {
      get { return _eventType == EventType.KeyboardDown || _eventType == EventType.KeyboardUp || _eventType == EventType.KeyboardChar; }
    }

    /// <summary>
    /// Any type that is neither Timed nor a keyboard type counts as a mouse event, so a new event
    /// type falls here by default.
    /// </summary>
    public bool IsMouseEvent {
      get { return _eventType != EventType.Timed && !IsKeyboardEvent; }
    }

    public bool IsHoverEvent {
      get { return (_eventType == EventType.MouseMove); }
    }

    public int WheelDelta {
      get { return _wheelDelta; }
    }

    /// <summary>
    /// Shallow copy. Offset on the copy changes only the copy's own position field.
    /// </summary>
    public object Clone() {
      return MemberwiseClone();
    }

    /// <summary>
    /// Converts the position into the parent's coordinates by adding the offset, and changes this
    /// event in place.
    /// </summary>
    public void Offset(Vector2 offsetToParent) {
      _mousePosition += offsetToParent;
    }

    public override string ToString() {
      var ret = "Type: " + EventType.ToString() + "; ";
      if (IsKeyboardEvent) {
        ret += "Key code: " + KeyCode + "; " + "Key char: \"" + KeyValue + "\"; ";
      }

      ret += Point.ToString();
      return ret;
    }
  }
}
