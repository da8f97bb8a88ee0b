using UnityEngine;
using UnityEngine.EventSystems;

/// The interface contract for GvrPointer hover handlers.
/// The semantic behavior of the event handling is expected to follow
/// Unity's EventSystems ExecuteEvent [patterns](https://docs.unity3d.com/Manual/script-ExecuteEvents.html) following [EventSystem functionality](https://docs.unity3d.com/Manual/EventSystem.html).
public interface IGvrPointerHoverHandler : IEventSystemHandler {
  /// The callback when a particular `GameObject` is actively hovered on.
  void OnGvrPointerHover(PointerEventData eventData);
}
