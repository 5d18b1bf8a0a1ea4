// Stand-in for the traffic asset (TSTrafficSpawner, TSNavigation, TSTrafficAI, TSSimpleCar,
// TSSimpleCar_Wheel, TSAntiRollBar, PedestrianController): behaviours that the game's visibility
// controllers switch off beyond their distance and on again when near. No traffic moves.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour { }

public class TSNavigation : MonoBehaviour { }

public class TSTrafficAI : MonoBehaviour { }

public class TSSimpleCar : MonoBehaviour { }

public class TSSimpleCar_Wheel : MonoBehaviour { }

public class TSAntiRollBar : MonoBehaviour { }

public class PedestrianController : MonoBehaviour { }
