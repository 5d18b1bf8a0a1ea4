/*
 * Drives the ambulance through the rescue loop by reacting to notifications registered in Start.
 * It freezes and restores the car's physics, input, sound and visual components, and swaps the
 * main camera for a secondary one during the pickup and drop-off scenes. It moves the vehicle and
 * the current patient between reference points, and toggles the siren lights, the looping siren
 * audio, the hospital marker and the coin particles. The expected order is: pickup, patient
 * aboard, arrival at hospital, scoring, and then OnPacienteSalvado is posted. The pose saved at
 * pickup or arrival is put back in the step that follows.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ManagerAmbulancia : MonoBehaviour {

	/// <summary>
	/// The pause snapshot: SePuedeControlar(false) stores velocity, gear and motor and brake input
	/// here, and SePuedeControlar(true) writes them back. Resuming without a prior freeze restores
	/// whatever was saved last, which is zero at start.
	/// </summary>
	Vector3 velocidadAntesDePausa;
	CarSound sonidoCar;
	CarControl controlCar;
	CarAntiRollBar[] antiroll;
	float motorInput;
	float brakeInput;
	int gear;
	CarVisuals visualesAuto;
	CarSettings settingsAuto;


	public float ValorAceleracion{get;set;}
	public float ValorFrenado{get;set;}
	public float sensibilidadDoblar = 0.5f;
	public float sensibilidadAlAcelerar = 30f;
	public float sensibilidadAlFrenar = 20f;
	public float InputDer {get;set;}
	public float InputIzq {get;set;}

	Camera camaraSecundaria;
	Camera camaraPrincipal;
	ManagerEnfermos managerEnfermos;
	/// <summary>
	/// Setting true takes effect at once, while setting false is deferred 0.2 s through Invoke.
	/// Code that reads the flag within that window still sees true.
	/// </summary>
	public bool LlevaPaciente{
		get{
			return llevaPaciente;
		}
		private set{
			if(!value){
				Invoke("InvokeNoLlevaPaciente",0.2f);
			}else{
				llevaPaciente=true;
			}
		}
	}
	void InvokeNoLlevaPaciente(){
		llevaPaciente=false;
	}
	Quaternion rotacionAntesDelEnfermo = Quaternion.identity;
	Vector3 posicionAntesDelEnfermo = Vector3.zero;

	Transform cachedTransform;
	Transform posicionEnfermoIn;
	Transform posicionEnfermoOut;
	Transform posicionLlegadaHospital;

	/// <summary>
	/// Applied in the camera's local space after it copies the hospital point pose: 40 units up and
	/// 40 units back.
	/// </summary>
	readonly Vector3 offsetCamaraDespReset = new Vector3(0,40,-40);

	ParticleSystem sistemaParticulasMonedas;

	SirenaAmbulancia sirena;
	AudioSource audioSource;
	Hospital managerHospital;

	void Start(){
		// Listeners must be registered before any of these notifications is posted, or this object
		// misses them.
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnInit);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnAparecePaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnSeTerminoVidaPaciente);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnPorMostrarResumenFinalNivel);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnPausaOn); 
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnPausaOff); 
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnRecogiendoEnfermo);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnEnfermoEnAmbulancia);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnLlegoAlHospital);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnDarPuntaje);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnReiniciandoAmbulancia);
		Singleton<ManagerNotificaciones>.Instance.AddListener(this,NombresNotificaciones.OnAmbulanciaBajoAgua);

		cachedTransform = this.transform;
		audioSource = GetComponent<AudioSource>();

		controlCar = GetComponent<CarControl>();
		antiroll = GetComponents<CarAntiRollBar>();
		visualesAuto = GetComponent<CarVisuals>();
		settingsAuto = GetComponent<CarSettings>();
		sonidoCar = GetComponent<CarSound>();

		sirena = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.SIRENA_AMBULANCIA).GetComponent<SirenaAmbulancia>();
		sirena.gameObject.SetActive(true);

		// The car stays frozen until OnInit unfreezes it.
		SePuedeControlarSinMovimientoVehiculo(false);

		sistemaParticulasMonedas = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.SISTEMA_DE_PARTICULAS_MONEDAS_AMBULANCIA).GetComponent<ParticleSystem>();
		sistemaParticulasMonedas.gameObject.SetActive(false);

		posicionEnfermoIn = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.POSICION_ENFERMO_IN).GetComponent<Transform>();
		posicionEnfermoOut = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.POSICION_ENFERMO_OUT).GetComponent<Transform>();
		posicionLlegadaHospital = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.PUNTO_LLEGADA_HOSPITAL).GetComponent<Transform>();
		managerHospital = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.HOSPITAL).GetComponent<Hospital>();
	
		managerEnfermos = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.MANAGER_JUEGO_Y_ESCENA).GetComponent<ManagerEnfermos>();
		camaraSecundaria = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_SECUNDARIA).GetComponent<Camera>();
		camaraPrincipal = Singleton<ManagerReferencias>.Instance.ObtenerReferencia(NombresReferencias.NOMBRES_REFERENCIAS.CAMARA_JUEGO).GetComponent<Camera>();
		// The secondary camera copies the main camera's view settings and draws one depth above
		// it, for example main depth 0 gives 1. Only one of the two is active at a time during the
		// scenes.
		camaraSecundaria.cullingMask = camaraPrincipal.cullingMask;
		camaraSecundaria.farClipPlane = camaraPrincipal.farClipPlane;
		camaraSecundaria.nearClipPlane = camaraPrincipal.nearClipPlane;
		camaraSecundaria.depth = camaraPrincipal.depth+1f;
		camaraSecundaria.GetComponent<Skybox>().material = camaraPrincipal.GetComponent<Skybox>().material;
		camaraSecundaria.gameObject.SetActive(false);

		audioSource.loop = true;
		audioSource.playOnAwake = false;

		this.audio.Stop();

		// The looping siren clip is set here, so the later Play calls in this class start the
		// siren.
		audioSource.clip = ControladorAudio.ObtenerAudioClip(ControladorAudio.NOMBRES_CLIPS_AUDIO.SIRENA);
	}

	void OnInit(Component sender){
		SePuedeControlarSinMovimientoVehiculo(true);
		AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.ARRANQUE);

	}

	/// <summary>
	/// Freezes or resumes the car while keeping its motion. Components are fetched again on each
	/// call, and the physics, input, sound and visual components are enabled to match the argument.
	/// </summary>
	public void SePuedeControlar(bool sePuedenControlar){
		controlCar = GetComponent<CarControl>();
		sonidoCar = GetComponent<CarSound>();
		visualesAuto = GetComponent<CarVisuals>();
		settingsAuto = GetComponent<CarSettings>();
		antiroll = GetComponents<CarAntiRollBar>();
		if(!sePuedenControlar){
			velocidadAntesDePausa = rigidbody.velocity;
			rigidbody.Sleep();

			gear = sonidoCar.currentGear;
			sonidoCar.currentGear=0;
			motorInput = controlCar.motorInput;
			brakeInput = controlCar.brakeInput;
			controlCar.motorInput = 0;
			controlCar.brakeInput = 0;
			sonidoCar.ActivarListadoAudioSources(false);
			sonidoCar.enabled=false;

		}else{
			rigidbody.WakeUp();
			rigidbody.velocity = velocidadAntesDePausa;

			sonidoCar.currentGear=gear;
			controlCar.motorInput = motorInput;
			controlCar.brakeInput = brakeInput;
			sonidoCar.ActivarListadoAudioSources(true);
			sonidoCar.enabled=true;
		}
		visualesAuto.enabled=sePuedenControlar;
		controlCar.enabled=sePuedenControlar;
		settingsAuto.enabled=sePuedenControlar;
		for(int i=0;i<antiroll.Length;i++){
			antiroll[i].enabled=sePuedenControlar;
		}
	}


	bool llevaPaciente;
	/// <summary>
	/// Toggles the same components as SePuedeControlar but discards motion. Gear and inputs are
	/// zeroed both ways and velocity is neither saved nor restored, so the car restarts from zero
	/// input after a scene.
	/// </summary>
	public void SePuedeControlarSinMovimientoVehiculo(bool sePuedenControlar){
		controlCar = GetComponent<CarControl>();
		sonidoCar = GetComponent<CarSound>();
		visualesAuto = GetComponent<CarVisuals>();
		settingsAuto = GetComponent<CarSettings>();
		antiroll = GetComponents<CarAntiRollBar>();
		if(!sePuedenControlar){
			rigidbody.Sleep();
			
			sonidoCar.currentGear=0;
			controlCar.motorInput = 0;
			controlCar.brakeInput = 0;
			sonidoCar.ActivarListadoAudioSources(false);
			sonidoCar.enabled=false;
		}else{
			rigidbody.WakeUp();
			
			sonidoCar.currentGear=0;
			controlCar.motorInput = 0;
			controlCar.brakeInput = 0;
			sonidoCar.ActivarListadoAudioSources(true);
			sonidoCar.enabled=true;
		}
		visualesAuto.enabled=sePuedenControlar;
		controlCar.enabled=sePuedenControlar;
		settingsAuto.enabled=sePuedenControlar;
		for(int i=0;i<antiroll.Length;i++){
			antiroll[i].enabled=sePuedenControlar;
		}
	}


	void OnAparecePaciente(Component sender){
		// Hides the coins left over from the previous delivery.
		sistemaParticulasMonedas.gameObject.SetActive(false);
	}


	void OnSeTerminoVidaPaciente(Component sender){
		// The flag clears 0.2 s later, while the siren, its audio and the hospital marker stop
		// immediately.
		LlevaPaciente=false;
		sirena.DesactivarSirena();
		audioSource.Stop();
		managerHospital.ActivarMarcaLuminosa(false);
	}

	void OnPorMostrarResumenFinalNivel(Component sender){
		// Uses the freeze that keeps velocity.
		SePuedeControlar(false);
	}
	void OnPausaOn(Component sender){
		SePuedeControlar(false);
		// The siren audio plays only while a patient is aboard, so only then is it paused or
		// resumed.
		if(LlevaPaciente){
			audioSource.Pause();
		}
	}
	void OnPausaOff(Component sender){
		SePuedeControlar(true);
		if(LlevaPaciente){
			audioSource.Play();
		}
	}



							//TROZO DE CODIGO MAS IMPORTANTE DEL VEHICULO/MANAGERAMBULANCIA\\

	//CON LA NOTIFICACION PARA RECOGER ENFERMO COMIENZA EL RESCATE HACIA EL MISMO\\
	void OnRecogiendoEnfermo(Component sender){
		// Saved so that OnEnfermoEnAmbulancia can return the vehicle here after the pickup scene.
		posicionAntesDelEnfermo = cachedTransform.position;
		rotacionAntesDelEnfermo = cachedTransform.rotation;

		camaraSecundaria.gameObject.SetActive(true);
		camaraPrincipal.gameObject.SetActive(false);

		// With no current patient, the cameras still switch and the controls still freeze, but
		// nothing is moved.
		if(managerEnfermos.EnfermoActual!=null){
			GameObject enfermoActual  = managerEnfermos.EnfermoActual;
			camaraSecundaria.GetComponent<SmoothLookAt>().target = enfermoActual.transform;
			// The ambulance takes the patient's place; the patient starts at the exit point with
			// the entry point as its Target.
			cachedTransform.position = enfermoActual.transform.position;
			cachedTransform.rotation = enfermoActual.transform.rotation;

			enfermoActual.transform.position = posicionEnfermoOut.position;
			enfermoActual.transform.rotation = posicionEnfermoOut.rotation;
			enfermoActual.GetComponent<Enfermo>().Target = posicionEnfermoIn.position;
		}

		SePuedeControlarSinMovimientoVehiculo(false);

		managerHospital.ActivarMarcaLuminosa(true);
	}

	//DESPUES DE COMENZADO EL RESCATE TERMINA LA CUAL ES ESTA NOTIFICACION\\
	void OnEnfermoEnAmbulancia(Component sender){
		// Undoes the pickup scene: main camera back, pose restored, controls unfrozen, then the
		// siren and its loop start.
		camaraSecundaria.gameObject.SetActive(false);
		camaraPrincipal.gameObject.SetActive(true);
		camaraSecundaria.GetComponent<SmoothLookAt>().target = null;

		cachedTransform.position = posicionAntesDelEnfermo;
		cachedTransform.rotation = rotacionAntesDelEnfermo;

		SePuedeControlarSinMovimientoVehiculo(true);
		LlevaPaciente=true;
		sirena.ActivarSirena();
		audioSource.Play();
		AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.CERRAR_PUERTA);
	}

	//CON LA NOTIFICACION PARA  LLEGADA AL HOSPITAL COMIENZA EL TRASLADO A ESTE Y LA ENTREGA DEL ENFERMO\\
	void OnLlegoAlHospital(Component sender){
		// Mirrors the pickup. The vehicle moves to the hospital arrival point, and the patient
		// starts at the entry point with the exit point as its Target.
		posicionAntesDelEnfermo = cachedTransform.position;
		rotacionAntesDelEnfermo = cachedTransform.rotation;
		
		camaraSecundaria.gameObject.SetActive(true);
		camaraPrincipal.gameObject.SetActive(false);
	
		if(managerEnfermos.EnfermoActual!=null){
			GameObject enfermoActual  = managerEnfermos.EnfermoActual;
			camaraSecundaria.GetComponent<SmoothLookAt>().target = enfermoActual.transform;
			cachedTransform.position = posicionLlegadaHospital.transform.position;
			cachedTransform.rotation = posicionLlegadaHospital.transform.rotation;
			
			enfermoActual.transform.position = posicionEnfermoIn.position;
			enfermoActual.transform.rotation = posicionEnfermoIn.rotation;
			enfermoActual.GetComponent<Enfermo>().Target = posicionEnfermoOut.position;
		}
		SePuedeControlarSinMovimientoVehiculo(false);

		// The patient flag, siren and marker are cleared here; OnDarPuntaje then only restores the
		// view and awards the coins.
		LlevaPaciente=false;
		sirena.DesactivarSirena();
		audioSource.Stop();
		managerHospital.ActivarMarcaLuminosa(false);
	}
	// DESPUES DE TRASLADADO AL HOSPITAL SE DA EL PUNTAJE Y SE AVISA QUE EL PACIENTE FUE SALVADO
	void OnDarPuntaje(){
		// Restores the pose saved in OnLlegoAlHospital and plays the coins. OnPacienteSalvado is
		// posted after twice the particle system's duration, for example 1.5 s gives 3 s.
		camaraSecundaria.gameObject.SetActive(false);
		camaraPrincipal.gameObject.SetActive(true);
		camaraSecundaria.GetComponent<SmoothLookAt>().target = null;

		cachedTransform.position = posicionAntesDelEnfermo;
		cachedTransform.rotation = rotacionAntesDelEnfermo;

		SePuedeControlarSinMovimientoVehiculo(true);
		sistemaParticulasMonedas.gameObject.SetActive(true);
		sistemaParticulasMonedas.Play();
		AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.CERRAR_PUERTA);
		Invoke("TerminoDeDarPuntaje",sistemaParticulasMonedas.duration*2);
	}
	void TerminoDeDarPuntaje(){
		Singleton<ManagerNotificaciones>.Instance.PostNotification(this,NombresNotificaciones.OnPacienteSalvado);
	}




	/// <summary>
	/// Respawns at the hospital arrival point lifted 3 units along its own up axis, with all
	/// velocity cleared and user input turned back on. If a patient was aboard, 0.1 s later it runs
	/// the same cleanup as a patient's death.
	/// </summary>
	void OnReiniciandoAmbulancia(Component sender){
		sonidoCar = GetComponent<CarSound>();
		sonidoCar.ActivarListadoAudioSources(true);
		sonidoCar.enabled=true;
		cachedTransform.position = posicionLlegadaHospital.position;
		cachedTransform.rotation = posicionLlegadaHospital.rotation;
		cachedTransform.Translate(0,3,0);
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		controlCar = GetComponent<CarControl>();
		controlCar.motorInput=0;
		controlCar.brakeInput=0;
		controlCar.readUserInput=true;
		camaraPrincipal.transform.position = posicionLlegadaHospital.position;
		camaraPrincipal.transform.rotation = posicionLlegadaHospital.rotation;
		// Places the camera behind and above the respawned vehicle.
		camaraPrincipal.transform.Translate(offsetCamaraDespReset);

		AudioOneShot.PlayOneShot(ControladorAudio.NOMBRES_CLIPS_AUDIO.ARRANQUE);
		if(LlevaPaciente){
			Invoke("ReinicioAmbulancia",0.1f);
		}
	}
	void ReinicioAmbulancia(){
		OnSeTerminoVidaPaciente(this);
	}

	/// <summary>
	/// Only input reading and engine sound stop here; the car components stay enabled.
	/// OnReiniciandoAmbulancia turns both back on.
	/// </summary>
	void OnAmbulanciaBajoAgua(Component sender){
		controlCar = GetComponent<CarControl>();
		controlCar.readUserInput=false;
		sonidoCar = GetComponent<CarSound>();
		sonidoCar.ActivarListadoAudioSources(false);
		sonidoCar.enabled=false;
		if(LlevaPaciente){
			audioSource.Stop();
		}
	}
}
