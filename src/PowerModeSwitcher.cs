/*
 * Each Switch call shows one set of objects and components and hides the other, following
 * WoodGuyJrMainController.currentPoweredStat. The powered lists are turned on when the stat is
 * true and the unpowered lists when it is false. An optional UISprite gets the matching sprite
 * name and tint.
 */
using UnityEngine;

public class PowerModeSwitcher : MonoBehaviour {

	[SerializeField] GameObject[] m_poweredGameObject;
	[SerializeField] MonoBehaviour[] m_poweredComponent;
	[SerializeField] GameObject[] m_unpoweredGameObject;
	[SerializeField] MonoBehaviour[] m_unpoweredComponent;

	[Header ("Sprite Switcher")]
	[SerializeField] UISprite m_sprite ;
	[SerializeField] string m_spriteName_powered;
	[SerializeField] string m_spriteName_unpowered;
	[SerializeField] Color m_spriteColor_powered;
	[SerializeField] Color m_spriteColor_unpowered;
	public void Switch()
	{
		for( int i = 0; i < m_poweredGameObject.Length; i++) {
			m_poweredGameObject[i].SetActive(WoodGuyJrMainController.currentPoweredStat);			
		}

		for( int i = 0; i < m_poweredComponent.Length; i++) {
			m_poweredComponent[i].enabled = WoodGuyJrMainController.currentPoweredStat;		
		}

		for( int i = 0; i < m_unpoweredGameObject.Length; i++) {
			m_unpoweredGameObject[i].SetActive(!WoodGuyJrMainController.currentPoweredStat);			
		}

		for( int i = 0; i < m_unpoweredComponent.Length; i++) {
			m_unpoweredComponent[i].enabled = !WoodGuyJrMainController.currentPoweredStat;		
		}

		if (m_sprite != null) {
						
						m_sprite.spriteName = WoodGuyJrMainController.currentPoweredStat ? m_spriteName_powered : m_spriteName_unpowered;
						Color color = WoodGuyJrMainController.currentPoweredStat ? m_spriteColor_powered : m_spriteColor_unpowered;
						// The tint's alpha is replaced with the sprite's current alpha, so
						// switching changes only the colour and keeps any existing transparency.
						color.a = m_sprite.alpha;
						m_sprite.color = color;

				} 
	}
}
