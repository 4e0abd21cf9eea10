// Stand-in for the Colorful image-effect package: Glitch keeps its enabled flag; no image is drawn.
using UnityEngine;

namespace Colorful
{
    public class Glitch : MonoBehaviour { }
}
