/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class DodoItemSpawnerFolder : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
		
	}
}
