/*
 * Handles the main menu screen: on start it logs in through GoogleGPGS when no user is logged in,
 * then sends each button click to its action. Most buttons call Root's score, social or settings
 * helpers straight away. btJugar instead fades the menu out, turns off the menu camera script,
 * destroys the menu and then starts car selection through Root.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuPrincipal : MonoBehaviour {

	public Button btJugar;
	public Button btRanking;
	public Button btMedallas;
	public Button btMasjuegos;
	public Button btSetup;
	public Button btFacebook;
    public Button btTwitter;

	/// <summary>
	/// Clicks are ignored while this is false; nothing in this class sets it to true.
	/// </summary>
	public bool clickEnabled = false;
    
    private CanvasGroup cg;

    void Start() {
        this.cg = this.GetComponent<CanvasGroup>();
        if (!GoogleGPGS.Instance().IsUserLoggedIn())
            GoogleGPGS.Instance().Login();
    }

    private IEnumerator FadeOut(System.Action callback) {
        while(this.cg.alpha > 0f) {
            this.cg.alpha -= 0.1f;
            if(this.cg.alpha < 0f)
                this.cg.alpha = 0f;
            // Each step waits for a fixed update, so the fade speed follows the physics timestep:
            // about ten fixed steps to go from 1 to 0.
            yield return new WaitForFixedUpdate();
        }

        callback();
    }

    public void onButtonClick(string buttonName) {
        if (!clickEnabled)
            return;

        Root.instance.sonidoClick.Play();

        switch (buttonName) {
            case "btRanking":
                Root.instance.mScores.showRanking();
                break;
            case "btMedallas":
                Root.instance.mScores.showAchievements();
                break;
            case "btJugar":
                // Clicks are disabled at once so the play action cannot start twice during the
                // fade.
                this.clickEnabled = false;

                StartCoroutine(FadeOut(() => {
					Camera.main.GetComponent<CameraMenu>().enabled = false;
                    Destroy(this.gameObject);

                    // The menu object is destroyed first, and car selection is then requested from
                    // Root.
                    Root.instance.SeleccionCoche();
                }));

                break;
            case "btMasJuegos":
                Application.OpenURL("http://www.syvalor.example");
                break;
            case "btSetup":
                GameObject ajustes = Root.instance.prefabAjustes;
                // Each click creates a new instance of the settings prefab.
                GameObject.Instantiate(ajustes);
                break;
            case "btFacebook":
                Root.instance.mSocial.postFacebook("Estoy jugando a Syvalor City Racing, ¿Quieres jugar?");
                break;
            case "btTwitter":
                Root.instance.mSocial.postTwitter("Estoy jugando a Syvalor City Racing, ¿Quieres jugar?");
                break;
            default:
                break;
        }
    }
}
