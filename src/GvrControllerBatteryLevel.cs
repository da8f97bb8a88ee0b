/// Battery level of the controller.
public enum GvrControllerBatteryLevel {
  /// <summary>
  /// CriticalLow 1 through Full 5 increase with charge, so they compare numerically.
  /// </summary>
  Error = -1,
  Unknown = 0,
  CriticalLow = 1,
  Low = 2,
  Medium = 3,
  AlmostFull = 4,
  Full = 5,
}
