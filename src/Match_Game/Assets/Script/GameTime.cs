/*
 * Shows the remaining match time as text and makes it pulse once ten or fewer seconds remain.
 * Start must run first: it caches the Text and derives the pulse range from its font size, and
 * UpdateTime does nothing until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTime : MonoBehaviour
{
    private Text text;
    private float currentCycleTime;

    private int initFontSize = 50;
    private float maxFontSizeProportion = 2;
    private int maxFontSize = 100;
    int diffFont = 50;
    float pulsingStartTime = 10; //start pulsing text that long
    float pulseCycleRate = 1; //the pulse takes that long

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();

        // Example: a font size of 40 gives maxFontSize 80 and diffFont 40.
        initFontSize = text.fontSize;
        maxFontSize = (int)(initFontSize * maxFontSizeProportion);
        diffFont = maxFontSize - initFontSize;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateTime(float seconds)
    {
        if (text == null)
            return;

        int total_second = (int)(seconds);
        int total_minutes = total_second / 60;
        int total_hours = total_minutes / 60;

        // Leading zero units are dropped: 3725.4 shows "01:02:05 ", 125 shows "02:05 " and 45
        // shows "45 ".
        string timestring = total_hours <= 0 ? string.Empty : total_hours.ToString().PadLeft(2, '0') + ":";
        timestring += total_hours <= 0 && total_minutes % 60 <= 0 ? string.Empty : (total_minutes % 60).ToString().PadLeft(2, '0') + ":";
        timestring += ((int)seconds % 60).ToString().PadLeft(2, '0');
        timestring += " ";
        text.text = timestring;

        if (seconds <= pulsingStartTime)
        {
            // The cycle timer advances by the frame time, so the pulse follows real frames rather
            // than the seconds value. With diffFont 50 and a 1 second cycle, size 50 grows to 75
            // at 0.5 s and shrinks back before the cycle resets to 0.
            currentCycleTime += Time.deltaTime;
            if (currentCycleTime >= pulseCycleRate)
                currentCycleTime = 0;
            else if (currentCycleTime <= pulseCycleRate / 2)
                text.fontSize = (int)(initFontSize + (diffFont * currentCycleTime));
            else if (currentCycleTime > pulseCycleRate / 2)
                text.fontSize = (int)(initFontSize + (diffFont * (pulseCycleRate - currentCycleTime)));
        }
    }
}
