/*
 * At Start, lowers the fullscreen resolution when the display is wider than MaxWidth (landscape)
 * or taller than MaxHeight (portrait), keeping the display's proportions.
 */
using UnityEngine;

public class ResolutionSetter : MonoBehaviour
{
    public int MaxWidth = 960;
    public int MaxHeight = 540;

	void Start () 
    {
        int w =  Screen.currentResolution.width;
        int h = Screen.currentResolution.height;
        int neww, newh;

        //Adjust for portrait and landscape orientation
        bool isLandscape = w >= h;

        if(isLandscape)
        {
            if(w > MaxWidth)
            {
                neww = MaxWidth;
                // Integer math truncates: 1920x1080 becomes 960x540, and a portrait 1080x1920
                // becomes 303x540.
                newh = (MaxWidth * h)/w;
                Screen.SetResolution(neww, newh, true);
            }
        }
        else
        {
            if(h > MaxHeight)
            {
                newh = MaxHeight;
                neww = (MaxHeight * w)/h;
                Screen.SetResolution(neww, newh, true);
            }
        }
	}

}
