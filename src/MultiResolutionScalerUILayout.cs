/*
 * Widens a tk2d UI layout horizontally, once on Awake, when the screen is wider than the 480:800
 * reference aspect ratio.
 */
using UnityEngine;

public class MultiResolutionScalerUILayout : MonoBehaviour
{
	//public values
	public float BASE_WIDTH = 480;
	public float BASE_HEIGHT = 800;
	public float minimumScale = 1;

	//private properties
	private tk2dUILayout m_layout;
	private float baseRatio;
	private float percentScale;

	private void Awake ()
	{
		m_layout = GetComponent<tk2dUILayout>();
		setScale();
	}
	
	private void setScale ()
	{
		// baseRatio is the width the screen would have at the reference aspect: a 1080 height
		// gives 648, so a 720-wide screen yields percentScale of about 1.11.
		baseRatio = (BASE_WIDTH / BASE_HEIGHT) * Screen.height;
		percentScale = Screen.width / baseRatio;
		if (percentScale < minimumScale) { return; }
		Vector3 diffVector = m_layout.bMax - m_layout.bMin;
		diffVector *= percentScale;
		Vector3 maxB = m_layout.bMax;
		Vector3 minB = m_layout.bMin;
		// Each x offset is that bound times (percentScale - 1); y offsets stay zero.
		float deltaXMin = (minB.x * percentScale) - minB.x;
		float deltaXMax = (maxB.x * percentScale) - maxB.x;
		m_layout.Reshape(new Vector3(deltaXMin, 0, 0), new Vector3(deltaXMax, 0, 0), true);
	}
}
