using System;

namespace VeldeVo {
  /// <summary>
  /// Internal exception that carries only a message and is not visible outside this assembly.
  /// </summary>
  internal class ClipperException: Exception {
    public ClipperException (string description) : base(description) {}
  } // end ClipperException
} // end namespace
