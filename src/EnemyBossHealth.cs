/*
 * Places a boss health bar at a set offset when shown and refills its image when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyBossHealth: MonoBehaviour{
	public Text enemyName;
	public Image valueImage;
	public Vector2 offset;

	void OnEnable(){
		RectTransform rectTransform = GetComponent<RectTransform>();		
		rectTransform.localPosition = new Vector3(offset.x, offset.y, rectTransform.localPosition.z);
	}

	void OnDisable(){
		valueImage.fillAmount = 1;
	}
}
