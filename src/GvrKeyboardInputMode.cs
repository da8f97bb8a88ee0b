/// Input mode of the keyboard.
public enum GvrKeyboardInputMode {
  /// <summary>
  /// DEFAULT is 0, so an enum field left unset means the default input mode.
  /// </summary>
  DEFAULT = 0,
  NUMERIC = 1,
}
