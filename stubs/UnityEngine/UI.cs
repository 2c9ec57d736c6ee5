// Stand-in for Unity's UI package (UnityEngine.UI: Text, Image, Slider), its scene manager
// (UnityEngine.SceneManagement) and its event system namespace (UnityEngine.EventSystems).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        float fromAlpha = 1, toAlpha = 1;
        double fadeStart, fadeDuration;

        public Color color { get; set; } = new Color(1, 1, 1, 1);

        /// <summary>The alpha a cross fade has reached now.</summary>
        public float alpha => fadeDuration <= 0 || StandIn.time >= fadeStart + fadeDuration ? toAlpha
            : fromAlpha + (toAlpha - fromAlpha) * (float)((StandIn.time - fadeStart) / fadeDuration);

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeStart = StandIn.time;
            fadeDuration = duration;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => StandIn.RequestLoad(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
