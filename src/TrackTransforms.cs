using UnityEngine;

public enum TrackDirection { Forward, Left, Right, SlightLeft, SlightRight, Either}

/// <summary>
/// Data-only list of track points and the turn direction for one track piece.
/// </summary>
public class TrackTransforms : MonoBehaviour
{
    public Transform[] Points;            //The transforms belonging to the track.
    public TrackDirection Direction;             //The direction the track will move in.
}
