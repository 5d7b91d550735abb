/*
 * Watches whether the object rests on its underside and, if not, lifts it one unit and resets its
 * rotation. A coroutine casts a short ray along the object's own down direction every repeatTime
 * seconds until the result is bad. It then rechecks every half second, resets the object after 2
 * seconds of bad results, and leaves checking mode on the first good result.
 */
using UnityEngine;
using System.Collections;

public class CheckUpsideDown : MonoBehaviour {

    public Coroutine check;
    public float repeatTime = 5;
    public float rayDistance = 0.5f;
    public string floorName = "Terrain";

    void Start()
    {
        check = StartCoroutine(CheckUpsideDownLoop());
    }

    private IEnumerator CheckUpsideDownLoop()
    {
        float contadorComprobando = 0;
        float tiempoComprobacion = 2; 
        bool comprobando = false;
		while (true) {
			Ray ray = new Ray (transform.position, transform.rotation * Vector3.down);
			if (comprobando) {
				RaycastHit rayhit;
				if(Physics.Raycast(ray, out rayhit, rayDistance))	{
					// Good ground is a collider named floorName, or one whose name contains
					// "Edificio" with a hit normal exactly Vector3.up. A miss or any other
					// collider counts as bad.
					if (rayhit.collider.name == floorName || (rayhit.collider.name.Contains ("Edificio") && rayhit.normal==Vector3.up)) {
						comprobando = false;
						contadorComprobando = 0;
					} else {
						contadorComprobando += 0.5f;
						if (contadorComprobando >= tiempoComprobacion) {
							comprobando = false;
							contadorComprobando = 0;
							transform.position += Vector3.up * 1;
							transform.rotation = Quaternion.identity;
						}
					}
				}else{
					contadorComprobando += 0.5f;
					if (contadorComprobando >= tiempoComprobacion) {
						comprobando = false;
						contadorComprobando = 0;
						transform.position += Vector3.up * 1;
						transform.rotation = Quaternion.identity;
					}
				}
				yield return new WaitForSeconds (0.5f);
			} else {
				RaycastHit rayhit;
				if(Physics.Raycast(ray, out rayhit, rayDistance))	{
					if(rayhit.collider.name!=floorName){
						bool bocaAbajo=true;
						if ((rayhit.collider.name.Contains ("Edificio") && rayhit.normal==Vector3.up)) {
							bocaAbajo=false;
						}
						if(bocaAbajo)
							comprobando = true;
					}
				}else{
					comprobando = true;
				}
				yield return new WaitForSeconds (repeatTime);
			}
		}
}
}
