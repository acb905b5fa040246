/*
 * Holds only a flag, on by default, marking parallax movement as enabled.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{


    public bool MoveParallax = true;
}
