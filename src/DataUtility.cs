/*
 * Shuffles an array or list in place: each index in turn is swapped with an index drawn by Unity's
 * Random.Range from zero up to, but not including, the length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataUtility {
	public static void RandomlySwapElementInArray<T>(T[] array)
	{
		for(int i = 0; i < array.GetLength(0); i++)
		{
			int rInt = UnityEngine.Random.Range(0, array.GetLength(0)); //for ints

			T tmp = array[i];
			array[i] = array[rInt];
			array[rInt] = tmp;
		}
	}

	public static void RandomlySwapElementInList<T>(List<T> list)
	{
		for(int i = 0; i < list.Count; i++)
		{
			int rInt = UnityEngine.Random.Range(0, list.Count); //for ints
			
			T tmp = list[i];
			list[i] = list[rInt];
			list[rInt] = tmp;
		}
	}

}
