/*
 * Shows the end-of-mission panel. On start it fades its canvas group in, slides the panel into
 * place and only then accepts button clicks. "Continue" saves, slides the panel back out, fades,
 * runs the caller's callback and destroys the object. The caller must set callback before the exit
 * sequence; the in-game HUD uses it to unpause the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FinMision : MonoBehaviour {
	public RectTransform panel;
	public Image background;
	private CanvasGroup cg;
	public System.Action callback;

	public Text txtPuntos;
	public Text txtMisiones;
    public bool inMenu = false;

	/// <summary>
	/// Stays false until the slide-in finishes and goes false again on continue, so a second press
	/// cannot start a second exit sequence.
	/// </summary>
	private bool clicksEnabled=false;

	// Use this for initialization
	void Start () {
		cg=GetComponent<CanvasGroup>();
		cg.alpha=0;

        // Pads to ten digits, so 1234 shows as "0000001234".
        txtPuntos.text = GameData.ultimaPuntuacion.ToString("0000000000");
        txtMisiones.text = GameData.ultimaMisionesCompletadas.ToString("0000000000");

		// Same start position that hidePanel slides back to, so the exit mirrors the entrance.
		panel.anchoredPosition=new Vector3(0,590,0);
		StartCoroutine(FadeIn(()=>
	    {
			showPanel(()=>{clicksEnabled=true;});
		}));
	}

	IEnumerator FadeIn(System.Action callback){
		while(cg.alpha<1){
			// Steps 0.1 per frame, so a full fade takes about ten frames; the clamp keeps float
			// drift from overshooting 1.
			cg.alpha+=0.1f;
			if(cg.alpha>1)
				cg.alpha=1;
			yield return 0;
		}
		callback();
	}
	IEnumerator FadeOut(System.Action callback){
		while(cg.alpha>0){
			cg.alpha-=0.1f;
			if(cg.alpha<0)
				cg.alpha=0;
			yield return 0;
		}
		callback();
	}

	void showPanel(System.Action callback){
		StartCoroutine(Auto.MoveTo(panel,Vector3.zero,0.5f,Ease.ExpoIn, callback));
	}
	void hidePanel(System.Action callback){
		StartCoroutine(Auto.MoveTo(panel,new Vector3(0,590,0),0.5f,Ease.ExpoIn, callback));
	}

	/// <summary>
	/// Button names must match these cases exactly; any other name still plays the click sound but
	/// does nothing else.
	/// </summary>
	public void onClickButton(string button){
		if(!clicksEnabled) return;
		Root.instance.sonidoClick.Play();
		switch(button){
		case "btContinuar":
            clicksEnabled = false;
			GameData.SaveData();
			hidePanel(()=>
			{
				StartCoroutine(FadeOut(()=>
				{
					if(callback != null){
						callback();
					}
					Destroy(gameObject);
				}));
			});
			break;
		case "btMasJuegos":
            Application.OpenURL("http://www.syvalor.example");
			break;
		case "btFacebook":
			Root.instance.mSocial.postFacebook("He conseguido "+GameData.ultimaPuntuacion+ " puntos jugando a Syvalor City Racing, ¿Podrás superarme?");
			break;
		case "btTwitter":
			Root.instance.mSocial.postTwitter("He conseguido "+GameData.ultimaPuntuacion+ " puntos jugando a Syvalor City Racing, ¿Podrás superarme?");
			break;
		default:
			break;
		}
	}
}
