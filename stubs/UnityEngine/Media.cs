// Stand-in for the Unity engine: renderers, blank sprites and sounds, animators, the camera and UI buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder: there is no art.
    public class Sprite
    {
        public string name;
    }

    // A blank placeholder: there is no sound.
    public class AudioClip
    {
        public string name;
    }

    public class Material
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color color) ? color : new Color(1, 1, 1);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true from here on, while Unity clears it when a clip that does not
            // loop ends.
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    // No controller asset: the state changes only by Play, its time only by Update.
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private float normalizedTime;
        public string state { get; private set; } = "";

        public void Play(string stateName)
        {
            names[stateName.GetHashCode()] = stateName;
            if (stateName != state)
            {
                state = stateName;
                normalizedTime = 0;
            }
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state = names[stateNameHash];
            this.normalizedTime = normalizedTime;
        }

        // a state lasts one second
        public void Update(float deltaTime)
        {
            // Engine.Frame does not call this, so the time moves only when a script does; Unity
            // advances animators every frame by itself.
            normalizedTime += deltaTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public int fullPathHash => state.GetHashCode();

        public bool IsName(string name)
        {
            return name == state;
        }
    }

    public class RectTransform : Component
    {
        public Rect rect;

        public Vector3 TransformPoint(Vector3 position)
        {
            return transform.position + position;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            return vector;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }
}
