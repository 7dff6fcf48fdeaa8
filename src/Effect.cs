/*
 * Makes a press-and-hold pad that repeats a slice of the shared PlaybackSource loop. While the pad
 * is held, delay_divider is set from the GameObject's name. Each frame Update checks whether
 * playback has passed clip length divided by delay_divider, restarts PlaybackSource, and moves
 * every playing Pad under "Pads" to the new playback position. Releasing the pad sets
 * delay_divider back to 0, which ends the repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;




public class Effect : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{

    public Color UpColor;
    public Color DownColor;

    /// <summary>
    /// Static, so it is shared with every other Effect; each instance assigns the same
    /// "PlaybackSource" object in Start.
    /// </summary>
    private static AudioSource playbackSource;
    private Image pad_image;
    private bool fx_1_2_delay = false;
    private string go_name;
    private float delay_divider;

    // Start is called before the first frame update
    void Start()
    {
        pad_image = GetComponent<Image>();
        pad_image.color = UpColor;
        playbackSource = GameObject.Find("PlaybackSource").GetComponent<AudioSource>();
        go_name = this.gameObject.name;

    }

    // Update is called once per frame
    void Update()
    {
        // A divider of 0 turns the repeat off, and nothing repeats while PlaybackSource is
        // stopped.
        if (delay_divider > 0 && playbackSource.isPlaying)
        {
            // Example: fx_1_2_delay gives a divider of 4, so an 8-second clip restarts every 2
            // seconds.
            if(playbackSource.time >= playbackSource.clip.length / delay_divider)
            {

                playbackSource.Play();
                // Only pads that are already playing are moved, so silent pads stay silent.
                foreach (Transform child in GameObject.Find("Pads").transform)
                {


                    Pad pad_now = child.GetComponent<Pad>();
                    if (pad_now != null && pad_now.isplaying())
                    {

                        pad_now.music_play(playbackSource.time);




                    }
                }
            }
            

        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        
        pad_image.color = DownColor;

         // The name picks the divider. fx_delay and names that are not listed leave delay_divider
         // unchanged.
         if (go_name == "fx_delay")
        {
        }
        else if (go_name == "fx_1_2_delay")
        {
            delay_divider = 4f;
        }
        else if (go_name == "fx_1_4_delay")
        {
             delay_divider = 8f;
        }
        else if (go_name == "fx_1_8_delay")
        {
             delay_divider = 16f;
        }
        else if (go_name == "fx_1_16_delay")
        {
            delay_divider = 32f;
        }
        else if (go_name == "fx_1_32_delay")
        {
             delay_divider = 64f;
        }
        else if (go_name == "fx_1_24_delay")
        {
            delay_divider = 48f;
        }
        
       
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        
        pad_image.color = UpColor;
        delay_divider = 0;
    }

    public void fx_delay_func()
    {
    }

    public void fx_1_2_delay_func()
    {

        
    }



    
}
