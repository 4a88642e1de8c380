// Stand-in for the HOTween plug-in's path component: the points that DOTween paths follow.
using UnityEngine;

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        public Vector3[] Points;
    }
}
