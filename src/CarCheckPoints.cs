/*
 * Runs the player car's mission loop. Start applies the saved mute flags, plays the cruise music,
 * zeroes the score and completed count, then hides every marker before lighting the start
 * checkpoints. Each frame, Update is in one of three states: roaming, where it looks for a start
 * checkpoint; parked inside a checkpoint until the car leaves its radius; or on a mission, where
 * it counts down and watches for arrival. EndMission either scores the run and opens a 15-second
 * window to reach another start checkpoint, or records the final result and resets. GameData, Root
 * and gameGui are shared state written throughout.
 */
using System;
using UnityEngine;

public class CarCheckPoints : MonoBehaviour {
	public InGameGUIBehaviour gameGui;
	public FlechaApuntadora flechaApuntadora;
	public CheckPoint[] checkPoints;
	public CheckPoint[] destinos;
	
	/// <summary>
	/// enMision, enCheckPoint and currentCheckPoint together pick the Update branch. During a
	/// mission currentCheckPoint is null; after a success it holds the destination until the car
	/// drives out of its radius.
	/// </summary>
	public bool enMision = false;
	public CheckPoint missionCheckPoint;
	public CheckPoint lastmissionCheckPoint;
	public bool enCheckPoint = false;
	public CheckPoint currentCheckPoint;
	public float distanceToMissionCheckPoint = 0;

	/// <summary>
	/// Seconds left in the current countdown. The same counter serves both a mission and the search
	/// window after a success.
	/// </summary>
	public float contadorTiempoMision = 0;
	public float tiempoLimiteMision = 0;

	/// <summary>
	/// Seconds granted per unit of distance. With tiempoMinimo, a destination 100 units away and 3
	/// completed missions gives 15 + 45 - 3 = 57 seconds.
	/// </summary>
	private float tiempoPorUnidadDeDistancia = 0.45f;
	private static float tiempoMinimo = 15f;

	private float tiempoSinMision = 0;

	/// <summary>
	/// Holds the start checkpoint's name, not the destination's. EndMission uses it to pick which
	/// achievement to unlock.
	/// </summary>
	private string lastMissionName = string.Empty;

	/// <summary>
	/// True during the 15-second window after a success. The countdown below runs alongside
	/// whichever state branch is active.
	/// </summary>
	private bool buscandoMision = false;
	
	void Start () {
		Debug.Log("sonido");
		// A stored value of 0 means not muted; any other value mutes.
		if(GameData.soundMute == 0)
		{
			Root.instance.muteSounds(false);
		}else
		{
			Root.instance.muteSounds(true);
		}
		Debug.Log("Musica");
		if(GameData.musicMute == 0)
		{
			Root.instance.muteMusic(false);
		}else
		{
			Root.instance.muteMusic(true);
		}
		// Overwrites any inspector value with the Car component's GUI on the same GameObject.
		gameGui = gameObject.GetComponent<Car>().gameGui;
		Root.instance.PlayMusic(Root.instance.musicaPaseo);
		GameData.puntuacion = 0;
		GameData.misionesCompletadas = 0;

		desactivaCheckPoints();
		activaCheckPoints();
	}
	
	// Update is called once per frame
	void Update () {

		if(Root.gamePaused)
		{
			return;
		}

		// Roaming branch. Arrival at a start checkpoint needs the car within its radius and moving
		// at an absolute speed of 10 or less.
		if(!enMision && !enCheckPoint)
		{
			tiempoSinMision += Time.deltaTime;
			
			// While roaming, a hint is shown every 25 seconds. The search window keeps resetting
			// this timer, so the hint is held back during it.
			if(tiempoSinMision >= 25)
			{
				tiempoSinMision = 0;
				gameGui.ShowMensaje("BUSCA LOS LUGARES SEÑALADOS EN VERDE PARA COMENZAR MISIONES Y SUMAR PUNTOS.", Root.instance.iconoTutorial);
			}
			for (int i = 0; i < checkPoints.Length; i++) {
				float distancia = Vector3.Distance(checkPoints[i].transform.position, transform.position); 
				if(distancia <= checkPoints[i].radious && Mathf.Abs(gameObject.GetComponent<Car>().velocidad) <= 10)
				{
					Debug.Log("HEMOS LLEGADO A -> " + checkPoints[i].NombreCheckpoint);
					enCheckPoint = true;
					currentCheckPoint = checkPoints[i];


					// Reaching a start checkpoint ends the search window, so its countdown cannot
					// fail the new mission.
					buscandoMision = false;
					StartRandomMission();
				}
			}
		}else if(currentCheckPoint)
		{
			float distancia = Vector3.Distance(currentCheckPoint.transform.position, transform.position);
			if(distancia > currentCheckPoint.radious)
			{
				Debug.Log("Hemos Salido del CheckPoint");
				currentCheckPoint = null;
				enCheckPoint = false;
			}
		}else if(enMision)
		{
			contadorTiempoMision -= Time.deltaTime;
			// Fraction of time left for the GUI bar, for example 30 of 60 seconds gives 0.5.
			gameGui.tiempoMision = contadorTiempoMision / tiempoLimiteMision;

			// Mathf.Round rounds 0.5 to the even value 0, so failure triggers once the counter
			// drops to 0.5 or below.
			if(Mathf.Round(contadorTiempoMision) <= 0)
			{
				Debug.Log("MISION FALLADA");
				EndMission(false);
				return;
			}
			distanceToMissionCheckPoint = Vector3.Distance(missionCheckPoint.transform.position, transform.position);
			gameGui.distancia = distanceToMissionCheckPoint;
			// Arrival needs the absolute speed to be 10 or less, as at the start checkpoints.
			if(distanceToMissionCheckPoint < missionCheckPoint.radious && Mathf.Abs(gameObject.GetComponent<Car>().velocidad) <= 10)
			{
				Debug.Log("Hemos llegado al destino");
				EndMission(true);
			}
		}

		if(buscandoMision)
		{
			// The distance text is hidden during the search window because there is no destination
			// to measure.
			if(gameGui.txtDistancia.enabled)
			{
				gameGui.txtDistancia.enabled = false;
			}
			tiempoSinMision = 0;
			contadorTiempoMision -= Time.deltaTime;
			gameGui.tiempoMision = contadorTiempoMision / tiempoLimiteMision;
			
			if(Mathf.Round(contadorTiempoMision) <= 0)
			{
				gameGui.tiempoMision = 0;
				buscandoMision = false;
				EndMission(false);
			}
		}else
		{
			if(!gameGui.txtDistancia.enabled)
			{
				gameGui.txtDistancia.enabled = true;
			}
		}
	}

	/// <summary>
	/// Closes a mission. On success (bien) the car is parked at the destination, with enCheckPoint
	/// true, so it must leave that radius before a new start can trigger. On failure it goes
	/// straight back to roaming.
	/// </summary>
	private void EndMission(bool bien)
	{
		Root.instance.PlayMusic(Root.instance.musicaPaseo);
		gameGui.HideMission();
		enMision = false;
		enCheckPoint = true;
		if(missionCheckPoint != null)
		{
			missionCheckPoint.apaga();
			currentCheckPoint = missionCheckPoint;
		}
		missionCheckPoint = null;

		activaCheckPoints();

		tiempoSinMision = 0;

		if(flechaApuntadora == null)
		{
			flechaApuntadora = Camera.main.gameObject.GetComponent<FlechaApuntadora>();
		}
		flechaApuntadora.StopFlecha();
		// Clearing the reference makes the next mission fetch the pointer from Camera.main again.
		flechaApuntadora = null;

		if(bien)
		{
			Debug.Log("MISION -> " + lastMissionName);
			// Names not listed here unlock nothing but still count toward the totals below.
			switch(lastMissionName)
			{
			case "Panadería":
				GameData.misionPanaderia = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_3);
				break;
			case "Ferretería":
				GameData.misionFerreteria = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_2);
				break;
			case "Supermercado":
				GameData.misionSupermercado = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_1);
				break;
			case "Centro Comercial":
				GameData.misionCentroComercial = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_10);
				break;
			case "Heladería":
				GameData.misionHeladeria = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_8);
				break;
			case "Gimnasio":
				GameData.misionGimnasio = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_5);
				break;
			case "Frutería":
				GameData.misionFruteria = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_7);
				break;
			case "Joyería":
				GameData.misionJoyeria = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_6);
				break;
			case "Pizzería":
				GameData.misionPizzeria = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_4);
				break;
			case "Cine":
				GameData.misionCine = 1;
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_9);
				break;
			}
			lastMissionName = string.Empty;

			if(GameData.misionCentroComercial == 1 && GameData.misionCine == 1 && GameData.misionFerreteria == 1 && GameData.misionFruteria == 1 && GameData.misionGimnasio == 1 && GameData.misionHeladeria == 1 && GameData.misionJoyeria == 1 && GameData.misionPanaderia == 1 && GameData.misionPizzeria == 1 && GameData.misionSupermercado == 1)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_12);
			}
			GameData.misionesCompletadas++;

			// Only the highest tier reached is reported on each success. For example, 30
			// completions reports LOGRO_15 alone.
			if(GameData.misionesCompletadas >= 50)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_16);
			}else if(GameData.misionesCompletadas >= 25)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_15);
			}else if(GameData.misionesCompletadas >= 15)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_14);
			}else if(GameData.misionesCompletadas >= 5)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_13);
			}
			// Reward is 100 plus the whole seconds left, so 12.7 seconds remaining adds 112.
			gameGui.AddPuntos(100 + Mathf.FloorToInt(contadorTiempoMision));

			Root.instance.sonidoMisionCompletada.Play();
			gameGui.ShowMensaje("Encuentra otra misión antes de que se agote la gasolina.");

			gameGui.ShowMission();
			gameGui.nombreMision = "Encuentra otra mision...";
			// The search window's countdown reuses contadorTiempoMision, so the GUI bar now shows
			// this 15-second limit.
			tiempoLimiteMision = 15f;
			contadorTiempoMision = 15f;
			gameGui.tiempoMision = contadorTiempoMision / tiempoLimiteMision;
			buscandoMision = true;
		}else
		{
			lastMissionName = string.Empty;

			// The last score and count are copied before the count is zeroed and the end panel is
			// shown.
			GameData.ultimaPuntuacion = GameData.puntuacion;
			GameData.ultimaMisionesCompletadas = GameData.misionesCompletadas;
			GameData.misionesCompletadas = 0;
			gameGui.ShowEndMission();
			GameData.misionesFalladas++;
			if(GameData.misionesFalladas >= 5)
			{
				Root.instance.mScores.reportAchievement(DGScores.LOGRO_11);
			}

			currentCheckPoint = null;
			enCheckPoint = false;
			Root.instance.sonidoMisionFallada.Play();
			gameGui.ResetPuntos();
		}
	}

	/// <summary>
	/// Takes the first entry of destinos whose name matches, points the arrow at it, hides every
	/// marker and lights only that one. If nothing matches it returns false and leaves
	/// missionCheckPoint null.
	/// </summary>
	private bool StartMissionWithName(string mName)
	{
		missionCheckPoint = null;
		for(int i = 0; i < destinos.Length; i++)
		{
			if(destinos[i].NombreCheckpoint == mName)
			{
				missionCheckPoint = destinos[i];
				lastmissionCheckPoint = missionCheckPoint;
				enMision = true;

				if(flechaApuntadora == null)
				{
					print (Camera.main);
					flechaApuntadora = Camera.main.gameObject.GetComponent<FlechaApuntadora>();
				}
				flechaApuntadora.StartFlechaAt(missionCheckPoint.transform);

				desactivaCheckPoints();
				missionCheckPoint.enciende();
				return true;
			}
		}
		return false;
	}

	private bool StartRandomMission()
	{
		// El siguiente destino no puede ser el mismo del actual
		CheckPoint siguienteDestino;
		do
		{
			// The int overload of Random.Range excludes its upper bound, so any entry of destinos
			// can be picked. The loop repeats until the pick differs from the previous mission's
			// destination.
			siguienteDestino = destinos[UnityEngine.Random.Range(0, destinos.Length)];
		}while(siguienteDestino == lastmissionCheckPoint);

		// The time limit is tiempoMinimo plus distance times tiempoPorUnidadDeDistancia, minus one
		// second per mission completed in this run.
		if(StartMissionWithName(siguienteDestino.NombreCheckpoint))
		{
			distanceToMissionCheckPoint = Vector3.Distance(missionCheckPoint.transform.position, transform.position);
			tiempoLimiteMision = tiempoMinimo + distanceToMissionCheckPoint * tiempoPorUnidadDeDistancia - GameData.misionesCompletadas;
			contadorTiempoMision = tiempoLimiteMision;

			gameGui.ShowMission();
			gameGui.nombreMision = missionCheckPoint.NombreCheckpoint;
			gameGui.tiempoMision = contadorTiempoMision / tiempoLimiteMision;
			gameGui.distancia = distanceToMissionCheckPoint;

			// The start checkpoint's phrase has %param% replaced by the destination name. The
			// start is read here before currentCheckPoint is cleared.
			string mensaje = currentCheckPoint.fraseIngeniosa;
			mensaje = mensaje.Replace("%param%", missionCheckPoint.NombreCheckpoint);
			gameGui.ShowMensaje(mensaje, currentCheckPoint.icono);
			lastMissionName = currentCheckPoint.NombreCheckpoint;
			currentCheckPoint = null;
			enCheckPoint = false;

			
			Root.instance.PlayMusic(Root.instance.musicaMision);
			return true;
		}

		return false;
	}

	void desactivaCheckPoints()
	{
		for(int i = 0; i < checkPoints.Length; i++)
		{
			checkPoints[i].apaga();
		}

		for(int i = 0; i < destinos.Length; i++)
		{
			destinos[i].apaga();
		}
	}

	void desactivaCheckPointsMenos(CheckPoint cp)
	{
		for(int i = 0; i < checkPoints.Length; i++)
		{
			if(checkPoints[i] != cp)
				checkPoints[i].apaga();
		}
	}

	void activaCheckPoints()
	{
		for(int i = 0; i < checkPoints.Length; i++)
		{
			checkPoints[i].enciende();
		}
	}
}
