/*
 * Holds a reference to a message's text element.
 */
using UnityEngine;
using UnityEngine.UI;

public class MensajeBehaviour : MonoBehaviour {

	public Text txtMensaje;

	public MensajeBehaviour(){

	}
}
