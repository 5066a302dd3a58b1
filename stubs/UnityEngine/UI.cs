// Part of the plain stand-in for the game engine (not the engine itself): the UI types the scripts
// use. Enabled texts on active objects are part of the text-mode player's printed screen.

namespace UnityEngine
{
    /// <summary>A transform with the size of a UI element.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        internal float alpha = 1f;

        /// <summary>Applies the alpha at once, whatever the duration.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            this.alpha = alpha;
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
    }
}
