// Stand-in for Unity's UI (UnityEngine.UI) and Standard Assets 2D controller: not Unity; walking and jumping are not rebuilt.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Button : Behaviour
    {
        bool on = true;
        public Action onClick;

        public bool interactable
        {
            get => on;
            set
            {
                if (on && !value)
                {
                    Engine.Log(transform.Path + " locked");
                }
                on = value;
            }
        }
    }
}

namespace UnityStandardAssets._2D
{
    public class Platformer2DUserControl : UnityEngine.MonoBehaviour
    {
    }

    public class PlatformerCharacter2D : UnityEngine.MonoBehaviour
    {
    }
}
