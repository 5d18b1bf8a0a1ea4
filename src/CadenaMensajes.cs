/// <summary>
/// A central table of shared strings: text shown to the player, a tag, scene names, names of stored
/// keys, and Resources-style folder paths. The fields are static readonly and are read directly by
/// other classes.
/// </summary>
public class CadenaMensajes {
	/// <summary>
	/// The trailing and leading spaces let a value sit between these two, for example 3 gives
	/// "LEVEL 3 UNLOCKED".
	/// </summary>
	public static readonly string desbloqueoInicio = "LEVEL ";
	public static readonly string desbloqueoFinal = " UNLOCKED";
	public static readonly string cargando = "LOADING";

	public static readonly string managerNiveles_Ya_Desbloqueo = "LEVEL UNLOCKED";
	public static readonly string managerNiveles_Esta_Desbloqueado = "THIS LEVEL IS UNLOCKED";
	/// <summary>
	/// Holds the same text as the next field.
	/// </summary>
	public static readonly string managerNiveles_Esta_Bloqueado_Anterior = "YOU NEED THE LAST LEVEL";
	public static readonly string managerNiveles_Falta_Superar_Anterior = "YOU NEED THE LAST LEVEL";
	public static readonly string managerNiveles_Falta_Dinero = "NO MONEY, GO TO WORK! DON'T BE LAZY";
	public static readonly string juego_PacienteLlamando = "A PATIENT IS CALLING";
	public static readonly string juego_PacienteMurio = "YOU DIDN'T SAVED THE PATIENT";
	public static readonly string juego_NombreEnfermoEnJuego = "ENFERMO";
	public static readonly string juego_Paciente_En_Ambulancia = "HURRY UP, GET TO THE HOSPITAL";
	public static readonly string juego_Salvado_El_Paciente = "GREAT WORK! YOU SAVED A LIFE";
	/// <summary>
	/// The padding spaces space out a counter built from these pieces, for example "SAVED    :    "
	/// + 2 + "   /   " + 5.
	/// </summary>
	public static readonly string juego_Pacientes_Salvados_GUI = "SAVED    :    ";
	public static readonly string juego_Pacientes_Salvados_GUI_Separacion = "   /   ";
	public static readonly string juego_Pacientes_Resumen_SAVED = "    SAVED   :   ";
	public static readonly string juego_Pacientes_Resumen_NEEDED = "NEEDED   :   ";
	public static readonly string juego_Ganado = "YOU   WIN";
	public static readonly string juego_Perdido = "TRY   AGAIN";

	public static readonly string tagJugador = "Jugador";
	public static readonly string nivel_Next = "NEXT";
	public static readonly string nivel_AD = "Escena_AD";

	public static readonly string menu_principal = "MenuPrincipal";

	public static readonly string clave_volumen = "VOLUMEN";
	/// <summary>
	/// These two begin with an underscore, so they read as suffixes joined to another identifier.
	/// </summary>
	public static readonly string clave_NivelSuperado = "_NIVEL_SUPERADO";
	public static readonly string clave_NivelBloqueadoSiguiente = "ESTA_BLOQUEADO";
	public static readonly string clave_CantEstrellas = "_CANT_ESTRELLAS";
	public static readonly string clave_CantNiveles = "CANT_NIVELES";

	/// <summary>
	/// Each path ends in a slash so that a file name can be appended directly, for example
	/// nombrePathAudio + nombreBaseAudio + a clip name.
	/// </summary>
	public static readonly string nombrePathsPrefabs = "Prefabs/Enfermos/";
	public static readonly string nombrePathXML = "Level_Settings/";
	public static readonly string mainRootXML = "StartingVars";
	public static readonly string nombrePathImagenesCalles = "Calles_Level/";
	public static readonly string nombrePathAudio = "Audio/";
	public static readonly string nombreBaseAudio = "CLIP_";
	public static readonly string nombreCallesNulas = "CALLE_NULA";



}
