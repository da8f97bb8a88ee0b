using UnityEngine;
using UnityEngine.EventSystems;

/// Interface to execute Unity's EventSystem events.
/// These APIs mirror the interface behaviors of Unity's [ExecuteEvents] API:
/// https://docs.unity3d.com/Manual/script-ExecuteEvents.html
///
/// The primary purpose of this interface is to decouple input modules from the implementation of
/// event dispatching. A secondary purpose is to allow third-parties to provide alterate candidates
/// for event handlers.
public interface IGvrEventExecutor {
  /// Executes the specified Unity EventSystem event handler.
  /// Parameter `target` is the game object whose event handler the execution is invoked on.
  /// This method will invoke the `functor` method on all registered event handlers on game object
  /// `target` implementing the interface T, which is the class or interface type of the handler
  /// to be invoked.
  ///
  /// The `eventData` param gives the event data this execution will associate with the event.
  /// The semantics of this data depends on the event.
  /// The `functor` param is the function to be invoked on the target, if the particular event's
  /// handler interface is registered on the target.
  /// The return value indicates whether the event was marked as used by any of its event handlers.
  ///
  /// This method does not ripple up or down the game object hierarchy.
  /// Use ExecuteHierarchy to execute an event over a game object hierarchy.
  bool Execute<T>(GameObject target, BaseEventData eventData, ExecuteEvents.EventFunction<T> functor)
      where T : IEventSystemHandler;

  /// Executes the specified Unity EventSystem event handler over the given object's hierarchy.
  /// Parameter `root` is the target of the event. This method will attempt to invoke the specified
  /// event handler on GameObjects in the hierarchy, starting on `root`, and if no valid handler
  /// is found, bubbling up to parent GameObject's and then further up in the hierarchy until a 
  /// handler is found, or reaching the root of the hierarchy. 
  ///
  /// The type parameter `T` is the class of the event handler that will be invoked on the GameObject.
  /// The `eventData` parameter is the event data each registered event handler will receive if invoked.
  /// The `functor` parameter is the function to be invoked on event handler GameObjects in the hierarchy.
  /// Returns the GameObject on which `functor` was successfully invoked, or null if the event was not handled.
  GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, ExecuteEvents.EventFunction<T> callbackFunction)
     where T : IEventSystemHandler;

  /// Gets the event handler for the event handler of type T on the `root` object's hierarchy.
  GameObject GetEventHandler<T>(GameObject root)
      where T : IEventSystemHandler;
}
