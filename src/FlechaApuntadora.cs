/*
 * Points a child arrow at a target each frame while a search is active; StartFlechaAt shows it and
 * sets the target, StopFlecha hides it and clears the target.
 */
using UnityEngine;

public class FlechaApuntadora : MonoBehaviour {

    public GameObject flecha;
    public Transform destino;
    public bool busquedaActiva;
  
	// Use this for initialization
	void Awake () {
        flecha = transform.FindChild("Flecha").gameObject.transform.FindChild("FlechaParent").gameObject;
        flecha.GetComponent<Animator>().Play("FlechaBusqueda");
        if(!busquedaActiva)
        {
          flecha.SetActive(false);
        }
	}
	
	void Start () {
          
	}
	
	// Update is called once per frame
	void Update () {
      if (busquedaActiva)
       {
        flecha.transform.LookAt(destino);
        // Tilts 10 degrees about the arrow's own x axis after LookAt, so it angles off the exact
        // line to destino.
        flecha.transform.Rotate(10f, 0, 0);
       }
	}

    public void StopFlecha()
    {
    	busquedaActiva = false;
    	flecha.SetActive(false);
      	destino = null;
    }

    public void StartFlechaAt(Transform posicion)
    {
    	print("ACTIVANDO FLECHA!!!!!!!!");
      	if(!busquedaActiva)
	    flecha.SetActive(true);
	    
      	destino = posicion;
      	busquedaActiva = true;
    }
}
