/*
 * Vehicle selection screen. Update hides the left arrow on vehicle 1 and the right arrow on
 * vehicle 4, which keeps CocheEnSeleccion within 1 to 4 for users. Button presses play a click,
 * then either step through vehicles through Root or confirm the choice. Start stops the camera's
 * pointing arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class EligeVehiculo : MonoBehaviour {

	public Button btSeleccion;
	public Button btIzquierda;
	public Button btDerecha;

	/// <summary>
	/// Gates onButtonPressed. Confirming a vehicle turns it off so repeated taps cannot select
	/// again.
	/// </summary>
	private bool buttonsEnabled = true;

	// Use this for initialization
	void Start () {
		Camera.main.GetComponent<FlechaApuntadora>().StopFlecha();
	}
	
	// Update is called once per frame
	void Update () {
		if(Root.instance.CocheEnSeleccion == 1)
		{
			if(btIzquierda.gameObject.activeInHierarchy)
				btIzquierda.gameObject.SetActive(false);
		}else
		{
			if(!btIzquierda.gameObject.activeInHierarchy)
				btIzquierda.gameObject.SetActive(true);
		}
		
		if(Root.instance.CocheEnSeleccion == 4)
		{
			if(btDerecha.gameObject.activeInHierarchy)
				btDerecha.gameObject.SetActive(false);
		}else
		{
			if(!btDerecha.gameObject.activeInHierarchy)
				btDerecha.gameObject.SetActive(true);
		}
	}

	public void EnableButtons()
	{
		buttonsEnabled = true;
	}

	public void DisableButtons()
	{
		buttonsEnabled = false;
	}

	public void onButtonPressed(Button boton)
	{
		if(!buttonsEnabled)
			return;

		Root.instance.sonidoClick.Play();
		Debug.Log("BOTON -> " + boton.name);
		switch(boton.name)
		{
		case "btSeleccion":
			DisableButtons();
			// The prefab name is built from the index, for example 3 gives "preCoche_003". The
			// "00" prefix assumes a single-digit index.
			var nombre = "preCoche_00" + Root.instance.CocheEnSeleccion.ToString();
			Root.instance.onCarSelected(nombre);
			break;
		case "btIzquierda":
			Root.instance.previousVehicle();
			break;
		case "btDerecha":
			Root.instance.nextVehicle();
			break;
		}
	}
}
