/*
 * Log accepts a message and does nothing with it, so its calls produce no output.
 */
using UnityEngine;

public class MyDebug : MonoBehaviour {
	public static void Log(string str){
	}
}
