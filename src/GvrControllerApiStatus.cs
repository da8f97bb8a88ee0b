/// Status of the controller API.
public enum GvrControllerApiStatus {
  Error = -1,
  /// <summary>
  /// Only Ok is 0; every other value names a reason the API cannot be used.
  /// </summary>
  Ok = 0,
  Unsupported = 1,
  NotAuthorized = 2,
  Unavailable = 3,
  ApiServiceObsolete = 4,
  ApiClientObsolete = 5,
  ApiMalfunction = 6,
}
