/*
 * Toggles the enabled state of a set of Text components and, separately, a set of Image
 * components, each with its own flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEnable : MonoBehaviour
{

    public Text[] text;
    public Image[] img;
    private bool firstText = false;
    private bool firstimg = false;
    
  

    public void enableText()
    {
        // The flag is applied before it flips, so the first call hides the items and the second
        // shows them again.
        if (firstText == false)
        {
            for (int i = 0; i < text.Length; i++)
            {
                text[i].enabled = firstText;
            }
            firstText = true;
        }
        else{
            // Here firstText is true, so this branch enables every Text before the flag goes back
            // to false.
            for (int i = 0; i < text.Length; i++)
            {
                text[i].enabled = firstText;
            }
            firstText = false;
        }
    }

    public void enableimg()
    {
        // Like enableText: the first call disables every Image, and the next one enables them
        // again.
        if (firstimg == false)
        {
            for (int i = 0; i < img.Length; i++)
            {
                img[i].enabled = firstimg;
            }
            firstimg = true;
        }
        else{
            for (int i = 0; i < img.Length; i++)
            {
                img[i].enabled = firstimg;
            }
            firstimg = false;
        }
    }



}
