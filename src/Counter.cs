using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows which pass of the loop is playing, counted from Time.time since startCounter and the
/// period that Pad sets to the master clip's length. stopCounter empties the Text.
/// </summary>
public class Counter : MonoBehaviour
{
    public static float period;
    private static bool counting = false;
    private static float start_time;
    private static Text counter_text;

    // Start is called before the first frame update
    void Start()
    {
        counter_text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (counting)
        {
            counter_text.text = ((int)((Time.time - start_time) / period) + 1).ToString();
        }
    }

    public static void startCounter()
    {
        counting = true;
        start_time = Time.time;
    }

    public static void stopCounter()
    {
        counting = false;
        counter_text.text = "";
    }
}
