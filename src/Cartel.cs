using UnityEngine;

/// <summary>
/// Holds a root reference and a car name; there is no behaviour of its own.
/// </summary>
public class Cartel : MonoBehaviour {

	public Root root;
	public string carName;

	// Use this for initialization
	void Awake () {
	
	}
}
