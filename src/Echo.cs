/*
 * Toggles an echo effect by clicking a pad, switching the exposed mixer parameters EchoDecay and
 * EchoWetmix between on and off values and tinting the pad to match. The first click turns the
 * echo on, since effect_stat starts false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio; // AudioMixer için
using UnityEngine.EventSystems;

public class Echo : MonoBehaviour, IPointerClickHandler
{
    public AudioMixer masterMixer;
    /// <summary>
    /// Whether the echo is currently on; it is flipped on every click and picks the branch in
    /// toogle_effect.
    /// </summary>
    private bool effect_stat = false;
    public Color UpColor;
    public Color DownColor;
    private Image pad_image;

    // Start is called before the first frame update
    void Start()
    {

        // The pad colour is not set here, so the Image keeps its own colour until the first click.
        pad_image = GetComponent<Image>();        

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        
        toogle_effect();
    }

    public void toogle_effect()
    {
        // Turning off resets both mixer parameters to 0, which removes the echo.
        if (effect_stat == true)
        {
            effect_stat = false;
            pad_image.color = UpColor;
            masterMixer.SetFloat("EchoDecay", 0f);

            masterMixer.SetFloat("EchoWetmix", 0f);

        }
        else
        {
            effect_stat = true;
            pad_image.color = DownColor;
            // Turning on sets a short decay and a fully wet mix.
            masterMixer.SetFloat("EchoDecay", 0.1f);

            masterMixer.SetFloat("EchoWetmix", 1f);
        }



    }
}
