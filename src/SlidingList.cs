/*
 * Slides a list panel in and out through the Animator bool "ListSlide", and shows an interstitial
 * ad on some closings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlidingList : MonoBehaviour
{
    private Animator anim;
    private int ads_index = 0;
    private int ads_count = 2;
    /// <summary>
    /// These counters belong to each instance and are separate from Pad's static ones.
    /// </summary>
    private int reklam_index = 0;
    private int reklam_count = 2;
     private Image button_image;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }


    public void close_list()
    {
        // The ad counter runs before the list closes, so every close counts, even when the list
        // was already closed.
        gecis_reklami();
        anim.SetBool("ListSlide", false);        
        
    }

    public void open_list()
    {
        anim.SetBool("ListSlide", true);
        

       
    }

    public void toggle_list()
    {
        // Flips the current state, so one button can both open and close the list.
        anim.SetBool("ListSlide", !anim.GetBool("ListSlide"));
    }

    public void gecis_reklami()
    {
        reklam_index++;
        // Example: with reklam_count at 2, the second close shows the ad, and the next gap becomes
        // 3 or 4 closes.
        if (reklam_index >= reklam_count)
        {
            GameObject.Find("AdsPanel").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
            reklam_index = 0;
            reklam_count = Random.Range(3, 5);


            GameObject.Find("AdsPanel").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
        }
    }
}
