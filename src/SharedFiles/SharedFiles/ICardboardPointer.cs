using UnityEngine;

/// <summary>
/// Receives gaze and trigger callbacks with the gazing camera. Only the OnGazeStart target is
/// documented as possibly null.
/// </summary>
public interface ICardboardPointer {

  void OnGazeEnabled();
  void OnGazeDisabled();

  // When a new object is gazed at (including to no object at all, in which case
  // the targetObject is null).
  void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
  void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
  void OnGazeExit(Camera camera, GameObject targetObject);

  void OnGazeTriggerStart(Camera camera);
  void OnGazeTriggerEnd(Camera camera);
}
