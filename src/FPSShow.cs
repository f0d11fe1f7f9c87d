using UnityEngine;

public class FPSShow : MonoBehaviour {

    public UILabel pfsLabel;// FPSLabel
	
	// Update is called once per frame
	void Update () 
    {
        // This is the raw value for one frame, not an average. A deltaTime of 0.016 shows 62.50.
        float fpsValue = 1 / Time.deltaTime;
        pfsLabel.text = string.Format("fps : {0:F2}", fpsValue);
	}
}
