/*
 * Scrolls the background texture vertically over time, optionally scaling it to fill the camera
 * view.
 */
using UnityEngine;

public class UbhBackground : UbhMonoBehaviour
{
	const string TEX_OFFSET_PROPERTY = "_MainTex" ;
	
	[SerializeField] float _Speed = 0.1f;
	
	Vector2 _Offset = Vector2.zero;
	
	void Start()
	{
		UbhManager instance = FindObjectOfType< UbhManager >();
		
		if( instance != null && instance._ScaleToFit )
		{
			Vector2 screen = Camera.main.ViewportToWorldPoint( new Vector2( 1f, 1f ) );
			// Doubling the top-right corner spans the whole view for a centred camera.
			Vector2 scale = screen * 2f;
			
			transform.localScale = scale;
		}
	}
	
	void Update()
	{
		// At speed 0.1 the offset wraps back to zero every 10 seconds.
		float v = Mathf.Repeat( Time.time * _Speed, 1f );
		
		_Offset.x = 0f;
		_Offset.y = v;
		
		this.renderer.sharedMaterial.SetTextureOffset( TEX_OFFSET_PROPERTY, _Offset );
	}
}
