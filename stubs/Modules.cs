// Stand-in for Unity, not Unity itself: the agent, the scenes and the HUD's text.
using System;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 velocity;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        /// <summary>
        /// Moves straight toward the destination at full speed, with no path, obstacles or
        /// acceleration, unlike Unity's agent.
        /// </summary>
        internal void Step()
        {
            var way = (destination ?? transform.position) - transform.position;
            way.y = 0;
            float left = way.magnitude - stoppingDistance;
            velocity = enabled && !isStopped && left > 0.001f ? way * (MathF.Min(speed, left / Time.deltaTime) / way.magnitude) : default;
            transform.position += velocity * Time.deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action[] scenes;

        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        private string shown;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                {
                    Console.WriteLine(shown = value);
                }
            }
        }
    }
}
