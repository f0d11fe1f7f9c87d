/*
 * Singleton that, on Awake, shows the weather effect matching GameController's theme. Only the
 * Penguin theme has a weather effect, loaded from "Prefab/Weather/" plus its mWeatherPath name.
 * Each prefab is instantiated on its first show and cached in weatherDic and weatherList. After
 * that, only activation and camera placement happen.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherManager : SingletonUnity<WeatherManager>
{
    private Dictionary<WeatherType,Weather> weatherDic = new Dictionary<WeatherType,Weather>();

    private List<Weather> weatherList = new List<Weather>();

    private readonly string mPathPrefix = "Prefab/Weather/";

    /// <summary>
    /// Maps each weather type to a prefab name. A type without an entry is never loaded.
    /// </summary>
    private Dictionary<WeatherType, string> mWeatherPath = new Dictionary<WeatherType, string>
    {
        {WeatherType.Penguin, "Snowing"},
    };

    protected override void Awake()
    {
        base.Awake();
        OnResetGame();
    }

    private void OnResetGame()
    {
        ResetWeather();
    }

    public void ResetWeather()
    {
        CloseAllWeather();

        var theme = SingletonUnity<GameController>.Instance.gameTheme;
        switch (theme)
        {
            case GameTheme.Penguin:
                {
                    ShowWeather(WeatherType.Penguin);
                }
                break;
            default:
                break;
        }
    }

    private void LoadWeather(WeatherType type)
    {
        if (mWeatherPath.ContainsKey(type))
        {
            var weatherPrefab = Resources.Load<Weather>(mPathPrefix + mWeatherPath[type]);
            var weatherIns = Instantiate(weatherPrefab);
            weatherList.Add(weatherIns);
            // Dictionary.Add throws on a duplicate key. ShowWeather loads only when the key is
            // absent, so each type is instantiated at most once.
            weatherDic.Add(type, weatherIns);
        }
    }

    private void CloseAllWeather()
    {
    }

    private void ShowWeather(WeatherType type)
    {
        if (!weatherDic.ContainsKey(type))
        {
            LoadWeather(type);
        }

        CloseAllWeather();
        // Expects the type to have an mWeatherPath entry; otherwise LoadWeather adds nothing and
        // this lookup throws KeyNotFoundException.
        weatherDic[type].gameObject.SetActive(true);
        var mainCamera = Camera.main;
        if (mainCamera != null)
        {
            // The effect starts at the camera's position, then receives the camera transform as
            // its Follow target.
            weatherDic[type].transform.position = mainCamera.transform.position;
      
            weatherDic[type].Follow.Target = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning("set weather follower; can not find main camera");
        }
    }
}
