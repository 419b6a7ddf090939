/*
 * Every fifth frame, redraws the ping label with rich-text colour: green below 60, yellow from 60
 * to 119 and red from 120 up. For example, a ping of 75 shows in yellow.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingFresh :MonoBehaviour{
    public TextMesh pingText;

    void NetTripTimeFresh(int ping)
    {
        string level = "#FFFFFF";
        if (ping < 60)
        {
            level = "#00FF00";
        }
        else if (ping < 120)
        {
            level = "#FFFF00";
        }
        else
        {
            level = "#FF0000";
        }
        pingText.text = string.Format("Ping: <color={0}>{1}</color>", level, ping);
    }

    void Update()
    {
        if (Time.frameCount % 5 == 0)
        {
            NetTripTimeFresh(GlobalData.NetTripTime);
        }
    }
}
