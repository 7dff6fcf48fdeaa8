/*
 * Toggles a flange effect by clicking a pad, switching the exposed mixer parameter FlangeWetmix
 * between 0 and 0.5 and tinting the pad to match. The first click turns the flange on, since
 * effect_stat starts false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio; // AudioMixer için
using UnityEngine.EventSystems;

public class Flange : MonoBehaviour, IPointerClickHandler
{
    public AudioMixer masterMixer;

    public Color UpColor;
    public Color DownColor;

    private bool effect_stat = false;
    private Image pad_image;

    // Start is called before the first frame update
    void Start()
    {
        pad_image = GetComponent<Image>();

    }

  public void OnPointerClick(PointerEventData eventData)
    {
        
        toogle_effect();
    }

    public void toogle_effect()
    {
        if (effect_stat == true)
        {
            effect_stat = false;
             pad_image.color = UpColor;
            // A wet mix of 0 removes the flange from the signal.
            masterMixer.SetFloat("FlangeWetmix", 0f);
            

        }
        else
        {
            effect_stat = true;
             pad_image.color = DownColor;
            // A wet mix of 0.5 blends the flanged and dry signal.
            masterMixer.SetFloat("FlangeWetmix", 0.5f);
        }



    }
}
