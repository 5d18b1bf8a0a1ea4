/*
 * Pairs a scene object with an optional UI Image icon inside a radar container. InicializarObjeto
 * clones the icon from a template only when radar drawing is requested. That choice, kept in
 * mostrarEnRadar, guards every method that touches the icon, since spriteGUI is never set
 * otherwise. Callers then place, rotate and clamp the icon from the real object's position and
 * heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjetoBasicoEnRadar {

	private GameObject objetoReal;

	private Image spriteGUI;
	private GameObject objetoGUI;
	private bool dibujarSiempre;
	private FadeAlphaTweenUI fade;

	private bool mostrarEnRadar = true;
	private static readonly Vector2 centroSprite = new Vector2(0.5f, 0.5f);
	
	
	public void InicializarObjeto( GameObject objeto_real, GameObject modeloGUI, GameObject contenedorGUI, Sprite SpriteEnAtlas,
	                              Vector2 sizeRelativo, bool debe_Dibujar_Siempre, bool debeDibujarEnRadar, Vector3 localScaleParent ) {
		objetoReal = objeto_real;
		

		if( debeDibujarEnRadar == true ) {
		objetoGUI = GameObject.Instantiate( modeloGUI ) as GameObject;
		spriteGUI = objetoGUI.GetComponent <Image>();
		spriteGUI.sprite = SpriteEnAtlas;
			spriteGUI.preserveAspect = true;
		spriteGUI.transform.SetParent( contenedorGUI.transform );
			spriteGUI.rectTransform.anchoredPosition = centroSprite;
		spriteGUI.rectTransform.localScale = localScaleParent;
			spriteGUI.rectTransform.sizeDelta = sizeRelativo;
			spriteGUI.transform.localPosition = Vector3.zero;
			objetoGUI.transform.localPosition = Vector3.zero;
		fade = objetoGUI.GetComponent <FadeAlphaTweenUI>();
		}

		dibujarSiempre = debe_Dibujar_Siempre;
		mostrarEnRadar = debeDibujarEnRadar;
	}


	public void SetRotacionGUI( float angulo, Vector3 center ) {

		if( objetoReal == null ) {return;}
		if( mostrarEnRadar == true) {
			// Sets the icon's Z angle to minus the real object's Y heading, so a heading of 90
			// degrees shows as -90, then orbits the icon around center by angulo on the Z axis.
			spriteGUI.transform.rotation = Quaternion.Euler( 0, 0, -objetoReal.transform.rotation.eulerAngles.y );
			spriteGUI.transform.RotateAround( center, new Vector3( 0, 0, 1 ), angulo );		
		}
	}
	
	public void SetPositionGUI( Vector3 pos ) {
		if( mostrarEnRadar == true) {
			spriteGUI.rectTransform.localPosition = pos; 
		}
	}

	public void SetPositionGUI( float x, float y, float z ) {
		if( mostrarEnRadar == true ) {
		SetPositionGUI( new Vector3(x,y,z) );
		}
	}
	
	public Vector3 GetPositionObjetoReal( ) {
		if( objetoReal != null ) {return objetoReal.transform.position;}
		else {
			// Once the real object is gone, its icon is hidden and the origin is returned instead.
			if( objetoGUI != null ) {objetoGUI.SetActive( false );}
			return Vector3.zero;
		}
	}
	
	
	public void ActivarGUI( bool debe_Activar ) {
		if( mostrarEnRadar == true ) {
		spriteGUI.enabled = debe_Activar;
		}
	}
	
	public void ActivarObjetoReal( bool debe_Activar ) {
		if( objetoReal != null ) {
			objetoReal.SetActive ( debe_Activar );
		}
	}


	public bool DebeDibujarSiempre() {
		return dibujarSiempre;
	}

	public bool DebeDibujarEnRadar() {
		return mostrarEnRadar;
	}
	
	public void Destruir() {
		if( mostrarEnRadar == true ) {
		GameObject.Destroy( spriteGUI.gameObject );
		}
		objetoReal = null;
	}
	

	public bool CompararTag( string tagBuscado ) {
		return objetoReal.CompareTag( tagBuscado );
	}
	
	public Vector2 GetSizeSprite() {
		// Without an icon, a size of (1,1) is returned.
		if( spriteGUI != null ) {	return spriteGUI.rectTransform.sizeDelta;	}
		else { return Vector2.one; }
	}

	/// <summary>
	/// Limits the icon's local position to the given box, leaving z as it is; e.g. x 130 with a
	/// range of -100 to 100 becomes 100.
	/// </summary>
	public void ClampPosicionGUI( float valorMinX, float valorMaxX, float valorMinY, float valorMaxY  ) {
		if( mostrarEnRadar == true ) {
		Vector3 pos = spriteGUI.rectTransform.localPosition;
			pos.x = Mathf.Clamp( pos.x, valorMinX, valorMaxX );
			pos.y = Mathf.Clamp( pos.y, valorMinY, valorMaxY );
			spriteGUI.rectTransform.localPosition = pos;
		}
	}


	/// <summary>
	/// Restarts the icon's alpha fade when the template carried a FadeAlphaTweenUI.
	/// </summary>
	public void ActivarFade() {
		if( fade != null ) {
			fade.Reset();
		}
	}
}
