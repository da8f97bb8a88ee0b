using System;
using UnityEngine;

/// Interface for implementing scene transitions such as a gradual fade out.
public interface IUITransition {
  /// Starts the transition.
  /// The transition system should gradually play a transition in animation on the
  /// given `toTransition` object.
  ///
  /// The complete callback should be called when the animation is considered finished.
  ///
  /// The interrupt callback should be called when the use of the object is considered taken away
  /// from the animation.
  void TransitionIn(Transform toTransition, Action completeCallback, Action interruptCallback);

  /// Starts an ending transition.
  /// The transition system should gradually play a transition out animation on the
  /// given `toTransition` object.
  void TransitionOut(Transform toTransition, Action completeCallback, Action interruptCallback);
}
