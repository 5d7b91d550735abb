/*
 * Runs the in-game options overlay: on start it registers itself with Root, shows the saved score,
 * and sets each toggle icon from the saved settings. It then fades the CanvasGroup in, slides the
 * panel into place, and only then accepts clicks. Button clicks toggle quality, sound, music and
 * the camera view, writing the new values into GameData. Closing or exiting disables clicks,
 * saves, slides the panel out, fades out and destroys the overlay. Every icon lookup walks the
 * fixed child path opciones/Panel/<button>/Image, so renaming any node in that hierarchy breaks
 * both the initial icon setup and the toggles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuOpciones : MonoBehaviour {
	public RectTransform panel;
	public Image background;
    /// <summary>
    /// Invoked once the overlay has faded out after btCerrar, and after btSalir when a main menu
    /// exists, just before the object is destroyed.
    /// </summary>
    public System.Action callback;
    public Text txtPuntos;

    public bool inMenu = false;

    private CanvasGroup	cg;
    /// <summary>
    /// Gates onClickButton: it is set true only after the fade-in and slide-in finish, and set back
    /// to false at the start of any close so repeated clicks during the exit animation do nothing.
    /// </summary>
    private bool clicksEnabled = false;
    
    void Start() {
        // Published on Root so other code can see that the overlay is open; every close path sets
        // this back to null before destroying the object.
        Root.instance.ajustesIngame = this;
        this.cg = this.GetComponent<CanvasGroup>();
        this.cg.alpha = 0f;
        // The format pads the score with zeros to ten digits, so 1234 is shown as 0000001234.
        txtPuntos.text = GameData.puntuacion.ToString("0000000000");
        if(GameData.soundMute == 1)
        {
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.sonidoOff;
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }
        if(GameData.musicMute == 1)
        {
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.musicaOff;
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }
        // The quality icon reads the live QualitySettings level rather than GameData.calidad; only
        // level 0 gets the low-quality sprite.
        if(QualitySettings.GetQualityLevel() == 0)
        {
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.calidadBaja;
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }
        if(GameData.modoVista == 1)
        {
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.camaraInt;
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }

        // Starts at the same offset that hidePanel animates back to, so showPanel slides it from
        // there to the origin.
        this.panel.anchoredPosition = new Vector3(0, 590, 0);

        // With a main menu present, the exit button is hidden and only the close button remains.
        if (Root.instance.MenuPrincipal != null)
            this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSalir").gameObject.SetActive(false);


        // The sequence is fade in, then slide the panel in, and only when the slide completes do
        // clicks become enabled.
        StartCoroutine(FadeIn(() => {
            showPanel(() => {
                clicksEnabled = true;
            });
        }));
    }
    
    void Update() {
        
    }
    
    private IEnumerator FadeIn(System.Action callback) {
        // Each frame adds 0.1, so a fade from 0 takes about ten frames; the clamp pins the final
        // value at exactly 1 so the loop condition ends.
        while(this.cg.alpha < 1f) { 
            this.cg.alpha += 0.1f;
            if(this.cg.alpha > 1f)
                this.cg.alpha = 1f;
            yield return 0;
        }

        callback();
    }

    private IEnumerator FadeOut(System.Action callback) {
        // Mirrors FadeIn, taking 0.1 per frame and clamping at 0 before running the callback.
        while(this.cg.alpha > 0f) {
            this.cg.alpha -= 0.1f;
            if(this.cg.alpha < 0f)
                this.cg.alpha = 0f;
            yield return 0;
        }

        callback();
    }

    private void showPanel(System.Action callback) {
        // Both slides use the same 0.5 second ExpoIn tween and differ only in the target position.
        StartCoroutine(Auto.MoveTo(this.panel, Vector3.zero, 0.5f, Ease.ExpoIn, callback));
    }

    private void hidePanel(System.Action callback) {
        StartCoroutine(Auto.MoveTo(this.panel, new Vector3(0, 590, 0), 0.5f, Ease.ExpoIn, callback));
    }

    public void onClickButton(string button) {
        if (!clicksEnabled)
            return;

        // The click sound plays for every accepted click, including names that match no case.
        Root.instance.sonidoClick.Play();

        switch (button) {
            case "btCerrar":
                // Clicks are disabled before the slide-out and fade-out so a second close cannot
                // start during the animation; settings are saved before either begins.
                this.clicksEnabled = false;
                GameData.SaveData();
                this.hidePanel(() => {
                    StartCoroutine(FadeOut(() => {
                        // The Root registration is cleared before the caller's callback runs; the
                        // btSalir branch does the same steps in the opposite order.
                        Root.instance.ajustesIngame = null;

                        if (this.callback != null)
                            this.callback();

                        Destroy(this.gameObject);
                    }));
                });
                break;

            case "btCalidad":
                // Flips between levels 0 and 1 and applies the level at once, with expensive
                // changes allowed.
                GameData.calidad = (GameData.calidad == 0) ? 1 : 0;
                QualitySettings.SetQualityLevel(GameData.calidad, true);

                if (QualitySettings.GetQualityLevel() == 0){
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.calidadBaja;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }else{
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.calidadAlta;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btCalidad").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                    

                break;

            case "btSonido":
                // Sound and music toggles work alike: flip the 0/1 flag in GameData, mute or
                // unmute through Root, and swap the icon to match.
                if (GameData.soundMute == 0){
                    GameData.soundMute = 1;
                    Root.instance.muteSounds(true);
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.sonidoOff;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                else{
                    GameData.soundMute = 0;
                    Root.instance.muteSounds(false);
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.sonidoOn;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btSonido").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                break;

            case "btMusica":
                if (GameData.musicMute == 0){
                    GameData.musicMute = 1;
                    Root.instance.muteMusic(true);
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.musicaOff;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                else{
                    GameData.musicMute = 0;
                    Root.instance.muteMusic(false);
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.musicaOn;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btMusica").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();
                }
                break;

            case "btModoVista":
                // Switching to the interior view changes the flag and icon even with no hero car;
                // the camera swap only happens when Root.CocheHero exists.
                if(GameData.modoVista == 0)
                {
                    GameData.modoVista = 1;
                                       
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.camaraInt;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                    if(Root.CocheHero != null) {
                        // Passing true hides the car's meshes so the body does not block the
                        // interior camera.
                        Root.CocheHero.GetComponent<Car>().DeactivateMeshRenderer(true);

                        GameObject camaraDentro = GameObject.Instantiate(Root.instance.prefabCamaraDentro);
                        // The name matters: the exterior branch finds this camera under the car by
                        // the name CamaraDentro in order to remove it.
                        camaraDentro.name = "CamaraDentro";
                        camaraDentro.transform.parent = Root.CocheHero.transform;
                        // Placed at local (0, 0.78, -0.1) relative to the car and pitched down 4
                        // degrees on X.
                        camaraDentro.transform.localPosition = new Vector3(0.0f, 0.78f, -0.1f);
                        camaraDentro.transform.localRotation = Quaternion.Euler(new Vector3(4.0f, 0.0f, 0.0f));
                        camaraDentro.SetActive(true);
                        // The MainCamera tag moves to the new camera and is cleared on Root's Main
                        // Camera, so Camera.main resolves to the interior view.
                        camaraDentro.tag = "MainCamera";
                        
                        Root.instance.transform.FindChild("Main Camera").gameObject.tag = "Untagged";
                        FlechaApuntadora flechaOld = Root.instance.transform.FindChild("Main Camera").gameObject.GetComponent<FlechaApuntadora>();
                        // An active pointer arrow is handed over by starting the new camera's
                        // arrow at the same destination and stopping the old one.
                        if(flechaOld.busquedaActiva)
                        {
                            FlechaApuntadora flechaNew = camaraDentro.GetComponent<FlechaApuntadora>();
                            flechaNew.StartFlechaAt(flechaOld.destino);
                            flechaOld.StopFlecha();
                        }

                        // Points the in-game interface at the steering wheel inside the new camera
                        // so it drives that wheel model.
                        Root.instance.InterfaceIngame.GetComponent<InGameGUIBehaviour>().volante3D = camaraDentro.transform.FindChild("Volante3D").transform;                       
                    }

                }else{
                    GameData.modoVista = 0;

                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().overrideSprite = Root.instance.camaraExt;
                    this.transform.FindChild("opciones").FindChild("Panel").FindChild("btModoVista").FindChild("Image").GetComponent<UnityEngine.UI.Image>().SetNativeSize();

                    if(Root.CocheHero != null) {
                        // The camera is found by name under the car; if none exists, only the mesh
                        // renderer is restored below.
                        Transform camaraDentro = Root.CocheHero.transform.FindChild("CamaraDentro");
                        if(camaraDentro != null) {
                            camaraDentro.gameObject.SetActive(false);
                            camaraDentro.gameObject.tag = "Untagged";
                            // Tags are swapped back in the opposite direction to the interior
                            // branch, and the arrow is handed back before the interior camera is
                            // destroyed.
                            Root.instance.transform.FindChild("Main Camera").gameObject.tag = "MainCamera";
                            FlechaApuntadora flechaOld = camaraDentro.gameObject.GetComponent<FlechaApuntadora>();
                            if(flechaOld.busquedaActiva)
                            {
                                FlechaApuntadora flechaNew = Root.instance.transform.FindChild("Main Camera").gameObject.GetComponent<FlechaApuntadora>();
                                flechaNew.StartFlechaAt(flechaOld.destino);
                                flechaOld.StopFlecha();
                            }
                            GameObject.Destroy(camaraDentro.gameObject);
                        }
                        // Runs whether or not an interior camera was found, so the car body always
                        // becomes visible again in the exterior view.
                        Root.CocheHero.GetComponent<Car>().DeactivateMeshRenderer(false);
                    }
                }

                // Called after either branch so the interface dashboard follows the new view mode.
                if (Root.instance.InterfaceIngame != null)
                    Root.instance.InterfaceIngame.GetComponent<InGameGUIBehaviour>().ChangeSalpicadero();
                
                break;
            case "btSalir":
                // With a main menu present this branch behaves like btCerrar, except that the
                // callback runs before the Root registration is cleared.
                if(Root.instance.MenuPrincipal)
                {
                    this.clicksEnabled = false;
                    GameData.SaveData();
                    this.hidePanel(() => {
                        StartCoroutine(FadeOut(() => {
                            if (this.callback != null){
                                this.callback();
                            }
                            Root.instance.ajustesIngame = null;
                            Destroy(this.gameObject);
                        }));
                    });
                }
                else{
                    this.clicksEnabled = false;
                    GameData.SaveData();
                    this.hidePanel(() => {
                        // Once the panel has slid out, the hero car's Car and CarCheckPoints
                        // components are turned off before the fade, and then the loader is shown
                        // and runs StartMenu.
                        Root.CocheHero.GetComponent<Car>().enabled = false;
                        Root.CocheHero.GetComponent<CarCheckPoints>().enabled = false;                       

                        StartCoroutine(FadeOut(() => {
                            Root.instance.ShowLoader(()=>{ Root.instance.StartMenu(); });
                            Root.instance.ajustesIngame = null;
                            Destroy(this.gameObject);
                        }));
                    });
                }
                break;
        }
    }
}
