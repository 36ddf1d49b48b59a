/*
 * Helpers for reading a tab-separated integer grid from a Resources text asset, matching a texture
 * against a fixed set of properties, and word-wrapping text.
 */
using UnityEngine;


public class MyUtilities
{
	public static int[,] ParseFile(string filename,int arrayLength){
		TextAsset textFile = (TextAsset)Resources.Load (filename, typeof(TextAsset));

		string input = textFile.ToString();
		// Blank lines are dropped, so row indices, and the line number in the log message, count
		// only non-empty lines.
		string[] lines = input.Split(new char[]{'\r','\n'},System.StringSplitOptions.RemoveEmptyEntries);
		int[ , ] levelArray = new int[lines.Length,arrayLength];
		for (int j = 0; j < lines.Length; j++) {
			string line = lines[j];
			string[] splitline = line.Split(new char[]{'\t'} );
			if (splitline.Length != arrayLength){Debug.Log("Misforned input on line "+(j+1));}
			// Short rows leave trailing cells at 0, extra columns are ignored, and unparsable
			// cells become -1: "3\tx" with arrayLength 3 gives 3, -1, 0.
			for (int i = 0; i < Mathf.Min (splitline.Length,arrayLength); i++) {
				int tmp;
				if (int.TryParse(splitline[i],out tmp)){
					levelArray[j,i] = tmp;
				}else{
					levelArray[j,i] = -1;
				}
			}
		}
		return levelArray;
	}
	
	public static bool isErrorImage(Texture tex) {
		return tex && tex.name == string.Empty && tex.height == 8 && tex.width == 8
				&& tex.filterMode == FilterMode.Bilinear && tex.anisoLevel == 1
				&& tex.wrapMode == TextureWrapMode.Repeat && tex.mipMapBias == 0;
	}
	public static string WrapString(string input, int lineLength, int maxLine = -1) {
        string[] words = input.Split(" "[0]);
        string result = string.Empty;
       
        string line = string.Empty;
        
        int numLines = 0;
        foreach (string s in words) {
            // The first line starts with the space from " " + s, which the final Substring(1)
            // removes: "aa bb cc" with lineLength 5 gives "aa\nbb cc".
            string temp = line + " " + s;
            if (temp.Length > lineLength) {
                numLines++;
                if(maxLine > 0 && numLines > maxLine){
                    result += line + "...";
                    break;
                }else{
                    result += line + "\n";
                    line = s; 
                }
            }else{
                line = temp;
            }
        }
        
        result += line;
       
        return result.Substring(1, result.Length-1);
    }

}
