/*
 * Activate shows nothing and only reports a 1 s duration.
 */
using UnityEngine;

public class MessageNoMoreMove : MonoBehaviour, IGameMessage
{
	public float Activate()
	{
		return 1f;
	}
}
