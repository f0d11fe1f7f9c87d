/*
 * Sends analytics events through Platform.FlurryLogEventMap. Each overload takes one event enum
 * and uses a fixed category key ("Level", "Score", "Tools" and so on) together with the enum's
 * name. The Level and Time overloads can append a suffix to the event name. The integer Score
 * overload turns the score into a 50-point range string before it is sent.
 */
using UnityEngine;

public class FlurryManager : MonoBehaviour {

    public static void RecordFlurry(Event_Level event_level, string value, string name_fix = null)
    {
        string event_name = event_level.ToString();
        // A null suffix leaves the name unchanged, and an empty one adds nothing.
        if (name_fix != null)
        {
            event_name += name_fix;
        }
        Platform.FlurryLogEventMap("Level", event_name, value);
    }

    public static void RecordFlurry(Event_Score event_score, string value)
    {
        Platform.FlurryLogEventMap("Score", event_score.ToString(), value);
    }

    public static void RecordFlurry(Event_Score event_score, int score)
    {
        string scoreString = string.Empty;
        // Only scores above 1000 collapse to "1000+". A score of exactly 1000 gives bucket 20,
        // which is "1000-1049".
        if (score > 1000)
        {
            scoreString = "1000+";
        }
        else
        {
            // Integer division picks the range. For example, 137 / 50 = 2, which gives "100-149".
            int bucket = score / 50;
            scoreString = string.Format("{0}-{1}", bucket * 50, (bucket + 1) * 50 - 1);
        }

        RecordFlurry(event_score, scoreString);
    }

    public static void RecordFlurry(Event_Tools event_tools, string value)
    {
        Platform.FlurryLogEventMap("Tools", event_tools.ToString(), value);
    }

    public static void RecordFlurry(Event_Challenge event_challenge, string value)
    {
        Platform.FlurryLogEventMap("Challenge", event_challenge.ToString(), value);
    }

    public static void RecordFlurry(Event_Ads event_ads, string value)
    {
        Platform.FlurryLogEventMap("Ads", event_ads.ToString(), value);
    }

    public static void RecordFlurry(Event_Time event_time, string value, string name_fix = null)
    {
        string event_name = event_time.ToString();
        if (name_fix != null)
        {
            event_name += name_fix;
        }
        Platform.FlurryLogEventMap("Time", event_name, value);
    }

    public static void RecordFlurry(Event_Resource event_resource, string value)
    {
        Platform.FlurryLogEventMap("Resource", event_resource.ToString(), value);
    }

    public static void RecordFlurry(Event_First event_first, string value)
    {
        Platform.FlurryLogEventMap("First", event_first.ToString(), value);
    }
    public static void RecordFlurry(Event_Phone event_phone, string value)
    {
        Platform.FlurryLogEventMap("Phone", event_phone.ToString(), value);
    }
}
