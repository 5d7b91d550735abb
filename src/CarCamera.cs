/*
 * Drives the chase camera. IrACoche starts an intro move to a point behind Root.CocheHero, and
 * EndAnimation then sets animacionStart so LateUpdate follows car each frame. LateUpdate eases yaw
 * and height toward the car, pulls in when a backward ray hits layer 8, aims at or ahead of the
 * car, and widens the field of view with speed. rotationVector carries the yaw picked at the end
 * of one frame into the next.
 */
using UnityEngine;
using System.Collections;

public class CarCamera : MonoBehaviour {

	public Transform car;
	public float distance = 6.4f;
	public float height = 1.4f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	public float zoomRatio = 0.5f;
	public float DefaultFOV = 60f;
	public float offSetX;
	public float offSetY;
	public float offSetZ;
	private Vector3 rotationVector;
	public bool girarEnMarchaAtras;
    public bool animacionStart;
    public Vector3 destinoAnimacion;
    private bool enCollision = false;
	private float distanciaColisionRayo = 4f;
	private Vector3 next;
	private Vector3 punto;
	private Vector3 localVelocity;
	private Vector3 nextRayPos;
	private Ray rayo;
	private RaycastHit raycastHit;
	private Quaternion currentRotation;
	private float wantedAngel;
	private float wantedHeight;
	private float myAngel;
	private float myHeight;
	
	
	void Start () {
	
	}

    /* Dispara el comienzo de la animación de la partida */
    public void IrACoche()
    {
        // These locals shadow the fields of the same names, so LateUpdate's follow state is
        // untouched; the target sits distance units behind the hero's heading and height units
        // above it.
        float wantedAngel = Root.CocheHero.transform.eulerAngles.y;
        float wantedHeight = Root.CocheHero.transform.position.y + height;
        Quaternion rotacion = Quaternion.Euler(0, wantedAngel, 0);
        destinoAnimacion = Root.CocheHero.transform.position;
        destinoAnimacion -= rotacion * Vector3.forward * distance;
        destinoAnimacion = new Vector3(destinoAnimacion.x, wantedHeight, destinoAnimacion.z);
        StartCoroutine(Auto.RotateTo(transform, rotacion, 2f, Ease.CubeOut));
        StartCoroutine(OnCoroutineEndRun(Auto.MoveTo(transform, destinoAnimacion, 3f, Ease.CubeOut), "EndAnimation"));
    }

    IEnumerator OnCoroutineEndRun(IEnumerator coroutine, string callback)
    {
        Coroutine primeraCoroutine = StartCoroutine(coroutine);
        // Steps the passed enumerator by hand, one step per frame, until it has no more items,
        // then also waits on the coroutine started from it before launching the callback.
        while (coroutine.MoveNext())
        {
            yield return null;
        }
        yield return primeraCoroutine; // no se si hace falta o no.

        StartCoroutine(callback);
    }

    IEnumerator OnCoroutineEndRun(IEnumerator coroutine, IEnumerator callback)
    {
        Coroutine primeraCoroutine = StartCoroutine(coroutine);
        while (coroutine.MoveNext())
        {
            yield return null;
        }
        yield return primeraCoroutine; // no se si hace falta o no.

        StartCoroutine(callback);
    }
	
	void LateUpdate () {

        //Si el juego está parado, no muevas la cámara.
        if (Root.gamePaused)
        {
           return;
        }

        if (animacionStart)
        {
            wantedAngel = rotationVector.y;
            wantedHeight = car.position.y + height;
            myAngel = transform.eulerAngles.y;
            myHeight = transform.position.y;

            // Calculate Rotation and Height
            myAngel = Mathf.LerpAngle(myAngel, wantedAngel, rotationDamping *
                                                            Time.deltaTime);
            // Each frame closes a fraction damping × deltaTime of the gap: with rotationDamping 3
            // at deltaTime 0.02, yaw covers 6% of the remaining angle, and height covers 4% with
            // heightDamping 2.
            myHeight = Mathf.Lerp(myHeight, wantedHeight, heightDamping *
                                                          Time.deltaTime);

            currentRotation = Quaternion.Euler(0, myAngel, 0);

            next = car.position;
            next -= currentRotation * Vector3.forward * distance;
            next = new Vector3(next.x, myHeight, next.z);

            nextRayPos = car.position;
            nextRayPos -= car.rotation * Vector3.forward * 4f;

            rayo = new Ray(car.position, car.rotation * Vector3.back * 4f);
            Debug.DrawRay(car.position, car.rotation * Vector3.back * 4f, Color.red);
            // Only layer 8 is tested, up to 4 units straight back from the car; a hit stores its
            // distance for the pull-in below.
            if (Physics.Raycast(rayo, out raycastHit, 4f, (1 << 8)))
            {
                enCollision = true;
                distanciaColisionRayo = raycastHit.distance;
            }
            else
            {
                enCollision = false;
            }

            if (!enCollision)
            {
                // When the target is farther away than distance, the camera glides toward it by 15
                // × deltaTime per frame; otherwise it snaps there.
                if (Vector3.Distance(next, transform.position) > distance)
                {
                    transform.position = Vector3.Lerp(transform.position, next, Time.deltaTime * 15f);
                }
                else
                {
                    transform.position = next;
                }
            }
            else
            {
                // Moves the point toward the car by 4.5 minus the hit distance: a hit at 2 shifts
                // it 2.5 forward, so with distance 6.4 the camera ends 3.9 behind the car.
                next -= currentRotation * Vector3.back * (4f - (distanciaColisionRayo - 0.5f));
                next = new Vector3(next.x, myHeight, next.z);
                transform.position = next;
            }

            punto = car.position;
            punto += currentRotation * Vector3.forward * 8f;
            // Aim point is 8 units ahead along the eased yaw, shifted by the offsets; when blocked
            // the camera looks straight at the car instead.
            punto = new Vector3(punto.x + offSetX, punto.y + offSetY, punto.z + offSetZ);

            if (enCollision)
            {
                transform.LookAt(car);
            }
            else
            {
                transform.LookAt(punto);
            }

            localVelocity = car.InverseTransformDirection(car.GetComponent<Rigidbody>().velocity);

            if (girarEnMarchaAtras)
            {
                // Reversing faster than 2.5 units per second with nothing behind turns the next
                // frame's target yaw by 180 degrees, so the camera trails the direction of travel.
                if (localVelocity.z < -2.5f && !enCollision)
                    rotationVector.y = car.eulerAngles.y + 180;
                else
                    rotationVector.y = car.eulerAngles.y;
            }
            else
            {
                rotationVector.y = car.eulerAngles.y;
            }

            /*Esto es lo que hace que el campo de vision cambie segun la velocidad*/
            // Widens with speed. At 20 m/s with the defaults, 60 + 20 × 0.5 = 70 degrees.
            GetComponent<Camera>().fieldOfView = DefaultFOV + car.GetComponent<Rigidbody>().velocity.magnitude * zoomRatio;
        }
    }

    /// <summary>
    /// Runs after the intro move: turns on LateUpdate's following and sets the hero's
    /// enabledInputs.
    /// </summary>
    private void EndAnimation()
    {
        animacionStart = true;
        Root.CocheHero.GetComponent<Car>().enabledInputs = true;
        Root.instance.EnableCar();
    }
}
