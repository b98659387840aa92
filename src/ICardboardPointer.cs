using UnityEngine;

/// \brief Defines a pointer object that can draw a reticle.
/// The reticle position can determined by the orientation of the head, the position of a pointing
/// device such as a hand or a gaze (ray from cardboard.head.transform.pos+transform.rotation).
public interface ICardboardPointer
{
  /// \brief Enable this pointer.  IE show the reticle.
  void OnGazeEnabled();

  /// \brief Disable this pointer.  IE hide the reticle.
  void OnGazeDisabled();

  /// \brief Sets the position of the pointer.
  /// For VR, it is reccomended to start the
  /// raycast inside the point in world space where the camera exists.
  void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

  /// \brief See OnGazeStart
  void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

  /// \brief See OnGazeStart
  void OnGazeExit(Camera camera, GameObject targetObject);

  /// \brief Called at the start of the trigger regardless of raycast state.
  void OnGazeTriggerStart(Camera camera);

  /// \brief Called at the end of the trigger.
  void OnGazeTriggerEnd(Camera camera);
}
