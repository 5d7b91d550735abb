/*
 * Turns on-screen button presses and releases, identified by the button's name, into input fields
 * on the hero car's Car component. A press sets giro to -1 or 1, adelante to 1 or atras to -1, and
 * a release sets the field back to 0. Nothing happens while Root.CocheHero is unset.
 */
using UnityEngine;

public class ControlMobile : MonoBehaviour {

	public void onButtonPressed(string buttonName)
	{
		if(Root.CocheHero )
		{
			Debug.Log("BOTON -> " + buttonName);
			switch(buttonName)
			{
			case "btIzquierda":
				Root.CocheHero.GetComponent<Car>().giro = -1;
				break;
			case "btDerecha":
				Root.CocheHero.GetComponent<Car>().giro = 1;
				break;
			case "btUp":
				Root.CocheHero.GetComponent<Car>().adelante = 1;
				break;
			case "btDown":
				Root.CocheHero.GetComponent<Car>().atras = -1;
				break;
			}
		}
	}

	public void onButtonReleased(string buttonName)
	{
		if(Root.CocheHero )
		{
			Debug.Log("BOTON -> " + buttonName);
			switch(buttonName)
			{
			// Releasing either steering button clears giro, even if the other steering button is
			// still held.
			case "btIzquierda":
				Root.CocheHero.GetComponent<Car>().giro = 0;
				break;
			case "btDerecha":
				Root.CocheHero.GetComponent<Car>().giro = 0;
				break;
			case "btUp":
				Root.CocheHero.GetComponent<Car>().adelante = 0;
				break;
			case "btDown":
				Root.CocheHero.GetComponent<Car>().atras = 0;
				break;
			}
		}
	}
}
