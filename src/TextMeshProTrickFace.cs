using UnityEngine;

public class TextMeshProTrickFace : MonoBehaviour {
	float count;
	public float speed;
	public TMPro.TextMeshPro text;

	// Update is called once per frame
	void Update () {
		// The offset cycles through [0, 1). A speed of 0.01 gives one cycle per 100 frames.
		count += speed;

		if (count >= 1)
		{
			count = 0f;
		}

		text.m_uvLineOffset = count;
		text.ForceMeshUpdate();
	}
}
