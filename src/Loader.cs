/*
 * Loading screen. It fades its canvas in, then loads Scene_1 additively in the background and
 * mirrors progress onto a fill bar. Once progress reaches 1 it waits 1.5 s, fades out and destroys
 * its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Loader : MonoBehaviour {
	public Image slider;
	private CanvasGroup canvasG;
	private AsyncOperation async;
	private bool cargaCompleta=false;

	void Awake () {
	}
	void Start(){
		Debug.Log("INICIALIZANDO GOOGLE PlAY GAMES SERVICES");
		GoogleGPGS.Instance().Init("YOUR_GPGS_APP_ID", string.Empty, GoogleUILayout.GravityCenter, useDialogs: true, discardAchievments: false, silentSignIn: false);

        canvasG = GetComponent<CanvasGroup>();
        canvasG.alpha = 0;

        // Both fades step a fixed amount per frame, so their length follows the frame rate; fading
        // in at 0.02 per frame takes about 50 frames.
        Application.targetFrameRate = 60;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        slider.fillAmount = 0;
        StartCoroutine(fadeIn());
    }

	void StartLoad(){
		// Additive, so this object survives the load and has to remove itself afterwards.
		async = Application.LoadLevelAdditiveAsync("Scene_1");
	}
	
	// Update is called once per frame
	void Update (){
		if(async!=null){
			if(!cargaCompleta){
				slider.fillAmount = async.progress;
				Debug.Log(async.progress);
				// cargaCompleta makes this fire only once; fadeOut is invoked by name.
				if(async.progress==1){
					cargaCompleta=true;
					Debug.Log("CARGA COMPLETA");
					Invoke("fadeOut",1.5f);
				}
			}
		}
	}
	IEnumerator fadeIn(){
		while(canvasG.alpha<1){
			canvasG.alpha+=0.02f;
			yield return 0;
		}
		canvasG.alpha=1;
		StartLoad();
	}
	void fadeOut(){
		StartCoroutine(fadeOutCo());
	}
	IEnumerator fadeOutCo(){
		Debug.Log("fadeOutCo");
		while(canvasG.alpha>0){
			canvasG.alpha-=0.03f;
			yield return 0;
		}
		canvasG.alpha=0;
		Destroy(gameObject);
	}
}
