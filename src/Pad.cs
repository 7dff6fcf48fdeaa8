/*
 * Plays one sound pad. Loop pads share static state: a count of running loops and a silent
 * PlaybackSource that serves as the common clock. Starting a loop stops any other playing pad with
 * the same positive GruoupNo and starts this loop at PlaybackSource's current time, so the loops
 * stay in step. The first running loop starts PlaybackSource and Counter, and the last one to stop
 * halts both and may show an interstitial ad. Pads without Loop only play their sound once. Update
 * sets the pad's colour and sprite from whether its audio is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

public class Pad : MonoBehaviour, IPointerClickHandler
{
    private AudioSource audio;
    public bool Loop;
    public Color UpColor;
    public Color DownColor;
    public Color WaitingColor;
    public Sprite UpSprite;
    public Sprite DownSprite;
    public int GruoupNo;
    /// <summary>
    /// Counts running loop pads across every Pad, and decides when the shared clock starts and
    /// stops.
    /// </summary>
    private static int LoopMusicCount = 0;

    private static AudioSource playbackSource;
    private Image pad_image;
    /// <summary>
    /// Stays true while PlaybackSource is running, so later loops do not restart the clock.
    /// </summary>
    private static bool playback_kilit = false;
    private static int reklam_index = 0;
    private static int reklam_count = 2;



    // Start is called before the first frame update
    void Start()
    {
        playbackSource = GameObject.Find("PlaybackSource").GetComponent<AudioSource>();

        audio = GetComponent<AudioSource>();
        audio.loop = Loop;

        pad_image = GetComponent<Image>();
        pad_image.color = UpColor;
        pad_image.sprite = UpSprite;
        // PlaybackSource is muted; only its time is used, for timing.
        playbackSource.volume = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (audio.isPlaying == false)
        {
            pad_image.color = UpColor;
            pad_image.sprite = UpSprite;
        }
        else
        {

            pad_image.color = DownColor;
            pad_image.sprite = DownSprite;
        }

        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Loop == true)
        {
            foreach (Transform child in transform.parent)
            {
                Pad pad = child.GetComponent<Pad>();
                // Group 0 means no group. The pad itself is left out by comparing names.
                if (pad != null && pad.GruoupNo > 0 && pad.GruoupNo == GruoupNo && child.name != transform.name && pad.isplaying())
                {
                    pad.music_stop();
                    LoopMusicCount--;
                }
            }

            if (audio.isPlaying == true)
            {
                LoopMusicCount--;
                audio.Stop();
            }
            else
            {
                LoopMusicCount++;
                // Starting at the clock's current time puts a new loop in phase with the ones
                // already playing.
                music_play(playbackSource.time);
            }

            if (LoopMusicCount > 0 && playback_kilit == false)
            {
                playbackSource.Play();
                playback_kilit = true;
                // Counter's period is one full length of the clock clip.
                Counter.period = playbackSource.clip.length;
                Counter.startCounter();
            }
            else if (LoopMusicCount == 0)
            {
                playback_kilit = false;
                playbackSource.Stop();
                gecis_reklami();

                Counter.stopCounter();
            }


        }
        else
        {
            audio.Play();

        }


    }

    public void music_stop(){
        audio.Stop();
    }

     public void music_play(float time){
        audio.time = time;
        audio.Play();
    }

    public bool isplaying()
    {
        return audio.isPlaying;
    }

    public float playbackTime(){
        return audio.time;
    }

    public void setVolume(float value){
        audio.volume = value;
        
    }

    private static void gecis_reklami()
    {
        // Counts each time every loop has stopped. Example: reklam_count starts at 2, so the
        // second full stop shows the ad.
        reklam_index++;
        if (reklam_index >= reklam_count)
        {
            GoogleMobileAdsDemoScript ads = GameObject.Find("AdsPanel").GetComponent<GoogleMobileAdsDemoScript>();
            ads.ShowInterstitial();
            reklam_index = 0;
            // The integer overload excludes its upper bound, so the next gap is 3 or 4 stops.
            reklam_count = Random.Range(3, 5);
            // A new interstitial is requested straight after showing one, so the next show has an
            // ad to load.
            ads.RequestInterstitial();
        }
    }

    
}
