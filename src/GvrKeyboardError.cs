/// Errors reported by the keyboard.
public enum GvrKeyboardError {
  /// <summary>
  /// These values equal the first four GvrKeyboardEvent members, which share the same numbers.
  /// </summary>
  UNKNOWN = 0,
  SERVICE_NOT_CONNECTED = 1,
  NO_LOCALES_FOUND = 2,
  SDK_LOAD_FAILED = 3,
}
