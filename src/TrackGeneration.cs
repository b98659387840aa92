/*
 * Builds a track of 60 pieces at startup, starting at StartPosition, with each piece placed at the
 * first point of the piece before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackGeneration : MonoBehaviour {
    public Transform StartPosition;
    private Transform _curTransform;
    public List<GameObject> TrackPrefabs;
    private int _maxTracks = 60;
    private GameObject _lastTrack;

	// Use this for initialization
	void Start () {
        _curTransform = StartPosition;

        int randomIndex =  Random.Range(0, TrackPrefabs.Count - 1);
        
        // The first piece is always the first prefab.
        GameObject prefabToSpawn = TrackPrefabs[0];
        GameObject newTrack = Instantiate(prefabToSpawn, _curTransform.position, _curTransform.rotation) as GameObject;
        _curTransform = newTrack.GetComponent<TrackTransforms>().Points[0];
        _lastTrack = newTrack;

        for (int i = 1; i < _maxTracks; i++)
        {
            randomIndex = Random.Range(0, TrackPrefabs.Count);
            // A new random index is drawn while the candidate has the same direction as the last
            // piece, unless that direction is Either, so only Either pieces can follow a piece of
            // the same direction.
            while (TrackPrefabs[randomIndex].GetComponent<TrackTransforms>().Direction == _lastTrack.GetComponent<TrackTransforms>().Direction && TrackPrefabs[randomIndex].GetComponent<TrackTransforms>().Direction!=TrackDirection.Either)
            {
                randomIndex = Random.Range(0, TrackPrefabs.Count);
            }

            prefabToSpawn = TrackPrefabs[randomIndex];
            newTrack = Instantiate(prefabToSpawn, _curTransform.position, _curTransform.rotation) as GameObject;
            // The new piece's Points[0] is where the next piece attaches.
            _curTransform = newTrack.GetComponent<TrackTransforms>().Points[0];
            _lastTrack = newTrack;


        }
	}
}
