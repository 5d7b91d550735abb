/*
 * Drives the driving HUD. It slides the mission and score panels in and out, animates the score
 * counter and shows pausing messages. It also opens the settings and end-of-mission screens and
 * maps speed, remaining time, distance and steering onto gauges. Both panels share one column:
 * while the score panel is out, the mission panel sits 130 units lower. So every show or hide of
 * one also repositions the other, guided by the misionShowing and puntosShowing flags. Every
 * overlay pauses the game through Root.instance.PauseGame(true) and unpauses from its own close
 * path or callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InGameGUIBehaviour : MonoBehaviour {
	
	//REFERENCIAS A ELEMENTOS DE LA INTERFAZ
	public RectTransform Mision;
	public Text txtDestino;
	public Text txtNombreMision;
	public Text txtTiempo;
	public Text txtDistancia;

	public RectTransform Puntos;
	public Text txtPuntos;
	public Text txtNumPuntos;

	public Image aguja;
	
	//ELEMENTOS DE CONTROL DE VISIBILIDAD
	private bool puntosShowing=false;
	/// <summary>
	/// Together with puntosShowing, these flags rather than the panels' real positions decide each
	/// slide's target, and they change as soon as a slide starts.
	/// </summary>
	private bool misionShowing=false;
	
	Vector3 posicionPuntosHidden;
	Vector3 posicionPuntosShown;
	
	Vector3 posicionMisionHidden;
	Vector3 posicionMisionSinPuntos;
	Vector3 posicionMisionConPuntos;
	
	//ELEMENTOS PARA LOS MENSAJES EN PANTALLA
	public RectTransform Mensaje;
	public Text txtMensaje;
	public Image icono;

		//ESTADO DE VISIBILIDAD DE ALGUNOS ELEMENTOS
		public bool isMensajeOnScreen=false;
		
		//ELEMENTOS DEL HUD in-car
		public Image sliderGasolina;
		public Image pilotoGasolina;
		public Image volante;
		public Image salpicadero;
		public Sprite PrefabPilotoOn;
		public Sprite PrefabPilotoOff;
		public Sprite PrefabSalpicadero1;
		public Sprite PrefabVolante1;
		public Transform volante3D;
		
		/// <summary>
		/// Set only by the three-argument ShowMensaje; the other overloads clear it so that a
		/// previous message's action does not run when the new one closes.
		/// </summary>
		public System.Action callback;
		public bool inSettings=false;
		private float aguja_initRotationZ = 140;
		
		void Awake(){
			posicionPuntosHidden = new Vector3(210,132,0);
			posicionPuntosShown = new Vector3(210,0,0);
			
			posicionMisionHidden = new Vector3(213,280,0);
			posicionMisionSinPuntos = new Vector3(213,0,0);
			posicionMisionConPuntos = new Vector3(213,-130,0);
			
			Puntos.anchoredPosition3D = posicionPuntosHidden;
			Mision.anchoredPosition3D = posicionMisionHidden;
			
			// The distance text needs its own CanvasGroup; it stays invisible until ShowMission
			// makes it opaque.
			txtDistancia.rectTransform.GetComponent<CanvasGroup>().alpha = 0;
			
			aguja.rectTransform.rotation = Quaternion.Euler(aguja.rectTransform.rotation.eulerAngles.x, aguja.rectTransform.rotation.eulerAngles.y, aguja_initRotationZ); //init rotation value 135 +5 represents up rotation
		}
		
		
		// Use this for initialization
		void Start () {
			txtNumPuntos.text=GameData.puntuacion.ToString("0000000000");
		}
		
		
		/// <summary>
		/// In exterior view the dashboard is left as is; in any other view the 2D dashboard and
		/// wheel images are turned off.
		/// </summary>
		public void ChangeSalpicadero(){
			if(GameData.modoVista==(int)MODO_VIEW.EXTERIOR){
				return;
			}
			
			salpicadero.enabled=false;
			volante.enabled=false;
		}
		public void ShowMission(){
			// The guard makes repeated calls do nothing; the target depends on whether the score
			// panel is out.
			if(!misionShowing){
				if(puntosShowing)
					StartCoroutine(Auto.MoveTo(Mision,posicionMisionConPuntos,.5f, Ease.BackOut));
				else
					StartCoroutine(Auto.MoveTo(Mision,posicionMisionSinPuntos,.5f, Ease.BackOut));
				
				txtDistancia.rectTransform.GetComponent<CanvasGroup>().alpha = 1;
				
				misionShowing=true;
			}
		}
		public void HideMission(){
			if(misionShowing){
				StartCoroutine(Auto.MoveTo(Mision,posicionMisionHidden,.5f, Ease.BackIn));
				txtDistancia.rectTransform.GetComponent<CanvasGroup>().alpha = 0;
				misionShowing=false;
			}
		}
		
		/// <summary>
		/// Shows the score panel first and starts counting only from ShowPuntos' completion
		/// callback.
		/// </summary>
		public void AddPuntos(int puntos){
			ShowPuntos(()=>{
				StartCoroutine(IncreasePuntosCounter(puntos));
			});
		}
		public void ResetPuntos(){
			ShowPuntos(()=>{
				// Keeps the record before zeroing, so a reset never loses a higher score.
				if(GameData.puntuacion>GameData.maximaPuntuacion)
					GameData.maximaPuntuacion=GameData.puntuacion;
				GameData.puntuacion=0;
				txtNumPuntos.text=GameData.puntuacion.ToString("0000000000");
				GameData.SaveData();
				
				// Invoked by name, so renaming HidePuntos would silently stop the hide.
				Invoke("HidePuntos",1);
			});
		}
		
		IEnumerator IncreasePuntosCounter(int puntos){
			int puntosAsumar=puntos;
			// Adds one point per frame, so 50 points take 50 frames. With zero or negative puntos
			// the loop is skipped, but the score is still saved and reported.
			while(puntosAsumar>0){
				GameData.puntuacion++;
				puntosAsumar--;
				txtNumPuntos.text=GameData.puntuacion.ToString("0000000000");
				yield return 0;
			}
			GameData.SaveData();
			Root.instance.mScores.reportScore(GameData.puntuacion);
			Invoke("HidePuntos",1);
		}
		
		public void ShowPuntos(System.Action onComplete){
			// puntosShowing is set immediately, before the slide ends, so a ShowMission during the
			// slide already picks the lower position.
			StartCoroutine(Auto.MoveTo(Puntos,posicionPuntosShown,.5f, Ease.BackOut, ()=>{onComplete();}));
			puntosShowing=true;
			if(misionShowing)
				StartCoroutine(Auto.MoveTo(Mision,posicionMisionConPuntos,.5f, Ease.BackOut));
			
		}
		
		public void HidePuntos(){
			StartCoroutine(Auto.MoveTo(Puntos,posicionPuntosHidden,.5f, Ease.BackIn));
			puntosShowing=false;
			if(misionShowing){
				StartCoroutine(Auto.MoveTo(Mision,posicionMisionSinPuntos,.5f, Ease.BackIn));
			}
		}
		
		/// <summary>
		/// Ignored while a message is already up. This overload hides the icon and, unlike the
		/// three-argument one, plays no slide sound.
		/// </summary>
		public void ShowMensaje(string mensaje){
			if(!isMensajeOnScreen){
				icono.enabled=false;
				callback=null;
				Root.instance.PauseGame(true);
				isMensajeOnScreen=true;
				txtMensaje.text = mensaje;
				StartCoroutine(Auto.MoveTo(Mensaje,new Vector3(0,0,0),1f, Ease.BackOut));
			}
		}
		
		public void ShowMensaje(string mensaje, Sprite iconoMensaje){
			if(!isMensajeOnScreen){
				icono.enabled=true;
				callback=null;
				Root.instance.PauseGame(true);
				isMensajeOnScreen=true;
				txtMensaje.text = mensaje;
				icono.sprite = iconoMensaje;
				StartCoroutine(Auto.MoveTo(Mensaje,new Vector3(0,0,0),1f, Ease.BackOut));
			}
		}
		public void ShowMensaje(string mensaje, Sprite iconoMensaje, System.Action onHidden){
			if(!isMensajeOnScreen){
				icono.enabled=true;
				callback=onHidden;
				Root.instance.sonidoSlide.Play();
				Root.instance.PauseGame(true);
				isMensajeOnScreen=true;
				txtMensaje.text = mensaje;
				icono.sprite = iconoMensaje;
				StartCoroutine(Auto.MoveTo(Mensaje,new Vector3(0,0,0),1f, Ease.BackOut));
			}
		}
		/// <summary>
		/// Unpauses at once, then slides the message up to y 600, passing any callback to
		/// Auto.MoveTo the same way the other chained slides here pass their follow-up steps.
		/// </summary>
		public void HideMensaje(){
			print("PULSACION EN MENSAJE");
			if(isMensajeOnScreen){
				Root.instance.sonidoSlide.Play();
				Root.instance.PauseGame(false);
				if(callback != null){
					StartCoroutine(Auto.MoveTo(Mensaje,new Vector3(0,600,0),1f, Ease.BackOut, callback));
				}else{
					StartCoroutine(Auto.MoveTo(Mensaje,new Vector3(0,600,0),1f, Ease.BackOut));
				}
				// Cleared before the slide ends, so a new ShowMensaje can begin while the old
				// message is still leaving.
				isMensajeOnScreen=false;
			}
		}
		
		public void ShowSettingsInGame(){
			inSettings=true;
			print("ShowSettingsInGame()");
			Root.instance.sonidoClick.Play();
			print("Sonido Click");
			Root.instance.PauseGame(true);
			print("Pause Game");
			GameObject ajustes=Root.instance.prefabAjustes;
			print("GameObject Ajustes");
			if(ajustes!=null){
				print("ajustes != null");
				// The callback set on its MenuOpciones undoes both the pause and the inSettings
				// flag.
				GameObject aobj=GameObject.Instantiate(ajustes);
				if(aobj!=null){
					print("aobj != null");
					aobj.GetComponent<MenuOpciones>().callback = () =>
					{
						Root.instance.PauseGame(false);
						inSettings=false;
					};
				}
				else
					print("AOBJ ES NULL!!!!!");
			}
			else
				print("AJUSTES ES NULL!!!!!");
		}
		
		public void ShowEndMission(){
			print("ShowEndMission()");
			Root.instance.PauseGame(true);
			GameObject finNivel=Root.instance.prefabFinNivel;
			// FinMision runs this callback after its fade-out and before destroying itself, which
			// resumes the game.
			GameObject obj=GameObject.Instantiate(finNivel);
			FinMision finMision = obj.GetComponent<FinMision>();
			
			finMision.callback=()=>{
				Root.instance.PauseGame(false);
			};
		}
		public float velocidad{
			set{
				// 135 is the zero-speed angle, and each unit of speed turns the needle 3 degrees;
				// speed 10 and -10 both give 105.
				float angle = 135 - Mathf.Abs(value)*3;
				aguja.rectTransform.rotation = Quaternion.Euler(aguja.rectTransform.rotation.eulerAngles.x, aguja.rectTransform.rotation.eulerAngles.y, angle);
			}
		}
		public string nombreMision{
			set{txtNombreMision.text=value;}
		}
		public float tiempoMision{
			// value is a fraction used directly as the fill amount.
			set{
				sliderGasolina.fillAmount = value;
				// Above 0.3 the warning light is off. Between 0.1 and 0.3 it blinks: each call
				// while it is on schedules ApagaPiloto 0.02 s later, and the next call turns it
				// back on. At 0.1 or below the pending switch-off is cancelled and the light stays
				// on.
				if(value>0.3f){
					if(pilotoGasolina.sprite!=PrefabPilotoOff)
						pilotoGasolina.sprite=PrefabPilotoOff;
				}
				else if(value>0.1f){
					if(pilotoGasolina.sprite!=PrefabPilotoOn){
						pilotoGasolina.sprite=PrefabPilotoOn;
					}else{
						// The check stops calls from stacking several pending switch-offs.
						if(!IsInvoking("ApagaPiloto"))
							Invoke("ApagaPiloto",0.02f);
					}
				}else{
					CancelInvoke("ApagaPiloto");
					if(pilotoGasolina.sprite!=PrefabPilotoOn){
						pilotoGasolina.sprite=PrefabPilotoOn;
					}
				}
			}
		}
		
		void ApagaPiloto(){
			pilotoGasolina.sprite=PrefabPilotoOff;
		}
		public float distancia{
			set{
				// Two decimals, so 3.5 reads "3.50 m".
				txtDistancia.text = value.ToString("f2") + " m";
			}
		}
		public float rotacionVolante{
			set{
				// Skipped when the 3D wheel is absent or inactive; otherwise it sets local Z and
				// resets X and Y to 0.
				if(volante3D!=null && volante3D.gameObject.activeInHierarchy){
					volante3D.transform.localRotation=Quaternion.Euler(0,0,value);
				}
			}
		}
	}
