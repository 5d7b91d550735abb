/*
 * Marks a place in the world with a trigger radius that CarCheckPoints compares distances against.
 * Start spawns an optional arrow 2.5 units above it and an optional circle at its centre, both as
 * children. enciende and apaga show or hide these markers, and checkpoints flagged isDestino start
 * hidden. OnDrawGizmos draws the radius in the editor.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public float radious = 1f;

	public string NombreCheckpoint = null;
	public bool isDestino = false;

	public string fraseIngeniosa = null;

	public GameObject arrowPrefab;
	public GameObject circuloPrefab;

	public Sprite icono;

	private GameObject arrow;
	private GameObject circulo;
	
	// Use this for initialization
	void Start () {
		if(arrowPrefab)
		{
			arrow = Instantiate(arrowPrefab, new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z), transform.rotation);
			arrow.transform.parent = transform;
			arrow.name = "Flecha";		
			arrow.transform.FindChild("FlechaParent").gameObject.GetComponent<Animator>().Play("FlechaAnim");
		}

		if(circuloPrefab){
			circulo = Instantiate(circuloPrefab);
			circulo.transform.parent = transform;
			circulo.transform.localPosition = Vector3.zero;
			circulo.name = "Circulo";
		}

		if(isDestino)
		{
			apaga();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, radious);
	}

	public void enciende()
	{
		if(arrow)
		{
			arrow.SetActive(true);
			// Playing the animation again on every show restarts it from the beginning.
			arrow.transform.FindChild("FlechaParent").gameObject.GetComponent<Animator>().Play("FlechaAnim");
		}

		if(circulo)
			circulo.SetActive(true);
	}

	public void apaga()
	{
		if(arrow)
			arrow.SetActive(false);

		if(circulo)
			circulo.SetActive(false);
	}
}
