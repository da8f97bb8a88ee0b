using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// The interface contract for the GvrPointerInputModule.
/// Delegates and tasks may be injected by providing different implementations.
public interface IGvrInputModuleController {
  /// The Unity event system used by this input module.
  EventSystem eventSystem { get; }

  /// The list of results from the Unity raycasting step.
  List<RaycastResult> RaycastResultCache { get; }

  /// Whether the event system should activate.
  /// Unity's [EventSystem] requires specific input modules to ask the event
  /// system to be activated.
  bool ShouldActivate();

  /// Deactivates the input module.
  void Deactivate();

  /// Determines the closest common `GameObject` of two objects.
  GameObject FindCommonRoot(GameObject g1, GameObject g2);

  /// Gets Unity's event system data.
  BaseEventData GetBaseEventData();

  /// Gets the first valid `RaycastResult` from the sorted raycast candidates.
  RaycastResult FindFirstRaycast(List<RaycastResult> candidates);
}
