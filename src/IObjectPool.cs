using System;
using UnityEngine;

/// Common base interface for object pools implementations.
public interface IObjectPool : IDisposable
{
  /// The number of currently allocated objects.
  int NumAllocatedObjects { get; }

  /// Whether the pool is empty. If it is non-empty, users should
  /// expect that GetObject will return a pre-allocated object.
  bool IsPoolEmpty { get; }

  /// Whether the pool quota has been reached and can no longer supply objects.
  bool IsPoolFull { get; }

  /// Clears the object pool.
  void Clear();

  /// Allocate objects in bulk.
  void Allocate(int amount);
}
