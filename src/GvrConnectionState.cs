/// Connection state of the controller.
public enum GvrConnectionState {
  /// <summary>
  /// Error is -1; the other states run from Disconnected at 0 to Connected at 3.
  /// </summary>
  Error = -1,
  Disconnected = 0,
  Scanning = 1,
  Connecting = 2,
  Connected = 3,
}
