using UnityEngine;

/// <summary>
/// Used to calculate vertex colors relative to a source object. 
/// </summary>
/// <param name="color">Source color.</param>
/// <param name="distance">Proportionate distance from source object.</param>
public delegate Color VPaintObjectPositionalModifier(Color color, float distance);
