/*
 * Persists resolution, fullscreen and dark-mode settings in PlayerPrefs and applies the display
 * ones. Awake loads the saved flags and builds the resolution list with ConfigureResolution, then
 * calls the setters, which write the values back and apply the display mode through
 * Screen.SetResolution. resolutionIndex indexes the sorted resolutions list, so
 * ConfigureResolution must run before any setter that reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoManager : MonoBehaviour
{
    public List<Vector2Int> resolutions;

    [SerializeField] bool fullScreen;
    [SerializeField] bool darkMode;
    
    public int resolutionIndex;

    void Awake(){
        // Flags are stored as floats, 1 for on and 0 for off; fullscreen defaults to on and dark
        // mode to off.
        fullScreen = 1 == PlayerPrefs.GetFloat("fullScreen", 1);
        darkMode = 1 == PlayerPrefs.GetFloat("darkMode", 0);
        
        resolutionIndex = ConfigureResolution();
        SetIsFullscreen(fullScreen);
        SetIsDarkmode(darkMode);
    }

    int ConfigureResolution(){
        
        // Merges the screen's supported resolutions into the inspector list without duplicates,
        // then sorts by width only, so entries of equal width have no guaranteed relative order.
        foreach(var r in Screen.resolutions)
            if(!resolutions.Contains(new(r.width, r.height)))
                resolutions.Add(new(r.width, r.height));
        resolutions.Sort((a, b) => a.x.CompareTo(b.x));

        // -1 stands for no saved index.
        int resIDX = PlayerPrefs.GetInt("resolutionIndex", -1);

        // A missing or out-of-range saved index falls back to the entry matching the current
        // screen resolution, or to the first entry when none matches, and that result is saved.
        if(resIDX == -1 || resIDX >= resolutions.Count){
            var current = new Vector2Int(Screen.currentResolution.width, Screen.currentResolution.height);
            resIDX = 0;

            for(int i = 0; i < resolutions.Count; i++)
                if(current == resolutions[i])
                    resIDX = i;

            PlayerPrefs.SetInt("resolutionIndex", resIDX);
        }

        return resIDX; 
    }

    public List<Vector2Int> GetResolutions(){
        return resolutions;
    }

    public void SetResolution(int index){
        resolutionIndex = index;

        PlayerPrefs.SetInt("resolutionIndex", resolutionIndex);

        // Keeps the screen's current fullscreen state rather than the fullScreen field.
        SetVideoSettings(resolutions[resolutionIndex], Screen.fullScreen);
    }

    public bool GetIsFullscreen(){
        return fullScreen;
    }
        
    public void SetIsFullscreen(bool isOn){
        fullScreen = isOn;

        PlayerPrefs.SetFloat("fullScreen", fullScreen ? 1 : 0);

        SetVideoSettings(resolutions[resolutionIndex], fullScreen);
    }

    public bool GetIsDarkMode(){
        return darkMode;
    }
    
    /// <summary>
    /// Only records and saves the flag; nothing in this class applies it to visuals.
    /// </summary>
    public void SetIsDarkmode(bool isOn){
        darkMode = isOn;

        PlayerPrefs.SetFloat("darkMode", darkMode ? 1 : 0);
    }

    void SetVideoSettings(Vector2Int res, bool fullscreen){
         Screen.SetResolution(res.x, res.y, fullscreen);
    }

}
