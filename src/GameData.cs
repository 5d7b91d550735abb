/*
 * Holds the game's counters and settings as static fields shared by every script, and copies them
 * to and from PlayerPrefs, each under a key equal to its field name. LoadData reads every key and
 * falls back to 0, or to 1 for calidad, when a key is absent. SaveData first raises the two record
 * fields from the current and last-run values, then writes every field and flushes. A field added
 * here needs both a read and a write with matching keys, or it will not persist.
 */
using UnityEngine;

/// <summary>
/// All members are static, so values outlive scene loads for the life of the process and change
/// only through LoadData or direct assignment.
/// </summary>
public class GameData {
	
	//DATOS A GUARDAR EN MEMORIA
	public static int misionesCompletadas=0;
	public static int maximasMisionesCompletadas=0;
    public static int ultimaMisionesCompletadas = 0;
	public static int puntuacion=0;
    public static int ultimaPuntuacion = 0;
	public static int maximaPuntuacion=0;
	
	/// <summary>
	/// Defaults to 1 both here and in LoadData's fallback, while the other settings default to 0.
	/// </summary>
	public static int calidad=1;
	public static int soundMute=0;
	public static int musicMute=0;
	public static int modoVista=0; //0=exterior   1=cabina

	//ESTADISTICAS DE MISIONES
	public static int misionesFalladas=0;
	public static int misionSupermercado=0;
	public static int misionFerreteria=0;
	public static int misionPanaderia=0;
	public static int misionPizzeria=0;
	public static int misionGimnasio=0;
	public static int misionJoyeria=0;
	public static int misionFruteria=0;
	public static int misionHeladeria=0;
	public static int misionCine=0;
	public static int misionCentroComercial=0;

	//ESTADISTICAS GENERALES
	public static int extremo1=0;
	public static int extremo2=0;
	public static int extremo3=0;
	public static int extremo4=0;
	public static int choques=0;

	public static void LoadData()
	{
		misionesCompletadas=PlayerPrefs.GetInt("misionesCompletadas",0);
		puntuacion=PlayerPrefs.GetInt("puntuacion",0);
		maximaPuntuacion=PlayerPrefs.GetInt("maximaPuntuacion",0);

		calidad=PlayerPrefs.GetInt("calidad",1);
		soundMute=PlayerPrefs.GetInt("soundMute",0);
		musicMute=PlayerPrefs.GetInt("musicMute",0);
		modoVista=PlayerPrefs.GetInt("modoVista",0);

		misionesFalladas=PlayerPrefs.GetInt("misionesFalladas",0);
		misionSupermercado=PlayerPrefs.GetInt("misionSupermercado",0);
		misionFerreteria=PlayerPrefs.GetInt("misionFerreteria",0);
		misionPanaderia=PlayerPrefs.GetInt("misionPanaderia",0);
		misionPizzeria=PlayerPrefs.GetInt("misionPizzeria",0);
		misionGimnasio=PlayerPrefs.GetInt("misionGimnasio",0);
		misionJoyeria=PlayerPrefs.GetInt("misionJoyeria",0);
		misionFruteria=PlayerPrefs.GetInt("misionFruteria",0);
		misionHeladeria=PlayerPrefs.GetInt("misionHeladeria",0);
		misionCine=PlayerPrefs.GetInt("misionCine",0);
		misionCentroComercial=PlayerPrefs.GetInt("misionCentroComercial",0);

		extremo1=PlayerPrefs.GetInt("extremo1",0);
		extremo2=PlayerPrefs.GetInt("extremo2",0);
		extremo3=PlayerPrefs.GetInt("extremo3",0);
		extremo4=PlayerPrefs.GetInt("extremo4",0);
		choques=PlayerPrefs.GetInt("choques",0);

		// Read last; the order of these reads does not matter because each key is independent.
		maximasMisionesCompletadas=PlayerPrefs.GetInt("maximasMisionesCompletadas",0);
        ultimaMisionesCompletadas = PlayerPrefs.GetInt("ultimaMisionesCompletadas", 0);
        ultimaPuntuacion = PlayerPrefs.GetInt("ultimaPuntuacion", 0);
	}


    public static void SaveData()
	{

		// Records only rise. For example, with maximaPuntuacion 600, puntuacion 500 and
		// ultimaPuntuacion 800, the first check keeps 600 and the second raises it to 800.
		if(ultimaMisionesCompletadas>maximasMisionesCompletadas)
			maximasMisionesCompletadas=ultimaMisionesCompletadas;

		if(puntuacion>maximaPuntuacion)
			maximaPuntuacion=puntuacion;

        if(ultimaPuntuacion>maximaPuntuacion)
	        maximaPuntuacion=ultimaPuntuacion;

		// The record fields are written after the comparisons above, so the saved values already
		// include this run.
		PlayerPrefs.SetInt("misionesCompletadas",misionesCompletadas);
		PlayerPrefs.SetInt("maximasMisionesCompletadas",maximasMisionesCompletadas);
        PlayerPrefs.SetInt("ultimaMisionesCompletadas", ultimaMisionesCompletadas);
		PlayerPrefs.SetInt("puntuacion",puntuacion);
        PlayerPrefs.SetInt("ultimaPuntuacion", ultimaPuntuacion);
		PlayerPrefs.SetInt("maximaPuntuacion",maximaPuntuacion);


		PlayerPrefs.SetInt("calidad",calidad);
		PlayerPrefs.SetInt("soundMute",soundMute);
		PlayerPrefs.SetInt("musicMute",musicMute);
		PlayerPrefs.SetInt("modoVista",modoVista);

		PlayerPrefs.SetInt("misionesFalladas",misionesFalladas);
		PlayerPrefs.SetInt("misionSupermercado",misionSupermercado);
		PlayerPrefs.SetInt("misionFerreteria",misionFerreteria);
		PlayerPrefs.SetInt("misionPanaderia",misionPanaderia);
		PlayerPrefs.SetInt("misionPizzeria",misionPizzeria);
		PlayerPrefs.SetInt("misionGimnasio",misionGimnasio);
		PlayerPrefs.SetInt("misionJoyeria",misionJoyeria);
		PlayerPrefs.SetInt("misionFruteria",misionFruteria);
		PlayerPrefs.SetInt("misionHeladeria",misionHeladeria);
		PlayerPrefs.SetInt("misionCine",misionCine);
		PlayerPrefs.SetInt("misionCentroComercial",misionCentroComercial);

		PlayerPrefs.SetInt("extremo1",extremo1);
		PlayerPrefs.SetInt("extremo2",extremo2);
		PlayerPrefs.SetInt("extremo3",extremo3);
		PlayerPrefs.SetInt("extremo4",extremo4);
		PlayerPrefs.SetInt("choques",choques);
		
		// Flushes now instead of waiting for a clean quit, so a crash right after saving keeps the
		// data.
		PlayerPrefs.Save();
	}
}

/// <summary>
/// View modes stored in GameData.modoVista: EXTERIOR (0) is the outside camera.
/// </summary>
public enum MODO_VIEW {
	EXTERIOR = 0
}
