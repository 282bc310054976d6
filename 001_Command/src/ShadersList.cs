/*
 * Keeps an inspector-assigned array of shaders on a GameObject. It has no behaviour of its own.
 */
using UnityEngine;

public class ShadersList : MonoBehaviour
{
    public Shader[] list;
}
